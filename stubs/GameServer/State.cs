// Stand-in of the game server: its state in memory (master data seeded from data.json, and the players).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public class User
	{
		public string AccountId;
		public Obj Base;
		public List<Obj> Cards = new List<Obj>();
		public List<Obj> Decks = new List<Obj>();
		public Dictionary<int, int> Items = new Dictionary<int, int>();
		public List<Obj> Presents = new List<Obj>();
		public Dictionary<int, int> Cleared = new Dictionary<int, int>();
		public HashSet<long> Friends = new HashSet<long>();
		public HashSet<long> RequestsIn = new HashSet<long>();
		public HashSet<long> RequestsOut = new HashSet<long>();
		public HashSet<long> Favorites = new HashSet<long>();
		public List<string> Visited = new List<string>();
		public List<Obj> Messages = new List<Obj>();
		public Obj Quest;
		public Obj Settings = new Obj();
		public Dictionary<string, int> Counts = new Dictionary<string, int>();
		public List<Obj> Badges = new List<Obj>();
		public List<Obj> Abilities = new List<Obj>();
		public HashSet<int> Seen = new HashSet<int>();
		public long NextCardId;

		public long Id { get { return Convert.ToInt64(Base["user_id"]); } }
		public string Name { get { return (string)Base["name"]; } }
		public int Get(string key) { return Convert.ToInt32(Base[key]); }
		public void Add(string key, int amount) { Base[key] = Get(key) + amount; }
		public int Item(int itemId) { int n; return Items.TryGetValue(itemId, out n) ? n : 0; }
		public void AddItem(int itemId, int amount) { Items[itemId] = Item(itemId) + amount; }
		public Obj Card(long userCardId) { return Cards.FirstOrDefault(c => Convert.ToInt64(c["user_card_id"]) == userCardId); }
		public Obj Badge(long userBadgeId) { return Badges.FirstOrDefault(b => Convert.ToInt64(b["user_badge_id"]) == userBadgeId); }

		// What the player has done (login days, quest clears, gacha units, wins, ...), in total and for the day.
		public void Count(string name, int amount = 1)
		{
			foreach (var key in new[] { name, name + "@" + DateTime.Today.ToString("yyyy-MM-dd") }) {
				Counts[key] = (Counts.TryGetValue(key, out int n) ? n : 0) + amount;
			}
		}

		public int Counter(string name, bool today)
		{
			return Counts.TryGetValue(today ? name + "@" + DateTime.Today.ToString("yyyy-MM-dd") : name, out int n) ? n : 0;
		}
	}

	public class State
	{
		public readonly Obj Data;
		public int ClientVersion;
		public int ServerVersion;
		public readonly List<User> Users = new List<User>();
		readonly Dictionary<string, string> encodings = new Dictionary<string, string>();
		long nextUserId = 100001;
		long nextPresentId = 1;

		public State(string path)
		{
			Data = (Obj)Json.Parse(File.ReadAllText(path));
			var server = (Obj)Data["server"];
			ClientVersion = Convert.ToInt32(server["client_version"]);
			ServerVersion = Convert.ToInt32(server["server_version"]);
			foreach (var kind in new[] { "plain", "zlib" }) {
				foreach (string method in List("encoding_" + kind).Cast<string>()) {
					encodings[method] = kind;
				}
			}
			// The other players (friends, supporters, guild members) are registered like any player.
			foreach (Obj other in List("players")) {
				var user = NewUser(Ints(other["cards"]), (string)other["name"]);
				foreach (var p in (Obj)other["base"]) {
					user.Base[p.Key] = p.Value;
				}
			}
		}

		public string Encoding(string method)
		{
			string kind;
			return encodings.TryGetValue(method, out kind) ? kind : "rc4";
		}

		public List<object> List(string key) { return (List<object>)Data[key]; }
		public Obj Section(string key) { return (Obj)Data[key]; }

		public Obj Find(string list, string key, long id)
		{
			return List(list).Cast<Obj>().FirstOrDefault(x => Convert.ToInt64(x[key]) == id);
		}

		public Obj MasterCard(int cardId) { return Find("cards", "card_id", cardId); }

		public static Obj With(Obj source, params object[] pairs)
		{
			var result = (Obj)Json.Copy(source);
			for (int i = 0; i + 1 < pairs.Length; i += 2) {
				result[(string)pairs[i]] = pairs[i + 1];
			}
			return result;
		}

		public static List<int> Ints(object value)
		{
			if (value is List<object> list) {
				return list.SelectMany(Ints).ToList();
			}
			if (value is string text) {
				return text.Split(new[] { ',', '[', ']', '"', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
			}
			return value == null ? new List<int>() : new List<int> { Convert.ToInt32(value) };
		}

		public User FindUser(string accountId) { return Users.FirstOrDefault(u => u.AccountId == accountId); }
		public User FindUser(long userId) { return Users.FirstOrDefault(u => u.Id == userId); }

		// A new player: the base from the seed, the chosen cards, the first deck made of them, the seeded presents.
		public User NewUser(List<int> cardIds, string name)
		{
			long id = nextUserId++;
			// The account id is digits: the client reads it as a number after an account transfer (DoUserChange).
			var user = new User { AccountId = (1 + RandomNumberGenerator.GetInt32(9)) + RandomNumberGenerator.GetInt32(100000000).ToString("D8") + RandomNumberGenerator.GetInt32(10000000).ToString("D7"), NextCardId = id * 1000 };
			user.Base = (Obj)Json.Copy(Data["new_user"]);
			user.Base["user_id"] = id;
			user.Base["disp_id"] = 100000000 + id;
			user.Base["name"] = name;
			user.Base["regist_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			foreach (Obj item in List("items")) {
				user.Items[Convert.ToInt32(item["item_id"])] = Convert.ToInt32(item["start_amount"]);
			}
			int pos = 0;
			foreach (int cardId in cardIds.Where(c => MasterCard(c) != null)) {
				var card = AddCard(user, cardId);
				if (pos < 4) {
					user.Decks.Add(new Obj { { "user_id", id }, { "deck_id", 0 }, { "pos", pos++ }, { "user_card_id", card["user_card_id"] }, { "is_active", 1 } });
				}
			}
			if (user.Cards.Count > 0) {
				user.Base["leader_card_id"] = user.Cards[0]["card_id"];
				user.Base["leader_user_card_id"] = user.Cards[0]["user_card_id"];
				user.Base["support_card_id"] = user.Cards[0]["card_id"];
				user.Base["support_user_card_id"] = user.Cards[0]["user_card_id"];
				user.Base["gvg_support_card_id"] = user.Cards[0]["card_id"];
				user.Base["gvg_support_user_card_id"] = user.Cards[0]["user_card_id"];
			}
			foreach (Obj present in List("presents")) {
				AddPresent(user, present);
			}
			// The artifacts and abilities a player starts with (the abilities at their first level).
			foreach (Obj badge in List("badges")) {
				user.Badges.Add(With(badge, "user_badge_id", user.NextCardId++));
			}
			foreach (Obj ability in List("abilities").Cast<Obj>().Where(a => Convert.ToInt32(a["ability_level"]) == 0)) {
				user.Abilities.Add(With(ability, "card_ability_id", user.Id * 100 + Convert.ToInt32(ability["root_id"]), "user_card_id", -1L, "exp", 0, "get_date_ut", DateTimeOffset.UtcNow.ToUnixTimeSeconds(), "state", 0));
			}
			Users.Add(user);
			return user;
		}

		public Obj AddCard(User user, int cardId)
		{
			var card = new Obj {
				{ "user_card_id", user.NextCardId++ }, { "card_id", cardId }, { "level", 1 }, { "exp", 0 }, { "awake", 0 }, { "protect", 0 },
				{ "get_date", DateTimeOffset.UtcNow.ToUnixTimeSeconds() }, { "favorite_lv", 1 }, { "favorite_exp", 0 }, { "is_disp", 1 },
				{ "seed_hp", 0 }, { "seed_atk", 0 }, { "seed_def", 0 }
			};
			user.Cards.Add(card);
			user.Seen.Add(cardId);
			return card;
		}

		public void AddPresent(User user, Obj present)
		{
			var copy = (Obj)Json.Copy(present);
			copy["present_id"] = nextPresentId++;
			copy["insert_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			user.Presents.Add(copy);
		}

		// A user card as the client's UserDetailCardContainer reads it: the master card with the player's own fields,
		// and the stats at its level (Grown) with the seeds given.
		public Obj CardDetail(User user, Obj card)
		{
			var master = MasterCard(Convert.ToInt32(card["card_id"]));
			var detail = (Obj)Json.Copy(master);
			foreach (var p in card) {
				detail[p.Key] = p.Value;
			}
			detail["user_id"] = user.Id;
			foreach (var stat in new[] { "hp:hp", "attack:atk", "defense:def" }) {
				string[] names = stat.Split(':');
				detail["last_" + names[1]] = Grown(Convert.ToInt32(master["base_" + names[0]]), Convert.ToInt32(card["level"]), Convert.ToInt32(master["max_level"]),
					Convert.ToInt32(card["awake"]), Convert.ToInt32(master["growth_type"])) + Convert.ToInt32(card["seed_" + names[1]]);
			}
			detail["upgrade_skill"] = new List<object>();
			// Support: a slot for each rarity above the first (up to five); what the unit adds to the one it supports, a tenth
			// of its stats and 1% of its element, twice as much to a unit of its own army.
			detail["support_num"] = Math.Clamp(Convert.ToInt32(master["rarity"]) - 1, 0, 5);
			foreach (var stat in new[] { "hp", "atk", "def" }) {
				detail["sp_add_normal_" + stat] = Convert.ToInt32(detail["last_" + stat]) / 10;
				detail["sp_add_army_" + stat] = Convert.ToInt32(detail["last_" + stat]) / 5;
			}
			detail["sp_add_normal_element"] = 1;
			detail["sp_add_army_element"] = 2;
			// The artifacts worn, slot by slot (-1 an empty slot).
			for (int pos = 0; pos < 5; pos++) {
				var badge = user.Badges.FirstOrDefault(b => Convert.ToInt64(b["user_card_id"]) == Convert.ToInt64(card["user_card_id"]) && Convert.ToInt32(b["position"]) == pos);
				detail["badge_pos" + pos + "_id"] = badge == null ? -1 : Convert.ToInt32(badge["badge_id"]);
				detail["badge_pos" + pos + "_rarity"] = badge == null ? 0 : badge["rarity"];
				detail["badge_id" + pos + "_power"] = badge == null ? 0.0 : badge["power"];
			}
			return detail;
		}

		// A stat's growth by the card's growth type, as the client reckons it (MyPageData.GetAdjustCardParam): by the level cap
		// less 5 levels for each awakening the stat has grown from its base to the base times the type's max rate, along the
		// type's curve (straight between its points at each quarter of the levels); each level past the cap adds a level's
		// average gain times the type's awakening rate.
		static readonly double[,] growthCurve = {
			{ 0.0, 0.5, 0.8, 0.9, 1.0 }, { 0.0, 0.4, 0.65, 0.8, 1.0 }, { 0.0, 0.3, 0.5, 0.7, 1.0 }, { 0.0, 0.2, 0.35, 0.6, 1.0 }, { 0.0, 0.1, 0.25, 0.5, 1.0 },
			{ 0.0, 0.3, 0.5, 0.7, 1.0 }, { 0.0, 0.3, 0.5, 0.7, 1.0 }, { 0.0, 0.3, 0.5, 0.7, 1.0 }, { 0.0, 0.3, 0.5, 0.7, 1.0 }, { 0.0, 0.3, 0.5, 0.7, 1.0 } };
		static readonly double[] growthMax = { 1.8, 1.9, 2.0, 2.1, 2.2, 2.0, 2.0, 2.0, 2.0, 2.0 };
		static readonly double[] growthAwakeRate = { 1.0, 1.0, 1.0, 1.0, 1.0, 1.3, 1.4, 1.5, 1.6, 1.7 };

		static int Grown(int stat, int level, int maxLevel, int awake, int type)
		{
			maxLevel -= awake * 5;
			double gain = stat * growthMax[type] - stat;
			if (level == maxLevel) {
				return stat + (int)gain;
			}
			if (level > maxLevel) {
				return stat + (int)gain + (int)(gain / (maxLevel - 1) * (level - maxLevel) * growthAwakeRate[type]);
			}
			if (level <= 1) {
				return stat;
			}
			double t = (double)(level - 1) / (maxLevel - 1);
			int section = (int)Math.Floor(4 * t);
			double part = (t - 0.25 * section) / 0.25;
			return stat + (int)Math.Floor(gain * (growthCurve[type, section] + (growthCurve[type, section + 1] - growthCurve[type, section]) * part));
		}

		// Stamina ("hp") comes back over time: one point each "hp_minutes" of data.json, up to max_hp. The user base carries
		// this clock's timing for the client's own count: a point's milliseconds (recovery_time) and those until the stamina
		// is full (comp_recovery_time, 0 when full).
		public void Recover(User user)
		{
			object last;
			if (!user.Settings.TryGetValue("hp_time", out last)) {
				user.Settings["hp_time"] = last = DateTime.UtcNow;
			}
			double minutes = Convert.ToDouble(Section("server")["hp_minutes"]);
			int points = (int)((DateTime.UtcNow - (DateTime)last).TotalMinutes / minutes);
			double hp = Convert.ToDouble(user.Base["hp"]), max = Convert.ToDouble(user.Base["max_hp"]);
			if (points > 0) {
				user.Base["hp"] = hp = hp >= max ? hp : Math.Min(max, hp + points);
				user.Settings["hp_time"] = last = ((DateTime)last).AddMinutes(points * minutes);
			}
			user.Base["recovery_time"] = (int)(minutes * 60000);
			user.Base["comp_recovery_time"] = hp >= max ? 0 : (int)(((DateTime)last).AddMinutes(Math.Ceiling(max - hp) * minutes) - DateTime.UtcNow).TotalMilliseconds;
		}

		// Card level from its exp, by the card exp table (total exp needed for each level).
		public int CardLevel(int exp, int maxLevel)
		{
			int level = 1;
			foreach (Obj row in List("exp_tbl")) {
				if (exp >= Convert.ToInt32(row["total"]) && Convert.ToInt32(row["lv"]) <= maxLevel) {
					level = Math.Max(level, Convert.ToInt32(row["lv"]));
				}
			}
			return level;
		}

		// Player rank from its exp, by the user exp table; a rank up fills the stamina.
		public void AddUserExp(User user, int amount)
		{
			user.Add("exp", amount);
			int exp = user.Get("exp");
			foreach (Obj row in List("user_exp_tbl")) {
				int lv = Convert.ToInt32(row["lv"]);
				if (exp >= Convert.ToInt32(row["total"]) && lv > user.Get("rank")) {
					user.Base["rank"] = lv;
					user.Base["max_hp"] = Convert.ToDouble(row["hpmax"]);
					user.Base["hp"] = Convert.ToDouble(row["hpmax"]);
				}
			}
			var next = List("user_exp_tbl").Cast<Obj>().FirstOrDefault(r => Convert.ToInt32(r["lv"]) == user.Get("rank") + 1);
			user.Base["next_exp"] = next == null ? 0 : Convert.ToInt32(next["total"]) - exp;
		}
	}
}
