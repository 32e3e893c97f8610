/*
 * Holds the server's reply to a clan member removal: a result code and the member list. It can be
 * built from JSON text or from a parsed JsonData tree, and written back as a JSON object with
 * "rescode" and "member_list" keys.
 */
using System;

using System.Linq;
using System.Collections.Generic;

using LitJson;

namespace CalreTo.LordeNo
{
    public class RemoveClanMemberResponse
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
        public static RemoveClanMemberResponse Parse(string json)
        {
            // The text is parsed by JsonMapper first, so both overloads share one construction
            // step.
            return Parse(JsonMapper.ToObject(json));
        }

        public static RemoveClanMemberResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<RemoveClanMemberResponse>(null);
        }
    }
}
