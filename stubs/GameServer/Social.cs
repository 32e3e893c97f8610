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

		static void RegisterSocial()
		{
			On("GetFriendList", c => new Obj { { "num_friend_max", c.User.Get("friend_count_max") }, { "user_list", UserList(c, c.User.Friends) } });
			On("GetFavoriteUserList", c => new Obj { { "user_list", UserList(c, c.User.Favorites) } });
			On("GetBlacklistUserList", c => new Obj { { "user_list", UserList(c, Blocked(c.User)) } });
			On("GetFriendRequest", c => new Obj { { "user_list", UserList(c, c.User.RequestsIn) } });
			On("GetFriendTargetRequest", c => new Obj { { "user_list", UserList(c, c.User.RequestsOut) } });
			// A request waits for the other player's answer (AnswerFriendRequest with answer 1 accepts it).
			On("FriendRequest", c => {
				foreach (long id in c.Ints("to_user_ids").Select(i => (long)i)) {
					var other = c.State.FindUser(id);
					if (other == null || other == c.User || c.User.Friends.Contains(id) || c.User.Friends.Count >= c.User.Get("friend_count_max")) {
						return Rescode(1);
					}
					c.User.RequestsOut.Add(id);
					other.RequestsIn.Add(c.User.Id);
				}
				return new Obj();
			});
			On("AnswerFriendRequest", c => {
				var other = c.State.FindUser(c.Long("target_id"));
				if (other == null || !c.User.RequestsIn.Remove(other.Id)) {
					return Rescode(1);
				}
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
			On("AddFavoriteUser", c => Mark(c, c.User.Favorites, true));
			On("RemoveFavoriteUser", c => Mark(c, c.User.Favorites, false));
			On("AddBlacklistUser", c => Mark(c, Blocked(c.User), true));
			On("RemoveBlacklistUser", c => Mark(c, Blocked(c.User), false));
			On("GetLeaderCardDetail", c => {
				var other = c.State.FindUser(c.Long("target_user_id"));
				var card = other == null ? null : other.Card(Convert.ToInt64(other.Base["leader_user_card_id"]));
				return card == null ? Rescode(1) : new Obj { { "leader_card_detail", One(c.State.CardDetail(other, card)) }, { "ability", One(LeaderAbility(other)) } };
			});

			// Messages between players.
			On("GetMessage", c => new Obj { { "hasnext", 0 }, { "messagelist", c.User.Messages } });
			On("SendMessage", c => {
				var targets = c.Ints("target_ids").Select(id => c.State.FindUser(id)).ToList();
				if (targets.Count == 0 || targets.Any(t => t == null)) {
					return Rescode(1);
				}
				foreach (var target in targets) {
					Send(c, target, c.Str("message"));
				}
				return new Obj();
			});
			On("SendMessageToGuildMember", c => {
				var clan = Clan(c.User);
				if (clan == null) {
					return Rescode(1);
				}
				foreach (var member in Members(c, clan).Where(m => m != c.User)) {
					Send(c, member, c.Str("message"));
				}
				return new Obj();
			});
			On("ReadMessage", c => SetMessage(c, c.Long("message_id"), m => m["is_read"] = 1));
			On("SetMessageStatus", c => SetMessage(c, c.Long("message_id"), m => m["status_id"] = c.Int("status_id")));
			On("DeleteMessage", c => {
				c.User.Messages.RemoveAll(m => Convert.ToInt64(m["message_id"]) == c.Long("message_id"));
				return new Obj { { "messagelist", c.User.Messages } };
			});
			On("DeleteMessageAll", c => {
				c.User.Messages.Clear();
				return new Obj { { "messagelist", c.User.Messages } };
			});

			// Guilds: made by a player, joined from the recruiting list, left by removing oneself.
			On("GetClan", c => {
				var clan = Clan(c.User);
				if (clan == null) {
					return Rescode(1);
				}
				// The war's state beside the guild: its points toward the next reward, no tournament.
				var next = ((List<object>)c.State.Section("gvg")["point_rewards"]).Cast<Obj>().FirstOrDefault(r => Convert.ToInt32(r["point"]) > GvgPoint(clan));
				return new Obj {
					{ "clan", One(ClanRow(c, clan)) }, { "member_list", Members(c, clan).Select(m => (object)Member(c, clan, m)).ToList() }, { "gvg_info", One(new Obj { { "is_event", 1 } }) },
					{ "gvg_event_info", One(new Obj { { "current_point", GvgPoint(clan) }, { "next_point", next == null ? 0 : next["point"] }, { "next_reward", next == null ? null : next["reward"] } }) },
					{ "gvg_tournament_info", One(new Obj { { "is_join", 0 }, { "rank", 0 }, { "state", 0 }, { "eff_state", 0 }, { "url_info", string.Empty }, { "url_ranking", string.Empty }, { "url_tournamen", string.Empty }, { "date_info", string.Empty } }) },
					{ "gvg_state_info", One(GvgState(c)) }
				};
			});
			On("CreateClan", c => {
				if (Clan(c.User) != null || c.Str("name").Trim().Length == 0) {
					return Rescode(1);
				}
				var clan = new Obj { { "clan_id", (long)(clans.Count + 1) }, { "name", c.Str("name").Trim() }, { "profile", c.Str("profile") }, { "memo", string.Empty }, { "plan", c.Int("plan") },
					{ "schedule", 0 }, { "add_limit", 0 }, { "clan_emblem_id", 0 }, { "master_user_id", c.User.Id }, { "members", new List<object> { c.User.Id } } };
				clans.Add(clan);
				Join(c.User, clan, true);
				return new Obj { { "clan", One(ClanRow(c, clan)) } };
			});
			On("GetClanBase", c => Clan(c.User) == null ? Rescode(1) : new Obj { { "clan_base", One(ClanRow(c, Clan(c.User))) } });
			On("GetClanMember", c => Clan(c.User) == null ? Rescode(1) : new Obj { { "member_list", Members(c, Clan(c.User)).Select(m => (object)Member(c, Clan(c.User), m)).ToList() } });
			On("GetClanInfo", c => {
				var clan = clans.FirstOrDefault(x => Convert.ToInt64(x["clan_id"]) == c.Long("clan_id")) ?? Clan(c.User);
				return clan == null ? Rescode(1) : new Obj { { "clan_info", One(ClanInfo(c, clan)) } };
			});
			On("GetRecruitClanList", c => new Obj { { "clan_list", clans.Where(x => c.Str("clan_name").Length == 0 || ((string)x["name"]).Contains(c.Str("clan_name"))).Select(x => (object)ClanRow(c, x)).ToList() } });
			On("AddRecruitUser", c => {
				var clan = clans.FirstOrDefault(x => Convert.ToInt64(x["clan_id"]) == c.Long("clan_id"));
				if (clan == null || Clan(c.User) != null) {
					return Rescode(1);
				}
				((List<object>)clan["members"]).Add(c.User.Id);
				Join(c.User, clan, false);
				return new Obj();
			});
			On("RemoveClanMember", c => {
				var clan = Clan(c.User);
				var target = c.State.FindUser(c.Long("target_user_id"));
				bool master = clan != null && Convert.ToInt64(clan["master_user_id"]) == c.User.Id;
				if (clan == null || target == null || Clan(target) != clan || (target != c.User && !master)) {
					return Rescode(1);
				}
				((List<object>)clan["members"]).Remove(target.Id);
				target.Base["clan_id"] = 0L;
				target.Base["clan_name"] = string.Empty;
				target.Base["is_clan_master"] = 0;
				if (((List<object>)clan["members"]).Count == 0) {
					clans.Remove(clan);
				}
				return new Obj { { "member_list", Members(c, clan).Select(m => (object)Member(c, clan, m)).ToList() } };
			});
			foreach (var field in new[] { "Name:name", "Profile:profile", "Plan:plan", "Memo:memo", "AddLimit:add_limit", "BattleSchedule:schedule" }) {
				string[] names = field.Split(':');
				On("UpdateClan" + names[0], c => {
					var clan = Clan(c.User);
					if (clan == null || Convert.ToInt64(clan["master_user_id"]) != c.User.Id) {
						return Rescode(1);
					}
					clan[names[1]] = c.Args.ContainsKey(names[1]) ? c.Args[names[1]] : c.Args.Values.FirstOrDefault();
					return new Obj();
				});
			}
			On("UpdateClanMemberJob", c => Clan(c.User) == null ? Rescode(1) : new Obj());
			On("UpdateClanMemberDefender", c => Clan(c.User) == null ? Rescode(1) : new Obj());
			On("SetClanEmblem", c => {
				var clan = Clan(c.User);
				if (clan == null) {
					return Rescode(1);
				}
				clan["clan_emblem_id"] = c.Int("clan_emblem_id");
				return new Obj();
			});
			Empty("GetScoutClanList", "GetClanEmblemList", "GetOtherClanEmblemList", "UpdateNewClanEmblem", "GetRecruitUserList", "GetScoutUserList",
				"GetGvgRankingHistory", "GetGvgTopEx", "GetGvgTopPre", "GetStampList", "UpdateNewStamp");
			// Actions this server has no content for (war cheers and skills, the duel supporter, the sparring of the chat, mana
			// upgrades, quest skip items): refused.
			foreach (var none in new[] { "CheerForGvg", "UseGvgSkill", "DuelUpdateSupportDeck", "ConfirmSparring", "CancelSparring", "ViewResultSparring", "SendSparringChat", "UpgradeMana", "UseQuestSkipItem" }) {
				On(none, c => Rescode(1));
			}
			foreach (var refused in new[] { "AnswerScout", "SetGvgTournamentJoin" }) {
				On(refused, c => Rescode(1));
			}

			// Chat: one room for all the players (a guild's own room when the player has one).
			On("GetChatList", c => new Obj { { "chat_list", Chat(c) }, { "chat_count", Chat(c).Count } });
			On("SendChat", c => {
				if (c.Str("message").Trim().Length == 0 && c.Int("stamp_id") == 0) {
					return new Obj { { "rescode", 1 }, { "error_msg", string.Empty } };
				}
				chats.Add(new Obj {
					{ "chat_id", (long)(chats.Count + 1) }, { "user_id", c.User.Id }, { "name", c.User.Name }, { "leader_card_id", c.User.Base["leader_card_id"] },
					{ "message", c.Str("message") }, { "date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, { "chat_type", c.Int("chat_type") },
					{ "room", Clan(c.User) == null ? 0L : Convert.ToInt64(Clan(c.User)["clan_id"]) }
				});
				return new Obj { { "chat_list", Chat(c) }, { "chat_count", Chat(c).Count } };
			});
			On("GetChatRoom", c => new Obj { { "chat_list", new List<object>() } });
			// The latest message of the player's room, shown over the menu ([null]: none).
			On("GetChatBalloon", c => {
				var last = Chat(c).Cast<Obj>().LastOrDefault();
				return new Obj { { "balloon", new List<object> { last == null ? null : new Obj { { "name", last["name"] }, { "message", last["message"] }, { "date", last["date"] }, { "type", last["chat_type"] } } } } };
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

		static void Send(Call c, User target, string text)
		{
			target.Messages.Add(new Obj {
				{ "message_id", (long)(target.Messages.Count + 1) }, { "user_id", c.User.Id }, { "name", c.User.Name }, { "leader_card_id", c.User.Base["leader_card_id"] },
				{ "message", text }, { "date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, { "is_read", 0 }, { "status_id", 0 }
			});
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

		static void Join(User user, Obj clan, bool master)
		{
			user.Base["clan_id"] = clan["clan_id"];
			user.Base["clan_name"] = clan["name"];
			user.Base["is_clan_master"] = master ? 1 : 0;
		}

		static Obj ClanRow(Call c, Obj clan)
		{
			var master = c.State.FindUser(Convert.ToInt64(clan["master_user_id"]));
			var row = Without(clan, "members");
			row["member_count"] = ((List<object>)clan["members"]).Count;
			row["leader_user_id"] = master.Id;
			row["leader_user_name"] = master.Name;
			row["leader_card_id"] = master.Base["leader_card_id"];
			row["master_card_id"] = master.Base["leader_card_id"];
			return row;
		}

		static Obj Member(Call c, Obj clan, User user)
		{
			return new Obj {
				{ "user_id", user.Id }, { "job_id", Convert.ToInt64(clan["master_user_id"]) == user.Id ? 1 : 0 }, { "card_id", user.Base["leader_card_id"] },
				{ "rank", user.Base["rank"] }, { "name", user.Name }, { "time_ago", 0L }
			};
		}

		static List<object> Chat(Call c)
		{
			long room = Clan(c.User) == null ? 0L : Convert.ToInt64(Clan(c.User)["clan_id"]);
			return chats.Where(x => Convert.ToInt64(x["room"]) == room && !Blocked(c.User).Contains(Convert.ToInt64(x["user_id"]))).Cast<object>().ToList();
		}
	}
}
