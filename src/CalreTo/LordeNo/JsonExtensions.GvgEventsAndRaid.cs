/*
 * Turns parsed LitJson trees from server replies into typed response objects for guild-war, arena,
 * world map, quest list, story event and raid calls, and gives these response types a text form
 * through null-tolerant ToJson overloads. Each Create overload first checks that the node is a
 * JSON object, then fills a new response in an object initializer. Scalar fields come from
 * GetValueOrDefault plus a cast that fixes the field's type. Each list field is written back to
 * JSON text and parsed again by JsonMapper.ToObject into a List of its element type. Overloads are
 * told apart only by the static type of their unused second argument, and no method keeps state or
 * needs another to run first.
 */
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;

namespace CalreTo.LordeNo
{
    public static partial class JsonExtensions
    {
        /// <summary>
        /// Builds an arena start response from a reply object. The dummy parameter is never read;
        /// its declared type only lets overload resolution choose this method among the many Create
        /// overloads that share a JsonData receiver. All these response types are reference types,
        /// because every Create can return null, so a bare null argument would be ambiguous. A call
        /// therefore passes a typed null or an existing instance, as in
        /// jsonData.Create((StartArenaQuestResponse)null).
        /// </summary>
        public static StartArenaQuestResponse Create(this JsonData jsonData, StartArenaQuestResponse dummy)
        {
            // Rejects both a missing tree and a node that is not an object. For example, parsing
            // the text [1,2] gives a node whose IsObject is false, so the caller gets null rather
            // than an empty response and has to check for null before reading Rescode.
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            // Scalar keys go through GetValueOrDefault with no ContainsKey guard, and the cast
            // sets the type: rescode as int, chat_id as long, map_xml and formation_xml as string.
            // Each list key is guarded by ContainsKey, so an absent key leaves that list null
            // rather than empty. A present list value is serialized and mapped again, so it must
            // be array-shaped; for instance "quest_deck_list":[10,20] becomes a List<long> holding
            // 10 and 20. Every read is independent, so the order of the initializer lines has no
            // effect.
            return new StartArenaQuestResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                GvgRescode = (int)jsonData.GetValueOrDefault("gvg_rescode"),
                Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<DbResQuest>>(jsonData["quest"].ToJson()) : null,
                MapXml = (string)jsonData.GetValueOrDefault("map_xml"),
                FormationXml = (string)jsonData.GetValueOrDefault("formation_xml"),
                QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null,
                ClanMemberCardList = jsonData.ContainsKey("clan_member_card_list") ? JsonMapper.ToObject<List<ClanMemberBattleCardContainer>>(jsonData["clan_member_card_list"].ToJson()) : null,
                QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["quest_deck_list"].ToJson()) : null,
                ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null,
                EnemyClanEquipList = jsonData.ContainsKey("enemy_clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["enemy_clan_equip_list"].ToJson()) : null,
                QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null,
                QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null,
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
                ChatId = (long)jsonData.GetValueOrDefault("chat_id"),
                BattleMessage = jsonData.ContainsKey("battle_message") ? JsonMapper.ToObject<List<BattleMessageContainer>>(jsonData["battle_message"].ToJson()) : null,
                CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type"), 
            };
        }
    
