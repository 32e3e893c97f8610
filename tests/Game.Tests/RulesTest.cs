// What the tests of the rules share. The engine stand-in keeps one scene and the start-up objects for the process, and
// scene 0 starts only once (StartTests does it): so each test begins in an empty scene, with a run directory of its own,
// no popup left open, the scenes it watches registered as recorders (a load is noted in `loaded`), the start-up objects
// its path uses made when no start has run, and a loopback server of its own; afterwards the host's scene table, the
// start-up objects and the client's settings are as they were.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using CalreTo.LordeNo;
using LitJson.CalreTo;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class RulesTest : IDisposable
{
	protected readonly List<string> loaded = new List<string>();
	protected readonly Loopback server = new Loopback();
	readonly List<GameObject> made = new List<GameObject>();
	readonly bool realTime = Host.RealTime, connecting = dataContainer.Connecting, dataChecked = Global.firstDataCheck;
	readonly string baseUrl = dataContainer.BaseURL, serverUrl = dataContainer.serverUrl;
	readonly ConnectManager cm = dataContainer.Cm;
	readonly Connecter con = dataContainer.Con;

	protected RulesTest(params string[] scenes)
	{
		Host.RealTime = false;
		for (int i = 0; i < scenes.Length; i++) {
			string name = scenes[i];
			Host.RegisterScene(name, 1000 + i, () => loaded.Add(name));
		}
		Host.RegisterScene("(rules)", 999, () => { });
		SceneManager.LoadScene("(rules)");
		Run(() => false, 25);	// the last scene's objects have their last frame, answers on their way arrive
		Program.DropAnswers();	// and are not run with this test's first
		Host.SetRunDirectory(Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N")));
		ClosePopups();
		if (LoadingIcon.Instance == null) {
			foreach (Type type in new[] { typeof(LoadingIcon), typeof(FrontmostCamera), typeof(ErrorCamera) }) Make(type);
			Host.RegisterPrefab("Prefabs/Frontmost/PopupMessage", () => new GameObject("PopupMessage", typeof(PopupMessage)));
			Host.RegisterPrefab("Prefabs/Frontmost/PopupButton", () => new GameObject("PopupButton", typeof(PopupButton), typeof(UISprite)));
		}
		if (Global.assetBundleManager == null) Make(typeof(AssetBundleManager));
		dataContainer.BaseURL = server.Url;
	}

	// A start-up object as scene 0 makes it: its fields filled before it wakes, kept across scene loads.
	void Make(Type component)
	{
		var go = new GameObject(component.Name);
		go.SetActive(false);
		go.AddComponent(component);
		Host.FillSerializedFields(go);
		UnityEngine.Object.DontDestroyOnLoad(go);
		go.SetActive(true);
		made.Add(go);
	}

	// Popups left open (their roots are kept across scenes), closed as the title does.
	static void ClosePopups()
	{
		if (FrontmostCamera.instance == null) return;
		foreach (Transform root in new[] { FrontmostCamera.instance.popupRoot, ErrorCamera.instance.popupRoot }) {
			foreach (Transform popup in root) UnityEngine.Object.Destroy(popup.gameObject);
		}
		Host.Frame();
	}

	public void Dispose()
	{
		ClosePopups();
		foreach (GameObject go in made) {
			// The popups' cameras hold their instance in a weak reference that only a collection would clear.
			foreach (Component c in go.GetComponents<Component>()) {
				if (c.GetType().GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null) is WeakReference w) w.Target = null;
			}
			if (go.GetComponent<AssetBundleManager>() != null) Global.assetBundleManager = null;
			UnityEngine.Object.Destroy(go);
		}
		SceneManager.LoadScene("(rules)");
		Host.Frame();
		typeof(Program).Assembly.GetType("Scenes").GetMethod("Register").Invoke(null, null);
		server.Dispose();
		Host.RealTime = realTime;
		dataContainer.Connecting = connecting;
		Global.firstDataCheck = dataChecked;
		dataContainer.BaseURL = baseUrl;
		dataContainer.serverUrl = serverUrl;
		dataContainer.Cm = cm;
		dataContainer.Con = con;
	}

	// Frames (at most limit) until the condition holds.
	protected static bool Run(Func<bool> until, int limit = 1500)
	{
		for (int i = 0; i < limit; i++) {
			Host.Frame();
			if (until()) return true;
			Thread.Sleep(4);
		}
		return false;
	}

	// The button of that type on the newest popup open.
	protected static PopupButton Button(PopupButton.Type type)
	{
		return Host.ActiveObjects().Select(go => go.GetComponent<PopupButton>()).LastOrDefault(b => b != null && b.type == type);
	}
}

// A loopback server that speaks the game's protocol: a request's body (base64; RC4 with the session's key and the token
// when cryptflag is 1) goes to the test's answer as JSON, and the answer's text is the reply (none: status 500).
public sealed class Loopback : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly string Url;
	public string Key = "";
	public Func<string, string, string> Answer = (path, json) => null;
	public readonly List<(string path, string json, string session, string token)> Requests = new List<(string, string, string, string)>();

	public Loopback()
	{
		var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose() { listener.Close(); }

	void Serve()
	{
		while (listener.IsListening) {
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch { return; }
			string form = new StreamReader(ctx.Request.InputStream).ReadToEnd(), json = null, reply = null;
			if (form.Contains("body=")) {
				byte[] body = Convert.FromBase64String(WebUtility.UrlDecode(form.Substring(form.IndexOf("body=") + 5)));
				if (ctx.Request.Headers["cryptflag"] == "1") body = Cipher(body, Key + ctx.Request.Headers["token"]);
				json = Encoding.UTF8.GetString(body);
			}
			lock (Requests) Requests.Add((ctx.Request.Url.PathAndQuery, json, ctx.Request.Headers["session_id"], ctx.Request.Headers["token"]));
			try { reply = Answer(ctx.Request.Url.AbsolutePath, json); } catch { }
			if (reply == null) ctx.Response.StatusCode = 500;
			else ctx.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
			ctx.Response.Close();
		}
	}

	public bool Asked(string pathAndQuery) { lock (Requests) return Requests.Exists(r => r.path == pathAndQuery); }

	public string Rc4(string json)
	{
		return Convert.ToBase64String(Cipher(Encoding.UTF8.GetBytes(json), Key));
	}

	// RC4 written out here, so that the client's RC4Util is checked against another implementation.
	static byte[] Cipher(byte[] data, string key)
	{
		var k = Encoding.UTF8.GetBytes(key);
		var s = new byte[256];
		for (int i = 0; i < 256; i++) s[i] = (byte)i;
		for (int i = 0, j = 0; i < 256 && k.Length > 0; i++) {
			j = (j + s[i] + k[i % k.Length]) & 255;
			(s[i], s[j]) = (s[j], s[i]);
		}
		var o = new byte[data.Length];
		for (int n = 0, i = 0, j = 0; n < data.Length; n++) {
			i = (i + 1) & 255;
			j = (j + s[i]) & 255;
			(s[i], s[j]) = (s[j], s[i]);
			o[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 255]);
		}
		return o;
	}

	public static string Zlib(string json)
	{
		var ms = new MemoryStream();
		using (var z = new ZLibStream(ms, CompressionLevel.Optimal)) z.Write(Encoding.UTF8.GetBytes(json));
		return Convert.ToBase64String(ms.ToArray());
	}
}
