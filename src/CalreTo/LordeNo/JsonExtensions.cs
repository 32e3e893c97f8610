/*
 * Converts between C# values and JSON text for a set of server response types, using LitJson. The
 * scalar helpers turn ints, doubles, strings and bools, and their nullable forms, into JsonData or
 * JSON text, and write a missing value as the literal null. The sequence helpers build JSON array
 * text by joining each element's text, and nest brackets for arrays of arrays. Each response type
 * has a pair of methods: ToJson writes "null" for a null response and otherwise uses the type's
 * ToString. Create reads a parsed JsonData object into a new response, copying scalar fields by
 * their snake_case key and rebuilding list fields through JsonMapper. Every member is static and
 * no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public static partial class JsonExtensions
    {
        /// <summary>
        /// LitJson's explicit conversion wraps the number in a JsonData that holds an int. The
        /// ToJson next to it only calls ToString, so 42 becomes "42".
        /// </summary>
        public static JsonData ToJsonData(this int item) { return (JsonData)item; }
        public static string ToJson(this int item) { return item.ToString(); }
        /// <summary>
        /// A null int? becomes the bare literal null. A value goes through the int overload, so 7
        /// becomes "7".
        /// </summary>
        public static string ToJson(this int? item) { return item.HasValue ? ToJson(item.Value) : "null"; }

        /// <summary>
        /// Wraps the value in a JsonData that holds a double. Text formatting happens only in the
        /// ToJson overloads below.
        /// </summary>
        public static JsonData ToJsonData(this double item) { return (JsonData)item; }
        /// <summary>
        /// The number is formatted with the invariant culture, so the decimal separator is always a
        /// dot and 1.5 becomes "1.5" on any system.
        /// </summary>
        public static string ToJson(this double item) { return item.ToString(CultureInfo.InvariantCulture); }
        /// <summary>
        /// A null double? becomes null. A value is formatted with the invariant culture by the
        /// overload above, so 2.25 becomes "2.25".
        /// </summary>
        public static string ToJson(this double? item) { return item.HasValue ? ToJson(item.Value) : "null"; }

        /// <summary>
        /// Wraps the string in a JsonData through LitJson's conversion. No quoting or escaping is
        /// done here, unlike the string ToJson below.
        /// </summary>
        public static JsonData ToJsonData(this string item) { return (JsonData)item; }
        /// <summary>
        /// The text is wrapped in quotes, and a quote or backslash inside the string is escaped
        /// with a backslash in the output.
        /// </summary>
        public static string ToJson(this string item) { return item == null ? "null" : "\"" + item.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

        /// <summary>
        /// Wraps the flag in a JsonData that holds a bool.
        /// </summary>
        public static JsonData ToJsonData(this bool item) { return (JsonData)item; }
        /// <summary>
        /// bool.ToString gives "True" or "False", so lowering the result gives the JSON literals
        /// true and false.
        /// </summary>
        public static string ToJson(this bool item) { return item.ToString().ToLower(); }
        /// <summary>
        /// A null bool? becomes null, and a value goes through the overload above, so false becomes
        /// "false".
        /// </summary>
        public static string ToJson(this bool? item) { return item.HasValue ? ToJson(item.Value) : "null"; }

        /// <summary>
        /// Builds a LitJson array from a sequence. Each item goes through the decorator when one is
        /// given, and otherwise the raw item is passed to JsonData.Add. The result is a JsonData
        /// tree, not text.
        /// </summary>
        public static JsonData ToJsonData<T>(this IEnumerable<T> list, Func<T, JsonData> decorator)
        {
            // A new JsonData has no type yet. The first Add below turns it into an array.
            var jsonData = new JsonData();
            // Count() walks the sequence once and the foreach walks it again, so a lazily computed
            // sequence is evaluated twice. A null list throws from Count().
            var count = list.Count();
            // The empty case adds a placeholder 0 and then clears it. Add turns the JsonData into
            // an array, so what is returned is an empty array that writes as [], not an untyped
            // value.
            if (count > 0)
            {
                // The decorator is checked for each item. Without it, LitJson decides how to wrap
                // each raw item when it is added.
                foreach (var item in list) { if (decorator != null) { jsonData.Add(decorator(item)); } else { jsonData.Add(item); } }
            }
            else { jsonData.Add((JsonData)0); jsonData.Clear(); }
            // The caller receives a JsonData whose array holds one entry per item, in the order
            // the sequence gave them.
            return jsonData;
        }

        /// <summary>
        /// Writes a flat sequence as JSON array text through the decorator overload below. For
        /// example, a List&lt;object&gt; of 3, "a b" and false gives [3,"a b",false]. A string
        /// element "True" stays quoted as "True", because the string check runs before the
        /// bool-text check.
        /// </summary>
        public static string ToJson<T>(this IEnumerable<T> list)
        {
            // bool.ToString() gives "True" and "False", which are not valid JSON literals, so they
            // are lowered here. Strings are written as quoted JSON strings. Any other value is
            // written exactly as its ToString() returns it, with no quotes.
            return list.ToJson(x => { if (x is string) { return ((string)(object)x).ToJson(); } var obj = x.ToString(); if (obj == "True") { return "true"; } else if (obj == "False") { return "false"; } else { return obj; } });
        }

        /// <summary>
        /// Writes a sequence of arrays as nested JSON arrays. For example, { {1,2}, {3} } gives
        /// [[1,2],[3]]. A null inner array becomes null, because the decorator overload handles
        /// nulls before calling the lambda.
        /// </summary>
        public static string ToJson<T>(this IEnumerable<T[]> list)
        {
            // x is a T[], which is an IEnumerable<T>, so x.ToJson() uses the flat overload for
            // each inner array.
            return list.ToJson(x => x.ToJson());
        }

        /// <summary>
        /// Handles three levels of arrays. { { {1}, {2,3} } } gives [[[1],[2,3]]].
        /// </summary>
        public static string ToJson<T>(this IEnumerable<T[][]> list)
        {
            // Each element is a T[][], so x.ToJson() goes through the array-of-arrays overload
            // above, which in turn uses the flat overload.
            return list.ToJson(x => x.ToJson());
        }

        /// <summary>
        /// Core of all the array writers. A null list becomes "null". A null element becomes null
        /// without calling the decorator, so the decorator never sees null. An empty list gives
        /// "[]". Elements are joined with commas and no spaces, so "a", null, "b" with the quoting
        /// lambda gives ["a",null,"b"].
        /// </summary>
        public static string ToJson<T>(this IEnumerable<T> list, Func<T, string> decorator)
        {
            // string.Join receives the element texts in the order of the sequence, and the
            // brackets are added around the joined result.
            return list == null ? "null" : "[" + string.Join(",", list.Select(x => x != null ? decorator(x) : "null").ToArray()) + "]";
        }

        /// <summary>
        /// Null becomes null. Otherwise the text comes entirely from the response type's own
        /// ToString, and every ToJson for a response type below follows this same pattern.
        /// </summary>
        public static string ToJson(this CheckClientVersionResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// The second argument only selects this overload by its type, and its value is not read,
        /// so default(CheckClientVersionResponse) can be passed. Returns null when the input is
        /// missing or is not a JSON object.
        /// </summary>
        public static CheckClientVersionResponse Create(this JsonData jsonData, CheckClientVersionResponse dummy)
        {
            // The guard also rejects arrays and scalars, so only an object reaches the key
            // lookups.
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // Key "rescode" goes to Rescode as an int and "storeurl" to Storeurl as a string,
            // through LitJson's explicit casts on the looked-up values.
            return new CheckClientVersionResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), Storeurl = (string)jsonData.GetValueOrDefault("storeurl"), };
        }

        public static string ToJson(this FirstAuthResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Reads five top-level keys: session_id, shared, server_state, summary and king_url. Only
        /// server_state is cast to int; the rest are read as strings.
        /// </summary>
        public static FirstAuthResponse Create(this JsonData jsonData, FirstAuthResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new FirstAuthResponse { SessionId = (string)jsonData.GetValueOrDefault("session_id"), Shared = (string)jsonData.GetValueOrDefault("shared"), ServerState = (int)jsonData.GetValueOrDefault("server_state"), Summary = (string)jsonData.GetValueOrDefault("summary"), KingUrl = (string)jsonData.GetValueOrDefault("king_url"), };
        }

        public static string ToJson(this RegistUserResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Maps rescode, account_id and info. Like every Create here, a non-object input gives null
        /// rather than an empty response.
        /// </summary>
        public static RegistUserResponse Create(this JsonData jsonData, RegistUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new RegistUserResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), AccountId = (string)jsonData.GetValueOrDefault("account_id"), Info = (string)jsonData.GetValueOrDefault("info"), };
        }

        public static string ToJson(this RunFirstGachaResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Introduces the list pattern used by the later Create methods. When a key is present, its
        /// subtree is written back to text with JsonData.ToJson, an instance method that takes
        /// precedence over these extensions, and then parsed by JsonMapper into a typed list. When
        /// the key is absent the field stays null, not an empty list.
        /// </summary>
        public static RunFirstGachaResponse Create(this JsonData jsonData, RunFirstGachaResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new RunFirstGachaResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), GachaCardList = jsonData.ContainsKey("gacha_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["gacha_card_list"].ToJson()) : null, UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null, };
        }

        public static string ToJson(this LoginResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// The largest scalar mix. chat_room_id is cast to long while the other numbers are cast to
        /// int. Seven keys, from first_login_data to visited_list, are rebuilt as typed lists, with
        /// visited_list becoming a List&lt;String&gt;.
        /// </summary>
        public static LoginResponse Create(this JsonData jsonData, LoginResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new LoginResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), BestSupportUserName = (string)jsonData.GetValueOrDefault("best_support_user_name"), SupportCount = (int)jsonData.GetValueOrDefault("support_count"), SupportFp = (int)jsonData.GetValueOrDefault("support_fp"), FirstLoginData = jsonData.ContainsKey("first_login_data") ? JsonMapper.ToObject<List<LoginDataContainer>>(jsonData["first_login_data"].ToJson()) : null, ExpTbl = jsonData.ContainsKey("exp_tbl") ? JsonMapper.ToObject<List<DbResCardExpTable>>(jsonData["exp_tbl"].ToJson()) : null, UserExpTbl = jsonData.ContainsKey("user_exp_tbl") ? JsonMapper.ToObject<List<DbResUserExpTable>>(jsonData["user_exp_tbl"].ToJson()) : null, NovelChar = jsonData.ContainsKey("novel_char") ? JsonMapper.ToObject<List<DbResNovelChar>>(jsonData["novel_char"].ToJson()) : null, ChatRoomId = (long)jsonData.GetValueOrDefault("chat_room_id"), ChatRoomType = (int)jsonData.GetValueOrDefault("chat_room_type"), ChatRoomName = (string)jsonData.GetValueOrDefault("chat_room_name"), UserSetting = jsonData.ContainsKey("user_setting") ? JsonMapper.ToObject<List<UserSettingContainer>>(jsonData["user_setting"].ToJson()) : null, VisitedList = jsonData.ContainsKey("visited_list") ? JsonMapper.ToObject<List<String>>(jsonData["visited_list"].ToJson()) : null, };
        }

        public static string ToJson(this CheckUserNameResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Maps rescode and username only.
        /// </summary>
        public static CheckUserNameResponse Create(this JsonData jsonData, CheckUserNameResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new CheckUserNameResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), Username = (string)jsonData.GetValueOrDefault("username"), };
        }

        public static string ToJson(this CheckLoginPermissionResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Reads only rescode. Any other keys in the object are ignored.
        /// </summary>
        public static CheckLoginPermissionResponse Create(this JsonData jsonData, CheckLoginPermissionResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new CheckLoginPermissionResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), };
        }

        public static string ToJson(this SetDeviceTokenResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Reads only rescode, in the same way as the permission check above.
        /// </summary>
        public static SetDeviceTokenResponse Create(this JsonData jsonData, SetDeviceTokenResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new SetDeviceTokenResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), };
        }

        public static string ToJson(this GetLayoutXmlResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// The layout arrives as text: xml_name and xml_data are read as strings, and no XML
        /// parsing happens here.
        /// </summary>
        public static GetLayoutXmlResponse Create(this JsonData jsonData, GetLayoutXmlResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetLayoutXmlResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), XmlName = (string)jsonData.GetValueOrDefault("xml_name"), XmlData = (string)jsonData.GetValueOrDefault("xml_data"), };
        }

        public static string ToJson(this ReadFullBannerResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Returns a new, empty response for any object input without reading a single key. A
        /// non-object input still gives null.
        /// </summary>
        public static ReadFullBannerResponse Create(this JsonData jsonData, ReadFullBannerResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new ReadFullBannerResponse { };
        }

        public static string ToJson(this GetMyPageResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Reads six counters, from num_present to num_emblem, plus shop_sale_mode as ints and
        /// unit_affinity_xml as a string. Eleven keys, such as user_base, gvg_info and
        /// duel_event_info, are rebuilt as typed lists, and each of those stays null when its key
        /// is absent.
        /// </summary>
        public static GetMyPageResponse Create(this JsonData jsonData, GetMyPageResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetMyPageResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null, FirstLoginData = jsonData.ContainsKey("first_login_data") ? JsonMapper.ToObject<List<LoginDataContainer>>(jsonData["first_login_data"].ToJson()) : null, NumPresent = (int)jsonData.GetValueOrDefault("num_present"), NumFriendRequest = (int)jsonData.GetValueOrDefault("num_friend_request"), NumTrophy = (int)jsonData.GetValueOrDefault("num_trophy"), NumNewTrophy = (int)jsonData.GetValueOrDefault("num_new_trophy"), NumNews = (int)jsonData.GetValueOrDefault("num_news"), NumEmblem = (int)jsonData.GetValueOrDefault("num_emblem"), GvgInfo = jsonData.ContainsKey("gvg_info") ? JsonMapper.ToObject<List<GvgInfoContainer>>(jsonData["gvg_info"].ToJson()) : null, RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null, StoryEventInfo = jsonData.ContainsKey("story_event_info") ? JsonMapper.ToObject<List<StoryEventInfoContainer>>(jsonData["story_event_info"].ToJson()) : null, MusouInfo = jsonData.ContainsKey("musou_info") ? JsonMapper.ToObject<List<MusouInfoContainer>>(jsonData["musou_info"].ToJson()) : null, DailyInfo = jsonData.ContainsKey("daily_info") ? JsonMapper.ToObject<List<DailyInfoContainer>>(jsonData["daily_info"].ToJson()) : null, UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null, LimitList = jsonData.ContainsKey("limit_list") ? JsonMapper.ToObject<List<UserLimitContainer>>(jsonData["limit_list"].ToJson()) : null, ShopSaleMode = (int)jsonData.GetValueOrDefault("shop_sale_mode"), UnitAffinityXml = (string)jsonData.GetValueOrDefault("unit_affinity_xml"), DuelEventInfo = jsonData.ContainsKey("duel_event_info") ? JsonMapper.ToObject<List<DuelEventContainer>>(jsonData["duel_event_info"].ToJson()) : null, };
        }

        public static string ToJson(this GetUserLimitListResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Contains no rescode. Each of the two limit lists is parsed into its own container type,
        /// and each stays null when its key is missing.
        /// </summary>
        public static GetUserLimitListResponse Create(this JsonData jsonData, GetUserLimitListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetUserLimitListResponse { TimeLimitList = jsonData.ContainsKey("time_limit_list") ? JsonMapper.ToObject<List<UserLimitContainer>>(jsonData["time_limit_list"].ToJson()) : null, CountLimitList = jsonData.ContainsKey("count_limit_list") ? JsonMapper.ToObject<List<UserLimitCountContainer>>(jsonData["count_limit_list"].ToJson()) : null, };
        }

        public static string ToJson(this GetProfileResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// The four relationship flags, is_blocked through is_friend_requested, are read as ints.
        /// profile, clan and ability become typed lists.
        /// </summary>
        public static GetProfileResponse Create(this JsonData jsonData, GetProfileResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetProfileResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), Profile = jsonData.ContainsKey("profile") ? JsonMapper.ToObject<List<UserProfileContainer>>(jsonData["profile"].ToJson()) : null, Clan = jsonData.ContainsKey("clan") ? JsonMapper.ToObject<List<ClanListContainer>>(jsonData["clan"].ToJson()) : null, IsBlocked = (int)jsonData.GetValueOrDefault("is_blocked"), IsFavorite = (int)jsonData.GetValueOrDefault("is_favorite"), IsFriend = (int)jsonData.GetValueOrDefault("is_friend"), IsFriendRequested = (int)jsonData.GetValueOrDefault("is_friend_requested"), Ability = jsonData.ContainsKey("ability") ? JsonMapper.ToObject<List<AbilityContainer>>(jsonData["ability"].ToJson()) : null, };
        }

        public static string ToJson(this GetLeaderCardDetailResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Contains no rescode. leader_card_detail and ability are the only keys read, and both are
        /// lists.
        /// </summary>
        public static GetLeaderCardDetailResponse Create(this JsonData jsonData, GetLeaderCardDetailResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetLeaderCardDetailResponse { LeaderCardDetail = jsonData.ContainsKey("leader_card_detail") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["leader_card_detail"].ToJson()) : null, Ability = jsonData.ContainsKey("ability") ? JsonMapper.ToObject<List<AbilityContainer>>(jsonData["ability"].ToJson()) : null, };
        }

        public static string ToJson(this GetQuestListCompressResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// The keys are mostly unseparated lowercase, such as questlist and exquestlist, which map
        /// to Questlist and Exquestlist. Both are read into QuestMapContainer lists, eight event
        /// lists are read as EventQuestContainer lists, and url_list, raid_info and user_base are
        /// read as well.
        /// </summary>
        public static GetQuestListCompressResponse Create(this JsonData jsonData, GetQuestListCompressResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetQuestListCompressResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), Questlist = jsonData.ContainsKey("questlist") ? JsonMapper.ToObject<List<QuestMapContainer>>(jsonData["questlist"].ToJson()) : null, Exquestlist = jsonData.ContainsKey("exquestlist") ? JsonMapper.ToObject<List<QuestMapContainer>>(jsonData["exquestlist"].ToJson()) : null, Guerrillalist = jsonData.ContainsKey("guerrillalist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["guerrillalist"].ToJson()) : null, Dailylist = jsonData.ContainsKey("dailylist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["dailylist"].ToJson()) : null, Storylist = jsonData.ContainsKey("storylist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["storylist"].ToJson()) : null, Droplist = jsonData.ContainsKey("droplist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["droplist"].ToJson()) : null, Raidlist = jsonData.ContainsKey("raidlist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["raidlist"].ToJson()) : null, Musoulist = jsonData.ContainsKey("musoulist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["musoulist"].ToJson()) : null, Splist = jsonData.ContainsKey("splist") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["splist"].ToJson()) : null, Splist2 = jsonData.ContainsKey("splist2") ? JsonMapper.ToObject<List<EventQuestContainer>>(jsonData["splist2"].ToJson()) : null, UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null, RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null, UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null, };
        }

        public static string ToJson(this GetNormalQuestListResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Uses the same key names as the compressed quest list, but questlist and exquestlist
        /// become QuestMapNormalContainer lists. It also reads url_list, raid_info and user_base.
        /// </summary>
        public static GetNormalQuestListResponse Create(this JsonData jsonData, GetNormalQuestListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetNormalQuestListResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), Questlist = jsonData.ContainsKey("questlist") ? JsonMapper.ToObject<List<QuestMapNormalContainer>>(jsonData["questlist"].ToJson()) : null, Exquestlist = jsonData.ContainsKey("exquestlist") ? JsonMapper.ToObject<List<QuestMapNormalContainer>>(jsonData["exquestlist"].ToJson()) : null, UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null, RaidInfo = jsonData.ContainsKey("raid_info") ? JsonMapper.ToObject<List<RaidInfoContainer>>(jsonData["raid_info"].ToJson()) : null, UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null, };
        }

        public static string ToJson(this GetEventListResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Reads rescode and event_list. event_list is rebuilt as a list of EventContainer.
        /// </summary>
        public static GetEventListResponse Create(this JsonData jsonData, GetEventListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetEventListResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), EventList = jsonData.ContainsKey("event_list") ? JsonMapper.ToObject<List<EventContainer>>(jsonData["event_list"].ToJson()) : null, };
        }

        public static string ToJson(this GetQuestNovelListResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Contains no rescode. All three novel lists share StoryContainer as their element type.
        /// </summary>
        public static GetQuestNovelListResponse Create(this JsonData jsonData, GetQuestNovelListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetQuestNovelListResponse { Normalnovellist = jsonData.ContainsKey("normalnovellist") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["normalnovellist"].ToJson()) : null, Eventnovellist = jsonData.ContainsKey("eventnovellist") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["eventnovellist"].ToJson()) : null, Heronovellist = jsonData.ContainsKey("heronovellist") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["heronovellist"].ToJson()) : null, };
        }

        public static string ToJson(this GetQuestNovelListCompressResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Uses snake_case keys such as normal_list and sp_list, where the non-compressed form uses
        /// unseparated names. All four lists are read as StoryContainer lists.
        /// </summary>
        public static GetQuestNovelListCompressResponse Create(this JsonData jsonData, GetQuestNovelListCompressResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetQuestNovelListCompressResponse { NormalList = jsonData.ContainsKey("normal_list") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["normal_list"].ToJson()) : null, EventList = jsonData.ContainsKey("event_list") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["event_list"].ToJson()) : null, RaidList = jsonData.ContainsKey("raid_list") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["raid_list"].ToJson()) : null, SpList = jsonData.ContainsKey("sp_list") ? JsonMapper.ToObject<List<StoryContainer>>(jsonData["sp_list"].ToJson()) : null, };
        }

        public static string ToJson(this GetQuestSupporterListResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Reads only support_user_list, which is rebuilt as SupportUserListContainer items.
        /// </summary>
        public static GetQuestSupporterListResponse Create(this JsonData jsonData, GetQuestSupporterListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetQuestSupporterListResponse { SupportUserList = jsonData.ContainsKey("support_user_list") ? JsonMapper.ToObject<List<SupportUserListContainer>>(jsonData["support_user_list"].ToJson()) : null, };
        }

        public static string ToJson(this GetGvgQuestSupporterListResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// Same shape and key as the quest supporter list above, and it builds a separate response
        /// type.
        /// </summary>
        public static GetGvgQuestSupporterListResponse Create(this JsonData jsonData, GetGvgQuestSupporterListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetGvgQuestSupporterListResponse { SupportUserList = jsonData.ContainsKey("support_user_list") ? JsonMapper.ToObject<List<SupportUserListContainer>>(jsonData["support_user_list"].ToJson()) : null, };
        }

        public static string ToJson(this StartQuestResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// map_xml and formation_xml are read as strings. Six reward counts, from get_exp to
        /// get_ticket, and collaboration_type are read as ints. quest_deck_list becomes a
        /// List&lt;long&gt;, and eleven other keys become typed container lists.
        /// </summary>
        public static StartQuestResponse Create(this JsonData jsonData, StartQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new StartQuestResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<DbResQuest>>(jsonData["quest"].ToJson()) : null, MapXml = (string)jsonData.GetValueOrDefault("map_xml"), FormationXml = (string)jsonData.GetValueOrDefault("formation_xml"), QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null, QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["quest_deck_list"].ToJson()) : null, ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null, QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null, QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null, GetExp = (int)jsonData.GetValueOrDefault("get_exp"), GetMoney = (int)jsonData.GetValueOrDefault("get_money"), GetOrb = (int)jsonData.GetValueOrDefault("get_orb"), GetAp = (int)jsonData.GetValueOrDefault("get_ap"), GetJuel = (int)jsonData.GetValueOrDefault("get_juel"), GetTicket = (int)jsonData.GetValueOrDefault("get_ticket"), QuestItemList = jsonData.ContainsKey("quest_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["quest_item_list"].ToJson()) : null, QuestBadgeList = jsonData.ContainsKey("quest_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>(jsonData["quest_badge_list"].ToJson()) : null, QuestGetCardList = jsonData.ContainsKey("quest_get_card_list") ? JsonMapper.ToObject<List<MasterCardContainer>>(jsonData["quest_get_card_list"].ToJson()) : null, QuestStoryDropList = jsonData.ContainsKey("quest_story_drop_list") ? JsonMapper.ToObject<List<StoryEvent2DropContainer>>(jsonData["quest_story_drop_list"].ToJson()) : null, UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null, CollaborationType = (int)jsonData.GetValueOrDefault("collaboration_type") };
        }

        public static string ToJson(this GetNovelResponse item)
        {
            return item == null ? "null" : item.ToString();
        }

        /// <summary>
        /// The three load lists are rebuilt as plain List&lt;int&gt;, while noveldata is read as a
        /// single string alongside rescode.
        /// </summary>
        public static GetNovelResponse Create(this JsonData jsonData, GetNovelResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetNovelResponse { Rescode = (int)jsonData.GetValueOrDefault("rescode"), Loadimglist = jsonData.ContainsKey("loadimglist") ? JsonMapper.ToObject<List<int>>(jsonData["loadimglist"].ToJson()) : null, Loadbgilist = jsonData.ContainsKey("loadbgilist") ? JsonMapper.ToObject<List<int>>(jsonData["loadbgilist"].ToJson()) : null, Loadbgmlist = jsonData.ContainsKey("loadbgmlist") ? JsonMapper.ToObject<List<int>>(jsonData["loadbgmlist"].ToJson()) : null, Noveldata = (string)jsonData.GetValueOrDefault("noveldata"), };
        }

        /// <summary>
        /// Null becomes null. Otherwise the text comes from ClearQuestResponse's ToString, as it
        /// does for every response ToJson in this class.
        /// </summary>
        public static string ToJson(this ClearQuestResponse item)
        {
            return item == null ? "null" : item.ToString();
        }
    }
}
