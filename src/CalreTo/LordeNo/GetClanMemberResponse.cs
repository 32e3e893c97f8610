/*
 * Holds the clan member list and the two send-lock times returned by the server. It can be filled
 * from JSON text or from an already parsed JsonData tree, and written back out as a JSON object
 * with member_list, lock_time and unlock_time keys.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// クランメンバーの取得レスポンス
    /// </summary>
    public class GetClanMemberResponse
    {
        public List<LitJson.CalreTo.ClanMemberContainer> MemberList { get; set; }
        public long LockTime { get; set; }
        public long UnlockTime { get; set; }

        public override string ToString()
        {
            var member_list = string.Join(",", MemberList.Select(i => i.ToJson()).ToArray());

            // Both times are turned into strings before ToJson, so they are written as JSON
            // strings, not numbers.
            var array = new[]{
                "\"member_list\":[" + member_list + "]",
                "\"lock_time\":"    + LockTime.ToString().ToJson(),
                "\"unlock_time\":"  + UnlockTime.ToString().ToJson(),
            };
            return "{" + string.Join(",", array) + "}";
        }

        public static GetClanMemberResponse Parse(string json)
        {
            // Only turns the text into a JsonData tree, so both Parse overloads fill the object
            // through the same Create call.
            return GetClanMemberResponse.Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static GetClanMemberResponse Parse(LitJson.JsonData jsonData)
        {
            return jsonData.Create<GetClanMemberResponse>(null);
        }
    }
}
