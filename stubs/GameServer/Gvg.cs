// Stand-in of the game server: the guild war. The guilds of data.json ("clans", made of the other players) are there
// from the start; a player's guild meets the first other guild in the day's three rounds ("gvg" rounds), each on a map of
// the two guilds' castles and bases (their members') with neutral ground between. A battle hits the other guild (the units
// of its member on the base attacked, else its leader's) and calls the guild's members for help; the damage done is the
// guild's and the player's war points, which rank the guilds and players of the month (and of the day).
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

			// The three rounds of the day (gvg_status 0 while one is fought, the map shown outside them; status 0 won, 1 lost,
			// 2 drawn by the war points); 535: the player has no guild (or no guild to meet).
			On("GetGvgTodaySchedule", c => {
				var clan = Clan(c.User);
				var enemy = Rival(clan);
				if (clan == null || enemy == null) {
					return Rescode(535);
				}
				var rounds = (List<object>)c.State.Section("gvg")["rounds"];
				var map = GvgMap(c, clan, enemy);
				return new Obj { { "schedule", rounds.Cast<List<object>>().Select((r, i) => (object)new Obj {
					{ "enemy_clan", ClanInfo(c, enemy) }, { "clan_name", enemy["name"] }, { "start_date", r[0] }, { "end_date", r[1] }, { "status", GvgPoint(clan) > GvgPoint(enemy) ? 0 : GvgPoint(clan) < GvgPoint(enemy) ? 1 : 2 },
					{ "get_gvg_point", GvgPoint(clan) }, { "enemy_gvg_point", GvgPoint(enemy) }, { "gvg_status", RoundState(c, i) == 1 ? 0 : 1 }, { "gvg_map", map }, { "gvg_map_r2", map }, { "gvg_map_r3", map }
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
			// A battle of the war: against the units of the other guild's leader (both sides' leaders' start messages);
			// gvg_rescode 1 outside a round.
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
				int cost = Convert.ToInt32(((List<object>)gvg["attack_ap"])[c.Int("boost_mode") % 3]);
				if (c.User.Get("ap") < cost) {
					return Rescode(6);
				}
				c.User.Add("ap", -cost);
				// The other guild's member on the element attacked, else its master.
				var element = ((List<object>)GvgMap(c, clan, enemy)["element_list"]).Cast<Obj>().FirstOrDefault(e => Convert.ToInt64(e["element_id"]) == c.Long("element_id"));
				var target = c.State.FindUser(element != null && element["clan_id"].Equals(enemy["clan_id"]) && Convert.ToInt64(element["owner_user_id"]) != 0
					? Convert.ToInt64(element["owner_user_id"]) : Convert.ToInt64(enemy["master_user_id"]));
				var quest = Quests(c).First(q => Convert.ToInt32(q["id"]) == Convert.ToInt32(gvg["quest_id"]));
				var reply = Battle(c, quest, c.Int("deck"), c.Long("support_id"), "gvg");
				// The call for help to the guild's help chat (place 2), open while the round lasts.
				var call = Post(c, 2, Convert.ToInt64(clan["clan_id"]), 0, c.User.Name + "さんが" + (c.Int("action") == 1 ? "防衛" : "攻撃") + "を開始しました。救援をお願いします！", string.Empty);
				call["until"] = DateTime.Today.Add(TimeSpan.Parse((string)((List<object>)((List<object>)gvg["rounds"])[CurrentRound(c)])[1]));
				c.User.Quest["element_id"] = c.Long("element_id");
				c.User.Quest["action"] = c.Int("action");
				c.User.Quest["chat_id"] = call["chat_id"];
				var enemies = Defenders(target).Select(x => Enemy(c, Convert.ToInt32(x["card_id"]), Convert.ToInt32(x["level"]))).ToList();
				c.User.Quest["enemy_hp"] = enemies.Sum(x => Convert.ToInt32(x["last_hp"]));
				return With(reply, "gvg_rescode", 0, "quest_enemy_list", enemies.Cast<object>().ToList(),
					"clan_member_card_list", new List<object>(), "enemy_clan_equip_list", One(ClanEquip()), "battle_message", new[] { c.User, target }.Select(u => (object)new Obj {
						{ "name", u.Name }, { "message", string.Empty }, { "leader_card_id", u.Base["leader_card_id"].ToString() }, { "upgrade_level", 0 } }).ToList(), "chat_id", call["chat_id"],
					"gvg_state_info", One(GvgState(c)), "gvg_adjust_param", One((Obj)gvg["param"]));
			});
			// The damage done (hp_total: the HP the enemies lost, -1 when all were beaten, their whole HP; damage: the
			// treasure's, -1 none): war points to the guild and the player (the guild's point rewards to the player as reached),
			// times the party's bonus, in tenths (the result's total, ×1.0: no party earns more).
			On("ClearGvgQuestEx", c => {
				var quest = InBattle(c, "gvg");
				var clan = Clan(c.User);
				if (quest == null || clan == null) {
					return Rescode(1);
				}
				int points = c.Int("hp_total") == -1 ? Convert.ToInt32(c.User.Quest["enemy_hp"]) : Math.Max(0, c.Int("hp_total")), before = GvgPoint(clan);
				c.User.Quest = null;
				clan["gvg_point"] = before + points;
				c.User.Count("gvg", points);
				foreach (Obj reward in ((List<object>)c.State.Section("gvg")["point_rewards"]).Cast<Obj>().Where(r => Convert.ToInt32(r["point"]) > before && Convert.ToInt32(r["point"]) <= before + points)) {
					c.State.AddPresent(c.User, (Obj)reward["reward"]);
				}
				return new Obj { { "gvg_quest_result", One(new Obj {
					{ "gvg_point_base", points }, { "time_bonus", 0 }, { "combo_bonus", 0 }, { "unit_bonus", 0 }, { "gvg_deck_bonus", 10 }, { "is_bring", 0 }, { "bring_bonus", 0 },
					{ "gvg_point_total", points }, { "map_attack_state", 0 }, { "home_damage", points }, { "home_damage_total", GvgPoint(clan) }, { "battue_bonus", 0 }, { "damage_bonus", 0 }, { "home_damage_cb", 0 }
				}) } };
			});
			// A guild member's call for support answered, for 1 LP: a little money, once a call (610); 611 the call is over, 601
			// not a call of the player's guild.
			On("AnswerForGvgSupport", c => {
				var call = chats.FirstOrDefault(x => Convert.ToInt64(x["chat_id"]) == c.Long("chat_id") && x.ContainsKey("until"));
				if (call == null || Clan(c.User) == null || Convert.ToInt64(call["room"]) != Convert.ToInt64(Clan(c.User)["clan_id"]) || Convert.ToInt64(call["user_id"]) == c.User.Id) {
					return Rescode(601);
				}
				if (c.User.Settings.ContainsKey("gvg_support_" + c.Long("chat_id"))) {
					return Rescode(610);
				}
				if ((DateTime)call["until"] <= DateTime.Now) {
					return Rescode(611);
				}
				if (Convert.ToDouble(c.User.Base["hp"]) < 1) {
					return Rescode(1);
				}
				c.User.Settings["gvg_support_" + c.Long("chat_id")] = true;
				c.User.Base["hp"] = Convert.ToDouble(c.User.Base["hp"]) - 1;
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

		// The map of a round (GuildBattleNode's): element 1 the guild's castle (its master) and 2-4 its bases (its other members),
		// 5-7 neutral ground, 8-10 the other guild's bases and 11 its castle, each joined to the next. A guild's war points
		// come off the other's bases, its castle last. The members attacking an element are on it.
		static Obj GvgMap(Call c, Obj clan, Obj enemy)
		{
			int hp = Convert.ToInt32(c.State.Section("gvg")["base_hp"]);
			var bases = new Obj[11];
			foreach (var side in new[] { clan, enemy }) {
				var members = Members(c, side).OrderBy(m => JobOf(side, m) == JobMaster ? 0 : 1).ToList();
				int left = Math.Max(0, hp * 4 - GvgPoint(side == clan ? enemy : clan));
				var ids = side == clan ? new[] { 2, 3, 4, 1 } : new[] { 10, 9, 8, 11 };
				for (int k = 0; k < ids.Length; k++) {
					var owner = k == 3 ? members[0] : k + 1 < members.Count ? members[k + 1] : null;
					int own = Math.Min(hp, left);
					left -= own;
					bases[ids[k] - 1] = GvgElement(c, ids[k], side["clan_id"], hp, own, 0, owner);
				}
			}
			for (int id = 5; id <= 7; id++) {
				bases[id - 1] = GvgElement(c, id, -1L, hp, hp, hp, null);
			}
			var attackers = Attackers(c, clan, enemy);
			foreach (var element in bases) {
				int id = Convert.ToInt32(element["element_id"]);
				element["connect"] = new[] { id - 1, id + 1 }.Where(x => x >= 1 && x <= 11).Select(x => (object)(long)x).ToList();
				element["attackStatus"] = attackers.Where(a => Convert.ToInt64(((Obj)a)["element_id"]) == id).ToList();
			}
			return new Obj { { "map_bg_id", 1 }, { "element_list", bases.Cast<object>().ToList() } };
		}

		static Obj GvgElement(Call c, int id, object clanId, int maxHp, int hp, int dp, User owner)
		{
			return new Obj {
				{ "element_id", (long)id }, { "clan_id", clanId }, { "maxhp", maxHp }, { "hp", hp }, { "maxdp", maxHp }, { "dp", dp }, { "owner_user_id", owner == null ? 0L : owner.Id },
				{ "owner_user_name", owner == null ? string.Empty : owner.Name }, { "owner_card_id", owner == null ? -1 : owner.Base["leader_card_id"] }, { "upgrade_level", 0 },
				{ "quest_id", c.State.Section("gvg")["quest_id"] }, { "state", hp > 0 ? 0 : 1 }, { "shelter", 0 }, { "event_id", 0 }
			};
		}

		// The members of both guilds in a battle of the war, each with the element attacked and the call for help posted.
		static List<object> Attackers(Call c, Obj clan, Obj enemy)
		{
			return new[] { clan, enemy }.SelectMany(side => Members(c, side).Where(m => m.Quest != null && (string)m.Quest["kind"] == "gvg").Select(m => (object)With(Supporter(c, m),
				"clan_id", side["clan_id"], "element_id", m.Quest["element_id"], "action", m.Quest["action"], "map_id", 1L, "state", 0, "date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
				"chat_id", m.Quest["chat_id"], "is_supported", 0))).ToList();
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
