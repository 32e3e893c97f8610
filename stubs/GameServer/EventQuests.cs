// Stand-in of the game server: the event quests beside the world map ("events" of data.json, each an event with its
// stage of quests, or a list of stages, listed by its category: daily 1, story 3, drop 5, hero trial 11, special 101 (with
// the special cards it lends), super daily 104), the story event's points and rewards, the units' own hero quests, and the
// smelting of hero orbs into money.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static void RegisterEventQuests()
		{
			On("GetDailyQuestTop", c => new Obj { { "quest_list", Events(c, 1) } });
			On("GetEventDailyQuestTop", c => new Obj { { "quest_list", Events(c, 104) } });
			On("GetHeroUpgradeQuestTop", c => {
				bool first = !c.User.Visited.Contains("hero_trial");
				if (first) {
					c.User.Visited.Add("hero_trial");
				}
				return new Obj { { "quest_list", Events(c, 11) }, { "is_first_time", first ? 1 : 0 } };
			});
			// The special event (Round1): its quests and its special cards (its "sp_cards", a card and its level each), the
			// party it lends the player.
			On("GetEventRoundOneTop", c => {
				var ev = EventOf(c, c.Int("quest_event_id"), 101);
				var cards = ev != null && ev.ContainsKey("sp_cards") ? ((List<object>)ev["sp_cards"]).Cast<Obj>() : Enumerable.Empty<Obj>();
				return new Obj { { "event_quest_list", Events(c, 101) }, { "support_user_list", new List<object>() },
					{ "sp_card_list", cards.Select(card => (object)c.State.CardDetail(c.User, With(card, "user_card_id", 0L, "exp", 0, "awake", 0, "seed_hp", 0, "seed_atk", 0, "seed_def", 0))).ToList() } };
			});
			// The story event: its points from the quests cleared, the points and rewards gained since the top was last shown
			// (no boosts), and the next reward; the page's texts are the points held (text_1) and those still needed for the
			// next reward (text_2).
			On("GetStoryEventTop", c => {
				var ev = EventOf(c, c.Int("questlist_event_id"), 3);
				if (ev == null) {
					return Rescode(1);
				}
				string key = "event_" + ((Obj)ev["eventdata"])["questlist_event_id"];
				int points = c.User.Counter(key, false), seen = c.User.Counter(key + "_shown", false);
				c.User.Count(key + "_shown", points - seen);
				var rewards = ((List<object>)ev["rewards"]).Cast<Obj>().ToList();
				var next = rewards.FirstOrDefault(r => Convert.ToInt32(r["point"]) > points) ?? rewards.Last();
				return new Obj {
					{ "current_point", points }, { "get_point", points - seen }, { "get_point_boost_double", 0 }, { "get_point_boost_triple", 0 },
					{ "get_point_sp_unit", 0 }, { "get_reward_list", rewards.Where(r => Convert.ToInt32(r["point"]) > seen && Convert.ToInt32(r["point"]) <= points).Cast<object>().ToList() }, { "next_reward", One(next) },
					{ "text_1", points.ToString() }, { "text_2", Math.Max(0, Convert.ToInt32(next["point"]) - points).ToString() }, { "deco_url", new List<object>() }, { "gacha_id", 0 }, { "gacha_type", 0 },
					{ "story_event_info", One(new Obj { { "event_storyquest_id", ((Obj)ev["eventdata"])["questlist_event_id"] }, { "sp_card_ids", new List<object>() }, { "sp_card_point_rate", 1.0 } }) },
					{ "quest_list", One(EventQuest(c, ev)) }
				};
			});
			On("GetStoryEventTop2", c => {
				var ev = EventOf(c, 0, 3);
				return new Obj {
					{ "story_event_info", One(new Obj { { "event_story2_id", ((Obj)ev["eventdata"])["questlist_event_id"] }, { "date_info", string.Empty }, { "date_after_start", string.Empty }, { "stage", 1 }, { "is_after", false } }) },
					{ "quest_list", One(EventQuest(c, ev)) }, { "get_card", new List<object>() }
				};
			});
			On("GetEventCollaboTop", c => {
				var ev = EventOf(c, c.Int("quest_event_id"), 3);
				return new Obj { { "event_group_list", One(new Obj { { "event_data_list", EventQuest(c, ev) }, { "reward_list", new List<object>() } }) }, { "start_date_ut", ((Obj)ev["eventdata"])["start_date"] }, { "end_date_ut", ((Obj)ev["eventdata"])["end_date"] } };
			});

			// Hero quests: the story quest of each unit kind the player holds (its opening condition met).
			On("GetCardQuestList", c => new Obj { { "quest_list", c.State.List("hero_quests").Cast<Obj>().SelectMany(h => c.User.Cards.Where(x => Convert.ToInt32(c.State.MasterCard(Convert.ToInt32(x["card_id"]))["root_id"]) == Convert.ToInt32(h["card_root_id"])).Take(1).Select(x => {
				var master = c.State.MasterCard(Convert.ToInt32(x["card_id"]));
				return (object)With(h, "user_card_id", x["user_card_id"], "card_no", master["cardno"], "card_name", master["card_name"], "card_lv", x["level"], "army_type", master["army_type"],
					"elementType", master["elementType"], "rarity", master["rarity"], "require_msg", string.Empty);
			})).ToList() } });
			On("GetCardQuest", c => {
				var hero = c.State.List("hero_quests").Cast<Obj>().FirstOrDefault(h => Convert.ToInt32(h["card_root_id"]) == Convert.ToInt32((c.State.MasterCard(c.Int("card_id")) ?? new Obj { { "root_id", 0 } })["root_id"]));
				var quest = hero == null ? null : Quests(c).First(q => Convert.ToInt32(q["id"]) == Convert.ToInt32(hero["quest_id"]));
				return quest == null ? Rescode(1) : new Obj { { "quest_list", One(StageRow(c, (string)quest["name"], string.Empty, new List<Obj> { quest })) }, { "require_msg", hero["require_msg"] }, { "reward_msg", hero["reward_msg"] } };
			});

			// Smelting: hero orbs (the items of type 201, one of each element and a rainbow one) become money.
			On("GetSmeltingTop", c => new Obj { { "hero_orb_list", HeroOrbs(c) }, { "shop_sale_flag", 0 } });
			On("UseSmeltingItem", c => {
				int amount = c.Int("amount");
				var orb = c.State.Find("items", "item_id", c.Int("item_id"));
				if (orb == null || Convert.ToInt32(orb["item_type"]) != 201 || amount <= 0 || c.User.Item(c.Int("item_id")) < amount) {
					return Rescode(1);
				}
				c.User.AddItem(c.Int("item_id"), -amount);
				var reward = new Obj { { "contents_type", 0 }, { "contents_id", -1 }, { "item_id", 0 }, { "card_id", 0 }, { "amount", amount * Convert.ToInt32(c.State.Section("smelting")["money_per_orb"]) }, { "name", "ゴールド" } };
				Grant(c, reward);
				return new Obj { { "reward_list", One(reward) }, { "hero_orb_list", HeroOrbs(c) } };
			});
		}

		// The events of a category, each as EventQuestContainer (its event data and its stage).
		static List<object> Events(Call c, int category)
		{
			return c.State.List("events").Cast<Obj>().Where(e => Convert.ToInt32(((Obj)e["eventdata"])["category"]) == category).Select(e => (object)EventQuest(c, e)).ToList();
		}

		static Obj EventOf(Call c, int id, int category)
		{
			var events = c.State.List("events").Cast<Obj>().Where(e => Convert.ToInt32(((Obj)e["eventdata"])["category"]) == category).ToList();
			return events.FirstOrDefault(e => Convert.ToInt32(((Obj)e["eventdata"])["questlist_event_id"]) == id) ?? events.FirstOrDefault();
		}

		static Obj EventQuest(Call c, Obj ev)
		{
			var stages = ev["stage"] as List<object> ?? new List<object> { ev["stage"] };
			return new Obj { { "eventdata", ev["eventdata"] }, { "quest", stages.Cast<Obj>().Select(stage => (object)StageRow(c, (string)stage["name"], (string)stage["info"],
				Quests(c).Where(q => State.Ints(stage["quests"]).Contains(Convert.ToInt32(q["id"]))).ToList())).ToList() } };
		}

		// A stage of quests as QuestDataContainer reads it, with the player's clear marks.
		static Obj StageRow(Call c, string name, string info, List<Obj> quests)
		{
			return new Obj {
				{ "name", name }, { "info", info }, { "quest", quests.Select(QuestRow).ToList() }, { "reward", quests.Select(q => (object)(string)q["reward"]).ToList() },
				{ "ext_bundle_url", new List<object>() }, { "disp_new", quests.Any(q => !c.User.Cleared.ContainsKey(Convert.ToInt32(q["id"]))) },
				{ "disp_clear", quests.Select(q => (object)c.User.Cleared.ContainsKey(Convert.ToInt32(q["id"]))).ToList() },
				{ "disp_drop", quests.Select(q => (object)(Convert.ToInt32(q["drop_card_id"]) != 0)).ToList() }
			};
		}

		// A quest of an event with points: the points to the player, each reward reached to the present box; the drops of
		// the second story event.
		static void EventPoints(Call c, Obj quest)
		{
			var ev = c.State.List("events").Cast<Obj>().FirstOrDefault(e => Convert.ToInt32(((Obj)e["eventdata"])["questlist_event_id"]) == Convert.ToInt32(quest["event_id"]));
			// The second story event's quests drop its items, the price of its exchange shop (Shop.cs).
			var story2 = c.State.Section("story_event2");
			if (Convert.ToInt32(story2["event_id"]) == Convert.ToInt32(quest["event_id"])) {
				var drops = State.Ints(story2["drop_items"]);
				for (int i = 0; i < drops.Count; i++) {
					c.User.AddItem(drops[i], State.Ints(story2["drop_amounts"])[i]);
				}
			}
			if (ev == null || !ev.ContainsKey("points")) {
				return;
			}
			string key = "event_" + quest["event_id"];
			int before = c.User.Counter(key, false), points = Convert.ToInt32(ev["points"]);
			c.User.Count(key, points);
			foreach (Obj reward in ((List<object>)ev["rewards"]).Cast<Obj>().Where(r => Convert.ToInt32(r["point"]) > before && Convert.ToInt32(r["point"]) <= before + points)) {
				c.State.AddPresent(c.User, (Obj)reward["present"]);
			}
		}

		static List<object> HeroOrbs(Call c)
		{
			return Items(c).Cast<Obj>().Where(i => Convert.ToInt32(i["item_type"]) == 201).Cast<object>().ToList();
		}
	}
}
