/*
 * Converts parsed LitJson trees into typed response objects for card composition, evolution and
 * upgrade, decks, chat rooms and stamps, items, the shop, badges, abilities, campaigns, and
 * favorite or blacklisted users. It also turns those response objects back into text. Each Create
 * overload first checks that the tree is a JSON object, then fills one response in a single object
 * initializer. Scalar keys are read through GetValueOrDefault and a cast. Array keys are written
 * back to JSON text and rebuilt by JsonMapper as typed lists. The methods are static, keep no
 * fields, and can be called in any order.
 */
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo {
    public static partial class JsonExtensions {
        /// <summary>
        /// Only the declared type of dummy matters here: it picks this overload among the many
        /// same-named Create methods, and the body does not read its value, so a caller can pass a
        /// typed null such as (CompositionCardExResponse)null to reach this mapping.
        /// </summary>
        public static CompositionCardExResponse Create(this JsonData jsonData, CompositionCardExResponse dummy) {
            // A null tree or a node that is not an object, such as a top-level array or a bare
            // number, gives back null instead of an empty response, so callers have to null-check
            // the result before reading Rescode or the lists.
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // For lists, an absent key leaves the property null while a present empty array yields
            // an empty list. With "user_card_list": [ {...}, {...} ], that subtree is serialized
            // back to text and JsonMapper parses it into a List holding two
            // UserDetailCardContainer entries.
            return new CompositionCardExResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                Money = (int)jsonData.GetValueOrDefault("money"),
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
                UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>( jsonData["user_deck_list"].ToJson() ) : null,
            };
        }

        /// <summary>
        /// The string "null" is the JSON null literal, so a null response still produces valid JSON
        /// text; for a non-null item the output is exactly whatever that response type's ToString
        /// returns.
        /// </summary>
        public static string ToJson(this GetEvolutionInfoResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// No rescode is read here and all three properties are lists, so an object holding none of
        /// the three keys produces a response with three null lists, not a null response.
        /// </summary>
        public static GetEvolutionInfoResponse Create(this JsonData jsonData, GetEvolutionInfoResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // evolution_after_card is mapped to a List of MasterCardContainer, so its JSON value
            // must be an array for JsonMapper to fill it, even though a single card is sent in
            // that slot.
            return new GetEvolutionInfoResponse() {
                EvolutionAfterCard = jsonData.ContainsKey("evolution_after_card") ? JsonMapper.ToObject<List<MasterCardContainer>>( jsonData["evolution_after_card"].ToJson() ) : null,
                EvolutionInfo = jsonData.ContainsKey("evolution_info") ? JsonMapper.ToObject<List<EvolutionContainer>>( jsonData["evolution_info"].ToJson() ) : null,
                UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>( jsonData["user_item_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this EvolutionCardResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// This is the widest mapping in the document: five scalars and seven lists, covering the
        /// updated cards, decks, badges and items plus the ability gained, all read from one
        /// response object.
        /// </summary>
        public static EvolutionCardResponse Create(this JsonData jsonData, EvolutionCardResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // The object initializer runs its assignments in source order, but each key is looked
            // up by name, so key order in the JSON does not matter; if any cast or list parse
            // throws, the exception leaves before the response is handed back, so no half-filled
            // object escapes.
            return new EvolutionCardResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                State = (int)jsonData.GetValueOrDefault("state"),
                Money = (int)jsonData.GetValueOrDefault("money"),
                ResultCardList = jsonData.ContainsKey("result_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["result_card_list"].ToJson() ) : null,
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
                UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>( jsonData["user_deck_list"].ToJson() ) : null,
                UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>( jsonData["user_badge_list"].ToJson() ) : null,
                UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>( jsonData["user_item_list"].ToJson() ) : null,
                NumPaybackTicket = (int)jsonData.GetValueOrDefault("num_payback_ticket"),
                Ticket = (int)jsonData.GetValueOrDefault("ticket"),
                GetAbility = jsonData.ContainsKey("get_ability") ? JsonMapper.ToObject<List<AbilityContainer>>( jsonData["get_ability"].ToJson() ) : null,
                IsLvupAbility = (int)jsonData.GetValueOrDefault("is_lvup_ability"),
            };
        }

        public static string ToJson(this UpdateDeckResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Only the status code and the rebuilt deck list are taken; a deck update response carries
        /// no card or item lists in this mapping.
        /// </summary>
        public static UpdateDeckResponse Create(this JsonData jsonData, UpdateDeckResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new UpdateDeckResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>( jsonData["user_deck_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this ExtendCardMaxResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Only rescode is mapped, so any other keys the object carries are ignored and are lost if
        /// the result is later turned back into text.
        /// </summary>
        public static ExtendCardMaxResponse Create(this JsonData jsonData, ExtendCardMaxResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new ExtendCardMaxResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
            };
        }

        public static string ToJson(this GetUpgradeInfoResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static GetUpgradeInfoResponse Create(this JsonData jsonData, GetUpgradeInfoResponse dummy) {
            // upgrade_after_card becomes UserDetailCardContainer entries, while the evolution path
            // maps evolution_after_card to MasterCardContainer, so code that reads the two
            // after-card lists cannot treat them as the same type.
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetUpgradeInfoResponse() {
                UpgradeAfterCard = jsonData.ContainsKey("upgrade_after_card") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["upgrade_after_card"].ToJson() ) : null,
                UpgradeInfo = jsonData.ContainsKey("upgrade_info") ? JsonMapper.ToObject<List<CardUpgradeContainer>>( jsonData["upgrade_info"].ToJson() ) : null,
                UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>( jsonData["user_item_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this UpgradeCardResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Uses the same card, deck and item lists as the evolution result, without badges, ability
        /// gains, money or ticket counts, so a screen shared by both flows must handle those being
        /// absent here.
        /// </summary>
        public static UpgradeCardResponse Create(this JsonData jsonData, UpgradeCardResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new UpgradeCardResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                ResultCardList = jsonData.ContainsKey("result_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["result_card_list"].ToJson() ) : null,
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
                UserDeckList = jsonData.ContainsKey("user_deck_list") ? JsonMapper.ToObject<List<UserDeckContainer>>( jsonData["user_deck_list"].ToJson() ) : null,
                UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>( jsonData["user_item_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetChatRoomResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// chat_list is built as ChatRoomContainer entries here, while the chat list and send-chat
        /// mappings turn the same key name into ChatContainer entries, so the element type follows
        /// the response type and not the key.
        /// </summary>
        public static GetChatRoomResponse Create(this JsonData jsonData, GetChatRoomResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetChatRoomResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                ChatList = jsonData.ContainsKey("chat_list") ? JsonMapper.ToObject<List<ChatRoomContainer>>( jsonData["chat_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetChatListResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// chat_count is read beside the list rather than derived from it, so it may differ from
        /// ChatList.Count, for example when the list holds one page of a longer history.
        /// </summary>
        public static GetChatListResponse Create(this JsonData jsonData, GetChatListResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetChatListResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                ChatList = jsonData.ContainsKey("chat_list") ? JsonMapper.ToObject<List<ChatContainer>>( jsonData["chat_list"].ToJson() ) : null,
                ChatCount = (int)jsonData.GetValueOrDefault("chat_count"),
                FlgNewStamp = (bool)jsonData.GetValueOrDefault("flg_new_stamp"),
            };
        }

        public static string ToJson(this SendChatResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// error_msg is cast to string alongside rescode, so a caller can show server text for a
        /// rejected message while still reading any chat_list that came back.
        /// </summary>
        public static SendChatResponse Create(this JsonData jsonData, SendChatResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new SendChatResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                ChatList = jsonData.ContainsKey("chat_list") ? JsonMapper.ToObject<List<ChatContainer>>( jsonData["chat_list"].ToJson() ) : null,
                ChatCount = (int)jsonData.GetValueOrDefault("chat_count"),
                ErrorMsg = (string)jsonData.GetValueOrDefault("error_msg"),
            };
        }

        public static string ToJson(this CreateChatRoomResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// room is read through the same list path as the others, so the value under "room" has to
        /// be a JSON array, and a single created room comes back as a one-element list.
        /// </summary>
        public static CreateChatRoomResponse Create(this JsonData jsonData, CreateChatRoomResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new CreateChatRoomResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                Room = jsonData.ContainsKey("room") ? JsonMapper.ToObject<List<ChatRoomContainer>>( jsonData["room"].ToJson() ) : null,
                ErrorMsg = (string)jsonData.GetValueOrDefault("error_msg"),
            };
        }

        public static string ToJson(this UpdateChatRoomResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// The keys are listed in a different order than in the create-room mapping, which has no
        /// effect because each key is fetched by name from the object.
        /// </summary>
        public static UpdateChatRoomResponse Create(this JsonData jsonData, UpdateChatRoomResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new UpdateChatRoomResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                ErrorMsg = (string)jsonData.GetValueOrDefault("error_msg"),
                Room = jsonData.ContainsKey("room") ? JsonMapper.ToObject<List<ChatRoomContainer>>( jsonData["room"].ToJson() ) : null,
            };
        }

        public static string ToJson(this DeleteChatRoomResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Only the status code comes back; deleting a room returns no remaining room list, so a
        /// caller has to refresh or drop its own copy.
        /// </summary>
        public static DeleteChatRoomResponse Create(this JsonData jsonData, DeleteChatRoomResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new DeleteChatRoomResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
            };
        }

        public static string ToJson(this GetChatBalloonResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// There is no rescode read here, so a GetChatBalloonResponse cannot carry a failure code
        /// from the server and only the balloon list, or null, reaches the caller.
        /// </summary>
        public static GetChatBalloonResponse Create(this JsonData jsonData, GetChatBalloonResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetChatBalloonResponse() {
                Balloon = jsonData.ContainsKey("balloon") ? JsonMapper.ToObject<List<ChatBalloonContainer>>( jsonData["balloon"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetStampListResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// stamp_list becomes UserStampContainer entries; an absent key gives null, and an empty
        /// array gives an empty list, which a caller may treat differently.
        /// </summary>
        public static GetStampListResponse Create(this JsonData jsonData, GetStampListResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetStampListResponse() {
                StampList = jsonData.ContainsKey("stamp_list") ? JsonMapper.ToObject<List<UserStampContainer>>( jsonData["stamp_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this UpdateNewStampResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Status code only, like the favorite-stamp registration below, so the caller decides
        /// success by comparing Rescode.
        /// </summary>
        public static UpdateNewStampResponse Create(this JsonData jsonData, UpdateNewStampResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new UpdateNewStampResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
            };
        }

        public static string ToJson(this RegistFavoriteStampResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static RegistFavoriteStampResponse Create(this JsonData jsonData, RegistFavoriteStampResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new RegistFavoriteStampResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
            };
        }

        public static string ToJson(this GetUserItemListResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Only the item list is mapped; with "user_item_list": [] the result holds an empty list,
        /// and with no such key it holds null.
        /// </summary>
        public static GetUserItemListResponse Create(this JsonData jsonData, GetUserItemListResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetUserItemListResponse() {
                UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>( jsonData["user_item_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this UseAwakeItemResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Returns both updated items and updated cards, because using an item changes both; the
        /// seed-item mapping below reads the same three keys the same way.
        /// </summary>
        public static UseAwakeItemResponse Create(this JsonData jsonData, UseAwakeItemResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new UseAwakeItemResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>( jsonData["user_item_list"].ToJson() ) : null,
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this UseSeedItemResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static UseSeedItemResponse Create(this JsonData jsonData, UseSeedItemResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new UseSeedItemResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>( jsonData["user_item_list"].ToJson() ) : null,
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetShopItemListResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Two parallel lists are rebuilt, item offers and medal offers, each with its own
        /// container type, plus shop_sale_mode cast to int.
        /// </summary>
        public static GetShopItemListResponse Create(this JsonData jsonData, GetShopItemListResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetShopItemListResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                ShopItemList = jsonData.ContainsKey("shop_item_list") ? JsonMapper.ToObject<List<ShopItemContainer>>( jsonData["shop_item_list"].ToJson() ) : null,
                ShopMedalList = jsonData.ContainsKey("shop_medal_list") ? JsonMapper.ToObject<List<ShopMedalContainer>>( jsonData["shop_medal_list"].ToJson() ) : null,
                ShopSaleMode = (int)jsonData.GetValueOrDefault("shop_sale_mode"),
            };
        }

        public static string ToJson(this BuyShopItemResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static BuyShopItemResponse Create(this JsonData jsonData, BuyShopItemResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // user_base is read as a List of UserBaseContainer, so the user's base data after a
            // purchase arrives as an array that a caller will normally index at position zero.
            return new BuyShopItemResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<UserBaseContainer>>( jsonData["user_base"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetUserBadgeListResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Cards are returned with badges, since badge data is shown on cards; both lists come from
        /// separate keys and either can be null on its own.
        /// </summary>
        public static GetUserBadgeListResponse Create(this JsonData jsonData, GetUserBadgeListResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetUserBadgeListResponse() {
                UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>( jsonData["user_badge_list"].ToJson() ) : null,
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this CompositionBadgeResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static CompositionBadgeResponse Create(this JsonData jsonData, CompositionBadgeResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // Combines max_num and badge_item_list, as the badge composition item mapping does,
            // with the updated card, badge and item lists after composing.
            return new CompositionBadgeResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                MaxNum = (int)jsonData.GetValueOrDefault("max_num"),
                BadgeItemList = jsonData.ContainsKey("badge_item_list") ? JsonMapper.ToObject<List<BadgeItemContainer>>( jsonData["badge_item_list"].ToJson() ) : null,
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
                UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>( jsonData["user_badge_list"].ToJson() ) : null,
                UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>( jsonData["user_item_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this EquipBadgeResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// The single, multi and auto equip mappings below read the same three keys into the same
        /// types, so a change to one usually belongs in all three.
        /// </summary>
        public static EquipBadgeResponse Create(this JsonData jsonData, EquipBadgeResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new EquipBadgeResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
                UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>( jsonData["user_badge_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this EquipBadgeMultiResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static EquipBadgeMultiResponse Create(this JsonData jsonData, EquipBadgeMultiResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new EquipBadgeMultiResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
                UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>( jsonData["user_badge_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this UpdateBadgeLockResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static UpdateBadgeLockResponse Create(this JsonData jsonData, UpdateBadgeLockResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // is_lock is cast to int, so the lock state arrives as a number and the caller
            // compares it as one, for example 1 versus 0.
            return new UpdateBadgeLockResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                IsLock = (int)jsonData.GetValueOrDefault("is_lock"),
            };
        }

        public static string ToJson(this PayoutBadgeResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static PayoutBadgeResponse Create(this JsonData jsonData, PayoutBadgeResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // money is read after the badge list, as a separate scalar, giving the caller the new
            // balance after badges are paid out.
            return new PayoutBadgeResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>( jsonData["user_badge_list"].ToJson() ) : null,
                Money = (int)jsonData.GetValueOrDefault("money"),
            };
        }

        public static string ToJson(this GetBadgeCompositionItemResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// No rescode is read; max_num is cast to int and sits beside the item list so the caller
        /// knows the limit without counting entries.
        /// </summary>
        public static GetBadgeCompositionItemResponse Create(this JsonData jsonData, GetBadgeCompositionItemResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetBadgeCompositionItemResponse() {
                MaxNum = (int)jsonData.GetValueOrDefault("max_num"),
                BadgeItemList = jsonData.ContainsKey("badge_item_list") ? JsonMapper.ToObject<List<BadgeItemContainer>>( jsonData["badge_item_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this EquipBadgeAutoResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static EquipBadgeAutoResponse Create(this JsonData jsonData, EquipBadgeAutoResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new EquipBadgeAutoResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserCardList = jsonData.ContainsKey("user_card_list") ? JsonMapper.ToObject<List<UserDetailCardContainer>>( jsonData["user_card_list"].ToJson() ) : null,
                UserBadgeList = jsonData.ContainsKey("user_badge_list") ? JsonMapper.ToObject<List<UserBadgeContainer>>( jsonData["user_badge_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetAbilityListResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Only ability_list is mapped; other ability responses in the document reuse the same
        /// AbilityContainer element type for that key.
        /// </summary>
        public static GetAbilityListResponse Create(this JsonData jsonData, GetAbilityListResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetAbilityListResponse() {
                AbilityList = jsonData.ContainsKey("ability_list") ? JsonMapper.ToObject<List<AbilityContainer>>( jsonData["ability_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetCompositionAbilityResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static GetCompositionAbilityResponse Create(this JsonData jsonData, GetCompositionAbilityResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // ability_info becomes AbilityMasterContainer entries, a different type from the
            // AbilityContainer entries under ability_list, so composition data and owned abilities
            // are not interchangeable.
            return new GetCompositionAbilityResponse() {
                AbilityInfo = jsonData.ContainsKey("ability_info") ? JsonMapper.ToObject<List<AbilityMasterContainer>>( jsonData["ability_info"].ToJson() ) : null,
            };
        }

        public static string ToJson(this CompositionAbilityResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static CompositionAbilityResponse Create(this JsonData jsonData, CompositionAbilityResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // After composing, both the new ability list and the item list are rebuilt, so a
            // caller can replace both of its cached lists from one response.
            return new CompositionAbilityResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                AbilityList = jsonData.ContainsKey("ability_list") ? JsonMapper.ToObject<List<AbilityContainer>>( jsonData["ability_list"].ToJson() ) : null,
                UserItemList = jsonData.ContainsKey("user_item_list") ? JsonMapper.ToObject<List<UserItemContainer>>( jsonData["user_item_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this EquipAbilityResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static EquipAbilityResponse Create(this JsonData jsonData, EquipAbilityResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new EquipAbilityResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                AbilityList = jsonData.ContainsKey("ability_list") ? JsonMapper.ToObject<List<AbilityContainer>>( jsonData["ability_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetCampaignListResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static GetCampaignListResponse Create(this JsonData jsonData, GetCampaignListResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // invited_code is cast to string, and campaign_list uses CampaignContainer, the same
            // element type the serial-code mapping below returns.
            return new GetCampaignListResponse() {
                InvitedCode = (string)jsonData.GetValueOrDefault("invited_code"),
                CampaignList = jsonData.ContainsKey("campaign_list") ? JsonMapper.ToObject<List<CampaignContainer>>( jsonData["campaign_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this UseSerialCodeResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static UseSerialCodeResponse Create(this JsonData jsonData, UseSerialCodeResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new UseSerialCodeResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                CampaignList = jsonData.ContainsKey("campaign_list") ? JsonMapper.ToObject<List<CampaignContainer>>( jsonData["campaign_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetFavoriteUserListResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static GetFavoriteUserListResponse Create(this JsonData jsonData, GetFavoriteUserListResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // user_list becomes UserListContainer entries; favorite and blacklist responses in the
            // document share this element type and key name.
            return new GetFavoriteUserListResponse() {
                UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>( jsonData["user_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this AddFavoriteUserResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static AddFavoriteUserResponse Create(this JsonData jsonData, AddFavoriteUserResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // Add and remove both return the whole updated user_list with rescode, so a caller can
            // swap in the returned list instead of editing its own copy.
            return new AddFavoriteUserResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>( jsonData["user_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this RemoveFavoriteUserResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static RemoveFavoriteUserResponse Create(this JsonData jsonData, RemoveFavoriteUserResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new RemoveFavoriteUserResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>( jsonData["user_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this GetBlacklistUserListResponse item) {
            return item == null ? "null" : item.ToString();
        }
        /// <summary>
        /// Blacklist fetch reads only user_list, with no rescode, just as the favorite list fetch
        /// does.
        /// </summary>
        public static GetBlacklistUserListResponse Create(this JsonData jsonData, GetBlacklistUserListResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            return new GetBlacklistUserListResponse() {
                UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>( jsonData["user_list"].ToJson() ) : null,
            };
        }

        public static string ToJson(this AddBlacklistUserResponse item) {
            return item == null ? "null" : item.ToString();
        }
        public static AddBlacklistUserResponse Create(this JsonData jsonData, AddBlacklistUserResponse dummy) {
            if (jsonData == null || !jsonData.IsObject) { return null; }
            // Mirrors the add-favorite mapping key for key; only the response type chosen by the
            // dummy argument tells the two apart.
            return new AddBlacklistUserResponse() {
                Rescode = (int)jsonData.GetValueOrDefault("rescode"),
                UserList = jsonData.ContainsKey("user_list") ? JsonMapper.ToObject<List<UserListContainer>>( jsonData["user_list"].ToJson() ) : null,
            };
        }
    }
}
