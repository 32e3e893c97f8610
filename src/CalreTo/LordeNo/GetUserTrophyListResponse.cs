/*
 GetUserTrophyListResponse.cs
JSON Response class of get_user_trophy_list.php
*/
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// GetUserTrophyListResponse
    /// </summary>
    public class GetUserTrophyListResponse
    {
        /// <summary>
        /// Gets or sets the trophy list.
        /// </summary>
        /// <value>The trophy list.</value>
        public List<UserTrophyContainer> TrophyList { get; set; }

        /// <summary>
        /// Gets or sets the flg get all.
        /// </summary>
        /// <value>The flg get all.</value>
        public bool FlgGetAll { get; set; }

        /// <summary>
        /// Gets or sets the limit daily time.
        /// </summary>
        /// <value>The limit daily time.</value>
        public long LimitDailyTime { get; set; }

        /// <summary>
        /// Gets or sets the limit weekly time.
        /// </summary>
        /// <value>The limit weekly time.</value>
        public long LimitWeeklyTime { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="CalreTo.LordeNo.GetUserTrophyListResponse"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="CalreTo.LordeNo.GetUserTrophyListResponse"/>.</returns>
        public override string ToString()
        {
            // TrophyList must not be null or Select throws.
            var elements = new string[]
            {
                "\"trophy_list\":[" + string.Join(",", TrophyList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"flg_get_all\":" + FlgGetAll.ToJson(),
                "\"limit_daily_time\":" + LimitDailyTime.ToString().ToJson(),
                "\"limit_weekly_time\":" + LimitWeeklyTime.ToString().ToJson(),
            };
            // The trailing comma in the array initializer is legal C# and adds no empty element.
            return "{" + string.Join(",", elements) + "}";
        }

        /// <summary>
        /// Parse the specified json.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="json">Json.</param>
        public static GetUserTrophyListResponse Parse(string json)
        {
            // Malformed text throws here before any mapping.
            var jsonData = JsonMapper.ToObject(json);

            return Parse(jsonData);
        }

        /// <summary>
        /// Parse the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static GetUserTrophyListResponse Parse(JsonData jsonData)
        {
            // Uses the same Create mapping as the string overload.
            return jsonData.Create<GetUserTrophyListResponse>(null);
        }

    }
}
