// Stand-in of the game server: what the player's counts earn (login bonus, trophies, panel missions, emblems).
// The counts (State.Count: login days, quest clears, gacha units, duel wins, ...) are kept in total and for the day;
// a daily trophy reads the day's count, the others the total.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static void RegisterEvents()
		{
			// Trophies: each record shows its lowest level not yet received; the reward is given on the spot.
			On("GetUserTrophyList", c => {
				var today = DateTime.Today;
				return new Obj {
					{ "trophy_list", Trophies(c) }, { "flg_get_all", Trophies(c).Cast<Obj>().Any(t => Done(t)) },
					{ "limit_daily_time", Unix(today.AddDays(1)) }, { "limit_weekly_time", Unix(today.AddDays(7 - ((int)today.DayOfWeek + 6) % 7)) }
				};
			});
			On("GetUserTrophyReward", c => {
				var trophy = Trophies(c).Cast<Obj>().FirstOrDefault(t => Convert.ToInt32(t["record_id"]) == c.Int("record_id"));
				if (trophy == null || !Done(trophy)) {
					return new Obj { { "rescode", 3 }, { "error_massage", "報酬を受け取れるトロフィーがありません。" }, { "trophy_list", Trophies(c) } };
				}
				return TrophyRewards(c, new List<Obj> { trophy });
			});
			On("GetUserTrophyRewardAll", c => TrophyRewards(c, Trophies(c).Cast<Obj>().Where(Done).ToList()));
			// The stamp card: a cell for each trophy reward received today, its step the last stamped cell's (from 0).
			On("GetTrophyStamp", c => {
				var stamp = (Obj)Json.Copy(c.State.Data["trophy_stamp"]);
				stamp["step"] = Math.Min(Convert.ToInt32(stamp["max_step"]), c.User.Counter("trophy", true)) - 1;
				return new Obj { { "trophy_stamp_info", One(stamp) } };
			});

			// Panel missions: two sheets; a mission reached is rewarded (to the present box) the first time the sheet is
			// read (status 1), and shows as done after (status 2).
			On("GetMission", c => {
				var groups = new List<object>();
				foreach (Obj group in c.State.List("missions")) {
					var missions = new List<object>();
					foreach (Obj mission in (List<object>)group["missions"]) {
						string key = "mission_" + mission["mission_id"];
						int status = c.User.Settings.ContainsKey(key) ? 2 : c.User.Counter((string)mission["counter"], false) >= Convert.ToInt32(mission["norm"]) ? 1 : 0;
						if (status == 1) {
							c.User.Settings[key] = true;
							c.State.AddPresent(c.User, With((Obj)((List<object>)mission["rewards"])[0], "message_text", mission["name"]));
						}
						missions.Add(With(Without(mission, "counter", "norm"), "status", status));
					}
					// With the player's units (the client takes the first sheet's as its card list).
					groups.Add(With(Without(group, "missions"), "mission_list", missions, "is_complete", missions.All(m => Convert.ToInt32(((Obj)m)["status"]) > 0) ? 1 : 0,
						"card_list", CardLists(c)["user_card_list"]));
				}
				return new Obj { { "mission_group_list", groups } };
			});

			// Emblems: every emblem is listed, with the player's count toward it; one earned can be set on the profile.
			On("GetUserEmblemList", c => Emblems(c, c.User, true));
			On("GetOtherUserEmblemList", c => {
				var other = c.State.FindUser(c.Long("user_id"));
				return other == null ? Rescode(1) : With(Emblems(c, other, false), "user_emblem_id", other.Base["user_emblem_id"]);
			});
			On("SetUserEmblem", c => {
				var emblem = EmblemRows(c, c.User).FirstOrDefault(e => Convert.ToInt32(e["user_emblem_id"]) == c.Int("user_emblem_id"));
				if (emblem == null || Convert.ToInt32(emblem["exp"]) != Convert.ToInt32(emblem["next_exp"])) {
					return Rescode(1);
				}
				c.User.Base["user_emblem_id"] = emblem["user_emblem_id"];
				return new Obj { { "user_emblem_id", emblem["user_emblem_id"] } };
			});
			On("UpdateNewUserEmblem", c => {
				foreach (int id in c.Ints("user_emblem_ids")) {
					c.User.Settings["emblem_read_" + id] = true;
				}
				return new Obj();
			});
		}

		static long Unix(DateTime time) { return new DateTimeOffset(time).ToUnixTimeSeconds(); }

		// A panel mission's state changed: one is reached that the sheets haven't shown yet (GetMyPage's is_update_mission).
		static bool MissionReached(Call c)
		{
			return c.State.List("missions").Cast<Obj>().SelectMany(g => (List<object>)g["missions"]).Cast<Obj>()
				.Any(m => !c.User.Settings.ContainsKey("mission_" + m["mission_id"]) && c.User.Counter((string)m["counter"], false) >= Convert.ToInt32(m["norm"]));
		}

		// A player's first login of a day: the count of login days, and that day's login bonus to the present box.
		static void LoginDay(Call c, User user)
		{
			string today = DateTime.Today.ToString("yyyy-MM-dd");
			if (user.Settings.ContainsKey("login_date") && (string)user.Settings["login_date"] == today) {
				return;
			}
			user.Settings["login_date"] = today;
			user.Count("login");
			user.Base["play_day"] = user.Counter("login", false);
			var bonus = c.State.Section("login_bonus");
			var days = (List<object>)bonus["bonus_list"];
			int day = (user.Counter("login", false) - 1) % days.Count;
			c.State.AddPresent(user, Without((Obj)days[day], "day"));
			user.Settings["login_bonus"] = With(Without(bonus, "bonus_list"), "current_day", day, "bonus_list", days);
		}

		// The login data of GetMyPage: the day's bonus once, after the first login of the day (is_first_login 1).
		static Obj FirstLogin(User user)
		{
			object bonus;
			if (!user.Settings.TryGetValue("login_bonus", out bonus)) {
				return new Obj { { "is_first_login", 0 } };
			}
			user.Settings.Remove("login_bonus");
			return new Obj { { "is_first_login", 1 }, { "normal_login_bonus", bonus } };
		}

		static List<object> Trophies(Call c)
		{
			var list = new List<object>();
			foreach (var record in c.State.List("trophies").Cast<Obj>().GroupBy(t => Convert.ToInt32(t["record_id"]))) {
				var trophy = record.OrderBy(t => Convert.ToInt32(t["record_level"])).FirstOrDefault(t => !c.User.Settings.ContainsKey(TrophyKey(t)));
				if (trophy != null) {
					list.Add(With(Without(trophy, "counter"), "value", Math.Min(Convert.ToInt32(trophy["norm"]), c.User.Counter((string)trophy["counter"], Convert.ToInt32(trophy["record_type"]) == 1))));
				}
			}
			return list;
		}

		static bool Done(Obj trophy) { return Convert.ToInt32(trophy["value"]) >= Convert.ToInt32(trophy["norm"]); }

		// A daily trophy is received once a day, the others once.
		static string TrophyKey(Obj trophy)
		{
			string key = "trophy_" + trophy["record_id"] + "_" + trophy["record_level"];
			return Convert.ToInt32(trophy["record_type"]) == 1 ? key + "@" + DateTime.Today.ToString("yyyy-MM-dd") : key;
		}

		static Obj TrophyRewards(Call c, List<Obj> trophies)
		{
			if (trophies.Count == 0) {
				return new Obj { { "rescode", 3 }, { "error_massage", "報酬を受け取れるトロフィーがありません。" }, { "trophy_list", Trophies(c) } };
			}
			foreach (var trophy in trophies) {
				c.User.Settings[TrophyKey(trophy)] = true;
				c.User.Count("trophy");
				Grant(c, new Obj { { "contents_type", trophy["contents_type"] }, { "item_id", trophy["item_id"] }, { "card_id", trophy["contents_id"] }, { "amount", trophy["amount"] } });
			}
			return new Obj {
				{ "reward_name", string.Join("、", trophies.Select(t => t["reward_name"] + "×" + t["amount"])) }, { "reward_massage", string.Join("\n", trophies.Select(t => t["name"])) },
				{ "after_hp", (int)Convert.ToDouble(c.User.Base["hp"]) }, { "trophy_list", Trophies(c) }
			};
		}

		static List<Obj> EmblemRows(Call c, User user)
		{
			return c.State.List("emblems").Cast<Obj>().Select(e => With(Without(e, "counter", "event"), "exp", Math.Min(Convert.ToInt32(e["next_exp"]), user.Counter((string)e["counter"], false)))).ToList();
		}

		static Obj Emblems(Call c, User user, bool own)
		{
			var rows = EmblemRows(c, user);
			foreach (var e in rows) {
				e["is_new"] = own && Convert.ToInt32(e["exp"]) == Convert.ToInt32(e["next_exp"]) && !user.Settings.ContainsKey("emblem_read_" + e["user_emblem_id"]) ? 1 : 0;
			}
			var events = c.State.List("emblems").Cast<Obj>().Select(e => Convert.ToInt32(e["event"]) == 1).ToList();
			var normal = rows.Where((e, i) => !events[i]).Cast<object>().ToList();
			var special = rows.Where((e, i) => events[i]).Cast<object>().ToList();
			return new Obj {
				{ "user_normal_emblem_list", normal }, { "user_event_emblem_list", special },
				{ "user_normal_emblem_new_num", normal.Count(e => Convert.ToInt32(((Obj)e)["is_new"]) == 1) }, { "user_event_emblem_new_num", special.Count(e => Convert.ToInt32(((Obj)e)["is_new"]) == 1) },
				{ "user_emblem_effect", One(new Obj { { "emblem_effect_all_type", new List<object>() }, { "emblem_effect_limited_type", new List<object>() } }) }
			};
		}
	}
}
