/*
 * Holds the top-screen response for a story event: point totals and boost values, reward lists,
 * two text fields, decoration URLs, gacha identifiers, event info and quests. ToString writes the
 * object back out as a JSON object with snake_case keys. The two Parse overloads build an instance
 * from JSON text or from an already parsed JsonData tree.
 */
namespace CalreTo.LordeNo {
	using System.Linq;
	using LitJson;
	public class GetStoryEventTopResponse {
		public int Rescode { get; set; }
		public int CurrentPoint { get; set; }
		public int GetPoint { get; set; }
		public int GetPointBoostDouble { get; set; }
		public int GetPointBoostTriple { get; set; }
		public int GetPointSpUnit { get; set; }
		public System.Collections.Generic.List<LitJson.CalreTo.StoryEventPointRewardContainer> GetRewardList { get; set; }
		public System.Collections.Generic.List<LitJson.CalreTo.StoryEventPointRewardContainer> NextReward { get; set; }
		public string Text1 { get; set; }
		public string Text2 { get; set; }
		public System.Collections.Generic.List<string> DecoUrl { get; set; }
		public int GachaId { get; set; }
		public int GachaType { get; set; }
		public System.Collections.Generic.List<LitJson.CalreTo.StoryEventInfoContainer> StoryEventInfo { get; set; }
		public System.Collections.Generic.List<LitJson.CalreTo.EventQuestContainer> QuestList { get; set; }

		/// <summary>
		/// Builds the JSON by hand. Each entry is a "key":value fragment, and each list property
		/// becomes a JSON array by joining its elements' own ToJson output with commas, so an empty
		/// list yields []. The fragments are then joined inside braces.
		/// </summary>
		public override string ToString () {
			string[] parameter = new string[] {
				"\"rescode\":" + this.Rescode.ToJson(),
				"\"current_point\":" + this.CurrentPoint.ToJson(),
				"\"get_point\":" + this.GetPoint.ToJson(),
				"\"get_point_boost_double\":" + this.GetPointBoostDouble.ToJson(),
				"\"get_point_boost_triple\":" + this.GetPointBoostTriple.ToJson(),
				"\"get_point_sp_unit\":" + this.GetPointSpUnit.ToJson(),
				"\"get_reward_list\":[" + string.Join(",", (((from i in this.GetRewardList select i.ToJson())).ToArray())) + "]",
				"\"next_reward\":[" + string.Join(",", (((from i in this.NextReward select i.ToJson())).ToArray())) + "]",
				"\"text_1\":" + this.Text1.ToJson(),
				"\"text_2\":" + this.Text2.ToJson(),
				"\"deco_url\":[" + string.Join(",", (((from i in this.DecoUrl select i.ToJson())).ToArray())) + "]",
				"\"gacha_id\":" + this.GachaId.ToJson(),
				"\"gacha_type\":" + this.GachaType.ToJson(),
				"\"story_event_info\":[" + string.Join(",", (((from i in this.StoryEventInfo select i.ToJson())).ToArray())) + "]",
				"\"quest_list\":[" + string.Join(",", (((from i in this.QuestList select i.ToJson())).ToArray())) + "]",
			};
			return "{" + string.Join(",", parameter) + "}";
		}

		static public GetStoryEventTopResponse Parse (string json) {
			return GetStoryEventTopResponse.Parse(JsonMapper.ToObject(json));
		}
		/// <summary>
		/// The null cast to GetStoryEventTopResponse passes no instance; it only gives
		/// JsonExtensions.Create the static type to build from jsonData.
		/// </summary>
		static public GetStoryEventTopResponse Parse (JsonData jsonData) {
			return JsonExtensions.Create(jsonData, (GetStoryEventTopResponse)null);
		}
	}
}
