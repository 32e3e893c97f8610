// The client's side of the server protocol: Connecter's request encoding and its three reply decodings, against a
// loopback server of the test's own that speaks the protocol with its own RC4 and zlib.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using CalreTo.LordeNo;
using LitJson;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

public class ConnecterTests : IDisposable
{
	readonly Loopback server = new Loopback { Key = "k3y-of-the-session" };
	readonly Connecter con;
	readonly ConnectManager cm = new ConnectManager();

	public ConnecterTests()
	{
		con = new Connecter(server.Url);
		con.setSessionId("session-1");
		con.setSharedKey(server.Key);
		// An earlier test's answers still queued for the main thread would run with this one's first.
		Program.DropAnswers();
	}

	public void Dispose() { server.Dispose(); }

	// The message of an error handed to the game's handler where success was awaited.
	string failed;

	// Runs the request as the game does (ConnectManager task, callbacks on the main thread through ThreadUtil's updater),
	// a frame each 30 ms, at most 300 that wait for no answer (MyPageTests.Run); a reply that never comes ends by the game's
	// own timeout, at the error handler.
	void Run(System.Collections.IEnumerator task, Func<bool> answered)
	{
		cm.setTask(task);
		MyPageTests.Run(() => { cm.update(); Thread.Sleep(30); return answered() || failed != null; }, 300);
		Assert.Null(failed);
		Assert.True(answered(), "no callback");
	}

	[Fact]
	public void RequestIsRc4WithTheSessionKeyAndTokenAndTheRc4ReplyReachesSuccess()
	{
		server.Answer = (path, json) => server.Rc4("{\"rescode\":0,\"user_name\":\"Aoi\"}");
		SetUserNameResponse got = null;
		Run(con.SetUserName("Aoi", r => got = r, (t, m, s, d) => failed = m, null, null), () => got != null);

		var request = server.Requests[0];
		Assert.Equal("/SetUserName", request.path);
		Assert.Equal("{\"name\":\"Aoi\"}", request.json);
		Assert.Equal("session-1", request.session);
		Assert.Equal(8, request.token.Length);
		Assert.Equal("Aoi", got.UserName);
		Assert.Equal(0, got.Rescode);
	}

	[Fact]
	public void ZlibReplyParsesIntoItsResponse()
	{
		server.Answer = (path, json) => Loopback.Zlib("{\"rescode\":0,\"xml_name\":\"HelpMessage.txt\",\"xml_data\":\"[{}]\"}");
		GetLayoutXmlResponse got = null;
		Run(con.GetLayoutXml("HelpMessage.txt", r => got = r, (t, m, s, d) => failed = m), () => got != null);

		Assert.Equal("{\"xml_name\":\"HelpMessage.txt\"}", server.Requests[0].json);
		Assert.Equal("[{}]", got.XmlData);
	}

	[Fact]
	public void RpcoderErrorReachesTheErrorHandlerNotSuccess()
	{
		server.Answer = (path, json) => server.Rc4("{\"rpcoderError\":{\"errorType\":\"session\",\"message\":\"expired\",\"targetScene\":\"Title\"}}");
		bool success = false;
		string error = null;
		Run(con.SetUserName("Aoi", r => success = true, (t, m, s, d) => error = t + "/" + m + "/" + s, null, null), () => error != null || success);

		Assert.False(success);
		Assert.Equal("session/expired/Title", error);
	}

	// The tutorial's unit choice sends its two requests together (TutorialSelectUnit._Load), so their replies are parsed on
	// two worker threads: LitJson's mapper, not safe for two parses at once, takes them one at a time, in either order.
	[Fact]
	public void TwoRepliesAtOnceAreParsedOneAtATime()
	{
		MethodInfo parse = typeof(Connecter).GetMethod("ParseResponse", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(typeof(int));
		int parsing = 0, most = 0, parsed = 0;
		Func<JsonData, int> parser = json => {
			most = Math.Max(most, Interlocked.Increment(ref parsing));
			Thread.Sleep(200);
			Interlocked.Increment(ref parsed);
			return Interlocked.Decrement(ref parsing);
		};
		var replies = new[] { "GetTutorialGachaLineup", "TutorialGachaGetUnitList" }.Select(method => new Thread(() => parse.Invoke(con, new object[] { method, "{\"rescode\":0}", parser, (Action<int>)(x => { }), null }))).ToList();
		replies.ForEach(thread => thread.Start());
		replies.ForEach(thread => thread.Join());

		Assert.Equal(2, parsed);
		Assert.Equal(1, most);
	}
}
