/*
 * Declares static state shared by every Connecter instance. It holds one string field and eight
 * const result codes whose values match their identifiers, so RELOAD is the text "RELOAD" and a ==
 * test against it matches only that exact, case-sensitive text. It also holds three LitJson
 * importer delegates that turn JSON integers into double, double? and int? values, and one
 * Func<JsonData, T> parser field per response type. None of these fields has an initializer, so
 * each reads as null until something assigns it, and invoking a delegate field while it is null
 * throws NullReferenceException. Because const values are compiled into any code that reads them,
 * changing a result code's text takes effect only where that code is compiled again.
 */
using UnityEngine;
using System;
using LitJson;
using System.Security.Cryptography;

namespace CalreTo.LordeNo {
public partial class Connecter : ConnecterInterface, IResponseRaiser {
	/// <summary>
	/// Static, so every Connecter instance reads and writes this one value. It has no initializer,
	/// so it is null until assigned, and any use of it has to come after that assignment.
	/// </summary>
	private static string shared_key;
	#region Result Codes

	/// <summary>
	/// アプリケーションの再起動が必要(maintenance等)
	/// </summary>
	public const string RESTART = "RESTART";
	
	/// <summary>
	/// リテンション起動に伴う遷移の中断
	/// </summary>
	public const string RETENTION = "RETENTION";
	
	/// <summary>
	/// タイトル画面への遷移
	/// </summary>
	public const string TRANSITION = "TRANSITION";
	
	/// <summary>
	/// データのリロードが必要
	/// </summary>
	public const string RELOAD = "RELOAD";
	
	/// <summary>
	/// アプリケーションの更新が必要
	/// </summary>
	public const string UPDATE = "UPDATE";
	
	/// <summary>
	/// サーバー接続に失敗
	/// </summary>
	public const string TIMEOUT = "TIMEOUT";
	
	/// <summary>
	/// サーバー接続のタイムアウト
	/// </summary>
	public const string SESSION_TIMEOUT = "SESSION_TIMEOUT";
	
	/// <summary>
	/// サーバー接続時のパースエラー
	/// </summary>
	public const string PARSE_ERROR = "PARSE_ERROR";
	#endregion
	#region OnResponse

