/*
 * Holds a response made of an integer result code and a list of mission groups. Parse reads a JSON
 * string or parsed JsonData through the Create extension, and ToString rebuilds the JSON by hand,
 * letting each group serialize itself through ToJson.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

using UnityEngine;

namespace CalreTo.LordeNo {
    public class GetMissionResponse {

        public GetMissionResponse() {
        }
        
        public int Rescode {
            get; set;
        }

		//--------------------ミッショングループのリスト--------------------
		public List <MissionGroupContainer> MissionGroupList {
            get; set;
        }

        /// <summary>
        /// Select runs on MissionGroupList directly, so the list must be set before this is called;
        /// an empty list gives "mission_group_list":[].
        /// </summary>
        public override string ToString() {
            var items = new []{
                "\"rescode\":" + Rescode.ToJson(),
				"\"mission_group_list\":[" + string.Join(",", MissionGroupList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + string.Join(",", items) + "}";
        }
        public static GetMissionResponse Parse(string json) {
            return Parse(JsonMapper.ToObject(json));
        }
        public static GetMissionResponse Parse(JsonData jsonData) {
            return jsonData.Create((GetMissionResponse)null);
        }
    }
}
