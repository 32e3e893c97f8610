/*
 * Maps a debug data reply made of seven lists between JSON and objects: cards, user cards, items,
 * clan equip, quests, quest unlocks and user base. ToString writes every list as a bracketed array
 * in declaration order, and Parse rebuilds the object from text or JsonData.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetDebugDataResponse
	{
		public List<MasterCardContainer> DebugCardList { get; set; }
		public List<UserDetailCardContainer> DebugUserCardList { get; set; }
		public List<UserItemContainer> DebugItemList { get; set; }
		public List<ClanEquipContainer> DebugClanEquipList { get; set; }
		/// <summary>
		/// The two quest lists hold DbResQuest and DbResUserQuestUnlock items rather than container
		/// types, yet they are written the same way.
		/// </summary>
		public List<DbResQuest> DebugQuestList { get; set; }
		public List<DbResUserQuestUnlock> DebugQuestUnlockList { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }

		public override string ToString()
		{
			// All seven lists must be non-null; a null one makes Select throw, and no text is
			// returned.
			string[] fields = new string[]
			{
				"\"debug_card_list\":[" + string.Join(",", DebugCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"debug_user_card_list\":[" + string.Join(",", DebugUserCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"debug_item_list\":[" + string.Join(",", DebugItemList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"debug_clan_equip_list\":[" + string.Join(",", DebugClanEquipList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"debug_quest_list\":[" + string.Join(",", DebugQuestList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"debug_quest_unlock_list\":[" + string.Join(",", DebugQuestUnlockList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetDebugDataResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetDebugDataResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetDebugDataResponse)null);
		}
	}
}
