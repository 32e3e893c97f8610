/*
 * Converts server responses for news, payment item lists, special cards and supporters, event
 * tops, achievements, device tokens, messages, rankings, duels, duel shops, quest skip items and
 * the tower between LitJson trees and typed response objects. Each response type gets a pair of
 * extension methods. ToJson renders an instance as text. Create builds an instance from a parsed
 * JsonData object. Every Create follows one pattern: reject input that is not a JSON object, then
 * fill each property from its key. Scalars go through GetValueOrDefault, and nested arrays are
 * re-serialized and mapped into typed lists by JsonMapper.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Ionic.Zip;
using LitJson.CalreTo;
namespace CalreTo.LordeNo
{
	public static partial class JsonExtensions
	{
		/// <summary>
		/// Because this is an extension method, it can be called on a null reference without
		/// throwing. A null response then renders as the four-letter literal null, and anything
		/// else renders as whatever its ToString override produces.
		/// </summary>
		public static string ToJson(this ReadNewsResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The dummy argument is never read. Its static type only picks which Create overload the
		/// compiler binds, so callers can pass a null of the wanted response type. Each Create in
		/// this class returns a new instance and never changes jsonData.
		/// </summary>
		public static ReadNewsResponse Create(this global::LitJson.JsonData jsonData, ReadNewsResponse dummy)
		{
			// A missing tree, or one holding an array, string or number, yields null instead of an
			// empty response. Callers must therefore null-check the result. For example, passing
			// the parsed array [1,2] returns null here.
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// No keys are read for this response, so any JSON object, even one full of data,
			// produces an instance with every property left at its default.
			return new ReadNewsResponse () {
			};
		}
		
		public static string ToJson(this GetPaymentItemListRakutenResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Handles a single list-valued key. There is no rescode field in this response, so callers
		/// cannot read a status code from it.
		/// </summary>
		public static GetPaymentItemListRakutenResponse Create(this global::LitJson.JsonData jsonData, GetPaymentItemListRakutenResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// The subtree is turned back into JSON text and parsed again by JsonMapper, which
			// builds the typed list from the element objects. An absent key leaves the list null,
			// not empty. If the elements do not fit the container type, the mapper's exception
			// escapes Create and no response is returned.
			return new GetPaymentItemListRakutenResponse () {
				PaymentItemList = jsonData.ContainsKey ("payment_item_list") ? global::LitJson.JsonMapper.ToObject<List<PaymentItemContainer>> (jsonData ["payment_item_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this PaymentAndroidRakutenResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Only scalar fields are read here, so no JsonMapper round trip happens for this response.
		/// </summary>
		public static PaymentAndroidRakutenResponse Create(this global::LitJson.JsonData jsonData, PaymentAndroidRakutenResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// The two values are cast straight to int. Whether a missing key is tolerated
			// therefore depends on what GetValueOrDefault yields for it, and that conversion must
			// succeed for every property.
			return new PaymentAndroidRakutenResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Juel = (int)jsonData.GetValueOrDefault("juel"),
			};
		}
		
		public static string ToJson(this GetSpCardListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Example: the object {"sp_card_list":[{},{}]} produces a SpCardList with two
		/// default-initialized elements, while {} leaves SpCardList null.
		/// </summary>
		public static GetSpCardListResponse Create(this global::LitJson.JsonData jsonData, GetSpCardListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new GetSpCardListResponse () {
				SpCardList = jsonData.ContainsKey ("sp_card_list") ? global::LitJson.JsonMapper.ToObject<List<UserDetailCardContainer>> (jsonData ["sp_card_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetSpSupporterListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Uses the same support_user_list key and container type that the round-one event top
		/// response reads, so both screens share the SupportUserListContainer shape.
		/// </summary>
		public static GetSpSupporterListResponse Create(this global::LitJson.JsonData jsonData, GetSpSupporterListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new GetSpSupporterListResponse () {
				SupportUserList = jsonData.ContainsKey ("support_user_list") ? global::LitJson.JsonMapper.ToObject<List<SupportUserListContainer>> (jsonData ["support_user_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetEventRoundOneTopResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The three lists are looked up independently. An object holding only event_quest_list
		/// gives a response whose other two lists are null.
		/// </summary>
		public static GetEventRoundOneTopResponse Create(this global::LitJson.JsonData jsonData, GetEventRoundOneTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Properties in an object initializer are assigned in source order. A mapping failure
			// in a later list therefore discards the lists already built, because the instance is
			// never returned.
			return new GetEventRoundOneTopResponse () {
				EventQuestList = jsonData.ContainsKey ("event_quest_list") ? global::LitJson.JsonMapper.ToObject<List<EventQuestContainer>> (jsonData ["event_quest_list"].ToJson ()) : null,
				SupportUserList = jsonData.ContainsKey ("support_user_list") ? global::LitJson.JsonMapper.ToObject<List<SupportUserListContainer>> (jsonData ["support_user_list"].ToJson ()) : null,
				SpCardList = jsonData.ContainsKey ("sp_card_list") ? global::LitJson.JsonMapper.ToObject<List<UserDetailCardContainer>> (jsonData ["sp_card_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetAndroidAchievedListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Identical in body to the iOS variant below. Both read achieved_list into
		/// AchievedContainer lists, so a change to one shape usually has to be mirrored in the
		/// other.
		/// </summary>
		public static GetAndroidAchievedListResponse Create(this global::LitJson.JsonData jsonData, GetAndroidAchievedListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new GetAndroidAchievedListResponse () {
				AchievedList = jsonData.ContainsKey ("achieved_list") ? global::LitJson.JsonMapper.ToObject<List<AchievedContainer>> (jsonData ["achieved_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetIosAchievedListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static GetIosAchievedListResponse Create(this global::LitJson.JsonData jsonData, GetIosAchievedListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new GetIosAchievedListResponse () {
				AchievedList = jsonData.ContainsKey ("achieved_list") ? global::LitJson.JsonMapper.ToObject<List<AchievedContainer>> (jsonData ["achieved_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetEventCollaboTopResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The event group list is mapped through EventQuestGroupContainer, while the round-one top
		/// above uses EventQuestContainer for its quest list.
		/// </summary>
		public static GetEventCollaboTopResponse Create(this global::LitJson.JsonData jsonData, GetEventCollaboTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Both time values are cast to long rather than int, matching the long-typed
			// StartDateUt and EndDateUt properties, which keeps values above the int range from
			// being truncated.
			return new GetEventCollaboTopResponse () {
				EventGroupList = jsonData.ContainsKey ("event_group_list") ? global::LitJson.JsonMapper.ToObject<List<EventQuestGroupContainer>> (jsonData ["event_group_list"].ToJson ()) : null,
				StartDateUt = (long)jsonData.GetValueOrDefault("start_date_ut"),
				EndDateUt = (long)jsonData.GetValueOrDefault("end_date_ut"),
			};
		}
		
		public static string ToJson(this CheckDeviceTokenResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Reads two int fields, rescode and result, and nothing else.
		/// </summary>
		public static CheckDeviceTokenResponse Create(this global::LitJson.JsonData jsonData, CheckDeviceTokenResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new CheckDeviceTokenResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Result = (int)jsonData.GetValueOrDefault("result"),
			};
		}
		
		public static string ToJson(this DeleteMessageAllResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static DeleteMessageAllResponse Create(this global::LitJson.JsonData jsonData, DeleteMessageAllResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// The message list is returned beside the status code, so callers can replace their
			// message list from this response without a separate fetch.
			return new DeleteMessageAllResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Messagelist = jsonData.ContainsKey ("messagelist") ? global::LitJson.JsonMapper.ToObject<List<MessageContainer>> (jsonData ["messagelist"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this SetMessageStatusResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static SetMessageStatusResponse Create(this global::LitJson.JsonData jsonData, SetMessageStatusResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// The response carries only the status code, the same as several other update-style
			// responses further down.
			return new SetMessageStatusResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		public static string ToJson(this GetTotalStatusRankingResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Reads a status code plus four separately keyed ranking lists, each mapped to its own
		/// container type.
		/// </summary>
		public static GetTotalStatusRankingResponse Create(this global::LitJson.JsonData jsonData, GetTotalStatusRankingResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new GetTotalStatusRankingResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				RankingSelf = jsonData.ContainsKey ("ranking_self") ? global::LitJson.JsonMapper.ToObject<List<TotalStatusRankingSelfContainer>> (jsonData ["ranking_self"].ToJson ()) : null,
				RankingListTotal = jsonData.ContainsKey ("ranking_list_total") ? global::LitJson.JsonMapper.ToObject<List<TotalStatusRankingContainer>> (jsonData ["ranking_list_total"].ToJson ()) : null,
				RankingListBeginner = jsonData.ContainsKey ("ranking_list_beginner") ? global::LitJson.JsonMapper.ToObject<List<TotalStatusBeginnerRankingContainer>> (jsonData ["ranking_list_beginner"].ToJson ()) : null,
				RankingListDuel = jsonData.ContainsKey ("ranking_list_duel") ? global::LitJson.JsonMapper.ToObject<List<DuelRankingContainer>> (jsonData ["ranking_list_duel"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this DuelGetTopResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static DuelGetTopResponse Create(this global::LitJson.JsonData jsonData, DuelGetTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// The self and event_info keys are also mapped as lists even though they describe one
			// player and one event. An absent key and an empty array differ here: null versus a
			// zero-length list.
			return new DuelGetTopResponse () {
				Self = jsonData.ContainsKey ("self") ? global::LitJson.JsonMapper.ToObject<List<DuelTopSelfContainer>> (jsonData ["self"].ToJson ()) : null,
				Matching = jsonData.ContainsKey ("matching") ? global::LitJson.JsonMapper.ToObject<List<DuelTopMatchingContainer>> (jsonData ["matching"].ToJson ()) : null,
				EventInfo = jsonData.ContainsKey ("event_info") ? global::LitJson.JsonMapper.ToObject<List<DuelEventContainer>> (jsonData ["event_info"].ToJson ()) : null,
				UserDeckList = jsonData.ContainsKey ("user_deck_list") ? global::LitJson.JsonMapper.ToObject<List<SupportDeckContainer>> (jsonData ["user_deck_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this DuelChangeEnemyResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Refreshes only the matching list, using the same DuelTopMatchingContainer shape as the
		/// duel top response, so callers can swap that one part of their top data.
		/// </summary>
		public static DuelChangeEnemyResponse Create(this global::LitJson.JsonData jsonData, DuelChangeEnemyResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new DuelChangeEnemyResponse () {
				Matching = jsonData.ContainsKey ("matching") ? global::LitJson.JsonMapper.ToObject<List<DuelTopMatchingContainer>> (jsonData ["matching"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this DuelReceiveKeepRewardResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static DuelReceiveKeepRewardResponse Create(this global::LitJson.JsonData jsonData, DuelReceiveKeepRewardResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Three int fields are read: the status code, get_num and get_juel_num.
			return new DuelReceiveKeepRewardResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				GetNum = (int)jsonData.GetValueOrDefault("get_num"),
				GetJuelNum = (int)jsonData.GetValueOrDefault("get_juel_num"),
			};
		}
		
		public static string ToJson(this DuelGetHistoryResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Reads the key duel_history_list into DuelHistoryContainer elements.
		/// </summary>
		public static DuelGetHistoryResponse Create(this global::LitJson.JsonData jsonData, DuelGetHistoryResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new DuelGetHistoryResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DuelHistoryList = jsonData.ContainsKey ("duel_history_list") ? global::LitJson.JsonMapper.ToObject<List<DuelHistoryContainer>> (jsonData ["duel_history_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this DuelGetEventHistoryResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static DuelGetEventHistoryResponse Create(this global::LitJson.JsonData jsonData, DuelGetEventHistoryResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// The same duel_history_list key as in the plain history response is mapped here to
			// EventDuelHistoryContainer. Which Create overload runs decides the element type, so
			// passing the wrong dummy type maps the rows into the wrong shape.
			return new DuelGetEventHistoryResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DuelHistoryList = jsonData.ContainsKey ("duel_history_list") ? global::LitJson.JsonMapper.ToObject<List<EventDuelHistoryContainer>> (jsonData ["duel_history_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this DuelRestDpResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static DuelRestDpResponse Create(this global::LitJson.JsonData jsonData, DuelRestDpResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Five ints and one long are read. free_rest_reset_time is the only long, matching its
			// long property, while dp, dp_max, num_free_rest and juel are cast to int.
			return new DuelRestDpResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Dp = (int)jsonData.GetValueOrDefault("dp"),
				DpMax = (int)jsonData.GetValueOrDefault("dp_max"),
				NumFreeRest = (int)jsonData.GetValueOrDefault("num_free_rest"),
				FreeRestResetTime = (long)jsonData.GetValueOrDefault("free_rest_reset_time"),
				Juel = (int)jsonData.GetValueOrDefault("juel"),
			};
		}
		
		public static string ToJson(this DuelStartQuestResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The largest response in this class. It mixes raw strings, one int and eleven typed
		/// lists, and everything a duel battle needs is unpacked from one object.
		/// </summary>
		public static DuelStartQuestResponse Create(this global::LitJson.JsonData jsonData, DuelStartQuestResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new DuelStartQuestResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Quest = jsonData.ContainsKey ("quest") ? global::LitJson.JsonMapper.ToObject<List<DbResQuest>> (jsonData ["quest"].ToJson ()) : null,
				MapXml = (string)jsonData.GetValueOrDefault("map_xml"),
				FormationXml = (string)jsonData.GetValueOrDefault("formation_xml"),
				DuelXml = jsonData.ContainsKey ("duel_xml") ? global::LitJson.JsonMapper.ToObject<List<DuelParamContainer>> (jsonData ["duel_xml"].ToJson ()) : null,
				QuestCardList = jsonData.ContainsKey ("quest_card_list") ? global::LitJson.JsonMapper.ToObject<List<UserBattleCardContainer>> (jsonData ["quest_card_list"].ToJson ()) : null,
				QuestDeckList = jsonData.ContainsKey ("quest_deck_list") ? global::LitJson.JsonMapper.ToObject<List<System.Int64>> (jsonData ["quest_deck_list"].ToJson ()) : null,
				ClanEquipList = jsonData.ContainsKey ("clan_equip_list") ? global::LitJson.JsonMapper.ToObject<List<ClanEquipBattleContainer>> (jsonData ["clan_equip_list"].ToJson ()) : null,
				EnemyClanEquipList = jsonData.ContainsKey ("enemy_clan_equip_list") ? global::LitJson.JsonMapper.ToObject<List<ClanEquipBattleContainer>> (jsonData ["enemy_clan_equip_list"].ToJson ()) : null,
				QuestEnemyList = jsonData.ContainsKey ("quest_enemy_list") ? global::LitJson.JsonMapper.ToObject<List<EnemyContainer>> (jsonData ["quest_enemy_list"].ToJson ()) : null,
				QuestBossList = jsonData.ContainsKey ("quest_boss_list") ? global::LitJson.JsonMapper.ToObject<List<BossContainer>> (jsonData ["quest_boss_list"].ToJson ()) : null,
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
				BattleMessage = jsonData.ContainsKey ("battle_message") ? global::LitJson.JsonMapper.ToObject<List<BattleMessageContainer>> (jsonData ["battle_message"].ToJson ()) : null,
				CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type"),
			};
		}
		
		public static string ToJson(this DuelProcessQuestResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Only the status code is read, so any other data in the reply is dropped here.
		/// </summary>
		public static DuelProcessQuestResponse Create(this global::LitJson.JsonData jsonData, DuelProcessQuestResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new DuelProcessQuestResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		public static string ToJson(this DuelClearQuestResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static DuelClearQuestResponse Create(this global::LitJson.JsonData jsonData, DuelClearQuestResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// The result comes back as a list of DuelQuestResultContainer, keyed
			// duel_quest_result, next to the status code.
			return new DuelClearQuestResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DuelQuestResult = jsonData.ContainsKey ("duel_quest_result") ? global::LitJson.JsonMapper.ToObject<List<DuelQuestResultContainer>> (jsonData ["duel_quest_result"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this DuelSetDeckDefenseResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static DuelSetDeckDefenseResponse Create(this global::LitJson.JsonData jsonData, DuelSetDeckDefenseResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new DuelSetDeckDefenseResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		public static string ToJson(this DuelSetDeckAttackResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Unlike the defense variant above, this also returns the stored card list. The
		/// battle_card_list elements are mapped as SupportDeckContainer, the same type used for
		/// user_deck_list.
		/// </summary>
		public static DuelSetDeckAttackResponse Create(this global::LitJson.JsonData jsonData, DuelSetDeckAttackResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new DuelSetDeckAttackResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				BattleCardList = jsonData.ContainsKey ("battle_card_list") ? global::LitJson.JsonMapper.ToObject<List<SupportDeckContainer>> (jsonData ["battle_card_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this DuelGetMyDeckAttackResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// No rescode is read, only the card list, so the response cannot tell a caller about
		/// failure except through a missing list.
		/// </summary>
		public static DuelGetMyDeckAttackResponse Create(this global::LitJson.JsonData jsonData, DuelGetMyDeckAttackResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new DuelGetMyDeckAttackResponse () {
				BattleCardList = jsonData.ContainsKey ("battle_card_list") ? global::LitJson.JsonMapper.ToObject<List<SupportDeckContainer>> (jsonData ["battle_card_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this DuelUpdateDeckAttackResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static DuelUpdateDeckAttackResponse Create(this global::LitJson.JsonData jsonData, DuelUpdateDeckAttackResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new DuelUpdateDeckAttackResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		public static string ToJson(this DuelUpdateSupportDeckResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// Returns the updated deck list in the same SupportDeckContainer shape that the duel top
		/// response uses for user_deck_list.
		/// </summary>
		public static DuelUpdateSupportDeckResponse Create(this global::LitJson.JsonData jsonData, DuelUpdateSupportDeckResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new DuelUpdateSupportDeckResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserDeckList = jsonData.ContainsKey ("user_deck_list") ? global::LitJson.JsonMapper.ToObject<List<SupportDeckContainer>> (jsonData ["user_deck_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetDuelShopItemListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static GetDuelShopItemListResponse Create(this global::LitJson.JsonData jsonData, GetDuelShopItemListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Reads three shop lists, each with its own container type, and the sale mode as an
			// int. Any subset of the lists may be absent and stay null.
			return new GetDuelShopItemListResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				ShopItemList = jsonData.ContainsKey ("shop_item_list") ? global::LitJson.JsonMapper.ToObject<List<DuelShopItemContainer>> (jsonData ["shop_item_list"].ToJson ()) : null,
				ShopMedalList = jsonData.ContainsKey ("shop_medal_list") ? global::LitJson.JsonMapper.ToObject<List<DuelShopMedalContainer>> (jsonData ["shop_medal_list"].ToJson ()) : null,
				ShopCardList = jsonData.ContainsKey ("shop_card_list") ? global::LitJson.JsonMapper.ToObject<List<DuelShopCardContainer>> (jsonData ["shop_card_list"].ToJson ()) : null,
				ShopSaleMode = (int)jsonData.GetValueOrDefault("shop_sale_mode"),
			};
		}
		
		public static string ToJson(this BuyDuelShopItemResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static BuyDuelShopItemResponse Create(this global::LitJson.JsonData jsonData, BuyDuelShopItemResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// After a purchase, only the status code and a user_base list are returned. The shop
			// lists are not re-sent.
			return new BuyDuelShopItemResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetDuelEventShopListResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		/// <summary>
		/// The event shop reads ticket as an int alongside the item list, mapped to
		/// DuelEventShopContainer.
		/// </summary>
		public static GetDuelEventShopListResponse Create(this global::LitJson.JsonData jsonData, GetDuelEventShopListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new GetDuelEventShopListResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Ticket = (int)jsonData.GetValueOrDefault("ticket"),
				ShopItemList = jsonData.ContainsKey ("shop_item_list") ? global::LitJson.JsonMapper.ToObject<List<DuelEventShopContainer>> (jsonData ["shop_item_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this BuyDuelEventShopItemResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static BuyDuelEventShopItemResponse Create(this global::LitJson.JsonData jsonData, BuyDuelEventShopItemResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Repeats the three fields of the event shop list response and adds user_base, so a
			// purchase returns the refreshed ticket count, shop list and user data together.
			return new BuyDuelEventShopItemResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Ticket = (int)jsonData.GetValueOrDefault("ticket"),
				ShopItemList = jsonData.ContainsKey ("shop_item_list") ? global::LitJson.JsonMapper.ToObject<List<DuelEventShopContainer>> (jsonData ["shop_item_list"].ToJson ()) : null,
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetQuestSkipItemResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static GetQuestSkipItemResponse Create(this global::LitJson.JsonData jsonData, GetQuestSkipItemResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Four int values are read: count, max_count, need_count and the status code.
			return new GetQuestSkipItemResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Count = (int)jsonData.GetValueOrDefault("count"),
				MaxCount = (int)jsonData.GetValueOrDefault("max_count"),
				NeedCount = (int)jsonData.GetValueOrDefault("need_count"),
			};
		}
		
		public static string ToJson(this UseQuestSkipItemResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static UseQuestSkipItemResponse Create(this global::LitJson.JsonData jsonData, UseQuestSkipItemResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Skipping returns the quest data, level-up info, user data, the skip item state and
			// the list of skipped quests. Each list is looked up and mapped on its own, in the
			// order written.
			return new UseQuestSkipItemResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Quest = jsonData.ContainsKey ("quest") ? global::LitJson.JsonMapper.ToObject<List<DbResQuest>> (jsonData ["quest"].ToJson ()) : null,
				LvUpUser = jsonData.ContainsKey ("lv_up_user") ? global::LitJson.JsonMapper.ToObject<List<QuestLvUpUserContainer>> (jsonData ["lv_up_user"].ToJson ()) : null,
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
				SkipItem = jsonData.ContainsKey ("skip_item") ? global::LitJson.JsonMapper.ToObject<List<GetQuestSkipItemContainer>> (jsonData ["skip_item"].ToJson ()) : null,
				SkipQuestList = jsonData.ContainsKey ("skip_quest_list") ? global::LitJson.JsonMapper.ToObject<List<SkipQuestContainer>> (jsonData ["skip_quest_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetTowerTopResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static GetTowerTopResponse Create(this global::LitJson.JsonData jsonData, GetTowerTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Three string fields are cast from GetValueOrDefault, as are the int status code and
			// the three tower lists. The event date stays a string here and is not parsed into a
			// time value.
			return new GetTowerTopResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				EventDate = (string)jsonData.GetValueOrDefault("event_date"),
				EventUrlReward = (string)jsonData.GetValueOrDefault("event_url_reward"),
				EventUrlHelp = (string)jsonData.GetValueOrDefault("event_url_help"),
				Self = jsonData.ContainsKey ("self") ? global::LitJson.JsonMapper.ToObject<List<TowerSelfContainer>> (jsonData ["self"].ToJson ()) : null,
				MapDetail = jsonData.ContainsKey ("map_detail") ? global::LitJson.JsonMapper.ToObject<List<TowerMapContainer>> (jsonData ["map_detail"].ToJson ()) : null,
				GridList = jsonData.ContainsKey ("grid_list") ? global::LitJson.JsonMapper.ToObject<List<TowerGridListContainer>> (jsonData ["grid_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetTowerTreasureResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static GetTowerTreasureResponse Create(this global::LitJson.JsonData jsonData, GetTowerTreasureResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Rewards are mapped to PresentContainer elements, alongside user_base and the status
			// code.
			return new GetTowerTreasureResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserBase = jsonData.ContainsKey ("user_base") ? global::LitJson.JsonMapper.ToObject<List<UserBaseContainer>> (jsonData ["user_base"].ToJson ()) : null,
				RewardList = jsonData.ContainsKey ("reward_list") ? global::LitJson.JsonMapper.ToObject<List<PresentContainer>> (jsonData ["reward_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this GetTowerEnemyResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static GetTowerEnemyResponse Create(this global::LitJson.JsonData jsonData, GetTowerEnemyResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Reads the enemy detail list under enemy_detail.
			return new GetTowerEnemyResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				EnemyDetail = jsonData.ContainsKey ("enemy_detail") ? global::LitJson.JsonMapper.ToObject<List<TowerEnemyContainer>> (jsonData ["enemy_detail"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this ChangeTowerEnemyResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static ChangeTowerEnemyResponse Create(this global::LitJson.JsonData jsonData, ChangeTowerEnemyResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Adds user_money, read as an int, to the same enemy_detail list that the fetch-enemy
			// response reads, so a caller can update the enemy view and the balance from one
			// reply.
			return new ChangeTowerEnemyResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserMoney = (int)jsonData.GetValueOrDefault("user_money"),
				EnemyDetail = jsonData.ContainsKey ("enemy_detail") ? global::LitJson.JsonMapper.ToObject<List<TowerEnemyContainer>> (jsonData ["enemy_detail"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this SetTowerDeckRecommendResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static SetTowerDeckRecommendResponse Create(this global::LitJson.JsonData jsonData, SetTowerDeckRecommendResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			// Uses the same deck_list key and TowerDeckContainer type as the attack-deck setter
			// below, so both return the deck in one shape.
			return new SetTowerDeckRecommendResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DeckList = jsonData.ContainsKey ("deck_list") ? global::LitJson.JsonMapper.ToObject<List<TowerDeckContainer>> (jsonData ["deck_list"].ToJson ()) : null,
			};
		}
		
		public static string ToJson(this SetTowerDeckAttackResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
		
		public static SetTowerDeckAttackResponse Create(this global::LitJson.JsonData jsonData, SetTowerDeckAttackResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject) {
				return null;
			}
			
			return new SetTowerDeckAttackResponse () {
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				DeckList = jsonData.ContainsKey ("deck_list") ? global::LitJson.JsonMapper.ToObject<List<TowerDeckContainer>> (jsonData ["deck_list"].ToJson ()) : null,
			};
		}
		
		/// <summary>
		/// Follows the same pattern as the other ToJson methods: a null response becomes the
		/// literal null, and otherwise its ToString result is returned.
		/// </summary>
		public static string ToJson(this SetTowerAllUnitRecoveryResponse item)
		{
			return item != null ? item.ToString () : "null";
		}
	}
}