        /// <summary>
        /// Gives a text form that does not throw on a null receiver, because an extension method
        /// can be called through a null reference. The same two-way pattern is repeated unchanged
        /// for every response type that follows.
        /// </summary>
        public static string ToJson(this ClearGvgQuestResponse item)
        {
            // A null item yields the four-letter text null, which matches the JSON null literal.
            // Any other item yields whatever its own ToString returns; this method adds no
            // encoding of its own, so the text is JSON only if that ToString produces JSON.
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Builds a guild-war quest clear response, or null for a null or non-object node. Only
        /// gvg_map_list and gvg_schedule_list are lists and follow the ContainsKey-then-remap path;
        /// every other key is a scalar. gvg_rest_time is the only field read as long, and is_bring
        /// is kept as an int rather than turned into a bool, so callers compare it with numbers.
        /// </summary>
        public static ClearGvgQuestResponse Create(this JsonData jsonData, ClearGvgQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            // Rescode and GvgRescode come from two separate keys, so the general result code and
            // the guild-war result code are both available to the caller and can differ.
            return new ClearGvgQuestResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                GvgRescode = (int)jsonData.GetValueOrDefault("gvg_rescode"),
                GvgStatus = (int)jsonData.GetValueOrDefault("gvg_status"),
                GvgRestTime = (long)jsonData.GetValueOrDefault("gvg_rest_time"),
                Ap = (int)jsonData.GetValueOrDefault("ap"),
                MaxAp = (int)jsonData.GetValueOrDefault("max_ap"),
                GvgMapList = jsonData.ContainsKey("gvg_map_list") ? JsonMapper.ToObject<List<GvgMapContainer>>(jsonData["gvg_map_list"].ToJson()) : null,
                GvgScheduleList = jsonData.ContainsKey("gvg_schedule_list") ? JsonMapper.ToObject<List<GvgScheduleContainer>>(jsonData["gvg_schedule_list"].ToJson()) : null,
                BoostSp = (int)jsonData.GetValueOrDefault("boost_sp"),
                PointBase = (int)jsonData.GetValueOrDefault("point_base"),
                TimeBonus = (int)jsonData.GetValueOrDefault("time_bonus"),
                ComboBonus = (int)jsonData.GetValueOrDefault("combo_bonus"),
                Action = (int)jsonData.GetValueOrDefault("action"),
                IsBring = (int)jsonData.GetValueOrDefault("is_bring"),
                GvgPoint = (int)jsonData.GetValueOrDefault("gvg_point"),
                BringPoint = (int)jsonData.GetValueOrDefault("bring_point"), 
            };
        }
    
    
        public static string ToJson(this ClearGvgQuestExResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads only rescode and the gvg_quest_result list. A reply without gvg_quest_result still
        /// gives a non-null response whose GvgQuestResult is null, so code that loops over the
        /// results needs its own null check.
        /// </summary>
        public static ClearGvgQuestExResponse Create(this JsonData jsonData, ClearGvgQuestExResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new ClearGvgQuestExResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                GvgQuestResult = jsonData.ContainsKey("gvg_quest_result") ? JsonMapper.ToObject<List<GvgQuestResultContainer>>(jsonData["gvg_quest_result"].ToJson()) : null, 
            };
        }
    
    
        public static string ToJson(this CheerForGvgResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, boost_sp and ap, all as int.
        /// </summary>
        public static CheerForGvgResponse Create(this JsonData jsonData, CheerForGvgResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new CheerForGvgResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                BoostSp = (int)jsonData.GetValueOrDefault("boost_sp"),
                Ap = (int)jsonData.GetValueOrDefault("ap"), 
            };
        }
    
    
        public static string ToJson(this CheerForGvgMultiResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the same three keys with the same casts as the single cheer reader above. The two
        /// overloads share no code, so a key added to one reply has to be added to its own
        /// initializer separately.
        /// </summary>
        public static CheerForGvgMultiResponse Create(this JsonData jsonData, CheerForGvgMultiResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new CheerForGvgMultiResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                BoostSp = (int)jsonData.GetValueOrDefault("boost_sp"),
                Ap = (int)jsonData.GetValueOrDefault("ap"), 
            };
        }
    
    
        public static string ToJson(this AnswerForGvgSupportResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// get_money and get_ticket are read as int, while user_base goes through the list path and
        /// becomes a List of UserBaseContainer, so even a single entry arrives wrapped in a list.
        /// </summary>
        public static AnswerForGvgSupportResponse Create(this JsonData jsonData, AnswerForGvgSupportResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new AnswerForGvgSupportResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                GetMoney = (int)jsonData.GetValueOrDefault("get_money"),
                GetTicket = (int)jsonData.GetValueOrDefault("get_ticket"),
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null, 
            };
        }
    
    
        public static string ToJson(this GetGvgSupportAnswerResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// last_check_date stays a string and is not parsed into a date, so any comparison or
        /// formatting is left to the caller. user_id_list maps to GvgSupportAnswerListContainer
        /// elements rather than plain numbers, so each item in that array has to be an object the
        /// mapper can fill.
        /// </summary>
        public static GetGvgSupportAnswerResponse Create(this JsonData jsonData, GetGvgSupportAnswerResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetGvgSupportAnswerResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                LastCheckDate = (string)jsonData.GetValueOrDefault("last_check_date"),
                UserIdList = jsonData.ContainsKey("user_id_list") ? JsonMapper.ToObject<List<GvgSupportAnswerListContainer>>(jsonData["user_id_list"].ToJson()) : null, 
            };
        }
    
    
        public static string ToJson(this GetGvgTodayScheduleResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and the schedule list; a reply without the schedule key gives a null
        /// Schedule rather than an empty list.
        /// </summary>
        public static GetGvgTodayScheduleResponse Create(this JsonData jsonData, GetGvgTodayScheduleResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetGvgTodayScheduleResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                Schedule = jsonData.ContainsKey("schedule") ? JsonMapper.ToObject<List<GvgTodayScheduleListContainer>>(jsonData["schedule"].ToJson()) : null, 
            };
        }
    
    
        public static string ToJson(this SetGvgDeckResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads nothing but rescode, so the response only tells the caller whether the deck change
        /// succeeded by code.
        /// </summary>
        public static SetGvgDeckResponse Create(this JsonData jsonData, SetGvgDeckResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new SetGvgDeckResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"), 
            };
        }
    
    
        public static string ToJson(this SetGvgMessageResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Like the deck reader, only rescode is taken from the reply.
        /// </summary>
        public static SetGvgMessageResponse Create(this JsonData jsonData, SetGvgMessageResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new SetGvgMessageResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"), 
            };
        }
    
    
        public static string ToJson(this UseGvgSkillResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Only rescode is taken from the reply; any other keys the server sends are ignored.
        /// </summary>
        public static UseGvgSkillResponse Create(this JsonData jsonData, UseGvgSkillResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new UseGvgSkillResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"), 
            };
        }
    
    
        public static string ToJson(this GetWorldCityResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads no rescode key, unlike the guild-war readers above, so a failure code in this
        /// reply is not copied onto the response. is_unlock_chapter2 stays an int flag; user_base
        /// and world_city_list take the list path.
        /// </summary>
        public static GetWorldCityResponse Create(this JsonData jsonData, GetWorldCityResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetWorldCityResponse() {
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
                WorldCityList = jsonData.ContainsKey("world_city_list") ? JsonMapper.ToObject<List<WorldCityContainer>>(jsonData["world_city_list"].ToJson()) : null,
                IsUnlockChapter2 = (int)jsonData.GetValueOrDefault("is_unlock_chapter2"), 
            };
        }
        
        
        public static string ToJson(this GetWorldAreaResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Maps only world_area_list; a reply missing it still gives a non-null response whose only
        /// mapped field is null.
        /// </summary>
        public static GetWorldAreaResponse Create(this JsonData jsonData, GetWorldAreaResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetWorldAreaResponse() {
                WorldAreaList = jsonData.ContainsKey("world_area_list") ? JsonMapper.ToObject<List<WorldAreaContainer>>(jsonData["world_area_list"].ToJson()) : null, 
            };
        }
        
        
        public static string ToJson(this GetHeroUpgradeQuestTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads quest_list as EventQuestContainer elements plus the is_first_time flag as an int;
        /// no rescode key is read.
        /// </summary>
        public static GetHeroUpgradeQuestTopResponse Create(this JsonData jsonData, GetHeroUpgradeQuestTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetHeroUpgradeQuestTopResponse() {
                QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["quest_list"].ToJson()) : null,
                IsFirstTime = (int)jsonData.GetValueOrDefault("is_first_time"), 
            };
        }
        
        
        public static string ToJson(this GetDailyQuestTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Maps only quest_list into EventQuestContainer elements; the event-daily and extra
        /// readers below have the same shape but are separate copies.
        /// </summary>
        public static GetDailyQuestTopResponse Create(this JsonData jsonData, GetDailyQuestTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetDailyQuestTopResponse() {
                QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["quest_list"].ToJson()) : null, 
            };
        }
        
        
        public static string ToJson(this GetEventDailyQuestTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Same single-key shape as the daily quest reader: only quest_list is mapped.
        /// </summary>
        public static GetEventDailyQuestTopResponse Create(this JsonData jsonData, GetEventDailyQuestTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetEventDailyQuestTopResponse() {
                QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["quest_list"].ToJson()) : null, 
            };
        }
        
        
        public static string ToJson(this GetEventExtraTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Same single-key shape again, reading only quest_list.
        /// </summary>
        public static GetEventExtraTopResponse Create(this JsonData jsonData, GetEventExtraTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetEventExtraTopResponse() {
                QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["quest_list"].ToJson()) : null, 
            };
        }
        
        
        public static string ToJson(this GetStoryEventTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Builds the largest story event response. The point fields, the double and triple boost
        /// fields and the special-unit field are all separate int keys, and this method does no
        /// arithmetic between them. next_reward goes through the list path just like
        /// get_reward_list, so it arrives as a list even when one reward is expected. deco_url
        /// becomes a List of string, and story_event_info maps to StoryEventInfoContainer elements.
        /// </summary>
        public static GetStoryEventTopResponse Create(this JsonData jsonData, GetStoryEventTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetStoryEventTopResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                CurrentPoint = (int)jsonData.GetValueOrDefault("current_point"),
                GetPoint = (int)jsonData.GetValueOrDefault("get_point"),
                GetPointBoostDouble = (int)jsonData.GetValueOrDefault("get_point_boost_double"),
                GetPointBoostTriple = (int)jsonData.GetValueOrDefault("get_point_boost_triple"),
                GetPointSpUnit = (int)jsonData.GetValueOrDefault("get_point_sp_unit"),
                GetRewardList = jsonData.ContainsKey("get_reward_list") ? JsonMapper.ToObject<List<StoryEventPointRewardContainer>>(jsonData["get_reward_list"].ToJson()) : null,
                NextReward = jsonData.ContainsKey("next_reward") ? JsonMapper.ToObject<List<StoryEventPointRewardContainer>>(jsonData["next_reward"].ToJson()) : null,
                Text1 = (string)jsonData.GetValueOrDefault("text_1"),
                Text2 = (string)jsonData.GetValueOrDefault("text_2"),
                DecoUrl = jsonData.ContainsKey("deco_url") ? JsonMapper.ToObject<List<string>>(jsonData["deco_url"].ToJson()) : null,
                GachaId = (int)jsonData.GetValueOrDefault("gacha_id"),
                GachaType = (int)jsonData.GetValueOrDefault("gacha_type"),
                StoryEventInfo = jsonData.ContainsKey("story_event_info") ? JsonMapper.ToObject<List<StoryEventInfoContainer>>(jsonData["story_event_info"].ToJson()) : null,
                QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["quest_list"].ToJson()) : null, 
            };
        }
        
        
        public static string ToJson(this GetStoryEventTop2Response item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads story_event_info into StoryEvent2InfoContainer elements, while the first story
        /// event reader maps the same key name into StoryEventInfoContainer. The two readers
        /// therefore accept different element shapes under one key, and changing either container
        /// type affects only its own reader. get_card maps to MasterCardContainer elements.
        /// </summary>
        public static GetStoryEventTop2Response Create(this JsonData jsonData, GetStoryEventTop2Response dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetStoryEventTop2Response() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                GachaId = (int)jsonData.GetValueOrDefault("gacha_id"),
                GachaType = (int)jsonData.GetValueOrDefault("gacha_type"),
                StoryEventInfo = jsonData.ContainsKey("story_event_info") ? JsonMapper.ToObject<List<StoryEvent2InfoContainer>>(jsonData["story_event_info"].ToJson()) : null,
                QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["quest_list"].ToJson()) : null,
                GetCard = jsonData.ContainsKey("get_card") ? JsonMapper.ToObject<List<MasterCardContainer>>(jsonData["get_card"].ToJson()) : null, 
            };
        }
        
        
        public static string ToJson(this GetStoryEvent2ShopListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, event_date as a string, story_event_info and shop_item_list.
        /// </summary>
        public static GetStoryEvent2ShopListResponse Create(this JsonData jsonData, GetStoryEvent2ShopListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetStoryEvent2ShopListResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                EventDate = (string)jsonData.GetValueOrDefault("event_date"),
                StoryEventInfo = jsonData.ContainsKey("story_event_info") ? JsonMapper.ToObject<List<StoryEvent2InfoContainer>>(jsonData["story_event_info"].ToJson()) : null,
                ShopItemList = jsonData.ContainsKey("shop_item_list") ? JsonMapper.ToObject<List<StoryEvent2ShopContainer>>(jsonData["shop_item_list"].ToJson()) : null, 
            };
        }
        
        
        public static string ToJson(this BuyStoryEvent2ShopItemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads exactly the same four keys with the same types as the shop list reader, so a
        /// purchase reply can refresh the same screen data; the two initializers are separate
        /// copies and must be changed together when the reply shape changes.
        /// </summary>
        public static BuyStoryEvent2ShopItemResponse Create(this JsonData jsonData, BuyStoryEvent2ShopItemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new BuyStoryEvent2ShopItemResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                EventDate = (string)jsonData.GetValueOrDefault("event_date"),
                StoryEventInfo = jsonData.ContainsKey("story_event_info") ? JsonMapper.ToObject<List<StoryEvent2InfoContainer>>(jsonData["story_event_info"].ToJson()) : null,
                ShopItemList = jsonData.ContainsKey("shop_item_list") ? JsonMapper.ToObject<List<StoryEvent2ShopContainer>>(jsonData["shop_item_list"].ToJson()) : null, 
            };
        }
        
        
        public static string ToJson(this GetRaidTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Builds the raid top response. get_reward and next_reward map to PresentContainer
        /// elements here, unlike the story event rewards, which use their own container. The cost
        /// and time fields come in plain and sp pairs read from distinct keys. total_rank, max_rank
        /// and clan_rank are independent ints that this method does not compare.
        /// </summary>
        public static GetRaidTopResponse Create(this JsonData jsonData, GetRaidTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetRaidTopResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                KillCount = (int)jsonData.GetValueOrDefault("kill_count"),
                BossList = jsonData.ContainsKey("boss_list") ? JsonMapper.ToObject<List<RaidBossContainer>>(jsonData["boss_list"].ToJson()) : null,
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
                GetReward = jsonData.ContainsKey("get_reward") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["get_reward"].ToJson()) : null,
                NextReward = jsonData.ContainsKey("next_reward") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["next_reward"].ToJson()) : null,
                QuestCost = (int)jsonData.GetValueOrDefault("quest_cost"),
                QuestCostSp = (int)jsonData.GetValueOrDefault("quest_cost_sp"),
                QuestTime = (int)jsonData.GetValueOrDefault("quest_time"),
                QuestTimeSp = (int)jsonData.GetValueOrDefault("quest_time_sp"),
                EnableHelp = (int)jsonData.GetValueOrDefault("enable_help"),
                RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null,
                TotalRank = (int)jsonData.GetValueOrDefault("total_rank"),
                MaxRank = (int)jsonData.GetValueOrDefault("max_rank"),
                ClanRank = (int)jsonData.GetValueOrDefault("clan_rank"), 
            };
        }
        
        
        public static string ToJson(this GetRaidPrologueResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, the raid_info list and quest_list; raid_info uses the same
        /// RaidInfoContainer element type as the raid top and rest readers.
        /// </summary>
        public static GetRaidPrologueResponse Create(this JsonData jsonData, GetRaidPrologueResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new GetRaidPrologueResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null,
                QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["quest_list"].ToJson()) : null, 
            };
        }
        
        
        public static string ToJson(this StartRaidQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Builds a raid start response that shares much of the arena start layout: quest, map_xml,
        /// formation_xml, the card, deck, equip, enemy and boss lists, user_base and
        /// collaboration_type. It reads raid_rescode instead of gvg_rescode, adds the get_ scalar
        /// rewards, item, badge, card and card boost lists and damage, and reads no chat_id,
        /// battle_message, clan member card list or enemy clan equip list.
        /// </summary>
        public static StartRaidQuestResponse Create(this JsonData jsonData, StartRaidQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            // quest goes through the list path into DbResQuest elements, and quest_deck_list
            // becomes a List<long>, so deck ids larger than the int range survive the mapping.
            return new StartRaidQuestResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                RaidRescode = (int)jsonData.GetValueOrDefault("raid_rescode"),
                Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<DbResQuest>>(jsonData["quest"].ToJson()) : null,
                MapXml = (string)jsonData.GetValueOrDefault("map_xml"),
                FormationXml = (string)jsonData.GetValueOrDefault("formation_xml"),
                QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null,
                QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["quest_deck_list"].ToJson()) : null,
                ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null,
                QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null,
                QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null,
                GetExp = (int)jsonData.GetValueOrDefault("get_exp"),
                GetMoney = (int)jsonData.GetValueOrDefault("get_money"),
                GetOrb = (int)jsonData.GetValueOrDefault("get_orb"),
                GetAp = (int)jsonData.GetValueOrDefault("get_ap"),
                GetJuel = (int)jsonData.GetValueOrDefault("get_juel"),
                GetTicket = (int)jsonData.GetValueOrDefault("get_ticket"),
                QuestItemList = jsonData.ContainsKey("quest_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["quest_item_list"].ToJson()) : null,
                QuestBadgeList = jsonData.ContainsKey("quest_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["quest_badge_list"].ToJson()) : null,
                QuestGetCardList = jsonData.ContainsKey("quest_get_card_list") ? JsonMapper.ToObject<List<MasterCardContainer>>(jsonData["quest_get_card_list"].ToJson()) : null,
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
                QuestCardBoost = jsonData.ContainsKey("quest_card_boost") ? JsonMapper.ToObject<List<UserCardBoostContainer>>(jsonData["quest_card_boost"].ToJson()) : null,
                Damage = (int)jsonData.GetValueOrDefault("damage"),
                CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type"), 
            };
        }
        
        
        public static string ToJson(this ClearRaidQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Builds a raid clear response. novel is the only key in this class cast to bool, and
        /// novel_id is read as a string beside it. lv_up_deck_list becomes a List&lt;long&gt;,
        /// while lv_up_user, lv_up_card_list, user_card_list and user_deck_list each map to their
        /// own container type through the list path.
        /// </summary>
        public static ClearRaidQuestResponse Create(this JsonData jsonData, ClearRaidQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            // rescode and raid_rescode are read from separate keys, as in the raid start reader,
            // so both result codes reach the caller.
            return new ClearRaidQuestResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"), 
                RaidRescode = (int)jsonData.GetValueOrDefault("raid_rescode"),
                LvUpUser = jsonData.ContainsKey("lv_up_user") ? JsonMapper.ToObject<List<QuestLvUpUserContainer>>(jsonData["lv_up_user"].ToJson()) : null,
                LvUpCardList = jsonData.ContainsKey("lv_up_card_list") ? JsonMapper.ToObject<List<QuestLvUpCardContainer>>(jsonData["lv_up_card_list"].ToJson()) : null,
                LvUpDeckList = jsonData.ContainsKey("lv_up_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["lv_up_deck_list"].ToJson()) : null,
                TimebonusMoney = (int)jsonData.GetValueOrDefault("timebonus_money"),
                TimebonusOrb = (int)jsonData.GetValueOrDefault("timebonus_orb"),
                Novel = (bool)jsonData.GetValueOrDefault("novel"),
                NovelId = (string)jsonData.GetValueOrDefault("novel_id"),
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null,
                UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null, 
            };
        }
    
        public static string ToJson(this SendHelpForRaidResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode and num_send, both as int; num_send is copied as sent, with no check here
        /// against any limit.
        /// </summary>
        public static SendHelpForRaidResponse Create(this JsonData jsonData, SendHelpForRaidResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new SendHelpForRaidResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                NumSend = (int)jsonData.GetValueOrDefault("num_send"), 
            };
        }
    
    
        public static string ToJson(this UpdateRaidResultResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Only rescode is taken from the reply to a raid result update.
        /// </summary>
        public static UpdateRaidResultResponse Create(this JsonData jsonData, UpdateRaidResultResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new UpdateRaidResultResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"), 
            };
        }
    
    
        public static string ToJson(this RestTpResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads rescode, the raid_info list and juel as an int, so after this call the caller can
        /// refresh raid state and the juel amount from one reply.
        /// </summary>
        public static RestTpResponse Create(this JsonData jsonData, RestTpResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) {
                return null;
            }
            return new RestTpResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null,
                Juel = (int)jsonData.GetValueOrDefault("juel"), 
            };
        }
    
        /// <summary>
        /// Null-tolerant text form for the musou top response, following the same pattern as the
        /// other ToJson overloads in this class.
        /// </summary>
        public static string ToJson(this GetMusouTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }
    }
}
