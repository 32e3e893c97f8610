// Stand-in of the game server: the modes fought against other players' units. Tower: floor after floor of cells
// (battle, treasure, boss) against the other players' decks; units lost stay down until recovered; each floor cleared
// feeds the garden's mana. Duel: a ladder of ranks among the players, a win over a better rank takes it; DP for each
// duel, an hourly keep reward of duel tickets, the history of both sides. Sparring: a duel with no rank at stake, against
// the defence party of a guild member who posted a challenge in the guild chat; the post then shows the result.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static readonly List<long> duelRanks = new List<long>();

		static void RegisterVersus()
		{
			On("GetTowerTop", c => {
				var tower = c.State.Section("tower");
				var state = Tower(c);
				int step = Convert.ToInt32(state["now_step"]);
				var grids = State.Ints(tower["grids"]);
				return new Obj {
					{ "event_date", tower["event_date"] }, { "event_url_reward", string.Empty }, { "event_url_help", string.Empty },
					{ "self", One(TowerSelf(c)) }, { "map_detail", One(new Obj { { "map_level", step }, { "map_condetion", 0 }, { "is_clear", 0 } }) },
					{ "grid_list", grids.Select((type, i) => (object)new Obj {
						{ "x", 0 }, { "y", 0 }, { "img", string.Empty }, { "grid_num", i + 1 }, { "grid_type", type }, { "treasure_type", type == 1 || type == 3 ? type : 0 },
						{ "reward_list", Treasure(c, type) }
					}).ToList() }
				};
			});
			On("GetTowerEnemy", c => new Obj { { "enemy_detail", One(FourUnits(c, TowerEnemy(c))) } });
			// Another enemy for the tower's money (2: not enough).
			On("ChangeTowerEnemy", c => {
				int cost = Convert.ToInt32(c.State.Section("tower")["change_money"]);
				if (c.User.Get("money") < cost) {
					return Rescode(2);
				}
				c.User.Add("money", -cost);
				var state = Tower(c);
				state["enemy_index"] = Convert.ToInt32(state["enemy_index"]) + 1;
				state.Remove("enemy_hp");
				return new Obj { { "user_money", c.User.Get("money") }, { "enemy_detail", One(FourUnits(c, TowerEnemy(c))) } };
			});
			// A treasure cell: its rewards to the player, then the next cell.
			On("GetTowerTreasure", c => {
				var state = Tower(c);
				int type = TowerCell(c);
				if (type != 1 && type != 3) {
					return Rescode(1);
				}
				var rewards = Treasure(c, type);
				foreach (Obj reward in rewards) {
					Grant(c, reward);
				}
				TowerNext(c);
				return new Obj { { "user_base", One(c.User.Base) }, { "reward_list", rewards } };
			});
			// The units lost come back for jewels (or by themselves after "recovery_minutes").
			On("SetTowerAllUnitRecovery", c => {
				int cost = Convert.ToInt32(TowerSelf(c)["need_recovery_juel"]);
				if (cost == 0 || c.User.Get("juel") < cost) {
					return Rescode(1);
				}
				c.User.Add("juel", -cost);
				((Obj)Tower(c)["dead"]).Clear();
				return With(Without(TowerSelf(c), "now_step", "now_grid", "alive_card_num_max", "garden_mana", "special_card_list"), "user_base", One(c.User.Base));
			});
			On("SetTowerDeckAttack", c => {
				if (!PutInDeck(c, (List<object>)Tower(c)["deck"])) {
					return Rescode(1);
				}
				return new Obj { { "deck_list", TowerSelf(c)["deck_list"] } };
			});
			// The four strongest units still standing.
			On("SetTowerDeckRecommend", c => {
				var dead = (Obj)Tower(c)["dead"];
				var best = c.User.Cards.Where(x => !dead.ContainsKey(x["user_card_id"].ToString())).OrderByDescending(x => Power(c, c.User, x)).Take(4).Select(x => (object)Convert.ToInt64(x["user_card_id"])).ToList();
				Tower(c)["deck"] = best.Concat(Enumerable.Repeat((object)(-1L), 4 - best.Count)).ToList();
				return new Obj { { "deck_list", TowerSelf(c)["deck_list"] } };
			});
			On("TowerStartQuest", c => {
				int type = TowerCell(c);
				var enemy = TowerEnemy(c);
				if ((type != 0 && type != 2) || Convert.ToInt64(enemy["user_id"]) != c.Long("target_user_id")) {
					return Rescode(1);
				}
				var state = Tower(c);
				var dead = (Obj)state["dead"];
				var ids = ((List<object>)state["deck"]).Select(Convert.ToInt64).Where(id => id != -1 && !dead.ContainsKey(id.ToString())).ToList();
				if (ids.Count == 0) {
					return Rescode(1010);
				}
				var quest = Quests(c).First(q => Convert.ToInt32(q["id"]) == Convert.ToInt32(c.State.Section("tower")["quest_id"]));
				var enemies = ((List<object>)enemy["deck_list"]).Cast<Obj>().Select(d => (object)With(Enemy(c, Convert.ToInt32(((Obj)d["card_param"])["card_id"]), Convert.ToInt32(((Obj)d["card_param"])["level"])), "current_hp", d["hp"])).ToList();
				return With(VersusBattle(c, quest, ids, "tower", c.Long("target_user_id")), "quest_enemy_list", enemies, "duel_xml", One((Obj)c.State.Section("tower")["param"]));
			});
			On("TowerProcessQuest", c => InBattle(c, "tower") == null ? Rescode(1) : new Obj());
			// A win moves on a cell (past the boss, to the next floor); a loss leaves the enemy's units as hurt as they are
			// (card_hp) and the player's units of the battle down.
			On("TowerClearQuest", c => {
				var quest = InBattle(c, "tower");
				if (quest == null) {
					return Rescode(1);
				}
				var state = Tower(c);
				var enemy = TowerEnemy(c);
				var cards = ((List<object>)enemy["deck_list"]).Cast<Obj>().Select(d => (object)Enemy(c, Convert.ToInt32(((Obj)d["card_param"])["card_id"]), Convert.ToInt32(((Obj)d["card_param"])["level"]))).ToList();
				bool win = c.Int("result") == 1;
				if (win) {
					state.Remove("enemy_hp");
					TowerNext(c);
					c.User.Count("tower");
				} else {
					state["enemy_hp"] = c.Ints("card_hp").Cast<object>().ToList();
					foreach (long id in (List<object>)c.User.Quest["deck"]) {
						((Obj)state["dead"])[id.ToString()] = DateTime.UtcNow;
					}
				}
				c.User.Quest = null;
				return new Obj { { "tower_quest_result", One(new Obj { { "result", win ? 1 : 0 }, { "enemy_card_list", cards } }) } };
			});

			On("DuelGetTop", c => new Obj {
				{ "self", One(DuelSelf(c)) }, { "matching", One(Matching(c)) }, { "event_info", One(DuelEventTop(c)) }, { "user_deck_list", DefenceDeck(c) }
			});
			On("DuelChangeEnemy", c => {
				c.User.Settings["duel_shift"] = (c.User.Settings.ContainsKey("duel_shift") ? Convert.ToInt32(c.User.Settings["duel_shift"]) : 0) + 1;
				return new Obj { { "matching", One(Matching(c)) } };
			});
			On("DuelGetMyDeckAttack", c => new Obj { { "battle_card_list", AttackDeck(c) } });
			// The deck recommended against an opponent: the player's four strongest units, those of the elements that its
			// defending units are weak to first; the four places in order (null an empty one).
			On("DuelSetDeckAttack", c => {
				var target = c.State.FindUser(c.Long("target_user_id"));
				if (target == null || target == c.User) {
					return Rescode(1);
				}
				var weak = Defenders(target).Select(x => WeakTo[Element(c, x)]).ToList();
				var best = c.User.Cards.OrderByDescending(x => weak.Count(e => e == Element(c, x))).ThenByDescending(x => Power(c, c.User, x)).Take(4).Select(x => Convert.ToInt64(x["user_card_id"])).ToList();
				c.User.Settings["duel_deck"] = best.Concat(Enumerable.Repeat(-1L, 4 - best.Count)).ToList();
				var deck = AttackDeck(c).Cast<Obj>().ToList();
				return new Obj { { "battle_card_list", Enumerable.Range(0, 4).Select(pos => (object)deck.FirstOrDefault(x => Convert.ToInt32(((Obj)x["card_param"])["deck_pos"]) == pos)).ToList() } };
			});
			On("DuelUpdateDeckAttack", c => {
				if (!PutInDeck(c, DuelDeck(c))) {
					return Rescode(1);
				}
				return new Obj();
			});
			// The units supporting an attacking unit (by its slot): any of the player's units but that one.
			On("DuelUpdateSupportDeck", c => {
				var ids = c.Ints("user_card_ids").Select(id => (long)id).Where(id => id != -1).ToList();
				if (c.Int("pos") < 0 || c.Int("pos") > 3 || ids.Any(id => c.User.Card(id) == null || DuelDeck(c)[c.Int("pos")] == id)) {
					return Rescode(1);
				}
				DuelSupport(c)[c.Int("pos")] = ids;
				return new Obj { { "user_deck_list", AttackDeck(c) } };
			});
			// The deck the player defends with (its party number).
			On("DuelSetDeckDefense", c => {
				c.User.Base["duel_deck_no"] = c.Int("deck_id");
				return new Obj();
			});
			// A duel costs one DP; 1002: not enough DP.
			On("DuelStartQuest", c => {
				var duel = c.State.Section("duel");
				var target = c.State.FindUser(c.Long("target_user_id"));
				var ids = c.Ints("card_ids").Where(id => id != -1).Select(id => (long)id).ToList();
				if (target == null || target == c.User || ids.Count == 0 || ids.Any(id => c.User.Card(id) == null)) {
					return Rescode(1000);
				}
				double dp = Points(c, "duel_dp", Convert.ToInt32(duel["dp_max"]), Convert.ToDouble(duel["dp_minutes"]));
				if (dp < 1) {
					return Rescode(1002);
				}
				c.User.Settings["duel_dp"] = dp - 1;
				return DuelBattle(c, target, ids, "duel");
			});
			On("DuelProcessQuest", c => InBattle(c, "duel") == null ? Rescode(1) : new Obj());
			On("DuelClearQuest", c => {
				var target = InBattle(c, "duel") == null ? null : c.State.FindUser(Convert.ToInt64(c.User.Quest["support_id"]));
				if (target == null) {
					return Rescode(1);
				}
				bool win = c.Int("result") == 1;
				int before = DuelRank(c.User), theirs = DuelRank(target);
				if (win && theirs < before) {
					duelRanks[before - 1] = target.Id;
					duelRanks[theirs - 1] = c.User.Id;
				}
				int after = DuelRank(c.User), best = Math.Min(after, c.User.Settings.ContainsKey("duel_best") ? Convert.ToInt32(c.User.Settings["duel_best"]) : int.MaxValue);
				bool record = !c.User.Settings.ContainsKey("duel_best") || after < Convert.ToInt32(c.User.Settings["duel_best"]);
				c.User.Settings["duel_best"] = best;
				// The best rank's reward (win_reward), once for each new best rank reached, to the present box as the client
				// tells the player; nothing when the best rank is unchanged.
				var reward = win && record ? (Obj)c.State.Section("duel")["win_reward"] : null;
				if (win) {
					c.User.Count("duel");
					if (reward != null) {
						c.State.AddPresent(c.User, reward);
					}
					c.User.Settings["duel_event_ticket"] = DuelEventTicket(c.User) + Convert.ToInt32(c.State.Section("duel")["event_ticket"]);
				}
				DuelHistory(c, c.User, target, win, false, before - after);
				DuelHistory(c, target, c.User, !win, true, after - before);
				c.User.Quest = null;
				var result = DuelResult(win, before - after, after, best, record, reward);
				// During the duel event a duel gives event points: the event's points for a win or a loss, and for a win the
				// seconds left on the battle's clock (clear_time) as the time bonus; they add up to the player's event points.
				// The defender gets the event's points for a defence won and for each attacking unit downed (u1_is_dead),
				// kept with the count of each for its top to tell of when it next opens.
				var e = DuelEvent(c);
				if ((bool)e["is_event"]) {
					int point = Convert.ToInt32(e[win ? "win_point" : "lose_point"]), bonus = win ? Math.Max(0, c.Int("clear_time")) : 0;
					EventPoints(c, c.User, point + bonus);
					result = With(result, "is_event", true, "event_base_point", point, "event_time_bonus", bonus, "event_total_point", c.User.Settings["duel_event_point"]);
					if (!target.Settings.ContainsKey("duel_event_defence")) {
						target.Settings["duel_event_defence"] = new Obj { { "def_win_count", 0 }, { "def_kill_count", 0 }, { "def_win_point", 0 }, { "def_kill_point", 0 } };
					}
					var defence = (Obj)target.Settings["duel_event_defence"];
					int wins = win ? 0 : 1, kills = c.Ints("u1_is_dead").Count(dead => dead == 1);
					int winPoint = wins * Convert.ToInt32(e["def_win_point"]), killPoint = kills * Convert.ToInt32(e["def_kill_point"]);
					foreach (var (key, add) in new[] { ("def_win_count", wins), ("def_kill_count", kills), ("def_win_point", winPoint), ("def_kill_point", killPoint) }) {
						defence[key] = Convert.ToInt32(defence[key]) + add;
					}
					EventPoints(c, target, winPoint + killPoint);
				}
				return new Obj { { "duel_quest_result", One(result) } };
			});
			On("DuelGetHistory", c => new Obj { { "duel_history_list", Since(History(c.User)) } });
			On("DuelGetEventHistory", c => new Obj { { "duel_history_list", Since(History(c.User, "duel_event_history")) } });
			// DP back to its max: free once a day, else for jewels.
			On("DuelRestDp", c => {
				var duel = c.State.Section("duel");
				if (Rest(c, "duel", duel) == null) {
					return Rescode(1);
				}
				c.User.Settings["duel_dp"] = Convert.ToDouble(duel["dp_max"]);
				var self = DuelSelf(c);
				return new Obj { { "dp", self["dp"] }, { "dp_max", self["max_dp"] }, { "num_free_rest", self["num_free_rest"] }, { "free_rest_reset_time", self["free_rest_reset_time"] }, { "juel", c.User.Get("juel") } };
			});
			// The duel tickets kept since the last receipt (keep_num an hour, a day at most), sent to the present box as the
			// client tells the player.
			On("DuelReceiveKeepReward", c => {
				int stock = Convert.ToInt32(DuelSelf(c)["stock_num"]);
				if (stock > 0) {
					c.State.AddPresent(c.User, With((Obj)c.State.Section("duel")["keep_reward"], "amount", stock));
				}
				c.User.Settings["duel_keep_time"] = DateTime.UtcNow;
				return new Obj { { "get_num", stock }, { "get_juel_num", 0 } };
			});

			// Sparring: a member posts a challenge to the guild chat (its chat_type 1, one open at a time: rescode 2), seeing
			// first the party that will defend it (ConfirmSparring), and may withdraw it while no one fights it. Another
			// member fights it once (2 while fought: 1005 to the others; 1103 when it is gone or fought); the post then
			// holds the result (3 the attacker won, 4 the defender), shown by ViewResultSparring.
			On("ConfirmSparring", c => {
				var deck = Opponent(c, c.User, null);
				var list = (List<object>)deck["deck_list"];
				while (list.Count < 4) {
					list.Add(TowerDeck(c, c.User, -1, list.Count, 0));
				}
				return new Obj { { "default_msg", SparringMessage }, { "deck", One(deck) } };
			});
			On("SendSparringChat", c => {
				var clan = Clan(c.User);
				if (clan == null || c.Str("message").Trim().Length == 0) {
					return Rescode(1);
				}
				long room = Convert.ToInt64(clan["clan_id"]);
				if (ChatLog(c, 1, room).Any(x => Convert.ToInt64(x["user_id"]) == c.User.Id && Convert.ToInt32(x["chat_type"]) == SparringOpen)) {
					return Rescode(2);
				}
				Post(c, 1, room, SparringOpen, c.Str("message"), string.Empty);
				return ChatPage(c, 1, room);
			});
			On("CancelSparring", c => {
				var post = SparringPost(c, c.Long("chat_id"));
				if (post == null || Convert.ToInt64(post["user_id"]) != c.User.Id || Convert.ToInt32(post["chat_type"]) != SparringOpen || c.State.Users.Any(u => Sparring(u, post))) {
					return Rescode(1);
				}
				chats.Remove(post);
				return new Obj();
			});
			On("SparringStartQuest", c => {
				var target = c.State.FindUser(c.Long("target_user_id"));
				var ids = c.Ints("card_ids").Where(id => id != -1).Select(id => (long)id).ToList();
				if (target == null || target == c.User || ids.Count == 0 || ids.Any(id => c.User.Card(id) == null)) {
					return Rescode(1000);
				}
				var post = SparringPost(c, c.Long("chat_id"));
				if (post == null || Convert.ToInt64(post["user_id"]) != target.Id || Convert.ToInt32(post["chat_type"]) != SparringOpen) {
					return Rescode(1103);
				}
				if (c.State.Users.Any(u => u != c.User && Sparring(u, post))) {
					return Rescode(1005);
				}
				var reply = DuelBattle(c, target, ids, "sparring");
				c.User.Quest["chat_id"] = post["chat_id"];
				c.User.Quest["slots"] = c.Ints("card_ids").Cast<object>().ToList();
				return reply;
			});
			// The damage of each unit comes by slot: the attacker's by its party's slot (unit_damage), the defender's by its
			// place among the enemies (enemy_damage).
			On("SparringClearQuest", c => {
				if (InBattle(c, "sparring") == null) {
					return Rescode(1);
				}
				var post = chats.FirstOrDefault(x => Convert.ToInt64(x["chat_id"]) == Convert.ToInt64(c.User.Quest["chat_id"]));
				var target = c.State.FindUser(Convert.ToInt64(c.User.Quest["support_id"]));
				bool win = c.Int("result") == 1;
				if (post != null && target != null && Convert.ToInt32(post["chat_type"]) == SparringOpen) {
					var attackers = State.Ints(c.User.Quest["slots"]).Select((id, slot) => (card: c.User.Card(id), slot)).Where(x => x.card != null).ToList();
					var defenders = Defenders(target);
					var unitDamage = c.Ints("unit_damage");
					var enemyDamage = c.Ints("enemy_damage");
					post["chat_type"] = win ? 3 : 4;
					post["message"] = "【攻撃】" + c.User.Name + "\n【防衛】" + target.Name;
					post["result"] = new Obj {
						{ "deck", defenders.Select(x => (object)c.State.CardDetail(target, x)).ToList() },
						{ "damage", defenders.Select((x, i) => (object)(i < enemyDamage.Count ? enemyDamage[i] : 0)).ToList() },
						{ "enemy_deck", attackers.Select(x => (object)c.State.CardDetail(c.User, x.card)).ToList() },
						{ "enemy_damage", attackers.Select(x => (object)(x.slot < unitDamage.Count ? unitDamage[x.slot] : 0)).ToList() }
					};
				}
				c.User.Quest = null;
				return new Obj { { "duel_quest_result", One(DuelResult(win, 0, DuelRank(c.User), DuelRank(c.User), false, null)) }, { "chat_list", GuildChat(c) }, { "chat_count", GuildChat(c).Count } };
			});
			On("ViewResultSparring", c => {
				var post = SparringPost(c, c.Long("chat_id"));
				return post == null || !post.ContainsKey("result") ? Rescode(1) : (Obj)Json.Copy(post["result"]);
			});
		}

		const int SparringOpen = 1, SparringFought = 2;
		const string SparringMessage = "手合わせお願いします！";

		// A sparring post of the player's guild chat.
		static Obj SparringPost(Call c, long chatId)
		{
			var clan = Clan(c.User);
			return clan == null ? null : ChatLog(c, 1, Convert.ToInt64(clan["clan_id"])).FirstOrDefault(x => Convert.ToInt64(x["chat_id"]) == chatId && Convert.ToInt32(x["chat_type"]) != 0);
		}

		// Whether the player is fighting this sparring post.
		static bool Sparring(User user, Obj post)
		{
			return user.Quest != null && (string)user.Quest["kind"] == "sparring" && user.Quest.ContainsKey("chat_id") && Convert.ToInt64(user.Quest["chat_id"]) == Convert.ToInt64(post["chat_id"]);
		}

		static int Power(Call c, User user, Obj card)
		{
			var detail = c.State.CardDetail(user, card);
			return Convert.ToInt32(detail["last_hp"]) + Convert.ToInt32(detail["last_atk"]) + Convert.ToInt32(detail["last_def"]);
		}

		// A battle against another player's units: the player's chosen units and its own supporter in the fifth place (the
		// client's battle always has one there), the other's as the enemies; the start's messages of both sides' leaders.
		static Obj VersusBattle(Call c, Obj quest, List<long> ids, string kind, long targetId)
		{
			var user = c.User;
			var cards = ids.Select(id => user.Card(id)).ToList();
			cards.Add(user.Card(Convert.ToInt64(user.Base["support_user_card_id"])) ?? cards[0]);
			var reply = Battle(c, quest, -1, 0, kind);
			user.Quest["deck"] = ids.Cast<object>().ToList();
			user.Quest["support_id"] = targetId;
			return With(reply, "quest_card_list", cards.Select(x => (object)Battler(c.State.CardDetail(user, x))).ToList(), "quest_deck_list", ids.Cast<object>().ToList(),
				"enemy_clan_equip_list", One(ClanEquip()), "battle_message", new[] { user, c.State.FindUser(targetId) ?? user }.Select(u => (object)new Obj {
					{ "name", u.Name }, { "message", string.Empty }, { "leader_card_id", u.Base["leader_card_id"].ToString() }, { "upgrade_level", 0 } }).ToList());
		}

		static Obj DuelBattle(Call c, User target, List<long> ids, string kind)
		{
			var quest = Quests(c).First(q => Convert.ToInt32(q["id"]) == Convert.ToInt32(c.State.Section("duel")["quest_id"]));
			var enemies = Defenders(target).Select(x => (object)Enemy(c, Convert.ToInt32(x["card_id"]), Convert.ToInt32(x["level"]))).ToList();
			return With(VersusBattle(c, quest, ids, kind, target.Id), "quest_enemy_list", enemies, "duel_xml", One((Obj)c.State.Section("duel")["param"]));
		}

		// The units a player defends with: its defence party, else its first.
		static List<Obj> Defenders(User user)
		{
			int deckNo = user.Get("duel_deck_no");
			var deck = user.Decks.Where(d => Convert.ToInt32(d["deck_id"]) == deckNo).ToList();
			if (deck.Count == 0) {
				deck = user.Decks.Where(d => Convert.ToInt32(d["deck_id"]) == 0).ToList();
			}
			var cards = deck.OrderBy(d => Convert.ToInt32(d["pos"])).Select(d => user.Card(Convert.ToInt64(d["user_card_id"]))).Where(x => x != null).Take(4).ToList();
			return cards.Count > 0 ? cards : user.Cards.Take(4).ToList();
		}

		// The tower of a player: its floor and cell, its party, its units down, the enemy of the floor.
		static Obj Tower(Call c)
		{
			if (!c.User.Settings.ContainsKey("tower")) {
				var first = Defenders(c.User).Select(x => (object)Convert.ToInt64(x["user_card_id"])).ToList();
				c.User.Settings["tower"] = new Obj {
					{ "now_step", 1 }, { "now_grid", 1 }, { "enemy_index", 0 }, { "dead", new Obj() },
					{ "deck", first.Concat(Enumerable.Repeat((object)(-1L), 4 - first.Count)).ToList() }
				};
			}
			var state = (Obj)c.User.Settings["tower"];
			var dead = (Obj)state["dead"];
			double minutes = Convert.ToDouble(c.State.Section("tower")["recovery_minutes"]);
			foreach (var key in dead.Keys.ToList().Where(k => (DateTime.UtcNow - (DateTime)dead[k]).TotalMinutes >= minutes)) {
				dead.Remove(key);
			}
			return state;
		}

		static int TowerCell(Call c)
		{
			var grids = State.Ints(c.State.Section("tower")["grids"]);
			int grid = Convert.ToInt32(Tower(c)["now_grid"]);
			return grid <= grids.Count ? grids[grid - 1] : -1;
		}

		// The next cell; past the last, the next floor, with the floor's mana to the garden.
		static void TowerNext(Call c)
		{
			var state = Tower(c);
			state["now_grid"] = Convert.ToInt32(state["now_grid"]) + 1;
			if (Convert.ToInt32(state["now_grid"]) > State.Ints(c.State.Section("tower")["grids"]).Count) {
				state["now_step"] = Convert.ToInt32(state["now_step"]) + 1;
				state["now_grid"] = 1;
				state["enemy_index"] = Convert.ToInt32(state["enemy_index"]) + 1;
				var mana = (Obj)Garden(c, "mana")[0];
				mana["mana_count"] = Convert.ToInt32(mana["mana_count"]) + Convert.ToInt32(c.State.Section("tower")["floor_mana"]);
			}
		}

		static List<object> Treasure(Call c, int type)
		{
			object rewards;
			return ((Obj)c.State.Section("tower")["treasures"]).TryGetValue(type.ToString(), out rewards) ? (List<object>)Json.Copy(rewards) : new List<object>();
		}

		static Obj TowerSelf(Call c)
		{
			var state = Tower(c);
			var dead = (Obj)state["dead"];
			var deck = ((List<object>)state["deck"]).Select(Convert.ToInt64).ToList();
			double minutes = Convert.ToDouble(c.State.Section("tower")["recovery_minutes"]);
			// The time (unix) when the units down are all back.
			long until = dead.Count == 0 ? 0 : Unix(dead.Values.Max(t => ((DateTime)t).AddMinutes(minutes)));
			return new Obj {
				{ "now_step", state["now_step"] }, { "now_grid", state["now_grid"] }, { "need_recovery_time", until }, { "need_recovery_juel", dead.Count == 0 ? 0 : c.State.Section("tower")["recovery_juel"] },
				{ "need_recovery_juel_time", until }, { "bonus_attack_num", 0 }, { "alive_card_num", c.User.Cards.Count(x => !dead.ContainsKey(x["user_card_id"].ToString())) },
				{ "alive_card_num_max", c.User.Cards.Count },
				{ "deck_list", deck.Select((id, pos) => (object)TowerDeck(c, c.User, id, pos, dead.ContainsKey(id.ToString()) ? 0 : -1)).ToList() },
				{ "dead_card_list", dead.Keys.Select(k => (object)new Obj { { "user_card_id", long.Parse(k) }, { "hp", 0 } }).ToList() },
				{ "garden_mana", Garden(c, "mana") }, { "special_card_list", new Obj { { "is_view", 0 }, { "gacha_id", 0 }, { "special_value1", 0 }, { "special_value2", 0 } } }
			};
		}

		// A unit of a tower party (hp -1: its full hp), its max_hp the full hp that its hp is a part of.
		static Obj TowerDeck(Call c, User user, long userCardId, int pos, int hp)
		{
			var card = user.Card(userCardId);
			var detail = card == null ? null : c.State.CardDetail(user, card);
			return new Obj { { "pos", pos }, { "hp", detail == null ? 0 : hp < 0 ? detail["last_hp"] : hp }, { "card_param", detail == null ? null : With(detail, "max_hp", detail["last_hp"]) } };
		}

		// The enemy of the floor: another player (the next one after a change or a floor), with its units' hp left.
		static Obj TowerEnemy(Call c)
		{
			var state = Tower(c);
			var others = c.State.Users.Where(u => u != c.User && u.Cards.Count > 0).ToList();
			var other = others[Convert.ToInt32(state["enemy_index"]) % others.Count];
			return Opponent(c, other, state.ContainsKey("enemy_hp") ? State.Ints(state["enemy_hp"]) : null);
		}

		// An enemy as the enemy's window reads it: its four places, the empty ones without a unit.
		static Obj FourUnits(Call c, Obj enemy)
		{
			var list = (List<object>)enemy["deck_list"];
			while (list.Count < 4) {
				list.Add(TowerDeck(c, c.User, -1, list.Count, 0));
			}
			return enemy;
		}

		// A player's defence party as TowerEnemyContainer reads it (hp: its units' hp left, null their full hp).
		static Obj Opponent(Call c, User other, List<int> hp)
		{
			var cards = Defenders(other);
			var leader = other.Card(Convert.ToInt64(other.Base["leader_user_card_id"])) ?? other.Cards[0];
			var master = c.State.MasterCard(Convert.ToInt32(leader["card_id"]));
			return new Obj {
				{ "user_id", other.Id }, { "name", other.Name }, { "total_status", cards.Sum(x => Power(c, other, x)) }, { "leader_card_id", leader["card_id"] }, { "upgrade_level", 0 },
				{ "army_type", master["army_type"] }, { "element_type", master["elementType"] },
				{ "deck_list", cards.Select((x, pos) => (object)TowerDeck(c, other, Convert.ToInt64(x["user_card_id"]), pos, hp != null && pos < hp.Count ? hp[pos] : -1)).ToList() }
			};
		}

		// The duel ranks: the players in order, each new one at the end.
		static int DuelRank(User user)
		{
			foreach (var player in Program.State.Users.Where(u => !duelRanks.Contains(u.Id))) {
				duelRanks.Add(player.Id);
			}
			return duelRanks.IndexOf(user.Id) + 1;
		}

		// The call's unit put in the deck's place pos (-1 empties it) and taken out of any other place; false where the unit
		// isn't the player's or there is no such place.
		static bool PutInDeck(Call c, System.Collections.IList deck)
		{
			if ((c.Long("user_card_id") != -1 && c.User.Card(c.Long("user_card_id")) == null) || c.Int("pos") < 0 || c.Int("pos") > 3) {
				return false;
			}
			for (int i = 0; i < 4; i++) {
				if (Convert.ToInt64(deck[i]) == c.Long("user_card_id")) {
					deck[i] = -1L;
				}
			}
			deck[c.Int("pos")] = c.Long("user_card_id");
			return true;
		}

		static List<long> DuelDeck(Call c)
		{
			if (!c.User.Settings.ContainsKey("duel_deck")) {
				var first = Defenders(c.User).Select(x => Convert.ToInt64(x["user_card_id"])).ToList();
				c.User.Settings["duel_deck"] = first.Concat(Enumerable.Repeat(-1L, 4 - first.Count)).ToList();
			}
			return (List<long>)c.User.Settings["duel_deck"];
		}

		// The units the player attacks with, as the duel screens read them (deck_pos their slot).
		static List<object> AttackDeck(Call c)
		{
			return DuelDeck(c).Select((id, pos) => new { id, pos }).Where(x => c.User.Card(x.id) != null)
				.Select(x => (object)new Obj { { "card_param", With(c.State.CardDetail(c.User, c.User.Card(x.id)), "deck_pos", x.pos) },
					{ "support_card_list", (DuelSupport(c).TryGetValue(x.pos, out var ids) ? ids : new List<long>()).Where(id => c.User.Card(id) != null).Select(id => (object)c.State.CardDetail(c.User, c.User.Card(id))).ToList() } }).ToList();
		}

		// The party the player defends with, as the duel top reads it (deck_id the party number, deck_pos the slot).
		static List<object> DefenceDeck(Call c)
		{
			int deckNo = c.User.Get("duel_deck_no");
			return c.User.Decks.Where(d => Convert.ToInt32(d["deck_id"]) == deckNo && c.User.Card(Convert.ToInt64(d["user_card_id"])) != null)
				.Select(d => (object)new Obj { { "card_param", With(c.State.CardDetail(c.User, c.User.Card(Convert.ToInt64(d["user_card_id"]))), "deck_id", deckNo, "deck_pos", d["pos"]) },
					{ "support_card_list", new List<object>() } }).ToList();
		}

		static Dictionary<int, List<long>> DuelSupport(Call c)
		{
			if (!c.User.Settings.ContainsKey("duel_support")) {
				c.User.Settings["duel_support"] = new Dictionary<int, List<long>>();
			}
			return (Dictionary<int, List<long>>)c.User.Settings["duel_support"];
		}

		static Obj DuelSelf(Call c)
		{
			var duel = c.State.Section("duel");
			int max = Convert.ToInt32(duel["dp_max"]);
			var times = PointTimes(c, "duel_dp", max, Convert.ToDouble(duel["dp_minutes"]));
			var keep = (Obj)duel["keep_reward"];
			if (!c.User.Settings.ContainsKey("duel_keep_time")) {
				c.User.Settings["duel_keep_time"] = DateTime.UtcNow;
			}
			int hours = (int)Math.Min(24, (DateTime.UtcNow - (DateTime)c.User.Settings["duel_keep_time"]).TotalHours);
			int rank = DuelRank(c.User);
			return new Obj {
				{ "rank", rank }, { "reward_name", keep["name"] }, { "reward_type", "ticket" }, { "keep_num", keep["amount"] }, { "stock_num", hours * Convert.ToInt32(keep["amount"]) },
				{ "keep_juel_num", 0 }, { "stock_juel_num", 0 }, { "stock_message", string.Empty }, { "dp", (int)Points(c, "duel_dp", max, Convert.ToDouble(duel["dp_minutes"])) },
				{ "deck_no", c.User.Get("duel_deck_no") }, { "max_dp", max }, { "dp_recovery_time", times[0] }, { "max_dp_recovery_time", times[1] },
				{ "num_free_rest", FreeRests(c, "duel", Convert.ToInt32(duel["free_rest"])) }, { "free_rest_reset_time", Unix(DateTime.Today.AddDays(1)) }, { "dp_rest_item_num", 0 },
				{ "duel_max_reward", DuelResult(false, 0, rank, rank, false, null) }, { "card_param", AttackDeck(c) }
			};
		}

		// The opponents: the players ranked above (strong) and the others, in an order DuelChangeEnemy turns.
		static Obj Matching(Call c)
		{
			int rank = DuelRank(c.User);
			var others = c.State.Users.Where(u => u != c.User && u.Cards.Count > 0).ToList();
			int shift = c.User.Settings.ContainsKey("duel_shift") ? Convert.ToInt32(c.User.Settings["duel_shift"]) : 0;
			others = others.Skip(shift % others.Count).Concat(others.Take(shift % others.Count)).ToList();
			return new Obj {
				{ "strong_enemy_list", Opponents(others.Where(u => DuelRank(u) < rank).Select(u => (object)Duelist(c, u)).ToList()) },
				{ "other_enemy_list", Opponents(others.Where(u => DuelRank(u) > rank).Select(u => (object)Duelist(c, u)).ToList()) },
				{ "limit_change", Math.Max(0, Convert.ToInt32(c.State.Section("duel")["change_limit"]) - shift) }, { "limit_lock", 0L }
			};
		}

		// A list of opponents the client reads from its first entry: one null entry when there is none.
		static List<object> Opponents(List<object> list)
		{
			return list.Count > 0 ? list : new List<object> { null };
		}

		static Obj Duelist(Call c, User user)
		{
			var cards = Defenders(user);
			var leader = user.Card(Convert.ToInt64(user.Base["leader_user_card_id"])) ?? user.Cards[0];
			var master = c.State.MasterCard(Convert.ToInt32(leader["card_id"]));
			return new Obj {
				{ "user_id", user.Id }, { "duel_rank", DuelRank(user) }, { "duel_max_rank", DuelRank(user) }, { "user_rank", user.Get("rank") }, { "name", user.Name },
				{ "clan_id", user.Base["clan_id"] }, { "clan_name", user.Base["clan_name"] }, { "leader_card_id", leader["card_id"] }, { "army_type", master["army_type"] },
				{ "elementType", master["elementType"] }, { "upgrade_level", 0 }, { "deck_id", user.Get("duel_deck_no") }, { "deck_total_status", cards.Sum(x => Power(c, user, x)) },
				{ "card_param", cards.Select((x, pos) => (object)new Obj {
					{ "user_id", user.Id }, { "deck_id", user.Get("duel_deck_no") }, { "pos", pos }, { "user_card_id", x["user_card_id"] }, { "is_active", 1 }, { "card", c.State.CardDetail(user, x) }
				}).ToList() }
			};
		}

		// A duel's result; reward_str is the rank that the reward is for (the best reached), which the client writes before 位.
		static Obj DuelResult(bool win, int up, int rank, int best, bool record, Obj reward)
		{
			return new Obj {
				{ "is_event", false }, { "up_rank", Math.Max(0, up) }, { "current_rank", rank }, { "best_rank", best }, { "new_record", record }, { "get_reward", reward != null },
				{ "reward", reward == null ? new List<object>() : One(reward) }, { "reward_str", reward == null ? string.Empty : best.ToString() },
				{ "event_base_point", 0 }, { "event_time_bonus", 0 }, { "event_total_point", 0 }
			};
		}

		// A duel in the history of one side (its time in unix seconds); during the duel event, in the event's history too
		// (is_win the attacker's), with both sides' units (the attacker's u1, the defender's u2 of the clear's damage and
		// units down) and the enemy's power.
		static void DuelHistory(Call c, User user, User enemy, bool win, bool defence, int rankUp)
		{
			var history = History(user, "duel_history");
			long time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			var duelist = Duelist(c, enemy);
			history.Insert(0, new Obj {
				{ "duel_history_id", (long)history.Count + 1 }, { "is_win", win ? 1 : 0 }, { "is_defence", defence ? 1 : 0 }, { "rank_up", rankUp },
				{ "time", time }, { "enemy_user", duelist }
			});
			if ((bool)DuelEvent(c)["is_event"]) {
				var attack = ((List<object>)c.User.Quest["deck"]).Select(id => c.User.Card(Convert.ToInt64(id))).Where(x => x != null).ToList();
				var mine = defence ? Fought(c, Defenders(user), "u2") : Fought(c, attack, "u1");
				var theirs = defence ? Fought(c, attack, "u1") : Fought(c, Defenders(enemy), "u2");
				History(user, "duel_event_history").Insert(0, new Obj {
					{ "target_user_id", enemy.Id }, { "is_win", defence != win ? 1 : 0 }, { "is_defence", defence ? 1 : 0 }, { "target_user_bp", duelist["deck_total_status"] },
					{ "time", time }, { "my_deck", mine }, { "enemy_deck", theirs }, { "enemy_user", duelist }
				});
			}
		}

		// The units of one side of a duel as the event's history shows them: each with its damage and whether it fell.
		static List<object> Fought(Call c, List<Obj> cards, string side)
		{
			var damage = c.Ints(side + "_damage");
			var dead = c.Ints(side + "_is_dead");
			return cards.Select((x, i) => (object)With(c.State.MasterCard(Convert.ToInt32(x["card_id"])), "upgrade_level", 0,
				"damage", i < damage.Count ? damage[i] : 0, "is_dead", i < dead.Count ? dead[i] : 0)).ToList();
		}

		// A history as the client reads it: each duel's time (dueled_time) in seconds before now.
		static List<object> Since(List<object> history)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			return history.Cast<Obj>().Select(x => (object)With(Without(x, "time"), "dueled_time", (now - Convert.ToInt64(x["time"])).ToString())).ToList();
		}

		static List<object> History(User user, string key = "duel_history")
		{
			if (!user.Settings.ContainsKey(key)) {
				user.Settings[key] = new List<object>();
			}
			return (List<object>)user.Settings[key];
		}

		// The element types each element is weak to (the client's WEAK_POINT).
		static readonly int[] WeakTo = { 1, 2, 0, 4, 3 };

		static int Element(Call c, Obj card) { return Convert.ToInt32(c.State.MasterCard(Convert.ToInt32(card["card_id"]))["elementType"]); }

		// The duel event of data.json's duel section, on between its dates: the player's event points and their rank among
		// the players, the elements it favours and disfavours, its dates as the top shows them.
		static Obj DuelEvent(Call c)
		{
			var e = (Obj)c.State.Section("duel")["event"];
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			int Points(User u) => u.Settings.ContainsKey("duel_event_point") ? Convert.ToInt32(u.Settings["duel_event_point"]) : 0;
			int point = Points(c.User);
			string Day(string key) => DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(e[key])).ToOffset(TimeSpan.FromHours(9)).ToString("M/d HH:mm");
			return With(Without(e, "start_date", "end_date", "point_rewards"), "is_event", now >= Convert.ToInt64(e["start_date"]) && now < Convert.ToInt64(e["end_date"]), "point", point,
				"ranking", 1 + c.State.Users.Count(u => Points(u) > point), "get_reward_list", new List<object>(), "is_def_popup", false, "date_info", Day("start_date") + "～" + Day("end_date"));
		}

		// The duel event as its top reads it: the point rewards reached and the attacks defended since the top last opened,
		// each told once.
		static Obj DuelEventTop(Call c)
		{
			var rewards = History(c.User, "duel_event_rewards");
			var e = With(DuelEvent(c), "get_reward_list", rewards.ToList());
			rewards.Clear();
			if (c.User.Settings.Remove("duel_event_defence", out object kept)) {
				var defence = (Obj)kept;
				e = With(e, "is_def_popup", true, "def_win_count", defence["def_win_count"], "def_kill_count", defence["def_kill_count"], "def_win_point", defence["def_win_point"],
					"def_kill_point", defence["def_kill_point"], "def_total_point", Convert.ToInt32(defence["def_win_point"]) + Convert.ToInt32(defence["def_kill_point"]));
			}
			return e;
		}

		// Event points to a player: each of the event's point rewards (point_rewards) newly reached goes to the present box
		// and waits for the top to tell of it.
		static void EventPoints(Call c, User user, int add)
		{
			int before = user.Settings.ContainsKey("duel_event_point") ? Convert.ToInt32(user.Settings["duel_event_point"]) : 0, after = before + add;
			user.Settings["duel_event_point"] = after;
			foreach (Obj reward in ((List<object>)((Obj)c.State.Section("duel")["event"])["point_rewards"]).Cast<Obj>()) {
				int point = Convert.ToInt32(reward["point"]);
				if (before < point && point <= after) {
					var present = (Obj)reward["present"];
					c.State.AddPresent(user, present);
					History(user, "duel_event_rewards").Add(new Obj {
						{ "point", point }, { "contents_id", present["contents_id"] }, { "contents_type", present["contents_type"] }, { "item_id", present["item_id"] },
						{ "amount", present["amount"] }, { "sub_param", present["sub_param"] }, { "present", present }
					});
				}
			}
		}
	}
}
