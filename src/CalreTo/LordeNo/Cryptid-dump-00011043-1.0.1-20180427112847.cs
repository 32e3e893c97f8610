using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Ionic.Zip;
namespace CalreTo.LordeNo
{
	public static partial class JsonExtensions
	{
		/// <summary>
		/// ToJson relies on the response type's own ToString for its text. A null reply becomes the
		/// literal text "null", so callers can always log or concatenate the result without a null
		/// check.
		/// </summary>
		public static string ToJson(this global::ReadNewsResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The dummy argument is never read. It only selects this overload, so callers write
		/// jsonData.Create(default(ReadNewsResponse)) to pick the target type. Anything that is not
		/// a JSON object, including null, arrays and plain values, yields null rather than an
		/// exception. This reply carries no fields, so any JSON object produces an empty instance.
		/// </summary>
		public static global::ReadNewsResponse Create(this global::LitJson.JsonData jsonData, global::ReadNewsResponse dummy)
		{
			// Every Create in this class starts with this guard. Callers must treat a null result
			// as "reply was not an object". Do not confuse it with a reply whose fields are all
			// missing.
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// No keys are read, so extra keys in the reply are ignored.
			return new global::ReadNewsResponse () {
			};
		}
		
		public static string ToJson(this global::GetPaymentItemListRakutenResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// List fields follow one rule across this class. A missing key leaves the property null,
		/// not an empty list. A present key is written back to JSON text and mapped again by
		/// JsonMapper into the typed element list. Callers must therefore handle null and empty
		/// lists separately.
		/// </summary>
		public static global::GetPaymentItemListRakutenResponse Create(this global::LitJson.JsonData jsonData, global::GetPaymentItemListRakutenResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetPaymentItemListRakutenResponse () {
				// The sub-tree is serialized and reparsed because JsonMapper.ToObject works from
				// text here. The whole list is converted in one call, so a bad element fails the
				// whole field rather than being skipped.
				PaymentItemList = jsonData.ContainsKey ("payment_item_list") ? global::LitJson.JsonMapper.ToObject<List<global::PaymentItemContainer>> (jsonData ["payment_item_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::PaymentAndroidRakutenResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Scalar fields go through GetValueOrDefault and are then cast straight to the property
		/// type. The cast only succeeds when the stored value already has that exact type, so the
		/// server's numeric types must match these casts.
		/// </summary>
		public static global::PaymentAndroidRakutenResponse Create(this global::LitJson.JsonData jsonData, global::PaymentAndroidRakutenResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::PaymentAndroidRakutenResponse () {
				// The order of the initializer entries is the order in which keys are read.
				// Entries do not depend on each other, so they can be reordered safely.
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Juel = (int)jsonData.GetValueOrDefault("juel"),
			};
		}
		
		public static string ToJson(this global::GetSpCardListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::GetSpCardListResponse Create(this global::LitJson.JsonData jsonData, global::GetSpCardListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetSpCardListResponse () {
				SpCardList = jsonData.ContainsKey ("sp_card_list") ? global::LitJson.JsonMapper.ToObject<List<global::UserDetailCardContainer>> (jsonData ["sp_card_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetSpSupporterListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::GetSpSupporterListResponse Create(this global::LitJson.JsonData jsonData, global::GetSpSupporterListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetSpSupporterListResponse () {
				SupportUserList = jsonData.ContainsKey ("support_user_list") ? global::LitJson.JsonMapper.ToObject<List<global::SupportUserListContainer>> (jsonData ["support_user_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetEventRoundOneTopResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Three independent lists come from one reply. Any one of them may be absent and stay null
		/// while the others are filled.
		/// </summary>
		public static global::GetEventRoundOneTopResponse Create(this global::LitJson.JsonData jsonData, global::GetEventRoundOneTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetEventRoundOneTopResponse () {
				EventQuestList = jsonData.ContainsKey ("event_quest_list") ? global::LitJson.JsonMapper.ToObject<List<global::EventQuestContainer>> (jsonData ["event_quest_list"].ToJson ()) : null,
				SupportUserList = jsonData.ContainsKey ("support_user_list") ? global::LitJson.JsonMapper.ToObject<List<global::SupportUserListContainer>> (jsonData ["support_user_list"].ToJson ()) : null,
				SpCardList = jsonData.ContainsKey ("sp_card_list") ? global::LitJson.JsonMapper.ToObject<List<global::UserDetailCardContainer>> (jsonData ["sp_card_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetAndroidAchievedListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The Android and iOS achievement replies share the key "achieved_list" and the element
		/// type AchievedContainer, so a change to one mapping likely belongs in the other too.
		/// </summary>
		public static global::GetAndroidAchievedListResponse Create(this global::LitJson.JsonData jsonData, global::GetAndroidAchievedListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetAndroidAchievedListResponse () {
				AchievedList = jsonData.ContainsKey ("achieved_list") ? global::LitJson.JsonMapper.ToObject<List<global::AchievedContainer>> (jsonData ["achieved_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetIosAchievedListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::GetIosAchievedListResponse Create(this global::LitJson.JsonData jsonData, global::GetIosAchievedListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetIosAchievedListResponse () {
				AchievedList = jsonData.ContainsKey ("achieved_list") ? global::LitJson.JsonMapper.ToObject<List<global::AchievedContainer>> (jsonData ["achieved_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetEventCollaboTopResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The start and end times are read as long, unlike the int fields elsewhere. The stored
		/// values must therefore be 64-bit for the casts to succeed.
		/// </summary>
		public static global::GetEventCollaboTopResponse Create(this global::LitJson.JsonData jsonData, global::GetEventCollaboTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetEventCollaboTopResponse () {
				EventGroupList = jsonData.ContainsKey ("event_group_list") ? global::LitJson.JsonMapper.ToObject<List<global::EventQuestGroupContainer>> (jsonData ["event_group_list"].ToJson ()) : null,
				StartDateUt = (long)jsonData.GetValueOrDefault("start_date_ut"),
				EndDateUt = (long)jsonData.GetValueOrDefault("end_date_ut"),
			};
		}
		
		public static string ToJson(this global::CheckDeviceTokenResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::CheckDeviceTokenResponse Create(this global::LitJson.JsonData jsonData, global::CheckDeviceTokenResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::CheckDeviceTokenResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Result = (int)jsonData.GetValueOrDefault("result"),
			};
		}
		
		public static string ToJson(this global::DeleteMessageAllResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DeleteMessageAllResponse Create(this global::LitJson.JsonData jsonData, global::DeleteMessageAllResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DeleteMessageAllResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Messagelist = jsonData.ContainsKey ("messagelist") ? global::LitJson.JsonMapper.ToObject<List<global::MessageContainer>> (jsonData ["messagelist"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::SetMessageStatusResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::SetMessageStatusResponse Create(this global::LitJson.JsonData jsonData, global::SetMessageStatusResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::SetMessageStatusResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		public static string ToJson(this global::GetTotalStatusRankingResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Each ranking section maps to its own container type. A key missing from the reply leaves
		/// only that section null, and the rest still parse.
		/// </summary>
		public static global::GetTotalStatusRankingResponse Create(this global::LitJson.JsonData jsonData, global::GetTotalStatusRankingResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetTotalStatusRankingResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				RankingSelf = jsonData.ContainsKey ("ranking_self") ? global::LitJson.JsonMapper.ToObject<List<global::TotalStatusRankingSelfContainer>> (jsonData ["ranking_self"].ToJson ()) : null,
				RankingListTotal = jsonData.ContainsKey ("ranking_list_total") ? global::LitJson.JsonMapper.ToObject<List<global::TotalStatusRankingContainer>> (jsonData ["ranking_list_total"].ToJson ()) : null,
				RankingListBeginner = jsonData.ContainsKey ("ranking_list_beginner") ? global::LitJson.JsonMapper.ToObject<List<global::TotalStatusBeginnerRankingContainer>> (jsonData ["ranking_list_beginner"].ToJson ()) : null,
				RankingListDuel = jsonData.ContainsKey ("ranking_list_duel") ? global::LitJson.JsonMapper.ToObject<List<global::DuelRankingContainer>> (jsonData ["ranking_list_duel"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::DuelGetTopResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// "self", "matching" and "event_info" are all mapped as lists. The server must send arrays
		/// under these keys, even when only one entry is expected.
		/// </summary>
		public static global::DuelGetTopResponse Create(this global::LitJson.JsonData jsonData, global::DuelGetTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelGetTopResponse () {
				Self = jsonData.ContainsKey ("self") ? global::LitJson.JsonMapper.ToObject<List<global::DuelTopSelfContainer>> (jsonData ["self"].ToJson ()) : null,
				Matching = jsonData.ContainsKey ("matching") ? global::LitJson.JsonMapper.ToObject<List<global::DuelTopMatchingContainer>> (jsonData ["matching"].ToJson ()) : null,
				EventInfo = jsonData.ContainsKey ("event_info") ? global::LitJson.JsonMapper.ToObject<List<global::DuelEventContainer>> (jsonData ["event_info"].ToJson ()) : null,
				UserDeckList = jsonData.ContainsKey ("user_deck_list") ? global::LitJson.JsonMapper.ToObject<List<global::SupportDeckContainer>> (jsonData ["user_deck_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::DuelChangeEnemyResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelChangeEnemyResponse Create(this global::LitJson.JsonData jsonData, global::DuelChangeEnemyResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelChangeEnemyResponse () {
				Matching = jsonData.ContainsKey ("matching") ? global::LitJson.JsonMapper.ToObject<List<global::DuelTopMatchingContainer>> (jsonData ["matching"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::DuelReceiveKeepRewardResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelReceiveKeepRewardResponse Create(this global::LitJson.JsonData jsonData, global::DuelReceiveKeepRewardResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelReceiveKeepRewardResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				GetNum = (int)jsonData.GetValueOrDefault("get_num"),
				GetJuelNum = (int)jsonData.GetValueOrDefault("get_juel_num"),
			};
		}
		
		public static string ToJson(this global::DuelGetHistoryResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelGetHistoryResponse Create(this global::LitJson.JsonData jsonData, global::DuelGetHistoryResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelGetHistoryResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DuelHistoryList = jsonData.ContainsKey ("duel_history_list") ? global::LitJson.JsonMapper.ToObject<List<global::DuelHistoryContainer>> (jsonData ["duel_history_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::DuelGetEventHistoryResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelGetEventHistoryResponse Create(this global::LitJson.JsonData jsonData, global::DuelGetEventHistoryResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelGetEventHistoryResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DuelHistoryList = jsonData.ContainsKey ("duel_history_list") ? global::LitJson.JsonMapper.ToObject<List<global::EventDuelHistoryContainer>> (jsonData ["duel_history_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::DuelRestDpResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// This reply mixes int counters with one long time value. Each cast must match the type
		/// the value was stored as.
		/// </summary>
		public static global::DuelRestDpResponse Create(this global::LitJson.JsonData jsonData, global::DuelRestDpResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelRestDpResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Dp = (int)jsonData.GetValueOrDefault("dp"),
				DpMax = (int)jsonData.GetValueOrDefault("dp_max"),
				NumFreeRest = (int)jsonData.GetValueOrDefault("num_free_rest"),
				FreeRestResetTime = (long)jsonData.GetValueOrDefault("free_rest_reset_time"),
				Juel = (int)jsonData.GetValueOrDefault("juel"),
			};
		}
		
		public static string ToJson(this global::DuelStartQuestResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// This is the largest reply in the class. String fields are cast from GetValueOrDefault,
		/// while list fields use the ContainsKey pattern. A null string and a null list therefore
		/// arise in different ways, and both must be expected by battle setup code.
		/// </summary>
		public static global::DuelStartQuestResponse Create(this global::LitJson.JsonData jsonData, global::DuelStartQuestResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelStartQuestResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Quest = jsonData.ContainsKey ("quest") ? global::LitJson.JsonMapper.ToObject<List<DbResQuest>> (jsonData ["quest"].ToJson ()) : null,
				MapXml = (string)jsonData.GetValueOrDefault("map_xml"),
				FormationXml = (string)jsonData.GetValueOrDefault("formation_xml"),
				DuelXml = jsonData.ContainsKey ("duel_xml") ? global::LitJson.JsonMapper.ToObject<List<global::DuelParamContainer>> (jsonData ["duel_xml"].ToJson ()) : null,
				QuestCardList = jsonData.ContainsKey ("quest_card_list") ? global::LitJson.JsonMapper.ToObject<List<global::UserBattleCardContainer>> (jsonData ["quest_card_list"].ToJson ()) : null,
				QuestDeckList = jsonData.ContainsKey ("quest_deck_list") ? global::LitJson.JsonMapper.ToObject<List<System.Int64>> (jsonData ["quest_deck_list"].ToJson ()) : null,
				ClanEquipList = jsonData.ContainsKey ("clan_equip_list") ? global::LitJson.JsonMapper.ToObject<List<global::ClanEquipBattleContainer>> (jsonData ["clan_equip_list"].ToJson ()) : null,
				EnemyClanEquipList = jsonData.ContainsKey ("enemy_clan_equip_list") ? global::LitJson.JsonMapper.ToObject<List<global::ClanEquipBattleContainer>> (jsonData ["enemy_clan_equip_list"].ToJson ()) : null,
				QuestEnemyList = jsonData.ContainsKey ("quest_enemy_list") ? global::LitJson.JsonMapper.ToObject<List<global::EnemyContainer>> (jsonData ["quest_enemy_list"].ToJson ()) : null,
				QuestBossList = jsonData.ContainsKey ("quest_boss_list") ? global::LitJson.JsonMapper.ToObject<List<global::BossContainer>> (jsonData ["quest_boss_list"].ToJson ()) : null,
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<global::UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
				BattleMessage = jsonData.ContainsKey ("battle_message") ? global::LitJson.JsonMapper.ToObject<List<global::BattleMessageContainer>> (jsonData ["battle_message"].ToJson ()) : null,
				CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type"),
			};
		}
		
		public static string ToJson(this global::DuelProcessQuestResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelProcessQuestResponse Create(this global::LitJson.JsonData jsonData, global::DuelProcessQuestResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelProcessQuestResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		public static string ToJson(this global::DuelClearQuestResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelClearQuestResponse Create(this global::LitJson.JsonData jsonData, global::DuelClearQuestResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelClearQuestResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DuelQuestResult = jsonData.ContainsKey ("duel_quest_result") ? global::LitJson.JsonMapper.ToObject<List<global::DuelQuestResultContainer>> (jsonData ["duel_quest_result"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::DuelSetDeckDefenseResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Several duel replies carry only rescode. Any other keys the server adds are silently
		/// dropped until a property and a mapping line are added here.
		/// </summary>
		public static global::DuelSetDeckDefenseResponse Create(this global::LitJson.JsonData jsonData, global::DuelSetDeckDefenseResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelSetDeckDefenseResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		public static string ToJson(this global::DuelSetDeckAttackResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelSetDeckAttackResponse Create(this global::LitJson.JsonData jsonData, global::DuelSetDeckAttackResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelSetDeckAttackResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				BattleCardList = jsonData.ContainsKey ("battle_card_list") ? global::LitJson.JsonMapper.ToObject<List<global::SupportDeckContainer>> (jsonData ["battle_card_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::DuelGetMyDeckAttackResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelGetMyDeckAttackResponse Create(this global::LitJson.JsonData jsonData, global::DuelGetMyDeckAttackResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelGetMyDeckAttackResponse () {
				BattleCardList = jsonData.ContainsKey ("battle_card_list") ? global::LitJson.JsonMapper.ToObject<List<global::SupportDeckContainer>> (jsonData ["battle_card_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::DuelUpdateDeckAttackResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelUpdateDeckAttackResponse Create(this global::LitJson.JsonData jsonData, global::DuelUpdateDeckAttackResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelUpdateDeckAttackResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		public static string ToJson(this global::DuelUpdateSupportDeckResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::DuelUpdateSupportDeckResponse Create(this global::LitJson.JsonData jsonData, global::DuelUpdateSupportDeckResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::DuelUpdateSupportDeckResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserDeckList = jsonData.ContainsKey ("user_deck_list") ? global::LitJson.JsonMapper.ToObject<List<global::SupportDeckContainer>> (jsonData ["user_deck_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetDuelShopItemListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The three shop lists are independent, and ShopSaleMode is read as a plain int.
		/// </summary>
		public static global::GetDuelShopItemListResponse Create(this global::LitJson.JsonData jsonData, global::GetDuelShopItemListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetDuelShopItemListResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				ShopItemList = jsonData.ContainsKey ("shop_item_list") ? global::LitJson.JsonMapper.ToObject<List<global::DuelShopItemContainer>> (jsonData ["shop_item_list"].ToJson ()) : null,
				ShopMedalList = jsonData.ContainsKey ("shop_medal_list") ? global::LitJson.JsonMapper.ToObject<List<global::DuelShopMedalContainer>> (jsonData ["shop_medal_list"].ToJson ()) : null,
				ShopCardList = jsonData.ContainsKey ("shop_card_list") ? global::LitJson.JsonMapper.ToObject<List<global::DuelShopCardContainer>> (jsonData ["shop_card_list"].ToJson ()) : null,
				ShopSaleMode = (int)jsonData.GetValueOrDefault("shop_sale_mode"),
			};
		}
		
		public static string ToJson(this global::BuyDuelShopItemResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::BuyDuelShopItemResponse Create(this global::LitJson.JsonData jsonData, global::BuyDuelShopItemResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::BuyDuelShopItemResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<global::UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetDuelEventShopListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::GetDuelEventShopListResponse Create(this global::LitJson.JsonData jsonData, global::GetDuelEventShopListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetDuelEventShopListResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Ticket = (int)jsonData.GetValueOrDefault("ticket"),
				ShopItemList = jsonData.ContainsKey ("shop_item_list") ? global::LitJson.JsonMapper.ToObject<List<global::DuelEventShopContainer>> (jsonData ["shop_item_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::BuyDuelEventShopItemResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The purchase reply repeats the ticket count and the shop list, so the shop can be
		/// refreshed from it.
		/// </summary>
		public static global::BuyDuelEventShopItemResponse Create(this global::LitJson.JsonData jsonData, global::BuyDuelEventShopItemResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::BuyDuelEventShopItemResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Ticket = (int)jsonData.GetValueOrDefault("ticket"),
				ShopItemList = jsonData.ContainsKey ("shop_item_list") ? global::LitJson.JsonMapper.ToObject<List<global::DuelEventShopContainer>> (jsonData ["shop_item_list"].ToJson ()) : null,
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<global::UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetQuestSkipItemResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::GetQuestSkipItemResponse Create(this global::LitJson.JsonData jsonData, global::GetQuestSkipItemResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetQuestSkipItemResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Count = (int)jsonData.GetValueOrDefault("count"),
				MaxCount = (int)jsonData.GetValueOrDefault("max_count"),
				NeedCount = (int)jsonData.GetValueOrDefault("need_count"),
			};
		}
		
		public static string ToJson(this global::UseQuestSkipItemResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Quest skipping returns several independent lists. Each one is null when its key is
		/// absent.
		/// </summary>
		public static global::UseQuestSkipItemResponse Create(this global::LitJson.JsonData jsonData, global::UseQuestSkipItemResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::UseQuestSkipItemResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Quest = jsonData.ContainsKey ("quest") ? global::LitJson.JsonMapper.ToObject<List<DbResQuest>> (jsonData ["quest"].ToJson ()) : null,
				LvUpUser = jsonData.ContainsKey ("lv_up_user") ? global::LitJson.JsonMapper.ToObject<List<global::QuestLvUpUserContainer>> (jsonData ["lv_up_user"].ToJson ()) : null,
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<global::UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
				SkipItem = jsonData.ContainsKey ("skip_item") ? global::LitJson.JsonMapper.ToObject<List<global::GetQuestSkipItemContainer>> (jsonData ["skip_item"].ToJson ()) : null,
				SkipQuestList = jsonData.ContainsKey ("skip_quest_list") ? global::LitJson.JsonMapper.ToObject<List<global::SkipQuestContainer>> (jsonData ["skip_quest_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetTowerTopResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The three strings are taken as sent. The tower lists "self", "map_detail" and
		/// "grid_list" must be arrays in the JSON.
		/// </summary>
		public static global::GetTowerTopResponse Create(this global::LitJson.JsonData jsonData, global::GetTowerTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetTowerTopResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				EventDate = (string)jsonData.GetValueOrDefault("event_date"),
				EventUrlReward = (string)jsonData.GetValueOrDefault("event_url_reward"),
				EventUrlHelp = (string)jsonData.GetValueOrDefault("event_url_help"),
				Self = jsonData.ContainsKey ("self") ? global::LitJson.JsonMapper.ToObject<List<global::TowerSelfContainer>> (jsonData ["self"].ToJson ()) : null,
				MapDetail = jsonData.ContainsKey ("map_detail") ? global::LitJson.JsonMapper.ToObject<List<global::TowerMapContainer>> (jsonData ["map_detail"].ToJson ()) : null,
				GridList = jsonData.ContainsKey ("grid_list") ? global::LitJson.JsonMapper.ToObject<List<global::TowerGridListContainer>> (jsonData ["grid_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetTowerTreasureResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::GetTowerTreasureResponse Create(this global::LitJson.JsonData jsonData, global::GetTowerTreasureResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetTowerTreasureResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<global::UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
				RewardList = jsonData.ContainsKey ("reward_list") ? global::LitJson.JsonMapper.ToObject<List<global::PresentContainer>> (jsonData ["reward_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::GetTowerEnemyResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::GetTowerEnemyResponse Create(this global::LitJson.JsonData jsonData, global::GetTowerEnemyResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::GetTowerEnemyResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				EnemyDetail = jsonData.ContainsKey ("enemy_detail") ? global::LitJson.JsonMapper.ToObject<List<global::TowerEnemyContainer>> (jsonData ["enemy_detail"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::ChangeTowerEnemyResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// UserMoney is read as int, alongside the enemy list for the changed opponent.
		/// </summary>
		public static global::ChangeTowerEnemyResponse Create(this global::LitJson.JsonData jsonData, global::ChangeTowerEnemyResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::ChangeTowerEnemyResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserMoney = (int)jsonData.GetValueOrDefault("user_money"),
				EnemyDetail = jsonData.ContainsKey ("enemy_detail") ? global::LitJson.JsonMapper.ToObject<List<global::TowerEnemyContainer>> (jsonData ["enemy_detail"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::SetTowerDeckRecommendResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::SetTowerDeckRecommendResponse Create(this global::LitJson.JsonData jsonData, global::SetTowerDeckRecommendResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::SetTowerDeckRecommendResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DeckList = jsonData.ContainsKey ("deck_list") ? global::LitJson.JsonMapper.ToObject<List<global::TowerDeckContainer>> (jsonData ["deck_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this global::SetTowerDeckAttackResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static global::SetTowerDeckAttackResponse Create(this global::LitJson.JsonData jsonData, global::SetTowerDeckAttackResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new global::SetTowerDeckAttackResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DeckList = jsonData.ContainsKey ("deck_list") ? global::LitJson.JsonMapper.ToObject<List<global::TowerDeckContainer>> (jsonData ["deck_list"].ToJson ()) : null,
			};
		}
		
		/// <summary>
		/// Only the text conversion is given for this reply. No Create overload for it appears in
		/// this class.
		/// </summary>
		public static string ToJson(this global::SetTowerAllUnitRecoveryResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
	}
}
