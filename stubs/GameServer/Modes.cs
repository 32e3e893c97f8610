// Stand-in of the game server: the event modes fought against the server's enemies. Raid: after its prologue quests a
// boss appears on a quest's clear; its owner and the friends it asked for help hit it with TP until its hp (its kind's in
// data.json) is gone or its time is up, and each takes the boss's reward. Musou: waves of enemies for BP, the kills
// counted toward rewards.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static readonly List<Obj> raidBosses = new List<Obj>();
		static int nextBossSeq = 1;

		static void RegisterModes()
		{
			On("GetRaidPrologue", c => {
				var raid = c.State.Section("raid");
				var stage = (Obj)raid["stage"];
				// Each quest of the prologue is a node of its own (the page starts and marks a node's first quest).
				var quests = Quests(c).Where(q => State.Ints(stage["quests"]).Contains(Convert.ToInt32(q["id"]))).ToList();
				var rows = quests.Select(q => (object)new Obj {
					{ "name", q["name"] }, { "info", stage["info"] }, { "quest", One((Obj)QuestRow(q)) }, { "reward", new List<object> { string.Empty } },
					{ "ext_bundle_url", new List<object>() }, { "disp_new", !c.User.Cleared.ContainsKey(Convert.ToInt32(q["id"])) },
					{ "disp_clear", new List<object> { c.User.Cleared.ContainsKey(Convert.ToInt32(q["id"])) } }, { "disp_drop", new List<object> { false } }
				}).ToList();
				return new Obj { { "raid_info", One(RaidInfo(c)) }, { "quest_list", One(new Obj { { "eventdata", raid["event"] }, { "quest", rows } }) } };
			});
			On("GetRaidTop", c => {
				var raid = c.State.Section("raid");
				int kills = c.User.Counter("raid", false);
				var rewards = ((List<object>)raid["kill_rewards"]).Cast<Obj>().ToList();
				var got = rewards.LastOrDefault(r => Convert.ToInt32(r["kills"]) <= kills) ?? rewards[0];
				var next = rewards.FirstOrDefault(r => Convert.ToInt32(r["kills"]) > kills) ?? rewards.Last();
				return new Obj {
					{ "kill_count", kills }, { "boss_list", Bosses(c).Select(b => (object)BossRow(c, b)).ToList() }, { "user_base", One(c.User.Base) },
					{ "get_reward", One(With((Obj)got["reward"], "sub_param", got["kills"])) }, { "next_reward", One(With((Obj)next["reward"], "sub_param", next["kills"])) },
					{ "quest_cost", raid["cost"] }, { "quest_cost_sp", raid["cost_sp"] }, { "enable_help", 1 }, { "raid_info", One(RaidInfo(c)) },
					{ "total_rank", 1 }, { "max_rank", c.State.Users.Count }, { "clan_rank", 0 }
				};
			});
			// Help: the boss is shown to the player's friends (or the guild's members only).
			On("SendHelpForRaid", c => {
				var boss = raidBosses.FirstOrDefault(b => Convert.ToInt64(b["owner_user_id"]) == c.User.Id && Convert.ToInt32(b["status"]) == 0);
				if (boss == null) {
					return Rescode(1);
				}
				var clan = Clan(c.User);
				var helpers = c.Int("is_only_clan") == 1 ? (clan == null ? new List<long>() : Members(c, clan).Select(m => m.Id).Where(id => id != c.User.Id).ToList()) : c.User.Friends.ToList();
				((List<object>)boss["helpers"]).AddRange(helpers.Cast<object>());
				return new Obj { { "num_send", helpers.Count } };
			});
			On("RestTp", c => {
				if (c.User.Get("juel") < 1) {
					return Rescode(1);
				}
				c.User.Add("juel", -1);
				c.User.Settings["raid_juel_tp"] = JuelTp(c) + Convert.ToDouble(c.State.Section("raid")["juel_tp"]);
				return new Obj { { "raid_info", One(RaidInfo(c)) }, { "juel", c.User.Get("juel") } };
			});
			// A fight costs TP (three times the TP for the strong attack, boost_mode 1); TP from jewels is spent first.
			// raid_rescode 701: the boss is gone, 702: not enough TP. The fight's end answers the boss's state after it: 704
			// still alive (the owner may ask for help), 702 defeated, 703 its time up.
			On("StartRaidQuest", c => {
				var raid = c.State.Section("raid");
				var boss = Bosses(c).FirstOrDefault(b => Convert.ToInt32(b["boss_seq_id"]) == c.Int("boss_seq_id"));
				if (boss == null || BossStatus(c, boss) != 0) {
					return new Obj { { "raid_rescode", 701 } };
				}
				int cost = Convert.ToInt32(raid[c.Int("boost_mode") == 1 ? "cost_sp" : "cost"]);
				double tp = RaidTp(c), juelTp = JuelTp(c);
				if (Math.Floor(tp) + Math.Floor(juelTp) < cost) {
					return new Obj { { "raid_rescode", 702 } };
				}
				double fromJuel = Math.Min(Math.Floor(juelTp), cost);
				c.User.Settings["raid_juel_tp"] = juelTp - fromJuel;
				c.User.Settings["raid_tp"] = tp - (cost - fromJuel);
				var quest = With(Quests(c).First(q => Convert.ToInt32(q["id"]) == Convert.ToInt32(raid["quest_id"])), "boss_card_id", boss["card_id"], "lv", Convert.ToInt32(boss["level"]) - 2);
				var reply = Battle(c, quest, c.Int("deck"), c.Long("support_id"), "raid");
				// The battle's boss comes with the raid boss's full HP, which the battle lowers by the damage already taken (the
				// reply's "damage"), so the fight is with the HP the boss has left.
				((Obj)((List<object>)reply["quest_boss_list"])[0])["base_hp"] = boss["max_hp"];
				c.User.Quest["boss_seq_id"] = boss["boss_seq_id"];
				return With(reply, "damage", Convert.ToInt32(boss["max_hp"]) - Convert.ToInt32(boss["hp"]), "raid_rescode", 0);
			});
			On("ClearRaidQuest", c => {
				var quest = InBattle(c, "raid");
				var boss = quest == null ? null : raidBosses.FirstOrDefault(b => Convert.ToInt32(b["boss_seq_id"]) == Convert.ToInt32(c.User.Quest["boss_seq_id"]));
				if (boss == null) {
					return Rescode(1);
				}
				int damage = Math.Max(0, Math.Min(c.Int("damage"), Convert.ToInt32(boss["hp"])));
				boss["hp"] = Convert.ToInt32(boss["hp"]) - damage;
				var attacker = ((List<object>)boss["attacker_list"]).Cast<Obj>().FirstOrDefault(a => Convert.ToInt64(a["user_id"]) == c.User.Id);
				if (attacker == null) {
					((List<object>)boss["attacker_list"]).Add(attacker = new Obj { { "user_id", c.User.Id }, { "name", c.User.Name }, { "damage", 0 } });
				}
				attacker["damage"] = Convert.ToInt32(attacker["damage"]) + damage;
				if (Convert.ToInt32(boss["hp"]) == 0 && Convert.ToInt32(boss["status"]) == 0) {
					boss["status"] = 1;
					foreach (Obj a in (List<object>)boss["attacker_list"]) {
						c.State.FindUser(Convert.ToInt64(a["user_id"]))?.Count("raid");
					}
				}
				return With(Win(c, quest), "raid_rescode", new[] { 704, 702, 703 }[BossStatus(c, boss)]);
			});
			// The result of a boss defeated (or escaped) seen by the player: a defeated boss's reward to those who hit it.
			On("UpdateRaidResult", c => {
				var boss = Bosses(c).FirstOrDefault(b => Convert.ToInt32(b["boss_seq_id"]) == c.Int("boss_seq_id"));
				if (boss == null || BossStatus(c, boss) == 0) {
					return Rescode(1);
				}
				if (Convert.ToInt32(boss["status"]) == 1 && ((List<object>)boss["attacker_list"]).Cast<Obj>().Any(a => Convert.ToInt64(a["user_id"]) == c.User.Id)) {
					foreach (Obj reward in (List<object>)boss["get_rewards"]) {
						c.State.AddPresent(c.User, reward);
					}
				}
				((List<object>)boss["seen"]).Add(c.User.Id);
				return new Obj();
			});

			On("GetMusouTop", c => {
				var musou = c.State.Section("musou");
				int kills = c.User.Counter("musou", false);
				var rewards = ((List<object>)musou["kill_rewards"]).Cast<Obj>().ToList();
				var next = rewards.FirstOrDefault(r => Convert.ToInt32(r["kills"]) > kills) ?? rewards.Last();
				return new Obj {
					{ "kill_count", kills }, { "user_base", One(c.User.Base) }, { "musou_info", One(MusouInfo(c)) }, { "total_rank", 1 }, { "daily_rank", 1 },
					{ "boss_list", ((List<object>)musou["quests"]).Cast<Obj>().Select(q => (object)new Obj {
						{ "name", q["name"] }, { "musou_type", q["musou_type"] }, { "stage", 1 + kills / 50 }, { "kill_count", kills }, { "bonus_num", 0 }, { "sp_bonus_num", 0 },
						{ "ranking", 1 }, { "killer_cards", new List<object>() }
					}).ToList() },
					{ "get_reward", rewards.Where(r => Convert.ToInt32(r["kills"]) <= kills).Select(r => (object)With((Obj)r["reward"], "sub_param", r["kills"])).ToList() },
					{ "next_reward", One(With((Obj)next["reward"], "sub_param", next["kills"])) }
				};
			});
			// A battle costs one BP (three with boost_mode 1); musou_rescode 1: not enough BP.
			On("StartMusouQuest", c => {
				var musou = c.State.Section("musou");
				var entry = ((List<object>)musou["quests"]).Cast<Obj>().FirstOrDefault(q => Convert.ToInt32(q["musou_type"]) == c.Int("musou_type"));
				int cost = c.Int("boost_mode") == 1 ? 3 : 1;
				double bp = Points(c, "musou_bp", Convert.ToInt32(musou["bp_max"]), Convert.ToDouble(musou["bp_minutes"]));
				if (entry == null) {
					return Rescode(1);
				}
				if (bp < cost) {
					return new Obj { { "musou_rescode", 1 } };
				}
				c.User.Settings["musou_bp"] = bp - cost;
				var reply = Battle(c, Quests(c).First(q => Convert.ToInt32(q["id"]) == Convert.ToInt32(entry["quest_id"])), c.Int("deck"), c.Long("support_id"), "musou");
				return With(reply, "musou_rescode", 0, "help_member_card_list", new List<object>(), "quest_card_boost", new List<object>());
			});
			// The kills count toward the musou's rewards, which go to the present box as each is reached.
			On("ClearMusouQuest", c => {
				var quest = InBattle(c, "musou");
				if (quest == null) {
					return Rescode(1);
				}
				int before = c.User.Counter("musou", false), kills = Math.Max(0, c.Int("kill_count"));
				c.User.Count("musou", kills);
				foreach (Obj reward in ((List<object>)c.State.Section("musou")["kill_rewards"]).Cast<Obj>().Where(r => Convert.ToInt32(r["kills"]) > before && Convert.ToInt32(r["kills"]) <= before + kills)) {
					c.State.AddPresent(c.User, (Obj)reward["reward"]);
				}
				var win = Win(c, quest);
				return new Obj {
					{ "musou_rescode", 0 }, { "rare_bonus", c.Int("rare_kill_count") }, { "stage_bonus", 0 }, { "kill_count", kills },
					{ "user_base", win["user_base"] }, { "user_card_list", win["user_card_list"] }, { "user_deck_list", win["user_deck_list"] }
				};
			});
			// BP back to its max: free once a day, else for jewels.
			On("RestBp", c => {
				var musou = c.State.Section("musou");
				Points(c, "musou_bp", Convert.ToInt32(musou["bp_max"]), Convert.ToDouble(musou["bp_minutes"]));
				bool? free = Rest(c, "musou", musou);
				if (free == null) {
					return Rescode(1);
				}
				c.User.Settings["musou_bp"] = Convert.ToDouble(musou["bp_max"]);
				var info = MusouInfo(c);
				return new Obj {
					{ "num_free_rest", info["num_free_rest"] }, { "is_free", free.Value ? 1 : 0 }, { "bp", info["bp"] }, { "max_bp", info["max_bp"] },
					{ "free_rest_reset_time", info["free_rest_reset_time"] }, { "user_base", One(c.User.Base) }
				};
			});
		}

		// Points that come back over time (TP, BP, DP): one each "minutes", up to max; a new player starts full.
		static double Points(Call c, string key, int max, double minutes)
		{
			var now = DateTime.UtcNow;
			if (!c.User.Settings.ContainsKey(key)) {
				c.User.Settings[key] = (double)max;
				c.User.Settings[key + "_time"] = now;
			}
			double points = Convert.ToDouble(c.User.Settings[key]);
			var last = (DateTime)c.User.Settings[key + "_time"];
			int gained = (int)((now - last).TotalMinutes / minutes);
			if (points >= max || gained > 0) {
				c.User.Settings[key + "_time"] = points >= max ? now : last.AddMinutes(gained * minutes);
				c.User.Settings[key] = points = Math.Max(points, Math.Min(max, points + gained));
			}
			return points;
		}

		// Seconds until the next point, and until the points are full.
		static long[] PointTimes(Call c, string key, int max, double minutes)
		{
			double points = Points(c, key, max, minutes);
			if (points >= max) {
				return new long[] { 0, 0 };
			}
			long next = (long)(((DateTime)c.User.Settings[key + "_time"]).AddMinutes(minutes) - DateTime.UtcNow).TotalSeconds;
			return new long[] { Math.Max(0, next), Math.Max(0, next + (long)((max - Math.Floor(points) - 1) * minutes * 60)) };
		}

		static int FreeRests(Call c, string mode, int perDay) { return Math.Max(0, perDay - c.User.Counter(mode + "_rest", true)); }

		// A rest of the mode taken: free while its section's free rests of the day last, else for its rest_juel jewels; whether
		// it was free, or null where the player hasn't the jewels.
		static bool? Rest(Call c, string mode, Obj section)
		{
			bool free = FreeRests(c, mode, Convert.ToInt32(section["free_rest"])) > 0;
			int cost = Convert.ToInt32(section["rest_juel"]);
			if (!free && c.User.Get("juel") < cost) {
				return null;
			}
			if (free) {
				c.User.Count(mode + "_rest");
			} else {
				c.User.Add("juel", -cost);
			}
			return free;
		}

		static double RaidTp(Call c)
		{
			var raid = c.State.Section("raid");
			return Points(c, "raid_tp", Convert.ToInt32(raid["tp_max"]), Convert.ToDouble(raid["tp_minutes"]));
		}

		static double JuelTp(Call c) { return c.User.Settings.ContainsKey("raid_juel_tp") ? Convert.ToDouble(c.User.Settings["raid_juel_tp"]) : 0.0; }

		static Obj RaidInfo(Call c)
		{
			var raid = c.State.Section("raid");
			var times = PointTimes(c, "raid_tp", Convert.ToInt32(raid["tp_max"]), Convert.ToDouble(raid["tp_minutes"]));
			var own = raidBosses.Where(b => Convert.ToInt64(b["owner_user_id"]) == c.User.Id).ToList();
			return With((Obj)raid["info"], "num_boss_self", own.Count(b => Convert.ToInt32(b["status"]) == 0), "appeared_boss", own.Count,
				"is_clear_pre_quest", PrologueCleared(c) ? 1 : 0,
				"tp", new Obj { { "tp", RaidTp(c) }, { "juel_tp", JuelTp(c) }, { "recovery_time_one", times[0] }, { "recovery_time", times[1] }, { "recovery_time_ut", DateTimeOffset.UtcNow.ToUnixTimeSeconds() + times[1] } });
		}

		// The raid prologue's quests.
		static List<int> PrologueQuests(Call c)
		{
			return State.Ints(((Obj)c.State.Section("raid")["stage"])["quests"]);
		}

		static bool PrologueCleared(Call c)
		{
			return PrologueQuests(c).All(id => c.User.Cleared.ContainsKey(id));
		}

		// A quest's clear brings a raid boss to a player who has cleared the prologue and has none alive (the prologue's own
		// quests lead back to its page, which shows no boss's appearance).
		static bool RaidEncounter(Call c)
		{
			if (!PrologueCleared(c) || PrologueQuests(c).Contains(c.Int("quest_id")) || raidBosses.Any(b => Convert.ToInt64(b["owner_user_id"]) == c.User.Id && BossStatus(c, b) == 0)) {
				return false;
			}
			var bosses = (List<object>)c.State.Section("raid")["bosses"];
			var kind = (Obj)bosses[nextBossSeq % bosses.Count];
			int level = Convert.ToInt32(kind["level"]), hp = Convert.ToInt32(kind["hp"]);
			raidBosses.Add(new Obj {
				{ "raid_id", ((Obj)c.State.Section("raid")["info"])["raid_id"] }, { "owner_user_id", c.User.Id }, { "owner_user_status", 0 }, { "boss_seq_id", nextBossSeq++ }, { "name", kind["name"] },
				{ "level", level }, { "hp", hp }, { "max_hp", hp }, { "status", 0 }, { "new_flag", 1 },
				{ "end_time", DateTimeOffset.UtcNow.AddMinutes(Convert.ToDouble(kind["minutes"])).ToUnixTimeSeconds() },
				{ "get_rewards", Json.Copy(kind["rewards"]) }, { "attacker_list", new List<object>() }, { "card_id", kind["card_id"] }, { "helpers", new List<object>() }, { "seen", new List<object>() }
			});
			return true;
		}

		// The bosses a player sees: its own and those it was asked to help, until it has seen their result.
		static List<Obj> Bosses(Call c)
		{
			return raidBosses.Where(b => (Convert.ToInt64(b["owner_user_id"]) == c.User.Id || ((List<object>)b["helpers"]).Contains(c.User.Id)) && !((List<object>)b["seen"]).Contains(c.User.Id)).ToList();
		}

		// 0 alive, 1 defeated, 2 escaped (its time is up).
		static int BossStatus(Call c, Obj boss)
		{
			return Convert.ToInt32(boss["status"]) == 0 && DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= Convert.ToInt64(boss["end_time"]) ? 2 : Convert.ToInt32(boss["status"]);
		}

		static Obj BossRow(Call c, Obj boss)
		{
			return With(Without(boss, "card_id", "helpers", "seen"), "status", BossStatus(c, boss), "new_flag", ((List<object>)boss["attacker_list"]).Cast<Obj>().Any(a => Convert.ToInt64(a["user_id"]) == c.User.Id) ? 0 : 1);
		}

		static Obj MusouInfo(Call c)
		{
			var musou = c.State.Section("musou");
			int max = Convert.ToInt32(musou["bp_max"]);
			var times = PointTimes(c, "musou_bp", max, Convert.ToDouble(musou["bp_minutes"]));
			return With((Obj)musou["info"], "bp", (int)Points(c, "musou_bp", max, Convert.ToDouble(musou["bp_minutes"])), "max_bp", max, "bp_recovery_time", times[0], "max_bp_recovery_time", times[1],
				"num_free_rest", FreeRests(c, "musou", Convert.ToInt32(musou["free_rest"])), "free_rest_reset_time", Unix(DateTime.Today.AddDays(1)));
		}
	}
}
