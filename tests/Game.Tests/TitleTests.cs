// The title's and the tutorial's jobs as the start example runs them against the game server stand-in in this process:
// the title's buttons, a login the server refuses, the account transfer, the unit and name chosen in the tutorial, the
// bundles fetched with their CRCs, and the maintenance screen. Each run starts afresh and ends (Host.End).
using System;
using System.IO;
using System.IO.Hashing;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests
{
	// A new start (a run directory of its own, holding the account key if one is given) until the title takes a tap.
	static void OnTitle(string accountId)
	{
		Host.End();
		Program.Start(Program.StartServer(), Path.Combine(Path.GetTempPath(), "title-" + Guid.NewGuid().ToString("N")));
		if (accountId != null) PlayerPrefs.SetString("pkey", accountId);
		Assert.True(MyPageTests.Run(() => Host.FindActive("TitleBG") != null && Host.FindActive("ServerConnect").GetComponent<ServerConnect>().isCheckClient(), 900));
	}

	static void Tap(string name)
	{
		Assert.True(UICamera.Tap(Program.Find(name)), name);
	}

	static bool Says(string text)
	{
		return MyPageTests.Shows("m_LabelText", text);
	}

	[Fact]
	public void TheTitlesButtonsOpenTheTermsThatTheirCloseButtonClosesAndTheSupportMenu()
	{
		try {
			OnTitle(null);
			Tap("AgreementButton");
			Assert.True(MyPageTests.Shows("MyTitleLabel", "利用規約"));
			Tap("Button_Close");
			Assert.True(MyPageTests.Run(() => Host.FindActive("WebViewPopup(Clone)") == null, 10));
			Tap("SupportMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupSupportMenu(Clone)") != null, 30));
		} finally {
			Host.End();
		}
	}

	// Login's rescode 1 (an account the server doesn't know): the popup, whose OK opens the title again.
	[Fact]
	public void AnAccountTheServerDoesNotKnowGetsItsPopupAndGoesBackToTheTitle()
	{
		try {
			OnTitle("1");
			GameObject title = Host.FindActive("TitleRoot");
			Tap("TitleBG");
			Assert.True(MyPageTests.Run(() => Says("[ff0000]アカウント情報に不備があります。\nお問い合わせを行なってください。"), 300));
			Tap("tx_c1_btn_ok");
			Assert.True(MyPageTests.Run(() => Host.FindActive("TitleRoot") is GameObject again && again != title && Host.FindActive("TitleBG") != null, 300));
		} finally {
			Host.End();
		}
	}

	// The transfer ID and a password set on the profile page (GetUserChangeId, SetUserChangePass), then typed on another
	// run directory's title: a wrong password is refused, the right one takes the account over (DoUserChange), and the
	// title's tap logs in as that player.
	[Fact]
	public void AnAccountsTransferIdAndPasswordTakeItOverFromAnotherTitle()
	{
		GameServer.User player = null;
		string id = null;
		ChatGuildTests.OnHome((state, p) => player = p, () => {
			MyPageTransControl.Instance.Trans("MyProfileMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Clicks4") != null && ChatGuildTests.Idle(), 100));
			Tap("m_Clicks4");
			id = player.Base["disp_id"].ToString();
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_ID", id) && Host.FindActive("m_Password") != null, 100));
			Program.Command("type m_Password secret");
			Tap("m_DecideButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Password", "secret"), 100));
			Assert.True(MyPageTests.Shows("m_ID", id));
			Assert.Matches("このIDとパスワードは\\d{4}/\\d\\d/\\d\\d \\d\\d:\\d\\dまで有効です。$", Host.FindActive("m_Info2").GetComponent<UILabel>().text);
		});
		try {
			OnTitle(null);
			foreach (string pass in new[] { "wrong", "secret" }) {
				Tap("IDConnectButton");
				Program.Command("type m_InputID " + id);
				Program.Command("type m_InputPass " + pass);
				Tap("tx_c_btn_decide_on");
				Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
				Tap("tx_c1_btn_yes");
				string told = pass == "wrong" ? "[000000]引き継ぎIDまたはパスワードに\n間違いがあります。" : "[000000]データ引き継ぎが完了しました。\nもどるボタンでタイトル画面に戻ってください。";
				Assert.True(MyPageTests.Run(() => Says(told), 300), told);
				Tap("tx_c1_btn_back");
				Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_back") == null, 30));
			}
			Tap("TitleBG");
			Assert.True(MyPageTests.Run(() => MainMenu.GetInstance() != null && MainMenu.GetInstance().isBackAction, 1500));
			Assert.Equal(player.AccountId, dataContainer.AccountID);
		} finally {
			Host.End();
		}
	}

	// A new player back after the second story: the lancers' unit chosen by touches as the lead instead of the recommended
	// one, the start confirmed (TutorialRegistUser), the third story, a name typed in its touched field (TutorialSetUserName);
	// the server's new player has that lead and that name.
	[Fact]
	public void TheTutorialsChosenUnitAndNameAreTheServersNewPlayers()
	{
		try {
			OnTitle(null);
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY2_END);
			Host.RealTime = false;
			var steps = new (string command, string next)[] {
				("tap TitleBG", "LancerArmyButton"), ("touch LancerArmyButton", "unitcard_1302"), ("touch unitcard_1302", "SelectButton"),
				("touch SelectButton", "selectcard_1302"), ("touch DecisionButton", "tx_c1_btn_ok"), ("touch tx_c1_btn_ok", "StoryNextButton"),
				("touch StoryNextButton", "NameInput"), ("touch NameInput", ""), ("type NameInput レン", "Enter"), ("touch Enter", "Button_Yes"), ("touch Button_Yes", "Tutorial_Login"),
			};
			foreach (var (command, next) in steps) {
				// The name's field, touched, takes the typing (a touch of it doesn't reach the random name's button).
				if (next == "") {
					Program.Command(command);
					Assert.True(Host.FindActive("NameInput").GetComponent<UIInput>().isSelected);
					Assert.Equal("", Host.FindActive("NameInput").GetComponent<UIInput>().value);
					continue;
				}
				Assert.True(MyPageTests.Run(() => (Time.frameCount % 15 != 0 || Program.Command(command)) && (SceneManager.GetActiveScene().name == next || Program.Find(next) != null), 10000), command + "\n" + Program.Screen());
			}
			GameServer.User user = GameServer.Program.State.FindUser(dataContainer.AccountID);
			Assert.Equal(1302, Convert.ToInt32(user.Card(Convert.ToInt64(user.Base["leader_user_card_id"]))["card_id"]));
			Assert.Equal("レン", user.Name);
		} finally {
			Host.End();
		}
	}

	// A new player's registration (TutorialRegistUser) that fails, the server out of reach: the error popup's yes sends it
	// again, and the tutorial goes on with the account registered.
	[Fact]
	public void AFailedRegistrationIsSentAgainOnRetry()
	{
		try {
			OnTitle(null);
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY2_END);
			Host.RealTime = false;
			Tap("TitleBG");
			Assert.True(MyPageTests.Run(() => Host.FindActive("MyUnitCardParent")?.transform.childCount > 0 && FadeManager.Instance.isEnd, 10000));
			Tap("DecisionButton");
			string server = dataContainer.Con.BaseUrl;
			dataContainer.Con.BaseUrl = "http://127.0.0.1:1";
			Tap("tx_c1_btn_ok");
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 3000));
			dataContainer.Con.BaseUrl = server;
			Tap("tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Program.Find("StoryNextButton") != null, 3000));
			Assert.NotEqual("", PlayerPrefs.GetString("pkey", ""));
		} finally {
			Host.End();
		}
	}

	// DataCheck (at the login) and the full download (the Other menu's download page, then back to MyPage) ask for each
	// bundle of their lists with the CRC-32 of the bundle the server hands out.
	[Fact]
	public void TheDownloadsFetchEachBundleWithItsCrc()
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(log));
		try {
			ChatGuildTests.OnHome((state, player) => { }, () => {
				MyPageTransControl.Instance.Trans("DownloadMenu");
				Assert.True(MyPageTests.Run(() => Host.FindActive("m_DownloadButton") != null && ChatGuildTests.Idle(), 100));
				Tap("m_DownloadButton");
				Tap("tx_c1_btn_yes");
				Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name == "FullDownload", 300));
				Assert.True(MyPageTests.Run(() => MainMenu.GetInstance() != null && MainMenu.GetInstance().isBackAction, 900));
			});
		} finally {
			Console.SetOut(console);
		}
		using var http = new HttpClient();
		foreach (string bundle in new[] { "Loading/Loading", "Loading/Loading_bg", "BCData/Data/BCData", "NativeSettings/NativeSettingsObject" }) {
			string path = dataContainer.ASSETBUNDLE_ANDROID + bundle + ".unity3d";
			uint crc = Crc32.HashToUInt32(http.GetByteArrayAsync(Program.StartServer() + path).Result);
			Assert.Contains("GET " + path + "?crc=" + crc + "\n", log.ToString().Replace("\r", ""));
		}
	}

	// The server in maintenance: the title goes to the Maintenance scene with the server's message; its pages' arrows turn
	// the pages, and the page dots follow; its support menu opens.
	[Fact]
	public void MaintenanceShowsItsMessagePagesThatTheArrowsTurnAndItsButtons()
	{
		string server = Program.StartServer();
		GameServer.Program.Maintenance = "ただいまメンテナンス中です。";
		try {
			Host.End();
			Program.Start(server, Path.Combine(Path.GetTempPath(), "title-" + Guid.NewGuid().ToString("N")));
			Assert.True(MyPageTests.Run(() => Host.FindActive("Page3") != null, 900));
			Assert.Equal("Maintenance", SceneManager.GetActiveScene().name);
			Assert.True(MyPageTests.Shows("MyMessageLabel", "ただいまメンテナンス中です。"));
			string[] dots() => new[] { "Page1", "Page2", "Page3" }.Select(page => Host.FindActive(page).GetComponent<UISprite>().spriteName).ToArray();
			Assert.Equal(new[] { "tx_c_page1", "tx_c_page2", "tx_c_page2" }, dots());
			Tap("RightArrowButton");
			Assert.True(MyPageTests.Run(() => dots()[1] == "tx_c_page1", 10));
			Tap("LeftArrowButton");
			Tap("LeftArrowButton");
			Assert.True(MyPageTests.Run(() => dots()[2] == "tx_c_page1", 10));
			Tap("SupportMenuButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupSupportMenu(Clone)") != null, 30));
		} finally {
			GameServer.Program.Maintenance = null;
			Host.End();
		}
	}
}
