/*
 * Converts parsed LitJson JsonData trees into typed response objects for quest, card, user, gacha,
 * friend, message and present calls, and turns those objects back into text. Each Create overload
 * first returns null for a null or non-object node. Otherwise it fills the response through an
 * object initializer: scalar fields come from GetValueOrDefault with an explicit cast, and list
 * fields are re-serialized with ToJson and mapped back by JsonMapper.ToObject only when their key
 * is present. C# cannot pick an overload by return type alone, so the static type of the unused
 * second argument selects which Create runs. Each ToJson overload hands off to the object's own
 * ToString and writes the literal null for a null reference.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// Json拡張クラス
    /// </summary>
    public static partial class JsonExtensions
    {
		/// <summary>
        /// ClearQuestResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static ClearQuestResponse Create( this JsonData jsonData , ClearQuestResponse dummy )
		{
			// The guard treats a missing node and a node of any other JSON kind alike. For input
			// [1,2] or a bare string, the method returns null rather than a half-filled response,
			// so callers must null-check the result before reading Rescode or any list.
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Every list field here follows one rule: when its key is absent the property stays
			// null, which is distinct from an empty list. For "lv_up_deck_list":[] the result is
			// an empty List<long>, while a reply without that key leaves LvUpDeckList null. Each
			// present subtree is written back to text and parsed again by JsonMapper.ToObject, so
			// LitJson's reflection mapper fills the container objects. No exception from that
			// mapping or from the scalar casts is caught here; it propagates to the caller.
			return new ClearQuestResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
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
				IsEncountRaid = (int)jsonData.GetValueOrDefault("is_encount_raid"),
			};
		}
		
		/// <summary>
        /// SendQuestRecordResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SendQuestRecordResponse item )
        {
            // The text comes from the type's own ToString override, not from JsonMapper, so its
            // format depends on that override. A null reference gives the string null, matching
            // the JSON null literal, instead of throwing.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SendQuestRecordResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SendQuestRecordResponse Create( this JsonData jsonData , SendQuestRecordResponse dummy )
		{
			// The dummy argument is never read. A call such as
			// jsonData.Create((SendQuestRecordResponse)null) still binds to this overload because
			// only the argument's static type matters.
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Only the result code is read, so for {"rescode":0} the response carries Rescode 0
			// and nothing else. The (int) cast is explicit, and a value that cannot convert to int
			// fails here rather than later.
			return new SendQuestRecordResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// ProcessQuestResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this ProcessQuestResponse item )
        {
            // Same null handling as the other ToJson overloads: a null ProcessQuestResponse
            // becomes the text null, and a non-null one becomes whatever its ToString returns.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// ProcessQuestResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static ProcessQuestResponse Create( this JsonData jsonData , ProcessQuestResponse dummy )
		{
			// A JSON array or scalar passed here yields null, the same as a null node, so a null
			// result does not by itself tell the caller which case occurred.
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads only rescode; any other keys in the object are ignored by this overload.
			return new ProcessQuestResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// ProcessQuest2ResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this ProcessQuest2Response item )
        {
            // Passing a null ProcessQuest2Response is allowed and returns the string null; no
            // member of the object is touched on that path.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// ProcessQuest2Responseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static ProcessQuest2Response Create( this JsonData jsonData , ProcessQuest2Response dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Filled from the same single key as ProcessQuestResponse, so the two response types
			// carry identical data from identical input.
			return new ProcessQuest2Response()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// ContinueQuestResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this ContinueQuestResponse item )
        {
            // The result is plain text built by ToString, and it is not parsed back by the Create
            // overloads in this class.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// ContinueQuestResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static ContinueQuestResponse Create( this JsonData jsonData , ContinueQuestResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Adds juel beside rescode, both cast to int; {"rescode":0,"juel":120} gives Rescode 0
			// and Juel 120.
			return new ContinueQuestResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Juel = (int)jsonData.GetValueOrDefault("juel"),
			};
		}
		
		/// <summary>
        /// GameOverResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GameOverResponse item )
        {
            // Returns the literal null for a null GameOverResponse; otherwise the output depends
            // entirely on that type's ToString.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GameOverResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GameOverResponse Create( this JsonData jsonData , GameOverResponse dummy )
		{
			// This guard is the only check that reads the input for this type. A null or
			// non-object node returns null; any object passes.
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// The initializer is empty, so unlike the other overloads no key is read. Any JSON
			// object, even {} or one carrying rescode, yields a fresh GameOverResponse holding
			// only what its constructor sets.
			return new GameOverResponse()
			{
			};
		}
		
		/// <summary>
        /// RestHpResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this RestHpResponse item )
        {
            // A null RestHpResponse produces the text null rather than an exception.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// RestHpResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static RestHpResponse Create( this JsonData jsonData , RestHpResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads rescode alone; for {"rescode":2} the response holds Rescode 2.
			return new RestHpResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// GetUserCardListResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetUserCardListResponse item )
        {
            // Serialization of GetUserCardListResponse goes through ToString, so the list fields
            // appear only as far as that override writes them.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetUserCardListResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetUserCardListResponse Create( this JsonData jsonData , GetUserCardListResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// No rescode is read for this response. user_card_list and user_deck_list map to the
			// same container types that ClearQuestResponse, PayoutCardResponse and
			// CompositionCardResponse use, while user_card_limit is a plain int read separately
			// from the lists.
			return new GetUserCardListResponse()
			{
				UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null,
				UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null,
				UserCardLimit = (int)jsonData.GetValueOrDefault("user_card_limit"),
			};
		}
		
		/// <summary>
        /// GetZukanCardListResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetZukanCardListResponse item )
        {
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetZukanCardListResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetZukanCardListResponse Create( this JsonData jsonData , GetZukanCardListResponse dummy )
		{
			// Returns null for a null or non-object node before any key lookup, so ContainsKey is
			// never called on a non-object.
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// all_card_num is read on its own and is not derived from the list's length. A reply
			// with two entries in zukan_card_list and all_card_num 300 keeps both values as sent,
			// 2 entries and 300.
			return new GetZukanCardListResponse()
			{
				ZukanCardList = jsonData.ContainsKey("zukan_card_list") ? JsonMapper.ToObject<List<ZukanDetailCardContainer>>(jsonData["zukan_card_list"].ToJson()) : null,
				AllCardNum = (int)jsonData.GetValueOrDefault("all_card_num"),
			};
		}
		
		/// <summary>
        /// SetUserNameResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SetUserNameResponse item )
        {
            // A null SetUserNameResponse gives the string null; a non-null one gives its ToString
            // text.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SetUserNameResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SetUserNameResponse Create( this JsonData jsonData , SetUserNameResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// UserName is cast to string. For {"rescode":0,"user_name":"A"} the result holds
			// Rescode 0 and UserName "A".
			return new SetUserNameResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserName = (string)jsonData.GetValueOrDefault("user_name"),
			};
		}
		
		/// <summary>
        /// SetUserProfileResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SetUserProfileResponse item )
        {
            // Same pattern as the other ToJson overloads, applied to SetUserProfileResponse.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SetUserProfileResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SetUserProfileResponse Create( this JsonData jsonData , SetUserProfileResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Mirrors SetUserNameResponse but reads user_profile into UserProfile, also cast to
			// string.
			return new SetUserProfileResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				UserProfile = (string)jsonData.GetValueOrDefault("user_profile"),
			};
		}
		
		/// <summary>
        /// SetLeaderUserCardIdResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SetLeaderUserCardIdResponse item )
        {
            // Returns null as text for a null item; otherwise defers to ToString.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SetLeaderUserCardIdResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SetLeaderUserCardIdResponse Create( this JsonData jsonData , SetLeaderUserCardIdResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// leader_card_id is cast to int. For {"rescode":0,"leader_card_id":15} the response
			// holds Rescode 0 and LeaderCardId 15.
			return new SetLeaderUserCardIdResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				LeaderCardId = (int)jsonData.GetValueOrDefault("leader_card_id"),
			};
		}
		
		/// <summary>
        /// SetLeaderUserCardIdExResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SetLeaderUserCardIdExResponse item )
        {
            // Text output for SetLeaderUserCardIdExResponse is whatever its ToString yields, or
            // null for a null reference.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SetLeaderUserCardIdExResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SetLeaderUserCardIdExResponse Create( this JsonData jsonData , SetLeaderUserCardIdExResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads exactly the same two keys, with the same casts, as the
			// SetLeaderUserCardIdResponse overload above, so both types come out with the same
			// values from the same input.
			return new SetLeaderUserCardIdExResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				LeaderCardId = (int)jsonData.GetValueOrDefault("leader_card_id"),
			};
		}
		
		/// <summary>
        /// SetIconCardIdResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SetIconCardIdResponse item )
        {
            // A null SetIconCardIdResponse becomes the text null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SetIconCardIdResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SetIconCardIdResponse Create( this JsonData jsonData , SetIconCardIdResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// icon_card_id is read as an int next to rescode. No other keys are consulted.
			return new SetIconCardIdResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				IconCardId = (int)jsonData.GetValueOrDefault("icon_card_id"),
			};
		}
		
		/// <summary>
        /// SetSupportUserCardIdResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SetSupportUserCardIdResponse item )
        {
            // Defers to ToString for a non-null SetSupportUserCardIdResponse.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SetSupportUserCardIdResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SetSupportUserCardIdResponse Create( this JsonData jsonData , SetSupportUserCardIdResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads support_card_id into SupportCardId, cast to int.
			return new SetSupportUserCardIdResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				SupportCardId = (int)jsonData.GetValueOrDefault("support_card_id"),
			};
		}
		
		/// <summary>
        /// SetGvgSupportUserCardIdResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SetGvgSupportUserCardIdResponse item )
        {
            // Null input gives the string null instead of calling ToString on a null reference.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SetGvgSupportUserCardIdResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SetGvgSupportUserCardIdResponse Create( this JsonData jsonData , SetGvgSupportUserCardIdResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Uses the same support_card_id key and int cast as SetSupportUserCardIdResponse, so
			// the two types differ only in which overload the dummy selects.
			return new SetGvgSupportUserCardIdResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				SupportCardId = (int)jsonData.GetValueOrDefault("support_card_id"),
			};
		}
		
		/// <summary>
        /// GetGachaListExResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetGachaListExResponse item )
        {
            // Even this large response is written only through its ToString override; JsonMapper
            // is not used for output here.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetGachaListExResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetGachaListExResponse Create( this JsonData jsonData , GetGachaListExResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Mixes three list fields with ten scalars. gp_limit_date is the one value here cast
			// to long rather than int. juel_count_befor and juel_count_after are copied separately
			// and no difference is computed, so a before of 100 and an after of 90 arrive as 100
			// and 90, and any change has to be worked out by the caller.
			return new GetGachaListExResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				GachaList = jsonData.ContainsKey("gacha_list") ? JsonMapper.ToObject<List<GachaListContainer>>(jsonData["gacha_list"].ToJson()) : null,
				GachaParts = jsonData.ContainsKey("gacha_parts") ? JsonMapper.ToObject<List<GachaPartsContainer>>(jsonData["gacha_parts"].ToJson()) : null,
				FriendPoint = (int)jsonData.GetValueOrDefault("friend_point"),
				UrlList = jsonData.ContainsKey("url_list") ? JsonMapper.ToObject<List<UrlContainer>>(jsonData["url_list"].ToJson()) : null,
				ShopSaleMode = (int)jsonData.GetValueOrDefault("shop_sale_mode"),
				JuelFragmentsCount = (int)jsonData.GetValueOrDefault("juel_fragments_count"),
				JuelConvertCount = (int)jsonData.GetValueOrDefault("juel_convert_count"),
				JuelCountBefor = (int)jsonData.GetValueOrDefault("juel_count_befor"),
				JuelCountAfter = (int)jsonData.GetValueOrDefault("juel_count_after"),
				GachaPoint = (int)jsonData.GetValueOrDefault("gacha_point"),
				ResetPoint = (int)jsonData.GetValueOrDefault("reset_point"),
				GpLimitDate = (long)jsonData.GetValueOrDefault("gp_limit_date"),
			};
		}
		
		/// <summary>
        /// GetGachaLineupResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetGachaLineupResponse item )
        {
            // Returns the text null when the lineup response is null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetGachaLineupResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetGachaLineupResponse Create( this JsonData jsonData , GetGachaLineupResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Here gacha_list maps to GachaDetailCardContainer elements, whereas the same key in
			// GetGachaListExResponse maps to GachaListContainer. The element type is fixed by the
			// overload, not by the key name.
			return new GetGachaLineupResponse()
			{
				GachaList = jsonData.ContainsKey("gacha_list") ? JsonMapper.ToObject<List<GachaDetailCardContainer>>(jsonData["gacha_list"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// GetGachaRecommendListResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetGachaRecommendListResponse item )
        {
            // A null GetGachaRecommendListResponse becomes the string null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetGachaRecommendListResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetGachaRecommendListResponse Create( this JsonData jsonData , GetGachaRecommendListResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Elements are kept as plain strings, so "gacha_recommend_url_list":["a","b"] becomes
			// a two-item List<string>, and an absent key leaves the property null.
			return new GetGachaRecommendListResponse()
			{
				GachaRecommendUrlList = jsonData.ContainsKey("gacha_recommend_url_list") ? JsonMapper.ToObject<List<string>>(jsonData["gacha_recommend_url_list"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// RunGachaResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this RunGachaResponse item )
        {
            // Output for RunGachaResponse depends on its ToString; null gives null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// RunGachaResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static RunGachaResponse Create( this JsonData jsonData , RunGachaResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// scratch_pannel_list, scratched_pannel and scratch_comp_item are three separate keys
			// that all map to List<ScratchPannelContainer>. Each is null on its own when its key
			// is absent, so one can be null while another holds entries. scratch_comp_message is a
			// string, and next_scratch_num and add_gacha_point are ints read alongside them.
			return new RunGachaResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				GachaCardList = jsonData.ContainsKey("gacha_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["gacha_card_list"].ToJson()) : null,
				UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
				FriendPoint = (int)jsonData.GetValueOrDefault("friend_point"),
				GachaLimit = (int)jsonData.GetValueOrDefault("gacha_limit"),
				ScratchPannelList = jsonData.ContainsKey("scratch_pannel_list") ? JsonMapper.ToObject<List<ScratchPannelContainer>>(jsonData["scratch_pannel_list"].ToJson()) : null,
				ScratchedPannel = jsonData.ContainsKey("scratched_pannel") ? JsonMapper.ToObject<List<ScratchPannelContainer>>(jsonData["scratched_pannel"].ToJson()) : null,
				ScratchCompItem = jsonData.ContainsKey("scratch_comp_item") ? JsonMapper.ToObject<List<ScratchPannelContainer>>(jsonData["scratch_comp_item"].ToJson()) : null,
				ScratchCompMessage = (string)jsonData.GetValueOrDefault("scratch_comp_message"),
				NextScratchNum = (int)jsonData.GetValueOrDefault("next_scratch_num"),
				PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null,
				AddGachaPoint = (int)jsonData.GetValueOrDefault("add_gacha_point"),
			};
		}
		
		/// <summary>
        /// RunGachaExResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this RunGachaExResponse item )
        {
            // Same null-to-text rule as the other overloads, applied to RunGachaExResponse.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// RunGachaExResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static RunGachaExResponse Create( this JsonData jsonData , RunGachaExResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Shares rescode, gacha_card_list, user_base, friend_point, gacha_limit, present_list
			// and add_gacha_point with RunGachaResponse but reads scratch_info and stepup_info in
			// place of the scratch panel keys. The fully qualified
			// LitJson.CalreTo.ScratchGachaContainer pins the element type to that namespace's
			// declaration.
			return new RunGachaExResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				GachaCardList = jsonData.ContainsKey("gacha_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["gacha_card_list"].ToJson()) : null,
				UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
				FriendPoint = (int)jsonData.GetValueOrDefault("friend_point"),
				GachaLimit = (int)jsonData.GetValueOrDefault("gacha_limit"),
				PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null,
				ScratchInfo = jsonData.ContainsKey("scratch_info") ? JsonMapper.ToObject<List<LitJson.CalreTo.ScratchGachaContainer>>(jsonData["scratch_info"].ToJson()) : null,
				StepupInfo = jsonData.ContainsKey("stepup_info") ? JsonMapper.ToObject<List<StepUpGachaContainer>>(jsonData["stepup_info"].ToJson()) : null,
				AddGachaPoint = (int)jsonData.GetValueOrDefault("add_gacha_point"),
			};
		}
		
		/// <summary>
        /// RunItemGachaResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this RunItemGachaResponse item )
        {
            // A null RunItemGachaResponse gives the text null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// RunItemGachaResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static RunItemGachaResponse Create( this JsonData jsonData , RunItemGachaResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Shares gacha_card_list, user_base and friend_point with the other gacha results and
			// adds user_item_list. gacha_limit and present_list are not read for this type, so
			// they are not set here even if present in the JSON.
			return new RunItemGachaResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				GachaCardList = jsonData.ContainsKey("gacha_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["gacha_card_list"].ToJson()) : null,
				UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
				FriendPoint = (int)jsonData.GetValueOrDefault("friend_point"),
				UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>(jsonData["user_item_list"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// GetFriendListResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetFriendListResponse item )
        {
            // Defers to ToString; null yields null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetFriendListResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetFriendListResponse Create( this JsonData jsonData , GetFriendListResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// num_friend_max is taken as sent and not compared with the list's size. A user_list
			// of 3 entries with a num_friend_max of 50 yields both values unchanged.
			return new GetFriendListResponse()
			{
				UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null,
				NumFriendMax = (int)jsonData.GetValueOrDefault("num_friend_max"),
			};
		}
		
		/// <summary>
        /// FriendDeleteResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this FriendDeleteResponse item )
        {
            // A null FriendDeleteResponse becomes the text null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// FriendDeleteResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static FriendDeleteResponse Create( this JsonData jsonData , FriendDeleteResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Only rescode is read from the object.
			return new FriendDeleteResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// FriendSearchResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this FriendSearchResponse item )
        {
            // Same null handling as the other ToJson overloads.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// FriendSearchResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static FriendSearchResponse Create( this JsonData jsonData , FriendSearchResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// The value under profile is mapped as a list, so the response holds a
			// List<UserProfileContainer> even when a single user matches, and null when the key is
			// absent.
			return new FriendSearchResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Profile = jsonData.ContainsKey("profile") ? JsonMapper.ToObject<List<UserProfileContainer>>(jsonData["profile"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// FriendRequestResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this FriendRequestResponse item )
        {
            // Returns the text null for a null FriendRequestResponse.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// FriendRequestResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static FriendRequestResponse Create( this JsonData jsonData , FriendRequestResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads rescode alone, like the other friend actions that return no data.
			return new FriendRequestResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// GetFriendRequestResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetFriendRequestResponse item )
        {
            // A null GetFriendRequestResponse gives the string null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetFriendRequestResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetFriendRequestResponse Create( this JsonData jsonData , GetFriendRequestResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// No rescode is read for this response; only user_list, mapped to UserListContainer
			// elements, is filled.
			return new GetFriendRequestResponse()
			{
				UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// GetFriendTargetRequestResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetFriendTargetRequestResponse item )
        {
            // Defers to ToString for a non-null item.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetFriendTargetRequestResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetFriendTargetRequestResponse Create( this JsonData jsonData , GetFriendTargetRequestResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads the same user_list key into the same element type as GetFriendRequestResponse,
			// so both carry identical data from identical input.
			return new GetFriendTargetRequestResponse()
			{
				UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>(jsonData["user_list"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// AnswerFriendRequestResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this AnswerFriendRequestResponse item )
        {
            // Null input produces the text null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// AnswerFriendRequestResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static AnswerFriendRequestResponse Create( this JsonData jsonData , AnswerFriendRequestResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Only the result code is kept from the answer to a friend request.
			return new AnswerFriendRequestResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// CancelFriendTargetRequestResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this CancelFriendTargetRequestResponse item )
        {
            // A null CancelFriendTargetRequestResponse becomes null as text.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// CancelFriendTargetRequestResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static CancelFriendTargetRequestResponse Create( this JsonData jsonData , CancelFriendTargetRequestResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads rescode and nothing else.
			return new CancelFriendTargetRequestResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// SendMessageResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SendMessageResponse item )
        {
            // Same null-to-text rule, applied to SendMessageResponse.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SendMessageResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SendMessageResponse Create( this JsonData jsonData , SendMessageResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads only rescode from the object.
			return new SendMessageResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// SendMessageToGuildMemberResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this SendMessageToGuildMemberResponse item )
        {
            // A null SendMessageToGuildMemberResponse yields the string null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// SendMessageToGuildMemberResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static SendMessageToGuildMemberResponse Create( this JsonData jsonData , SendMessageToGuildMemberResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// lock_time and unlock_time are cast to long, while rescode is cast to int. The two
			// times are copied independently, with no check that one precedes the other.
			return new SendMessageToGuildMemberResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				LockTime = (long)jsonData.GetValueOrDefault("lock_time"),
				UnlockTime = (long)jsonData.GetValueOrDefault("unlock_time"),
			};
		}
		
		/// <summary>
        /// GetMessageResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetMessageResponse item )
        {
            // Defers to ToString for GetMessageResponse; null gives null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetMessageResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetMessageResponse Create( this JsonData jsonData , GetMessageResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// hasnext is kept as an int rather than a bool, so callers compare it numerically. For
			// {"messagelist":[],"hasnext":1} the result holds an empty list and Hasnext 1.
			return new GetMessageResponse()
			{
				Messagelist = jsonData.ContainsKey("messagelist") ? JsonMapper.ToObject<List<MessageContainer>>(jsonData["messagelist"].ToJson()) : null,
				Hasnext = (int)jsonData.GetValueOrDefault("hasnext"),
			};
		}
		
		/// <summary>
        /// DeleteMessageResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this DeleteMessageResponse item )
        {
            // Null input produces the text null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// DeleteMessageResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static DeleteMessageResponse Create( this JsonData jsonData , DeleteMessageResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Returns the message list together with rescode, using the same messagelist key and
			// MessageContainer element type as GetMessageResponse.
			return new DeleteMessageResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Messagelist = jsonData.ContainsKey("messagelist") ? JsonMapper.ToObject<List<MessageContainer>>(jsonData["messagelist"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// ReadMessageResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this ReadMessageResponse item )
        {
            // A null ReadMessageResponse becomes the string null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// ReadMessageResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static ReadMessageResponse Create( this JsonData jsonData , ReadMessageResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads rescode only.
			return new ReadMessageResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
			};
		}
		
		/// <summary>
        /// GetPresentListResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this GetPresentListResponse item )
        {
            // Same null handling as the other ToJson overloads.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// GetPresentListResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static GetPresentListResponse Create( this JsonData jsonData , GetPresentListResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// No rescode is read here; present_list alone is mapped, and it stays null when the
			// key is absent.
			return new GetPresentListResponse()
			{
				PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// ReceivePresentResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this ReceivePresentResponse item )
        {
            // A null ReceivePresentResponse yields null as text.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// ReceivePresentResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static ReceivePresentResponse Create( this JsonData jsonData , ReceivePresentResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// error_msg is read as a string beside rescode, and the three lists are each null when
			// absent. A reply of {"rescode":1,"error_msg":"x"} produces Rescode 1, ErrorMsg "x",
			// and null RecvList, PresentList and UserBase.
			return new ReceivePresentResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				ErrorMsg = (string)jsonData.GetValueOrDefault("error_msg"),
				RecvList = jsonData.ContainsKey("recv_list") ? JsonMapper.ToObject<List<ReceiveContentsResultContainer>>(jsonData["recv_list"].ToJson()) : null,
				PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null,
				UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// ReceivePresentAllResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this ReceivePresentAllResponse item )
        {
            // Defers to ToString for a non-null ReceivePresentAllResponse.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// ReceivePresentAllResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static ReceivePresentAllResponse Create( this JsonData jsonData , ReceivePresentAllResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads the same five keys, with the same types, as ReceivePresentResponse, so the
			// single and all-at-once results are filled the same way.
			return new ReceivePresentAllResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				ErrorMsg = (string)jsonData.GetValueOrDefault("error_msg"),
				RecvList = jsonData.ContainsKey("recv_list") ? JsonMapper.ToObject<List<ReceiveContentsResultContainer>>(jsonData["recv_list"].ToJson()) : null,
				PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null,
				UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// ReceivePresentMultiResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this ReceivePresentMultiResponse item )
        {
            // A null ReceivePresentMultiResponse becomes the text null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// ReceivePresentMultiResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static ReceivePresentMultiResponse Create( this JsonData jsonData , ReceivePresentMultiResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Again the same five keys as ReceivePresentResponse; only the overload chosen by the
			// dummy differs.
			return new ReceivePresentMultiResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				ErrorMsg = (string)jsonData.GetValueOrDefault("error_msg"),
				RecvList = jsonData.ContainsKey("recv_list") ? JsonMapper.ToObject<List<ReceiveContentsResultContainer>>(jsonData["recv_list"].ToJson()) : null,
				PresentList = jsonData.ContainsKey("present_list") ? JsonMapper.ToObject<List<PresentContainer>>(jsonData["present_list"].ToJson()) : null,
				UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// PayoutCardResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this PayoutCardResponse item )
        {
            // Same null-to-text rule, applied to PayoutCardResponse.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// PayoutCardResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static PayoutCardResponse Create( this JsonData jsonData , PayoutCardResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// money is cast to int next to rescode, and the card and deck lists use the same keys
			// and container types as GetUserCardListResponse.
			return new PayoutCardResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Money = (int)jsonData.GetValueOrDefault("money"),
				UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null,
				UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// UpdateCardLockResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this UpdateCardLockResponse item )
        {
            // A null UpdateCardLockResponse gives the string null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// UpdateCardLockResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static UpdateCardLockResponse Create( this JsonData jsonData , UpdateCardLockResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// is_lock is kept as an int rather than a bool; for {"rescode":0,"is_lock":1} the
			// result holds Rescode 0 and IsLock 1.
			return new UpdateCardLockResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				IsLock = (int)jsonData.GetValueOrDefault("is_lock"),
			};
		}
		
		/// <summary>
        /// CompositionCardResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this CompositionCardResponse item )
        {
            // Defers to ToString for CompositionCardResponse; null gives null.
            return item != null ? item.ToString() : "null";
        }
		
		/// <summary>
        /// CompositionCardResponseの生成関数
        /// </summary>
        /// <param name="jsonData">Json情報</param>
		/// <param name="dummy">ダミー</param>
		public static CompositionCardResponse Create( this JsonData jsonData , CompositionCardResponse dummy )
		{
			if(jsonData == null || jsonData.IsObject == false)
			{
				return null;
			}
			
			// Reads the same four keys, with the same casts and element types, as
			// PayoutCardResponse.
			return new CompositionCardResponse()
			{
				Rescode = (int)jsonData.GetValueOrDefault("rescode"),
				Money = (int)jsonData.GetValueOrDefault("money"),
				UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>(jsonData["user_card_list"].ToJson()) : null,
				UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>(jsonData["user_deck_list"].ToJson()) : null,
			};
		}
		
		/// <summary>
        /// CompositionCardExResponseのJSON変換関数
        /// </summary>
        /// <param name="item">変換対象</param>
        public static string ToJson( this CompositionCardExResponse item )
        {
            // A null CompositionCardExResponse becomes the text null; otherwise its ToString
            // output is returned unchanged.
            return item != null ? item.ToString() : "null";
        }
    }
}
