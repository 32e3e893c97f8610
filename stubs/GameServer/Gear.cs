// Stand-in of the game server: what the player's units wear and grow beside their level: artifacts (badges) in five
// slots, abilities (one a unit), and the garden's trees fed with mana.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static void RegisterGear()
		{
			// Artifacts: a unit wears at most one of each kind (rescode 2); the material raises the power 0.5 a use
			// (a batch of 5 for the kinds from 5 on), and the power its grade.
			On("GetUserBadgeList", c => With(CardLists(c), "user_badge_list", Badges(c)));
			On("BuyBadgeMax", c => {
				var server = c.State.Section("server");
				int cost = Convert.ToInt32(server["badge_max_juel"]), step = Convert.ToInt32(server["badge_max_step"]);
				if (c.User.Get("badge_count_max") + step > c.User.Get("badge_count_max_ex")) {
					return Rescode(1101);
				}
				if (c.User.Get("juel") < cost) {
					return Rescode(1001);
				}
				c.User.Add("juel", -cost);
				c.User.Add("badge_count_max", step);
				return new Obj { { "user_base", One(c.User.Base) } };
			});
			On("EquipBadge", c => {
				var badge = c.User.Badge(c.Long("user_badge_id"));
				var card = c.User.Card(c.Long("user_card_id"));
				if (badge == null || card == null) {
					return Rescode(1);
				}
				if (c.Int("equipflg") == 0) {
					Wear(badge, -1, -1);
				} else {
					var ids = Enumerable.Range(0, 5).Select(pos => c.User.Badges.FirstOrDefault(b => Worn(b, card, pos))).Select(b => b == null ? -1L : Convert.ToInt64(b["user_badge_id"])).ToArray();
					ids[c.Int("position")] = c.Long("user_badge_id");
					return EquipBadges(c, card, ids);
				}
				return With(CardLists(c), "user_badge_list", Badges(c));
			});
			On("EquipBadgeMulti", c => {
				var card = c.User.Card(c.Long("user_card_id"));
				var ids = c.Ints("user_badge_ids").Select(i => (long)i).ToArray();
				return card == null || ids.Length != 5 ? Rescode(1) : EquipBadges(c, card, ids);
			});
			On("UpdateBadgeLock", c => {
				var badge = c.User.Badge(c.Long("user_badge_id"));
				if (badge == null) {
					return Rescode(1);
				}
				badge["protect"] = c.Int("lockflg") == 1 ? 1 : 0;
				return new Obj { { "is_lock", badge["protect"] } };
			});
			// Sale: a locked or worn artifact is refused; each gives its price ("cost").
			On("PayoutBadge", c => {
				var badges = c.Ints("user_badge_ids").Select(id => c.User.Badge(id)).ToList();
				if (badges.Count == 0 || badges.Any(b => b == null || Convert.ToInt32(b["protect"]) == 1 || Convert.ToInt64(b["user_card_id"]) != -1)) {
					return Rescode(1);
				}
				foreach (var badge in badges) {
					c.User.Add("money", Convert.ToInt32(badge["cost"]));
					c.User.Badges.Remove(badge);
				}
				return new Obj { { "money", c.User.Get("money") }, { "user_badge_list", Badges(c) } };
			});
			On("GetBadgeCompositionItem", c => {
				var badge = c.User.Badge(c.Long("user_badge_id"));
				return badge == null ? Rescode(1) : BadgeMaterial(c, badge);
			});
			On("CompositionBadge", c => {
				var badge = c.User.Badge(c.Long("user_badge_id"));
				int used = c.Int("num_item"), item = Convert.ToInt32(c.State.Data["badge_item_id"]);
				if (badge == null || used <= 0 || used > Convert.ToInt32(BadgeMaterial(c, badge)["max_num"]) || c.User.Item(item) < used) {
					return Rescode(1);
				}
				c.User.AddItem(item, -used);
				double power = Convert.ToDouble(badge["power"]) + 0.5 * (used / BadgeBatch(badge));
				badge["power"] = power;
				badge["rarity"] = power >= 16 ? 5 : power >= 11 ? 4 : power >= 6 ? 3 : 2;
				return With(BadgeMaterial(c, badge), "user_card_list", CardLists(c)["user_card_list"], "user_badge_list", Badges(c), "user_item_list", Items(c));
			});

			// Abilities: one worn by a unit; each crystal raises the level by one.
			On("GetAbilityList", c => new Obj { { "ability_list", c.User.Abilities } });
			On("EquipAbility", c => {
				var ability = c.User.Abilities.FirstOrDefault(a => Convert.ToInt64(a["card_ability_id"]) == c.Long("card_ability_id"));
				if (ability == null || (c.Int("equipflg") == 1 && c.User.Card(c.Long("user_card_id")) == null)) {
					return Rescode(1);
				}
				if (c.Int("equipflg") == 1) {
					foreach (var worn in c.User.Abilities.Where(a => Convert.ToInt64(a["user_card_id"]) == c.Long("user_card_id"))) {
						worn["user_card_id"] = -1L;
					}
				}
				ability["user_card_id"] = c.Int("equipflg") == 1 ? c.Long("user_card_id") : -1L;
				return new Obj { { "ability_list", c.User.Abilities } };
			});
			On("GetCompositionAbility", c => {
				var ability = c.User.Abilities.FirstOrDefault(a => Convert.ToInt64(a["card_ability_id"]) == c.Long("card_ability_id"));
				return ability == null ? Rescode(1) : new Obj { { "ability_info", AbilityLevels(c, ability).Select(l => (object)With(l, "card_ability_id", ability["card_ability_id"])).ToList() } };
			});
			On("CompositionAbility", c => {
				var ability = c.User.Abilities.FirstOrDefault(a => Convert.ToInt64(a["card_ability_id"]) == c.Long("card_ability_id"));
				int used = c.Int("num_item"), item = Convert.ToInt32(c.State.Data["ability_item_id"]);
				if (ability == null || used <= 0 || c.User.Item(item) < used || Convert.ToInt32(ability["ability_level"]) + used > Convert.ToInt32(ability["ability_level_max"])) {
					return Rescode(1);
				}
				c.User.AddItem(item, -used);
				var level = AbilityLevels(c, ability)[Convert.ToInt32(ability["ability_level"]) + used];
				foreach (var key in new[] { "ability_level", "summary", "json" }) {
					ability[key] = level[key];
				}
				return new Obj { { "ability_list", c.User.Abilities }, { "user_item_list", Items(c) } };
			});

			// Garden: mana fed to a tree is its exp; "exp_per_level" times the level raises it, up to its max level (the
			// mana left over is kept), and each level adds one to its effect.
			On("GetGardenTop", c => new Obj { { "self", One(new Obj { { "GardenTrees", Garden(c, "trees") }, { "garden_mana", Garden(c, "mana") } }) } });
			On("AddGardenMana", c => {
				var tree = Garden(c, "trees").Cast<Obj>().FirstOrDefault(t => Convert.ToInt32(t["tree_id"]) == c.Int("tree_id"));
				var mana = tree == null ? null : Garden(c, "mana").Cast<Obj>().FirstOrDefault(m => Convert.ToInt32(m["mana_id"]) == Convert.ToInt32(tree["mana_id"]));
				int count = c.Int("count");
				if (mana == null || count <= 0 || count > Convert.ToInt32(mana["mana_count"])) {
					return Rescode(1);
				}
				int perLevel = Convert.ToInt32(c.State.Section("garden")["exp_per_level"]);
				while (count > 0 && Convert.ToInt32(tree["tree_level"]) < Convert.ToInt32(tree["tree_max_level"])) {
					int used = Math.Min(count, Convert.ToInt32(tree["next_exp"]));
					count -= used;
					mana["mana_count"] = Convert.ToInt32(mana["mana_count"]) - used;
					tree["exp"] = Convert.ToInt32(tree["exp"]) + used;
					tree["next_exp"] = Convert.ToInt32(tree["next_exp"]) - used;
					if (Convert.ToInt32(tree["next_exp"]) == 0) {
						tree["tree_level"] = Convert.ToInt32(tree["tree_level"]) + 1;
						tree["tree_effect_value"] = Convert.ToDouble(tree["tree_effect_value"]) + 1.0;
						Effect(c, tree);
						tree["next_exp"] = Convert.ToInt32(tree["tree_level"]) < Convert.ToInt32(tree["tree_max_level"]) ? perLevel * Convert.ToInt32(tree["tree_level"]) : 0;
					}
				}
				return new Obj { { "GardenTrees", One(tree) }, { "garden_mana", One(mana) } };
			});
		}

		static List<object> Badges(Call c) { return c.User.Badges.Cast<object>().ToList(); }

		static bool Worn(Obj badge, Obj card, int position)
		{
			return Convert.ToInt64(badge["user_card_id"]) == Convert.ToInt64(card["user_card_id"]) && Convert.ToInt32(badge["position"]) == position;
		}

		static void Wear(Obj badge, long userCardId, int position)
		{
			badge["user_card_id"] = userCardId;
			badge["position"] = position;
		}

		// The five slots of a unit at once (-1 an empty slot); an artifact worn by another unit moves to this one.
		static Obj EquipBadges(Call c, Obj card, long[] ids)
		{
			var badges = ids.Select(id => id == -1 ? null : c.User.Badge(id)).ToList();
			if (badges.Where((b, i) => ids[i] != -1 && b == null).Any()) {
				return Rescode(1);
			}
			var worn = badges.Where(b => b != null).ToList();
			if (worn.Select(b => b["badge_id"]).Distinct().Count() != worn.Count) {
				return Rescode(2);
			}
			foreach (var badge in c.User.Badges.Where(b => Convert.ToInt64(b["user_card_id"]) == Convert.ToInt64(card["user_card_id"]))) {
				Wear(badge, -1, -1);
			}
			for (int pos = 0; pos < 5; pos++) {
				if (badges[pos] != null) {
					Wear(badges[pos], Convert.ToInt64(card["user_card_id"]), pos);
				}
			}
			return With(CardLists(c), "user_badge_list", Badges(c));
		}

		static int BadgeBatch(Obj badge) { return Convert.ToInt64(badge["badge_id"]) >= 5 ? 5 : 1; }

		// The material of an artifact, and how many can still be used before its power is at its max.
		static Obj BadgeMaterial(Call c, Obj badge)
		{
			int item = Convert.ToInt32(c.State.Data["badge_item_id"]);
			var master = c.State.Find("items", "item_id", item);
			int max = (int)((Convert.ToDouble(badge["power_max"]) - Convert.ToDouble(badge["power"])) / 0.5) * BadgeBatch(badge);
			return new Obj {
				{ "max_num", Math.Max(0, max) },
				{ "badge_item_list", One(new Obj {
					{ "badge_id", badge["badge_id"] }, { "user_badge_id", badge["user_badge_id"] }, { "user_id", c.User.Id }, { "item_id", item }, { "item_name", master["item_name"] },
					{ "item_type", master["item_type"] }, { "item_text", master["item_text"] }, { "rarity", master["rarity"] }, { "elementType", 0 }, { "count", c.User.Item(item) }
				}) }
			};
		}

		static List<Obj> AbilityLevels(Call c, Obj ability)
		{
			return c.State.List("abilities").Cast<Obj>().Where(a => Convert.ToInt32(a["root_id"]) == Convert.ToInt32(ability["root_id"])).OrderBy(a => Convert.ToInt32(a["ability_level"])).ToList();
		}

		// A tree's effect told with its value (data.json's text of the tree holds its place).
		static void Effect(Call c, Obj tree)
		{
			var text = (string)((List<object>)c.State.Section("garden")["trees"]).Cast<Obj>().First(t => Convert.ToInt32(t["tree_id"]) == Convert.ToInt32(tree["tree_id"]))["tree_effect_desc"];
			tree["tree_effect_desc"] = string.Format(text, tree["tree_effect_value"]);
		}

		// The garden of a player (trees and mana), made from data.json on first use.
		static List<object> Garden(Call c, string key)
		{
			if (!c.User.Settings.ContainsKey("garden_" + key)) {
				var garden = c.State.Section("garden");
				foreach (var part in new[] { "trees", "mana" }) {
					c.User.Settings["garden_" + part] = Json.Copy(garden[part]);
				}
				foreach (Obj tree in (List<object>)c.User.Settings["garden_trees"]) {
					tree["next_exp"] = Convert.ToInt32(garden["exp_per_level"]) * Convert.ToInt32(tree["tree_level"]);
					Effect(c, tree);
				}
			}
			return (List<object>)c.User.Settings["garden_" + key];
		}
	}
}
