/*
 * Holds the server's reply to a defender appointment: a result code and the refreshed member list.
 * It can be read from JSON text or from a JsonData tree, and ToString rebuilds a JSON object with
 * "rescode" and a "member_list" array.
 */
using System;

using System.Linq;
using System.Collections.Generic;

using LitJson;

namespace CalreTo.LordeNo
{
    public class UpdateClanMemberDefenderResponse
    {
        public Int32 Rescode { get; set; }
        public List<LitJson.CalreTo.ClanMemberContainer> MemberList { get; set; }
        public override string ToString()
        {
            var entries = new[]
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"member_list\":[" + string.Join(
                    ",",
                    (from i in MemberList select i.ToJson()).ToArray()
                ) + "]"
            };
            return "{" + string.Join(",", entries) + "}";
        }
        public static UpdateClanMemberDefenderResponse Parse(string json)
        {
            // The text is parsed into a JsonData tree, then passed to the tree overload.
            return Parse(JsonMapper.ToObject(json));
        }

        public static UpdateClanMemberDefenderResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<UpdateClanMemberDefenderResponse>(null);
        }
    }
}