	/// <summary>
	/// Uses LitJson's ImporterFunc&lt;TJson, TValue&gt; signature. When passed to
	/// JsonMapper.RegisterImporter, it lets the mapper fill a double? member from a JSON number
	/// that the reader produced as int. For a JSON value 7, the delegate receives the int 7 and is
	/// expected to return a nullable holding 7.0.
	/// </summary>
	private static LitJson.ImporterFunc<int, System.Nullable<double>> intToNullableDoubleImporter;
	/// <summary>
	/// Same shape as the importer above, but it targets plain double members: a JSON 12 arrives as
	/// int 12 and should come back as 12.0. RegisterImporter stores importers under the pair of
	/// source and target types, so (int, double) is a separate entry from (int, double?) and each
	/// needs its own registration.
	/// </summary>
	private static LitJson.ImporterFunc<int, double> intToDoubleImporter;
	/// <summary>
	/// Targets int? members: a JSON 4 arrives as int 4 and should come back as a nullable holding
	/// 4. All three importers share int as their JSON-side type and differ only in the target type,
	/// which is how the mapper tells them apart.
	/// </summary>
	private static LitJson.ImporterFunc<int, System.Nullable<int>> intToNullableIntImporter;
	/// <summary>
	/// Every field from here on is a static parser delegate. It takes the JsonData tree of one
	/// decoded reply and returns the response type given as its second type argument. Giving each
	/// delegate its own response class means a caller gets a CheckClientVersionResponse without a
	/// cast, and the compiler rejects assigning a function that returns any other type.
	/// </summary>
	private static System.Func<JsonData, CheckClientVersionResponse> checkClientVersionResponseParser;
	/// <summary>
	/// These four fields are independent of one another. Assigning firstAuthResponseParser leaves
	/// registUserResponseParser, runFirstGachaResponseParser and loginResponseParser null, so each
	/// reply type needs its own parser assigned before a reply of that type is parsed.
	/// </summary>
	private static System.Func<JsonData, FirstAuthResponse> firstAuthResponseParser;
	private static System.Func<JsonData, RegistUserResponse> registUserResponseParser;
	private static System.Func<JsonData, RunFirstGachaResponse> runFirstGachaResponseParser;
	private static System.Func<JsonData, LoginResponse> loginResponseParser;
	/// <summary>
	/// A parser stored here replaces any earlier one for every caller at once, because the field is
	/// static. Reassigning it while a reply is being parsed elsewhere changes which function later
	/// reads of the field see.
	/// </summary>
	private static System.Func<JsonData, CheckUserNameResponse> checkUserNameResponseParser;
	private static System.Func<JsonData, CheckLoginPermissionResponse> checkLoginPermissionResponseParser;
	private static System.Func<JsonData, SetDeviceTokenResponse> setDeviceTokenResponseParser;
	/// <summary>
	/// The delegate's signature depends only on JsonData and the response type. How the layout or
	/// banner data inside the reply is read is left entirely to whatever function is assigned.
	/// </summary>
	private static System.Func<JsonData, GetLayoutXmlResponse> getLayoutXmlResponseParser;
	private static System.Func<JsonData, ReadFullBannerResponse> readFullBannerResponseParser;
	/// <summary>
	/// Separate fields for the page, limit list, profile and leader card detail replies. A null
	/// check on one of them says nothing about whether the neighbouring fields are assigned.
	/// </summary>
	private static System.Func<JsonData, GetMyPageResponse> getMyPageResponseParser;
	private static System.Func<JsonData, GetUserLimitListResponse> getUserLimitListResponseParser;
	private static System.Func<JsonData, GetProfileResponse> getProfileResponseParser;
	private static System.Func<JsonData, GetLeaderCardDetailResponse> getLeaderCardDetailResponseParser;
	/// <summary>
	/// GetQuestListCompressResponse and GetNormalQuestListResponse are distinct types, so they get
	/// distinct fields. A function written for one cannot be stored in the other without a compile
	/// error.
	/// </summary>
	private static System.Func<JsonData, GetQuestListCompressResponse> getQuestListCompressResponseParser;
	private static System.Func<JsonData, GetNormalQuestListResponse> getNormalQuestListResponseParser;
	private static System.Func<JsonData, GetEventListResponse> getEventListResponseParser;
	private static System.Func<JsonData, GetQuestNovelListResponse> getQuestNovelListResponseParser;
	/// <summary>
	/// The plain and Compress novel-list replies use separate response classes, each with its own
	/// parser field, so their parsing can change independently of each other.
	/// </summary>
	private static System.Func<JsonData, GetQuestNovelListCompressResponse> getQuestNovelListCompressResponseParser;
	private static System.Func<JsonData, GetQuestSupporterListResponse> getQuestSupporterListResponseParser;
	/// <summary>
	/// The Gvg supporter-list parser is kept apart from the quest supporter-list parser above
	/// because their response types differ, even though the names differ only by the Gvg prefix.
	/// </summary>
	private static System.Func<JsonData, GetGvgQuestSupporterListResponse> getGvgQuestSupporterListResponseParser;
	private static System.Func<JsonData, StartQuestResponse> startQuestResponseParser;
	private static System.Func<JsonData, GetNovelResponse> getNovelResponseParser;
	/// <summary>
	/// Clear, record, process and continue replies each map to their own response class. A shared
	/// parsing routine would still have to be wrapped once per field to satisfy each Func's return
	/// type.
	/// </summary>
	private static System.Func<JsonData, ClearQuestResponse> clearQuestResponseParser;
	private static System.Func<JsonData, SendQuestRecordResponse> sendQuestRecordResponseParser;
	private static System.Func<JsonData, ProcessQuestResponse> processQuestResponseParser;
	/// <summary>
	/// ProcessQuest2Response is its own type, not a subtype relation the compiler knows of here.
	/// Func&lt;JsonData, T&gt; is covariant in T, so processQuestResponseParser can hold a function
	/// returning ProcessQuest2Response only if that type derives from ProcessQuestResponse.
	/// </summary>
	private static System.Func<JsonData, ProcessQuest2Response> processQuest2ResponseParser;
	private static System.Func<JsonData, ContinueQuestResponse> continueQuestResponseParser;
	private static System.Func<JsonData, GameOverResponse> gameOverResponseParser;
	private static System.Func<JsonData, RestHpResponse> restHpResponseParser;
	/// <summary>
	/// Card-list and zukan card-list replies, followed by the user setting replies. Each has one
	/// field, so the code holds at most one parser per response type at a time.
	/// </summary>
	private static System.Func<JsonData, GetUserCardListResponse> getUserCardListResponseParser;
	private static System.Func<JsonData, GetZukanCardListResponse> getZukanCardListResponseParser;
	private static System.Func<JsonData, SetUserNameResponse> setUserNameResponseParser;
	private static System.Func<JsonData, SetUserProfileResponse> setUserProfileResponseParser;
	private static System.Func<JsonData, SetLeaderUserCardIdResponse> setLeaderUserCardIdResponseParser;
	/// <summary>
	/// The Ex variant has a response type distinct from SetLeaderUserCardIdResponse. Code handling
	/// both replies has to read both fields; assigning one does not fill the other.
	/// </summary>
	private static System.Func<JsonData, SetLeaderUserCardIdExResponse> setLeaderUserCardIdExResponseParser;
	private static System.Func<JsonData, SetIconCardIdResponse> setIconCardIdResponseParser;
	private static System.Func<JsonData, SetSupportUserCardIdResponse> setSupportUserCardIdResponseParser;
	private static System.Func<JsonData, SetGvgSupportUserCardIdResponse> setGvgSupportUserCardIdResponseParser;
	/// <summary>
	/// Lineup, recommend list and the run variants each get a field typed to their own response.
	/// RunGachaResponse, RunGachaExResponse and RunItemGachaResponse are separate targets.
	/// </summary>
	private static System.Func<JsonData, GetGachaListExResponse> getGachaListExResponseParser;
	private static System.Func<JsonData, GetGachaLineupResponse> getGachaLineupResponseParser;
	private static System.Func<JsonData, GetGachaRecommendListResponse> getGachaRecommendListResponseParser;
	private static System.Func<JsonData, RunGachaResponse> runGachaResponseParser;
	/// <summary>
	/// RunGachaExResponse has its own delegate alongside runGachaResponseParser. Choosing which of
	/// the two to invoke is decided by the caller, not by anything in these declarations.
	/// </summary>
	private static System.Func<JsonData, RunGachaExResponse> runGachaExResponseParser;
	private static System.Func<JsonData, RunItemGachaResponse> runItemGachaResponseParser;
	/// <summary>
	/// The friend list, delete, search, request, answer and cancel replies, one static parser field
	/// per response class in this group.
	/// </summary>
	private static System.Func<JsonData, GetFriendListResponse> getFriendListResponseParser;
	private static System.Func<JsonData, FriendDeleteResponse> friendDeleteResponseParser;
	private static System.Func<JsonData, FriendSearchResponse> friendSearchResponseParser;
	private static System.Func<JsonData, FriendRequestResponse> friendRequestResponseParser;
	private static System.Func<JsonData, GetFriendRequestResponse> getFriendRequestResponseParser;
	private static System.Func<JsonData, GetFriendTargetRequestResponse> getFriendTargetRequestResponseParser;
	private static System.Func<JsonData, AnswerFriendRequestResponse> answerFriendRequestResponseParser;
	private static System.Func<JsonData, CancelFriendTargetRequestResponse> cancelFriendTargetRequestResponseParser;
	/// <summary>
	/// The message send, guild-member send, get, delete and read replies. The delete-all and status
	/// replies further down have their own fields as well.
	/// </summary>
	private static System.Func<JsonData, SendMessageResponse> sendMessageResponseParser;
	private static System.Func<JsonData, SendMessageToGuildMemberResponse> sendMessageToGuildMemberResponseParser;
	private static System.Func<JsonData, GetMessageResponse> getMessageResponseParser;
	private static System.Func<JsonData, DeleteMessageResponse> deleteMessageResponseParser;
	private static System.Func<JsonData, ReadMessageResponse> readMessageResponseParser;
	/// <summary>
	/// ReceivePresentResponse, ReceivePresentAllResponse and ReceivePresentMultiResponse are three
	/// separate response types, so the three receive paths each need their own assigned parser.
	/// </summary>
	private static System.Func<JsonData, GetPresentListResponse> getPresentListResponseParser;
	private static System.Func<JsonData, ReceivePresentResponse> receivePresentResponseParser;
	private static System.Func<JsonData, ReceivePresentAllResponse> receivePresentAllResponseParser;
	private static System.Func<JsonData, ReceivePresentMultiResponse> receivePresentMultiResponseParser;
	/// <summary>
	/// Card payout, lock, composition, evolution, deck, capacity and upgrade replies. As with every
	/// field in this list, a parser left unassigned is still null when its reply arrives.
	/// </summary>
	private static System.Func<JsonData, PayoutCardResponse> payoutCardResponseParser;
	private static System.Func<JsonData, UpdateCardLockResponse> updateCardLockResponseParser;
	private static System.Func<JsonData, CompositionCardResponse> compositionCardResponseParser;
	/// <summary>
	/// The Ex composition reply is typed separately from CompositionCardResponse, following the
	/// same pattern as the other Ex pairs in this list.
	/// </summary>
	private static System.Func<JsonData, CompositionCardExResponse> compositionCardExResponseParser;
	private static System.Func<JsonData, GetEvolutionInfoResponse> getEvolutionInfoResponseParser;
	private static System.Func<JsonData, EvolutionCardResponse> evolutionCardResponseParser;
	private static System.Func<JsonData, UpdateDeckResponse> updateDeckResponseParser;
	private static System.Func<JsonData, ExtendCardMaxResponse> extendCardMaxResponseParser;
	private static System.Func<JsonData, GetUpgradeInfoResponse> getUpgradeInfoResponseParser;
	private static System.Func<JsonData, UpgradeCardResponse> upgradeCardResponseParser;
	/// <summary>
	/// Chat room and chat list replies, followed by the stamp replies from
	/// getStampListResponseParser to registFavoriteStampResponseParser, each with one parser field.
	/// </summary>
	private static System.Func<JsonData, GetChatRoomResponse> getChatRoomResponseParser;
	private static System.Func<JsonData, GetChatListResponse> getChatListResponseParser;
	private static System.Func<JsonData, SendChatResponse> sendChatResponseParser;
	private static System.Func<JsonData, CreateChatRoomResponse> createChatRoomResponseParser;
	private static System.Func<JsonData, UpdateChatRoomResponse> updateChatRoomResponseParser;
	private static System.Func<JsonData, DeleteChatRoomResponse> deleteChatRoomResponseParser;
	private static System.Func<JsonData, GetChatBalloonResponse> getChatBalloonResponseParser;
	private static System.Func<JsonData, GetStampListResponse> getStampListResponseParser;
	private static System.Func<JsonData, UpdateNewStampResponse> updateNewStampResponseParser;
	private static System.Func<JsonData, RegistFavoriteStampResponse> registFavoriteStampResponseParser;
	/// <summary>
	/// Item list, item use and shop replies. Each use variant, awake and seed, has its own response
	/// class and field.
	/// </summary>
	private static System.Func<JsonData, GetUserItemListResponse> getUserItemListResponseParser;
	private static System.Func<JsonData, UseAwakeItemResponse> useAwakeItemResponseParser;
	private static System.Func<JsonData, UseSeedItemResponse> useSeedItemResponseParser;
	private static System.Func<JsonData, GetShopItemListResponse> getShopItemListResponseParser;
	private static System.Func<JsonData, BuyShopItemResponse> buyShopItemResponseParser;
	/// <summary>
	/// The badge replies from list through auto-equip. EquipBadgeResponse, EquipBadgeMultiResponse
	/// and EquipBadgeAutoResponse are distinct targets, each with its own field.
	/// </summary>
	private static System.Func<JsonData, GetUserBadgeListResponse> getUserBadgeListResponseParser;
	private static System.Func<JsonData, CompositionBadgeResponse> compositionBadgeResponseParser;
	private static System.Func<JsonData, EquipBadgeResponse> equipBadgeResponseParser;
	private static System.Func<JsonData, EquipBadgeMultiResponse> equipBadgeMultiResponseParser;
	private static System.Func<JsonData, UpdateBadgeLockResponse> updateBadgeLockResponseParser;
	private static System.Func<JsonData, PayoutBadgeResponse> payoutBadgeResponseParser;
	private static System.Func<JsonData, GetBadgeCompositionItemResponse> getBadgeCompositionItemResponseParser;
	private static System.Func<JsonData, EquipBadgeAutoResponse> equipBadgeAutoResponseParser;
	/// <summary>
	/// The ability list, composition lookup, composition and equip replies, one field per response
	/// class.
	/// </summary>
	private static System.Func<JsonData, GetAbilityListResponse> getAbilityListResponseParser;
	private static System.Func<JsonData, GetCompositionAbilityResponse> getCompositionAbilityResponseParser;
	private static System.Func<JsonData, CompositionAbilityResponse> compositionAbilityResponseParser;
	private static System.Func<JsonData, EquipAbilityResponse> equipAbilityResponseParser;
	/// <summary>
	/// Campaign list and serial code replies. The field holds the parsing function, not a parsed
	/// result, so nothing from a reply is cached here.
	/// </summary>
	private static System.Func<JsonData, GetCampaignListResponse> getCampaignListResponseParser;
	private static System.Func<JsonData, UseSerialCodeResponse> useSerialCodeResponseParser;
	/// <summary>
	/// The favorite-user and blacklist-user get, add and remove replies sit in matching triples,
	/// one field each, six in all.
	/// </summary>
	private static System.Func<JsonData, GetFavoriteUserListResponse> getFavoriteUserListResponseParser;
	private static System.Func<JsonData, AddFavoriteUserResponse> addFavoriteUserResponseParser;
	private static System.Func<JsonData, RemoveFavoriteUserResponse> removeFavoriteUserResponseParser;
	private static System.Func<JsonData, GetBlacklistUserListResponse> getBlacklistUserListResponseParser;
	private static System.Func<JsonData, AddBlacklistUserResponse> addBlacklistUserResponseParser;
	private static System.Func<JsonData, RemoveBlacklistUserResponse> removeBlacklistUserResponseParser;
	/// <summary>
	/// The trophy list and reward replies, and the change-id, change-pass and user-change replies.
	/// The reward-all reply below has a field separate from the single-reward one.
	/// </summary>
	private static System.Func<JsonData, GetUserTrophyListResponse> getUserTrophyListResponseParser;
	private static System.Func<JsonData, GetUserTrophyRewardResponse> getUserTrophyRewardResponseParser;
	private static System.Func<JsonData, GetUserChangeIdResponse> getUserChangeIdResponseParser;
	private static System.Func<JsonData, SetUserChangePassResponse> setUserChangePassResponseParser;
	private static System.Func<JsonData, DoUserChangeResponse> doUserChangeResponseParser;
	private static System.Func<JsonData, GetUserTrophyRewardAllResponse> getUserTrophyRewardAllResponseParser;
	/// <summary>
	/// GetDownloadUrlListResponse, GetDownloadUrlListExResponse and GetFirstDownloadUrlListResponse
	/// are three types with three fields, so each download-list request parses through its own
	/// delegate.
	/// </summary>
	private static System.Func<JsonData, GetDownloadUrlListResponse> getDownloadUrlListResponseParser;
	private static System.Func<JsonData, GetDownloadUrlListExResponse> getDownloadUrlListExResponseParser;
	private static System.Func<JsonData, GetFirstDownloadUrlListResponse> getFirstDownloadUrlListResponseParser;
	/// <summary>
	/// Clan creation, lookup, equipment and the update replies for name, profile, memo, plan, add
	/// limit and battle schedule, one field per response type.
	/// </summary>
	private static System.Func<JsonData, CreateClanResponse> createClanResponseParser;
	private static System.Func<JsonData, GetClanResponse> getClanResponseParser;
	private static System.Func<JsonData, GetClanInfoResponse> getClanInfoResponseParser;
	private static System.Func<JsonData, GetClanBaseResponse> getClanBaseResponseParser;
	private static System.Func<JsonData, GetClanEquipResponse> getClanEquipResponseParser;
	private static System.Func<JsonData, ContributionClanEquipResponse> contributionClanEquipResponseParser;
	private static System.Func<JsonData, UpdateClanNameResponse> updateClanNameResponseParser;
	private static System.Func<JsonData, UpdateClanProfileResponse> updateClanProfileResponseParser;
	private static System.Func<JsonData, UpdateClanMemoResponse> updateClanMemoResponseParser;
	private static System.Func<JsonData, UpdateClanPlanResponse> updateClanPlanResponseParser;
	private static System.Func<JsonData, UpdateClanAddLimitResponse> updateClanAddLimitResponseParser;
	private static System.Func<JsonData, UpdateClanBattleScheduleResponse> updateClanBattleScheduleResponseParser;
	private static System.Func<JsonData, GetClanMemberResponse> getClanMemberResponseParser;
	private static System.Func<JsonData, GetOtherClanMemberResponse> getOtherClanMemberResponseParser;
	/// <summary>
	/// Clan member job and defender updates, then the recruit and scout replies and the clan
	/// counters (cp, winlose, prev rank), all typed separately.
	/// </summary>
	private static System.Func<JsonData, UpdateClanMemberJobResponse> updateClanMemberJobResponseParser;
	private static System.Func<JsonData, UpdateClanMemberDefenderResponse> updateClanMemberDefenderResponseParser;
	private static System.Func<JsonData, GetRecruitClanListResponse> getRecruitClanListResponseParser;
	private static System.Func<JsonData, AddRecruitUserResponse> addRecruitUserResponseParser;
	private static System.Func<JsonData, GetRecruitUserListResponse> getRecruitUserListResponseParser;
	private static System.Func<JsonData, AnswerRecruitResponse> answerRecruitResponseParser;
	private static System.Func<JsonData, AddScoutUserResponse> addScoutUserResponseParser;
	private static System.Func<JsonData, GetScoutUserListResponse> getScoutUserListResponseParser;
	private static System.Func<JsonData, DoScoutUserResponse> doScoutUserResponseParser;
	private static System.Func<JsonData, GetScoutClanListResponse> getScoutClanListResponseParser;
	private static System.Func<JsonData, AnswerScoutResponse> answerScoutResponseParser;
	private static System.Func<JsonData, RemoveClanMemberResponse> removeClanMemberResponseParser;
	private static System.Func<JsonData, UpdateClanCpResponse> updateClanCpResponseParser;
	private static System.Func<JsonData, UpdateClanWinloseResponse> updateClanWinloseResponseParser;
	private static System.Func<JsonData, UpdateClanPrevRankResponse> updateClanPrevRankResponseParser;
	/// <summary>
	/// The Gvg top, start, clear, cheer, support answer, schedule, deck, message and skill replies.
	/// GetGvgTopPre and GetGvgTopEx each have their own field.
	/// </summary>
	private static System.Func<JsonData, GetGvgTopPreResponse> getGvgTopPreResponseParser;
	private static System.Func<JsonData, GetGvgTopExResponse> getGvgTopExResponseParser;
	private static System.Func<JsonData, StartGvgQuestResponse> startGvgQuestResponseParser;
	private static System.Func<JsonData, StartArenaQuestResponse> startArenaQuestResponseParser;
	private static System.Func<JsonData, ClearGvgQuestResponse> clearGvgQuestResponseParser;
	/// <summary>
	/// ClearGvgQuestExResponse is typed separately from ClearGvgQuestResponse just above, so each
	/// clear reply needs its own parser assigned.
	/// </summary>
	private static System.Func<JsonData, ClearGvgQuestExResponse> clearGvgQuestExResponseParser;
	private static System.Func<JsonData, CheerForGvgResponse> cheerForGvgResponseParser;
	private static System.Func<JsonData, CheerForGvgMultiResponse> cheerForGvgMultiResponseParser;
	private static System.Func<JsonData, AnswerForGvgSupportResponse> answerForGvgSupportResponseParser;
	private static System.Func<JsonData, GetGvgSupportAnswerResponse> getGvgSupportAnswerResponseParser;
	private static System.Func<JsonData, GetGvgTodayScheduleResponse> getGvgTodayScheduleResponseParser;
	private static System.Func<JsonData, SetGvgDeckResponse> setGvgDeckResponseParser;
	private static System.Func<JsonData, SetGvgMessageResponse> setGvgMessageResponseParser;
	private static System.Func<JsonData, UseGvgSkillResponse> useGvgSkillResponseParser;
	/// <summary>
	/// World city and area replies, then the top-screen replies for the upgrade, daily, event
	/// daily, extra and story-event modes. GetStoryEventTop2Response is distinct from
	/// GetStoryEventTopResponse.
	/// </summary>
	private static System.Func<JsonData, GetWorldCityResponse> getWorldCityResponseParser;
	private static System.Func<JsonData, GetWorldAreaResponse> getWorldAreaResponseParser;
	private static System.Func<JsonData, GetHeroUpgradeQuestTopResponse> getHeroUpgradeQuestTopResponseParser;
	private static System.Func<JsonData, GetDailyQuestTopResponse> getDailyQuestTopResponseParser;
	private static System.Func<JsonData, GetEventDailyQuestTopResponse> getEventDailyQuestTopResponseParser;
	private static System.Func<JsonData, GetEventExtraTopResponse> getEventExtraTopResponseParser;
	private static System.Func<JsonData, GetStoryEventTopResponse> getStoryEventTopResponseParser;
	private static System.Func<JsonData, GetStoryEventTop2Response> getStoryEventTop2ResponseParser;
	private static System.Func<JsonData, GetStoryEvent2ShopListResponse> getStoryEvent2ShopListResponseParser;
	private static System.Func<JsonData, BuyStoryEvent2ShopItemResponse> buyStoryEvent2ShopItemResponseParser;
	/// <summary>
	/// The raid replies from top through result update, followed by restTpResponseParser. Each raid
	/// step's reply is parsed through its own field.
	/// </summary>
	private static System.Func<JsonData, GetRaidTopResponse> getRaidTopResponseParser;
	private static System.Func<JsonData, GetRaidPrologueResponse> getRaidPrologueResponseParser;
	private static System.Func<JsonData, StartRaidQuestResponse> startRaidQuestResponseParser;
	private static System.Func<JsonData, ClearRaidQuestResponse> clearRaidQuestResponseParser;
	private static System.Func<JsonData, SendHelpForRaidResponse> sendHelpForRaidResponseParser;
	private static System.Func<JsonData, UpdateRaidResultResponse> updateRaidResultResponseParser;
	private static System.Func<JsonData, RestTpResponse> restTpResponseParser;
	/// <summary>
	/// The musou top, start and clear replies, then RestBp, card quest, card quest list and
	/// send-flag replies, one field each.
	/// </summary>
	private static System.Func<JsonData, GetMusouTopResponse> getMusouTopResponseParser;
	private static System.Func<JsonData, StartMusouQuestResponse> startMusouQuestResponseParser;
	private static System.Func<JsonData, ClearMusouQuestResponse> clearMusouQuestResponseParser;
	private static System.Func<JsonData, RestBpResponse> restBpResponseParser;
	private static System.Func<JsonData, GetCardQuestResponse> getCardQuestResponseParser;
	private static System.Func<JsonData, GetCardQuestListResponse> getCardQuestListResponseParser;
	private static System.Func<JsonData, SendFlagResponse> sendFlagResponseParser;
	/// <summary>
	/// User emblem and clan emblem replies follow the same four-part pattern: list, other's list,
	/// set and update-new. That gives eight fields.
	/// </summary>
	private static System.Func<JsonData, GetUserEmblemListResponse> getUserEmblemListResponseParser;
	private static System.Func<JsonData, GetOtherUserEmblemListResponse> getOtherUserEmblemListResponseParser;
	private static System.Func<JsonData, SetUserEmblemResponse> setUserEmblemResponseParser;
	private static System.Func<JsonData, UpdateNewUserEmblemResponse> updateNewUserEmblemResponseParser;
	private static System.Func<JsonData, GetClanEmblemListResponse> getClanEmblemListResponseParser;
	private static System.Func<JsonData, GetOtherClanEmblemListResponse> getOtherClanEmblemListResponseParser;
	private static System.Func<JsonData, SetClanEmblemResponse> setClanEmblemResponseParser;
	private static System.Func<JsonData, UpdateNewClanEmblemResponse> updateNewClanEmblemResponseParser;
	/// <summary>
	/// The notification, message limit, icon navi, battle speed and push-device registration
	/// replies, one field each.
	/// </summary>
	private static System.Func<JsonData, SetNotificationResponse> setNotificationResponseParser;
	private static System.Func<JsonData, SetMessageLimitResponse> setMessageLimitResponseParser;
	private static System.Func<JsonData, SetIconNaviResponse> setIconNaviResponseParser;
	private static System.Func<JsonData, SetBattleSpeedResponse> setBattleSpeedResponseParser;
	private static System.Func<JsonData, RegistPushDeviceResponse> registPushDeviceResponseParser;
	/// <summary>
	/// The test-data, debug-data and dummy-user replies are declared alongside the rest, with the
	/// same static Func shape.
	/// </summary>
	private static System.Func<JsonData, AddTestDataResponse> addTestDataResponseParser;
	private static System.Func<JsonData, AddTestBadgeDataResponse> addTestBadgeDataResponseParser;
	private static System.Func<JsonData, GetDebugDataResponse> getDebugDataResponseParser;
	private static System.Func<JsonData, EditDebugDataResponse> editDebugDataResponseParser;
	private static System.Func<JsonData, CreateDummyUserResponse> createDummyUserResponseParser;
	/// <summary>
	/// The payment item list and the iOS and Android payment replies. PaymentIOSResponse and
	/// PaymentAndroidResponse are separate types, so each payment path needs its own parser.
	/// </summary>
	private static System.Func<JsonData, GetPaymentItemListResponse> getPaymentItemListResponseParser;
	private static System.Func<JsonData, PaymentIOSResponse> paymentIOSResponseParser;
	private static System.Func<JsonData, PaymentAndroidResponse> paymentAndroidResponseParser;
	/// <summary>
	/// Scratch list, reset and position replies, then the step-up, fortune, friend-max, badge-max,
	/// mission, Gvg ranking and news replies.
	/// </summary>
	private static System.Func<JsonData, GetScratchListResponse> getScratchListResponseParser;
	private static System.Func<JsonData, ResetScratchResponse> resetScratchResponseParser;
	private static System.Func<JsonData, SetScratchedPosResponse> setScratchedPosResponseParser;
	private static System.Func<JsonData, GetStepUpResponse> getStepUpResponseParser;
	private static System.Func<JsonData, GetFortuneResponse> getFortuneResponseParser;
	private static System.Func<JsonData, BuyFriendMaxResponse> buyFriendMaxResponseParser;
	private static System.Func<JsonData, BuyBadgeMaxResponse> buyBadgeMaxResponseParser;
	private static System.Func<JsonData, GetMissionResponse> getMissionResponseParser;
	private static System.Func<JsonData, GetGvgMonthRankingResponse> getGvgMonthRankingResponseParser;
	private static System.Func<JsonData, GetGvgRankingHistoryResponse> getGvgRankingHistoryResponseParser;
	private static System.Func<JsonData, ReadNewsResponse> readNewsResponseParser;
	/// <summary>
	/// The Rakuten item list and Android Rakuten payment replies are typed apart from the payment
	/// replies above, so those parsers cannot be reused here without a wrapper.
	/// </summary>
	private static System.Func<JsonData, GetPaymentItemListRakutenResponse> getPaymentItemListRakutenResponseParser;
	private static System.Func<JsonData, PaymentAndroidRakutenResponse> paymentAndroidRakutenResponseParser;
	private static System.Func<JsonData, GetSpCardListResponse> getSpCardListResponseParser;
	private static System.Func<JsonData, GetSpSupporterListResponse> getSpSupporterListResponseParser;
	private static System.Func<JsonData, GetEventRoundOneTopResponse> getEventRoundOneTopResponseParser;
	/// <summary>
	/// The Android and iOS achieved-list replies are distinct types, followed by the collabo top,
	/// device token, message delete-all, message status and total ranking replies.
	/// </summary>
	private static System.Func<JsonData, GetAndroidAchievedListResponse> getAndroidAchievedListResponseParser;
	private static System.Func<JsonData, GetIosAchievedListResponse> getIosAchievedListResponseParser;
	private static System.Func<JsonData, GetEventCollaboTopResponse> getEventCollaboTopResponseParser;
	private static System.Func<JsonData, CheckDeviceTokenResponse> checkDeviceTokenResponseParser;
	private static System.Func<JsonData, DeleteMessageAllResponse> deleteMessageAllResponseParser;
	private static System.Func<JsonData, SetMessageStatusResponse> setMessageStatusResponseParser;
	private static System.Func<JsonData, GetTotalStatusRankingResponse> getTotalStatusRankingResponseParser;
	/// <summary>
	/// The duel replies from top through support-deck update. DuelSetDeckDefense, DuelSetDeckAttack
	/// and DuelUpdateDeckAttack each return their own class.
	/// </summary>
	private static System.Func<JsonData, DuelGetTopResponse> duelGetTopResponseParser;
	private static System.Func<JsonData, DuelChangeEnemyResponse> duelChangeEnemyResponseParser;
	private static System.Func<JsonData, DuelReceiveKeepRewardResponse> duelReceiveKeepRewardResponseParser;
	private static System.Func<JsonData, DuelGetHistoryResponse> duelGetHistoryResponseParser;
	private static System.Func<JsonData, DuelGetEventHistoryResponse> duelGetEventHistoryResponseParser;
	private static System.Func<JsonData, DuelRestDpResponse> duelRestDpResponseParser;
	private static System.Func<JsonData, DuelStartQuestResponse> duelStartQuestResponseParser;
	private static System.Func<JsonData, DuelProcessQuestResponse> duelProcessQuestResponseParser;
	private static System.Func<JsonData, DuelClearQuestResponse> duelClearQuestResponseParser;
	private static System.Func<JsonData, DuelSetDeckDefenseResponse> duelSetDeckDefenseResponseParser;
	private static System.Func<JsonData, DuelSetDeckAttackResponse> duelSetDeckAttackResponseParser;
	private static System.Func<JsonData, DuelGetMyDeckAttackResponse> duelGetMyDeckAttackResponseParser;
	private static System.Func<JsonData, DuelUpdateDeckAttackResponse> duelUpdateDeckAttackResponseParser;
	private static System.Func<JsonData, DuelUpdateSupportDeckResponse> duelUpdateSupportDeckResponseParser;
	/// <summary>
	/// The duel shop and duel event shop list and purchase replies form two pairs, each reply with
	/// its own field.
	/// </summary>
	private static System.Func<JsonData, GetDuelShopItemListResponse> getDuelShopItemListResponseParser;
	private static System.Func<JsonData, BuyDuelShopItemResponse> buyDuelShopItemResponseParser;
	private static System.Func<JsonData, GetDuelEventShopListResponse> getDuelEventShopListResponseParser;
	private static System.Func<JsonData, BuyDuelEventShopItemResponse> buyDuelEventShopItemResponseParser;
	/// <summary>
	/// Quest skip item lookup and use replies, one field each.
	/// </summary>
	private static System.Func<JsonData, GetQuestSkipItemResponse> getQuestSkipItemResponseParser;
	private static System.Func<JsonData, UseQuestSkipItemResponse> useQuestSkipItemResponseParser;
	/// <summary>
	/// The tower replies, covering top, treasure, enemy, deck, recovery, and the start, process and
	/// clear steps. The tower shop pair further down has its own fields.
	/// </summary>
	private static System.Func<JsonData, GetTowerTopResponse> getTowerTopResponseParser;
	private static System.Func<JsonData, GetTowerTreasureResponse> getTowerTreasureResponseParser;
	private static System.Func<JsonData, GetTowerEnemyResponse> getTowerEnemyResponseParser;
	private static System.Func<JsonData, ChangeTowerEnemyResponse> changeTowerEnemyResponseParser;
	private static System.Func<JsonData, SetTowerDeckRecommendResponse> setTowerDeckRecommendResponseParser;
	private static System.Func<JsonData, SetTowerDeckAttackResponse> setTowerDeckAttackResponseParser;
	private static System.Func<JsonData, SetTowerAllUnitRecoveryResponse> setTowerAllUnitRecoveryResponseParser;
	private static System.Func<JsonData, TowerStartQuestResponse> towerStartQuestResponseParser;
	private static System.Func<JsonData, TowerProcessQuestResponse> towerProcessQuestResponseParser;
	private static System.Func<JsonData, TowerClearQuestResponse> towerClearQuestResponseParser;
	/// <summary>
	/// The garden top, mana add and mana upgrade replies.
	/// </summary>
	private static System.Func<JsonData, GetGardenTopResponse> getGardenTopResponseParser;
	private static System.Func<JsonData, AddGardenManaResponse> addGardenManaResponseParser;
	private static System.Func<JsonData, UpgradeManaResponse> upgradeManaResponseParser;
	/// <summary>
	/// The select gacha lineup and unit list get and set replies, then the card evo info and box
	/// gacha replies. The medal variants below are typed separately.
	/// </summary>
	private static System.Func<JsonData, GetSelectGachaLineupResponse> getSelectGachaLineupResponseParser;
	private static System.Func<JsonData, SelectGachaGetUnitListResponse> selectGachaGetUnitListResponseParser;
	private static System.Func<JsonData, SelectGachaSetUnitListResponse> selectGachaSetUnitListResponseParser;
	private static System.Func<JsonData, GetCardEvoInfoResponse> getCardEvoInfoResponseParser;
	/// <summary>
	/// The box gacha unit-list and reset replies, then the tower shop and GP shop list and purchase
	/// pairs.
	/// </summary>
	private static System.Func<JsonData, BoxGachaGetUnitListResponse> boxGachaGetUnitListResponseParser;
	private static System.Func<JsonData, BoxGachaResetResponse> boxGachaResetResponseParser;
	private static System.Func<JsonData, GetTowerShopItemListResponse> getTowerShopItemListResponseParser;
	private static System.Func<JsonData, BuyTowerShopItemResponse> buyTowerShopItemResponseParser;
	private static System.Func<JsonData, GetGPShopItemListResponse> getGPShopItemListResponseParser;
	private static System.Func<JsonData, BuyGPShopItemResponse> buyGPShopItemResponseParser;
	/// <summary>
	/// The sparring confirm, chat, start, clear, result and cancel replies, with one static parser
	/// per step.
	/// </summary>
	private static System.Func<JsonData, ConfirmSparringResponse> confirmSparringResponseParser;
	private static System.Func<JsonData, SendSparringChatResponse> sendSparringChatResponseParser;
	private static System.Func<JsonData, SparringStartQuestResponse> sparringStartQuestResponseParser;
	private static System.Func<JsonData, SparringClearQuestResponse> sparringClearQuestResponseParser;
	private static System.Func<JsonData, ViewResultSparringResponse> viewResultSparringResponseParser;
	private static System.Func<JsonData, CancelSparringResponse> cancelSparringResponseParser;
	/// <summary>
	/// The tutorial gacha and tutorial registration and naming replies. TutorialRegistUserResponse
	/// is a different type from RegistUserResponse near the top, so neither field can stand in for
	/// the other.
	/// </summary>
	private static System.Func<JsonData, GetTutorialGachaLineupResponse> getTutorialGachaLineupResponseParser;
	private static System.Func<JsonData, TutorialGachaGetUnitListResponse> tutorialGachaGetUnitListResponseParser;
	private static System.Func<JsonData, TutorialGachaSetDefaultUnitListResponse> tutorialGachaSetDefaultUnitListResponseParser;
	private static System.Func<JsonData, TutorialRegistUserResponse> tutorialRegistUserResponseParser;
	private static System.Func<JsonData, TutorialSetUserNameResponse> tutorialSetUserNameResponseParser;
	/// <summary>
	/// The select medal gacha lineup and unit list get and set replies, parallel to the select
	/// gacha trio above but with their own response types.
	/// </summary>
	private static System.Func<JsonData, GetSelectMedalGachaLineupResponse> getSelectMedalGachaLineupResponseParser;
	private static System.Func<JsonData, SelectMedalGachaGetUnitListResponse> selectMedalGachaGetUnitListResponseParser;
	private static System.Func<JsonData, SelectMedalGachaSetUnitListResponse> selectMedalGachaSetUnitListResponseParser;
	/// <summary>
	/// The tournament join, smelting top and use, and favorite replies.
	/// </summary>
	private static System.Func<JsonData, SetGvgTournamentJoinResponse> setGvgTournamentJoinResponseParser;
	private static System.Func<JsonData, GetSmeltingTopResponse> getSmeltingTopResponseParser;
	private static System.Func<JsonData, UseSmeltingItemResponse> useSmeltingItemResponseParser;
	private static System.Func<JsonData, DoFavoriteResponse> doFavoriteResponseParser;
	/// <summary>
	/// The support deck get, update and auto replies. GetAutoSupportDeckFromIdsResponse has its own
	/// field apart from GetAutoSupportDeckResponse.
	/// </summary>
	private static System.Func<JsonData, GetSupportDeckResponse> getSupportDeckResponseParser;
	private static System.Func<JsonData, UpdateSupportDeckResponse> updateSupportDeckResponseParser;
	private static System.Func<JsonData, GetAutoSupportDeckResponse> getAutoSupportDeckResponseParser;
	private static System.Func<JsonData, GetAutoSupportDeckFromIdsResponse> getAutoSupportDeckFromIdsResponseParser;
	private static System.Func<JsonData, SetUserVisitedResponse> setUserVisitedResponseParser;
	/// <summary>
	/// User visited is followed by the Gvg deck and support deck replies and the trophy stamp
	/// reply. These Gvg deck types differ from the non-Gvg support deck types above.
	/// </summary>
	private static System.Func<JsonData, GvgUpdateDeckResponse> gvgUpdateDeckResponseParser;
	private static System.Func<JsonData, GvgGetSupportDeckResponse> gvgGetSupportDeckResponseParser;
	private static System.Func<JsonData, GvgUpdateSupportDeckResponse> gvgUpdateSupportDeckResponseParser;
	private static System.Func<JsonData, GetTrophyStampResponse> getTrophyStampResponseParser;
	/// <summary>
	/// The difficult-mode replies for top, room create, room top, join, exit, list, supporter list,
	/// start and clear, each typed to its own response class.
	/// </summary>
	private static System.Func<JsonData, DifficultGetTopResponse> difficultGetTopResponseParser;
	private static System.Func<JsonData, DifficultCreateRoomResponse> difficultCreateRoomResponseParser;
	private static System.Func<JsonData, DifficultGetRoomTopResponse> difficultGetRoomTopResponseParser;
	private static System.Func<JsonData, DifficultRoomJoinResponse> difficultRoomJoinResponseParser;
	private static System.Func<JsonData, DifficultRoomExitResponse> difficultRoomExitResponseParser;
	private static System.Func<JsonData, DifficultRoomListResponse> difficultRoomListResponseParser;
	private static System.Func<JsonData, DifficultGetQuestSupporterListResponse> difficultGetQuestSupporterListResponseParser;
	private static System.Func<JsonData, DifficultStartQuestResponse> difficultStartQuestResponseParser;
	private static System.Func<JsonData, DifficultClearQuestResponse> difficultClearQuestResponseParser;
	/// <summary>
	/// The difficult event shop list and purchase replies. Like every field above, each starts null
	/// and must be assigned before its reply can be parsed through it.
	/// </summary>
	private static System.Func<JsonData, GetDifficultEventShopListResponse> getDifficultEventShopListResponseParser;
	private static System.Func<JsonData, BuyDifficultEventShopItemResponse> buyDifficultEventShopItemResponseParser;
	#endregion
}

}
