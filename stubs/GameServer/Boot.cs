// Stand-in of the game server: start, key exchange, login, downloads, layout files, the tutorial's registration,
// the home page and the player's own settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Hashing;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static void RegisterBoot()
		{
			// 102 stops a client older than the server's version at the title ("update in the store").
			On("CheckClientVersion", c => new Obj {
				{ "rescode", c.Int("client_version") < c.State.ClientVersion ? 102 : 0 },
				{ "storeurl", Program.Address + (string)c.State.Section("server")["store_url"] }
			});
			On("FirstAuth", c => {
				var session = Program.NewSession();
				session.SharedKey = Program.RandomKey(16);
				return new Obj {
					{ "session_id", session.Id }, { "shared", Program.EncryptSharedKey(c.Str("encData"), session.SharedKey) },
					{ "server_state", 0 }, { "summary", string.Empty }, { "king_url", string.Empty }
				};
			});
			On("Login", Login);
			On("GetLayoutXml", c => {
				string name = c.Str("xml_name");
				string file = Path.Combine(Program.LayoutDir, name.Replace("..", string.Empty));
				if (!File.Exists(file)) {
					return new Obj { { "rescode", 1 }, { "xml_name", name } };
				}
				return new Obj { { "xml_name", name }, { "xml_data", File.ReadAllText(file) } };
			});
			// The bundles with their CRCs ("bundles" of data.json: all, and those the tutorial downloads first).
			On("GetDownloadUrlListEx", c => new Obj { { "url_list", Bundles(c, "all") } });
			On("GetDownloadUrlList", c => new Obj { { "url_list", Bundles(c, "all") } });
			On("GetFirstDownloadUrlList", c => new Obj { { "url_list", Bundles(c, "first") } });

			// Tutorial: pick a leader from the lineup (the first card of the selection), then register.
			On("GetTutorialGachaLineup", c => new Obj { { "gacha_list", Cards(c.State, Tutorial(c, "lineup")) } });
			On("TutorialGachaGetUnitList", c => {
				if (c.Session.TutorialCards.Count == 0) {
					c.Session.TutorialCards = Tutorial(c, "default");
				}
				return new Obj { { "select_card_list", Cards(c.State, c.Session.TutorialCards) } };
			});
			// The units the player chose (those of the lineup) are kept as the player's list.
			On("TutorialGachaSetDefaultUnitList", c => {
				var chosen = c.Ints("card_ids").Where(Tutorial(c, "lineup").Concat(Tutorial(c, "default")).Contains).ToList();
				if (chosen.Count == 0) {
					return Rescode(1);
				}
				c.Session.TutorialCards = chosen;
				return new Obj { { "select_card_list", Cards(c.State, chosen) } };
			});
			On("GetCardEvoInfo", c => {
				var card = c.State.MasterCard(c.Int("card_id"));
				if (card == null) {
					return Rescode(1);
				}
				var evolved = c.State.MasterCard(Convert.ToInt32(card["evo_card_id"])) ?? card;
				return new Obj { { "base_info", One(card) }, { "evo_info", One(evolved) } };
			});
			On("TutorialRegistUser", c => {
				var lineup = Tutorial(c, "lineup").Concat(Tutorial(c, "default")).ToList();
				var chosen = c.Ints("card_ids").Where(lineup.Contains).ToList();
				if (chosen.Count == 0) {
					return Rescode(1);
				}
				var user = c.State.NewUser(chosen, string.Empty);
				c.Session.User = user;
				return new Obj { { "account_id", user.AccountId }, { "info", string.Empty }, { "select_card_list", Cards(c.State, chosen) } };
			});
			On("TutorialSetUserName", c => {
				var user = c.State.FindUser(c.Str("account_id"));
				int code = user == null ? 1 : NameCheck(c.Str("name"));
				if (code == 0) {
					user.Base["name"] = c.Str("name").Trim();
				}
				return new Obj { { "rescode", code }, { "user_name", code == 0 ? user.Name : string.Empty } };
			});
			On("CheckUserName", c => new Obj { { "rescode", NameCheck(c.Str("username")) }, { "username", c.Str("username") } });
			On("SetUserName", c => {
				int code = NameCheck(c.Str("name"));
				if (code == 0) {
					c.User.Base["name"] = c.Str("name").Trim();
				}
				return new Obj { { "rescode", code }, { "user_name", c.User.Name } };
			});

			// Home.
			On("GetMyPage", c => new Obj {
				{ "user_base", One(With(c.User.Base, "is_update_mission", MissionReached(c) ? 1 : 0)) }, { "first_login_data", One(FirstLogin(c.User)) },
				{ "num_present", c.User.Presents.Count }, { "num_friend_request", c.User.RequestsIn.Count },
				{ "gvg_info", One(GvgInfo(c, Clan(c.User), 0)) }, { "limit_list", Limits(c) }, { "url_list", Bundles(c, "all") },
				{ "raid_info", One(RaidInfo(c)) }, { "musou_info", One(MusouInfo(c)) }, { "duel_event_info", One(DuelEvent(c)) }
			});
			// The player's limits: those running of the time limits, and the draws of the limited gachas (Shop.cs).
			On("GetUserLimitList", c => new Obj {
				{ "time_limit_list", Limits(c) },
				{ "count_limit_list", c.State.List("gachas").Cast<Obj>().Where(g => g.ContainsKey("time_limit_id")).Select(g => (object)new Obj {
					{ "count_limit_id", g["gacha_id"] }, { "current_count", Drawn(c, g) }, { "limit_count", g["gacha_limit"] } }).ToList() }
			});
			On("GetAndroidAchievedList", c => new Obj { { "achieved_list", new List<object>() } });
			On("SetDeviceToken", c => new Obj());
			On("CheckDeviceToken", c => new Obj());
			On("RegistPushDevice", c => new Obj());
			On("ReadNews", c => Remember(c, "read_news_list", c.Int("news_id")));
			On("ReadFullBanner", c => Remember(c, "read_banner_list", c.Int("banner_id")));
			// Stamina recovery for jewels (the player's in-game currency): 2 at full LP, 1 without the jewels.
			On("RestHp", c => {
				int cost = Convert.ToInt32(c.State.Section("server")["rest_hp_juel"]);
				if (Convert.ToDouble(c.User.Base["hp"]) >= Convert.ToDouble(c.User.Base["max_hp"])) {
					return Rescode(2);
				}
				if (c.User.Get("juel") < cost) {
					return Rescode(1);
				}
				c.User.Add("juel", -cost);
				c.User.Base["hp"] = c.User.Base["max_hp"];
				return new Obj { { "user_base", One(c.User.Base) } };
			});

			// Profile and settings.
			On("GetProfile", c => {
				var target = c.Long("target_user_id") == 0 ? c.User : c.State.FindUser(c.Long("target_user_id"));
				if (target == null) {
					return Rescode(1);
				}
				return new Obj {
					{ "profile", One(Profile(c, target)) }, { "is_friend", c.User.Friends.Contains(target.Id) ? 1 : 0 }, { "is_favorite", c.User.Favorites.Contains(target.Id) ? 1 : 0 },
					{ "is_blocked", Blocked(c.User).Contains(target.Id) ? 1 : 0 }, { "is_friend_requested", c.User.RequestsOut.Contains(target.Id) ? 1 : 0 },
					{ "clan", One(Clan(target) == null ? new Obj { { "clan_id", -1L }, { "leader_user_id", 0L } } : ClanRow(c, Clan(target))) }, { "ability", One(LeaderAbility(target)) }
				};
			});
			On("SetUserProfile", c => Set(c, "profile", c.Str("profile")));
			On("SetGvgMessage", c => Set(c, "gvg_message", c.Str("gvg_message")));
			On("SetIconNavi", c => Set(c, "icon_navi_id", c.Int("icon_navi_id")));
			On("SetBattleSpeed", c => Set(c, "battle_speed", c.Int("value")));
			On("SetMessageLimit", c => Set(c, "message_limit_" + c.Int("push_type"), c.Int("flag")));
			// Push notices by kind (push_type 0 to 7), in the player's own settings.
			On("SetNotification", c => {
				var kinds = new[] { "master", "clan", "hp", "explore", "message", "guild_welcome", "guild_apply", "midnight" };
				if (c.Int("push_type") < 0 || c.Int("push_type") >= kinds.Length) {
					return Rescode(1);
				}
				UserSetting(c.User)["is_push_type_" + kinds[c.Int("push_type")]] = c.Int("flag");
				return new Obj { { "user_setting", One(UserSetting(c.User)) } };
			});
			On("SendFlag", c => Set(c, "flag_" + c.Int("flag_type"), c.Int("flag")));
			On("SetUserVisited", c => {
				if (!c.User.Visited.Contains(c.Str("visited_key"))) {
					c.User.Visited.Add(c.Str("visited_key"));
				}
				return new Obj { { "visited_list", c.User.Visited } };
			});
			// The players by the combat power of all their units, the beginners among them, and the duel ranks.
			On("GetTotalStatusRanking", c => {
				var players = c.State.Users.Where(u => u.Cards.Count > 0).Select(u => Profile(c, u)).OrderByDescending(p => Convert.ToInt32(p["all_unit_combat"])).ToList();
				var beginners = players.Where(p => Convert.ToInt32(p["is_beginner"]) == 1).ToList();
				var self = players.First(p => Convert.ToInt64(p["user_id"]) == c.User.Id);
				return new Obj {
					{ "ranking_self", One(With(self, "ranking_total", players.IndexOf(self) + 1, "ranking_beginner", beginners.IndexOf(self) + 1, "ranking_duel", DuelRank(c.User))) },
					{ "ranking_list_total", players.Select((p, i) => (object)With(p, "ranking", i + 1)).ToList() },
					{ "ranking_list_beginner", beginners.Select((p, i) => (object)With(p, "ranking", i + 1)).ToList() },
					{ "ranking_list_duel", c.State.Users.Where(u => u.Cards.Count > 0).OrderBy(DuelRank).Select(u => (object)With(Profile(c, u), "ranking", DuelRank(u), "max_ranking", DuelRank(u))).ToList() }
				};
			});
			Empty("GetCampaignList", "GetIosAchievedList");
			// Account transfer: the id and password are the player's own, set with SetUserChangePass, valid until its limit.
			On("GetUserChangeId", c => new Obj { { "change_id", c.User.Base["disp_id"].ToString() } });
			On("SetUserChangePass", c => {
				var limit = DateTime.Now.AddDays(Convert.ToInt32(c.State.Section("server")["change_pass_days"]));
				Set(c, "change_pass", c.Str("pass"));
				Set(c, "change_limit", limit);
				return new Obj { { "change_limit", limit.ToString("yyyy/MM/dd HH:mm") } };
			});
			On("DoUserChange", c => {
				var user = c.State.Users.FirstOrDefault(u => u.Base["disp_id"].ToString() == c.Str("change_id") && u.Settings.ContainsKey("change_pass") && (string)u.Settings["change_pass"] == c.Str("pass")
					&& (DateTime)u.Settings["change_limit"] > DateTime.Now);
				return user == null ? Rescode(1) : new Obj { { "account_id", Convert.ToInt64(user.AccountId) } };
			});
		}

		static Obj Login(Call c)
		{
			var user = c.State.FindUser(c.Str("account_id"));
			if (user != null) {
				c.Session.User = user;
				LoginDay(c, user);
			}
			var data = c.State.Data;
			// The chat room the player was last in (-1: none, or it is gone).
			var room = user == null || !user.Settings.ContainsKey("chat_room") ? null : rooms.FirstOrDefault(r => Convert.ToInt64(r["room_id"]) == Convert.ToInt64(user.Settings["chat_room"]));
			return new Obj {
				{ "rescode", user == null ? 1 : 0 },
				{ "best_support_user_name", string.Empty }, { "support_count", 0 }, { "support_fp", 0 },
				{ "chat_room_id", room == null ? -1L : room["room_id"] }, { "chat_room_type", room == null ? 0 : room["type"] }, { "chat_room_name", room == null ? string.Empty : room["room_name"] },
				{ "first_login_data", One(new Obj { { "is_first_login", 0 } }) },
				{ "exp_tbl", data["exp_tbl"] }, { "user_exp_tbl", data["user_exp_tbl"] }, { "novel_char", data["novel_char"] },
				{ "user_setting", One(user == null ? (Obj)data["user_setting"] : UserSetting(user)) },
				{ "visited_list", user == null ? new List<string>() : user.Visited }
			};
		}

		// A time limit of data.json's "limits" (the beginner's, limit_id 3, ...): the seconds it runs from the player's
		// registration; the seconds left (0 once it is over).
		static long LimitLeft(Call c, int limitId)
		{
			var limit = c.State.Find("limits", "limit_id", limitId);
			if (limit == null) {
				return 0;
			}
			var end = DateTime.ParseExact((string)c.User.Base["regist_date"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).AddSeconds(Convert.ToInt64(limit["seconds"]));
			return Math.Max(0, (long)(end - DateTime.Now).TotalSeconds);
		}

		// The time limits running for the player (limit_list, UserLimitContainer): each with its seconds left.
		static List<object> Limits(Call c)
		{
			return c.State.List("limits").Cast<Obj>().Select(l => new Obj { { "limit_id", l["limit_id"] }, { "limit_time", LimitLeft(c, Convert.ToInt32(l["limit_id"])) } })
				.Where(l => (long)l["limit_time"] > 0).Cast<object>().ToList();
		}

		// The player's settings (UserSettingContainer), from data.json's on first use.
		static Obj UserSetting(User user)
		{
			if (!user.Settings.ContainsKey("user_setting")) {
				user.Settings["user_setting"] = Json.Copy(Program.State.Data["user_setting"]);
			}
			return (Obj)user.Settings["user_setting"];
		}

		// The name rules the client's entry screen leaves to the server: not blank, not too long, no word of the
		// refused list. A refused name gets a rescode other than 0, which the client shows as a bad word.
		static int NameCheck(string name)
		{
			var server = Program.State.Section("server");
			name = (name ?? string.Empty).Trim();
			if (name.Length == 0 || name.Length > Convert.ToInt32(server["name_max"])) {
				return 1;
			}
			return ((List<object>)server["ng_words"]).Cast<string>().Any(w => name.Contains(w)) ? 2 : 0;
		}

		// The bundle paths as url_list (UrlContainer): the CRC-32, as digits, of the bundle served.
		static List<object> Bundles(Call c, string key)
		{
			return ((List<object>)c.State.Section("bundles")[key]).Select(path => (object)new Obj { { "url", path }, { "crc", Crc32.HashToUInt32(Bundle((string)path)).ToString() } }).ToList();
		}

		// The bundle served for a path: as the art is missing, a placeholder that holds the bundle's path.
		public static byte[] Bundle(string path)
		{
			return System.Text.Encoding.UTF8.GetBytes(path);
		}

		static List<int> Tutorial(Call c, string key)
		{
			return State.Ints(c.State.Section("tutorial")[key]);
		}

		static List<object> Cards(State state, IEnumerable<int> cardIds)
		{
			return cardIds.Select(id => (object)state.MasterCard(id)).Where(x => x != null).ToList();
		}

		// The fields the client reads back (profile, messages) are kept in the base, the other settings beside it.
		static Obj Set(Call c, string key, object value)
		{
			(c.User.Base.ContainsKey(key) ? c.User.Base : c.User.Settings)[key] = value;
			return new Obj();
		}

		static Obj Remember(Call c, string key, int id)
		{
			var list = c.User.Base.ContainsKey(key) && c.User.Base[key] is List<object> l ? l : new List<object>();
			if (!list.Contains(id)) {
				list.Add(id);
			}
			c.User.Base[key] = list;
			return new Obj();
		}

		// The ability the leader unit wears (card_ability_id -1: none), which profiles show.
		static Obj LeaderAbility(User user)
		{
			return user.Abilities.FirstOrDefault(a => Convert.ToInt64(a["user_card_id"]) == Convert.ToInt64(user.Base["leader_user_card_id"]))
				?? new Obj { { "card_ability_id", -1 }, { "user_card_id", -1L }, { "root_id", -1 } };
		}

		// Another player as profiles, friend lists and supporter lists show them: the base with the leader card.
		static Obj Profile(Call c, User user)
		{
			var profile = (Obj)Json.Copy(user.Base);
			var leader = user.Card(Convert.ToInt64(user.Base["leader_user_card_id"]));
			if (leader != null) {
				foreach (var p in c.State.CardDetail(user, leader)) {
					if (!profile.ContainsKey(p.Key)) {
						profile[p.Key] = p.Value;
					}
				}
			}
			// Combat power: the stats of all the player's units added up.
			profile["all_unit_combat"] = user.Cards.Select(x => c.State.CardDetail(user, x)).Sum(d => Convert.ToInt32(d["last_hp"]) + Convert.ToInt32(d["last_atk"]) + Convert.ToInt32(d["last_def"]));
			profile["is_friend"] = c.User.Friends.Contains(user.Id) ? 1 : 0;
			profile["is_favorite"] = c.User.Favorites.Contains(user.Id) ? 1 : 0;
			return profile;
		}
	}
}
