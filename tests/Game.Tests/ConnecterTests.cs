// The client's side of the server protocol: Connecter's request encoding and its three reply decodings, against a
// loopback listener of the test's own that speaks the protocol with its own RC4 and zlib.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using CalreTo.LordeNo;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

public class ConnecterTests : IDisposable
{
	const string SharedKey = "k3y-of-the-session";
	readonly HttpListener listener = new HttpListener();
	readonly string baseUrl;
	readonly Connecter con;
	readonly ConnectManager cm = new ConnectManager();
	Func<string, string> reply;		// request JSON -> reply body
	string requestJson, requestPath;
	NameValueHeaders requestHeaders;

	class NameValueHeaders : Dictionary<string, string> { }

	public ConnecterTests()
	{
		int port = FreePort();
		baseUrl = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(baseUrl + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		con = new Connecter(baseUrl);
		con.setSessionId("session-1");
		con.setSharedKey(SharedKey);
	}

	public void Dispose() { listener.Close(); }

	static int FreePort()
	{
		var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	void Serve()
	{
		while (listener.IsListening) {
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch { return; }
			var form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			var headers = new NameValueHeaders();
			foreach (string k in ctx.Request.Headers) headers[k] = ctx.Request.Headers[k];
			var body = Convert.FromBase64String(WebUtility.UrlDecode(form.Substring(form.IndexOf("body=") + 5)));
			if (headers["cryptflag"] == "1") body = Rc4(body, SharedKey + headers["token"]);
			requestHeaders = headers;
			requestPath = ctx.Request.Url.AbsolutePath;
			requestJson = Encoding.UTF8.GetString(body);
			var outBytes = Encoding.UTF8.GetBytes(reply(requestJson));
			ctx.Response.OutputStream.Write(outBytes, 0, outBytes.Length);
			ctx.Response.Close();
		}
	}

	// RC4 written out here, so that the client's RC4Util is checked against another implementation.
	static byte[] Rc4(byte[] data, string key)
	{
		var k = Encoding.UTF8.GetBytes(key);
		var s = new byte[256];
		for (int i = 0; i < 256; i++) s[i] = (byte)i;
		for (int i = 0, j = 0; i < 256; i++) {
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

	static string Rc4Reply(string json) { return Convert.ToBase64String(Rc4(Encoding.UTF8.GetBytes(json), SharedKey)); }

	static string ZlibReply(string json)
	{
		var ms = new MemoryStream();
		using (var z = new ZLibStream(ms, CompressionLevel.Optimal)) {
			var b = Encoding.UTF8.GetBytes(json);
			z.Write(b, 0, b.Length);
		}
		return Convert.ToBase64String(ms.ToArray());
	}

	// Runs the request as the game does (ConnectManager task, callbacks on the main thread through ThreadUtil's updater).
	void Run(System.Collections.IEnumerator task, Func<bool> answered)
	{
		cm.setTask(task);
		var end = DateTime.Now.AddSeconds(20);
		while (!answered() && DateTime.Now < end) {
			cm.update();
			Host.Frame();
			Thread.Sleep(2);
		}
		Assert.True(answered(), "no callback");
	}

	[Fact]
	public void RequestIsRc4WithTheSessionKeyAndTokenAndTheRc4ReplyReachesSuccess()
	{
		reply = json => Rc4Reply("{\"rescode\":0,\"user_name\":\"Aoi\"}");
		SetUserNameResponse got = null;
		Run(con.SetUserName("Aoi", r => got = r, (t, m, s, d) => { throw new Exception(m); }, null, null), () => got != null);

		Assert.Equal("/SetUserName", requestPath);
		Assert.Equal("{\"name\":\"Aoi\"}", requestJson);
		Assert.Equal("session-1", requestHeaders["session_id"]);
		Assert.Equal(8, requestHeaders["token"].Length);
		Assert.Equal("Aoi", got.UserName);
		Assert.Equal(0, got.Rescode);
	}

	[Fact]
	public void ZlibReplyParsesIntoItsResponse()
	{
		reply = json => ZlibReply("{\"rescode\":0,\"xml_name\":\"HelpMessage.txt\",\"xml_data\":\"[{}]\"}");
		GetLayoutXmlResponse got = null;
		Run(con.GetLayoutXml("HelpMessage.txt", r => got = r, (t, m, s, d) => { throw new Exception(m); }), () => got != null);

		Assert.Equal("{\"xml_name\":\"HelpMessage.txt\"}", requestJson);
		Assert.Equal("[{}]", got.XmlData);
	}

	[Fact]
	public void RpcoderErrorReachesTheErrorHandlerNotSuccess()
	{
		reply = json => Rc4Reply("{\"rpcoderError\":{\"errorType\":\"session\",\"message\":\"expired\",\"targetScene\":\"Title\"}}");
		bool success = false;
		string error = null;
		Run(con.SetUserName("Aoi", r => success = true, (t, m, s, d) => error = t + "/" + m + "/" + s, null, null), () => error != null || success);

		Assert.False(success);
		Assert.Equal("session/expired/Title", error);
	}
}
