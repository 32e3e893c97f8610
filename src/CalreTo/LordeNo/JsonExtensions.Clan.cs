/*
 * Converts between LitJson JsonData trees and a family of server response objects, with extension
 * methods grouped by response type. Each Create first rejects input that is null or not a JSON
 * object. It then fills a new response: scalar fields are read by key through GetValueOrDefault
 * with an explicit cast, and list fields are built by writing the matching subtree back to JSON
 * text and mapping that text with JsonMapper into a typed List. Each ToJson turns a response back
 * into text through that object's own ToString, and writes the literal null for a null reference.
 * The dummy argument of every Create is never read; its static type only decides which overload
 * the compiler picks.
 */
using System;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using CalreTo;

namespace CalreTo.LordeNo
{
	public static partial class JsonExtensions
	{
		/// <summary>
		/// A null item yields the JSON literal null rather than a NullReferenceException. Any other
		/// item is formatted by its own ToString override, so the text produced depends entirely on
		/// that override. Every ToJson below follows this same rule.
		/// </summary>
		public static string ToJson(this RemoveBlacklistUserResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// Callers choose this overload by passing a typed dummy, for example
		/// jsonData.Create((RemoveBlacklistUserResponse)null). Keys absent from the object are not
		/// looked up here, and unknown keys are simply ignored.
		/// </summary>
		public static RemoveBlacklistUserResponse Create(this JsonData jsonData, RemoveBlacklistUserResponse dummy)
		{
			// A null tree or a non-object value such as an array, number or string gives null
			// instead of a half-filled response, so callers must check for null before use.
			if (jsonData == null || !jsonData.IsObject)
				return null;

			// The user_list subtree is re-serialized with JsonData.ToJson and parsed again into
			// List<UserListContainer>. A missing key leaves UserList null, which stays distinct
			// from an empty list when the server sends [].
			return new RemoveBlacklistUserResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetUserTrophyListResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This response reads no rescode. The two limit times are cast to Int64 and flg_get_all to
		/// Boolean, so each cast must keep matching the width and type of the response property it
		/// assigns.
		/// </summary>
		public static GetUserTrophyListResponse Create(this JsonData jsonData, GetUserTrophyListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetUserTrophyListResponse
			{
				TrophyList = jsonData.ContainsKey("trophy_list") ? JsonMapper.ToObject<List<UserTrophyContainer>>(jsonData["trophy_list"].ToJson()) : null,
				FlgGetAll = (Boolean)jsonData.GetValueOrDefault("flg_get_all"),
				LimitDailyTime = (Int64)jsonData.GetValueOrDefault("limit_daily_time"),
				LimitWeeklyTime = (Int64)jsonData.GetValueOrDefault("limit_weekly_time"),
			};
		}

		public static string ToJson(this GetUserTrophyRewardResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// The key strings, including error_massage and reward_massage, must match the server's
		/// keys character for character. If a key changes, its field silently stays at whatever
		/// GetValueOrDefault yields for a missing key.
		/// </summary>
		public static GetUserTrophyRewardResponse Create(this JsonData jsonData, GetUserTrophyRewardResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetUserTrophyRewardResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				ErrorMassage = (String)jsonData.GetValueOrDefault("error_massage"),
				RewardName = (String)jsonData.GetValueOrDefault("reward_name"),
				RewardMassage = (String)jsonData.GetValueOrDefault("reward_massage"),
				AfterHp = (Int32)jsonData.GetValueOrDefault("after_hp"),
				TrophyList = jsonData.ContainsKey("trophy_list") ? JsonMapper.ToObject<List<UserTrophyContainer>>(jsonData["trophy_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetUserChangeIdResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// change_id is read as a String, so any numeric form of the identifier is not converted
		/// here.
		/// </summary>
		public static GetUserChangeIdResponse Create(this JsonData jsonData, GetUserChangeIdResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetUserChangeIdResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				ChangeId = (String)jsonData.GetValueOrDefault("change_id"),
			};
		}

		public static string ToJson(this SetUserChangePassResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// change_limit is read as a String rather than a number, and callers receive it exactly as
		/// the server formatted it.
		/// </summary>
		public static SetUserChangePassResponse Create(this JsonData jsonData, SetUserChangePassResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new SetUserChangePassResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				ChangeLimit = (String)jsonData.GetValueOrDefault("change_limit"),
			};
		}

		public static string ToJson(this DoUserChangeResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// account_id is cast to Int64, the only wide scalar in this response besides the Int32
		/// rescode.
		/// </summary>
		public static DoUserChangeResponse Create(this JsonData jsonData, DoUserChangeResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new DoUserChangeResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				AccountId = (Int64)jsonData.GetValueOrDefault("account_id"),
			};
		}

		public static string ToJson(this GetUserTrophyRewardAllResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This reads the same six keys as GetUserTrophyRewardResponse into the same kinds of
		/// field. The initializer order changes only the order in which keys are looked up, not the
		/// resulting object.
		/// </summary>
		public static GetUserTrophyRewardAllResponse Create(this JsonData jsonData, GetUserTrophyRewardAllResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetUserTrophyRewardAllResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				RewardName = (String)jsonData.GetValueOrDefault("reward_name"),
				RewardMassage = (String)jsonData.GetValueOrDefault("reward_massage"),
				ErrorMassage = (String)jsonData.GetValueOrDefault("error_massage"),
				AfterHp = (Int32)jsonData.GetValueOrDefault("after_hp"),
				TrophyList = jsonData.ContainsKey("trophy_list") ? JsonMapper.ToObject<List<UserTrophyContainer>>(jsonData["trophy_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetDownloadUrlListResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// url_list is mapped into List&lt;UrlContainer&gt;. When the key is absent, UrlList stays
		/// null.
		/// </summary>
		public static GetDownloadUrlListResponse Create(this JsonData jsonData, GetDownloadUrlListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetDownloadUrlListResponse
			{
				UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetDownloadUrlListExResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This parses exactly like the plain download URL list response. Only the class that is
		/// constructed differs.
		/// </summary>
		public static GetDownloadUrlListExResponse Create(this JsonData jsonData, GetDownloadUrlListExResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetDownloadUrlListExResponse
			{
				UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetFirstDownloadUrlListResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This is a third response that parses url_list into the same element type. A change to
		/// UrlContainer mapping affects all three download URL responses at once.
		/// </summary>
		public static GetFirstDownloadUrlListResponse Create(this JsonData jsonData, GetFirstDownloadUrlListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetFirstDownloadUrlListResponse
			{
				UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this CreateClanResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// Only rescode is read. Any other key the server adds to this object is ignored.
		/// </summary>
		public static CreateClanResponse Create(this JsonData jsonData, CreateClanResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new CreateClanResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this GetClanResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This is the widest clan parse. It has three scalar keys and nine optional list keys, and
		/// each list costs one re-serialize-and-parse round trip. Even clan and layout_clan are
		/// mapped as Lists, so their JSON values are expected to be arrays. Each list key is
		/// checked on its own, so any subset may come back null.
		/// </summary>
		public static GetClanResponse Create(this JsonData jsonData, GetClanResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetClanResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				Clan = jsonData.ContainsKey("clan") ? JsonMapper.ToObject<List<ClanContainer>>(jsonData["clan"].ToJson()) : null,
				EquipList = jsonData.ContainsKey("equip_list") ? JsonMapper.ToObject<List<ClanEquipContainer>>(jsonData["equip_list"].ToJson()) : null,
				MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null,
				GjAmount = (Int32)jsonData.GetValueOrDefault("gj_amount"),
				GvgInfo = jsonData.ContainsKey("gvg_info") ? JsonMapper.ToObject<List<GvgInfoContainer>>(jsonData["gvg_info"].ToJson()) : null,
				GvgEventInfo = jsonData.ContainsKey("gvg_event_info") ? JsonMapper.ToObject<List<GvgEventInfoContainer>>(jsonData["gvg_event_info"].ToJson()) : null,
				GvgTournamentInfo = jsonData.ContainsKey("gvg_tournament_info") ? JsonMapper.ToObject<List<GvgTournamentInfoContainer>>(jsonData["gvg_tournament_info"].ToJson()) : null,
				GvgResult = jsonData.ContainsKey("gvg_result") ? JsonMapper.ToObject<List<GvgResultContainer>>(jsonData["gvg_result"].ToJson()) : null,
				LayoutClan = jsonData.ContainsKey("layout_clan") ? JsonMapper.ToObject<List<LayoutClanTopContainer>>(jsonData["layout_clan"].ToJson()) : null,
				NumNewClanEmblem = (Int32)jsonData.GetValueOrDefault("num_new_clan_emblem"),
				GvgStateInfo = jsonData.ContainsKey("gvg_state_info") ? JsonMapper.ToObject<List<GvgStateInfoContainer>>(jsonData["gvg_state_info"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetClanInfoResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// clan_info maps into List&lt;ClanListContainer&gt;, the same element type the recruit and
		/// scout clan lists use.
		/// </summary>
		public static GetClanInfoResponse Create(this JsonData jsonData, GetClanInfoResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetClanInfoResponse
			{
				ClanInfo = jsonData.ContainsKey("clan_info") ? JsonMapper.ToObject<List<ClanListContainer>>(jsonData["clan_info"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetClanBaseResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// clan_base is the only key read. Without it the response carries nothing but a null
		/// ClanBase.
		/// </summary>
		public static GetClanBaseResponse Create(this JsonData jsonData, GetClanBaseResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetClanBaseResponse
			{
				ClanBase = jsonData.ContainsKey("clan_base") ? JsonMapper.ToObject<List<ClanBaseContainer>>(jsonData["clan_base"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetClanEquipResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This has the same equip_list and gj_amount parsing as GetClanResponse and
		/// ContributionClanEquipResponse, but reads no rescode.
		/// </summary>
		public static GetClanEquipResponse Create(this JsonData jsonData, GetClanEquipResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetClanEquipResponse
			{
				EquipList = jsonData.ContainsKey("equip_list") ? JsonMapper.ToObject<List<ClanEquipContainer>>(jsonData["equip_list"].ToJson()) : null,
				GjAmount = (Int32)jsonData.GetValueOrDefault("gj_amount"),
			};
		}

		public static string ToJson(this ContributionClanEquipResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// Besides rescode, this returns the refreshed equip list and gj_amount, parsed exactly as
		/// in GetClanEquipResponse.
		/// </summary>
		public static ContributionClanEquipResponse Create(this JsonData jsonData, ContributionClanEquipResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new ContributionClanEquipResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				EquipList = jsonData.ContainsKey("equip_list") ? JsonMapper.ToObject<List<ClanEquipContainer>>(jsonData["equip_list"].ToJson()) : null,
				GjAmount = (Int32)jsonData.GetValueOrDefault("gj_amount"),
			};
		}

		public static string ToJson(this UpdateClanNameResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// Like the other clan update responses below, this carries only rescode. The object is
		/// non-null whenever the input was a JSON object, even if rescode is missing.
		/// </summary>
		public static UpdateClanNameResponse Create(this JsonData jsonData, UpdateClanNameResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanNameResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this UpdateClanProfileResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This carries only the rescode result.
		/// </summary>
		public static UpdateClanProfileResponse Create(this JsonData jsonData, UpdateClanProfileResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanProfileResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this UpdateClanMemoResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This carries only the rescode result.
		/// </summary>
		public static UpdateClanMemoResponse Create(this JsonData jsonData, UpdateClanMemoResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanMemoResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this UpdateClanPlanResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This carries only the rescode result.
		/// </summary>
		public static UpdateClanPlanResponse Create(this JsonData jsonData, UpdateClanPlanResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanPlanResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this UpdateClanAddLimitResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This carries only the rescode result.
		/// </summary>
		public static UpdateClanAddLimitResponse Create(this JsonData jsonData, UpdateClanAddLimitResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanAddLimitResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this UpdateClanBattleScheduleResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This carries only the rescode result.
		/// </summary>
		public static UpdateClanBattleScheduleResponse Create(this JsonData jsonData, UpdateClanBattleScheduleResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanBattleScheduleResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this GetClanMemberResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This has no rescode. lock_time and unlock_time are cast to Int64 alongside the member
		/// list.
		/// </summary>
		public static GetClanMemberResponse Create(this JsonData jsonData, GetClanMemberResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetClanMemberResponse
			{
				MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null,
				LockTime = (Int64)jsonData.GetValueOrDefault("lock_time"),
				UnlockTime = (Int64)jsonData.GetValueOrDefault("unlock_time"),
			};
		}

		public static string ToJson(this GetOtherClanMemberResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This parses only member_list, into the same ClanMemberContainer type used by the clan
		/// and member-update responses.
		/// </summary>
		public static GetOtherClanMemberResponse Create(this JsonData jsonData, GetOtherClanMemberResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetOtherClanMemberResponse
			{
				MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this UpdateClanMemberJobResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// Along with rescode, this returns the member list after the change, parsed as in
		/// GetClanMemberResponse.
		/// </summary>
		public static UpdateClanMemberJobResponse Create(this JsonData jsonData, UpdateClanMemberJobResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanMemberJobResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this UpdateClanMemberDefenderResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This has the same shape as UpdateClanMemberJobResponse: a rescode plus an optional
		/// member list.
		/// </summary>
		public static UpdateClanMemberDefenderResponse Create(this JsonData jsonData, UpdateClanMemberDefenderResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanMemberDefenderResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetRecruitClanListResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// clan_list maps into List&lt;ClanListContainer&gt;. When the key is absent, ClanList
		/// stays null.
		/// </summary>
		public static GetRecruitClanListResponse Create(this JsonData jsonData, GetRecruitClanListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetRecruitClanListResponse
			{
				ClanList = jsonData.ContainsKey("clan_list") ? JsonMapper.ToObject<List<ClanListContainer>>(jsonData["clan_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this AddRecruitUserResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		public static AddRecruitUserResponse Create(this JsonData jsonData, AddRecruitUserResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new AddRecruitUserResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this GetRecruitUserListResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// user_list uses ClanRecruitUserListContainer here, unlike the blacklist response, which
		/// maps the same key into UserListContainer.
		/// </summary>
		public static GetRecruitUserListResponse Create(this JsonData jsonData, GetRecruitUserListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetRecruitUserListResponse
			{
				UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<ClanRecruitUserListContainer>>(jsonData["user_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this AnswerRecruitResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This carries only the rescode result.
		/// </summary>
		public static AnswerRecruitResponse Create(this JsonData jsonData, AnswerRecruitResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new AnswerRecruitResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this AddScoutUserResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		public static AddScoutUserResponse Create(this JsonData jsonData, AddScoutUserResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new AddScoutUserResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this GetScoutUserListResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// user_list maps into ClanScoutUserListContainer, a different element type from the
		/// recruit user list under the same key.
		/// </summary>
		public static GetScoutUserListResponse Create(this JsonData jsonData, GetScoutUserListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetScoutUserListResponse
			{
				UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<ClanScoutUserListContainer>>(jsonData["user_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this DoScoutUserResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This carries only the rescode result.
		/// </summary>
		public static DoScoutUserResponse Create(this JsonData jsonData, DoScoutUserResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new DoScoutUserResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this GetScoutClanListResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This parses exactly like GetRecruitClanListResponse, and only the class produced
		/// differs.
		/// </summary>
		public static GetScoutClanListResponse Create(this JsonData jsonData, GetScoutClanListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetScoutClanListResponse
			{
				ClanList = jsonData.ContainsKey("clan_list") ? JsonMapper.ToObject<List<ClanListContainer>>(jsonData["clan_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this AnswerScoutResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This carries only the rescode result.
		/// </summary>
		public static AnswerScoutResponse Create(this JsonData jsonData, AnswerScoutResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new AnswerScoutResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
			};
		}

		public static string ToJson(this RemoveClanMemberResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// Along with rescode, this returns the member list after removal, mapped as
		/// ClanMemberContainer items.
		/// </summary>
		public static RemoveClanMemberResponse Create(this JsonData jsonData, RemoveClanMemberResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new RemoveClanMemberResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				MemberList = jsonData.ContainsKey("member_list") ? JsonMapper.ToObject<List<ClanMemberContainer>>(jsonData["member_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this UpdateClanCpResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// cp is cast to Int64 while rescode stays Int32.
		/// </summary>
		public static UpdateClanCpResponse Create(this JsonData jsonData, UpdateClanCpResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanCpResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				Cp = (Int64)jsonData.GetValueOrDefault("cp"),
			};
		}

		public static string ToJson(this UpdateClanWinloseResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// add_win and add_lose are two separate Int32 keys read beside rescode.
		/// </summary>
		public static UpdateClanWinloseResponse Create(this JsonData jsonData, UpdateClanWinloseResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanWinloseResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				AddWin = (Int32)jsonData.GetValueOrDefault("add_win"),
				AddLose = (Int32)jsonData.GetValueOrDefault("add_lose"),
			};
		}

		public static string ToJson(this UpdateClanPrevRankResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// prev_rank is read as an Int32 beside rescode.
		/// </summary>
		public static UpdateClanPrevRankResponse Create(this JsonData jsonData, UpdateClanPrevRankResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new UpdateClanPrevRankResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				PrevRank = (Int32)jsonData.GetValueOrDefault("prev_rank"),
			};
		}

		public static string ToJson(this GetGvgTopPreResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// is_refresh is read as Int32, unlike flg_get_all in the trophy list, which is cast to
		/// Boolean. The list under attaker_list maps into GvgMapAttackContainer, and the key is
		/// used as spelled.
		/// </summary>
		public static GetGvgTopPreResponse Create(this JsonData jsonData, GetGvgTopPreResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetGvgTopPreResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				IsRefresh = (Int32)jsonData.GetValueOrDefault("is_refresh"),
				AttakerList = jsonData.ContainsKey("attaker_list") ? JsonMapper.ToObject<List<GvgMapAttackContainer>>(jsonData["attaker_list"].ToJson()) : null,
			};
		}

		public static string ToJson(this GetGvgTopExResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This mixes scalars with lists of containers and lists of primitives. attack_ap_str
		/// becomes List&lt;String&gt; and attack_ap becomes List&lt;Int32&gt;, each through the
		/// same text round trip as the container lists. gvg_rest_time is the only Int64 here.
		/// </summary>
		public static GetGvgTopExResponse Create(this JsonData jsonData, GetGvgTopExResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new GetGvgTopExResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				Position = (Int32)jsonData.GetValueOrDefault("position"),
				GvgStatus = (Int32)jsonData.GetValueOrDefault("gvg_status"),
				GvgRestTime = (Int64)jsonData.GetValueOrDefault("gvg_rest_time"),
				Ap = (Int32)jsonData.GetValueOrDefault("ap"),
				MaxAp = (Int32)jsonData.GetValueOrDefault("max_ap"),
				GvgMapList = jsonData.ContainsKey("gvg_map_list") ? JsonMapper.ToObject<List<GvgMapContainer>>(jsonData["gvg_map_list"].ToJson()) : null,
				GvgScheduleList = jsonData.ContainsKey("gvg_schedule_list") ? JsonMapper.ToObject<List<GvgScheduleContainer>>(jsonData["gvg_schedule_list"].ToJson()) : null,
				BoostSp = (Int32)jsonData.GetValueOrDefault("boost_sp"),
				ComboCount = (Int32)jsonData.GetValueOrDefault("combo_count"),
				AttackApStr = jsonData.ContainsKey("attack_ap_str") ? JsonMapper.ToObject<List<String>>(jsonData["attack_ap_str"].ToJson()) : null,
				AttackAp = jsonData.ContainsKey("attack_ap") ? JsonMapper.ToObject<List<Int32>>(jsonData["attack_ap"].ToJson()) : null,
				Week = (Int32)jsonData.GetValueOrDefault("week"),
				GvgStateInfo = jsonData.ContainsKey("gvg_state_info") ? JsonMapper.ToObject<List<GvgStateInfoContainer>>(jsonData["gvg_state_info"].ToJson()) : null,
				GvgSkillInfo = jsonData.ContainsKey("gvg_skill_info") ? JsonMapper.ToObject<List<GvgSkillInfoContainer>>(jsonData["gvg_skill_info"].ToJson()) : null,
			};
		}

		public static string ToJson(this StartGvgQuestResponse item)
		{
			return item == null ? "null" : item.ToString();
		}

		/// <summary>
		/// This is the largest parse in the file. clan_equip_list and enemy_clan_equip_list share
		/// ClanEquipBattleContainer, and quest_deck_list is a List&lt;Int64&gt;. map_xml and
		/// formation_xml are kept as raw strings and are not parsed here. chat_id is the only Int64
		/// scalar.
		/// </summary>
		public static StartGvgQuestResponse Create(this JsonData jsonData, StartGvgQuestResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;

			return new StartGvgQuestResponse
			{
				Rescode = (Int32)jsonData.GetValueOrDefault("rescode"),
				GvgRescode = (Int32)jsonData.GetValueOrDefault("gvg_rescode"),
				Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<DbResQuest>>(jsonData["quest"].ToJson()) : null,
				MapXml = (String)jsonData.GetValueOrDefault("map_xml"),
				FormationXml = (String)jsonData.GetValueOrDefault("formation_xml"),
				QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null,
				ClanMemberCardList = jsonData.ContainsKey("clan_member_card_list") ? JsonMapper.ToObject<List<ClanMemberBattleCardContainer>>(jsonData["clan_member_card_list"].ToJson()) : null,
				QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<Int64>>(jsonData["quest_deck_list"].ToJson()) : null,
				ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null,
				EnemyClanEquipList = jsonData.ContainsKey("enemy_clan_equip_list") ? JsonMapper.ToObject<List<ClanEquipBattleContainer>>(jsonData["enemy_clan_equip_list"].ToJson()) : null,
				QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null,
				QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null,
				UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
				ChatId = (Int64)jsonData.GetValueOrDefault("chat_id"),
				BattleMessage = jsonData.ContainsKey("battle_message") ? JsonMapper.ToObject<List<BattleMessageContainer>>(jsonData["battle_message"].ToJson()) : null,
				GvgStateInfo = jsonData.ContainsKey("gvg_state_info") ? JsonMapper.ToObject<List<GvgStateInfoContainer>>(jsonData["gvg_state_info"].ToJson()) : null,
				GvgAdjustParam = jsonData.ContainsKey("gvg_adjust_param") ? JsonMapper.ToObject<List<GvgAdjustParamContainer>>(jsonData["gvg_adjust_param"].ToJson()) : null,
				CollaborationType = (Int32)jsonData.GetValueOrDefault("collaboration_type"),
			};
		}

		/// <summary>
		/// Like every ToJson here, a null item gives the literal null, and any other item delegates
		/// to its own ToString.
		/// </summary>
		public static string ToJson(this StartArenaQuestResponse item)
		{
			return item == null ? "null" : item.ToString();
		}
	}
}
