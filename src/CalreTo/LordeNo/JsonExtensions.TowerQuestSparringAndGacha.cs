/*
 * Converts parsed LitJson trees into typed response objects for tower quests, the garden, several
 * gacha kinds, shops, sparring, the tutorial, smelting and favorites, and turns those objects back
 * into text. Each Create overload takes a JsonData node and returns null unless that node is a
 * JSON object. Otherwise it fills a new response: scalar values come through GetValueOrDefault and
 * an explicit cast, and lists are rebuilt by JsonMapper from the matching sub-node. Each ToJson
 * overload returns the object's own ToString text, or the literal "null" for a null reference. No
 * method keeps state, so calls may come in any order.
 */
using System.Collections.Generic;

using LitJson;
using CalreTo.LordeNo;

namespace CalreTo.LordeNo
{
    public static partial class JsonExtensions
    {
        /// <summary>
        /// The dummy argument is never read. Its compile-time type alone picks this overload among
        /// the many Create extensions on JsonData, so a call such as
        /// jsonData.Create((SetTowerAllUnitRecoveryResponse)null) works and returns a fresh
        /// instance.
        /// </summary>
        public static SetTowerAllUnitRecoveryResponse Create(this JsonData jsonData, SetTowerAllUnitRecoveryResponse dummy)
        {
            // A null node, or one holding an array, string, number or boolean, stops here before
            // any key is looked up. For example, a payload of [1,2] fails IsObject and yields
            // null, so callers must check the result before touching Rescode or any list.
            if (jsonData == null || !jsonData.IsObject)
            {
                // The null result does not tell a missing node apart from a wrong JSON shape; both
                // cases reach this line.
                return null;
            }
            // NeedRecoveryTime and NeedRecoveryJuelTime are cast to long, and the other scalars to
            // int. Each list key that is present has its node written back to JSON text with
            // ToJson, which JsonMapper.ToObject then parses into a typed list. For example,
            // "dead_card_list":[{...},{...}] gives DeadCardList two TowerCardStatusContainer
            // entries. An absent "deck_list" leaves DeckList null rather than empty, so readers
            // must handle null lists separately from empty ones. Keys not named here are ignored.
            return new SetTowerAllUnitRecoveryResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
                NeedRecoveryTime = (long) jsonData.GetValueOrDefault("need_recovery_time"),
                NeedRecoveryJuel = (int) jsonData.GetValueOrDefault("need_recovery_juel"),
                NeedRecoveryJuelTime = (long) jsonData.GetValueOrDefault("need_recovery_juel_time"),
                BonusAttackNum = (int) jsonData.GetValueOrDefault("bonus_attack_num"),
                AliveCardNum = (int) jsonData.GetValueOrDefault("alive_card_num"),
                DeckList = jsonData.ContainsKey("deck_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.TowerDeckContainer>>(jsonData["deck_list"].ToJson()) : null,
                DeadCardList = jsonData.ContainsKey("dead_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.TowerCardStatusContainer>>(jsonData["dead_card_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Delegates to the response's own ToString. A null reference gives the four-letter string
        /// "null", which spells the JSON null token and is itself not a null string, so a plain
        /// null check on the result will not catch it.
        /// </summary>
        public static string ToJson(this TowerStartQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the tower quest start payload. The sparring start Create further down maps the
        /// same fourteen keys to the same target types, so a key added to one of these payloads is
        /// not picked up by the other unless it is added there too.
        /// </summary>
        public static TowerStartQuestResponse Create(this JsonData jsonData, TowerStartQuestResponse dummy)
        {
            // This is the same shape guard as every other Create here: non-object input returns
            // null before the object initializer runs, so no half-filled response is ever
            // produced.
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // map_xml and formation_xml are read as strings through a cast. duel_xml, despite the
            // similar key, is parsed as a list of DuelParamContainer. quest_deck_list becomes a
            // List<long>, for example [101,102,103] gives three ids. clan_equip_list and
            // enemy_clan_equip_list share ClanEquipBattleContainer, so both sides' equipment have
            // the same element shape. Each list is null when its key is absent.
            return new TowerStartQuestResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<LitJson.CalreTo.DbResQuest>>(jsonData["quest"].ToJson()) : null,
                MapXml = (string) jsonData.GetValueOrDefault("map_xml"),
                FormationXml = (string) jsonData.GetValueOrDefault("formation_xml"),
                DuelXml = jsonData.ContainsKey("duel_xml") ? JsonMapper.ToObject<List<LitJson.CalreTo.DuelParamContainer>>(jsonData["duel_xml"].ToJson()) : null,
                QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null,
                QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["quest_deck_list"].ToJson()) : null,
                ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null,
                EnemyClanEquipList = jsonData.ContainsKey("enemy_clan_equip_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.ClanEquipBattleContainer>>(jsonData["enemy_clan_equip_list"].ToJson()) : null,
                QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null,
                QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null,
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
                BattleMessage = jsonData.ContainsKey("battle_message") ? JsonMapper.ToObject<List<LitJson.CalreTo.BattleMessageContainer>>(jsonData["battle_message"].ToJson()) : null,
                CollaborationType = (int) jsonData.GetValueOrDefault("collaboration_type")
            };
        }

        /// <summary>
        /// Gives the tower process response's ToString text, or "null" when the reference is null.
        /// </summary>
        public static string ToJson(this TowerProcessQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// The process response carries only a result code.
        /// </summary>
        public static TowerProcessQuestResponse Create(this JsonData jsonData, TowerProcessQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Only "rescode" is read. Any other keys in the object are dropped, so a payload that
            // carries extra data still yields just the code.
            return new TowerProcessQuestResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode")
            };
        }

        /// <summary>
        /// Same text conversion as the other ToJson overloads, for the tower clear response.
        /// </summary>
        public static string ToJson(this TowerClearQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the tower clear payload.
        /// </summary>
        public static TowerClearQuestResponse Create(this JsonData jsonData, TowerClearQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // The quest result arrives as a list under "tower_quest_result". It stays null, not
            // empty, when the server leaves the key out, so a reader must test for null before
            // counting results.
            return new TowerClearQuestResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                TowerQuestResult = jsonData.ContainsKey("tower_quest_result") ? JsonMapper.ToObject<List<LitJson.CalreTo.TowerQuestResultContainer>>(jsonData["tower_quest_result"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the garden top response, via ToString, with "null" for a null reference.
        /// </summary>
        public static string ToJson(this GetGardenTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the garden top payload.
        /// </summary>
        public static GetGardenTopResponse Create(this JsonData jsonData, GetGardenTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // The "self" key is parsed as a list of GardenTopSelfContainer, so the caller indexes
            // into it rather than reading a single object. An absent key leaves Self null.
            return new GetGardenTopResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                Self = jsonData.ContainsKey("self") ? JsonMapper.ToObject<List<LitJson.CalreTo.GardenTopSelfContainer>>(jsonData["self"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the garden mana response.
        /// </summary>
        public static string ToJson(this AddGardenManaResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the result of adding garden mana.
        /// </summary>
        public static AddGardenManaResponse Create(this JsonData jsonData, AddGardenManaResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // The tree list is looked up under the exact key "GardenTrees". Dictionary lookup in
            // JsonData matches keys literally, so the payload must use this capitalised spelling,
            // unlike the snake_case "garden_mana" beside it. A "garden_trees" key would leave
            // GardenTrees null.
            return new AddGardenManaResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                GardenTrees = jsonData.ContainsKey("GardenTrees") ? JsonMapper.ToObject<List<LitJson.CalreTo.GardenTreeContainer>>(jsonData["GardenTrees"].ToJson()) : null,
                GardenMana = jsonData.ContainsKey("garden_mana") ? JsonMapper.ToObject<List<LitJson.CalreTo.GardenManaContainer>>(jsonData["garden_mana"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the mana upgrade response.
        /// </summary>
        public static string ToJson(this UpgradeManaResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the mana upgrade payload.
        /// </summary>
        public static UpgradeManaResponse Create(this JsonData jsonData, UpgradeManaResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Only the code and the "garden_mana" list are taken. The same GardenManaContainer
            // element type is used by the add-mana Create above, so both responses hand back mana
            // in one shape.
            return new UpgradeManaResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                GardenMana = jsonData.ContainsKey("garden_mana") ? JsonMapper.ToObject<List<LitJson.CalreTo.GardenManaContainer>>(jsonData["garden_mana"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the select-gacha lineup response.
        /// </summary>
        public static string ToJson(this GetSelectGachaLineupResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the select-gacha lineup payload.
        /// </summary>
        public static GetSelectGachaLineupResponse Create(this JsonData jsonData, GetSelectGachaLineupResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Unlike most Create methods here, this one never reads "rescode". Rescode is left as
            // whatever the response type's construction gives it, and only "gacha_list" is mapped
            // to GachaDetailCardContainer items.
            return new GetSelectGachaLineupResponse
            {
                GachaList = jsonData.ContainsKey("gacha_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.GachaDetailCardContainer>>(jsonData["gacha_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the select-gacha unit list response.
        /// </summary>
        public static string ToJson(this SelectGachaGetUnitListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the unit list offered by a select gacha.
        /// </summary>
        public static SelectGachaGetUnitListResponse Create(this JsonData jsonData, SelectGachaGetUnitListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // The "select_card_list" array becomes MasterCardContainer items. The set-unit-list,
            // tutorial and medal variants below use the same key and element type.
            return new SelectGachaGetUnitListResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                SelectCardList = jsonData.ContainsKey("select_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["select_card_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the select-gacha set-unit-list response.
        /// </summary>
        public static string ToJson(this SelectGachaSetUnitListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the reply after a select-gacha unit list is set. Its mapping is identical to the
        /// get variant just above, so both reply types carry the list in the same form.
        /// </summary>
        public static SelectGachaSetUnitListResponse Create(this JsonData jsonData, SelectGachaSetUnitListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            return new SelectGachaSetUnitListResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                SelectCardList = jsonData.ContainsKey("select_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["select_card_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the card evolution info response.
        /// </summary>
        public static string ToJson(this GetCardEvoInfoResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads card evolution info.
        /// </summary>
        public static GetCardEvoInfoResponse Create(this JsonData jsonData, GetCardEvoInfoResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // "base_info" and "evo_info" are both parsed as lists of MasterCardContainer, so
            // before-and-after cards share one element type. Either one is null independently of
            // the other when its key is missing.
            return new GetCardEvoInfoResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                BaseInfo = jsonData.ContainsKey("base_info") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["base_info"].ToJson()) : null,
                EvoInfo = jsonData.ContainsKey("evo_info") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["evo_info"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the box gacha unit list response.
        /// </summary>
        public static string ToJson(this BoxGachaGetUnitListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the box gacha contents.
        /// </summary>
        public static BoxGachaGetUnitListResponse Create(this JsonData jsonData, BoxGachaGetUnitListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Besides the card list, "box_card_list_flag" and "box_card_list_limited" are read as
            // plain integer lists. For example, [0,1,0] gives a List<int> of three values. Nothing
            // here checks that the three lists have matching lengths.
            return new BoxGachaGetUnitListResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                BoxCardList = jsonData.ContainsKey("box_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["box_card_list"].ToJson()) : null,
                BoxCardListFlag = jsonData.ContainsKey("box_card_list_flag") ? JsonMapper.ToObject<List<int>>(jsonData["box_card_list_flag"].ToJson()) : null,
                BoxCardListLimited = jsonData.ContainsKey("box_card_list_limited") ? JsonMapper.ToObject<List<int>>(jsonData["box_card_list_limited"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the box gacha reset response.
        /// </summary>
        public static string ToJson(this BoxGachaResetResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the box gacha state after a reset.
        /// </summary>
        public static BoxGachaResetResponse Create(this JsonData jsonData, BoxGachaResetResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Only the card list and the flag list are mapped. A "box_card_list_limited" key in
            // this payload is ignored, unlike in the unit list Create above.
            return new BoxGachaResetResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                BoxCardList = jsonData.ContainsKey("box_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["box_card_list"].ToJson()) : null,
                BoxCardListFlag = jsonData.ContainsKey("box_card_list_flag") ? JsonMapper.ToObject<List<int>>(jsonData["box_card_list_flag"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the tower shop list response.
        /// </summary>
        public static string ToJson(this GetTowerShopItemListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the tower shop listing.
        /// </summary>
        public static GetTowerShopItemListResponse Create(this JsonData jsonData, GetTowerShopItemListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // The three shop lists, for trees, mana and items, all use TowerShopItemContainer, so
            // one element handler can serve all three. "shop_sale_mode" is a separate int scalar,
            // not derived from the lists.
            return new GetTowerShopItemListResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                ShopTreeList = jsonData.ContainsKey("shop_tree_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.TowerShopItemContainer>>(jsonData["shop_tree_list"].ToJson()) : null,
                ShopManaList = jsonData.ContainsKey("shop_mana_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.TowerShopItemContainer>>(jsonData["shop_mana_list"].ToJson()) : null,
                ShopItemList = jsonData.ContainsKey("shop_item_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.TowerShopItemContainer>>(jsonData["shop_item_list"].ToJson()) : null,
                ShopSaleMode = (int) jsonData.GetValueOrDefault("shop_sale_mode")
            };
        }

        /// <summary>
        /// Text form of the tower shop purchase response.
        /// </summary>
        public static string ToJson(this BuyTowerShopItemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the result of buying from the tower shop.
        /// </summary>
        public static BuyTowerShopItemResponse Create(this JsonData jsonData, BuyTowerShopItemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // After a purchase, only the code and a "user_base" list of UserBaseContainer are
            // taken. The GP shop purchase and the tower recovery Create return user data in the
            // same form.
            return new BuyTowerShopItemResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the GP shop list response.
        /// </summary>
        public static string ToJson(this GetGPShopItemListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the GP shop listing.
        /// </summary>
        public static GetGPShopItemListResponse Create(this JsonData jsonData, GetGPShopItemListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // "item_list" maps to GachaPointShopItemContainer, a different element type from the
            // tower shop's TowerShopItemContainer.
            return new GetGPShopItemListResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                ItemList = jsonData.ContainsKey("item_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.GachaPointShopItemContainer>>(jsonData["item_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the GP shop purchase response.
        /// </summary>
        public static string ToJson(this BuyGPShopItemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the result of buying from the GP shop.
        /// </summary>
        public static BuyGPShopItemResponse Create(this JsonData jsonData, BuyGPShopItemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // The mapping matches the tower shop purchase exactly: the code plus an optional
            // "user_base" list.
            return new BuyGPShopItemResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the sparring confirmation response.
        /// </summary>
        public static string ToJson(this ConfirmSparringResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the sparring confirmation payload.
        /// </summary>
        public static ConfirmSparringResponse Create(this JsonData jsonData, ConfirmSparringResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // "default_msg" is cast to string like the scalar fields. "deck" is a list of
            // TowerEnemyContainer, whereas the view-result Create below parses its "deck" key into
            // ZukanDetailCardContainer, so the same key name has different element types in
            // different responses.
            return new ConfirmSparringResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                DefaultMsg = (string) jsonData.GetValueOrDefault("default_msg"),
                Deck = jsonData.ContainsKey("deck") ? JsonMapper.ToObject<List<LitJson.CalreTo.TowerEnemyContainer>>(jsonData["deck"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the sparring chat response.
        /// </summary>
        public static string ToJson(this SendSparringChatResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the reply after a sparring chat message is sent.
        /// </summary>
        public static SendSparringChatResponse Create(this JsonData jsonData, SendSparringChatResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // ChatCount comes from its own "chat_count" key, not from the length of ChatList. For
            // example, a payload with three chat entries and "chat_count":10 keeps both numbers as
            // sent.
            return new SendSparringChatResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                ChatList = jsonData.ContainsKey("chat_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.ChatContainer>>(jsonData["chat_list"].ToJson()) : null,
                ChatCount = (int) jsonData.GetValueOrDefault("chat_count")
            };
        }

        /// <summary>
        /// Text form of the sparring start response.
        /// </summary>
        public static string ToJson(this SparringStartQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the sparring start payload, mirroring the tower start Create key for key.
        /// </summary>
        public static SparringStartQuestResponse Create(this JsonData jsonData, SparringStartQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // The field list and element types match the tower start Create above, including the
            // string map_xml and formation_xml and the long-based quest_deck_list.
            return new SparringStartQuestResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                Quest = jsonData.ContainsKey("quest") ? JsonMapper.ToObject<List<LitJson.CalreTo.DbResQuest>>(jsonData["quest"].ToJson()) : null,
                MapXml = (string) jsonData.GetValueOrDefault("map_xml"),
                FormationXml = (string) jsonData.GetValueOrDefault("formation_xml"),
                DuelXml = jsonData.ContainsKey("duel_xml") ? JsonMapper.ToObject<List<LitJson.CalreTo.DuelParamContainer>>(jsonData["duel_xml"].ToJson()) : null,
                QuestCardList = jsonData.ContainsKey("quest_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.UserBattleCardContainer>>(jsonData["quest_card_list"].ToJson()) : null,
                QuestDeckList = jsonData.ContainsKey("quest_deck_list") ? JsonMapper.ToObject<List<long>>(jsonData["quest_deck_list"].ToJson()) : null,
                ClanEquipList = jsonData.ContainsKey("clan_equip_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.ClanEquipBattleContainer>>(jsonData["clan_equip_list"].ToJson()) : null,
                EnemyClanEquipList = jsonData.ContainsKey("enemy_clan_equip_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.ClanEquipBattleContainer>>(jsonData["enemy_clan_equip_list"].ToJson()) : null,
                QuestEnemyList = jsonData.ContainsKey("quest_enemy_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.EnemyContainer>>(jsonData["quest_enemy_list"].ToJson()) : null,
                QuestBossList = jsonData.ContainsKey("quest_boss_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.BossContainer>>(jsonData["quest_boss_list"].ToJson()) : null,
                UserBase = jsonData.ContainsKey("user_base") ? JsonMapper.ToObject<List<LitJson.CalreTo.UserBaseContainer>>(jsonData["user_base"].ToJson()) : null,
                BattleMessage = jsonData.ContainsKey("battle_message") ? JsonMapper.ToObject<List<LitJson.CalreTo.BattleMessageContainer>>(jsonData["battle_message"].ToJson()) : null,
                CollaborationType = (int) jsonData.GetValueOrDefault("collaboration_type")
            };
        }

        /// <summary>
        /// Text form of the sparring clear response.
        /// </summary>
        public static string ToJson(this SparringClearQuestResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the sparring clear payload.
        /// </summary>
        public static SparringClearQuestResponse Create(this JsonData jsonData, SparringClearQuestResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Results arrive under "duel_quest_result" as DuelQuestResultContainer, not under the
            // tower clear key, and they come alongside chat data read the same way as in the chat
            // Create, with count and list taken separately.
            return new SparringClearQuestResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                DuelQuestResult = jsonData.ContainsKey("duel_quest_result") ? JsonMapper.ToObject<List<LitJson.CalreTo.DuelQuestResultContainer>>(jsonData["duel_quest_result"].ToJson()) : null,
                ChatList = jsonData.ContainsKey("chat_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.ChatContainer>>(jsonData["chat_list"].ToJson()) : null,
                ChatCount = (int) jsonData.GetValueOrDefault("chat_count")
            };
        }

        /// <summary>
        /// Text form of the sparring result view response.
        /// </summary>
        public static string ToJson(this ViewResultSparringResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads a stored sparring result.
        /// </summary>
        public static ViewResultSparringResponse Create(this JsonData jsonData, ViewResultSparringResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Each side has a card list and an int damage list: "deck" with "damage", and
            // "enemy_deck" with "enemy_damage". Each of the four is parsed independently and can
            // be null on its own, and no length match between a deck and its damage list is
            // enforced.
            return new ViewResultSparringResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                Deck = jsonData.ContainsKey("deck") ? JsonMapper.ToObject<List<LitJson.CalreTo.ZukanDetailCardContainer>>(jsonData["deck"].ToJson()) : null,
                Damage = jsonData.ContainsKey("damage") ? JsonMapper.ToObject<List<int>>(jsonData["damage"].ToJson()) : null,
                EnemyDeck = jsonData.ContainsKey("enemy_deck") ? JsonMapper.ToObject<List<LitJson.CalreTo.ZukanDetailCardContainer>>(jsonData["enemy_deck"].ToJson()) : null,
                EnemyDamage = jsonData.ContainsKey("enemy_damage") ? JsonMapper.ToObject<List<int>>(jsonData["enemy_damage"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the sparring cancel response.
        /// </summary>
        public static string ToJson(this CancelSparringResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the sparring cancel reply, which carries nothing but the result code.
        /// </summary>
        public static CancelSparringResponse Create(this JsonData jsonData, CancelSparringResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            return new CancelSparringResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode")
            };
        }

        /// <summary>
        /// Text form of the tutorial gacha lineup response.
        /// </summary>
        public static string ToJson(this GetTutorialGachaLineupResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the tutorial gacha lineup.
        /// </summary>
        public static GetTutorialGachaLineupResponse Create(this JsonData jsonData, GetTutorialGachaLineupResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Like the select-gacha lineup, this reads no "rescode", and "gacha_list" becomes
            // GachaDetailCardContainer items.
            return new GetTutorialGachaLineupResponse
            {
                GachaList = jsonData.ContainsKey("gacha_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.GachaDetailCardContainer>>(jsonData["gacha_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the tutorial gacha unit list response.
        /// </summary>
        public static string ToJson(this TutorialGachaGetUnitListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the tutorial gacha unit list.
        /// </summary>
        public static TutorialGachaGetUnitListResponse Create(this JsonData jsonData, TutorialGachaGetUnitListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            return new TutorialGachaGetUnitListResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                SelectCardList = jsonData.ContainsKey("select_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["select_card_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the tutorial default unit response.
        /// </summary>
        public static string ToJson(this TutorialGachaSetDefaultUnitListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the reply after tutorial default units are set, using the same "select_card_list"
        /// mapping as the other select-style responses.
        /// </summary>
        public static TutorialGachaSetDefaultUnitListResponse Create(this JsonData jsonData, TutorialGachaSetDefaultUnitListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            return new TutorialGachaSetDefaultUnitListResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                SelectCardList = jsonData.ContainsKey("select_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["select_card_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the tutorial registration response.
        /// </summary>
        public static string ToJson(this TutorialRegistUserResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the tutorial user registration reply.
        /// </summary>
        public static TutorialRegistUserResponse Create(this JsonData jsonData, TutorialRegistUserResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // "account_id" and "info" are taken as strings by cast, next to the usual code and an
            // optional "select_card_list". For example, a payload without "select_card_list" still
            // fills AccountId and Info and leaves SelectCardList null.
            return new TutorialRegistUserResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                AccountId = (string) jsonData.GetValueOrDefault("account_id"),
                Info = (string) jsonData.GetValueOrDefault("info"),
                SelectCardList = jsonData.ContainsKey("select_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["select_card_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the tutorial name response.
        /// </summary>
        public static string ToJson(this TutorialSetUserNameResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the reply after the tutorial user name is set.
        /// </summary>
        public static TutorialSetUserNameResponse Create(this JsonData jsonData, TutorialSetUserNameResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Only the code and the "user_name" string are read.
            return new TutorialSetUserNameResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                UserName = (string) jsonData.GetValueOrDefault("user_name")
            };
        }

        /// <summary>
        /// Text form of the medal gacha lineup response.
        /// </summary>
        public static string ToJson(this GetSelectMedalGachaLineupResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the medal select-gacha lineup.
        /// </summary>
        public static GetSelectMedalGachaLineupResponse Create(this JsonData jsonData, GetSelectMedalGachaLineupResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Here "gacha_list" is parsed as MasterCardContainer, while the other two lineup
            // Create methods parse the same key as GachaDetailCardContainer. Code moving between
            // lineup types must account for the different element shape. No "rescode" is read.
            return new GetSelectMedalGachaLineupResponse
            {
                GachaList = jsonData.ContainsKey("gacha_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["gacha_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the medal gacha unit list response.
        /// </summary>
        public static string ToJson(this SelectMedalGachaGetUnitListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the medal select-gacha unit list.
        /// </summary>
        public static SelectMedalGachaGetUnitListResponse Create(this JsonData jsonData, SelectMedalGachaGetUnitListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            return new SelectMedalGachaGetUnitListResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                SelectCardList = jsonData.ContainsKey("select_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["select_card_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the medal gacha set-unit response.
        /// </summary>
        public static string ToJson(this SelectMedalGachaSetUnitListResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the reply after medal select-gacha units are set.
        /// </summary>
        public static SelectMedalGachaSetUnitListResponse Create(this JsonData jsonData, SelectMedalGachaSetUnitListResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            return new SelectMedalGachaSetUnitListResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                SelectCardList = jsonData.ContainsKey("select_card_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.MasterCardContainer>>(jsonData["select_card_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the tournament join response.
        /// </summary>
        public static string ToJson(this SetGvgTournamentJoinResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the tournament join reply, taking only the result code.
        /// </summary>
        public static SetGvgTournamentJoinResponse Create(this JsonData jsonData, SetGvgTournamentJoinResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            return new SetGvgTournamentJoinResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode")
            };
        }

        /// <summary>
        /// Text form of the smelting top response.
        /// </summary>
        public static string ToJson(this GetSmeltingTopResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the smelting top payload.
        /// </summary>
        public static GetSmeltingTopResponse Create(this JsonData jsonData, GetSmeltingTopResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // "hero_orb_list" becomes HeroOrbContainer items, and "shop_sale_flag" is a separate
            // int scalar. The item-use Create below returns the orb list in the same shape.
            return new GetSmeltingTopResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                HeroOrbList = jsonData.ContainsKey("hero_orb_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.HeroOrbContainer>>(jsonData["hero_orb_list"].ToJson()) : null,
                ShopSaleFlag = (int) jsonData.GetValueOrDefault("shop_sale_flag")
            };
        }

        /// <summary>
        /// Text form of the smelting item-use response.
        /// </summary>
        public static string ToJson(this UseSmeltingItemResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the result of using a smelting item.
        /// </summary>
        public static UseSmeltingItemResponse Create(this JsonData jsonData, UseSmeltingItemResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // Rewards are parsed as PresentContainer items under "reward_list", and the refreshed
            // orb list uses the same key and element type as the smelting top Create.
            return new UseSmeltingItemResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                RewardList = jsonData.ContainsKey("reward_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.PresentContainer>>(jsonData["reward_list"].ToJson()) : null,
                HeroOrbList = jsonData.ContainsKey("hero_orb_list") ? JsonMapper.ToObject<List<LitJson.CalreTo.HeroOrbContainer>>(jsonData["hero_orb_list"].ToJson()) : null
            };
        }

        /// <summary>
        /// Text form of the favorite response.
        /// </summary>
        public static string ToJson(this DoFavoriteResponse item)
        {
            return item != null ? item.ToString() : "null";
        }

        /// <summary>
        /// Reads the favorite action reply.
        /// </summary>
        public static DoFavoriteResponse Create(this JsonData jsonData, DoFavoriteResponse dummy)
        {
            if (jsonData == null || !jsonData.IsObject)
            {
                return null;
            }
            // "is_lvup" is kept as an int, not converted to bool, so callers compare it to a
            // number. "exp" and "max_exp" are separate int scalars. For example, exp 40 with
            // max_exp 100 is stored as two values and no ratio is computed here.
            return new DoFavoriteResponse
            {
                Rescode = (int) jsonData.GetValueOrDefault("rescode"),
                IsLvup = (int) jsonData.GetValueOrDefault("is_lvup"),
                Exp = (int) jsonData.GetValueOrDefault("exp"),
                MaxExp = (int) jsonData.GetValueOrDefault("max_exp")
            };
        }

        /// <summary>
        /// Text form of the support deck response, via ToString, with the literal "null" for a null
        /// reference.
        /// </summary>
        public static string ToJson(this GetSupportDeckResponse item)
        {
            return item != null ? item.ToString() : "null";
        }
    }
}
