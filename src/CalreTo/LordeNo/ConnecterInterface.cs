/*
 * Declares the contract for a client connector: a set of connector-wide settings plus a long list
 * of request operations, each of which hands back its typed response object through a success
 * callback. The settings are a BaseUrl string, a Logger delegate, string key/value common
 * parameters, a default RpcoderErrorHandler, a CustomValidator function and a Responded event that
 * carries raw LitJson data. They live on the instance rather than in any method signature. Each
 * operation is declared twice: a short overload taking only its arguments and a success callback,
 * and a long overload that adds an error handler plus optional cancellation and progress
 * delegates. Every operation returns an IEnumerator instead of its result, so callers receive the
 * response through the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// A class implementing this interface must supply every property, the event and both overloads
	/// of each operation below. Adding, removing or retyping a signature here therefore forces a
	/// matching change in each implementer and in any test double. Interface members are implicitly
	/// public, so callers can hold a connector through this type alone and swap implementations
	/// without touching call sites.
	/// </summary>
	public interface ConnecterInterface
	{
        // Exposed components
		string BaseUrl { get; set; }
		/// <summary>
		/// Logger is a get/set property of delegate type, not an event. Assigning a new logger
		/// replaces the stored delegate rather than chaining to it. A caller that wants several log
		/// sinks has to combine them with + into one delegate before assigning.
		/// </summary>
		Action<String> Logger { get; set; }
        /// <summary>
        /// Common parameters are held on the connector instead of being passed to each request
        /// method. Both key and value are plain strings, so a numeric value has to be formatted by
        /// the caller before it is added.
        /// </summary>
        void AddCommonParameter(string key, string value);
        /// <summary>
        /// Removal is looked up by the same key string used when adding. It hands back a string
        /// rather than a bool, so a caller that only needs to know whether the key was present has
        /// to interpret the returned value.
        /// </summary>
        string RemoveCommonParameter(string key);
        /// <summary>
        /// This handler has the same RpcoderErrorHandler type that the long overloads accept per
        /// call. The short overloads have no error parameter at all, so this property is the only
        /// error-handler slot this interface offers them.
        /// </summary>
        RpcoderErrorHandler ErrorHandler { get; set; }
        /// <summary>
        /// Responded is a true event: subscribers attach with += and detach with -=, and several
        /// can listen at once. Its payload is untyped LitJson.JsonData rather than one of the typed
        /// response classes, so handlers read fields by key. The type is written fully qualified
        /// because the file has no using for LitJson. The connector keeps each handler's target
        /// reachable until that handler is removed.
        /// </summary>
        event Action<LitJson.JsonData> Responded;
        /// <summary>
        /// CustomValidator maps one string to another. It is a settable Func, so it can be replaced
        /// at any time, and no request method takes it as an argument, which makes it apply at
        /// connector level.
        /// </summary>
        Func<string, string> CustomValidator { get; set; }

		// Functions
        IEnumerator CheckClientVersion( Int32 clientVersion, Int32 devicetype, Action<CheckClientVersionResponse> success );
		/// <summary>
		/// In the long form, error must be given positionally, but throwIfCancelRequested and
		/// reportProgress default to null, so a call may stop after error. throwIfCancelRequested
		/// is a parameterless Action, so it can interrupt anything only by throwing. reportProgress
		/// receives a float. C# takes default values from the declaration the call binds to, so
		/// calls made through this interface get these nulls even if an implementing class declares
		/// different defaults.
		/// </summary>
		IEnumerator CheckClientVersion( Int32 clientVersion, Int32 devicetype, Action<CheckClientVersionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// encData arrives as one opaque String. Whatever format it carries is prepared by the
        /// caller, since the signature gives no structure to it.
        /// </summary>
        IEnumerator FirstAuth( String encData, Action<FirstAuthResponse> success );
		IEnumerator FirstAuth( String encData, Action<FirstAuthResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// devicetype is an Int32 here and in Login, SetDeviceToken, GetMyPage, GetUserLimitList,
        /// RegistPushDevice, the download-list calls and TutorialRegistUser. A caller should use
        /// one consistent value for it. username and deviceinfo are both Strings, so passing them
        /// in the wrong order still compiles.
        /// </summary>
        IEnumerator RegistUser( String username, Int32 devicetype, String deviceinfo, Action<RegistUserResponse> success );
		IEnumerator RegistUser( String username, Int32 devicetype, String deviceinfo, Action<RegistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// This call takes no request arguments. The call site supplies nothing but callbacks, and
        /// any context the request needs is whatever the connector itself holds, such as the common
        /// parameters.
        /// </summary>
        IEnumerator RunFirstGacha( Action<RunFirstGachaResponse> success );
		IEnumerator RunFirstGacha( Action<RunFirstGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Login has the same shape as RegistUser except that its first argument is accountId.
        /// accountId and deviceinfo are both Strings separated only by an Int32, so swapping them
        /// compiles silently; named arguments avoid that.
        /// </summary>
        IEnumerator Login( String accountId, Int32 devicetype, String deviceinfo, Action<LoginResponse> success );
		IEnumerator Login( String accountId, Int32 devicetype, String deviceinfo, Action<LoginResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// CheckUserName takes the same username String that RegistUser sends. Its separate
        /// response type lets a caller check a name before registering without committing anything
        /// through RegistUser.
        /// </summary>
        IEnumerator CheckUserName( String username, Action<CheckUserNameResponse> success );
		IEnumerator CheckUserName( String username, Action<CheckUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// CheckLoginPermission takes no arguments, like RunFirstGacha. The whole result is
        /// whatever CheckLoginPermissionResponse carries.
        /// </summary>
        IEnumerator CheckLoginPermission( Action<CheckLoginPermissionResponse> success );
		IEnumerator CheckLoginPermission( Action<CheckLoginPermissionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// deviceinfo and deviceToken are adjacent String parameters. The compiler cannot tell them
        /// apart, so their order at each call site is the only thing keeping them straight.
        /// </summary>
        IEnumerator SetDeviceToken( Int32 devicetype, String deviceinfo, String deviceToken, Action<SetDeviceTokenResponse> success );
		IEnumerator SetDeviceToken( Int32 devicetype, String deviceinfo, String deviceToken, Action<SetDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The layout is requested by a String name rather than a numeric id. The reply arrives as
        /// GetLayoutXmlResponse, not as raw text, so callers work with whatever fields that class
        /// exposes.
        /// </summary>
        IEnumerator GetLayoutXml( String xmlName, Action<GetLayoutXmlResponse> success );
		IEnumerator GetLayoutXml( String xmlName, Action<GetLayoutXmlResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// bannerId is an Int32. It is the only input, so one call covers one banner.
        /// </summary>
        IEnumerator ReadFullBanner( Int32 bannerId, Action<ReadFullBannerResponse> success );
		IEnumerator ReadFullBanner( Int32 bannerId, Action<ReadFullBannerResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetMyPage and GetUserLimitList both take only devicetype. They pass the same Int32 that
        /// RegistUser and Login send, so the value stays consistent across calls.
        /// </summary>
        IEnumerator GetMyPage( Int32 devicetype, Action<GetMyPageResponse> success );
		IEnumerator GetMyPage( Int32 devicetype, Action<GetMyPageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetUserLimitList( Int32 devicetype, Action<GetUserLimitListResponse> success );
		IEnumerator GetUserLimitList( Int32 devicetype, Action<GetUserLimitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// targetUserId is an Int64 here, as in GetLeaderCardDetail and the favourite and blacklist
        /// calls. The clan-member, recruit and scout calls later in the interface take a user id as
        /// a String instead, so callers convert between the two forms.
        /// </summary>
        IEnumerator GetProfile( Int64 targetUserId, Action<GetProfileResponse> success );
		IEnumerator GetProfile( Int64 targetUserId, Action<GetProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// targetUserId (Int64) is followed by status (Int32). Their types differ, so the compiler
        /// catches a swap here, unlike the String pairs elsewhere.
        /// </summary>
        IEnumerator GetLeaderCardDetail( Int64 targetUserId, Int32 status, Action<GetLeaderCardDetailResponse> success );
		IEnumerator GetLeaderCardDetail( Int64 targetUserId, Int32 status, Action<GetLeaderCardDetailResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The Compress-suffixed operations are declared apart from their plain counterparts,
        /// GetNormalQuestList and GetQuestNovelList. Each has its own response class, so the method
        /// chosen fixes the type the success callback must accept.
        /// </summary>
        IEnumerator GetQuestListCompress( Action<GetQuestListCompressResponse> success );
		IEnumerator GetQuestListCompress( Action<GetQuestListCompressResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetNormalQuestList( Action<GetNormalQuestListResponse> success );
		IEnumerator GetNormalQuestList( Action<GetNormalQuestListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetEventList( Action<GetEventListResponse> success );
		IEnumerator GetEventList( Action<GetEventListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetQuestNovelList and GetQuestNovelListCompress (next pair) take the same inputs, namely
        /// none. They differ only in their response classes, so switching between them means
        /// changing the callback's parameter type too.
        /// </summary>
        IEnumerator GetQuestNovelList( Action<GetQuestNovelListResponse> success );
		IEnumerator GetQuestNovelList( Action<GetQuestNovelListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetQuestNovelListCompress( Action<GetQuestNovelListCompressResponse> success );
		IEnumerator GetQuestNovelListCompress( Action<GetQuestNovelListCompressResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Supporter lists exist in several separate forms: this one, GetGvgQuestSupporterList and
        /// DifficultGetQuestSupporterList. Each returns its own response class, so they are not
        /// interchangeable at the callback.
        /// </summary>
        IEnumerator GetQuestSupporterList( Action<GetQuestSupporterListResponse> success );
		IEnumerator GetQuestSupporterList( Action<GetQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetGvgQuestSupporterList( Action<GetGvgQuestSupporterListResponse> success );
		IEnumerator GetGvgQuestSupporterList( Action<GetGvgQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// supportId is a String even though questId and deck are Int32. isSkip is an Int32 rather
        /// than a Boolean, so callers pass a number here while AnswerFriendRequest, for example,
        /// takes a real bool.
        /// </summary>
        IEnumerator StartQuest( Int32 questId, Int32 deck, String supportId, Int32 isSkip, Action<StartQuestResponse> success );
		IEnumerator StartQuest( Int32 questId, Int32 deck, String supportId, Int32 isSkip, Action<StartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// novelId is a String, while quest ids in the neighbouring calls are Int32. A numeric id
        /// has to be formatted before it is passed here.
        /// </summary>
        IEnumerator GetNovel( String novelId, Action<GetNovelResponse> success );
		IEnumerator GetNovel( String novelId, Action<GetNovelResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Seven Int32 parameters in a row: questId, then six counters. Any two can be swapped
        /// without a compile error. The six counters from clearTime to numSkillChainMax recur in
        /// the same order in ClearGvgQuest, ClearRaidQuest and ClearMusouQuest, so keeping one
        /// order everywhere avoids mix-ups.
        /// </summary>
        IEnumerator ClearQuest( Int32 questId, Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Action<ClearQuestResponse> success );
		IEnumerator ClearQuest( Int32 questId, Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Action<ClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Despite its name, recordsCount is a sequence of strings, not a number. Any
        /// IEnumerable&lt;String&gt; is accepted, and a lazily built sequence is evaluated each
        /// time it is enumerated.
        /// </summary>
        IEnumerator SendQuestRecord( IEnumerable<String> recordsCount, Action<SendQuestRecordResponse> success );
		IEnumerator SendQuestRecord( IEnumerable<String> recordsCount, Action<SendQuestRecordResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// ProcessQuest and ProcessQuest2 are distinct operations with distinct response types, not
        /// overloads of one name. Only ProcessQuest2 takes isSkip, an Int32 like StartQuest's.
        /// </summary>
        IEnumerator ProcessQuest( Action<ProcessQuestResponse> success );
		IEnumerator ProcessQuest( Action<ProcessQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator ProcessQuest2( Int32 isSkip, Action<ProcessQuest2Response> success );
		IEnumerator ProcessQuest2( Int32 isSkip, Action<ProcessQuest2Response> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// ContinueQuest takes the same Int32 questId that StartQuest and ClearQuest take. That id
        /// is the request's only input.
        /// </summary>
        IEnumerator ContinueQuest( Int32 questId, Action<ContinueQuestResponse> success );
		IEnumerator ContinueQuest( Int32 questId, Action<ContinueQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GameOver carries no arguments, so the request holds only connector-level state such as
        /// the common parameters.
        /// </summary>
        IEnumerator GameOver( Action<GameOverResponse> success );
		IEnumerator GameOver( Action<GameOverResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// RestHp shares its argument-free shape with RestTp, RestBp and DuelRestDp. Each of them
        /// returns a different response class, so a callback written for one does not fit the
        /// others.
        /// </summary>
        IEnumerator RestHp( Action<RestHpResponse> success );
		IEnumerator RestHp( Action<RestHpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetUserCardList( Action<GetUserCardListResponse> success );
		IEnumerator GetUserCardList( Action<GetUserCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetUserCardList and GetZukanCardList both take no arguments and differ only in response
        /// class. The caller chooses between them by the result type it wants to handle.
        /// </summary>
        IEnumerator GetZukanCardList( Action<GetZukanCardListResponse> success );
		IEnumerator GetZukanCardList( Action<GetZukanCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SetUserName takes just the name. TutorialSetUserName further down also takes an
        /// accountId String before the name, so the two are not interchangeable.
        /// </summary>
        IEnumerator SetUserName( String name, Action<SetUserNameResponse> success );
		IEnumerator SetUserName( String name, Action<SetUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The profile text is a single String. Any length or content limits are not visible in the
        /// signature.
        /// </summary>
        IEnumerator SetUserProfile( String profile, Action<SetUserProfileResponse> success );
		IEnumerator SetUserProfile( String profile, Action<SetUserProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SetLeaderUserCardId takes an Int64 user card id. SetLeaderUserCardIdEx below takes an
        /// Int32 leaderCardId instead, so the two variants expect different kinds of identifier,
        /// and passing one where the other is expected compiles only if it fits the type.
        /// </summary>
        IEnumerator SetLeaderUserCardId( Int64 leaderUserCardId, Action<SetLeaderUserCardIdResponse> success );
		IEnumerator SetLeaderUserCardId( Int64 leaderUserCardId, Action<SetLeaderUserCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SetLeaderUserCardIdEx( Int32 leaderCardId, Action<SetLeaderUserCardIdExResponse> success );
		IEnumerator SetLeaderUserCardIdEx( Int32 leaderCardId, Action<SetLeaderUserCardIdExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// iconCardId is an Int32, matching the cardId-style ids (GetCardQuest, GetCardEvoInfo,
        /// DoFavorite), not the Int64 user card ids.
        /// </summary>
        IEnumerator SetIconCardId( Int32 iconCardId, Action<SetIconCardIdResponse> success );
		IEnumerator SetIconCardId( Int32 iconCardId, Action<SetIconCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The normal and Gvg support setters (next pair) share one shape, a single Int64
        /// supportUserCardId. Only their method names and response types tell them apart.
        /// </summary>
        IEnumerator SetSupportUserCardId( Int64 supportUserCardId, Action<SetSupportUserCardIdResponse> success );
		IEnumerator SetSupportUserCardId( Int64 supportUserCardId, Action<SetSupportUserCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SetGvgSupportUserCardId( Int64 supportUserCardId, Action<SetGvgSupportUserCardIdResponse> success );
		IEnumerator SetGvgSupportUserCardId( Int64 supportUserCardId, Action<SetGvgSupportUserCardIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// clientVer is an Int32, the same type as CheckClientVersion's clientVersion and the first
        /// argument of the download-list calls.
        /// </summary>
        IEnumerator GetGachaListEx( Int32 clientVer, Action<GetGachaListExResponse> success );
		IEnumerator GetGachaListEx( Int32 clientVer, Action<GetGachaListExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// gachaId is an Int32 throughout the gacha, scratch, step-up, fortune, box and select
        /// calls. One id value can be reused across them.
        /// </summary>
        IEnumerator GetGachaLineup( Int32 gachaId, Action<GetGachaLineupResponse> success );
		IEnumerator GetGachaLineup( Int32 gachaId, Action<GetGachaLineupResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetGachaRecommendList( Action<GetGachaRecommendListResponse> success );
		IEnumerator GetGachaRecommendList( Action<GetGachaRecommendListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// RunGacha and RunGachaEx have identical parameter lists: gachaId, amount and status, all
        /// Int32. Only the response class differs, so the choice of method decides what the success
        /// callback receives. The three same-typed arguments can be reordered by mistake without a
        /// compile error.
        /// </summary>
        IEnumerator RunGacha( Int32 gachaId, Int32 amount, Int32 status, Action<RunGachaResponse> success );
		IEnumerator RunGacha( Int32 gachaId, Int32 amount, Int32 status, Action<RunGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator RunGachaEx( Int32 gachaId, Int32 amount, Int32 status, Action<RunGachaExResponse> success );
		IEnumerator RunGachaEx( Int32 gachaId, Int32 amount, Int32 status, Action<RunGachaExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// itemId is an Int32 here and in UseSmeltingItem. UseAwakeItem and UseSeedItem take itemId
        /// as a String, so the same id needs converting depending on the call.
        /// </summary>
        IEnumerator RunItemGacha( Int32 itemId, Int32 amount, Action<RunItemGachaResponse> success );
		IEnumerator RunItemGacha( Int32 itemId, Int32 amount, Action<RunItemGachaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetFriendList( Action<GetFriendListResponse> success );
		IEnumerator GetFriendList( Action<GetFriendListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Friend targets are identified by a String targetId. The same convention is used by
        /// AnswerFriendRequest and CancelFriendTargetRequest.
        /// </summary>
        IEnumerator FriendDelete( String targetId, Action<FriendDeleteResponse> success );
		IEnumerator FriendDelete( String targetId, Action<FriendDeleteResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The search key is dispId, a String distinct from the numeric targetUserId used by
        /// GetProfile. A caller must pass the displayed form here.
        /// </summary>
        IEnumerator FriendSearch( String dispId, Action<FriendSearchResponse> success );
		IEnumerator FriendSearch( String dispId, Action<FriendSearchResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// toUserIds is a sequence, so one call can address several users. A single recipient is
        /// sent as a one-element sequence.
        /// </summary>
        IEnumerator FriendRequest( IEnumerable<String> toUserIds, Action<FriendRequestResponse> success );
		IEnumerator FriendRequest( IEnumerable<String> toUserIds, Action<FriendRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetFriendRequest and GetFriendTargetRequest take no arguments and have separate response
        /// types. Which list arrives depends only on which method is called.
        /// </summary>
        IEnumerator GetFriendRequest( Action<GetFriendRequestResponse> success );
		IEnumerator GetFriendRequest( Action<GetFriendRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetFriendTargetRequest( Action<GetFriendTargetRequestResponse> success );
		IEnumerator GetFriendTargetRequest( Action<GetFriendTargetRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// answer is a Boolean here. AnswerRecruit and AnswerScout take their answer as an Int32,
        /// so each answer call needs its matching type.
        /// </summary>
        IEnumerator AnswerFriendRequest( String targetId, Boolean answer, Action<AnswerFriendRequestResponse> success );
		IEnumerator AnswerFriendRequest( String targetId, Boolean answer, Action<AnswerFriendRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator CancelFriendTargetRequest( String targetId, Action<CancelFriendTargetRequestResponse> success );
		IEnumerator CancelFriendTargetRequest( String targetId, Action<CancelFriendTargetRequestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// targetIds is a sequence and message a single String, so one message text goes with the
        /// whole sequence of targets in one request.
        /// </summary>
        IEnumerator SendMessage( IEnumerable<String> targetIds, String message, Action<SendMessageResponse> success );
		IEnumerator SendMessage( IEnumerable<String> targetIds, String message, Action<SendMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Only the message text is passed. Which members receive it is not chosen by the caller,
        /// because the signature has no target parameter.
        /// </summary>
        IEnumerator SendMessageToGuildMember( String message, Action<SendMessageToGuildMemberResponse> success );
		IEnumerator SendMessageToGuildMember( String message, Action<SendMessageToGuildMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetMessage pages with an Int32 pageNum and filters with a String type. DeleteMessage
        /// below repeats targetId, pageNum and type after messageId, so callers normally pass the
        /// same values they used to fetch the page.
        /// </summary>
        IEnumerator GetMessage( String targetId, Int32 pageNum, String type, Action<GetMessageResponse> success );
		IEnumerator GetMessage( String targetId, Int32 pageNum, String type, Action<GetMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Three of the four inputs are Strings (messageId, targetId, type). Keeping them in the
        /// declared order is the caller's job, because the compiler accepts any permutation of
        /// same-typed arguments.
        /// </summary>
        IEnumerator DeleteMessage( String messageId, String targetId, Int32 pageNum, String type, Action<DeleteMessageResponse> success );
		IEnumerator DeleteMessage( String messageId, String targetId, Int32 pageNum, String type, Action<DeleteMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator ReadMessage( String messageId, Action<ReadMessageResponse> success );
		IEnumerator ReadMessage( String messageId, Action<ReadMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetPresentList, ReceivePresent, ReceivePresentAll and ReceivePresentMulti are separate
        /// operations. ReceivePresent takes explicit String ids, the All form takes nothing, and
        /// Multi takes two Int32 values.
        /// </summary>
        IEnumerator GetPresentList( Action<GetPresentListResponse> success );
		IEnumerator GetPresentList( Action<GetPresentListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator ReceivePresent( IEnumerable<String> targetIds, Action<ReceivePresentResponse> success );
		IEnumerator ReceivePresent( IEnumerable<String> targetIds, Action<ReceivePresentResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator ReceivePresentAll( Action<ReceivePresentAllResponse> success );
		IEnumerator ReceivePresentAll( Action<ReceivePresentAllResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// numRecv and isRecvCard are both Int32 and adjacent. isRecvCard is numeric, not Boolean,
        /// so callers pass an integer flag value.
        /// </summary>
        IEnumerator ReceivePresentMulti( Int32 numRecv, Int32 isRecvCard, Action<ReceivePresentMultiResponse> success );
		IEnumerator ReceivePresentMulti( Int32 numRecv, Int32 isRecvCard, Action<ReceivePresentMultiResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Card ids travel as Strings inside a sequence here. UpdateDeck and the deck-attack calls
        /// take a single user card id as Int64, so ids are formatted to strings before they are put
        /// in this list.
        /// </summary>
        IEnumerator PayoutCard( IEnumerable<String> userCardIds, Action<PayoutCardResponse> success );
		IEnumerator PayoutCard( IEnumerable<String> userCardIds, Action<PayoutCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The parameter order is id first, then lockflag. UpdateBadgeLock further down puts its
        /// flag first and its id second, so copying one call to make the other would silently
        /// reverse the meaning.
        /// </summary>
        IEnumerator UpdateCardLock( String usercardId, Int32 lockflag, Action<UpdateCardLockResponse> success );
		IEnumerator UpdateCardLock( String usercardId, Int32 lockflag, Action<UpdateCardLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Both userCardId and money are Strings, so a numeric amount is formatted by the caller
        /// and the two can be swapped without a compile error.
        /// </summary>
        IEnumerator CompositionCard( String userCardId, String money, Action<CompositionCardResponse> success );
		IEnumerator CompositionCard( String userCardId, String money, Action<CompositionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The Ex form adds beforeLv and afterLv as Int32 after the two Strings. Both level values
        /// share a type, so their order at the call site matters.
        /// </summary>
        IEnumerator CompositionCardEx( String userCardId, String money, Int32 beforeLv, Int32 afterLv, Action<CompositionCardExResponse> success );
		IEnumerator CompositionCardEx( String userCardId, String money, Int32 beforeLv, Int32 afterLv, Action<CompositionCardExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetEvolutionInfo and EvolutionCard take the user card id as a String. GetCardEvoInfo
        /// later takes an Int32 cardId, which is a different kind of identifier.
        /// </summary>
        IEnumerator GetEvolutionInfo( String userCardId, Action<GetEvolutionInfoResponse> success );
		IEnumerator GetEvolutionInfo( String userCardId, Action<GetEvolutionInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator EvolutionCard( String userCardId, Action<EvolutionCardResponse> success );
		IEnumerator EvolutionCard( String userCardId, Action<EvolutionCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// userCardId is Int64, followed by deckId and pos as two adjacent Int32 values that can be
        /// swapped unnoticed. GvgUpdateDeck has exactly the same parameter list.
        /// </summary>
        IEnumerator UpdateDeck( Int64 userCardId, Int32 deckId, Int32 pos, Action<UpdateDeckResponse> success );
		IEnumerator UpdateDeck( Int64 userCardId, Int32 deckId, Int32 pos, Action<UpdateDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// ExtendCardMax, BuyFriendMax and BuyBadgeMax take no inputs. Each call is a single
        /// request with no quantity parameter.
        /// </summary>
        IEnumerator ExtendCardMax( Action<ExtendCardMaxResponse> success );
		IEnumerator ExtendCardMax( Action<ExtendCardMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetUpgradeInfo and UpgradeCard both take the user card id as a String, like the
        /// evolution pair above.
        /// </summary>
        IEnumerator GetUpgradeInfo( String userCardId, Action<GetUpgradeInfoResponse> success );
		IEnumerator GetUpgradeInfo( String userCardId, Action<GetUpgradeInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpgradeCard( String userCardId, Action<UpgradeCardResponse> success );
		IEnumerator UpgradeCard( String userCardId, Action<UpgradeCardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Nine inputs: chatGetType, keyword, roomId, offset and limit, then four Booleans in a
        /// row. Positional Booleans are easy to misorder, so named arguments such as iconTalk: true
        /// make the call self-checking.
        /// </summary>
        IEnumerator GetChatRoom( Int32 chatGetType, String keyword, String roomId, Int32 offset, Int32 limit, Boolean iconTalk, Boolean iconFriend, Boolean iconQuestion, Boolean iconRequest, Action<GetChatRoomResponse> success );
		IEnumerator GetChatRoom( Int32 chatGetType, String keyword, String roomId, Int32 offset, Int32 limit, Boolean iconTalk, Boolean iconFriend, Boolean iconQuestion, Boolean iconRequest, Action<GetChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// chatId is an Int64, unlike roomId, which is a String. offset and limit are Int32 and
        /// come last, so paging values go at the end of the argument list.
        /// </summary>
        IEnumerator GetChatList( Int32 chatType, Int32 chatGetType, Int64 chatId, String roomId, Int32 offset, Int32 limit, Action<GetChatListResponse> success );
		IEnumerator GetChatList( Int32 chatType, Int32 chatGetType, Int64 chatId, String roomId, Int32 offset, Int32 limit, Action<GetChatListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SendChat repeats chatType, roomId, offset and limit from the listing calls before the
        /// message and stampId. A send can therefore carry the same paging window the caller is
        /// showing.
        /// </summary>
        IEnumerator SendChat( Int32 chatType, String roomId, Int32 offset, Int32 limit, String message, Int32 stampId, Action<SendChatResponse> success );
		IEnumerator SendChat( Int32 chatType, String roomId, Int32 offset, Int32 limit, String message, Int32 stampId, Action<SendChatResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// CreateChatRoom takes name, info and type. UpdateChatRoom below takes the same three
        /// after a leading roomId, so an update call cannot simply reuse a create call's argument
        /// list.
        /// </summary>
        IEnumerator CreateChatRoom( String name, String info, Int32 type, Action<CreateChatRoomResponse> success );
		IEnumerator CreateChatRoom( String name, String info, Int32 type, Action<CreateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateChatRoom( String roomId, String name, String info, Int32 type, Action<UpdateChatRoomResponse> success );
		IEnumerator UpdateChatRoom( String roomId, String name, String info, Int32 type, Action<UpdateChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DeleteChatRoom( String roomId, Action<DeleteChatRoomResponse> success );
		IEnumerator DeleteChatRoom( String roomId, Action<DeleteChatRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The two Booleans clan and room are adjacent. Swapping them compiles.
        /// </summary>
        IEnumerator GetChatBalloon( Boolean clan, Boolean room, Action<GetChatBalloonResponse> success );
		IEnumerator GetChatBalloon( Boolean clan, Boolean room, Action<GetChatBalloonResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetStampList( Action<GetStampListResponse> success );
		IEnumerator GetStampList( Action<GetStampListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// UpdateNewStamp takes one stampId. RegistFavoriteStamp adds a Boolean isFavorite, so the
        /// same call both sets and clears the favourite state depending on that bool.
        /// </summary>
        IEnumerator UpdateNewStamp( Int32 stampId, Action<UpdateNewStampResponse> success );
		IEnumerator UpdateNewStamp( Int32 stampId, Action<UpdateNewStampResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator RegistFavoriteStamp( Int32 stampId, Boolean isFavorite, Action<RegistFavoriteStampResponse> success );
		IEnumerator RegistFavoriteStamp( Int32 stampId, Boolean isFavorite, Action<RegistFavoriteStampResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetUserItemList( Action<GetUserItemListResponse> success );
		IEnumerator GetUserItemList( Action<GetUserItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// UseAwakeItem and UseSeedItem share the shape String itemId, String userCardId, Int32
        /// amount. The two String ids are adjacent, so their order is not checked by the compiler.
        /// </summary>
        IEnumerator UseAwakeItem( String itemId, String userCardId, Int32 amount, Action<UseAwakeItemResponse> success );
		IEnumerator UseAwakeItem( String itemId, String userCardId, Int32 amount, Action<UseAwakeItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UseSeedItem( String itemId, String userCardId, Int32 amount, Action<UseSeedItemResponse> success );
		IEnumerator UseSeedItem( String itemId, String userCardId, Int32 amount, Action<UseSeedItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetShopItemList( Action<GetShopItemListResponse> success );
		IEnumerator GetShopItemList( Action<GetShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// shopId then amount, both Int32. The same pair appears in every Buy*ShopItem operation
        /// below, so one swapped call compiles in each of them.
        /// </summary>
        IEnumerator BuyShopItem( Int32 shopId, Int32 amount, Action<BuyShopItemResponse> success );
		IEnumerator BuyShopItem( Int32 shopId, Int32 amount, Action<BuyShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetUserBadgeList( Action<GetUserBadgeListResponse> success );
		IEnumerator GetUserBadgeList( Action<GetUserBadgeListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The badge id is an Int64 and numItem an Int32. Passing them positionally the wrong way
        /// round would need an explicit conversion, so the compiler catches most swaps here.
        /// </summary>
        IEnumerator CompositionBadge( Int64 userBadgeId, Int32 numItem, Action<CompositionBadgeResponse> success );
		IEnumerator CompositionBadge( Int64 userBadgeId, Int32 numItem, Action<CompositionBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Four inputs: a Boolean equipflg, an Int32 position and then two Int64 ids. userBadgeId
        /// comes before userCardId, and the two can be swapped without a compile error because they
        /// share a type.
        /// </summary>
        IEnumerator EquipBadge( Boolean equipflg, Int32 position, Int64 userBadgeId, Int64 userCardId, Action<EquipBadgeResponse> success );
		IEnumerator EquipBadge( Boolean equipflg, Int32 position, Int64 userBadgeId, Int64 userCardId, Action<EquipBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Here badge ids travel as a String sequence, while the single-badge calls take an Int64
        /// userBadgeId. Callers convert each id to a string before building the list.
        /// </summary>
        IEnumerator EquipBadgeMulti( IEnumerable<String> userBadgeIds, Int64 userCardId, Action<EquipBadgeMultiResponse> success );
		IEnumerator EquipBadgeMulti( IEnumerable<String> userBadgeIds, Int64 userCardId, Action<EquipBadgeMultiResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The flag comes first and the id second, the reverse of UpdateCardLock's order. lockflg
        /// is Int32 and userBadgeId Int64.
        /// </summary>
        IEnumerator UpdateBadgeLock( Int32 lockflg, Int64 userBadgeId, Action<UpdateBadgeLockResponse> success );
		IEnumerator UpdateBadgeLock( Int32 lockflg, Int64 userBadgeId, Action<UpdateBadgeLockResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator PayoutBadge( IEnumerable<String> userBadgeIds, Action<PayoutBadgeResponse> success );
		IEnumerator PayoutBadge( IEnumerable<String> userBadgeIds, Action<PayoutBadgeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetBadgeCompositionItem( Int64 userBadgeId, Action<GetBadgeCompositionItemResponse> success );
		IEnumerator GetBadgeCompositionItem( Int64 userBadgeId, Action<GetBadgeCompositionItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// EquipBadgeAuto takes a Boolean and a user card id but no badge id. The request names
        /// only the card, not individual badges.
        /// </summary>
        IEnumerator EquipBadgeAuto( Boolean equipflg, Int64 userCardId, Action<EquipBadgeAutoResponse> success );
		IEnumerator EquipBadgeAuto( Boolean equipflg, Int64 userCardId, Action<EquipBadgeAutoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetAbilityList( Action<GetAbilityListResponse> success );
		IEnumerator GetAbilityList( Action<GetAbilityListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Ability ids are Int64 in GetCompositionAbility, CompositionAbility and EquipAbility.
        /// EquipAbility places cardAbilityId before userCardId, two Int64 values that can be
        /// swapped unnoticed.
        /// </summary>
        IEnumerator GetCompositionAbility( Int64 cardAbilityId, Action<GetCompositionAbilityResponse> success );
		IEnumerator GetCompositionAbility( Int64 cardAbilityId, Action<GetCompositionAbilityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator CompositionAbility( Int64 cardAbilityId, Int32 numItem, Action<CompositionAbilityResponse> success );
		IEnumerator CompositionAbility( Int64 cardAbilityId, Int32 numItem, Action<CompositionAbilityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator EquipAbility( Boolean equipflg, Int64 cardAbilityId, Int64 userCardId, Action<EquipAbilityResponse> success );
		IEnumerator EquipAbility( Boolean equipflg, Int64 cardAbilityId, Int64 userCardId, Action<EquipAbilityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetCampaignList( Action<GetCampaignListResponse> success );
		IEnumerator GetCampaignList( Action<GetCampaignListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The serial code is sent as a String together with an Int32 campaignId. The campaign has
        /// to be known before the code is submitted.
        /// </summary>
        IEnumerator UseSerialCode( Int32 campaignId, String serialCode, Action<UseSerialCodeResponse> success );
		IEnumerator UseSerialCode( Int32 campaignId, String serialCode, Action<UseSerialCodeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetFavoriteUserList( Action<GetFavoriteUserListResponse> success );
		IEnumerator GetFavoriteUserList( Action<GetFavoriteUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Favourite and blacklist changes take a single Int64 targetUserId, the same type
        /// GetProfile uses. Ids from those responses can be passed straight through.
        /// </summary>
        IEnumerator AddFavoriteUser( Int64 targetUserId, Action<AddFavoriteUserResponse> success );
		IEnumerator AddFavoriteUser( Int64 targetUserId, Action<AddFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator RemoveFavoriteUser( Int64 targetUserId, Action<RemoveFavoriteUserResponse> success );
		IEnumerator RemoveFavoriteUser( Int64 targetUserId, Action<RemoveFavoriteUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetBlacklistUserList( Action<GetBlacklistUserListResponse> success );
		IEnumerator GetBlacklistUserList( Action<GetBlacklistUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator AddBlacklistUser( Int64 targetUserId, Action<AddBlacklistUserResponse> success );
		IEnumerator AddBlacklistUser( Int64 targetUserId, Action<AddBlacklistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator RemoveBlacklistUser( Int64 targetUserId, Action<RemoveBlacklistUserResponse> success );
		IEnumerator RemoveBlacklistUser( Int64 targetUserId, Action<RemoveBlacklistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetUserTrophyList( Action<GetUserTrophyListResponse> success );
		IEnumerator GetUserTrophyList( Action<GetUserTrophyListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetUserTrophyReward takes one Int32 recordId. GetUserTrophyRewardAll further down takes
        /// none, so the two are separate requests rather than one call with an optional id.
        /// </summary>
        IEnumerator GetUserTrophyReward( Int32 recordId, Action<GetUserTrophyRewardResponse> success );
		IEnumerator GetUserTrophyReward( Int32 recordId, Action<GetUserTrophyRewardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetUserChangeId( Action<GetUserChangeIdResponse> success );
		IEnumerator GetUserChangeId( Action<GetUserChangeIdResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The pass value is a plain String, and DoUserChange below takes changeId, pass and
        /// deviceinfo, all Strings. Any ordering mistake among those three compiles silently.
        /// </summary>
        IEnumerator SetUserChangePass( String pass, Action<SetUserChangePassResponse> success );
		IEnumerator SetUserChangePass( String pass, Action<SetUserChangePassResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DoUserChange( String changeId, String pass, String deviceinfo, Action<DoUserChangeResponse> success );
		IEnumerator DoUserChange( String changeId, String pass, String deviceinfo, Action<DoUserChangeResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetUserTrophyRewardAll( Action<GetUserTrophyRewardAllResponse> success );
		IEnumerator GetUserTrophyRewardAll( Action<GetUserTrophyRewardAllResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetDownloadUrlList, GetDownloadUrlListEx and GetFirstDownloadUrlList take the identical
        /// Int32 triple clientVer, resourceVer, devicetype. Only the response classes differ, and
        /// the three same-typed arguments must be kept in order by hand.
        /// </summary>
        IEnumerator GetDownloadUrlList( Int32 clientVer, Int32 resourceVer, Int32 devicetype, Action<GetDownloadUrlListResponse> success );
		IEnumerator GetDownloadUrlList( Int32 clientVer, Int32 resourceVer, Int32 devicetype, Action<GetDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetDownloadUrlListEx( Int32 clientVer, Int32 resourceVer, Int32 devicetype, Action<GetDownloadUrlListExResponse> success );
		IEnumerator GetDownloadUrlListEx( Int32 clientVer, Int32 resourceVer, Int32 devicetype, Action<GetDownloadUrlListExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetFirstDownloadUrlList( Int32 clientVer, Int32 resourceVer, Int32 devicetype, Action<GetFirstDownloadUrlListResponse> success );
		IEnumerator GetFirstDownloadUrlList( Int32 clientVer, Int32 resourceVer, Int32 devicetype, Action<GetFirstDownloadUrlListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// CreateClan takes two Strings (name, summary) and then two Int32 values (styleId, limit).
        /// Each adjacent pair shares a type, so a swap inside either pair compiles.
        /// </summary>
        IEnumerator CreateClan( String name, String summary, Int32 styleId, Int32 limit, Action<CreateClanResponse> success );
		IEnumerator CreateClan( String name, String summary, Int32 styleId, Int32 limit, Action<CreateClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetClan takes nothing, while GetClanInfo takes an Int64 clanId. Later calls such as
        /// AddRecruitUser, AnswerScout and UpdateClanCp take clanId as a String, so the same id
        /// appears in both forms.
        /// </summary>
        IEnumerator GetClan( Action<GetClanResponse> success );
		IEnumerator GetClan( Action<GetClanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetClanInfo( Int64 clanId, Action<GetClanInfoResponse> success );
		IEnumerator GetClanInfo( Int64 clanId, Action<GetClanInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetClanBase( Action<GetClanBaseResponse> success );
		IEnumerator GetClanBase( Action<GetClanBaseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetClanEquip( Action<GetClanEquipResponse> success );
		IEnumerator GetClanEquip( Action<GetClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// equipId and value are both Int32. The parameter named value is an ordinary argument and
        /// has nothing to do with the contextual keyword in property setters.
        /// </summary>
        IEnumerator ContributionClanEquip( Int32 equipId, Int32 value, Action<ContributionClanEquipResponse> success );
		IEnumerator ContributionClanEquip( Int32 equipId, Int32 value, Action<ContributionClanEquipResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Each of these clan update calls changes one field through one argument: Strings for
        /// name, profile and memo, Int32 for plan, addLimit and battle schedule.
        /// </summary>
        IEnumerator UpdateClanName( String clanName, Action<UpdateClanNameResponse> success );
		IEnumerator UpdateClanName( String clanName, Action<UpdateClanNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateClanProfile( String clanProfile, Action<UpdateClanProfileResponse> success );
		IEnumerator UpdateClanProfile( String clanProfile, Action<UpdateClanProfileResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateClanMemo( String clanMemo, Action<UpdateClanMemoResponse> success );
		IEnumerator UpdateClanMemo( String clanMemo, Action<UpdateClanMemoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateClanPlan( Int32 plan, Action<UpdateClanPlanResponse> success );
		IEnumerator UpdateClanPlan( Int32 plan, Action<UpdateClanPlanResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateClanAddLimit( Int32 addLimit, Action<UpdateClanAddLimitResponse> success );
		IEnumerator UpdateClanAddLimit( Int32 addLimit, Action<UpdateClanAddLimitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateClanBattleSchedule( Int32 schedule, Action<UpdateClanBattleScheduleResponse> success );
		IEnumerator UpdateClanBattleSchedule( Int32 schedule, Action<UpdateClanBattleScheduleResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetClanMember( Action<GetClanMemberResponse> success );
		IEnumerator GetClanMember( Action<GetClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetOtherClanMember takes an Int64 targetClanId, while GetClanMember takes nothing.
        /// </summary>
        IEnumerator GetOtherClanMember( Int64 targetClanId, Action<GetOtherClanMemberResponse> success );
		IEnumerator GetOtherClanMember( Int64 targetClanId, Action<GetOtherClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// targetUserId is a String here and in the defender, recruit, scout and remove-member
        /// calls. It is an Int64 in GetProfile and the favourite and blacklist calls, so a caller
        /// may have to format or parse it.
        /// </summary>
        IEnumerator UpdateClanMemberJob( String targetUserId, Int32 job, Action<UpdateClanMemberJobResponse> success );
		IEnumerator UpdateClanMemberJob( String targetUserId, Int32 job, Action<UpdateClanMemberJobResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateClanMemberDefender( String targetUserId, Action<UpdateClanMemberDefenderResponse> success );
		IEnumerator UpdateClanMemberDefender( String targetUserId, Action<UpdateClanMemberDefenderResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// One String filter, clanName, followed by three Int32 values: plan, addLimit and isFree.
        /// isFree is numeric rather than Boolean, and the three integers can be misordered without
        /// an error.
        /// </summary>
        IEnumerator GetRecruitClanList( String clanName, Int32 plan, Int32 addLimit, Int32 isFree, Action<GetRecruitClanListResponse> success );
		IEnumerator GetRecruitClanList( String clanName, Int32 plan, Int32 addLimit, Int32 isFree, Action<GetRecruitClanListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// plan appears again as an Int32 in AddRecruitUser, AddScoutUser and GetScoutUserList. The
        /// same value should be used as in GetRecruitClanList.
        /// </summary>
        IEnumerator AddRecruitUser( String clanId, Int32 plan, Action<AddRecruitUserResponse> success );
		IEnumerator AddRecruitUser( String clanId, Int32 plan, Action<AddRecruitUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetRecruitUserList( Action<GetRecruitUserListResponse> success );
		IEnumerator GetRecruitUserList( Action<GetRecruitUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// answer is an Int32 here and in AnswerScout, unlike AnswerFriendRequest's Boolean. A
        /// caller cannot reuse a bool variable across these answer calls.
        /// </summary>
        IEnumerator AnswerRecruit( String targetUserId, Int32 answer, Action<AnswerRecruitResponse> success );
		IEnumerator AnswerRecruit( String targetUserId, Int32 answer, Action<AnswerRecruitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator AddScoutUser( Int32 plan, Action<AddScoutUserResponse> success );
		IEnumerator AddScoutUser( Int32 plan, Action<AddScoutUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetScoutUserList( Int32 plan, Action<GetScoutUserListResponse> success );
		IEnumerator GetScoutUserList( Int32 plan, Action<GetScoutUserListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DoScoutUser( String targetUserId, Action<DoScoutUserResponse> success );
		IEnumerator DoScoutUser( String targetUserId, Action<DoScoutUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetScoutClanList( Action<GetScoutClanListResponse> success );
		IEnumerator GetScoutClanList( Action<GetScoutClanListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator AnswerScout( String clanId, Int32 answer, Action<AnswerScoutResponse> success );
		IEnumerator AnswerScout( String clanId, Int32 answer, Action<AnswerScoutResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// forceFlag is an Int32 rather than a Boolean. It is passed along with the String user id
        /// to remove.
        /// </summary>
        IEnumerator RemoveClanMember( String targetUserId, Int32 forceFlag, Action<RemoveClanMemberResponse> success );
		IEnumerator RemoveClanMember( String targetUserId, Int32 forceFlag, Action<RemoveClanMemberResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// UpdateClanCp, UpdateClanWinlose and UpdateClanPrevRank each take the clan id as a String
        /// followed by Int32 values. In UpdateClanWinlose, addWin and addLose are adjacent Int32
        /// arguments whose order the compiler cannot check.
        /// </summary>
        IEnumerator UpdateClanCp( String clanId, Int32 addCp, Action<UpdateClanCpResponse> success );
		IEnumerator UpdateClanCp( String clanId, Int32 addCp, Action<UpdateClanCpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateClanWinlose( String clanId, Int32 addWin, Int32 addLose, Action<UpdateClanWinloseResponse> success );
		IEnumerator UpdateClanWinlose( String clanId, Int32 addWin, Int32 addLose, Action<UpdateClanWinloseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateClanPrevRank( String clanId, Int32 prevRank, Action<UpdateClanPrevRankResponse> success );
		IEnumerator UpdateClanPrevRank( String clanId, Int32 prevRank, Action<UpdateClanPrevRankResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetGvgTopPre( Action<GetGvgTopPreResponse> success );
		IEnumerator GetGvgTopPre( Action<GetGvgTopPreResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// forceUpdate is an Int32, and GetGvgTopPre takes no input at all, so the two top calls
        /// are separate operations rather than a flagged pair.
        /// </summary>
        IEnumerator GetGvgTopEx( Int32 forceUpdate, Action<GetGvgTopExResponse> success );
		IEnumerator GetGvgTopEx( Int32 forceUpdate, Action<GetGvgTopExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );

        /// <summary>
        /// StartGvgQuest and StartArenaQuest have identical parameter lists: action, elementId
        /// (Int64), deck, supportId and boostMode. Here action is an Int32 value, not a delegate.
        /// Only the method name and response class distinguish the two.
        /// </summary>
        IEnumerator StartGvgQuest( Int32 action, Int64 elementId, Int32 deck, String supportId, Int32 boostMode, Action<StartGvgQuestResponse> success );
		IEnumerator StartGvgQuest( Int32 action, Int64 elementId, Int32 deck, String supportId, Int32 boostMode, Action<StartGvgQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator StartArenaQuest( Int32 action, Int64 elementId, Int32 deck, String supportId, Int32 boostMode, Action<StartArenaQuestResponse> success );
		IEnumerator StartArenaQuest( Int32 action, Int64 elementId, Int32 deck, String supportId, Int32 boostMode, Action<StartArenaQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// ClearGvgQuest repeats ClearQuest's six counters without questId and appends hpTotal. All
        /// seven are Int32, so order at the call site is unchecked.
        /// </summary>
        IEnumerator ClearGvgQuest( Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 hpTotal, Action<ClearGvgQuestResponse> success );
		IEnumerator ClearGvgQuest( Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 hpTotal, Action<ClearGvgQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The Ex form drops the kill counters and takes only clearTime, hpTotal and damage. These
        /// are three Int32 values in that fixed order.
        /// </summary>
        IEnumerator ClearGvgQuestEx( Int32 clearTime, Int32 hpTotal, Int32 damage, Action<ClearGvgQuestExResponse> success );
		IEnumerator ClearGvgQuestEx( Int32 clearTime, Int32 hpTotal, Int32 damage, Action<ClearGvgQuestExResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator CheerForGvg( Action<CheerForGvgResponse> success );
		IEnumerator CheerForGvg( Action<CheerForGvgResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// CheerForGvgMulti takes a count, while CheerForGvg takes nothing. Each is its own request
        /// with its own response class.
        /// </summary>
        IEnumerator CheerForGvgMulti( Int32 count, Action<CheerForGvgMultiResponse> success );
		IEnumerator CheerForGvgMulti( Int32 count, Action<CheerForGvgMultiResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Gvg support answers are keyed by an Int64 chatId, the same type GetChatList uses for
        /// chatId.
        /// </summary>
        IEnumerator AnswerForGvgSupport( Int64 chatId, Action<AnswerForGvgSupportResponse> success );
		IEnumerator AnswerForGvgSupport( Int64 chatId, Action<AnswerForGvgSupportResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// lastCheckDate is passed as a String, not a DateTime, so the caller formats it before the
        /// call. chatId is the same Int64 used by AnswerForGvgSupport.
        /// </summary>
        IEnumerator GetGvgSupportAnswer( Int64 chatId, String lastCheckDate, Action<GetGvgSupportAnswerResponse> success );
		IEnumerator GetGvgSupportAnswer( Int64 chatId, String lastCheckDate, Action<GetGvgSupportAnswerResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetGvgTodaySchedule( Action<GetGvgTodayScheduleResponse> success );
		IEnumerator GetGvgTodaySchedule( Action<GetGvgTodayScheduleResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// deckId is an Int32, matching UpdateDeck's deckId, and SetGvgMessage below takes a
        /// free-text String.
        /// </summary>
        IEnumerator SetGvgDeck( Int32 deckId, Action<SetGvgDeckResponse> success );
		IEnumerator SetGvgDeck( Int32 deckId, Action<SetGvgDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SetGvgMessage( String gvgMessage, Action<SetGvgMessageResponse> success );
		IEnumerator SetGvgMessage( String gvgMessage, Action<SetGvgMessageResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UseGvgSkill( Int32 gvgSkillId, Action<UseGvgSkillResponse> success );
		IEnumerator UseGvgSkill( Int32 gvgSkillId, Action<UseGvgSkillResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetWorldCity needs only a chapter id, while GetWorldArea needs both chapter and city ids
        /// in that order. Both are Int32, so they can be swapped unnoticed.
        /// </summary>
        IEnumerator GetWorldCity( Int32 worldChapterId, Action<GetWorldCityResponse> success );
		IEnumerator GetWorldCity( Int32 worldChapterId, Action<GetWorldCityResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetWorldArea( Int32 worldChapterId, Int32 worldCityId, Action<GetWorldAreaResponse> success );
		IEnumerator GetWorldArea( Int32 worldChapterId, Int32 worldCityId, Action<GetWorldAreaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetHeroUpgradeQuestTop( Action<GetHeroUpgradeQuestTopResponse> success );
		IEnumerator GetHeroUpgradeQuestTop( Action<GetHeroUpgradeQuestTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetDailyQuestTop takes an Int32 week. The neighbouring top calls take either nothing or
        /// an event id.
        /// </summary>
        IEnumerator GetDailyQuestTop( Int32 week, Action<GetDailyQuestTopResponse> success );
		IEnumerator GetDailyQuestTop( Int32 week, Action<GetDailyQuestTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetEventDailyQuestTop( Action<GetEventDailyQuestTopResponse> success );
		IEnumerator GetEventDailyQuestTop( Action<GetEventDailyQuestTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetEventExtraTop( Action<GetEventExtraTopResponse> success );
		IEnumerator GetEventExtraTop( Action<GetEventExtraTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetStoryEventTop takes a questlistEventId, while GetStoryEventTop2 takes none. They are
        /// separate operations rather than overloads.
        /// </summary>
        IEnumerator GetStoryEventTop( Int32 questlistEventId, Action<GetStoryEventTopResponse> success );
		IEnumerator GetStoryEventTop( Int32 questlistEventId, Action<GetStoryEventTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetStoryEventTop2( Action<GetStoryEventTop2Response> success );
		IEnumerator GetStoryEventTop2( Action<GetStoryEventTop2Response> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The story event 2 shop follows the same list-then-buy pattern as the other shops, and
        /// its buy call takes shopId and amount as two Int32 values.
        /// </summary>
        IEnumerator GetStoryEvent2ShopList( Action<GetStoryEvent2ShopListResponse> success );
		IEnumerator GetStoryEvent2ShopList( Action<GetStoryEvent2ShopListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator BuyStoryEvent2ShopItem( Int32 shopId, Int32 amount, Action<BuyStoryEvent2ShopItemResponse> success );
		IEnumerator BuyStoryEvent2ShopItem( Int32 shopId, Int32 amount, Action<BuyStoryEvent2ShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// isReload is an Int32 flag, not a Boolean.
        /// </summary>
        IEnumerator GetRaidTop( Int32 isReload, Action<GetRaidTopResponse> success );
		IEnumerator GetRaidTop( Int32 isReload, Action<GetRaidTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetRaidPrologue( Action<GetRaidPrologueResponse> success );
		IEnumerator GetRaidPrologue( Action<GetRaidPrologueResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// StartRaidQuest takes raidId, ownerUserId (Int64) and bossSeqId first. UpdateRaidResult
        /// takes the same three in the same order, so a caller can reuse them. deck, supportId and
        /// boostMode follow as in the Gvg start calls.
        /// </summary>
        IEnumerator StartRaidQuest( Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Int32 deck, String supportId, Int32 boostMode, Action<StartRaidQuestResponse> success );
		IEnumerator StartRaidQuest( Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Int32 deck, String supportId, Int32 boostMode, Action<StartRaidQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// ClearRaidQuest repeats the six shared counters and adds damage. All seven are Int32 in a
        /// fixed order.
        /// </summary>
        IEnumerator ClearRaidQuest( Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 damage, Action<ClearRaidQuestResponse> success );
		IEnumerator ClearRaidQuest( Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 damage, Action<ClearRaidQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// isOnlyClan is an Int32 flag. It is the only input.
        /// </summary>
        IEnumerator SendHelpForRaid( Int32 isOnlyClan, Action<SendHelpForRaidResponse> success );
		IEnumerator SendHelpForRaid( Int32 isOnlyClan, Action<SendHelpForRaidResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateRaidResult( Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Action<UpdateRaidResultResponse> success );
		IEnumerator UpdateRaidResult( Int32 raidId, Int64 ownerUserId, Int32 bossSeqId, Action<UpdateRaidResultResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator RestTp( Action<RestTpResponse> success );
		IEnumerator RestTp( Action<RestTpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetMusouTop( Action<GetMusouTopResponse> success );
		IEnumerator GetMusouTop( Action<GetMusouTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// StartMusouQuest takes musouType, deck, supportId and boostMode. It has no element or
        /// raid ids, unlike the Gvg and raid start calls.
        /// </summary>
        IEnumerator StartMusouQuest( Int32 musouType, Int32 deck, String supportId, Int32 boostMode, Action<StartMusouQuestResponse> success );
		IEnumerator StartMusouQuest( Int32 musouType, Int32 deck, String supportId, Int32 boostMode, Action<StartMusouQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// ClearMusouQuest takes eight Int32 values: the six shared counters and then killCount and
        /// rareKillCount. The last two sit next to the similarly named numKilled fields, which
        /// makes an order mistake easy.
        /// </summary>
        IEnumerator ClearMusouQuest( Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 killCount, Int32 rareKillCount, Action<ClearMusouQuestResponse> success );
		IEnumerator ClearMusouQuest( Int32 clearTime, Int32 numKilledGoblin, Int32 numKilledSkeleton, Int32 numKilledArmor, Int32 numKilledByKill, Int32 numSkillChainMax, Int32 killCount, Int32 rareKillCount, Action<ClearMusouQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator RestBp( Action<RestBpResponse> success );
		IEnumerator RestBp( Action<RestBpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetCardQuest takes an Int32 cardId, while GetCardQuestList takes nothing.
        /// </summary>
        IEnumerator GetCardQuest( Int32 cardId, Action<GetCardQuestResponse> success );
		IEnumerator GetCardQuest( Int32 cardId, Action<GetCardQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetCardQuestList( Action<GetCardQuestListResponse> success );
		IEnumerator GetCardQuestList( Action<GetCardQuestListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// flagType and flag are both Int32. SetNotification, SetMessageLimit and
        /// SetGvgTournamentJoin also use Int32 flags, so no Boolean is involved.
        /// </summary>
        IEnumerator SendFlag( Int32 flagType, Int32 flag, Action<SendFlagResponse> success );
		IEnumerator SendFlag( Int32 flagType, Int32 flag, Action<SendFlagResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetUserEmblemList( Action<GetUserEmblemListResponse> success );
		IEnumerator GetUserEmblemList( Action<GetUserEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetOtherUserEmblemList takes an Int64 userId, while GetUserEmblemList takes none.
        /// </summary>
        IEnumerator GetOtherUserEmblemList( Int64 userId, Action<GetOtherUserEmblemListResponse> success );
		IEnumerator GetOtherUserEmblemList( Int64 userId, Action<GetOtherUserEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SetUserEmblem takes one Int32 id, while UpdateNewUserEmblem takes ids as a String
        /// sequence. The clan emblem pair below follows the same split, so ids have to be formatted
        /// for the list calls.
        /// </summary>
        IEnumerator SetUserEmblem( Int32 userEmblemId, Action<SetUserEmblemResponse> success );
		IEnumerator SetUserEmblem( Int32 userEmblemId, Action<SetUserEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateNewUserEmblem( IEnumerable<String> userEmblemIds, Action<UpdateNewUserEmblemResponse> success );
		IEnumerator UpdateNewUserEmblem( IEnumerable<String> userEmblemIds, Action<UpdateNewUserEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetClanEmblemList( Action<GetClanEmblemListResponse> success );
		IEnumerator GetClanEmblemList( Action<GetClanEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The other-clan emblem lookup takes an Int64 clanId, matching GetClanInfo rather than the
        /// String clanId used by the recruit and scout calls.
        /// </summary>
        IEnumerator GetOtherClanEmblemList( Int64 clanId, Action<GetOtherClanEmblemListResponse> success );
		IEnumerator GetOtherClanEmblemList( Int64 clanId, Action<GetOtherClanEmblemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SetClanEmblem( Int32 clanEmblemId, Action<SetClanEmblemResponse> success );
		IEnumerator SetClanEmblem( Int32 clanEmblemId, Action<SetClanEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpdateNewClanEmblem( IEnumerable<String> clanEmblemIds, Action<UpdateNewClanEmblemResponse> success );
		IEnumerator UpdateNewClanEmblem( IEnumerable<String> clanEmblemIds, Action<UpdateNewClanEmblemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SetNotification and SetMessageLimit share the exact shape pushType, flag, both Int32.
        /// Only the method name decides which setting a call changes.
        /// </summary>
        IEnumerator SetNotification( Int32 pushType, Int32 flag, Action<SetNotificationResponse> success );
		IEnumerator SetNotification( Int32 pushType, Int32 flag, Action<SetNotificationResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SetMessageLimit( Int32 pushType, Int32 flag, Action<SetMessageLimitResponse> success );
		IEnumerator SetMessageLimit( Int32 pushType, Int32 flag, Action<SetMessageLimitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SetIconNavi( Int32 iconNaviId, Action<SetIconNaviResponse> success );
		IEnumerator SetIconNavi( Int32 iconNaviId, Action<SetIconNaviResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The speed is passed as an Int32 named value. Its range is not expressed in the
        /// signature.
        /// </summary>
        IEnumerator SetBattleSpeed( Int32 value, Action<SetBattleSpeedResponse> success );
		IEnumerator SetBattleSpeed( Int32 value, Action<SetBattleSpeedResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// objectId is a String and devicetype the usual Int32. The argument order is the reverse
        /// of RegistUser's int-then-string pattern, so a copied call can fail to compile.
        /// </summary>
        IEnumerator RegistPushDevice( String objectId, Int32 devicetype, Action<RegistPushDeviceResponse> success );
		IEnumerator RegistPushDevice( String objectId, Int32 devicetype, Action<RegistPushDeviceResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The test and debug operations (AddTestData through CreateDummyUser) are declared in the
        /// same interface as everything else. Every implementer must provide them, even one used
        /// only in production builds.
        /// </summary>
        IEnumerator AddTestData( Action<AddTestDataResponse> success );
		IEnumerator AddTestData( Action<AddTestDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator AddTestBadgeData( Action<AddTestBadgeDataResponse> success );
		IEnumerator AddTestBadgeData( Action<AddTestBadgeDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetDebugData( Action<GetDebugDataResponse> success );
		IEnumerator GetDebugData( Action<GetDebugDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// EditDebugData takes an Int32 debugEditType and three String values. Their meaning
        /// depends on the type argument, which the signature does not constrain.
        /// </summary>
        IEnumerator EditDebugData( Int32 debugEditType, String debugEditValue1, String debugEditValue2, String debugEditValue3, Action<EditDebugDataResponse> success );
		IEnumerator EditDebugData( Int32 debugEditType, String debugEditValue1, String debugEditValue2, String debugEditValue3, Action<EditDebugDataResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator CreateDummyUser( Action<CreateDummyUserResponse> success );
		IEnumerator CreateDummyUser( Action<CreateDummyUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// This parameter is spelled deviceType with a capital T, unlike devicetype elsewhere.
        /// Callers using named arguments must match the exact spelling or the call will not
        /// compile.
        /// </summary>
        IEnumerator GetPaymentItemList( Int32 deviceType, Action<GetPaymentItemListResponse> success );
		IEnumerator GetPaymentItemList( Int32 deviceType, Action<GetPaymentItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// PaymentIOS passes productId and receipt as Strings. PaymentAndroid below passes sku,
        /// orderId and purchase, three Strings in a row, so the order at the call site is the only
        /// safeguard.
        /// </summary>
        IEnumerator PaymentIOS( String productId, String receipt, Action<PaymentIOSResponse> success );
		IEnumerator PaymentIOS( String productId, String receipt, Action<PaymentIOSResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator PaymentAndroid( String sku, String orderId, String purchase, Action<PaymentAndroidResponse> success );
		IEnumerator PaymentAndroid( String sku, String orderId, String purchase, Action<PaymentAndroidResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetScratchList( Int32 gachaId, Action<GetScratchListResponse> success );
		IEnumerator GetScratchList( Int32 gachaId, Action<GetScratchListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator ResetScratch( Int32 gachaId, Action<ResetScratchResponse> success );
		IEnumerator ResetScratch( Int32 gachaId, Action<ResetScratchResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SetScratchedPos takes gachaId, scratchPannelId and pos, three Int32 values in a fixed
        /// order. The parameter name scratchPannelId must be spelled exactly this way when used as
        /// a named argument.
        /// </summary>
        IEnumerator SetScratchedPos( Int32 gachaId, Int32 scratchPannelId, Int32 pos, Action<SetScratchedPosResponse> success );
		IEnumerator SetScratchedPos( Int32 gachaId, Int32 scratchPannelId, Int32 pos, Action<SetScratchedPosResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetStepUp( Int32 gachaId, Action<GetStepUpResponse> success );
		IEnumerator GetStepUp( Int32 gachaId, Action<GetStepUpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetFortune( Int32 gachaId, Action<GetFortuneResponse> success );
		IEnumerator GetFortune( Int32 gachaId, Action<GetFortuneResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator BuyFriendMax( Action<BuyFriendMaxResponse> success );
		IEnumerator BuyFriendMax( Action<BuyFriendMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator BuyBadgeMax( Action<BuyBadgeMaxResponse> success );
		IEnumerator BuyBadgeMax( Action<BuyBadgeMaxResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetMission( Action<GetMissionResponse> success );
		IEnumerator GetMission( Action<GetMissionResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// Four Int32 values (tab, type, year, month) can all be swapped freely without a compile
        /// error. Named arguments are the practical guard here.
        /// </summary>
        IEnumerator GetGvgMonthRanking( Int32 tab, Int32 type, Int32 year, Int32 month, Action<GetGvgMonthRankingResponse> success );
		IEnumerator GetGvgMonthRanking( Int32 tab, Int32 type, Int32 year, Int32 month, Action<GetGvgMonthRankingResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetGvgRankingHistory( Action<GetGvgRankingHistoryResponse> success );
		IEnumerator GetGvgRankingHistory( Action<GetGvgRankingHistoryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// ReadNews takes an Int32 newsId. ReadMessage takes a String messageId, so the two read
        /// calls use different id types.
        /// </summary>
        IEnumerator ReadNews( Int32 newsId, Action<ReadNewsResponse> success );
		IEnumerator ReadNews( Int32 newsId, Action<ReadNewsResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetPaymentItemListRakuten( Int32 deviceType, Action<GetPaymentItemListRakutenResponse> success );
		IEnumerator GetPaymentItemListRakuten( Int32 deviceType, Action<GetPaymentItemListRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// This purchase call has the longest parameter list in the interface: ten values, all
        /// Strings except the Int32 purchaseState. purchaseTime is a String too. With so many
        /// adjacent Strings, only named arguments or careful ordering keep each value in its slot.
        /// </summary>
        IEnumerator PaymentAndroidRakuten( String itemType, String orderId, String packageName, String sku, String purchaseTime, Int32 purchaseState, String developerPayload, String token, String originalJson, String signature, Action<PaymentAndroidRakutenResponse> success );
		IEnumerator PaymentAndroidRakuten( String itemType, String orderId, String packageName, String sku, String purchaseTime, Int32 purchaseState, String developerPayload, String token, String originalJson, String signature, Action<PaymentAndroidRakutenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetSpCardList and GetSpSupporterList share one Int32 spGeneralId. The same id can feed
        /// both.
        /// </summary>
        IEnumerator GetSpCardList( Int32 spGeneralId, Action<GetSpCardListResponse> success );
		IEnumerator GetSpCardList( Int32 spGeneralId, Action<GetSpCardListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetSpSupporterList( Int32 spGeneralId, Action<GetSpSupporterListResponse> success );
		IEnumerator GetSpSupporterList( Int32 spGeneralId, Action<GetSpSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetEventRoundOneTop and GetEventCollaboTop take an Int32 questEventId, while
        /// GetStoryEventTop names its event id questlistEventId.
        /// </summary>
        IEnumerator GetEventRoundOneTop( Int32 questEventId, Action<GetEventRoundOneTopResponse> success );
		IEnumerator GetEventRoundOneTop( Int32 questEventId, Action<GetEventRoundOneTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The two achievement lists are separate platform-specific operations with no arguments.
        /// The caller picks the one matching the platform it runs on.
        /// </summary>
        IEnumerator GetAndroidAchievedList( Action<GetAndroidAchievedListResponse> success );
		IEnumerator GetAndroidAchievedList( Action<GetAndroidAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetIosAchievedList( Action<GetIosAchievedListResponse> success );
		IEnumerator GetIosAchievedList( Action<GetIosAchievedListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetEventCollaboTop( Int32 questEventId, Action<GetEventCollaboTopResponse> success );
		IEnumerator GetEventCollaboTop( Int32 questEventId, Action<GetEventCollaboTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// CheckDeviceToken takes a String deviceId. SetDeviceToken used deviceinfo and deviceToken
        /// instead, so the inputs differ between the two calls.
        /// </summary>
        IEnumerator CheckDeviceToken( String deviceId, Action<CheckDeviceTokenResponse> success );
		IEnumerator CheckDeviceToken( String deviceId, Action<CheckDeviceTokenResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// DeleteMessageAll takes the user id as a String. SetMessageStatus below takes two String
        /// ids, messageId and statusId, which compile in either order.
        /// </summary>
        IEnumerator DeleteMessageAll( String userId, Action<DeleteMessageAllResponse> success );
		IEnumerator DeleteMessageAll( String userId, Action<DeleteMessageAllResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SetMessageStatus( String messageId, String statusId, Action<SetMessageStatusResponse> success );
		IEnumerator SetMessageStatus( String messageId, String statusId, Action<SetMessageStatusResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetTotalStatusRanking( Int32 tab, Action<GetTotalStatusRankingResponse> success );
		IEnumerator GetTotalStatusRanking( Int32 tab, Action<GetTotalStatusRankingResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// fromMainmenu is an Int32 flag, not a Boolean.
        /// </summary>
        IEnumerator DuelGetTop( Int32 fromMainmenu, Action<DuelGetTopResponse> success );
		IEnumerator DuelGetTop( Int32 fromMainmenu, Action<DuelGetTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DuelChangeEnemy( Action<DuelChangeEnemyResponse> success );
		IEnumerator DuelChangeEnemy( Action<DuelChangeEnemyResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DuelReceiveKeepReward( Action<DuelReceiveKeepRewardResponse> success );
		IEnumerator DuelReceiveKeepReward( Action<DuelReceiveKeepRewardResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DuelGetHistory( Action<DuelGetHistoryResponse> success );
		IEnumerator DuelGetHistory( Action<DuelGetHistoryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DuelGetEventHistory( Action<DuelGetEventHistoryResponse> success );
		IEnumerator DuelGetEventHistory( Action<DuelGetEventHistoryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DuelRestDp( Action<DuelRestDpResponse> success );
		IEnumerator DuelRestDp( Action<DuelRestDpResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// DuelStartQuest takes an Int64 targetUserId, then three Int32 values (targetUserRank,
        /// userRank, action), a String sequence of card ids and a Boolean isEvent. The two rank
        /// values are adjacent and the same type.
        /// </summary>
        IEnumerator DuelStartQuest( Int64 targetUserId, Int32 targetUserRank, Int32 userRank, Int32 action, IEnumerable<String> cardIds, Boolean isEvent, Action<DuelStartQuestResponse> success );
		IEnumerator DuelStartQuest( Int64 targetUserId, Int32 targetUserRank, Int32 userRank, Int32 action, IEnumerable<String> cardIds, Boolean isEvent, Action<DuelStartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DuelProcessQuest( Action<DuelProcessQuestResponse> success );
		IEnumerator DuelProcessQuest( Action<DuelProcessQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// After clearTime, result and totalBp come four String sequences: the u1 and u2 dead flags
        /// and then the u1 and u2 damage values. Each is any IEnumerable&lt;String&gt;, so the
        /// caller formats its numbers or flags as strings and keeps the four lists in this order.
        /// </summary>
        IEnumerator DuelClearQuest( Int32 clearTime, Int32 result, Int32 totalBp, IEnumerable<String> u1IsDead, IEnumerable<String> u2IsDead, IEnumerable<String> u1Damage, IEnumerable<String> u2Damage, Action<DuelClearQuestResponse> success );
		IEnumerator DuelClearQuest( Int32 clearTime, Int32 result, Int32 totalBp, IEnumerable<String> u1IsDead, IEnumerable<String> u2IsDead, IEnumerable<String> u1Damage, IEnumerable<String> u2Damage, Action<DuelClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DuelSetDeckDefense( Int32 deckId, Action<DuelSetDeckDefenseResponse> success );
		IEnumerator DuelSetDeckDefense( Int32 deckId, Action<DuelSetDeckDefenseResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// DuelSetDeckDefense takes a deck id, while DuelSetDeckAttack takes an Int64 targetUserId.
        /// The attack setting is keyed to an opponent rather than a deck number.
        /// </summary>
        IEnumerator DuelSetDeckAttack( Int64 targetUserId, Action<DuelSetDeckAttackResponse> success );
		IEnumerator DuelSetDeckAttack( Int64 targetUserId, Action<DuelSetDeckAttackResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DuelGetMyDeckAttack( Action<DuelGetMyDeckAttackResponse> success );
		IEnumerator DuelGetMyDeckAttack( Action<DuelGetMyDeckAttackResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// DuelUpdateDeckAttack has the same (Int64 userCardId, Int32 pos) shape as
        /// SetTowerDeckAttack, so the two calls differ only by name and response type.
        /// </summary>
        IEnumerator DuelUpdateDeckAttack( Int64 userCardId, Int32 pos, Action<DuelUpdateDeckAttackResponse> success );
		IEnumerator DuelUpdateDeckAttack( Int64 userCardId, Int32 pos, Action<DuelUpdateDeckAttackResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// DuelUpdateSupportDeck takes pos and a String sequence of card ids but no deckId.
        /// UpdateSupportDeck and GvgUpdateSupportDeck put a deckId first.
        /// </summary>
        IEnumerator DuelUpdateSupportDeck( Int32 pos, IEnumerable<String> userCardIds, Action<DuelUpdateSupportDeckResponse> success );
		IEnumerator DuelUpdateSupportDeck( Int32 pos, IEnumerable<String> userCardIds, Action<DuelUpdateSupportDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetDuelShopItemList( Action<GetDuelShopItemListResponse> success );
		IEnumerator GetDuelShopItemList( Action<GetDuelShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator BuyDuelShopItem( Int32 shopId, Int32 amount, Action<BuyDuelShopItemResponse> success );
		IEnumerator BuyDuelShopItem( Int32 shopId, Int32 amount, Action<BuyDuelShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetDuelEventShopList( Action<GetDuelEventShopListResponse> success );
		IEnumerator GetDuelEventShopList( Action<GetDuelEventShopListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator BuyDuelEventShopItem( Int32 shopId, Int32 amount, Action<BuyDuelEventShopItemResponse> success );
		IEnumerator BuyDuelEventShopItem( Int32 shopId, Int32 amount, Action<BuyDuelEventShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetQuestSkipItem takes the quest id. UseQuestSkipItem adds useNum, and both of its
        /// arguments are Int32, so their order is unchecked.
        /// </summary>
        IEnumerator GetQuestSkipItem( Int32 questId, Action<GetQuestSkipItemResponse> success );
		IEnumerator GetQuestSkipItem( Int32 questId, Action<GetQuestSkipItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UseQuestSkipItem( Int32 questId, Int32 useNum, Action<UseQuestSkipItemResponse> success );
		IEnumerator UseQuestSkipItem( Int32 questId, Int32 useNum, Action<UseQuestSkipItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetTowerTop( Action<GetTowerTopResponse> success );
		IEnumerator GetTowerTop( Action<GetTowerTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetTowerTreasure( Action<GetTowerTreasureResponse> success );
		IEnumerator GetTowerTreasure( Action<GetTowerTreasureResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetTowerEnemy( Action<GetTowerEnemyResponse> success );
		IEnumerator GetTowerEnemy( Action<GetTowerEnemyResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator ChangeTowerEnemy( Action<ChangeTowerEnemyResponse> success );
		IEnumerator ChangeTowerEnemy( Action<ChangeTowerEnemyResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SetTowerDeckRecommend( Action<SetTowerDeckRecommendResponse> success );
		IEnumerator SetTowerDeckRecommend( Action<SetTowerDeckRecommendResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SetTowerDeckAttack takes an Int64 user card id and an Int32 position.
        /// SetTowerDeckRecommend and SetTowerAllUnitRecovery take nothing.
        /// </summary>
        IEnumerator SetTowerDeckAttack( Int64 userCardId, Int32 pos, Action<SetTowerDeckAttackResponse> success );
		IEnumerator SetTowerDeckAttack( Int64 userCardId, Int32 pos, Action<SetTowerDeckAttackResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SetTowerAllUnitRecovery( Action<SetTowerAllUnitRecoveryResponse> success );
		IEnumerator SetTowerAllUnitRecovery( Action<SetTowerAllUnitRecoveryResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// TowerStartQuest takes targetUserId as Int64 and then action as Int32. Its inputs are a
        /// subset of DuelStartQuest's.
        /// </summary>
        IEnumerator TowerStartQuest( Int64 targetUserId, Int32 action, Action<TowerStartQuestResponse> success );
		IEnumerator TowerStartQuest( Int64 targetUserId, Int32 action, Action<TowerStartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator TowerProcessQuest( Action<TowerProcessQuestResponse> success );
		IEnumerator TowerProcessQuest( Action<TowerProcessQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// TowerClearQuest takes the same clearTime, result and totalBp opening as DuelClearQuest
        /// and SparringClearQuest, followed by a String sequence cardHp.
        /// </summary>
        IEnumerator TowerClearQuest( Int32 clearTime, Int32 result, Int32 totalBp, IEnumerable<String> cardHp, Action<TowerClearQuestResponse> success );
		IEnumerator TowerClearQuest( Int32 clearTime, Int32 result, Int32 totalBp, IEnumerable<String> cardHp, Action<TowerClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetGardenTop( Action<GetGardenTopResponse> success );
		IEnumerator GetGardenTop( Action<GetGardenTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// AddGardenMana (treeId, count) and UpgradeMana (manaId, count) both take two Int32
        /// values. Only the first argument's name differs.
        /// </summary>
        IEnumerator AddGardenMana( Int32 treeId, Int32 count, Action<AddGardenManaResponse> success );
		IEnumerator AddGardenMana( Int32 treeId, Int32 count, Action<AddGardenManaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator UpgradeMana( Int32 manaId, Int32 count, Action<UpgradeManaResponse> success );
		IEnumerator UpgradeMana( Int32 manaId, Int32 count, Action<UpgradeManaResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetSelectGachaLineup( Int32 gachaId, Action<GetSelectGachaLineupResponse> success );
		IEnumerator GetSelectGachaLineup( Int32 gachaId, Action<GetSelectGachaLineupResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SelectGachaGetUnitList( Int32 gachaId, Action<SelectGachaGetUnitListResponse> success );
		IEnumerator SelectGachaGetUnitList( Int32 gachaId, Action<SelectGachaGetUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SelectGachaSetUnitList takes gachaId, a String sequence of card ids and a Boolean
        /// isWrite. SelectMedalGachaSetUnitList further down has the identical parameter list.
        /// </summary>
        IEnumerator SelectGachaSetUnitList( Int32 gachaId, IEnumerable<String> cardIds, Boolean isWrite, Action<SelectGachaSetUnitListResponse> success );
		IEnumerator SelectGachaSetUnitList( Int32 gachaId, IEnumerable<String> cardIds, Boolean isWrite, Action<SelectGachaSetUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetCardEvoInfo takes an Int32 cardId, not the String user card id that GetEvolutionInfo
        /// uses.
        /// </summary>
        IEnumerator GetCardEvoInfo( Int32 cardId, Action<GetCardEvoInfoResponse> success );
		IEnumerator GetCardEvoInfo( Int32 cardId, Action<GetCardEvoInfoResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The box gacha calls take only the Int32 gachaId, like the scratch and step-up calls.
        /// </summary>
        IEnumerator BoxGachaGetUnitList( Int32 gachaId, Action<BoxGachaGetUnitListResponse> success );
		IEnumerator BoxGachaGetUnitList( Int32 gachaId, Action<BoxGachaGetUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator BoxGachaReset( Int32 gachaId, Action<BoxGachaResetResponse> success );
		IEnumerator BoxGachaReset( Int32 gachaId, Action<BoxGachaResetResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetTowerShopItemList( Action<GetTowerShopItemListResponse> success );
		IEnumerator GetTowerShopItemList( Action<GetTowerShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator BuyTowerShopItem( Int32 shopId, Int32 amount, Action<BuyTowerShopItemResponse> success );
		IEnumerator BuyTowerShopItem( Int32 shopId, Int32 amount, Action<BuyTowerShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The GP shop mirrors the tower, duel and regular shops: a no-argument list call and a buy
        /// call with shopId and amount.
        /// </summary>
        IEnumerator GetGPShopItemList( Action<GetGPShopItemListResponse> success );
		IEnumerator GetGPShopItemList( Action<GetGPShopItemListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator BuyGPShopItem( Int32 shopId, Int32 amount, Action<BuyGPShopItemResponse> success );
		IEnumerator BuyGPShopItem( Int32 shopId, Int32 amount, Action<BuyGPShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator ConfirmSparring( Action<ConfirmSparringResponse> success );
		IEnumerator ConfirmSparring( Action<ConfirmSparringResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SendSparringChat( Int32 offset, Int32 limit, String message, Action<SendSparringChatResponse> success );
		IEnumerator SendSparringChat( Int32 offset, Int32 limit, String message, Action<SendSparringChatResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SparringStartQuest has two adjacent Int64 values, targetUserId and chatId, that can be
        /// swapped without a compile error. Then comes the card id sequence.
        /// </summary>
        IEnumerator SparringStartQuest( Int64 targetUserId, Int64 chatId, IEnumerable<String> cardIds, Action<SparringStartQuestResponse> success );
		IEnumerator SparringStartQuest( Int64 targetUserId, Int64 chatId, IEnumerable<String> cardIds, Action<SparringStartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// SparringClearQuest ends with two String sequences, unitDamage then enemyDamage. Their
        /// order defines which side each list describes.
        /// </summary>
        IEnumerator SparringClearQuest( Int32 clearTime, Int32 result, Int32 totalBp, IEnumerable<String> unitDamage, IEnumerable<String> enemyDamage, Action<SparringClearQuestResponse> success );
		IEnumerator SparringClearQuest( Int32 clearTime, Int32 result, Int32 totalBp, IEnumerable<String> unitDamage, IEnumerable<String> enemyDamage, Action<SparringClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// ViewResultSparring and CancelSparring take the same Int64 chatId passed to
        /// SparringStartQuest.
        /// </summary>
        IEnumerator ViewResultSparring( Int64 chatId, Action<ViewResultSparringResponse> success );
		IEnumerator ViewResultSparring( Int64 chatId, Action<ViewResultSparringResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator CancelSparring( Int64 chatId, Action<CancelSparringResponse> success );
		IEnumerator CancelSparring( Int64 chatId, Action<CancelSparringResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetTutorialGachaLineup( Action<GetTutorialGachaLineupResponse> success );
		IEnumerator GetTutorialGachaLineup( Action<GetTutorialGachaLineupResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator TutorialGachaGetUnitList( Action<TutorialGachaGetUnitListResponse> success );
		IEnumerator TutorialGachaGetUnitList( Action<TutorialGachaGetUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// TutorialGachaSetDefaultUnitList and TutorialRegistUser both take card ids as a String
        /// sequence. TutorialRegistUser then adds devicetype and deviceinfo in the same order
        /// RegistUser uses after its username.
        /// </summary>
        IEnumerator TutorialGachaSetDefaultUnitList( IEnumerable<String> cardIds, Action<TutorialGachaSetDefaultUnitListResponse> success );
		IEnumerator TutorialGachaSetDefaultUnitList( IEnumerable<String> cardIds, Action<TutorialGachaSetDefaultUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator TutorialRegistUser( IEnumerable<String> cardIds, Int32 devicetype, String deviceinfo, Action<TutorialRegistUserResponse> success );
		IEnumerator TutorialRegistUser( IEnumerable<String> cardIds, Int32 devicetype, String deviceinfo, Action<TutorialRegistUserResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// TutorialSetUserName takes accountId and name, two Strings that can be swapped unnoticed.
        /// SetUserName takes only the name.
        /// </summary>
        IEnumerator TutorialSetUserName( String accountId, String name, Action<TutorialSetUserNameResponse> success );
		IEnumerator TutorialSetUserName( String accountId, String name, Action<TutorialSetUserNameResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetSelectMedalGachaLineup( Int32 gachaId, Action<GetSelectMedalGachaLineupResponse> success );
		IEnumerator GetSelectMedalGachaLineup( Int32 gachaId, Action<GetSelectMedalGachaLineupResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SelectMedalGachaGetUnitList( Int32 gachaId, Action<SelectMedalGachaGetUnitListResponse> success );
		IEnumerator SelectMedalGachaGetUnitList( Int32 gachaId, Action<SelectMedalGachaGetUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator SelectMedalGachaSetUnitList( Int32 gachaId, IEnumerable<String> cardIds, Boolean isWrite, Action<SelectMedalGachaSetUnitListResponse> success );
		IEnumerator SelectMedalGachaSetUnitList( Int32 gachaId, IEnumerable<String> cardIds, Boolean isWrite, Action<SelectMedalGachaSetUnitListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// flag is an Int32, consistent with the other flag setters.
        /// </summary>
        IEnumerator SetGvgTournamentJoin( Int32 flag, Action<SetGvgTournamentJoinResponse> success );
		IEnumerator SetGvgTournamentJoin( Int32 flag, Action<SetGvgTournamentJoinResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetSmeltingTop( Action<GetSmeltingTopResponse> success );
		IEnumerator GetSmeltingTop( Action<GetSmeltingTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// UseSmeltingItem takes three Int32 values (itemId, elementType, amount). Any pair can be
        /// swapped without a compile error.
        /// </summary>
        IEnumerator UseSmeltingItem( Int32 itemId, Int32 elementType, Int32 amount, Action<UseSmeltingItemResponse> success );
		IEnumerator UseSmeltingItem( Int32 itemId, Int32 elementType, Int32 amount, Action<UseSmeltingItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// DoFavorite takes an Int32 cardId rather than a user card id.
        /// </summary>
        IEnumerator DoFavorite( Int32 cardId, Action<DoFavoriteResponse> success );
		IEnumerator DoFavorite( Int32 cardId, Action<DoFavoriteResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetSupportDeck( Action<GetSupportDeckResponse> success );
		IEnumerator GetSupportDeck( Action<GetSupportDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// UpdateSupportDeck and GvgUpdateSupportDeck share the shape deckId, pos, then a String
        /// sequence of user card ids. deckId and pos are adjacent Int32 values.
        /// </summary>
        IEnumerator UpdateSupportDeck( Int32 deckId, Int32 pos, IEnumerable<String> userCardIds, Action<UpdateSupportDeckResponse> success );
		IEnumerator UpdateSupportDeck( Int32 deckId, Int32 pos, IEnumerable<String> userCardIds, Action<UpdateSupportDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GetAutoSupportDeck takes deckId, pos, an Int64 userCardId and two Int32 targets.
        /// GetAutoSupportDeckFromIds below replaces deckId and pos with an explicit deckCardIds
        /// sequence placed last.
        /// </summary>
        IEnumerator GetAutoSupportDeck( Int32 deckId, Int32 pos, Int64 userCardId, Int32 targetParam, Int32 targetElement, Action<GetAutoSupportDeckResponse> success );
		IEnumerator GetAutoSupportDeck( Int32 deckId, Int32 pos, Int64 userCardId, Int32 targetParam, Int32 targetElement, Action<GetAutoSupportDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetAutoSupportDeckFromIds( Int64 userCardId, Int32 targetParam, Int32 targetElement, IEnumerable<String> deckCardIds, Action<GetAutoSupportDeckFromIdsResponse> success );
		IEnumerator GetAutoSupportDeckFromIds( Int64 userCardId, Int32 targetParam, Int32 targetElement, IEnumerable<String> deckCardIds, Action<GetAutoSupportDeckFromIdsResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// visitedKey is a free String. The same key must be used each time the same place is
        /// recorded.
        /// </summary>
        IEnumerator SetUserVisited( String visitedKey, Action<SetUserVisitedResponse> success );
		IEnumerator SetUserVisited( String visitedKey, Action<SetUserVisitedResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// GvgUpdateDeck mirrors UpdateDeck exactly: Int64 userCardId, then deckId and pos as
        /// Int32.
        /// </summary>
        IEnumerator GvgUpdateDeck( Int64 userCardId, Int32 deckId, Int32 pos, Action<GvgUpdateDeckResponse> success );
		IEnumerator GvgUpdateDeck( Int64 userCardId, Int32 deckId, Int32 pos, Action<GvgUpdateDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GvgGetSupportDeck( Action<GvgGetSupportDeckResponse> success );
		IEnumerator GvgGetSupportDeck( Action<GvgGetSupportDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GvgUpdateSupportDeck( Int32 deckId, Int32 pos, IEnumerable<String> userCardIds, Action<GvgUpdateSupportDeckResponse> success );
		IEnumerator GvgUpdateSupportDeck( Int32 deckId, Int32 pos, IEnumerable<String> userCardIds, Action<GvgUpdateSupportDeckResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator GetTrophyStamp( Action<GetTrophyStampResponse> success );
		IEnumerator GetTrophyStamp( Action<GetTrophyStampResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// The Difficult calls take either nothing or a single id. DifficultCreateRoom takes an
        /// Int32 questId, DifficultRoomJoin a String roomId, and DifficultRoomExit and
        /// DifficultRoomList take no input.
        /// </summary>
        IEnumerator DifficultGetTop( Action<DifficultGetTopResponse> success );
		IEnumerator DifficultGetTop( Action<DifficultGetTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DifficultCreateRoom( Int32 questId, Action<DifficultCreateRoomResponse> success );
		IEnumerator DifficultCreateRoom( Int32 questId, Action<DifficultCreateRoomResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DifficultGetRoomTop( Action<DifficultGetRoomTopResponse> success );
		IEnumerator DifficultGetRoomTop( Action<DifficultGetRoomTopResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DifficultRoomJoin( String roomId, Action<DifficultRoomJoinResponse> success );
		IEnumerator DifficultRoomJoin( String roomId, Action<DifficultRoomJoinResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DifficultRoomExit( Action<DifficultRoomExitResponse> success );
		IEnumerator DifficultRoomExit( Action<DifficultRoomExitResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DifficultRoomList( Action<DifficultRoomListResponse> success );
		IEnumerator DifficultRoomList( Action<DifficultRoomListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DifficultGetQuestSupporterList( Action<DifficultGetQuestSupporterListResponse> success );
		IEnumerator DifficultGetQuestSupporterList( Action<DifficultGetQuestSupporterListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        /// <summary>
        /// DifficultStartQuest takes questId, deck and supportId like StartQuest but has no isSkip.
        /// DifficultClearQuest below takes only clearTime, without the shared kill counters.
        /// </summary>
        IEnumerator DifficultStartQuest( Int32 questId, Int32 deck, String supportId, Action<DifficultStartQuestResponse> success );
		IEnumerator DifficultStartQuest( Int32 questId, Int32 deck, String supportId, Action<DifficultStartQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator DifficultClearQuest( Int32 clearTime, Action<DifficultClearQuestResponse> success );
		IEnumerator DifficultClearQuest( Int32 clearTime, Action<DifficultClearQuestResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );

        /// <summary>
        /// GetDifficultEventShopList takes an Int32 eventDifficultId, unlike the other shop lists,
        /// which take nothing. Its buy call keeps the usual shopId, amount pair.
        /// </summary>
        IEnumerator GetDifficultEventShopList( Int32 eventDifficultId, Action<GetDifficultEventShopListResponse> success );
        IEnumerator GetDifficultEventShopList( Int32 eventDifficultId, Action<GetDifficultEventShopListResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
        IEnumerator BuyDifficultEventShopItem( Int32 shopId, Int32 amount, Action<BuyDifficultEventShopItemResponse> success );
        IEnumerator BuyDifficultEventShopItem( Int32 shopId, Int32 amount, Action<BuyDifficultEventShopItemResponse> success, RpcoderErrorHandler error, Action throwIfCancelRequested = null, Action<float> reportProgress = null );
	}
}
