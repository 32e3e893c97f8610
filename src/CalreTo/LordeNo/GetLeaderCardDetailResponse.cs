/*
 * Holds a response made of two lists, leader card details and abilities, and converts it to and
 * from JSON text. ToString builds the JSON by hand from each element's ToJson output. The string
 * Parse reads the text into JsonData with LitJson's JsonMapper and passes it to the JsonData
 * overload.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetLeaderCardDetailResponse
    {
        public GetLeaderCardDetailResponse()
        {
        }

        public List<UserDetailCardContainer> LeaderCardDetail { get; set; }
        public List<AbilityContainer> Ability { get; set; }

        public override string ToString()
        {
            // Select throws if either list is null, so both lists must be set before calling
            // ToString. An empty list is written as [].
            string[] ary =
            {
                "\"leader_card_detail\":[" + string.Join(",", LeaderCardDetail.Select(i => i.ToJson()).ToArray()) + "]",
                "\"ability\":[" + string.Join(",", Ability.Select(i => i.ToJson()).ToArray()) + "]"
            };

            return "{" + string.Join(",", ary) + "}";
        }

        public static GetLeaderCardDetailResponse Parse(string json)
        {
            JsonData jd = JsonMapper.ToObject(json);
            return Parse(jd);
        }

        public static GetLeaderCardDetailResponse Parse(JsonData jsonData)
        {
            // The cast null carries no value; it only gives Create the static type of the result
            // wanted.
            return jsonData.Create((GetLeaderCardDetailResponse) null);
        }
    }
}
