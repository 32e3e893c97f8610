// Stand-in of the game server: the table of calls it answers. Each reply starts from the endpoint's full shape
// (data.json "replies": every key the client's parser reads, with an empty value) and the handler fills it from the state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public class Call
	{
		public readonly string Method;
		public readonly Obj Args;
		public Session Session;
		public readonly string ClientVersion;

		public Call(string method, Obj args, Session session, string clientVersion)
		{
			Method = method;
			Args = args;
			Session = session;
			ClientVersion = clientVersion;
		}

		public User User { get { return Session == null ? null : Session.User; } }
		public State State { get { return Program.State; } }
		public bool Has(string key) { return Args.ContainsKey(key) && Args[key] != null; }
		public int Int(string key) { return Has(key) ? Convert.ToInt32(Args[key] is string s ? (s.Length == 0 ? "0" : s) : Args[key]) : 0; }
		public long Long(string key) { return Has(key) ? Convert.ToInt64(Args[key] is string s ? (s.Length == 0 ? "0" : s) : Args[key]) : 0; }
		public string Str(string key) { return Has(key) ? Convert.ToString(Args[key]) : string.Empty; }
		public List<int> Ints(string key) { return State.Ints(Has(key) ? Args[key] : null); }
	}

	public static partial class Handlers
	{
		static readonly Dictionary<string, Func<Call, Obj>> table = new Dictionary<string, Func<Call, Obj>>();
		// The calls answered before a player is logged in (the others need one); the tutorial's first stories come before the account.
		static readonly HashSet<string> open = new HashSet<string> {
			"CheckClientVersion", "FirstAuth", "Login", "GetLayoutXml", "GetDownloadUrlListEx", "GetFirstDownloadUrlList", "GetDownloadUrlList",
			"GetTutorialGachaLineup", "TutorialGachaGetUnitList", "GetCardEvoInfo", "TutorialGachaSetDefaultUnitList", "TutorialRegistUser",
			"TutorialSetUserName", "CheckUserName", "DoUserChange", "RegistUser", "GetNovel"
		};

		public static int Count { get { return table.Count; } }

		public static void Register()
		{
			RegisterBoot();
			RegisterUnits();
			RegisterQuests();
			RegisterShop();
			RegisterSocial();
			RegisterEvents();
			RegisterGear();
			RegisterGacha();
			RegisterModes();
			RegisterVersus();
			RegisterEventQuests();
			RegisterGvg();
			RegisterGuild();
		}

		static void On(string method, Func<Call, Obj> handler) { table[method] = handler; }

		// Calls whose content this server's data has none of (events, rankings, ...): the reply is the empty shape.
		static void Empty(params string[] methods)
		{
			foreach (var method in methods) {
				On(method, c => new Obj());
			}
		}

		public static Obj Handle(Call call)
		{
			Func<Call, Obj> handler;
			if (!table.TryGetValue(call.Method, out handler)) {
				return Error("RELOAD", "Unknown call " + call.Method, null);
			}
			if (call.Session == null && call.Method != "CheckClientVersion" && call.Method != "FirstAuth") {
				return Error("TRANSITION", "No session", "Title");
			}
			if (call.User == null && !open.Contains(call.Method)) {
				return Error("TRANSITION", "Not logged in", "Title");
			}
			if (call.User != null) {
				call.State.Recover(call.User);
			}
			var reply = Shape(call.Method);
			Obj result;
			try {
				result = handler(call);
			} catch (Exception e) {
				Console.WriteLine(e);
				return Error("RELOAD", call.Method + ": " + e.Message, null);
			}
			foreach (var p in result) {
				reply[p.Key] = p.Value;
			}
			if (call.User != null) {
				// The stamina's timing anew, after what the call spent or gave.
				call.State.Recover(call.User);
			}
			return reply;
		}

		public static Obj Shape(string method)
		{
			object shape;
			var reply = Program.State.Section("replies").TryGetValue(method, out shape) ? (Obj)Json.Copy(shape) : new Obj();
			if (!reply.ContainsKey("rescode")) {
				reply["rescode"] = 0;
			}
			return reply;
		}

		// The error the client's Connecter.HandleError recognises; it opens the error popup.
		static Obj Error(string type, string message, string targetScene)
		{
			var error = new Obj { { "errorType", type }, { "message", message } };
			if (targetScene != null) {
				error["targetScene"] = targetScene;
			}
			return new Obj { { "rpcoderError", error } };
		}

		static Obj Rescode(int code) { return new Obj { { "rescode", code } }; }

		static List<object> One(Obj item) { return new List<object> { item }; }

		// A copy without the server's own fields.
		static Obj Without(Obj source, params string[] keys)
		{
			return source.Where(p => !keys.Contains(p.Key)).ToDictionary(p => p.Key, p => Json.Copy(p.Value));
		}

		static Obj With(Obj source, params object[] pairs) { return State.With(source, pairs); }
	}
}
