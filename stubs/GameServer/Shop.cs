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
			On("ReceivePresent", c => Receive(c, c.User.Presents.Where(p => c.Ints("target_ids").Contains(Convert.ToInt32(p["present_id"]))).ToList()));
			On("ReceivePresentMulti", c => Receive(c, c.User.Presents.Where(p => c.Int("is_recv_card") == 1 || Convert.ToInt32(p["contents_type"]) != 2).Take(c.Int("num_recv") > 0 ? c.Int("num_recv") : int.MaxValue).ToList()));
			On("ReceivePresentAll", c => Receive(c, c.User.Presents.ToList()));

			On("GetGachaListEx", c => new Obj {
				{ "gacha_list", c.State.List("gachas").Cast<Obj>().Select(g => (object)Without(g, "lineup", "weights", "currency", "draws", "item_id", "rule")).ToList() },
				{ "gacha_point", c.User.Get("gacha_point") }, { "user_base", One(c.User.Base) }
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
			// A gacha paid with an item (the gacha ticket, the medals of data.json).
			On("RunItemGacha", c => {
				var gacha = c.State.List("gachas").Cast<Obj>().FirstOrDefault(g => g.ContainsKey("item_id") && Convert.ToInt32(g["item_id"]) == c.Int("item_id"));
				int amount = Math.Max(1, c.Int("amount"));
				if (gacha == null || c.User.Item(c.Int("item_id")) < amount) {
					return Rescode(1);
				}
				c.User.AddItem(c.Int("item_id"), -amount);
				return new Obj { { "gacha_card_list", Draw(c, gacha, Pick(c, gacha, amount)) }, { "user_base", One(c.User.Base) }, { "user_item_list", Items(c) } };
			});
			Empty("GetTowerShopItemList", "GetDuelShopItemList", "GetDuelEventShopList", "GetStoryEvent2ShopList", "GetDifficultEventShopList");

			// Exchange shop: items for medals.
			On("GetShopItemList", c => new Obj { { "shop_item_list", c.State.List("shop") } });
			On("BuyShopItem", c => {
				var item = c.State.Find("shop", "shop_id", c.Int("shop_id"));
				int amount = Math.Max(1, c.Int("amount"));
				if (item == null || c.User.Get("medal") < Convert.ToInt32(item["price"]) * amount) {
					return Rescode(1);
				}
				c.User.Add("medal", -Convert.ToInt32(item["price"]) * amount);
				c.User.AddItem(Convert.ToInt32(item["item_id"]), amount);
				return new Obj { { "user_base", One(c.User.Base) } };
			});
			// Gacha point shop: the points each gacha draw gives, for items.
			On("GetGPShopItemList", c => new Obj { { "item_list", c.State.List("gp_shop") } });
			On("BuyGPShopItem", c => {
				var item = c.State.Find("gp_shop", "shop_id", c.Int("shop_id"));
				int amount = Math.Max(1, c.Int("amount"));
				if (item == null || c.User.Get("gacha_point") < Convert.ToInt32(item["price"]) * amount) {
					return Rescode(1);
				}
				c.User.Add("gacha_point", -Convert.ToInt32(item["price"]) * amount);
				c.User.AddItem(Convert.ToInt32(item["item_id"]), Convert.ToInt32(item["amount"]) * amount);
				return new Obj { { "user_base", One(c.User.Base) } };
			});
			foreach (var refused in new[] { "BuyTowerShopItem", "BuyDuelShopItem", "BuyDuelEventShopItem", "BuyStoryEvent2ShopItem", "BuyDifficultEventShopItem" }) {
				On(refused, c => Rescode(1));
			}

			// Jewel shop: the products are listed, a purchase is never credited (rescode 3: the receipt is invalid).
			On("GetPaymentItemList", c => new Obj { { "payment_item_list", c.State.List("payment_items") } });
			On("GetPaymentItemListRakuten", c => new Obj { { "payment_item_list", c.State.List("payment_items") } });
			foreach (var payment in new[] { "PaymentAndroid", "PaymentIOS", "PaymentAndroidRakuten" }) {
				On(payment, c => new Obj { { "rescode", 3 }, { "juel", c.User.Get("juel") }, { "is_item", 0 } });
			}
			On("BuyFriendMax", c => {
				int cost = Convert.ToInt32(c.State.Section("server")["extend_card_juel"]);
				if (c.User.Get("juel") < cost) {
					return Rescode(1);
				}
				c.User.Add("juel", -cost);
				c.User.Add("friend_count_max", 5);
				return new Obj { { "user_base", One(c.User.Base) } };
			});
		}

		// Presents: gold (0), orb (1), a card (2), an item (4), jewels (5), medals (6).
		static Obj Receive(Call c, List<Obj> presents)
		{
			var results = new List<object>();
			foreach (var present in presents) {
				results.Add(Grant(c, present));
				c.User.Presents.Remove(present);
			}
			return new Obj { { "rescode", presents.Count == 0 ? 1 : 0 }, { "recv_list", results }, { "present_list", c.User.Presents }, { "user_base", One(c.User.Base) } };
		}

		// Gives the player what a present (or any reward of its form) holds.
		static Obj Grant(Call c, Obj present)
		{
			var user = c.User;
			int amount = Convert.ToInt32(present["amount"]);
			var result = new Obj { { "rescode", 0 }, { "get_cards", new List<object>() }, { "get_ability", new List<object>() } };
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
			default:
				user.Add("money", amount);
				result["get_money"] = amount;
				break;
			}
			return result;
		}

		// A gacha draw: the gacha's price in its currency ("juel", "money" or "gacha_point" of the player's base),
		// then "draws" cards (by the weights of its lineup, or as its special kind picks them, Gacha.cs); each draw
		// gives one gacha point.
		static Obj RunGacha(Call c)
		{
			var gacha = c.State.Find("gachas", "gacha_id", c.Int("gacha_id"));
			if (gacha == null || !gacha.ContainsKey("currency")) {
				return Rescode(1);
			}
			int amount = Math.Max(1, c.Int("amount"));
			string currency = (string)gacha["currency"];
			int cost = Convert.ToInt32(gacha["value"]) * amount;
			if (c.User.Get(currency) < cost) {
				return Rescode(2);
			}
			int draws = Convert.ToInt32(gacha["draws"]) * amount;
			var picks = Pick(c, gacha, draws);
			// A box or pool that cannot give the draws: rescode 4 (the client reloads the gacha list).
			if (picks == null) {
				return Rescode(4);
			}
			c.User.Add(currency, -cost);
			c.User.Add("gacha_point", draws);
			var reply = new Obj { { "gacha_card_list", Draw(c, gacha, picks) }, { "user_base", One(c.User.Base) }, { "add_gacha_point", draws }, { "present_list", c.User.Presents } };
			AfterDraw(c, gacha, draws, reply);
			return reply;
		}

		static List<object> Draw(Call c, Obj gacha, List<int> cardIds)
		{
			c.User.Count("draw", cardIds.Count);
			return cardIds.Select(id => (object)c.State.CardDetail(c.User, c.State.AddCard(c.User, id))).ToList();
		}
	}
}
