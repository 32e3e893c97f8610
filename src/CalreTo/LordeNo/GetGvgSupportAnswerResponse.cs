namespace CalreTo.LordeNo
{
    using System.Collections.Generic;
    using System.Linq;
    using LitJson;
    using LitJson.CalreTo;

    /// <summary>
    /// A response to an API request for GVG support answers.
    /// </summary>
    public class GetGvgSupportAnswerResponse
    {
        /// <summary>
        /// Gets or sets an rescode. Unverified but assumed.
        ///
        /// JSON: "rescode"
        /// </summary>
        /// <value>The rescode.</value>
        public int Rescode { get; set; }

        /// <summary>
        /// Gets or sets the date of the last check.
        ///
        /// JSON: "last_check_date"
        /// </summary>
        /// <value>The last check date.</value>
        public string LastCheckDate { get; set; }

        /// <summary>
        /// Gets or sets the users that accepted the current request.
        ///
        /// JSON: "user_id_list"
        /// </summary>
        /// <value>The user identifier list.</value>
        public List<GvgSupportAnswerListContainer> UserIdList { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.GetGvgSupportAnswerResponse" />.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.GetGvgSupportAnswerResponse" />.</returns>
        public override string ToString()
        {
            // LastCheckDate is a string and goes through ToJson, the same way as NovelId in the
            // other responses. UserIdList is dereferenced with no null check, so a missing list
            // throws.
            string[] serialized = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"last_check_date\":" + LastCheckDate.ToJson(),
                "\"user_id_list\":[" +
                    string.Join(",", UserIdList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            // Adds the outer braces around the comma-joined fragments.
            return "{" + string.Join(",", serialized) + "}";
        }

        /// <summary>
        /// Parses the specified json.
        /// </summary>
        /// <param name="json">Json.</param>
        public static GetGvgSupportAnswerResponse Parse(string json)
        {
            // Invalid text fails in ToObject before mapping.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Parses the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static GetGvgSupportAnswerResponse Parse(LitJson.JsonData jsonData)
        {
            // Mapping is left to JsonExtensions.Create, with null as its second argument.
            return JsonExtensions.Create<GetGvgSupportAnswerResponse>(jsonData, null);
        }
    }
}
