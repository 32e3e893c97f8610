// Stand-in of the game server: the listener, the transport of the client's Connecter (form field "body",
// RC4 / base64 / zlib per endpoint), the RSA key exchange and a plain JSON reader and writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer
{
	public class Session
	{
		public string Id;
		public string SharedKey = string.Empty;
		public User User;
		public List<int> TutorialCards = new List<int>();
	}

	public static class Program
	{
		public static State State;
		static readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
		static readonly object gate = new object();
		public static string LayoutDir;
		// The server's own address (set once its listener has started), and the message of the maintenance that metaInfo.json
		// tells of (none: not in maintenance).
		public static volatile string Address;
		public static string Maintenance;

		public static int Main(string[] args)
		{
			string Setting(string option, string env, string fallback)
			{
				int i = Array.IndexOf(args, option);
				if (i >= 0 && i + 1 < args.Length) {
					return args[i + 1];
				}
				return Environment.GetEnvironmentVariable(env) ?? fallback;
			}
			int port = int.Parse(Setting("--port", "GAMESERVER_PORT", "18080"));
			string dir = Setting("--data", "GAMESERVER_DATA", AppContext.BaseDirectory);
			State = new State(Path.Combine(dir, "data.json"));
			State.ClientVersion = int.Parse(Setting("--client-version", "GAMESERVER_CLIENT_VERSION", State.ClientVersion.ToString()));
			LayoutDir = Path.Combine(dir, "layout");
			Maintenance = Setting("--maintenance", "GAMESERVER_MAINTENANCE", null);
			Handlers.Register();

			var listener = new HttpListener();
			string address = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(address + "/");
			listener.Start();
			Address = address;
			Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ (client version " + State.ClientVersion + ", " + Handlers.Count + " calls)");
			while (true) {
				var context = listener.GetContext();
				System.Threading.ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}

		static void Serve(HttpListenerContext context)
		{
			var request = context.Request;
			var response = context.Response;
			byte[] reply;
			try {
				string path = request.Url.AbsolutePath;
				if (request.HttpMethod == "POST") {
					reply = Encoding.UTF8.GetBytes(Post(request, path.Substring(path.LastIndexOf('/') + 1)));
				} else {
					reply = Get(request.Url.PathAndQuery);
				}
				response.StatusCode = reply == null ? 404 : 200;
			} catch (Exception e) {
				Console.WriteLine(e);
				reply = Encoding.UTF8.GetBytes(e.Message);
				response.StatusCode = 500;
			}
			response.Headers["SERVER_VERSION"] = State.ServerVersion.ToString();
			if (reply != null) {
				response.ContentLength64 = reply.Length;
				response.OutputStream.Write(reply, 0, reply.Length);
			}
			response.Close();
		}

		// The plain GETs: server time, maintenance info, asset bundles (placeholders: the art is missing), layout files (a
		// layout's image whose art is missing: a blank one).
		static byte[] Get(string url)
		{
			Console.WriteLine("GET " + url);
			string path = url.Split('?')[0];
			if (path.EndsWith("/GetServerTime")) {
				return Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
			}
			if (path.EndsWith("/metaInfo.json")) {
				return Encoding.UTF8.GetBytes(Json.Write(new Dictionary<string, object> { { "maintenance", string.IsNullOrEmpty(Maintenance) ? "0" : "1" }, { "message", Maintenance ?? string.Empty } }));
			}
			int bundle = path.IndexOf("/AssetBundle/");
			if (bundle >= 0) {
				string name = path.Substring(bundle + 13);
				return Handlers.Bundle(Path.ChangeExtension(name.Substring(name.IndexOf('/') + 1), null));
			}
			int layout = path.IndexOf("/layout/");
			if (layout >= 0) {
				string file = Path.Combine(LayoutDir, path.Substring(layout + 8).Replace("..", string.Empty));
				return File.Exists(file) ? File.ReadAllBytes(file) : file.EndsWith(".png")
					? Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==") : new byte[0];
			}
			if (path.Contains("webview_html")) {
				return Encoding.UTF8.GetBytes("<html><body></body></html>");
			}
			return path == "/" ? Encoding.UTF8.GetBytes("GameServer") : new byte[0];
		}

		static string Post(HttpListenerRequest request, string method)
		{
			string form;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
				form = reader.ReadToEnd();
			}
			string body = string.Empty;
			foreach (var pair in form.Split('&')) {
				int eq = pair.IndexOf('=');
				if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == "body") {
					body = WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
			}
			Session session;
			lock (gate) {
				sessions.TryGetValue(request.Headers["session_id"] ?? string.Empty, out session);
			}
			byte[] raw = body.Length == 0 ? new byte[0] : Convert.FromBase64String(body);
			if (request.Headers["cryptflag"] == "1") {
				Rc4(raw, (session == null ? string.Empty : session.SharedKey) + request.Headers["token"]);
			}
			string text = Encoding.UTF8.GetString(raw).Trim();
			var args = text.Length == 0 ? new Dictionary<string, object>() : Json.Parse(text) as Dictionary<string, object> ?? new Dictionary<string, object>();
			Console.WriteLine("POST " + method + " " + text);

			Dictionary<string, object> reply;
			lock (gate) {
				reply = Handlers.Handle(new Call(method, args, session, request.Headers["client_version"]));
			}
			string json = Json.Write(reply);
			string encoding = State.Encoding(method);
			if (encoding == "plain") {
				return json;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(json);
			if (encoding == "zlib") {
				using (var output = new MemoryStream()) {
					using (var zlib = new ZLibStream(output, CompressionLevel.Optimal)) {
						zlib.Write(bytes, 0, bytes.Length);
					}
					return Convert.ToBase64String(output.ToArray());
				}
			}
			Rc4(bytes, session == null ? string.Empty : session.SharedKey);
			return Convert.ToBase64String(bytes);
		}

		public static Session NewSession()
		{
			var session = new Session { Id = Guid.NewGuid().ToString("N") };
			sessions[session.Id] = session;
			return session;
		}

		// FirstAuth: the client's key is a CAPI PUBLICKEYBLOB (RSACryptoServiceProvider.ExportCspBlob(false)); the shared
		// key goes back encrypted to it with PKCS#1 v1.5.
		public static string EncryptSharedKey(string encData, string sharedKey)
		{
			using (var rsa = new RSACryptoServiceProvider()) {
				rsa.ImportCspBlob(Convert.FromBase64String(encData));
				return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(sharedKey), false));
			}
		}

		public static string RandomKey(int length)
		{
			const string chars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
			var result = new StringBuilder();
			for (int i = 0; i < length; i++) {
				result.Append(chars[RandomNumberGenerator.GetInt32(chars.Length)]);
			}
			return result.ToString();
		}

		// RC4 with the UTF-8 bytes of the key string, in place.
		public static void Rc4(byte[] data, string key)
		{
			byte[] k = Encoding.UTF8.GetBytes(key);
			if (k.Length == 0) {
				return;
			}
			var s = new byte[256];
			for (int i = 0; i < 256; i++) {
				s[i] = (byte)i;
			}
			for (int i = 0, j = 0; i < 256; i++) {
				j = (j + s[i] + k[i % k.Length]) & 255;
				(s[i], s[j]) = (s[j], s[i]);
			}
			for (int n = 0, i = 0, j = 0; n < data.Length; n++) {
				i = (i + 1) & 255;
				j = (j + s[i]) & 255;
				(s[i], s[j]) = (s[j], s[i]);
				data[n] ^= s[(s[i] + s[j]) & 255];
			}
		}
	}

	// JSON as plain objects: Dictionary<string, object>, List<object>, string, int, long, double, bool, null.
	// A number with a fraction or exponent stays a double and is written with a decimal point, as the client's
	// LitJson reads only such a number as a double.
	public static class Json
	{
		static readonly JsonSerializerOptions relaxed = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static object Parse(string text)
		{
			using (var document = JsonDocument.Parse(text)) {
				return From(document.RootElement);
			}
		}

		static object From(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var map = new Dictionary<string, object>();
				foreach (var p in e.EnumerateObject()) {
					map[p.Name] = From(p.Value);
				}
				return map;
			case JsonValueKind.Array:
				return e.EnumerateArray().Select(From).ToList();
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				string raw = e.GetRawText();
				if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0) {
					return e.GetDouble();
				}
				long l = e.GetInt64();
				return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		public static string Write(object value)
		{
			var sb = new StringBuilder();
			Write(sb, value);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object value)
		{
			switch (value) {
			case null:
				sb.Append("null");
				break;
			case string s:
				sb.Append(JsonSerializer.Serialize(s, relaxed));
				break;
			case bool b:
				sb.Append(b ? "true" : "false");
				break;
			case double d:
				string text = d.ToString("R", CultureInfo.InvariantCulture);
				sb.Append(text.IndexOfAny(new[] { '.', 'E' }) >= 0 ? text : text + ".0");
				break;
			case float f:
				Write(sb, (double)f);
				break;
			case IDictionary<string, object> map:
				sb.Append('{');
				bool first = true;
				foreach (var p in map) {
					if (!first) {
						sb.Append(',');
					}
					first = false;
					sb.Append(JsonSerializer.Serialize(p.Key, relaxed)).Append(':');
					Write(sb, p.Value);
				}
				sb.Append('}');
				break;
			case System.Collections.IEnumerable list:
				sb.Append('[');
				bool firstItem = true;
				foreach (var item in list) {
					if (!firstItem) {
						sb.Append(',');
					}
					firstItem = false;
					Write(sb, item);
				}
				sb.Append(']');
				break;
			default:
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
				break;
			}
		}

		// A deep copy, so that a reply built from seed data never shares its lists with the state.
		public static object Copy(object value)
		{
			switch (value) {
			case Dictionary<string, object> map:
				return map.ToDictionary(p => p.Key, p => Copy(p.Value));
			case List<object> list:
				return list.Select(Copy).ToList();
			default:
				return value;
			}
		}
	}
}
