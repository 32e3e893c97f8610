// Stand-in of the game server: presents, gacha, the exchange shops of in-game currencies, and the jewel shop, whose
// real-money purchases are never credited (every receipt is refused as invalid).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static void RegisterShop()
		{
			On("GetPresentList", c => new Obj { { "present_list", c.User.Presents } });
			// Present -1 is the panel missions' tutorial gift, which the client lists itself while that tutorial runs: two
			// awakening pieces (item 19), given once (asked again, it is taken as received).
			On("ReceivePresent", c => {
				var presents = c.User.Presents.Where(p => c.Ints("target_ids").Contains(Convert.ToInt32(p["present_id"]))).ToList();
				bool tutorial = c.Ints("target_ids").Contains(-1);
				if (tutorial && c.User.Counter("tutorial_present", false) == 0) {
					c.User.Count("tutorial_present");
					presents.Add(new Obj { { "present_id", -1 }, { "contents_type", 4 }, { "item_id", 19 }, { "amount", 2 } });
				}
				return tutorial ? With(Receive(c, presents), "rescode", 0) : Receive(c, presents);
			});
			// Receiving all from an empty box receives none (rescode 0, an empty recv_list).
			On("ReceivePresentMulti", c => With(Receive(c, c.User.Presents.Where(p => c.Int("is_recv_card") == 1 || Convert.ToInt32(p["contents_type"]) != 2).Take(c.Int("num_recv") > 0 ? c.Int("num_recv") : int.MaxValue).ToList()), "rescode", 0));
			On("ReceivePresentAll", c => With(Receive(c, c.User.Presents.ToList()), "rescode", 0));
			// Serial codes ("serial_codes" of data.json): once a player, their presents to the present box. 1: no such code,
			// 2: already used.
			On("UseSerialCode", c => {
				var code = c.State.List("serial_codes").Cast<Obj>().FirstOrDefault(x => (string)x["code"] == c.Str("serial_code").Trim().ToUpperInvariant());
				if (code == null) {
					return Rescode(1);
				}
				if (c.User.Counter("serial_" + code["code"], false) > 0) {
					return Rescode(2);
				}
				c.User.Count("serial_" + code["code"]);
				foreach (Obj present in (List<object>)code["presents"]) {
					c.State.AddPresent(c.User, present);
				}
				return new Obj { { "campaign_list", One(With(Without(code, "code", "presents"), "is_get", 1)) } };
			});

			On("GetGachaListEx", c => new Obj {
				{ "gacha_list", c.State.List("gachas").Cast<Obj>().Where(g => LimitOpen(c, g)).Select(g => (object)Without(Limited(c, g), "lineup", "weights", "currency", "draws", "item_id", "rule", "time_limit_id")).ToList() },
				{ "gacha_point", c.User.Get("gacha_point") }, { "gp_limit_date", c.User.Settings.ContainsKey("gp_limit_date") ? c.User.Settings["gp_limit_date"] : 0L },
				{ "friend_point", c.User.Get("friend_point") }, { "user_base", One(c.User.Base) }
			});
			On("GetGachaLineup", c => {
				var gacha = c.State.Find("gachas", "gacha_id", c.Int("gacha_id"));
				return gacha == null ? Rescode(1) : new Obj { { "gacha_list", Cards(c.State, State.Ints(gacha["lineup"])) } };
			});
			On("GetGachaRecommendList", c => new Obj { { "gacha_recommend_url_list", new List<object>() } });
			On("RunGacha", RunGacha);
			On("RunGachaEx", RunGacha);
			// The first gacha of a new player: one card of the tutorial lineup, free.
			On("RunFirstGacha", c => {
				var lineup = Tutorial(c, "lineup");
				var card = c.State.AddCard(c.User, lineup[RandomNumberGenerator.GetInt32(lineup.Count)]);
				return new Obj { { "gacha_card_list", One(c.State.CardDetail(c.User, card)) }, { "user_deck_list", c.User.Decks } };
			});
			// A gacha paid with an item (the gacha ticket, the medals of data.json); short of it: 2.
			On("RunItemGacha", c => {
				var gacha = c.State.List("gachas").Cast<Obj>().FirstOrDefault(g => g.ContainsKey("item_id") && Convert.ToInt32(g["item_id"]) == c.Int("item_id"));
				int amount = Math.Max(1, c.Int("amount"));
				if (gacha == null) {
					return Rescode(1);
				}
				if (c.User.Item(c.Int("item_id")) < amount) {
					return Rescode(2);
				}
				c.User.AddItem(c.Int("item_id"), -amount);
				return new Obj { { "gacha_card_list", Draw(c, gacha, Pick(c, gacha, amount)) }, { "user_base", One(c.User.Base) }, { "user_item_list", Items(c) } };
			});
			Empty("GetDifficultEventShopList");

			// Exchange shop: items for medals.
			On("GetShopItemList", c => new Obj { { "shop_item_list", c.State.List("shop") } });
			On("BuyShopItem", c => {
				var item = c.State.Find("shop", "shop_id", c.Int("shop_id"));
				int amount = Math.Max(1, c.Int("amount"));
				if (item == null || c.User.Get("medal") < Convert.ToInt32(item["price"]) * amount) {
					return Rescode(1);
				}
				c.User.Add("medal", -Convert.ToInt32(item["price"]) * amount);
				Gift(c, 4, Convert.ToInt32(item["item_id"]), 0, amount, "交換所");
				return new Obj { { "user_base", One(c.User.Base) } };
			});
			// Gacha point shop: the points each gacha draw gives (valid until gp_limit_date), for items sent to the present box.
			On("GetGPShopItemList", c => new Obj { { "item_list", c.State.List("gp_shop") } });
			On("BuyGPShopItem", c => {
				var item = c.State.Find("gp_shop", "shop_id", c.Int("shop_id"));
				int amount = Math.Max(1, c.Int("amount"));
				if (item == null || c.User.Get("gacha_point") < Convert.ToInt32(item["price"]) * amount) {
					return Rescode(1);
				}
				c.User.Add("gacha_point", -Convert.ToInt32(item["price"]) * amount);
				Gift(c, 4, Convert.ToInt32(item["item_id"]), 0, Convert.ToInt32(item["amount"]) * amount, "召喚ポイント交換所");
				return new Obj { { "user_base", One(c.User.Base) } };
			});
			On("BuyDifficultEventShopItem", c => Rescode(1));

			// The exchange shops of the modes (what is bought goes to the present box): the tower's for tower tickets, the
			// duel's (items, medals, units) for duel tickets, the duel event's for the event's points (won in duels), the
			// second story event's for the items its quests drop. A sold-out row (buy_limit reached) or a short purse: 1.
			On("GetTowerShopItemList", c => new Obj { { "shop_item_list", c.State.List("tower_shop").Cast<Obj>().Select(x => (object)With(x, "buy_count", Bought(c, "tower", x))).ToList() } });
			On("BuyTowerShopItem", c => {
				var row = c.State.Find("tower_shop", "shop_id", c.Int("shop_id"));
				int amount = Math.Max(1, c.Int("amount"));
				if (row == null || !Pay(c, "tower", row, "t_ticket", amount)) {
					return Rescode(1);
				}
				Gift(c, 4, Convert.ToInt32(row["item_id"]), 0, Convert.ToInt32(row["amount"]) * amount, "試練の塔の交換所");
				return new Obj { { "user_base", One(c.User.Base) } };
			});
			On("GetDuelShopItemList", c => {
				var shop = c.State.Section("duel_shop");
				return new Obj {
					{ "shop_item_list", shop["items"] }, { "shop_medal_list", ((List<object>)shop["medals"]).Cast<Obj>().Select(x => (object)With(x, "buy_count", Bought(c, "duel", x))).ToList() },
					{ "shop_card_list", ((List<object>)shop["cards"]).Cast<Obj>().Select(x => (object)With(c.State.MasterCard(Convert.ToInt32(x["card_id"])), "shop_id", x["shop_id"], "price", x["price"],
						"buy_limit", x["buy_limit"], "buy_count", Bought(c, "duel", x), "item_id", x["item_id"], "item_name", x["item_name"], "item_text", x["item_text"])).ToList() }
				};
			});
			On("BuyDuelShopItem", c => {
				var row = new[] { "items", "medals", "cards" }.SelectMany(k => ((List<object>)c.State.Section("duel_shop")[k]).Cast<Obj>()).FirstOrDefault(x => Convert.ToInt32(x["shop_id"]) == c.Int("shop_id"));
				int amount = Math.Max(1, c.Int("amount"));
				if (row == null || !Pay(c, "duel", row, "d_ticket", amount)) {
					return Rescode(1);
				}
				Gift(c, row.ContainsKey("card_id") ? 2 : 4, Convert.ToInt32(row["item_id"]), row.ContainsKey("card_id") ? Convert.ToInt32(row["card_id"]) : 0, amount, "決闘の交換所");
				return new Obj { { "user_base", One(c.User.Base) } };
			});
			On("GetDuelEventShopList", c => DuelEventShop(c));
			// The client reads user_base whatever the rescode.
			On("BuyDuelEventShopItem", c => {
				var row = c.State.Find("duel_event_shop", "shop_id", c.Int("shop_id"));
				int amount = Math.Max(1, c.Int("amount")), ticket = DuelEventTicket(c.User);
				if (row == null || ticket < Convert.ToInt32(row["price"]) * amount) {
					return new Obj { { "rescode", row == null ? 4 : 2 }, { "user_base", One(c.User.Base) } };
				}
				c.User.Settings["duel_event_ticket"] = ticket - Convert.ToInt32(row["price"]) * amount;
				Gift(c, Convert.ToInt32(row["contents_type"]), Convert.ToInt32(row["item_id"]), 0, Convert.ToInt32(row["contents_amount"]) * amount, "決闘イベントの交換所");
				return With(DuelEventShop(c), "user_base", One(c.User.Base));
			});
			On("GetStoryEvent2ShopList", c => StoryEvent2Shop(c));
			On("BuyStoryEvent2ShopItem", c => {
				var shop = c.State.Section("story_event2");
				var row = ((List<object>)shop["shop"]).Cast<Obj>().FirstOrDefault(x => Convert.ToInt32(x["shop_id"]) == c.Int("shop_id"));
				var drops = State.Ints(shop["drop_items"]);
				int amount = Math.Max(1, c.Int("amount"));
				if (row == null) {
					return Rescode(4);
				}
				int limit = Convert.ToInt32(row["buy_limit"]);
				if ((limit > 0 && Bought(c, "story2", row) + amount > limit) || drops.Select((id, i) => c.User.Item(id) < Convert.ToInt32(row["price" + (i + 1)]) * amount).Any(x => x)) {
					return Rescode(1);
				}
				for (int i = 0; i < drops.Count; i++) {
					c.User.AddItem(drops[i], -Convert.ToInt32(row["price" + (i + 1)]) * amount);
				}
				c.User.Count("bought_story2_" + row["shop_id"], amount);
				for (int i = 0; i < amount; i++) {
					c.State.AddPresent(c.User, (Obj)row["present"]);
				}
				return StoryEvent2Shop(c);
			});

			// Jewel shop: the products are listed, a purchase is never credited (rescode 3: the receipt is invalid).
			On("GetPaymentItemList", c => new Obj { { "payment_item_list", c.State.List("payment_items") } });
			On("GetPaymentItemListRakuten", c => new Obj { { "payment_item_list", c.State.List("payment_items") } });
			foreach (var payment in new[] { "PaymentAndroid", "PaymentIOS", "PaymentAndroidRakuten" }) {
				On(payment, c => new Obj { { "rescode", 3 }, { "juel", c.User.Get("juel") }, { "is_item", 0 } });
			}
			// Five more friends for a jewel, up to the client's BUY_FRIEND_NUM_MAX.
			On("BuyFriendMax", c => {
				var server = c.State.Section("server");
				int cost = Convert.ToInt32(server["friend_max_juel"]);
				if (c.User.Get("juel") < cost || c.User.Get("friend_count_max") + 5 > Convert.ToInt32(server["friend_max_limit"])) {
					return Rescode(1);
				}
				c.User.Add("juel", -cost);
				c.User.Add("friend_count_max", 5);
				return new Obj { { "user_base", One(c.User.Base) } };
			});
		}

		// What a shop row has been bought, by this player.
		static int Bought(Call c, string shop, Obj row) { return c.User.Counter("bought_" + shop + "_" + row["shop_id"], false); }

		// A purchase in a shop of a currency of the player's base, within the row's buy_limit (none, or -1: no limit).
		static bool Pay(Call c, string shop, Obj row, string currency, int amount)
		{
			int limit = row.ContainsKey("buy_limit") ? Convert.ToInt32(row["buy_limit"]) : -1, price = Convert.ToInt32(row["price"]) * amount;
			if ((limit >= 0 && Bought(c, shop, row) + amount > limit) || c.User.Get(currency) < price) {
				return false;
			}
			c.User.Add(currency, -price);
			c.User.Count("bought_" + shop + "_" + row["shop_id"], amount);
			return true;
		}

		// A purchase sent to the present box: an item (4), a card (2), or jewels (5).
		static void Gift(Call c, int contentsType, int itemId, int cardId, int amount, string from)
		{
			string name = contentsType == 2 ? (string)c.State.MasterCard(cardId)["card_name"] : contentsType == 4 ? (string)c.State.Find("items", "item_id", itemId)["item_name"] : "ジュエル";
			c.State.AddPresent(c.User, new Obj {
				{ "present_type", 0 }, { "present_send_type", 0 }, { "contents_type", contentsType }, { "contents_id", contentsType == 4 ? itemId : -1 }, { "item_id", itemId }, { "card_id", cardId },
				{ "amount", amount }, { "sub_param", 0 }, { "name", name }, { "unit_name", string.Empty }, { "message_text", from }, { "from_user_id", -1 }, { "from_user_name", string.Empty },
				{ "send_date", string.Empty }, { "limit_time", 2592000 }, { "time_ago", 0 }, { "element_type", 0 }, { "army_type", 0 }, { "badge_id", -1 }, { "badge_rarity", -1 }, { "unique_rate", 0 }
			});
		}

		// The duel event's points: won in duels (Versus.cs), spent in its shop.
		static int DuelEventTicket(User user) { return user.Settings.ContainsKey("duel_event_ticket") ? Convert.ToInt32(user.Settings["duel_event_ticket"]) : 0; }

		static Obj DuelEventShop(Call c)
		{
			return new Obj { { "ticket", DuelEventTicket(c.User) }, { "shop_item_list", c.State.List("duel_event_shop").Cast<Obj>().Select(x => {
				var card = Convert.ToInt32(x["contents_type"]) == 2 ? c.State.MasterCard(Convert.ToInt32(x["item_id"])) : null;
				return (object)With(x, "my_item_amount", Convert.ToInt32(x["contents_type"]) == 4 ? c.User.Item(Convert.ToInt32(x["item_id"])) : 0,
					"cardno", card == null ? 0 : card["cardno"], "elementType", card == null ? 0 : card["elementType"], "army_type", card == null ? 0 : card["army_type"]);
			}).ToList() } };
		}

		// The second story event's shop: its rows with what the player bought, the event's drop items the player holds.
		static Obj StoryEvent2Shop(Call c)
		{
			var shop = c.State.Section("story_event2");
			var drops = State.Ints(shop["drop_items"]);
			var info = new Obj { { "event_story2_id", shop["event_id"] }, { "date_info", shop["event_date"] }, { "date_after_start", string.Empty }, { "stage", 1 }, { "is_after", false } };
			for (int i = 0; i < drops.Count; i++) {
				info["drop_item" + (i + 1)] = c.User.Item(drops[i]);
			}
			return new Obj {
				{ "event_date", shop["event_date"] }, { "story_event_info", One(info) },
				{ "shop_item_list", ((List<object>)shop["shop"]).Cast<Obj>().Select(x => (object)With(Without(x, "present"), "buy_count", Bought(c, "story2", x))).ToList() }
			};
		}

		// Presents: gold (0), orb (1), a card (2), an item (4), jewels (5), medals (6), duel tickets (13).
		static Obj Receive(Call c, List<Obj> presents)
		{
			var results = new List<object>();
			foreach (var present in presents) {
				results.Add(Grant(c, present));
				c.User.Presents.Remove(present);
			}
			return new Obj { { "rescode", presents.Count == 0 ? 1 : 0 }, { "recv_list", results }, { "present_list", c.User.Presents }, { "user_base", One(c.User.Base) } };
		}

		// Gives the player what a present (or any reward of its form) holds. No "get_ability": no ability opens here, and the
		// client reads the first of a list that is sent.
		static Obj Grant(Call c, Obj present)
		{
			var user = c.User;
			int amount = Convert.ToInt32(present["amount"]);
			var result = new Obj { { "rescode", 0 }, { "get_cards", new List<object>() } };
			switch (Convert.ToInt32(present["contents_type"])) {
			case 1:
				user.Add("orb", amount);
				result["get_orb"] = amount;
				break;
			case 2:
				for (int i = 0; i < amount; i++) {
					((List<object>)result["get_cards"]).Add(c.State.CardDetail(user, c.State.AddCard(user, Convert.ToInt32(present["card_id"]))));
				}
				break;
			case 4:
				user.AddItem(Convert.ToInt32(present["item_id"]), amount);
				result["get_item"] = With(c.State.Find("items", "item_id", Convert.ToInt32(present["item_id"])) ?? new Obj(), "count", amount);
				break;
			case 5:
				user.Add("juel", amount);
				result["get_juel"] = amount;
				break;
			case 6:
				user.Add("medal", amount);
				result["get_medal"] = amount;
				break;
			case 13:
				user.Add("d_ticket", amount);
				result["get_duel_ticket"] = amount;
				break;
			default:
				user.Add("money", amount);
				result["get_money"] = amount;
				break;
			}
			return result;
		}

		// A gacha draw: the gacha's price in its currency ("juel", "money", "friend_point" or "gacha_point" of the
		// player's base), then "draws" cards (by the weights of its lineup, or as its special kind picks them, Gacha.cs);
		// each draw gives one gacha point, valid for 30 days from the first since they expired. Short of jewels: 2, of friend
		// points: 3. A limited gacha past its time or its draws: 4; its draws left are sent back. The reply's presents are the
		// draw's own.
		static Obj RunGacha(Call c)
		{
			var gacha = c.State.Find("gachas", "gacha_id", c.Int("gacha_id"));
			if (gacha == null || !gacha.ContainsKey("currency")) {
				return Rescode(1);
			}
			int amount = Math.Max(1, c.Int("amount"));
			if (!LimitOpen(c, gacha) || gacha.ContainsKey("time_limit_id") && Drawn(c, gacha) + amount > Convert.ToInt32(gacha["gacha_limit"])) {
				return Rescode(4);
			}
			string currency = (string)gacha["currency"];
			int cost = Convert.ToInt32(gacha["value"]) * amount;
			if (c.User.Get(currency) < cost) {
				return Rescode(currency == "friend_point" ? 3 : 2);
			}
			int draws = Convert.ToInt32(gacha["draws"]) * amount;
			var picks = Pick(c, gacha, draws);
			// A box or pool that cannot give the draws: rescode 4 (the client reloads the gacha list).
			if (picks == null) {
				return Rescode(4);
			}
			c.User.Add(currency, -cost);
			c.User.Add("gacha_point", draws);
			if (gacha.ContainsKey("time_limit_id")) {
				c.User.Settings["gacha_drawn_" + gacha["gacha_id"]] = Drawn(c, gacha) + amount;
			}
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			if (!c.User.Settings.ContainsKey("gp_limit_date") || Convert.ToInt64(c.User.Settings["gp_limit_date"]) < now) {
				c.User.Settings["gp_limit_date"] = now + 30 * 86400;
			}
			int presents = c.User.Presents.Count;
			var reply = new Obj { { "gacha_card_list", Draw(c, gacha, picks) }, { "user_base", One(c.User.Base) }, { "add_gacha_point", draws }, { "friend_point", c.User.Get("friend_point") }, { "gacha_limit", Limited(c, gacha)["gacha_limit"] } };
			AfterDraw(c, gacha, draws, reply);
			if (!reply.ContainsKey("present_list")) {
				reply["present_list"] = c.User.Presents.Skip(presents).Cast<object>().ToList();
			}
			return reply;
		}

		// A limited gacha (one with a "time_limit_id" of data.json's limits, Boot.cs) is open while that limit runs for the
		// player; each player may draw it "gacha_limit" times. The gacha list sends the draws left and the seconds left.
		static bool LimitOpen(Call c, Obj gacha)
		{
			return !gacha.ContainsKey("time_limit_id") || LimitLeft(c, Convert.ToInt32(gacha["time_limit_id"])) > 0;
		}

		static int Drawn(Call c, Obj gacha)
		{
			object drawn;
			return c.User.Settings.TryGetValue("gacha_drawn_" + gacha["gacha_id"], out drawn) ? Convert.ToInt32(drawn) : 0;
		}

		static Obj Limited(Call c, Obj gacha)
		{
			return gacha.ContainsKey("time_limit_id") ? With(gacha, "gacha_limit", Convert.ToInt32(gacha["gacha_limit"]) - Drawn(c, gacha), "gacha_time_limit", LimitLeft(c, Convert.ToInt32(gacha["time_limit_id"]))) : gacha;
		}

		static List<object> Draw(Call c, Obj gacha, List<int> cardIds)
		{
			c.User.Count("draw", cardIds.Count);
			return cardIds.Select(id => (object)c.State.CardDetail(c.User, c.State.AddCard(c.User, id))).ToList();
		}
	}
}
