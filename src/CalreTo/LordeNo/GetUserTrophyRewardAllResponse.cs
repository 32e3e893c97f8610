/*
GetUserTrophyRewardAllResponse.cs
JSON Response class of get_user_trophy_reward_all.php
*/
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// GetUserTrophyRewardAllResponse
    /// </summary>
    public class GetUserTrophyRewardAllResponse
    {
        /// <summary>
        /// Gets or sets the rescode.
        /// </summary>
        /// <value>The rescode.</value>
        public int Rescode { get; set; }

        /// <summary>
        /// Gets or sets the name of the reward.
        /// </summary>
        /// <value>The name of the reward.</value>
        public string RewardName { get; set; }

        /// <summary>
        /// Gets or sets the reward massage.
        /// </summary>
        /// <value>The reward massage.</value>
        public string RewardMassage { get; set; }

        /// <summary>
        /// Gets or sets the error massage.
        /// </summary>
        /// <value>The error massage.</value>
        public string ErrorMassage { get; set; }

        /// <summary>
        /// Gets or sets the hp after adding
        /// </summary>
        /// <value>The hp after adding</value>
        public int AfterHp { get; set; }

        /// <summary>
        /// Gets or sets the trophy list.
        /// </summary>
        /// <value>The trophy list.</value>
        public List<UserTrophyContainer> TrophyList { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="CalreTo.LordeNo.GetUserTrophyRewardAllResponse"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="CalreTo.LordeNo.GetUserTrophyRewardAllResponse"/>.</returns>
        public override string ToString()
        {
            // Every list and string must be set before printing: a null TrophyList throws in
            // Select.
            var elements = new string[]
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"reward_name\":" + RewardName.ToJson(),
                "\"reward_massage\":" + RewardMassage.ToJson(),
                "\"error_massage\":" + ErrorMassage.ToJson(),
                "\"after_hp\":" + AfterHp.ToJson(),
                "\"trophy_list\":[" + string.Join(",", TrophyList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            // Produces one JSON object with the keys in the fixed order listed above.
            return "{" + string.Join(",", elements) + "}";
        }

        /// <summary>
        /// Parse the specified json.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="json">Json.</param>
        public static GetUserTrophyRewardAllResponse Parse(string json)
        {
            // Malformed text throws inside JsonMapper.ToObject rather than returning null.
            var jsonData = JsonMapper.ToObject(json);

            return Parse(jsonData);
        }

        /// <summary>
        /// Parse the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static GetUserTrophyRewardAllResponse Parse(JsonData jsonData)
        {
            // Property filling is left to the Create extension, so key names are decided there,
            // not by this class.
            return jsonData.Create<GetUserTrophyRewardAllResponse>(null);
        }

    }
}
