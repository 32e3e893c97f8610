/*
GetTrophyStampResponse.cs
JSON Response class of get_trophy_stamp.php
*/
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// GetTrophyStampResponse
    /// </summary>
	public class GetTrophyStampResponse
	{
        /// <summary>
        /// Gets or sets the rescode.
        /// </summary>
        /// <value>The rescode.</value>
        public int Rescode { get; set; }

        /// <summary>
        /// Gets or sets the trophy stamp info.
        /// </summary>
        /// <value>The trophy stamp info.</value>
        public List<TrophyStampInfoContainer> TrophyStampInfo { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="CalreTo.LordeNo.GetTrophyStampResponse"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="CalreTo.LordeNo.GetTrophyStampResponse"/>.</returns>
        public override string ToString()
        {
            // TrophyStampInfo must be non-null here; Select on a null list throws, so a reply
            // parsed without trophy_stamp_info cannot be printed.
            var elements = new string[]
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"trophy_stamp_info\":[" + string.Join(",", TrophyStampInfo.Select(i => i.ToJson()).ToArray()) + "]"
            };
            // Builds the JSON object by hand, keeping the server's snake_case key names rather
            // than the property names.
            return "{" + string.Join(",", elements) + "}";
        }

        /// <summary>
        /// Parse the specified json.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="json">Json.</param>
        public static GetTrophyStampResponse Parse(string json)
        {
            // JsonMapper.ToObject throws on malformed text, so a bad reply fails here before any
            // mapping.
            var jsonData = JsonMapper.ToObject(json);

            return Parse(jsonData);
        }

        /// <summary>
        /// Parse the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static GetTrophyStampResponse Parse(JsonData jsonData)
        {
            // The mapping to properties is done by the Create extension; this overload lets
            // callers that already hold parsed JsonData skip reparsing.
            return jsonData.Create<GetTrophyStampResponse>(null);
        }

    }
}
