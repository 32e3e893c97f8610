/*
 * Turns parsed LitJson trees into typed server response objects for the support deck, guild deck,
 * trophy stamp and difficult-quest endpoints, and writes those responses back out as text. Every
 * Create overload follows the same pattern: reject anything that is not a JSON object, copy the
 * integer rescode, then rebuild each list field by serialising its subtree and mapping it with
 * JsonMapper. A list key that is absent leaves the field null rather than empty. The ToJson
 * overloads come in pairs with the Create overloads and defer to each response's own ToString.
 */
using System;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public static partial class JsonExtensions
	{
		/// <summary>
		/// The dummy argument is never read; only its static type selects this overload, so callers
		/// can pass a typed null.
		/// </summary>
		public static GetSupportDeckResponse Create(this JsonData jsonData, GetSupportDeckResponse dummy)
		{
			// A null tree, an array or a scalar all yield null instead of throwing, so callers
			// must null-check the result.
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new GetSupportDeckResponse();
			// Both the missing-key case and the value conversion are left to GetValueOrDefault and
			// the explicit int cast.
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// The subtree is re-serialised to a string and mapped again, because
			// JsonMapper.ToObject works from JSON text. For example, "user_deck_list": [] gives an
			// empty list, while no key at all gives null.
			output.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<SupportDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null response is written as the four-character JSON literal null, so the output stays
		/// valid JSON text.
		/// </summary>
		public static string ToJson(this UpdateSupportDeckResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// This parse is field for field the same as the GetSupportDeckResponse parse above,
		/// including the SupportDeckContainer element type.
		/// </summary>
		public static UpdateSupportDeckResponse Create(this JsonData jsonData, UpdateSupportDeckResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new UpdateSupportDeckResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// A missing user_deck_list key leaves UserDeckList null, so callers cannot count on an
			// empty list.
			output.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<SupportDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// This follows the same null-to-"null" rule as every other ToJson overload in this class.
		/// </summary>
		public static string ToJson(this GetAutoSupportDeckResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// The overload is picked through the unused GetAutoSupportDeckResponse dummy.
		/// </summary>
		public static GetAutoSupportDeckResponse Create(this JsonData jsonData, GetAutoSupportDeckResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new GetAutoSupportDeckResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// quest_deck_list is read as raw Int64 values rather than as container objects.
			output.QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<Int64>>(jsonData["quest_deck_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null response serialises to the text null.
		/// </summary>
		public static string ToJson(this GetAutoSupportDeckFromIdsResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// This matches the GetAutoSupportDeckResponse parse, again mapping quest_deck_list to
		/// Int64 values.
		/// </summary>
		public static GetAutoSupportDeckFromIdsResponse Create(this JsonData jsonData, GetAutoSupportDeckFromIdsResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new GetAutoSupportDeckFromIdsResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// A JSON number that does not fit Int64 makes the mapping fail; it is not clamped.
			output.QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<Int64>>(jsonData["quest_deck_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// The result is delegated to SetUserVisitedResponse.ToString.
		/// </summary>
		public static string ToJson(this SetUserVisitedResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// Returns null for a tree that is not an object, as the other overloads do.
		/// </summary>
		public static SetUserVisitedResponse Create(this JsonData jsonData, SetUserVisitedResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new SetUserVisitedResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// visited_list maps to plain strings, one for each array element.
			output.VisitedList = jsonData.ContainsKey("visited_list") ? JsonMapper.ToObject<List<string>>(jsonData["visited_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null guild deck response serialises to the text null.
		/// </summary>
		public static string ToJson(this GvgUpdateDeckResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// Unlike the support deck parses, this one maps user_deck_list to UserDeckContainer.
		/// </summary>
		public static GvgUpdateDeckResponse Create(this JsonData jsonData, GvgUpdateDeckResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new GvgUpdateDeckResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// The element type here is UserDeckContainer, so this line cannot be copied from the
			// support deck parses without changing it.
			output.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// The output is delegated to the response's ToString.
		/// </summary>
		public static string ToJson(this GvgGetSupportDeckResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// The guild variant uses the same keys and container type as GetSupportDeckResponse.
		/// </summary>
		public static GvgGetSupportDeckResponse Create(this JsonData jsonData, GvgGetSupportDeckResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new GvgGetSupportDeckResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			output.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<SupportDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null response becomes the text null.
		/// </summary>
		public static string ToJson(this GvgUpdateSupportDeckResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// Here user_deck_list is mapped to SupportDeckContainer elements, as in
		/// GvgGetSupportDeckResponse.
		/// </summary>
		public static GvgUpdateSupportDeckResponse Create(this JsonData jsonData, GvgUpdateSupportDeckResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new GvgUpdateSupportDeckResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			output.UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<SupportDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// The text comes from GetTrophyStampResponse.ToString.
		/// </summary>
		public static string ToJson(this GetTrophyStampResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// The dummy's static type selects the trophy stamp parse.
		/// </summary>
		public static GetTrophyStampResponse Create(this JsonData jsonData, GetTrophyStampResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new GetTrophyStampResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// trophy_stamp_info is a list even though its key name is singular.
			output.TrophyStampInfo = jsonData.ContainsKey("trophy_stamp_info") ? JsonMapper.ToObject<List<TrophyStampInfoContainer>>(jsonData["trophy_stamp_info"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null top response serialises to the text null.
		/// </summary>
		public static string ToJson(this DifficultGetTopResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// This parse fills two independent list fields, and either one may end up null on its own.
		/// </summary>
		public static DifficultGetTopResponse Create(this JsonData jsonData, DifficultGetTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new DifficultGetTopResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// When event_info is missing, EventInfo is null even if quest_list is present.
			output.EventInfo = jsonData.ContainsKey("event_info") ? JsonMapper.ToObject<List<DifficultEventInfoContainer>>(jsonData["event_info"].ToJson()) : null;
			// quest_list is handled the same way, independently of event_info.
			output.QuestList = jsonData.ContainsKey("quest_list") ? JsonMapper.ToObject<List<DifficultQuestContainer>>(jsonData["quest_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// The output comes from DifficultCreateRoomResponse.ToString.
		/// </summary>
		public static string ToJson(this DifficultCreateRoomResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// Creating a room returns the same room_top_info shape as the room-top and join responses.
		/// </summary>
		public static DifficultCreateRoomResponse Create(this JsonData jsonData, DifficultCreateRoomResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new DifficultCreateRoomResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// room_top_info is mapped to a list of DifficultRoomTopContainer, even though its key
			// name is singular.
			output.RoomTopInfo = jsonData.ContainsKey("room_top_info") ? JsonMapper.ToObject<List<DifficultRoomTopContainer>>(jsonData["room_top_info"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null response becomes the text null.
		/// </summary>
		public static string ToJson(this DifficultGetRoomTopResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// This parse is the same as the create-room parse apart from the response type.
		/// </summary>
		public static DifficultGetRoomTopResponse Create(this JsonData jsonData, DifficultGetRoomTopResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new DifficultGetRoomTopResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			output.RoomTopInfo = jsonData.ContainsKey("room_top_info") ? JsonMapper.ToObject<List<DifficultRoomTopContainer>>(jsonData["room_top_info"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// The text comes from DifficultRoomJoinResponse.ToString.
		/// </summary>
		public static string ToJson(this DifficultRoomJoinResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// Joining a room also returns room_top_info as DifficultRoomTopContainer elements.
		/// </summary>
		public static DifficultRoomJoinResponse Create(this JsonData jsonData, DifficultRoomJoinResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new DifficultRoomJoinResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			output.RoomTopInfo = jsonData.ContainsKey("room_top_info") ? JsonMapper.ToObject<List<DifficultRoomTopContainer>>(jsonData["room_top_info"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null response serialises to the text null.
		/// </summary>
		public static string ToJson(this DifficultRoomExitResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// The exit response carries no list field.
		/// </summary>
		public static DifficultRoomExitResponse Create(this JsonData jsonData, DifficultRoomExitResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new DifficultRoomExitResponse();
			// Only rescode is copied; any other keys in the tree are ignored.
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			return output;
		}

		/// <summary>
		/// The output is delegated to the response's ToString.
		/// </summary>
		public static string ToJson(this DifficultRoomListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// The room list reads room_info, not room_top_info.
		/// </summary>
		public static DifficultRoomListResponse Create(this JsonData jsonData, DifficultRoomListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new DifficultRoomListResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// Each element of room_info becomes a DifficultRoomInfoContainer.
			output.RoomInfo = jsonData.ContainsKey("room_info") ? JsonMapper.ToObject<List<DifficultRoomInfoContainer>>(jsonData["room_info"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null supporter list response becomes the text null.
		/// </summary>
		public static string ToJson(this DifficultGetQuestSupporterListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// This overload differs from the others: it reads no rescode.
		/// </summary>
		public static DifficultGetQuestSupporterListResponse Create(this JsonData jsonData, DifficultGetQuestSupporterListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new DifficultGetQuestSupporterListResponse();
			// support_user_list is the only key copied into the response.
			output.SupportUserList = jsonData.ContainsKey("support_user_list") ? JsonMapper.ToObject<List<SupportUserListContainer>>(jsonData["support_user_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// The text comes from DifficultStartQuestResponse.ToString.
		/// </summary>
		public static string ToJson(this DifficultStartQuestResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// The start response wraps its payload in a difficult_quest_start list.
		/// </summary>
		public static DifficultStartQuestResponse Create(this JsonData jsonData, DifficultStartQuestResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new DifficultStartQuestResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			// A missing difficult_quest_start key leaves the field null.
			output.DifficultQuestStart = jsonData.ContainsKey("difficult_quest_start") ? JsonMapper.ToObject<List<DifficultQuestStartContainer>>(jsonData["difficult_quest_start"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null clear response serialises to the text null.
		/// </summary>
		public static string ToJson(this DifficultClearQuestResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// The clear response carries difficult_quest_result as a list.
		/// </summary>
		public static DifficultClearQuestResponse Create(this JsonData jsonData, DifficultClearQuestResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new DifficultClearQuestResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			output.DifficultQuestResult = jsonData.ContainsKey("difficult_quest_result") ? JsonMapper.ToObject<List<DifficultQuestResultContainer>>(jsonData["difficult_quest_result"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// The output is delegated to the response's ToString.
		/// </summary>
		public static string ToJson(this GetDifficultEventShopListResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// The shop list response and the buy response below are parsed the same way.
		/// </summary>
		public static GetDifficultEventShopListResponse Create(this JsonData jsonData, GetDifficultEventShopListResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new GetDifficultEventShopListResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			output.EventInfo = jsonData.ContainsKey("event_info") ? JsonMapper.ToObject<List<DifficultEventInfoContainer>>(jsonData["event_info"].ToJson()) : null;
			// shop_item_list maps to DifficultEventShopContainer elements.
			output.ShopItemList = jsonData.ContainsKey("shop_item_list") ? JsonMapper.ToObject<List<DifficultEventShopContainer>>(jsonData["shop_item_list"].ToJson()) : null;
			return output;
		}

		/// <summary>
		/// A null buy response becomes the text null.
		/// </summary>
		public static string ToJson(this BuyDifficultEventShopItemResponse item)
		{
			return item != null ? item.ToString() : "null";
		}
	
		/// <summary>
		/// A purchase returns the refreshed event info and shop items in the same shape as the shop
		/// list response.
		/// </summary>
		public static BuyDifficultEventShopItemResponse Create(this JsonData jsonData, BuyDifficultEventShopItemResponse dummy)
		{
			if (jsonData == null || !jsonData.IsObject)
				return null;
			var output = new BuyDifficultEventShopItemResponse();
			output.Rescode = (int)jsonData.GetValueOrDefault("rescode");
			output.EventInfo = jsonData.ContainsKey("event_info") ? JsonMapper.ToObject<List<DifficultEventInfoContainer>>(jsonData["event_info"].ToJson()) : null;
			output.ShopItemList = jsonData.ContainsKey("shop_item_list") ? JsonMapper.ToObject<List<DifficultEventShopContainer>>(jsonData["shop_item_list"].ToJson()) : null;
			// The new object is returned even when both list keys are absent.
			return output;
		}
	}
}
