// Stand-in of the game server: friends, favourites and blocks, messages, guilds and chat among the players it holds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static readonly List<Obj> clans = new List<Obj>();
		static readonly List<Obj> chats = new List<Obj>();
		static readonly List<Obj> rooms = new List<Obj>();

		static void RegisterSocial()
		{
			On("GetFriendList", c => new Obj { { "num_friend_max", c.User.Get("friend_count_max") }, { "user_list", UserList(c, c.User.Friends) } });
			On("GetFavoriteUserList", c => new Obj { { "user_list", UserList(c, c.User.Favorites) } });
			On("GetBlacklistUserList", c => new Obj { { "user_list", UserList(c, Blocked(c.User)) } });
			On("GetFriendRequest", c => new Obj { { "user_list", UserList(c, c.User.RequestsIn) } });
			On("GetFriendTargetRequest", c => new Obj { { "user_list", UserList(c, c.User.RequestsOut) } });
			// A request waits for the other player's answer (AnswerFriendRequest with answer 1 accepts it). The rescodes are
			// the client's FRIEND_REQUEST_ERROR_*: 3/4 a friend list full, 6 blocked by the other, 7/9 too many requests
			// waiting, 8 already friends, 10 already asked, 11 the other is blocked.
			On("FriendRequest", c => {
				foreach (long id in c.Ints("to_user_ids").Select(i => (long)i)) {
					var other = c.State.FindUser(id);
					int refused = other == null || other == c.User ? 1 : FriendRefused(c.User, other);
					if (refused == 0 && c.User.RequestsOut.Contains(id)) {
						refused = 10;
					} else if (refused == 0 && c.User.RequestsOut.Count >= FriendRequestMax) {
						refused = 7;
					} else if (refused == 0 && other.RequestsIn.Count >= FriendRequestMax) {
						refused = 9;
					}
					if (refused != 0) {
						return Rescode(refused);
					}
					c.User.RequestsOut.Add(id);
					other.RequestsIn.Add(c.User.Id);
					Send(c, other, c.User.Name + "さんからフレンド申請が届きました。", 1);
				}
				return new Obj();
			});
			On("AnswerFriendRequest", c => {
				var other = c.State.FindUser(c.Long("target_id"));
				if (other == null || !c.User.RequestsIn.Contains(other.Id)) {
					return Rescode(1);
				}
				int refused = c.Int("answer") == 1 ? FriendRefused(c.User, other) : 0;
				if (refused != 0) {
					return Rescode(refused);
				}
				c.User.RequestsIn.Remove(other.Id);
				other.RequestsOut.Remove(c.User.Id);
				if (c.Int("answer") == 1) {
					c.User.Friends.Add(other.Id);
					other.Friends.Add(c.User.Id);
					CountFriends(c.User);
					CountFriends(other);
				}
				return new Obj();
			});
			On("CancelFriendTargetRequest", c => {
				var other = c.State.FindUser(c.Long("target_id"));
				if (other == null || !c.User.RequestsOut.Remove(other.Id)) {
					return Rescode(1);
				}
				other.RequestsIn.Remove(c.User.Id);
				return new Obj();
			});
			On("FriendDelete", c => {
				var other = c.State.FindUser(c.Long("target_id"));
				if (other == null || !c.User.Friends.Remove(other.Id)) {
					return Rescode(1);
				}
				other.Friends.Remove(c.User.Id);
				CountFriends(c.User);
				CountFriends(other);
				return new Obj();
			});
			On("FriendSearch", c => {
				var other = c.State.Users.FirstOrDefault(u => u.Base["disp_id"].ToString() == c.Str("disp_id"));
				return other == null ? Rescode(1) : new Obj { { "profile", One(Profile(c, other)) } };
			});
			// Favourites and blocks: 2 at the client's limit (100), a friend can't be blocked (3).
			On("AddFavoriteUser", c => c.User.Favorites.Count >= ListLimit ? Rescode(2) : Mark(c, c.User.Favorites, true));
			On("RemoveFavoriteUser", c => Mark(c, c.User.Favorites, false));
			On("AddBlacklistUser", c => c.User.Friends.Contains(c.Long("target_user_id")) ? Rescode(3) : Blocked(c.User).Count >= ListLimit ? Rescode(2) : Mark(c, Blocked(c.User), true));
			On("RemoveBlacklistUser", c => Mark(c, Blocked(c.User), false));
			On("GetLeaderCardDetail", c => {
				var other = c.State.FindUser(c.Long("target_user_id"));
				var card = other == null ? null : other.Card(Convert.ToInt64(other.Base["leader_user_card_id"]));
				return card == null ? Rescode(1) : new Obj { { "leader_card_detail", One(c.State.CardDetail(other, card)) }, { "ability", One(LeaderAbility(other)) } };
			});

			// Messages between players: each player's box of received and of sent ones ("type" receive / send), ten a page,
			// the newest first. A protected message (status 1 or 5) is kept when deleting.
			On("GetMessage", c => MessagePage(c, c.Str("type"), c.Int("page_num")));
			On("SendMessage", c => {
				var targets = c.Ints("target_ids").Select(id => c.State.FindUser(id)).ToList();
				if (targets.Count == 0 || targets.Any(t => t == null || t == c.User) || c.Str("message").Trim().Length == 0) {
					return Rescode(1);
				}
				foreach (var target in targets) {
					Send(c, target, c.Str("message"));
				}
				return new Obj();
			});
			On("SendMessageToGuildMember", c => {
				var clan = Clan(c.User);
				if (clan == null || c.Str("message").Trim().Length == 0) {
					return Rescode(1);
				}
				foreach (var member in Members(c, clan).Where(m => m != c.User)) {
					Send(c, member, c.Str("message"));
				}
				return new Obj();
			});
			On("ReadMessage", c => SetMessage(c, c.Long("message_id"), m => m["is_new"] = 0));
			On("SetMessageStatus", c => SetMessage(c, c.Long("message_id"), m => m["status"] = c.Int("status_id")));
			On("DeleteMessage", c => {
				var message = c.User.Messages.FirstOrDefault(m => Convert.ToInt64(m["message_id"]) == c.Long("message_id"));
				if (message == null || Protected(message)) {
					return Rescode(1);
				}
				c.User.Messages.Remove(message);
				return MessagePage(c, c.Str("type"), c.Int("page_num"));
			});
			On("DeleteMessageAll", c => {
				c.User.Messages.RemoveAll(m => !Protected(m));
				return MessagePage(c, MessageReceive, 1);
			});

			// Guilds: made by a player, joined from the recruiting list or a scout (Guild.cs), left by removing oneself.
			On("GetClan", c => {
				var clan = Clan(c.User);
				if (clan == null) {
					return Rescode(1);
				}
				// The war's state beside the guild: its points, those still needed for the next reward, no tournament.
				var next = ((List<object>)c.State.Section("gvg")["point_rewards"]).Cast<Obj>().FirstOrDefault(r => Convert.ToInt32(r["point"]) > GvgPoint(clan));
				// No war fought before (map_id -1: no result to show), the plain top (no banner, the guild's memo as its message).
				return new Obj {
					{ "clan", One(ClanRow(c, clan)) }, { "member_list", MemberRows(c, clan) }, { "gvg_info", One(GvgInfo(c, clan, 1)) },
					{ "equip_list", ClanEquips(c, clan) }, { "gj_amount", c.User.Get("orb") }, { "gvg_result", One(new Obj { { "map_id", -1L }, { "prev_position", -1 } }) },
					{ "layout_clan", One(new Obj { { "bg_bundle_url", string.Empty }, { "gvg_btn_bundle_url", string.Empty }, { "gvg_webview_url", string.Empty },
						{ "clan_message", new Obj { { "image_id", 0 }, { "message", clan["memo"] } } } }) },
					{ "gvg_event_info", One(new Obj { { "current_point", GvgPoint(clan) }, { "next_point", next == null ? 0 : Convert.ToInt32(next["point"]) - GvgPoint(clan) }, { "next_reward", next == null ? null : next["reward"] },
						{ "day_param", new Obj { { "up_element", -1 }, { "down_element", -1 }, { "up_value", 0.0 }, { "down_value", 0.0 } } } }) },
					{ "gvg_tournament_info", One(new Obj { { "is_join", clan.ContainsKey("tournament_join") ? clan["tournament_join"] : 0 }, { "rank", 0 }, { "state", 0 }, { "eff_state", 0 }, { "url_info", string.Empty }, { "url_ranking", string.Empty }, { "url_tournamen", string.Empty }, { "date_info", string.Empty } }) },
					{ "gvg_state_info", One(GvgState(c)) }
				};
			});
			// The master enters the guild in the war's tournament (flag 1) or takes it out (0).
			On("SetGvgTournamentJoin", c => {
				var clan = Clan(c.User);
				if (clan == null || JobOf(clan, c.User) != JobMaster) {
					return Rescode(1);
				}
				clan["tournament_join"] = c.Int("flag") == 1 ? 1 : 0;
				return new Obj();
			});
			On("CreateClan", c => {
				if (Clan(c.User) != null || c.Str("name").Trim().Length == 0) {
					return Rescode(1);
				}
				var clan = new Obj { { "clan_id", (long)(clans.Count + 1) }, { "name", c.Str("name").Trim() }, { "profile", c.Str("summary") }, { "memo", string.Empty }, { "plan", c.Int("style_id") },
					{ "schedule", 0 }, { "add_limit", c.Int("limit") }, { "clan_emblem_id", 0 }, { "master_user_id", c.User.Id }, { "members", new List<object> { c.User.Id } } };
				clans.Add(clan);
				Join(c.User, clan, true);
				return new Obj { { "clan", One(ClanRow(c, clan)) } };
			});
			On("GetClanBase", c => new Obj { { "clan_base", One(Clan(c.User) == null ? new Obj { { "clan_id", -1L } } : ClanRow(c, Clan(c.User))) } });
			On("GetClanMember", c => Clan(c.User) == null ? Rescode(1) : new Obj { { "member_list", MemberRows(c, Clan(c.User)) } });
			On("GetClanInfo", c => {
				var clan = clans.FirstOrDefault(x => Convert.ToInt64(x["clan_id"]) == c.Long("clan_id")) ?? Clan(c.User);
				return clan == null ? Rescode(1) : new Obj { { "clan_info", One(ClanInfo(c, clan)) } };
			});
			// A search by the conditions (is_free 0) finds the guilds of that name, policy and approval; a random one (1) any.
			On("GetRecruitClanList", c => new Obj { { "clan_list", clans.Where(x => c.Int("is_free") == 1 || ((string)x["name"]).Contains(c.Str("clan_name"))
				&& Convert.ToInt32(x["plan"]) == c.Int("plan") && Convert.ToInt32(x["add_limit"]) == c.Int("add_limit")).Select(x => (object)ClanRow(c, x)).ToList() } });
			// A member leaves (or is expelled by the master, or by a sub master when a plain member); a master leaving hands the
			// guild to the next member, the last one ends it.
			On("RemoveClanMember", c => {
				var clan = Clan(c.User);
				var target = c.State.FindUser(c.Long("target_user_id"));
				if (clan == null || target == null || Clan(target) != clan || (target != c.User && JobOf(clan, c.User) <= JobOf(clan, target))) {
					return Rescode(1);
				}
				MemberIds(clan).Remove(target.Id);
				GuildOf(clan).Jobs.Remove(target.Id);
				target.Base["clan_id"] = -1L;
				target.Base["clan_name"] = string.Empty;
				target.Base["is_clan_master"] = 0;
				if (MemberIds(clan).Count == 0) {
					clans.Remove(clan);
				} else if (Convert.ToInt64(clan["master_user_id"]) == target.Id) {
					SetMaster(clan, c.State.FindUser(Convert.ToInt64(MemberIds(clan)[0])));
				}
				return new Obj { { "member_list", MemberRows(c, clan) } };
			});
			foreach (var field in new[] { "Name:name", "Profile:profile", "Plan:plan", "Memo:memo", "AddLimit:add_limit", "BattleSchedule:schedule" }) {
				string[] names = field.Split(':');
				On("UpdateClan" + names[0], c => {
					var clan = Clan(c.User);
					if (clan == null || JobOf(clan, c.User) == JobMember) {
						return Rescode(1);
					}
					clan[names[1]] = c.Args.ContainsKey(names[1]) ? c.Args[names[1]] : c.Args.Values.FirstOrDefault();
					foreach (var member in Members(c, clan)) {
						member.Base["clan_name"] = clan["name"];
					}
					return new Obj();
				});
			}
			On("UpdateClanMemberDefender", c => Clan(c.User) == null ? Rescode(1) : new Obj());
			Empty("GetGvgRankingHistory");
			// Actions this server has no content for (war skills, mana upgrades): refused.
			foreach (var none in new[] { "UseGvgSkill", "UpgradeMana" }) {
				On(none, c => Rescode(1));
			}

			// Chat: a log for each place (the request's chat_type, kept as "place": 0 a chat room by room_id; 1 the guild's
			// chat, 2 its calls for help, 3 its battle log, by the guild's id), read a page at a time around a chat_id
			// (chat_get_type, TableViewExtend) and newest first but for the pages after an id. Rescode 5: the room is gone.
			// A post's own chat_type is its kind as BasicPost shows it: 0 a line, 1-4 a sparring post (Versus.cs).
			On("GetChatList", c => {
				if (!ChatPlace(c)) {
					return Rescode(c.Int("chat_type") == 0 ? 5 : 1);
				}
				if (c.Int("chat_type") == 0) {
					c.User.Settings["chat_room"] = c.Long("room_id");
				}
				var list = Page(ChatLog(c, c.Int("chat_type"), c.Long("room_id")), "chat_id", c.Int("chat_get_type"), c.Long("chat_id"), c.Int("limit")).Select(x => (object)ChatRow(c, x)).ToList();
				return new Obj { { "chat_list", list }, { "chat_count", list.Count }, { "flg_new_stamp", Stamps(c).Any(x => Convert.ToInt32(x["is_new"]) == 1) } };
			});
			On("SendChat", c => {
				var stamp = Stamps(c).FirstOrDefault(x => Convert.ToInt32(x["stamp_id"]) == c.Int("stamp_id") && Convert.ToInt32(x["stamp_id"]) > 0);
				if (!ChatPlace(c)) {
					return Rescode(c.Int("chat_type") == 0 ? 5 : 1);
				}
				if ((c.Str("message").Trim().Length == 0 && stamp == null) || (stamp != null && Convert.ToInt32(stamp["exp"]) < Convert.ToInt32(stamp["norm"]))) {
					return new Obj { { "rescode", 1 }, { "error_msg", string.Empty } };
				}
				if (stamp != null) {
					var used = StampsUsed(c.User);
					used.Remove(Convert.ToInt32(stamp["stamp_id"]));
					used.Insert(0, Convert.ToInt32(stamp["stamp_id"]));
				}
				Post(c, c.Int("chat_type"), c.Long("room_id"), 0, stamp == null ? c.Str("message") : string.Empty, stamp == null ? string.Empty : stamp["image_name"]);
				return ChatPage(c, c.Int("chat_type"), c.Long("room_id"));
			});
			// Chat rooms: made by any player (type 0-3: talk, friends, questions, requests), listed by the types asked for and
			// a keyword, deleted by their owner.
			On("GetChatRoom", c => {
				var types = new[] { "icon_talk", "icon_friend", "icon_question", "icon_request" }.Select((key, type) => c.Args.ContainsKey(key) && Convert.ToBoolean(c.Args[key]) ? type : -1).ToList();
				var found = rooms.Where(r => types.Contains(Convert.ToInt32(r["type"])) && (c.Str("keyword").Length == 0 || ((string)r["room_name"] + (string)r["room_info"]).Contains(c.Str("keyword"))));
				return new Obj { { "chat_list", Page(found, "room_id", c.Int("chat_get_type"), c.Long("room_id"), c.Int("limit")).Select(RoomRow).ToList() } };
			});
			On("CreateChatRoom", c => {
				if (c.Str("name").Trim().Length == 0 || c.Int("type") < 0 || c.Int("type") > 3) {
					return new Obj { { "rescode", 1 }, { "error_msg", "ルーム名を入力してください。" } };
				}
				var room = new Obj { { "room_id", (long)(rooms.Count == 0 ? 1 : Convert.ToInt64(rooms.Last()["room_id"]) + 1) }, { "owner_user_id", c.User.Id }, { "room_name", c.Str("name").Trim() },
					{ "room_info", c.Str("info") }, { "type", c.Int("type") }, { "date", DateTime.Now } };
				rooms.Add(room);
				return new Obj { { "room", One((Obj)RoomRow(room)) } };
			});
			On("DeleteChatRoom", c => {
				var room = rooms.FirstOrDefault(r => Convert.ToInt64(r["room_id"]) == c.Long("room_id"));
				if (room == null || Convert.ToInt64(room["owner_user_id"]) != c.User.Id) {
					return Rescode(1);
				}
				rooms.Remove(room);
				return new Obj();
			});
			// Stamps ("stamps" of data.json): a stamp is the player's once the count it names reaches its norm; is_new until
			// seen (UpdateNewStamp); used_num its place among the ones last sent (-1: never sent).
			On("GetStampList", c => new Obj { { "stamp_list", Stamps(c).Cast<object>().ToList() } });
			On("UpdateNewStamp", c => {
				if (!Stamps(c).Any(x => Convert.ToInt32(x["stamp_id"]) == c.Int("stamp_id"))) {
					return Rescode(1);
				}
				StampsSeen(c.User).Add(c.Int("stamp_id"));
				return new Obj();
			});
			// The latest message of the player's guild chat, shown over the menu ([null]: none).
			On("GetChatBalloon", c => {
				var clan = Clan(c.User);
				var last = clan == null ? null : chats.LastOrDefault(x => Convert.ToInt32(x["place"]) == 1 && Convert.ToInt64(x["room"]) == Convert.ToInt64(clan["clan_id"]));
				return new Obj { { "balloon", new List<object> { last == null ? null : new Obj { { "name", c.State.FindUser(Convert.ToInt64(last["user_id"])).Name }, { "message", last["message"] },
					{ "date", ((DateTime)last["date"]).ToString("yyyy-MM-dd HH:mm:ss") }, { "type", last["place"] } } } } };
			});
		}

		static HashSet<long> Blocked(User user)
		{
			if (!user.Settings.ContainsKey("blocked")) {
				user.Settings["blocked"] = new HashSet<long>();
			}
			return (HashSet<long>)user.Settings["blocked"];
		}

		static void CountFriends(User user) { user.Base["friend_count"] = user.Friends.Count; }

		// The client's FRIEND_REQUEST_MAX, FAVORITE_USER_LIMIT and BLACKLIST_USER_LIMIT.
		const int FriendRequestMax = 30, ListLimit = 100;

		// Why two players can't become friends (0: they can).
		static int FriendRefused(User user, User other)
		{
			if (user.Friends.Contains(other.Id)) {
				return 8;
			}
			if (Blocked(other).Contains(user.Id)) {
				return 6;
			}
			if (Blocked(user).Contains(other.Id)) {
				return 11;
			}
			return user.Friends.Count >= user.Get("friend_count_max") ? 3 : other.Friends.Count >= other.Get("friend_count_max") ? 4 : 0;
		}

		static Obj Mark(Call c, HashSet<long> set, bool add)
		{
			long id = c.Long("target_user_id");
			if (c.State.FindUser(id) == null || (add ? !set.Add(id) : !set.Remove(id))) {
				return Rescode(1);
			}
			return new Obj { { "user_list", UserList(c, set) } };
		}

		// Players as UserListContainer rows: with their leader card's level and stats.
		static List<object> UserList(Call c, IEnumerable<long> ids)
		{
			return ids.Select(id => c.State.FindUser(id)).Where(u => u != null && u.Cards.Count > 0).Select(u => (object)Supporter(c, u)).ToList();
		}

		const string MessageReceive = "receive";
		const int MessagesPerPage = 10;
		static long nextMessageId = 1;

		// A message goes to the target's received box and the sender's sent box (message_type 0: a player's message, 1: a
		// friend request).
		static void Send(Call c, User target, string text, int type = 0)
		{
			foreach (var (owner, other, box) in new[] { (target, c.User, MessageReceive), (c.User, target, "send") }) {
				owner.Messages.Add(new Obj {
					{ "message_id", nextMessageId++ }, { "box", box }, { "other_id", other.Id }, { "message_type", type }, { "title", text },
					{ "status", 0 }, { "is_new", box == MessageReceive ? 1 : 0 }, { "date", DateTime.UtcNow }
				});
			}
		}

		static bool Protected(Obj message) { return Convert.ToInt32(message["status"]) == 1 || Convert.ToInt32(message["status"]) == 5; }

		// A page of a box as MessageContainer rows, the other player's leader card on each.
		static Obj MessagePage(Call c, string box, int page)
		{
			var messages = c.User.Messages.Where(m => (string)m["box"] == (box == "send" ? "send" : MessageReceive)).Reverse().ToList();
			page = Math.Max(1, page);
			var rows = messages.Skip((page - 1) * MessagesPerPage).Take(MessagesPerPage).Select(m => {
				var other = c.State.FindUser(Convert.ToInt64(m["other_id"]));
				var card = LeaderCard(c, other);
				return (object)With(Without(m, "box", "other_id", "date"), "time_ago", (long)(DateTime.UtcNow - (DateTime)m["date"]).TotalSeconds,
					"leader_card_id", other.Base["leader_card_id"], "elementType", card["elementType"], "army_type", card["army_type"], "upgrade_level", other.Base["upgrade_level"]);
			}).ToList();
			return new Obj { { "messagelist", rows }, { "hasnext", messages.Count > page * MessagesPerPage ? 1 : 0 } };
		}

		// The master card of a player's leader (its element and army show on faces).
		static Obj LeaderCard(Call c, User user)
		{
			return c.State.MasterCard(Convert.ToInt32(user.Base["leader_card_id"])) ?? new Obj { { "elementType", 0 }, { "army_type", 0 } };
		}

		static Obj SetMessage(Call c, long id, Action<Obj> change)
		{
			var message = c.User.Messages.FirstOrDefault(m => Convert.ToInt64(m["message_id"]) == id);
			if (message == null) {
				return Rescode(1);
			}
			change(message);
			return new Obj();
		}

		static Obj Clan(User user)
		{
			return clans.FirstOrDefault(x => ((List<object>)x["members"]).Contains(user.Id));
		}

		static IEnumerable<User> Members(Call c, Obj clan)
		{
			return ((List<object>)clan["members"]).Select(id => c.State.FindUser(Convert.ToInt64(id))).Where(u => u != null);
		}

		// A player joins (the master: makes) a guild; their applications and scouts elsewhere end.
		static void Join(User user, Obj clan, bool master)
		{
			if (!MemberIds(clan).Contains(user.Id)) {
				MemberIds(clan).Add(user.Id);
			}
			foreach (var other in clans) {
				GuildOf(other).Applicants.Remove(user.Id);
				GuildOf(other).Scouted.Remove(user.Id);
			}
			user.Settings.Remove("scout_plan");
			user.Base["clan_id"] = clan["clan_id"];
			user.Base["clan_name"] = clan["name"];
			user.Base["is_clan_master"] = master ? JobMaster : JobMember;
		}

		static Obj ClanRow(Call c, Obj clan)
		{
			var master = c.State.FindUser(Convert.ToInt64(clan["master_user_id"]));
			var card = LeaderCard(c, master);
			var row = Without(clan, "members", "tournament_join");
			row["member_count"] = MemberIds(clan).Count;
			row["leader_user_id"] = master.Id;
			row["leader_user_name"] = master.Name;
			row["leader_card_id"] = master.Base["leader_card_id"];
			row["master_card_id"] = master.Base["leader_card_id"];
			row["master_card_army"] = card["army_type"];
			row["master_card_element"] = card["elementType"];
			return row;
		}

		// A member as ClanMemberContainer reads it: the player's row with the job, the orbs given, the combat power.
		static Obj Member(Call c, Obj clan, User user)
		{
			return With(Supporter(c, user), "job_id", JobOf(clan, user), "total_equip_point", GuildOf(clan).Given.TryGetValue(user.Id, out int given) ? given : 0,
				"total_battle_param", user.Cards.Sum(x => Power(c, user, x)), "time_ago", 0L, "is_defender", 0);
		}

		// The war's rounds of the day as GvgInfoContainer reads them: whether the guild fights in each (it has a rival), and
		// each one's start and end in ms from now; the day's ranking of the guild and the one it meets by their war points.
		static Obj GvgInfo(Call c, Obj clan, int isEvent)
		{
			var rounds = ((List<object>)c.State.Section("gvg")["rounds"]).Cast<List<object>>().ToList();
			Func<object, object> fromNow = time => (long)(DateTime.Today.Add(TimeSpan.Parse((string)time)) - DateTime.Now).TotalMilliseconds;
			return new Obj {
				{ "is_event", isEvent }, { "gvg_join_flag", rounds.Select(r => (object)(clan != null && Rival(clan) != null ? 1 : 0)).ToList() },
				{ "gvg_time_start", rounds.Select(r => fromNow(r[0])).ToList() }, { "gvg_time_end", rounds.Select(r => fromNow(r[1])).ToList() },
				{ "gvg_ranking_list", new[] { clan, Rival(clan) }.Where(x => x != null).OrderByDescending(GvgPoint).Select((x, i) => (object)new Obj { { "clan_id", x["clan_id"] }, { "clan_name", x["name"] },
					{ "rank", i }, { "num_win", 0 }, { "num_draw", 0 }, { "num_lose", 0 }, { "total_point", GvgPoint(x) } }).ToList() }
			};
		}

		// Whether the player may read and write the place asked for: a room that exists, or the player's own guild.
		static bool ChatPlace(Call c)
		{
			if (c.Int("chat_type") == 0) {
				return rooms.Any(r => Convert.ToInt64(r["room_id"]) == c.Long("room_id"));
			}
			return Clan(c.User) != null && Convert.ToInt64(Clan(c.User)["clan_id"]) == c.Long("room_id");
		}

		static IEnumerable<Obj> ChatLog(Call c, int place, long room)
		{
			return chats.Where(x => Convert.ToInt32(x["place"]) == place && Convert.ToInt64(x["room"]) == room && !Blocked(c.User).Contains(Convert.ToInt64(x["user_id"])));
		}

		static long nextChatId = 1;

		// A post of the player (chat_type: its kind) to a place's log.
		static Obj Post(Call c, int place, long room, int type, string message, object stamp)
		{
			c.User.Count("chat");
			var chat = new Obj {
				{ "chat_id", nextChatId++ }, { "user_id", c.User.Id }, { "message", message }, { "date", DateTime.Now }, { "place", place }, { "room", room },
				{ "chat_type", type }, { "stamp_name", stamp }
			};
			chats.Add(chat);
			return chat;
		}

		// The reply to a post: the newest page of the place's log.
		static Obj ChatPage(Call c, int place, long room)
		{
			var list = Page(ChatLog(c, place, room), "chat_id", 0, 0, c.Int("limit")).Select(x => (object)ChatRow(c, x)).ToList();
			return new Obj { { "chat_list", list }, { "chat_count", list.Count } };
		}

		// The player's guild chat, newest first.
		static List<object> GuildChat(Call c)
		{
			var clan = Clan(c.User);
			return chats.Where(x => clan != null && Convert.ToInt32(x["place"]) == 1 && Convert.ToInt64(x["room"]) == Convert.ToInt64(clan["clan_id"])).Reverse().Select(x => (object)ChatRow(c, x)).ToList();
		}

		// A page of a list by id (TableViewExtend's get types): 0 the newest, 1 (3) older than the id (or from it), newest
		// first; 2 (4) newer than the id (or from it), oldest first.
		static IEnumerable<Obj> Page(IEnumerable<Obj> items, string key, int getType, long id, int limit)
		{
			var sorted = items.OrderBy(x => Convert.ToInt64(x[key])).ToList();
			switch (getType) {
			case 1:
			case 3:
				sorted = sorted.Where(x => getType == 1 ? Convert.ToInt64(x[key]) < id : Convert.ToInt64(x[key]) <= id).Reverse().ToList();
				break;
			case 2:
			case 4:
				sorted = sorted.Where(x => getType == 2 ? Convert.ToInt64(x[key]) > id : Convert.ToInt64(x[key]) >= id).ToList();
				break;
			default:
				sorted.Reverse();
				break;
			}
			return sorted.Take(limit > 0 ? limit : int.MaxValue);
		}

		// A chat as ChatContainer reads it, with its writer's name and leader card (a sparring challenge being fought: 2).
		static Obj ChatRow(Call c, Obj chat)
		{
			var user = c.State.FindUser(Convert.ToInt64(chat["user_id"]));
			var card = LeaderCard(c, user);
			bool fought = Convert.ToInt32(chat["chat_type"]) == SparringOpen && c.State.Users.Any(u => Sparring(u, chat));
			return With(Without(chat, "room", "date", "place", "result", "until"), "chat_type", fought ? SparringFought : chat["chat_type"], "name", user.Name, "leader_card_id", user.Base["leader_card_id"], "leader_card_element_type", card["elementType"],
				"leader_card_army_type", card["army_type"], "upgrade_level", user.Base["upgrade_level"], "date", ((DateTime)chat["date"]).ToString("yyyy-MM-dd HH:mm:ss"),
				"time_ago", (long)(DateTime.Now - (DateTime)chat["date"]).TotalSeconds, "time_limit", chat.ContainsKey("until") ? (long)Math.Max(0, ((DateTime)chat["until"] - DateTime.Now).TotalMilliseconds) : 0L);
		}

		static object RoomRow(Obj room)
		{
			return With(Without(room, "date"), "time_ago", (long)(DateTime.Now - (DateTime)room["date"]).TotalSeconds);
		}

		static List<int> StampsUsed(User user)
		{
			if (!user.Settings.ContainsKey("stamps_used")) {
				user.Settings["stamps_used"] = new List<int>();
			}
			return (List<int>)user.Settings["stamps_used"];
		}

		static HashSet<int> StampsSeen(User user)
		{
			if (!user.Settings.ContainsKey("stamps_seen")) {
				user.Settings["stamps_seen"] = new HashSet<int>();
			}
			return (HashSet<int>)user.Settings["stamps_seen"];
		}

		// The stamps as UserStampContainer reads them, for this player.
		static List<Obj> Stamps(Call c)
		{
			var used = StampsUsed(c.User);
			return c.State.List("stamps").Cast<Obj>().Select(x => {
				int id = Convert.ToInt32(x["stamp_id"]), norm = Convert.ToInt32(x["norm"]), exp = Math.Min(norm, c.User.Counter((string)x["count"], false));
				return With(Without(x, "count"), "exp", exp, "is_favorite", 0, "is_new", exp >= norm && !StampsSeen(c.User).Contains(id) ? 1 : 0, "used_num", used.IndexOf(id));
			}).ToList();
		}
	}
}
