// Stand-in of the game server: the player's units (list, decks, leader and supporter, power-up, evolution, sale, lock)
// and items.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static void RegisterUnits()
		{
			On("GetUserCardList", c => CardLists(c));
			On("UpdateDeck", c => {
				var user = c.User;
				long userCardId = c.Long("user_card_id");
				int deckId = c.Int("deck_id"), pos = c.Int("pos");
				// A user_card_id of -1 (or 0) empties the place.
				if (userCardId > 0 && user.Card(userCardId) == null) {
					return Rescode(1);
				}
				user.Decks.RemoveAll(d => Convert.ToInt32(d["deck_id"]) == deckId && (Convert.ToInt32(d["pos"]) == pos || Convert.ToInt64(d["user_card_id"]) == userCardId));
				if (userCardId > 0) {
					bool active = user.Decks.Any(d => Convert.ToInt32(d["deck_id"]) == deckId && Convert.ToInt32(d["is_active"]) == 1) || !user.Decks.Any();
					user.Decks.Add(new Obj { { "user_id", user.Id }, { "deck_id", deckId }, { "pos", pos }, { "user_card_id", userCardId }, { "is_active", active ? 1 : 0 } });
				}
				return new Obj { { "user_deck_list", user.Decks } };
			});
			On("SetLeaderUserCardId", c => Leader(c, c.Long("leader_user_card_id")));
			On("SetLeaderUserCardIdEx", c => Leader(c, c.Long("leader_card_id")));
			On("SetIconCardId", c => {
				if (!c.User.Cards.Any(x => Convert.ToInt32(x["card_id"]) == c.Int("icon_card_id"))) {
					return Rescode(1);
				}
				c.User.Base["leader_card_id"] = c.Int("icon_card_id");
				return new Obj { { "icon_card_id", c.Int("icon_card_id") } };
			});
			On("SetSupportUserCardId", c => Supporter(c, "support", c.Long("support_user_card_id")));
			On("SetGvgSupportUserCardId", c => Supporter(c, "gvg_support", c.Long("support_user_card_id")));
			On("UpdateCardLock", c => {
				var card = c.User.Card(c.Long("usercard_id"));
				if (card == null) {
					return Rescode(1);
				}
				card["protect"] = c.Int("lockflag") == 1 ? 1 : 0;
				return new Obj { { "is_lock", card["protect"] } };
			});
			// Sale: locked units and units set as leader/supporter are refused (rescode 1); a unit sold leaves its decks (the
			// client asks the player first).
			On("PayoutCard", c => {
				var user = c.User;
				var cards = c.Ints("user_card_ids").Select(id => user.Card(id)).ToList();
				if (cards.Count == 0 || cards.Any(x => x == null || Convert.ToInt32(x["protect"]) == 1 || InUse(user, Convert.ToInt64(x["user_card_id"])))) {
					return Rescode(1);
				}
				foreach (var card in cards) {
					user.Add("money", Convert.ToInt32(c.State.MasterCard(Convert.ToInt32(card["card_id"]))["sell_price"]) * Convert.ToInt32(card["level"]));
					user.Cards.Remove(card);
					user.Decks.RemoveAll(d => Convert.ToInt64(d["user_card_id"]) == Convert.ToInt64(card["user_card_id"]));
				}
				return With(CardLists(c), "money", user.Get("money"));
			});
			// Power-up: money buys card exp up to the total of the level asked for (the card exp table).
			On("CompositionCardEx", c => Compose(c, c.Int("after_lv")));
			On("CompositionCard", c => Compose(c, 0));
			// Evolution: a card at its max level becomes its evolved form at level 1, for the money of its sell price times
			// ten (refused with the client's codes: 2 nothing to evolve into, 12 below the max level, 5 money short).
			On("GetEvolutionInfo", c => {
				var card = c.User.Card(c.Long("user_card_id"));
				var master = card == null ? null : c.State.MasterCard(Convert.ToInt32(card["card_id"]));
				var evolved = master == null ? null : c.State.MasterCard(Convert.ToInt32(master["evo_card_id"]));
				return new Obj { { "evolution_after_card", evolved == null ? new List<object>() : One(evolved) }, { "user_item_list", Items(c) } };
			});
			On("EvolutionCard", c => {
				var user = c.User;
				var card = user.Card(c.Long("user_card_id"));
				var master = card == null ? null : c.State.MasterCard(Convert.ToInt32(card["card_id"]));
				if (master == null || c.State.MasterCard(Convert.ToInt32(master["evo_card_id"])) == null) {
					return Rescode(2);
				}
				if (Convert.ToInt32(card["level"]) < Convert.ToInt32(master["max_level"])) {
					return Rescode(12);
				}
				int cost = Convert.ToInt32(master["sell_price"]) * 10;
				if (user.Get("money") < cost) {
					return Rescode(5);
				}
				user.Add("money", -cost);
				card["card_id"] = master["evo_card_id"];
				user.Seen.Add(Convert.ToInt32(card["card_id"]));
				card["level"] = 1;
				card["exp"] = 0;
				return With(CardLists(c), "money", user.Get("money"), "result_card_list", One(c.State.CardDetail(user, card)), "user_item_list", Items(c));
			});
			// Upgrade (sublimation): one upgrade level for the card, up to its max_upgrade_level, paid with the two materials of
			// data.json's "upgrade" (refused: 2 no such card, 3 at its max, 7 materials short).
			On("GetUpgradeInfo", c => {
				var card = c.User.Card(c.Long("user_card_id"));
				if (card == null) {
					return Rescode(1);
				}
				var after = c.State.CardDetail(c.User, card);
				after["upgrade_level"] = Convert.ToInt32(card.ContainsKey("upgrade_level") ? card["upgrade_level"] : 0) + 1;
				return new Obj {
					{ "upgrade_after_card", One(after) }, { "user_item_list", Items(c) },
					{ "upgrade_info", One(With(c.State.Section("upgrade"), "base_id", card["card_id"])) }
				};
			});
			On("UpgradeCard", c => {
				var user = c.User;
				var card = user.Card(c.Long("user_card_id"));
				var rule = c.State.Section("upgrade");
				int level = card != null && card.ContainsKey("upgrade_level") ? Convert.ToInt32(card["upgrade_level"]) : 0;
				var materials = new[] { 1, 2 }.Select(i => (item: Convert.ToInt32(rule["material" + i]), num: Convert.ToInt32(rule["neednum" + i]))).ToList();
				if (card == null) {
					return Rescode(2);
				}
				var master = c.State.MasterCard(Convert.ToInt32(card["card_id"]));
				if (level >= (master.ContainsKey("max_upgrade_level") ? Convert.ToInt32(master["max_upgrade_level"]) : 0)) {
					return Rescode(3);
				}
				if (materials.Any(m => user.Item(m.item) < m.num)) {
					return Rescode(7);
				}
				foreach (var m in materials) {
					user.AddItem(m.item, -m.num);
				}
				card["upgrade_level"] = level + 1;
				return With(CardLists(c), "result_card_list", One(c.State.CardDetail(user, card)), "user_item_list", Items(c));
			});
			On("ExtendCardMax", c => {
				int cost = Convert.ToInt32(c.State.Section("server")["extend_card_juel"]);
				if (c.User.Get("juel") < cost) {
					return Rescode(1);
				}
				c.User.Add("juel", -cost);
				c.User.Settings["card_max"] = CardMax(c) + 5;
				return new Obj();
			});
			// The card book: every card the player has had.
			On("GetZukanCardList", c => {
				var seen = c.User.Seen.Union(c.User.Cards.Select(x => Convert.ToInt32(x["card_id"]))).OrderBy(id => id);
				return new Obj { { "all_card_num", c.State.List("cards").Count }, { "zukan_card_list", seen.Select(id => (object)With(c.State.MasterCard(id), "level", 1)).ToList() } };
			});
			On("GetUserItemList", c => new Obj { { "user_item_list", Items(c) } });
			// Items used on a unit: a seed (29 HP, 30 attack, 31 defense) adds one to that stat's seed up to the card's seed_max;
			// an awakening piece (16-21, ★2-★7, for the rarities 1-6) one awakening up to awake_max, for a unit that can awaken.
			On("UseSeedItem", c => {
				var card = c.User.Card(c.Long("user_card_id"));
				int amount = Math.Max(1, c.Int("amount"));
				string stat = c.Int("item_id") == 29 ? "seed_hp" : c.Int("item_id") == 30 ? "seed_atk" : c.Int("item_id") == 31 ? "seed_def" : null;
				if (card == null || stat == null || c.User.Item(c.Int("item_id")) < amount
					|| Convert.ToInt32(card[stat]) + amount > Convert.ToInt32(c.State.MasterCard(Convert.ToInt32(card["card_id"]))["seed_max"])) {
					return Rescode(1);
				}
				c.User.AddItem(c.Int("item_id"), -amount);
				card[stat] = Convert.ToInt32(card[stat]) + amount;
				return new Obj { { "user_item_list", Items(c) }, { "user_card_list", CardLists(c)["user_card_list"] } };
			});
			On("UseAwakeItem", c => {
				var card = c.User.Card(c.Long("user_card_id"));
				var master = card == null ? null : c.State.MasterCard(Convert.ToInt32(card["card_id"]));
				int amount = Math.Max(1, c.Int("amount"));
				if (master == null || Convert.ToInt32(master["is_awake"]) == 0 || c.Int("item_id") != Convert.ToInt32(master["rarity"]) + 15 || c.User.Item(c.Int("item_id")) < amount
					|| Convert.ToInt32(card["awake"]) + amount > Convert.ToInt32(master["awake_max"])) {
					return Rescode(1);
				}
				c.User.AddItem(c.Int("item_id"), -amount);
				card["awake"] = Convert.ToInt32(card["awake"]) + amount;
				return new Obj { { "user_item_list", Items(c) }, { "user_card_list", CardLists(c)["user_card_list"] } };
			});
			// Support decks: the unit each player lends (the supporter).
			On("GetSupportDeck", c => new Obj { { "user_deck_list", SupportDecks(c) } });
			On("UpdateSupportDeck", c => {
				if (!c.User.Settings.ContainsKey("support_deck")) {
					c.User.Settings["support_deck"] = new Obj();
				}
				((Obj)c.User.Settings["support_deck"])[c.Int("deck_id") + ":" + c.Int("pos")] = c.Ints("user_card_ids").Select(id => (long)id).ToList();
				return new Obj { { "user_deck_list", SupportDecks(c) } };
			});
			// The automatic choice for a party member: the party's units (and those supporting its other members) left out.
			On("GetAutoSupportDeck", c => {
				var kept = c.User.Settings.TryGetValue("support_deck", out object decks) ? (Obj)decks : new Obj();
				var busy = c.User.Decks.Where(d => Convert.ToInt32(d["deck_id"]) == c.Int("deck_id")).Select(d => Convert.ToInt64(d["user_card_id"]))
					.Concat(kept.Where(k => k.Key.StartsWith(c.Int("deck_id") + ":") && k.Key != c.Int("deck_id") + ":" + c.Int("pos")).SelectMany(k => (List<long>)k.Value));
				return new Obj { { "quest_deck_list", AutoSupport(c, busy) } };
			});
			On("GetAutoSupportDeckFromIds", c => new Obj { { "quest_deck_list", AutoSupport(c, c.Ints("deck_card_ids").Select(id => (long)id)) } });
		}

		static Obj CardLists(Call c)
		{
			return new Obj {
				{ "user_card_limit", CardMax(c) }, { "user_deck_list", c.User.Decks },
				{ "user_card_list", c.User.Cards.Select(x => (object)c.State.CardDetail(c.User, x)).ToList() }
			};
		}

		static int CardMax(Call c)
		{
			return c.User.Settings.ContainsKey("card_max") ? Convert.ToInt32(c.User.Settings["card_max"]) : Convert.ToInt32(c.State.Section("server")["card_max"]);
		}

		static bool InUse(User user, long userCardId)
		{
			return new[] { "leader_user_card_id", "support_user_card_id", "gvg_support_user_card_id" }.Any(k => Convert.ToInt64(user.Base[k]) == userCardId);
		}

		static Obj Leader(Call c, long userCardId)
		{
			var card = c.User.Card(userCardId);
			if (card == null) {
				return Rescode(1);
			}
			c.User.Base["leader_user_card_id"] = userCardId;
			c.User.Base["leader_card_id"] = card["card_id"];
			return new Obj { { "leader_card_id", card["card_id"] } };
		}

		static Obj Supporter(Call c, string kind, long userCardId)
		{
			var card = c.User.Card(userCardId);
			if (card == null) {
				return Rescode(1);
			}
			c.User.Base[kind + "_user_card_id"] = userCardId;
			c.User.Base[kind + "_card_id"] = card["card_id"];
			return new Obj { { "support_card_id", card["card_id"] } };
		}

		static Obj Compose(Call c, int afterLevel)
		{
			var user = c.User;
			var card = user.Card(c.Long("user_card_id"));
			if (card == null) {
				return Rescode(1);
			}
			int maxLevel = Convert.ToInt32(c.State.MasterCard(Convert.ToInt32(card["card_id"]))["max_level"]);
			int level = Convert.ToInt32(card["level"]), exp = Convert.ToInt32(card["exp"]);
			var target = c.State.List("exp_tbl").Cast<Obj>().FirstOrDefault(r => Convert.ToInt32(r["lv"]) == (afterLevel > 0 ? afterLevel : level + 1));
			if (target == null || Convert.ToInt32(target["lv"]) > maxLevel || Convert.ToInt32(target["lv"]) <= level) {
				return Rescode(3);
			}
			int cost = Convert.ToInt32(target["total"]) - exp;
			if (user.Get("money") < cost) {
				return Rescode(2);
			}
			user.Add("money", -cost);
			card["exp"] = target["total"];
			card["level"] = c.State.CardLevel(Convert.ToInt32(target["total"]), maxLevel);
			user.Count("powerup");
			return With(CardLists(c), "money", user.Get("money"));
		}

		// The units that best support user_card_id: none of the busy ones nor a card of theirs, of the element asked for (-1
		// any), by their bonus to it of the stat asked for (0 HP, 1 attack, 2 defense), as many as it has slots.
		static List<object> AutoSupport(Call c, IEnumerable<long> busy)
		{
			var member = c.User.Card(c.Long("user_card_id"));
			if (member == null) {
				return new List<object>();
			}
			var target = c.State.CardDetail(c.User, member);
			var taken = busy.Append(c.Long("user_card_id")).ToList();
			var cards = taken.Select(id => c.User.Card(id)).Where(x => x != null).Select(x => Convert.ToInt32(x["card_id"])).ToList();
			string stat = new[] { "hp", "atk", "def" }[Math.Clamp(c.Int("target_param"), 0, 2)];
			return c.User.Cards.Where(x => !taken.Contains(Convert.ToInt64(x["user_card_id"])) && !cards.Contains(Convert.ToInt32(x["card_id"])))
				.Select(x => c.State.CardDetail(c.User, x)).Where(d => c.Int("target_element") < 0 || Convert.ToInt32(d["elementType"]) == c.Int("target_element"))
				.OrderByDescending(d => Convert.ToInt32(d[(Convert.ToInt32(d["army_type"]) == Convert.ToInt32(target["army_type"]) ? "sp_add_army_" : "sp_add_normal_") + stat]))
				.Take(Convert.ToInt32(target["support_num"])).Select(d => d["user_card_id"]).ToList();
		}

		static List<object> Items(Call c)
		{
			return c.State.List("items").Cast<Obj>().Select(i => (object)With(i, "count", c.User.Item(Convert.ToInt32(i["item_id"])))).ToList();
		}

		// Each party member with the units set to support it in their slots (UpdateSupportDeck's, -1 an empty slot, kept by
		// "deck:pos").
		static List<object> SupportDecks(Call c)
		{
			var supports = c.User.Settings.TryGetValue("support_deck", out object kept) ? (Obj)kept : new Obj();
			return c.User.Decks.Where(d => c.User.Card(Convert.ToInt64(d["user_card_id"])) != null).Select(d => (object)new Obj {
				{ "card_param", With(c.State.CardDetail(c.User, c.User.Card(Convert.ToInt64(d["user_card_id"]))), "deck_id", d["deck_id"], "deck_pos", d["pos"]) },
				{ "support_card_list", (supports.TryGetValue(d["deck_id"] + ":" + d["pos"], out object ids) ? (List<long>)ids : new List<long>())
					.Select((id, slot) => c.User.Card(id) == null ? null : With(c.State.CardDetail(c.User, c.User.Card(id)), "sp_support_pos", slot)).Where(x => x != null).Cast<object>().ToList() }
			}).ToList();
		}
	}
}
