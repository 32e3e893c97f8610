/*
 * Turns parsed LitJson trees into typed response objects for many kinds of server reply (quests,
 * emblems, settings, debug, payment, scratch, gacha, mission and ranking), and gives each response
 * type a ToJson that tolerates null. Every Create overload takes the same path: it rejects a null
 * or non-object node, allocates the response, and copies scalar fields through GetValueOrDefault.
 * It then rebuilds each list field by writing the sub-node back to JSON text and mapping that text
 * with JsonMapper.ToObject. The overloads share no state, so the order of calls does not matter.
 * They are told apart only by the static type of their second argument, which is never read.
 */
namespace CalreTo.LordeNo
{
	public static partial class JsonExtensions
	{
		/// <summary>
		/// Every Create takes the same receiver type, so the compiler picks this overload by the
		/// static type of dummy. Its value is never read, so a typed null such as
		/// default(GetMusouTopResponse) is enough to select it.
		/// </summary>
		public static GetMusouTopResponse Create(this LitJson.JsonData jsonData, GetMusouTopResponse dummy)
		{
			// As an extension method this runs even when the receiver is null. The guard also
			// returns null for arrays, strings and numbers, so a null result means "no usable
			// object", not an empty response.
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetMusouTopResponse();
			// Scalar fields go through GetValueOrDefault with no ContainsKey test, so that helper
			// decides what a missing key yields. The explicit int cast is applied to its result,
			// and there is no try/catch here, so a failing cast leaves Create with an exception
			// instead of a result.
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.KillCount = (int)jsonData.GetValueOrDefault("kill_count");
			// List fields take a two-step route: the sub-node is serialized back to JSON text with
			// ToJson, then parsed again by JsonMapper.ToObject into a typed list. An absent
			// boss_list leaves BossList null, while "boss_list": [] gives an empty list with Count
			// 0.
			result.BossList = jsonData.ContainsKey("boss_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.MusouQuestContainer>>(jsonData["boss_list"].ToJson()) : null;
			// user_base is mapped to a list of UserBaseContainer, like every nested field in this
			// file, so its value is read as a JSON array, not as a single object.
			result.UserBase = jsonData.ContainsKey("user_base") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
			// get_reward and next_reward share the PresentContainer element type, so both arrays
			// go through identical element mapping.
			result.GetReward = jsonData.ContainsKey("get_reward") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.PresentContainer>>(jsonData["get_reward"].ToJson()) : null;
			result.NextReward = jsonData.ContainsKey("next_reward") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.PresentContainer>>(jsonData["next_reward"].ToJson()) : null;
			result.MusouInfo = jsonData.ContainsKey("musou_info") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.MusouInfoContainer>>(jsonData["musou_info"].ToJson()) : null;
			// TotalRank and DailyRank, like KillCount above, have no presence check of their own
			// and rely on GetValueOrDefault.
			result.TotalRank = (int)jsonData.GetValueOrDefault("total_rank");
			result.DailyRank = (int)jsonData.GetValueOrDefault("daily_rank");
			// The result is returned even if every key was missing, so {} produces a response
			// whose list fields are all null.
			return result;
		}

		/// <summary>
		/// Extension methods can be called on a null reference, so this does not throw for a null
		/// item; it returns the literal text null. Otherwise it defers entirely to the type's own
		/// ToString, whose format is not set here.
		/// </summary>
		public static string ToJson(this StartMusouQuestResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		/// <summary>
		/// The dummy argument only steers overload choice, and a null or non-object node returns
		/// null before any field is touched.
		/// </summary>
		public static StartMusouQuestResponse Create(this LitJson.JsonData jsonData, StartMusouQuestResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new StartMusouQuestResponse();
			// rescode and musou_rescode are stored independently, and nothing here checks either
			// code before the remaining fields are filled in.
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.MusouRescode = (int)jsonData.GetValueOrDefault("musou_rescode");
			// quest is mapped to a list of DbResQuest, so its value must be an array;
			// "quest":[{...}] yields a list with Count 1.
			result.Quest = jsonData.ContainsKey("quest") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.DbResQuest>>(jsonData["quest"].ToJson()) : null;
			// map_xml and formation_xml are taken as strings through a direct cast; their content
			// is not parsed here and passes on as raw text.
			result.MapXml = (string)jsonData.GetValueOrDefault("map_xml");
			result.FormationXml = (string)jsonData.GetValueOrDefault("formation_xml");
			result.QuestCardList = jsonData.ContainsKey("quest_card_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null;
			// quest_deck_list is the only list in this method with a primitive element type; each
			// array element is mapped to Int64, not to a container object.
			result.QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<System.Int64>>(jsonData["quest_deck_list"].ToJson()) : null;
			result.ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null;
			result.QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null;
			result.QuestBossList = jsonData.ContainsKey("quest_boss_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null;
			result.GetMoney = (int)jsonData.GetValueOrDefault("get_money");
			result.GetOrb = (int)jsonData.GetValueOrDefault("get_orb");
			result.UserBase = jsonData.ContainsKey("user_base") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
			// collaboration_type is copied as a bare int; no translation to named values happens
			// in this method.
			result.CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type");
			// Each nested list is mapped on its own. If any one mapping throws, the exception
			// leaves Create and no partly filled response is returned.
			result.HelpMemberCardList = jsonData.ContainsKey("help_member_card_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.HelpMemberBattleCardContainer>>(jsonData["help_member_card_list"].ToJson()) : null;
			result.QuestCardBoost = jsonData.ContainsKey("quest_card_boost") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserCardBoostContainer>>(jsonData["quest_card_boost"].ToJson()) : null;
			return result;
		}

		/// <summary>
		/// A null ClearMusouQuestResponse gives the four-character text null, which matches the
		/// JSON null literal.
		/// </summary>
		public static string ToJson(this ClearMusouQuestResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		/// <summary>
		/// Besides the two result codes, this reply carries bonus values, a kill count and
		/// refreshed user, card and deck lists, each copied as received.
		/// </summary>
		public static ClearMusouQuestResponse Create(this LitJson.JsonData jsonData, ClearMusouQuestResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new ClearMusouQuestResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.MusouRescode = (int)jsonData.GetValueOrDefault("musou_rescode");
			// rare_bonus, stage_bonus and kill_count are independent ints; no total or combined
			// value is computed from them here.
			result.RareBonus = (int)jsonData.GetValueOrDefault("rare_bonus");
			result.StageBonus = (int)jsonData.GetValueOrDefault("stage_bonus");
			result.KillCount = (int)jsonData.GetValueOrDefault("kill_count");
			result.UserBase = jsonData.ContainsKey("user_base") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
			// user_card_list uses UserDetailCardContainer, the same element type as
			// debug_user_card_list further down, while the deck list maps to UserDeckContainer.
			result.UserCardList = jsonData.ContainsKey("user_card_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null;
			result.UserDeckList = jsonData.ContainsKey("user_deck_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this RestBpResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		/// <summary>
		/// bp and max_bp are stored exactly as received; nothing here clamps bp to max_bp, so a
		/// reply of bp 120 with max_bp 100 is kept as 120 and 100.
		/// </summary>
		public static RestBpResponse Create(this LitJson.JsonData jsonData, RestBpResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new RestBpResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.NumFreeRest = (int)jsonData.GetValueOrDefault("num_free_rest");
			// is_free is kept as an int rather than a bool, so callers compare it against numbers;
			// no conversion to true or false happens here.
			result.IsFree = (int)jsonData.GetValueOrDefault("is_free");
			result.Bp = (int)jsonData.GetValueOrDefault("bp");
			result.MaxBp = (int)jsonData.GetValueOrDefault("max_bp");
			// free_rest_reset_time is the only scalar in this file cast to long rather than int,
			// so it can hold values above 2147483647, the largest Int32.
			result.FreeRestResetTime = (long)jsonData.GetValueOrDefault("free_rest_reset_time");
			result.UserBase = jsonData.ContainsKey("user_base") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this GetCardQuestResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		/// <summary>
		/// require_msg and reward_msg arrive as finished strings and are stored untouched next to
		/// the quest list.
		/// </summary>
		public static GetCardQuestResponse Create(this LitJson.JsonData jsonData, GetCardQuestResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetCardQuestResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.QuestList = jsonData.ContainsKey("quest_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.QuestDataContainer>>(jsonData["quest_list"].ToJson()) : null;
			result.RequireMsg = (string)jsonData.GetValueOrDefault("require_msg");
			result.RewardMsg = (string)jsonData.GetValueOrDefault("reward_msg");
			return result;
		}

		public static string ToJson(this GetCardQuestListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetCardQuestListResponse Create(this LitJson.JsonData jsonData, GetCardQuestListResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetCardQuestListResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// This QuestList uses CardQuestContainer, while GetCardQuestResponse's QuestList uses
			// QuestDataContainer, so the same property name holds different element types in the
			// two responses.
			result.QuestList = jsonData.ContainsKey("quest_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.CardQuestContainer>>(jsonData["quest_list"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this SendFlagResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static SendFlagResponse Create(this LitJson.JsonData jsonData, SendFlagResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new SendFlagResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// A flat reply with a result code and a message string; no nested list is read.
			result.Msg = (string)jsonData.GetValueOrDefault("msg");
			return result;
		}

		public static string ToJson(this GetUserEmblemListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetUserEmblemListResponse Create(this LitJson.JsonData jsonData, GetUserEmblemListResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetUserEmblemListResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// Normal and event emblems come as two separate lists of the same UserEmblemContainer
			// type, each mapped from its own key.
			result.UserNormalEmblemList = jsonData.ContainsKey("user_normal_emblem_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserEmblemContainer>>(jsonData["user_normal_emblem_list"].ToJson()) : null;
			result.UserEventEmblemList = jsonData.ContainsKey("user_event_emblem_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserEmblemContainer>>(jsonData["user_event_emblem_list"].ToJson()) : null;
			// The new counts are read as plain ints and are not derived from the lists. A list of
			// 5 emblems may come with user_normal_emblem_new_num 2, and nothing here checks that a
			// count stays within its list length.
			result.UserNormalEmblemNewNum = (int)jsonData.GetValueOrDefault("user_normal_emblem_new_num");
			result.UserEventEmblemNewNum = (int)jsonData.GetValueOrDefault("user_event_emblem_new_num");
			result.UserEmblemEffect = jsonData.ContainsKey("user_emblem_effect") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.EmblemEffectContainer>>(jsonData["user_emblem_effect"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this GetOtherUserEmblemListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		/// <summary>
		/// Maps the same two emblem lists and effect list as the own-emblem reply, but reads
		/// user_emblem_id in place of the two new counts.
		/// </summary>
		public static GetOtherUserEmblemListResponse Create(this LitJson.JsonData jsonData, GetOtherUserEmblemListResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetOtherUserEmblemListResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.UserNormalEmblemList = jsonData.ContainsKey("user_normal_emblem_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserEmblemContainer>>(jsonData["user_normal_emblem_list"].ToJson()) : null;
			result.UserEventEmblemList = jsonData.ContainsKey("user_event_emblem_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserEmblemContainer>>(jsonData["user_event_emblem_list"].ToJson()) : null;
			result.UserEmblemId = (int)jsonData.GetValueOrDefault("user_emblem_id");
			result.UserEmblemEffect = jsonData.ContainsKey("user_emblem_effect") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.EmblemEffectContainer>>(jsonData["user_emblem_effect"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this SetUserEmblemResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static SetUserEmblemResponse Create(this LitJson.JsonData jsonData, SetUserEmblemResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new SetUserEmblemResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// UserEmblemId is whatever the reply contains under user_emblem_id; Create does not
			// compare it with any id the caller sent.
			result.UserEmblemId = (int)jsonData.GetValueOrDefault("user_emblem_id");
			return result;
		}

		public static string ToJson(this UpdateNewUserEmblemResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static UpdateNewUserEmblemResponse Create(this LitJson.JsonData jsonData, UpdateNewUserEmblemResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new UpdateNewUserEmblemResponse();
			// Only rescode is read. Any other key in the node is ignored, as in every Create here,
			// since each copies just the keys it names.
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			return result;
		}

		public static string ToJson(this GetClanEmblemListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetClanEmblemListResponse Create(this LitJson.JsonData jsonData, GetClanEmblemListResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetClanEmblemListResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.ClanNormalEmblemList = jsonData.ContainsKey("clan_normal_emblem_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.ClanEmblemContainer>>(jsonData["clan_normal_emblem_list"].ToJson()) : null;
			result.ClanEventEmblemList = jsonData.ContainsKey("clan_event_emblem_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.ClanEmblemContainer>>(jsonData["clan_event_emblem_list"].ToJson()) : null;
			result.ClanEmblemEffect = jsonData.ContainsKey("clan_emblem_effect") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.EmblemEffectContainer>>(jsonData["clan_emblem_effect"].ToJson()) : null;
			result.ClanEmblemId = (int)jsonData.GetValueOrDefault("clan_emblem_id");
			// is_edit and is_event are int flags stored without conversion, next to the normal and
			// event new counts.
			result.IsEdit = (int)jsonData.GetValueOrDefault("is_edit");
			result.ClanNormalEmblemNewNum = (int)jsonData.GetValueOrDefault("clan_normal_emblem_new_num");
			result.ClanEventEmblemNewNum = (int)jsonData.GetValueOrDefault("clan_event_emblem_new_num");
			result.IsEvent = (int)jsonData.GetValueOrDefault("is_event");
			return result;
		}

		public static string ToJson(this GetOtherClanEmblemListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		/// <summary>
		/// This reply maps only the two lists, the effect list, clan_emblem_id and is_event;
		/// is_edit and the new counts are not read.
		/// </summary>
		public static GetOtherClanEmblemListResponse Create(this LitJson.JsonData jsonData, GetOtherClanEmblemListResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetOtherClanEmblemListResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.ClanNormalEmblemList = jsonData.ContainsKey("clan_normal_emblem_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.ClanEmblemContainer>>(jsonData["clan_normal_emblem_list"].ToJson()) : null;
			result.ClanEventEmblemList = jsonData.ContainsKey("clan_event_emblem_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.ClanEmblemContainer>>(jsonData["clan_event_emblem_list"].ToJson()) : null;
			result.ClanEmblemEffect = jsonData.ContainsKey("clan_emblem_effect") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.EmblemEffectContainer>>(jsonData["clan_emblem_effect"].ToJson()) : null;
			result.ClanEmblemId = (int)jsonData.GetValueOrDefault("clan_emblem_id");
			result.IsEvent = (int)jsonData.GetValueOrDefault("is_event");
			return result;
		}

		public static string ToJson(this SetClanEmblemResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static SetClanEmblemResponse Create(this LitJson.JsonData jsonData, SetClanEmblemResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new SetClanEmblemResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.ClanEmblemId = (int)jsonData.GetValueOrDefault("clan_emblem_id");
			// clan is mapped as a list of ClanContainer, so its value is read as a JSON array even
			// where a single clan is returned.
			result.Clan = jsonData.ContainsKey("clan") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.ClanContainer>>(jsonData["clan"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this UpdateNewClanEmblemResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static UpdateNewClanEmblemResponse Create(this LitJson.JsonData jsonData, UpdateNewClanEmblemResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new UpdateNewClanEmblemResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			return result;
		}

		public static string ToJson(this SetNotificationResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static SetNotificationResponse Create(this LitJson.JsonData jsonData, SetNotificationResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new SetNotificationResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// user_setting becomes a list of UserSettingContainer; when the key is absent,
			// UserSetting stays null rather than empty.
			result.UserSetting = jsonData.ContainsKey("user_setting") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserSettingContainer>>(jsonData["user_setting"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this SetMessageLimitResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static SetMessageLimitResponse Create(this LitJson.JsonData jsonData, SetMessageLimitResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new SetMessageLimitResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			return result;
		}

		public static string ToJson(this SetIconNaviResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static SetIconNaviResponse Create(this LitJson.JsonData jsonData, SetIconNaviResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new SetIconNaviResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// error_msg is copied as text only; Create does not branch on it or on rescode.
			result.ErrorMsg = (string)jsonData.GetValueOrDefault("error_msg");
			return result;
		}

		public static string ToJson(this SetBattleSpeedResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static SetBattleSpeedResponse Create(this LitJson.JsonData jsonData, SetBattleSpeedResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new SetBattleSpeedResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			return result;
		}

		public static string ToJson(this RegistPushDeviceResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static RegistPushDeviceResponse Create(this LitJson.JsonData jsonData, RegistPushDeviceResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new RegistPushDeviceResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			return result;
		}

		public static string ToJson(this AddTestDataResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static AddTestDataResponse Create(this LitJson.JsonData jsonData, AddTestDataResponse dummy)
		{
			// No keys are read at all: any object node, even {}, yields a fresh response, and only
			// a null or non-object node yields null.
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new AddTestDataResponse();
			return result;
		}

		public static string ToJson(this AddTestBadgeDataResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static AddTestBadgeDataResponse Create(this LitJson.JsonData jsonData, AddTestBadgeDataResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			// Like AddTestDataResponse, the result carries nothing from the node; its fields keep
			// whatever the type's constructor sets.
			var result = new AddTestBadgeDataResponse();
			return result;
		}

		public static string ToJson(this GetDebugDataResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetDebugDataResponse Create(this LitJson.JsonData jsonData, GetDebugDataResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			// No rescode is read. The seven list fields are filled independently, each left null
			// when its key is absent.
			var result = new GetDebugDataResponse();
			result.DebugCardList = jsonData.ContainsKey("debug_card_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.MasterCardContainer>>(jsonData["debug_card_list"].ToJson()) : null;
			result.DebugUserCardList = jsonData.ContainsKey("debug_user_card_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer>>(jsonData["debug_user_card_list"].ToJson()) : null;
			result.DebugItemList = jsonData.ContainsKey("debug_item_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer>>(jsonData["debug_item_list"].ToJson()) : null;
			result.DebugClanEquipList = jsonData.ContainsKey("debug_clan_equip_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.ClanEquipContainer>>(jsonData["debug_clan_equip_list"].ToJson()) : null;
			result.DebugQuestList = jsonData.ContainsKey("debug_quest_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.DbResQuest>>(jsonData["debug_quest_list"].ToJson()) : null;
			// debug_quest_unlock_list maps to DbResUserQuestUnlock, while debug_quest_list uses
			// DbResQuest, the type StartMusouQuestResponse uses for quest.
			result.DebugQuestUnlockList = jsonData.ContainsKey("debug_quest_unlock_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.DbResUserQuestUnlock>>(jsonData["debug_quest_unlock_list"].ToJson()) : null;
			result.UserBase = jsonData.ContainsKey("user_base") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this EditDebugDataResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static EditDebugDataResponse Create(this LitJson.JsonData jsonData, EditDebugDataResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new EditDebugDataResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			return result;
		}

		public static string ToJson(this CreateDummyUserResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static CreateDummyUserResponse Create(this LitJson.JsonData jsonData, CreateDummyUserResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			// The node's content is ignored apart from the object check, so the returned response
			// is always freshly constructed and empty.
			var result = new CreateDummyUserResponse();
			return result;
		}

		public static string ToJson(this GetPaymentItemListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetPaymentItemListResponse Create(this LitJson.JsonData jsonData, GetPaymentItemListResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			// No rescode is read; payment_item_list is the only key mapped, so a node without it
			// gives a response whose list is null.
			var result = new GetPaymentItemListResponse();
			result.PaymentItemList = jsonData.ContainsKey("payment_item_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.PaymentItemContainer>>(jsonData["payment_item_list"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this PaymentIOSResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static PaymentIOSResponse Create(this LitJson.JsonData jsonData, PaymentIOSResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new PaymentIOSResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// juel and is_item are read as ints. The iOS and Android replies map exactly the same
			// three keys to the same fields.
			result.Juel = (int)jsonData.GetValueOrDefault("juel");
			result.IsItem = (int)jsonData.GetValueOrDefault("is_item");
			return result;
		}

		public static string ToJson(this PaymentAndroidResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static PaymentAndroidResponse Create(this LitJson.JsonData jsonData, PaymentAndroidResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new PaymentAndroidResponse();
			// Identical key mapping to the iOS payment reply; only the response type differs.
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.Juel = (int)jsonData.GetValueOrDefault("juel");
			result.IsItem = (int)jsonData.GetValueOrDefault("is_item");
			return result;
		}

		public static string ToJson(this GetScratchListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetScratchListResponse Create(this LitJson.JsonData jsonData, GetScratchListResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetScratchListResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// The key is spelled scratch_pannel_list, and it must match the server text exactly
			// for the list to be filled.
			result.ScratchPannelList = jsonData.ContainsKey("scratch_pannel_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.ScratchPannelContainer>>(jsonData["scratch_pannel_list"].ToJson()) : null;
			// next_scratch_num is read separately from the panel list and is not derived from its
			// length.
			result.NextScratchNum = (int)jsonData.GetValueOrDefault("next_scratch_num");
			return result;
		}

		public static string ToJson(this ResetScratchResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static ResetScratchResponse Create(this LitJson.JsonData jsonData, ResetScratchResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new ResetScratchResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			return result;
		}

		public static string ToJson(this SetScratchedPosResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static SetScratchedPosResponse Create(this LitJson.JsonData jsonData, SetScratchedPosResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new SetScratchedPosResponse();
			// Only rescode is read; the scratched position itself is not returned in this reply.
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			return result;
		}

		public static string ToJson(this GetStepUpResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetStepUpResponse Create(this LitJson.JsonData jsonData, GetStepUpResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetStepUpResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// stepup_info is read as a list of StepUpGachaContainer even though the key name is
			// singular, so its value must be an array.
			result.StepupInfo = jsonData.ContainsKey("stepup_info") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.StepUpGachaContainer>>(jsonData["stepup_info"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this GetFortuneResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetFortuneResponse Create(this LitJson.JsonData jsonData, GetFortuneResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetFortuneResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// fortune_info maps to GachaFortuneRankContainer elements; an absent key leaves
			// FortuneInfo null.
			result.FortuneInfo = jsonData.ContainsKey("fortune_info") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.GachaFortuneRankContainer>>(jsonData["fortune_info"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this BuyFriendMaxResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static BuyFriendMaxResponse Create(this LitJson.JsonData jsonData, BuyFriendMaxResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new BuyFriendMaxResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			result.UserBase = jsonData.ContainsKey("user_base") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this BuyBadgeMaxResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static BuyBadgeMaxResponse Create(this LitJson.JsonData jsonData, BuyBadgeMaxResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new BuyBadgeMaxResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// Has the same shape as the friend-max reply, a result code plus a user_base list, and
			// is mapped the same way.
			result.UserBase = jsonData.ContainsKey("user_base") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this GetMissionResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetMissionResponse Create(this LitJson.JsonData jsonData, GetMissionResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetMissionResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// mission_group_list is the only nested field; each group is mapped as a whole by
			// JsonMapper, including anything nested inside it.
			result.MissionGroupList = jsonData.ContainsKey("mission_group_list") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.MissionGroupContainer>>(jsonData["mission_group_list"].ToJson()) : null;
			return result;
		}

		public static string ToJson(this GetGvgMonthRankingResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetGvgMonthRankingResponse Create(this LitJson.JsonData jsonData, GetGvgMonthRankingResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetGvgMonthRankingResponse();
			result.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// The self, user and clan rankings use three different container types, so each array
			// is mapped with its own element shape.
			result.RankingSelf = jsonData.ContainsKey("ranking_self") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.GvgMonthRankingSelfContainer>>(jsonData["ranking_self"].ToJson()) : null;
			result.RankingListUser = jsonData.ContainsKey("ranking_list_user") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.GvgMonthRankingContainer>>(jsonData["ranking_list_user"].ToJson()) : null;
			result.RankingListClan = jsonData.ContainsKey("ranking_list_clan") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.GvgMonthRankingClanContainer>>(jsonData["ranking_list_clan"].ToJson()) : null;
			// The current, next and previous year and month pairs are copied as independent ints.
			// Nothing here derives next from current, so monh 12 with next_monh 1 and next_year
			// one higher is taken exactly as sent.
			result.Year = (int)jsonData.GetValueOrDefault("year");
			// The JSON key monh and the property Monh share their spelling, so the two must stay
			// in step for the value to be read.
			result.Monh = (int)jsonData.GetValueOrDefault("monh");
			result.NextYear = (int)jsonData.GetValueOrDefault("next_year");
			result.NextMonh = (int)jsonData.GetValueOrDefault("next_monh");
			result.PrevYear = (int)jsonData.GetValueOrDefault("prev_year");
			result.PrevMonh = (int)jsonData.GetValueOrDefault("prev_monh");
			return result;
		}

		public static string ToJson(this GetGvgRankingHistoryResponse item)
		{
			return item != null ? item.ToString() : "null";
		}

		public static GetGvgRankingHistoryResponse Create(this LitJson.JsonData jsonData, GetGvgRankingHistoryResponse dummy)
		{
			if(jsonData == null || !jsonData.IsObject)
				return null;
			var result = new GetGvgRankingHistoryResponse();
			// history is the only key read and there is no rescode, so the response carries just
			// the history list, null when the key is absent.
			result.History = jsonData.ContainsKey("history") ? LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.CalreTo.GvgMonthRankingHistoryContainer>>(jsonData["history"].ToJson()) : null;
			return result;
		}

	}
}
