/*
 * Defines the serializable data for mission groups and missions: a group nests missions and cards,
 * and each mission nests rewards.
 */
using LitJson;
using LitJson.CalreTo;
using CalreTo.LordeNo;

namespace LitJson.CalreTo {
	public class MissionGroupContainer {
		public int mission_group_id;
		public int is_complete;
		public string name;
		public string message;
		public MissionContainer[] mission_list;
		public UserDetailCardContainer[]	card_list;

		/// <summary>
		/// JsonMapper writes the public fields, so output keys match these field names.
		/// </summary>
		public string ToJson() {
			return JsonMapper.ToJson( this );
		}
	}
	
	// ミッションデータ
	public class MissionContainer {
		public int mission_id;
		public string name;
		public int status;			// 受取状態
		public string jump_to;		// 画面遷移先
        public PresentContainer[] rewards;		// 報酬リスト

		public string ToJson() {
			return JsonMapper.ToJson( this );
		}
	}
}
