// The title's connection (ServerConnect, as TitleRoot drives it: Initialize, then ConnectStart on the tap) against the
// test's loopback server: the client check, the key exchange and the login's branches, and the error popup's two ways.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

public class LoginRulesTests : RulesTest
{
	readonly ServerConnect connect;

	public LoginRulesTests() : base("Title")
	{
		connect = new GameObject("ServerConnect", typeof(ServerConnect)).GetComponent<ServerConnect>();
		string key = dataContainer.EncodedPublicKey;
		connect.Initialize();
		// The client's RSA key is made on a thread of its own: it is waited for, so that none outlives its test.
		for (int i = 0; i < 1000 && ReferenceEquals(dataContainer.EncodedPublicKey, key); i++) Thread.Sleep(10);
	}

	// Rescode 102 (a newer client is in the store): the check stays unpassed, so the title takes no tap, and the popup
	// offers the update.
	[Fact]
	public void AClientCheckAnsweredWith102KeepsTheTitleShutAndOffersTheUpdate()
	{
		server.Answer = (path, json) => "{\"rescode\":102,\"storeurl\":\"market://details\"}";
		Assert.True(Run(() => Button(PopupButton.typeUpdate) != null));
		Assert.Equal("/CheckClientVersion", server.Requests.Single().path);
		Assert.False(connect.isCheckClient());
	}

	// A returning player: the shared key that FirstAuth sends RSA-encrypted with the client's public key is the key of the
	// next request (Login: RC4 with it and the token, in FirstAuth's session); Login's rescode 103 (the account went to
	// another device) deletes the local save.
	[Fact]
	public void FirstAuthsSharedKeyEncodesTheLoginAndRescode103DeletesTheLocalSave()
	{
		server.Key = "shared-key-of-the-session";
		server.Answer = (path, json) => path switch {
			"/CheckClientVersion" => "{\"rescode\":0,\"storeurl\":\"\"}",
			"/FirstAuth" => "{\"session_id\":\"s-1\",\"shared\":\"" + Encrypt(json, server.Key) + "\",\"server_state\":0,\"summary\":\"\",\"king_url\":\"\"}",
			_ => server.Rc4("{\"rescode\":103,\"best_support_user_name\":\"\",\"support_count\":0,\"support_fp\":0,\"exp_tbl\":[],\"user_exp_tbl\":[]," +
				"\"novel_char\":[],\"chat_room_id\":0,\"chat_room_type\":0,\"chat_room_name\":\"\",\"user_setting\":[{}],\"visited_list\":[]}"),
		};
		PlayerPrefs.SetString("pkey", "42");
		Assert.True(Run(connect.isCheckClient));
		connect.ConnectStart("Title");

		Assert.True(Run(() => !PlayerPrefs.HasKey("pkey")));
		var login = server.Requests.Last();
		Assert.Equal(("/Login", "s-1"), (login.path, login.session));
		Assert.StartsWith("{\"account_id\":\"42\",", login.json);
	}

	// The server's side of the key exchange: the key, encrypted with the public key (a CAPI blob) of FirstAuth's encData.
	static string Encrypt(string firstAuth, string key)
	{
		using var rsa = new RSACryptoServiceProvider();
		rsa.ImportCspBlob(Convert.FromBase64String((string)JsonMapper.ToObject(firstAuth)["encData"]));
		return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(key), false));
	}

	// A request that fails (the client check, answered 500) opens the error popup: "yes" sends it again; "no", then "OK",
	// goes back to the title.
	[Fact]
	public void AFailedRequestIsSentAgainOnRetryOrLeadsBackToTheTitle()
	{
		Assert.True(Run(() => Button(PopupButton.typeYes) != null));
		Button(PopupButton.typeYes).onClick();
		Assert.True(Run(() => server.Requests.Count == 2 && Button(PopupButton.typeNo) != null));
		Button(PopupButton.typeNo).onClick();
		Assert.True(Run(() => Button(PopupButton.typeOk) != null));
		Button(PopupButton.typeOk).onClick();

		Assert.True(Run(() => loaded.Contains("Title")));
		Assert.All(server.Requests, r => Assert.Equal("/CheckClientVersion", r.path));
	}
}
