// Stand-in of the game server: the guild war. The guilds of data.json ("clans", made of the other players) are there
// from the start; a player's guild meets the first other guild in the day's three rounds ("gvg" rounds), each on a map of
// the two guilds' bases (one a member). A battle hits the other guild (its leader's units); the damage done is the
// guild's and the player's war points, which rank the guilds and players of the month.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static void RegisterGvg()
		{
			var state = Program.State;
			foreach (Obj seed in state.List("clans")) {
				var members = State.Ints(seed["members"]).Select(i => state.Users[i]).ToList();
				var clan = new Obj {
					{ "clan_id", (long)(clans.Count + 1) }, { "name", seed["name"] }, { "profile", seed["profile"] }, { "memo", string.Empty }, { "plan", 0 }, { "schedule", 0 }, { "add_limit", 0 },
					{ "clan_emblem_id", 0 }, { "master_user_id", members[0].Id }, { "members", members.Select(m => (object)m.Id).ToList() }
				};
				clans.Add(clan);
				foreach (var member in members) {
					Join(member, clan, member == members[0]);
				}
			}

			// The three rounds of the day; 535: the player has no guild (or no guild to meet).
			On("GetGvgTodaySchedule", c => {
				var clan = Clan(c.User);
				var enemy = Rival(clan);
				if (clan == null || enemy == null) {
					return Rescode(535);
				}
				var rounds = (List<object>)c.State.Section("gvg")["rounds"];
				var map = GvgMap(c, clan, enemy);
				return new Obj { { "schedule", rounds.Cast<List<object>>().Select((r, i) => (object)new Obj {
					{ "enemy_clan", ClanInfo(c, enemy) }, { "clan_name", enemy["name"] }, { "start_date", r[0] }, { "end_date", r[1] }, { "status", RoundState(c, i) },
					{ "get_gvg_point", GvgPoint(clan) }, { "enemy_gvg_point", GvgPoint(enemy) }, { "gvg_status", RoundState(c, i) }, { "gvg_map", map }, { "gvg_map_r2", map }, { "gvg_map_r3", map }
				}).ToList() } };
			});
			On("GetGvgMonthRanking", c => {
				var today = DateTime.Today;
				var guilds = clans.OrderByDescending(GvgPoint).ToList();
				var players = c.State.Users.Where(u => u.Counter("gvg", false) > 0 || u == c.User).OrderByDescending(u => u.Counter("gvg", false)).ToList();
				var clan = Clan(c.User);
				bool byClan = c.Int("tab") == 1;
				int rank = byClan ? (clan == null ? 0 : guilds.IndexOf(clan) + 1) : players.IndexOf(c.User) + 1;
				return new Obj {
					{ "ranking_self", One(new Obj { { "ranking", rank }, { "point", (byClan ? (clan == null ? 0 : GvgPoint(clan)) : c.User.Counter("gvg", false)).ToString() } }) },
					{ "ranking_list_user", players.Select((u, i) => (object)RankRow(c, i + 1, u.Counter("gvg", false), Clan(u), u)).ToList() },
					{ "ranking_list_clan", guilds.Select((g, i) => (object)RankRow(c, i + 1, GvgPoint(g), g, c.State.FindUser(Convert.ToInt64(g["master_user_id"])))).ToList() },
					{ "year", today.Year }, { "monh", today.Month }, { "next_year", today.AddMonths(1).Year }, { "next_monh", today.AddMonths(1).Month },
					{ "prev_year", today.AddMonths(-1).Year }, { "prev_monh", today.AddMonths(-1).Month }
				};
			});
			// A battle of the war: against the units of the other guild's leader; gvg_rescode 1 outside a round.
			On("StartGvgQuest", c => {
				var clan = Clan(c.User);
				var enemy = Rival(clan);
				if (clan == null || enemy == null) {
					return Rescode(1);
				}
				if (CurrentRound(c) < 0) {
					return new Obj { { "gvg_rescode", 1 } };
				}
				var gvg = c.State.Section("gvg");
				var target = c.State.FindUser(Convert.ToInt64(enemy["master_user_id"]));
				var quest = Quests(c).First(q => Convert.ToInt32(q["id"]) == Convert.ToInt32(gvg["quest_id"]));
				var reply = Battle(c, quest, c.Int("deck"), c.Long("support_id"), "gvg");
				c.User.Quest["element_id"] = c.Long("element_id");
				c.User.Quest["action"] = c.Int("action");
				return With(reply, "gvg_rescode", 0, "quest_enemy_list", Defenders(target).Select(x => (object)Enemy(c, Convert.ToInt32(x["card_id"]), Convert.ToInt32(x["level"]))).ToList(),
					"clan_member_card_list", new List<object>(), "enemy_clan_equip_list", One(ClanEquip()), "battle_message", new List<object>(), "chat_id", 0L,
					"gvg_state_info", One(GvgState(c)), "gvg_adjust_param", One((Obj)gvg["param"]));
			});
			// The damage done: war points to the guild and the player (the guild's point rewards to the player as reached).
			On("ClearGvgQuestEx", c => {
				var quest = InBattle(c, "gvg");
				var clan = Clan(c.User);
				if (quest == null || clan == null) {
					return Rescode(1);
				}
				c.User.Quest = null;
				int points = Math.Max(0, c.Int("damage")), before = GvgPoint(clan);
				clan["gvg_point"] = before + points;
				c.User.Count("gvg", points);
				foreach (Obj reward in ((List<object>)c.State.Section("gvg")["point_rewards"]).Cast<Obj>().Where(r => Convert.ToInt32(r["point"]) > before && Convert.ToInt32(r["point"]) <= before + points)) {
					c.State.AddPresent(c.User, (Obj)reward["reward"]);
				}
				return new Obj { { "gvg_quest_result", One(new Obj {
					{ "gvg_point_base", points }, { "time_bonus", 0 }, { "combo_bonus", 0 }, { "unit_bonus", 0 }, { "gvg_deck_bonus", 0 }, { "is_bring", 0 }, { "bring_bonus", 0 },
					{ "gvg_point_total", points }, { "map_attack_state", 0 }, { "home_damage", points }, { "home_damage_total", GvgPoint(clan) }, { "battue_bonus", 0 }, { "damage_bonus", 0 }, { "home_damage_cb", 0 }
				}) } };
			});
			// A guild member's call for support answered: a little money, once a call.
			On("AnswerForGvgSupport", c => {
				if (c.User.Settings.ContainsKey("gvg_support_" + c.Long("chat_id"))) {
					return Rescode(1);
				}
				c.User.Settings["gvg_support_" + c.Long("chat_id")] = true;
				int money = Convert.ToInt32(c.State.Section("gvg")["support_money"]);
				c.User.Add("money", money);
				return new Obj { { "get_money", money }, { "get_ticket", 0 }, { "user_base", One(c.User.Base) } };
			});
			On("GetGvgSupportAnswer", c => new Obj { { "last_check_date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, { "user_id_list", new List<object>() } });
			On("GvgGetSupportDeck", c => new Obj { { "user_deck_list", SupportDecks(c) } });
			// The war's parties are parties 200 on (UpdateDeck's), its supporter the player's war supporter.
			On("GvgUpdateDeck", c => {
				c.Args["deck_id"] = c.Int("deck_id") + 200;
				return table["UpdateDeck"](c);
			});
			On("GvgUpdateSupportDeck", c => {
				var id = c.Ints("user_card_ids").FirstOrDefault();
				if (id != 0) {
					Supporter(c, "gvg_support", id);
				}
				return new Obj { { "user_deck_list", SupportDecks(c) } };
			});
			On("SetGvgDeck", c => {
				c.User.Base["gvg_deck_no"] = c.Int("deck_id");
				return new Obj();
			});
		}

		// The guild a guild meets: the first other one.
		static Obj Rival(Obj clan) { return clan == null ? null : clans.FirstOrDefault(x => x != clan); }

		static int GvgPoint(Obj clan) { return clan.ContainsKey("gvg_point") ? Convert.ToInt32(clan["gvg_point"]) : 0; }

		// The round now (its index), or -1 between rounds.
		static int CurrentRound(Call c)
		{
			var now = DateTime.Now.ToString("HH:mm");
			var rounds = ((List<object>)c.State.Section("gvg")["rounds"]).Cast<List<object>>().ToList();
			return rounds.FindIndex(r => string.CompareOrdinal(now, (string)r[0]) >= 0 && string.CompareOrdinal(now, (string)r[1]) < 0);
		}

		// 0 to come, 1 on, 2 over.
		static int RoundState(Call c, int round)
		{
			var r = (List<object>)((List<object>)c.State.Section("gvg")["rounds"])[round];
			var now = DateTime.Now.ToString("HH:mm");
			return string.CompareOrdinal(now, (string)r[0]) < 0 ? 0 : string.CompareOrdinal(now, (string)r[1]) < 0 ? 1 : 2;
		}

		static Obj GvgState(Call c)
		{
			int round = CurrentRound(c);
			return new Obj {
				{ "gvg_type_id", 1 }, { "gvg_type", 1 }, { "round_count", Math.Max(1, round + 1) }, { "round_state", round < 0 ? 0 : 1 }, { "round_time", 0L },
				{ "date_info", string.Join(" / ", ((List<object>)c.State.Section("gvg")["rounds"]).Cast<List<object>>().Select(r => r[0] + "～" + r[1])) }, { "url_info", string.Empty }
			};
		}

		// The map of a round: a base for each member of both guilds, a guild's war points off the other's bases.
		static Obj GvgMap(Call c, Obj clan, Obj enemy)
		{
			int hp = Convert.ToInt32(c.State.Section("gvg")["base_hp"]);
			var bases = new List<object>();
			foreach (var side in new[] { clan, enemy }) {
				var members = Members(c, side).ToList();
				int left = Math.Max(0, hp * members.Count - GvgPoint(side == clan ? enemy : clan));
				foreach (var member in members) {
					int own = Math.Min(hp, left);
					left -= own;
					bases.Add(new Obj {
						{ "element_id", (long)bases.Count + 1 }, { "clan_id", side["clan_id"] }, { "maxhp", hp }, { "hp", own }, { "maxdp", 0 }, { "dp", 0 }, { "owner_user_id", member.Id },
						{ "owner_user_name", member.Name }, { "owner_card_id", member.Base["leader_card_id"] }, { "upgrade_level", 0 }, { "quest_id", c.State.Section("gvg")["quest_id"] },
						{ "state", own > 0 ? 0 : 1 }, { "shelter", 0 }, { "event_id", 0 }, { "connect", new List<object>() }, { "attackStatus", new List<object>() }
					});
				}
			}
			return new Obj { { "map_bg_id", 1 }, { "element_list", bases } };
		}

		// A guild as ClanListContainer reads it.
		static Obj ClanInfo(Call c, Obj clan)
		{
			var master = c.State.FindUser(Convert.ToInt64(clan["master_user_id"]));
			var leader = master.Card(Convert.ToInt64(master.Base["leader_user_card_id"])) ?? master.Cards[0];
			var card = c.State.MasterCard(Convert.ToInt32(leader["card_id"]));
			return With(ClanRow(c, clan), "leader_card_level", leader["level"], "leader_card_element_type", card["elementType"], "leader_card_rarity", card["rarity"], "leader_card_army_type", card["army_type"],
				"clan_area_name", string.Empty, "win", 0, "lose", 0);
		}

		static Obj RankRow(Call c, int rank, int point, Obj clan, User user)
		{
			var card = c.State.MasterCard(Convert.ToInt32(user.Base["leader_card_id"])) ?? new Obj { { "elementType", 0 }, { "army_type", 0 } };
			return new Obj {
				{ "ranking", rank }, { "point", point.ToString() }, { "clan_id", clan == null ? -1L : clan["clan_id"] }, { "clan_name", clan == null ? string.Empty : clan["name"] },
				{ "user_id", user.Id }, { "name", user.Name }, { "leader_card_id", user.Base["leader_card_id"] }, { "elementType", card["elementType"] }, { "army_type", card["army_type"] }, { "upgrade_level", 0 }
			};
		}
	}
}
