// Stand-in of the game server: the world map, its quests (supporters, start, battle, clear, drops) and the stories.
// A stage of the world holds one quest for each difficulty (easy, normal, hard); a stage's quests are open when the easy
// quest of the stage before it is cleared; each costs stamina ("hp") and gives exp, money and its drop card when cleared.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static void RegisterQuests()
		{
			On("GetQuestListCompress", c => new Obj { { "questlist", One(new Obj { { "country", c.State.Section("world")["country"] }, { "area", Cities(c).Where(city => CityOpen(c, city)).Select(city => (object)new Obj { { "area", City(city) }, { "quest", Stages(c, city) } }).ToList() } }) }, { "user_base", One(c.User.Base) }, { "raid_info", One(RaidInfo(c)) },
				{ "dailylist", Events(c, 1) }, { "storylist", Events(c, 3) }, { "droplist", Events(c, 5) }, { "splist", Events(c, 101) } });
			On("GetNormalQuestList", c => new Obj { { "user_base", One(c.User.Base) } });
			On("GetWorldCity", c => new Obj {
				{ "user_base", One(c.User.Base) },
				{ "world_city_list", Cities(c).Where(city => CityOpen(c, city)).Select(city => (object)new Obj { { "world_city_id", city["id"] }, { "name", city["name"] } }).ToList() }
			});
			On("GetWorldArea", c => new Obj {
				{ "world_area_list", Cities(c).Where(city => Convert.ToInt32(city["id"]) == c.Int("world_city_id") && CityOpen(c, city)).Select(city => (object)new Obj {
					{ "world_area_id", city["id"] }, { "number", city["number"] }, { "world_city_id", city["id"] }, { "name", city["name"] },
					{ "summary", city["summary"] }, { "element", city["element"] }, { "reward", city["reward"] }, { "reward_hard", string.Empty },
					{ "normal_list", Stages(c, city) }, { "hard_list", new List<object>() }
				}).ToList() }
			});
			// Supporters (the war's too): the other players, friends first.
			On("GetQuestSupporterList", c => new Obj { { "support_user_list", c.State.Users.Where(u => u != c.User && u.Cards.Count > 0).OrderBy(u => c.User.Friends.Contains(u.Id) ? 0 : 1).Select(u => (object)Supporter(c, u)).ToList() } });
			On("GetGvgQuestSupporterList", c => table["GetQuestSupporterList"](c));
			On("StartQuest", StartQuest);
			// The start of any battle but the duel's and the tower's (the quests', raid's, musou's, guild war's).
			On("ProcessQuest2", c => c.User.Quest == null ? Rescode(1) : new Obj());
			On("ProcessQuest", c => InBattle(c, "quest") == null ? Rescode(1) : new Obj());
			On("ClearQuest", ClearQuest);
			// Defeat: the quest ends with nothing gained (the stamina stays spent).
			On("GameOver", c => {
				c.User.Quest = null;
				return new Obj();
			});
			On("ContinueQuest", c => {
				int cost = Convert.ToInt32(c.State.Section("server")["continue_juel"]);
				if (c.User.Quest == null || c.User.Get("juel") < cost) {
					return new Obj { { "rescode", c.User.Quest == null ? 1 : 2 }, { "juel", c.User.Get("juel") } };
				}
				c.User.Add("juel", -cost);
				return new Obj { { "juel", c.User.Get("juel") } };
			});
			On("SendQuestRecord", c => new Obj());
			On("GetNovel", c => {
				object novel;
				if (!c.State.Section("novels").TryGetValue(c.Str("novel_id"), out novel)) {
					return Rescode(1);
				}
				var n = (Obj)novel;
				return new Obj { { "noveldata", n["data"] }, { "loadimglist", n["img"] }, { "loadbgilist", n["bgi"] }, { "loadbgmlist", n["bgm"] } };
			});
			// The story library: the stories of the quests cleared, each a chapter of its story before and after ("0.0": none).
			On("GetQuestNovelListCompress", c => new Obj { { "normal_list", One(new Obj {
				{ "event_title", c.State.Section("world")["story_title"] },
				{ "chapter", Quests(c).Where(q => c.User.Cleared.ContainsKey(Convert.ToInt32(q["id"])) && ((string)q["novel_prev"] != "0.0" || (string)q["novel_after"] != "0.0"))
					.Select(q => (object)new Obj { { "chapter_title", q["name"] }, { "novel_no", new List<object> { q["novel_prev"], q["novel_after"] } } }).ToList() }
			}) } });
			On("GetQuestNovelList", c => new Obj());
			Empty("GetEventExtraTop", "GetEventList", "GetSpCardList", "GetSpSupporterList");
			// Skipping a quest with skip items ("quest_skip" of data.json: the item, how many a skip needs, how many a player
			// may hold): each skip costs the quest's stamina and gives its exp and money, and counts as its clear (the client
			// offers the skip by the quest's reward entry, cleared or not, and reads no refusal). GetQuestSkipItem answers
			// 2 when the player holds none, 1 when more than the most.
			On("GetQuestSkipItem", c => {
				var skip = SkipItem(c);
				int count = Convert.ToInt32(skip["count"]);
				return With(skip, "rescode", count == 0 ? 2 : count > Convert.ToInt32(skip["max_count"]) ? 1 : 0);
			});
			On("UseQuestSkipItem", c => {
				var user = c.User;
				var quest = Quests(c).FirstOrDefault(q => Convert.ToInt32(q["id"]) == c.Int("quest_id"));
				var rule = c.State.Section("quest_skip");
				int times = c.Int("use_num"), item = Convert.ToInt32(rule["item_id"]), need = Convert.ToInt32(rule["need"]) * times;
				if (quest == null || quest.ContainsKey("mode") || times <= 0 || user.Item(item) < need
					|| Convert.ToDouble(user.Base["hp"]) < Convert.ToInt32(quest["cost"]) * times) {
					return Rescode(1);
				}
				user.AddItem(item, -need);
				user.Base["hp"] = Convert.ToDouble(user.Base["hp"]) - Convert.ToInt32(quest["cost"]) * times;
				for (int i = 0; i < times; i++) {
					c.State.AddUserExp(user, Convert.ToInt32(quest["exp"]));
					user.Add("money", Convert.ToInt32(quest["money"]));
					user.Cleared[Convert.ToInt32(quest["id"])] = user.Cleared.GetValueOrDefault(Convert.ToInt32(quest["id"])) + 1;
					user.Count("clear");
					EventPoints(c, quest);
				}
				return new Obj {
					{ "quest", One((Obj)QuestRow(quest)) }, { "user_base", One(user.Base) }, { "skip_item", One(SkipItem(c)) },
					{ "skip_quest_list", Enumerable.Range(0, times).Select(i => (object)new Obj()).ToList() },
					{ "lv_up_user", One(new Obj { { "get_exp", Convert.ToInt32(quest["exp"]) * times }, { "after_lv", user.Get("rank") }, { "before_friend_max", user.Get("friend_count_max") }, { "after_friend_max", user.Get("friend_count_max") } }) }
				};
			});
		}

		static Obj SkipItem(Call c)
		{
			var rule = c.State.Section("quest_skip");
			return new Obj { { "count", c.User.Item(Convert.ToInt32(rule["item_id"])) }, { "max_count", rule["max"] }, { "need_count", rule["need"] } };
		}

		static IEnumerable<Obj> Cities(Call c) { return ((List<object>)c.State.Section("world")["cities"]).Cast<Obj>(); }
		static IEnumerable<Obj> Quests(Call c) { return c.State.List("quests").Cast<Obj>(); }

		static Obj City(Obj city)
		{
			return Without(city, "stages");
		}

		// A city is open when its first quest is.
		static bool CityOpen(Call c, Obj city)
		{
			var first = Quests(c).FirstOrDefault(q => Convert.ToInt32(q["area"]) == Convert.ToInt32(city["id"]));
			return first != null && Open(c, first);
		}

		// The quests of an event (event_id) are open while the event is; the world's stage after stage.
		static bool Open(Call c, Obj quest)
		{
			if (Convert.ToInt32(quest["event_id"]) != 0) {
				return true;
			}
			var stages = Cities(c).SelectMany(city => (List<object>)city["stages"]).Select(stage => State.Ints(((Obj)stage)["quests"])).ToList();
			int index = stages.FindIndex(stage => stage.Contains(Convert.ToInt32(quest["id"])));
			return index <= 0 || c.User.Cleared.ContainsKey(stages[index - 1][0]);
		}

		// The stages of a city (QuestDataContainer): the open quests of each, with their clear marks.
		static List<object> Stages(Call c, Obj city)
		{
			var stages = new List<object>();
			foreach (Obj stage in (List<object>)city["stages"]) {
				var quests = Quests(c).Where(q => State.Ints(stage["quests"]).Contains(Convert.ToInt32(q["id"])) && Open(c, q)).ToList();
				if (quests.Count == 0) {
					continue;
				}
				stages.Add(new Obj {
					{ "name", stage["name"] }, { "info", stage["info"] }, { "quest", quests.Select(QuestRow).ToList() },
					{ "reward", quests.Select(q => (object)(string)q["reward"]).ToList() }, { "ext_bundle_url", new List<object>() },
					{ "disp_new", quests.Any(q => !c.User.Cleared.ContainsKey(Convert.ToInt32(q["id"]))) },
					{ "disp_clear", quests.Select(q => (object)c.User.Cleared.ContainsKey(Convert.ToInt32(q["id"]))).ToList() },
					{ "disp_drop", quests.Select(q => (object)(Convert.ToInt32(q["drop_card_id"]) != 0)).ToList() }
				});
			}
			return stages;
		}

		// A quest as the client's DbResQuest reads it (the server's own fields left out).
		static object QuestRow(Obj quest)
		{
			return Without(quest, "money", "drop_card_id", "enemy_card_ids", "boss_card_id", "card_exp", "reward", "mode");
		}

		static Obj Supporter(Call c, User user)
		{
			var card = user.Card(Convert.ToInt64(user.Base["support_user_card_id"])) ?? user.Cards[0];
			var detail = c.State.CardDetail(user, card);
			var row = (Obj)Json.Copy(detail);
			foreach (var p in user.Base) {
				row[p.Key] = p.Value;
			}
			row["leader_card_id"] = card["card_id"];
			row["card_level"] = card["level"];
			row["card_hp"] = detail["last_hp"];
			row["card_atk"] = detail["last_atk"];
			row["card_def"] = detail["last_def"];
			row["card_max_level"] = detail["max_level"];
			row["is_friend"] = c.User.Friends.Contains(user.Id) ? 1 : 0;
			row["is_guild"] = 0;
			row["is_npc"] = 0;
			row["point"] = c.User.Friends.Contains(user.Id) ? 10 : 5;
			row["last_login"] = user.Base["regist_date"];
			return row;
		}

		static Obj StartQuest(Call c)
		{
			var user = c.User;
			var quest = Quests(c).FirstOrDefault(q => Convert.ToInt32(q["id"]) == c.Int("quest_id"));
			// The world's quests and the events'; the modes' battles ("mode") start with their own calls.
			if (quest == null || !Open(c, quest) || quest.ContainsKey("mode")) {
				return Rescode(1);
			}
			int cost = Convert.ToInt32(quest["cost"]);
			if (Convert.ToDouble(user.Base["hp"]) < cost) {
				return Rescode(2);
			}
			user.Base["hp"] = Convert.ToDouble(user.Base["hp"]) - cost;
			var drop = c.State.MasterCard(Convert.ToInt32(quest["drop_card_id"]));
			return With(Battle(c, quest, c.Int("deck"), c.Long("support_id"), "quest"), "quest_get_card_list", drop == null ? new List<object>() : One(drop));
		}

		// A battle's start (the quests' and the modes'): the deck and supporter, the map, the enemies of the quest; the
		// player's battle (User.Quest) remembers its kind and quest until its clear.
		static Obj Battle(Call c, Obj quest, int deckId, long supportId, string kind)
		{
			var user = c.User;
			var deck = user.Decks.Where(d => Convert.ToInt32(d["deck_id"]) == deckId).OrderBy(d => Convert.ToInt32(d["pos"])).Select(d => user.Card(Convert.ToInt64(d["user_card_id"]))).Where(x => x != null).ToList();
			var supporter = c.State.FindUser(supportId);
			var battle = deck.Select(x => (object)Battler(c.State.CardDetail(user, x))).ToList();
			if (supporter != null && supporter.Cards.Count > 0) {
				battle.Add(Battler(c.State.CardDetail(supporter, supporter.Card(Convert.ToInt64(supporter.Base["support_user_card_id"])) ?? supporter.Cards[0])));
			}
			user.Quest = new Obj { { "kind", kind }, { "quest_id", quest["id"] }, { "deck", deck.Select(x => x["user_card_id"]).ToList() }, { "support_id", supportId } };
			string dir = Path.Combine(Program.LayoutDir, "Battle");
			return new Obj {
				{ "map_xml", File.ReadAllText(Path.Combine(dir, (string)quest["map_xml"])) },
				{ "formation_xml", File.ReadAllText(Path.Combine(dir, (string)quest["formation_xml"])) },
				{ "get_exp", quest["exp"] }, { "get_money", quest["money"] },
				{ "quest", One((Obj)QuestRow(quest)) }, { "quest_card_list", battle },
				{ "quest_deck_list", deck.Select(x => x["user_card_id"]).ToList() },
				{ "quest_enemy_list", State.Ints(quest["enemy_card_ids"]).Select(id => (object)Enemy(c, id, Convert.ToInt32(quest["lv"]))).ToList() },
				{ "quest_boss_list", Convert.ToInt32(quest["boss_card_id"]) == 0 ? new List<object>() : One(Enemy(c, Convert.ToInt32(quest["boss_card_id"]), Convert.ToInt32(quest["lv"]) + 2)) },
				{ "user_base", One(user.Base) }, { "clan_equip_list", One(ClanEquip()) }
			};
		}

		// The battle the player is in, if it is of this kind (and of this quest, when given).
		static Obj InBattle(Call c, string kind, int questId = 0)
		{
			var quest = c.User.Quest;
			if (quest == null || (string)quest["kind"] != kind || (questId != 0 && Convert.ToInt32(quest["quest_id"]) != questId)) {
				return null;
			}
			return Quests(c).First(q => Convert.ToInt32(q["id"]) == Convert.ToInt32(quest["quest_id"]));
		}

		// The guild skills a battle is fought with (ClanEquipBattleContainer): none.
		static Obj ClanEquip()
		{
			return Enumerable.Range(0, 5).ToDictionary(i => "equip_id" + i + "_val", i => (object)0);
		}

		// A card in battle (UserBattleCardContainer): its detail with the movement the battle reads, and its skill (its
		// points to charge, one hit on all of the other side).
		static Obj Battler(Obj detail)
		{
			return With(Affinity(detail), "moveSpeed", 1.0, "attackRange", 120.0, "searchRange", 400.0, "objectHitRange", 40.0, "bulletID", -1, "damage_rate", 1.0, "recovery_rate", 0.0,
				"auto_skills", new List<object>(), "skill_cost", 100, "atk_count", 1, "eff_type", 2);
		}

		// A unit's damage (in percent) against each element, by its own: fire (red) beats wind (green), wind water (blue),
		// water fire, light (yellow) and dark (purple) each other, 150 the winner's, 50 the loser's, else 100; against each
		// army 100.
		static Obj Affinity(Obj card)
		{
			int own = Convert.ToInt32(card["elementType"]);
			var pairs = new List<object>();
			foreach (var (name, element) in new[] { ("Red", 0), ("Blue", 1), ("Green", 2), ("Yellow", 3), ("Purple", 4) }) {
				pairs.Add("element" + name);
				pairs.Add(WeakTo[element] == own ? 150 : WeakTo[own] == element ? 50 : 100);
			}
			foreach (string army in new[] { "Soldier", "Lancer", "Archer", "Knight", "Wizard", "Berserker", "Aerial", "Evolve" }) {
				pairs.Add("army" + army);
				pairs.Add(100);
			}
			return With(card, pairs.ToArray());
		}

		// An enemy (EnemyContainer / BossContainer) made from a master card at the quest's level.
		static Obj Enemy(Call c, int cardId, int level)
		{
			var card = c.State.MasterCard(cardId);
			int hp = Convert.ToInt32(card["base_hp"]), atk = Convert.ToInt32(card["base_attack"]), def = Convert.ToInt32(card["base_defense"]);
			return With(Affinity(card), "id", cardId, "level", level, "name", card["card_name"], "disp_name", card["card_name"], "enemy_kind", 0,
				"growth_hp", hp / 10, "growth_attack", atk / 10, "growth_defense", def / 10, "last_hp", hp + hp / 10 * (level - 1), "last_atk", atk + atk / 10 * (level - 1),
				"last_def", def + def / 10 * (level - 1), "current_hp", hp + hp / 10 * (level - 1), "drop_money", 10 * level, "drop_sp", 0, "drop_orb", 0,
				"moveSpeed", 1.0, "attackRange", 120.0, "searchRange", 400.0, "objectHitRange", 40.0, "bulletID", -1, "hpBarOffset", 0.0, "auto_skills", new List<object>(),
				"skill_cost", 100, "atk_count", 1, "eff_type", 2, "damage_rate", 1.0, "skill_damage_rate", 1.0);
		}

		// Clear: the quest's exp and money (Win), its drop card, the story after it the first time.
		static Obj ClearQuest(Call c)
		{
			var user = c.User;
			var quest = InBattle(c, "quest", c.Int("quest_id"));
			if (quest == null) {
				return Rescode(1);
			}
			int questId = Convert.ToInt32(quest["id"]);
			bool first = !user.Cleared.ContainsKey(questId);
			user.Cleared[questId] = (first ? 0 : user.Cleared[questId]) + 1;
			user.Count("clear");
			EventPoints(c, quest);
			if (Convert.ToInt32(quest["drop_card_id"]) != 0) {
				c.State.AddCard(user, Convert.ToInt32(quest["drop_card_id"]));
			}
			string novel = (string)quest["novel_after"];
			return With(Win(c, quest), "novel", first && novel != string.Empty, "novel_id", novel, "is_encount_raid", RaidEncounter(c) ? 1 : 0);
		}

		// A battle won: the quest's exp to the player (rank up fills the stamina) and to each unit of the deck, its money.
		static Obj Win(Call c, Obj quest)
		{
			var user = c.User;
			int exp = Convert.ToInt32(quest["exp"]), cardExp = Convert.ToInt32(quest["card_exp"]);
			c.State.AddUserExp(user, exp);
			user.Add("money", Convert.ToInt32(quest["money"]));
			var levelUps = new List<object>();
			foreach (long id in ((List<object>)user.Quest["deck"]).Select(Convert.ToInt64)) {
				var card = user.Card(id);
				if (card == null) {
					continue;
				}
				int maxLevel = Convert.ToInt32(c.State.MasterCard(Convert.ToInt32(card["card_id"]))["max_level"]);
				int before = Convert.ToInt32(card["exp"]);
				card["exp"] = Math.Min(before + cardExp, Convert.ToInt32(((Obj)c.State.List("exp_tbl")[Math.Min(maxLevel, c.State.List("exp_tbl").Count) - 1])["total"]));
				card["level"] = c.State.CardLevel(Convert.ToInt32(card["exp"]), maxLevel);
				levelUps.Add(new Obj { { "user_card_id", id }, { "prev_exp", before }, { "get_exp", cardExp }, { "after_lv", card["level"] }, { "max_lv", maxLevel }, { "favorite_reward_list", new List<object>() } });
			}
			user.Quest = null;
			return With(CardLists(c), "user_base", One(user.Base),
				"lv_up_user", One(new Obj { { "get_exp", exp }, { "after_lv", user.Get("rank") }, { "before_friend_max", user.Get("friend_count_max") }, { "after_friend_max", user.Get("friend_count_max") } }),
				"lv_up_card_list", levelUps, "lv_up_deck_list", levelUps.Select(x => ((Obj)x)["user_card_id"]).ToList());
		}
	}
}
