// Stand-in of the game server: the ways into a guild besides making one (applying to it, answered by its master and sub
// masters when it approves its members; players waiting for a scout, invited by a guild and answering), the members'
// jobs, the guild's facilities fed with the members' orbs, another guild's members, the guild's emblems, and the war's
// battle screen (its map, the members attacking, the cheer that boosts the members' attacks of the round).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	// A guild's own state beside its row: applicants, players it scouted, jobs, facility exp, orbs each member gave,
	// and the cheers of the war's rounds.
	public class GuildState
	{
		public List<long> Applicants = new List<long>();
		public List<long> Scouted = new List<long>();
		public Dictionary<long, int> Jobs = new Dictionary<long, int>();
		public Dictionary<int, int> EquipExp = new Dictionary<int, int>();
		public Dictionary<long, int> Given = new Dictionary<long, int>();
		public HashSet<string> Cheers = new HashSet<string>();
		public HashSet<int> EmblemsRead = new HashSet<int>();
	}

	public static partial class Handlers
	{
		static readonly Dictionary<long, GuildState> guilds = new Dictionary<long, GuildState>();

		// The client's CLAN_JOB_*.
		const int JobMember = 0, JobSubMaster = 1, JobMaster = 2;

		static void RegisterGuild()
		{
			// Applying: a guild that approves nobody (add_limit 0) takes the player in at once, the others keep the
			// application for GetRecruitUserList. 201: blocked by its master, 510: the guild is full.
			On("AddRecruitUser", c => {
				var clan = ClanById(c.Long("clan_id"));
				if (clan == null || Clan(c.User) != null) {
					return Rescode(1);
				}
				int refused = JoinRefused(c, clan, c.User);
				if (refused != 0) {
					return Rescode(refused);
				}
				if (Convert.ToInt32(clan["add_limit"]) == 0) {
					Join(c.User, clan, false);
				} else if (!GuildOf(clan).Applicants.Contains(c.User.Id)) {
					GuildOf(clan).Applicants.Add(c.User.Id);
				}
				return new Obj();
			});
			On("GetRecruitUserList", c => new Obj { { "user_list", Clan(c.User) == null ? new List<object>() : UserList(c, GuildOf(Clan(c.User)).Applicants) } });
			On("AnswerRecruit", c => {
				var clan = Clan(c.User);
				var target = c.State.FindUser(c.Long("target_user_id"));
				if (clan == null || JobOf(clan, c.User) == JobMember || target == null || !GuildOf(clan).Applicants.Remove(target.Id)) {
					return Rescode(1);
				}
				if (c.Int("answer") != 1) {
					return new Obj();
				}
				int refused = Clan(target) != null ? 1 : MemberIds(clan).Count >= GuildMemberMax(c) ? 510 : 0;
				if (refused == 0) {
					Join(target, clan, false);
				}
				return Rescode(refused);
			});

			// Scouting: a player without a guild waits with a plan (0-2), a guild lists them (plan -1: all) and invites;
			// the invited player finds the guild in GetScoutClanList and joins with AnswerScout.
			On("AddScoutUser", c => {
				if (Clan(c.User) != null) {
					return Rescode(1);
				}
				c.User.Settings["scout_plan"] = c.Int("plan");
				return new Obj();
			});
			On("GetScoutUserList", c => new Obj { { "user_list", UserList(c, c.State.Users.Where(u => u != c.User && Clan(u) == null && u.Settings.ContainsKey("scout_plan")
				&& (c.Int("plan") == -1 || Convert.ToInt32(u.Settings["scout_plan"]) == c.Int("plan"))).Select(u => u.Id)) } });
			On("DoScoutUser", c => {
				var clan = Clan(c.User);
				var target = c.State.FindUser(c.Long("target_user_id"));
				if (clan == null || JobOf(clan, c.User) == JobMember || target == null || Clan(target) != null) {
					return Rescode(1);
				}
				int refused = Blocked(target).Contains(c.User.Id) ? 201 : MemberIds(clan).Count >= GuildMemberMax(c) ? 510 : 0;
				if (refused == 0 && !GuildOf(clan).Scouted.Contains(target.Id)) {
					GuildOf(clan).Scouted.Add(target.Id);
				}
				return Rescode(refused);
			});
			On("GetScoutClanList", c => new Obj { { "clan_list", clans.Where(x => GuildOf(x).Scouted.Contains(c.User.Id)).Select(x => (object)ClanInfo(c, x)).ToList() } });
			On("AnswerScout", c => {
				var clan = ClanById(c.Long("clan_id"));
				if (clan == null || !GuildOf(clan).Scouted.Remove(c.User.Id) || Clan(c.User) != null) {
					return Rescode(1);
				}
				if (c.Int("answer") != 1) {
					return new Obj();
				}
				int refused = JoinRefused(c, clan, c.User);
				if (refused == 0) {
					Join(c.User, clan, false);
				}
				return Rescode(refused);
			});

			// Jobs: the master names sub masters and members, and hands over the guild by naming a new master.
			On("UpdateClanMemberJob", c => {
				var clan = Clan(c.User);
				var target = c.State.FindUser(c.Long("target_user_id"));
				int job = c.Int("job");
				if (clan == null || JobOf(clan, c.User) != JobMaster || target == null || target == c.User || Clan(target) != clan || job < JobMember || job > JobMaster) {
					return Rescode(1);
				}
				if (job == JobMaster) {
					SetMaster(clan, target);
				} else {
					GuildOf(clan).Jobs[target.Id] = job;
					target.Base["is_clan_master"] = job;
				}
				return new Obj { { "member_list", MemberRows(c, clan) } };
			});
			On("GetOtherClanMember", c => {
				var clan = ClanById(c.Long("target_clan_id"));
				return clan == null ? Rescode(1) : new Obj { { "member_list", MemberRows(c, clan) } };
			});

			// Facilities ("guild" equips of data.json): a member's orbs are their exp; each "next_exp" of exp raises the level
			// by one up to lv_max, and each level adds "value" to the bonus.
			On("GetClanEquip", c => Clan(c.User) == null ? Rescode(1) : new Obj { { "equip_list", ClanEquips(c, Clan(c.User)) }, { "gj_amount", c.User.Get("orb") } });
			On("ContributionClanEquip", c => {
				var clan = Clan(c.User);
				var equip = ((List<object>)c.State.Section("guild")["equips"]).Cast<Obj>().FirstOrDefault(e => Convert.ToInt32(e["equip_id"]) == c.Int("equip_id"));
				int value = c.Int("value");
				if (clan == null || equip == null || value <= 0 || value > c.User.Get("orb")
					|| Convert.ToInt32(((Obj)ClanEquips(c, clan)[Convert.ToInt32(equip["equip_id"])])["lv"]) >= Convert.ToInt32(equip["lv_max"])) {
					return Rescode(1);
				}
				var guild = GuildOf(clan);
				c.User.Add("orb", -value);
				guild.EquipExp[Convert.ToInt32(equip["equip_id"])] = (guild.EquipExp.TryGetValue(Convert.ToInt32(equip["equip_id"]), out int exp) ? exp : 0) + value;
				guild.Given[c.User.Id] = (guild.Given.TryGetValue(c.User.Id, out int given) ? given : 0) + value;
				return new Obj { { "equip_list", ClanEquips(c, clan) }, { "gj_amount", c.User.Get("orb") } };
			});

			// Emblems: the players' emblems of data.json, a guild's earned when its members' counts together reach them; the
			// master and sub masters choose the guild's.
			On("GetClanEmblemList", c => {
				var clan = Clan(c.User);
				return clan == null ? Rescode(1) : With(ClanEmblems(c, clan, true), "is_edit", JobOf(clan, c.User) == JobMember ? 0 : 1);
			});
			On("GetOtherClanEmblemList", c => ClanById(c.Long("clan_id")) == null ? Rescode(1) : ClanEmblems(c, ClanById(c.Long("clan_id")), false));
			On("SetClanEmblem", c => {
				var clan = Clan(c.User);
				var rows = clan == null ? new List<object>() : (List<object>)ClanEmblems(c, clan, false)["clan_normal_emblem_list"];
				var emblem = rows.Cast<Obj>().FirstOrDefault(e => Convert.ToInt32(e["clan_emblem_id"]) == c.Int("clan_emblem_id"));
				if (emblem == null || JobOf(clan, c.User) == JobMember || Convert.ToInt32(emblem["exp"]) < Convert.ToInt32(emblem["next_exp"])) {
					return Rescode(1);
				}
				clan["clan_emblem_id"] = c.Int("clan_emblem_id");
				return new Obj { { "clan_emblem_id", clan["clan_emblem_id"] } };
			});
			On("UpdateNewClanEmblem", c => {
				if (Clan(c.User) == null) {
					return Rescode(1);
				}
				GuildOf(Clan(c.User)).EmblemsRead.UnionWith(c.Ints("clan_emblem_ids"));
				return new Obj();
			});

			// The war's battle screen: the members of both guilds in a battle of the war, the map of the round (gvg_status
			// 0 during a round, 1 between rounds), the AP an attack needs (normal, easy, hard), and the cheers.
			On("GetGvgTopPre", c => {
				var clan = Clan(c.User);
				var enemy = Rival(clan);
				if (clan == null || enemy == null) {
					return Rescode(535);
				}
				return new Obj { { "is_refresh", 0 }, { "attaker_list", Attackers(c, clan, enemy) } };
			});
			On("GetGvgTopEx", c => {
				var clan = Clan(c.User);
				var enemy = Rival(clan);
				if (clan == null || enemy == null) {
					return Rescode(535);
				}
				var gvg = c.State.Section("gvg");
				int round = CurrentRound(c);
				var end = round < 0 ? DateTime.Now : DateTime.Today.Add(TimeSpan.Parse((string)((List<object>)((List<object>)gvg["rounds"])[round])[1]));
				return new Obj {
					{ "position", 0 }, { "gvg_status", round < 0 ? 1 : 0 }, { "gvg_rest_time", (long)Math.Max(0, (end - DateTime.Now).TotalSeconds) },
					{ "ap", c.User.Get("ap") }, { "max_ap", c.User.Get("max_ap") }, { "gvg_map_list", round < 0 ? new List<object>() : One(GvgMap(c, clan, enemy)) },
					{ "gvg_schedule_list", One(new Obj { { "enemy_clan", ClanInfo(c, enemy) }, { "clan_name", enemy["name"] }, { "status", round < 0 ? 0 : 1 }, { "get_gvg_point", GvgPoint(clan) }, { "enemy_gvg_point", GvgPoint(enemy) } }) },
					{ "boost_sp", Cheers(c, clan) }, { "combo_count", 0 }, { "attack_ap", gvg["attack_ap"] },
					{ "attack_ap_str", ((List<object>)gvg["attack_ap"]).Concat((List<object>)gvg["attack_ap"]).Select(x => (object)x.ToString()).ToList() },
					{ "week", (int)DateTime.Today.DayOfWeek }, { "gvg_state_info", One(GvgState(c)) }
				};
			});
			// A member cheers once a round; each cheer of the guild's members adds one to their attacks' boost.
			On("CheerForGvg", c => {
				var clan = Clan(c.User);
				int round = CurrentRound(c);
				if (clan == null || round < 0 || !GuildOf(clan).Cheers.Add(DateTime.Today.ToString("yyyy-MM-dd") + "/" + round + "/" + c.User.Id)) {
					return Rescode(1);
				}
				return new Obj { { "boost_sp", Cheers(c, clan) }, { "ap", c.User.Get("ap") } };
			});
		}

		static Obj ClanById(long id) { return clans.FirstOrDefault(x => Convert.ToInt64(x["clan_id"]) == id); }

		static GuildState GuildOf(Obj clan)
		{
			long id = Convert.ToInt64(clan["clan_id"]);
			if (!guilds.ContainsKey(id)) {
				guilds[id] = new GuildState();
			}
			return guilds[id];
		}

		static List<object> MemberIds(Obj clan) { return (List<object>)clan["members"]; }

		static int GuildMemberMax(Call c) { return Convert.ToInt32(c.State.Section("guild")["member_max"]); }

		static int JobOf(Obj clan, User user)
		{
			return Convert.ToInt64(clan["master_user_id"]) == user.Id ? JobMaster : GuildOf(clan).Jobs.TryGetValue(user.Id, out int job) ? job : JobMember;
		}

		// Why a player can't join a guild (0: they can): 201 blocked by its master, 510 full.
		static int JoinRefused(Call c, Obj clan, User user)
		{
			var master = c.State.FindUser(Convert.ToInt64(clan["master_user_id"]));
			return master != null && Blocked(master).Contains(user.Id) ? 201 : MemberIds(clan).Count >= GuildMemberMax(c) ? 510 : 0;
		}

		static void SetMaster(Obj clan, User user)
		{
			var old = Program.State.FindUser(Convert.ToInt64(clan["master_user_id"]));
			if (old != null && old != user && MemberIds(clan).Contains(old.Id)) {
				GuildOf(clan).Jobs[old.Id] = JobMember;
				old.Base["is_clan_master"] = JobMember;
			}
			clan["master_user_id"] = user.Id;
			GuildOf(clan).Jobs.Remove(user.Id);
			user.Base["is_clan_master"] = JobMaster;
		}

		static List<object> MemberRows(Call c, Obj clan) { return Members(c, clan).Select(m => (object)Member(c, clan, m)).ToList(); }

		static List<object> ClanEquips(Call c, Obj clan)
		{
			var guild = GuildOf(clan);
			return ((List<object>)c.State.Section("guild")["equips"]).Cast<Obj>().Select(e => {
				int id = Convert.ToInt32(e["equip_id"]), need = Convert.ToInt32(e["next_exp"]), max = Convert.ToInt32(e["lv_max"]);
				int exp = guild.EquipExp.TryGetValue(id, out int x) ? x : 0, lv = Math.Min(max, 1 + exp / need);
				return (object)With(Without(e, "value"), "lv", lv, "exp", lv >= max ? need : exp % need, "value", Convert.ToDouble(e["value"]) * lv);
			}).ToList();
		}

		static Obj ClanEmblems(Call c, Obj clan, bool own)
		{
			var members = Members(c, clan).ToList();
			var rows = c.State.List("emblems").Cast<Obj>().Select(e => {
				int exp = Math.Min(Convert.ToInt32(e["next_exp"]), members.Sum(m => m.Counter((string)e["counter"], false)));
				bool earned = exp >= Convert.ToInt32(e["next_exp"]);
				return (special: Convert.ToInt32(e["event"]) == 1, row: (object)With(Without(e, "counter", "event", "user_emblem_id"), "clan_emblem_id", e["emblem_id"], "exp", exp,
					"is_new", own && earned && !GuildOf(clan).EmblemsRead.Contains(Convert.ToInt32(e["emblem_id"])) ? 1 : 0));
			}).ToList();
			var normal = rows.Where(e => !e.special).Select(e => e.row).ToList();
			var special = rows.Where(e => e.special).Select(e => e.row).ToList();
			return new Obj {
				{ "clan_normal_emblem_list", normal }, { "clan_event_emblem_list", special }, { "clan_emblem_id", clan["clan_emblem_id"] }, { "is_event", 0 },
				{ "clan_normal_emblem_new_num", normal.Count(e => Convert.ToInt32(((Obj)e)["is_new"]) == 1) }, { "clan_event_emblem_new_num", special.Count(e => Convert.ToInt32(((Obj)e)["is_new"]) == 1) },
				{ "clan_emblem_effect", One(new Obj { { "emblem_effect_all_type", new List<object>() }, { "emblem_effect_limited_type", new List<object>() } }) }
			};
		}

		static int Cheers(Call c, Obj clan)
		{
			string round = DateTime.Today.ToString("yyyy-MM-dd") + "/" + CurrentRound(c) + "/";
			return GuildOf(clan).Cheers.Count(x => x.StartsWith(round));
		}
	}
}
