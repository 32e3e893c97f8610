// Quest and other-menu pages as a returning player opens them from the home (ChatGuildTests.OnHome): what the player
// types or taps is sent to the game server stand-in, and its answer shows on the screen and in the server's state.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class QuestOtherTests
{
	[Fact]
	public void ASerialCodeTypedInSendsItsCampaignsPresentsToThePresentBox()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			// The menu's serial code page (OtherMenuTop's button); the code typed in lower case, as a player may.
			int before = user.Presents.Count;
			MyPageTransControl.Instance.Trans("SerialCodeMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Input") != null, 60));
			Program.Command("type m_Input welcome");
			Program.Command("tap m_SendButton");
			// The server's answer: the accepted popup naming the code's campaign, the code's two presents in the box.
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelTitle", "完了"), 100));
			Assert.EndsWith("\n[ff0000]はじめようキャンペーン[-]", Host.FindActive("m_LabelText").GetComponent<UILabel>().text);
			Assert.Equal(new[] { "シリアルコード特典（ジュエル）", "シリアルコード特典（ガチャチケット）" },
				user.Presents.Skip(before).Select(p => (string)p["message_text"]).ToArray());
			Assert.Equal("", Host.FindActive("m_Input").GetComponentInChildren<UIInput>().value);
		});
	}

	// Taps the button of the list node that shows the text (the node's own button, beside the label).
	internal static bool TapBeside(string text, string button)
	{
		GameObject label = Host.ActiveObjects().Find(go => go.GetComponent<UILabel>()?.text == text);
		Transform node = label?.transform.parent;
		while (node != null && node.Find(button) == null) node = node.parent;
		return node != null && UICamera.Tap(node.Find(button).gameObject);
	}

	// A battle card filled: its unit's job shows.
	static bool JobShown(string card)
	{
		return !string.IsNullOrEmpty(Host.FindActive(card)?.transform.Find("mJobSprite").GetComponent<UISprite>().spriteName);
	}

	// The quest's way as a player goes it: the world map's first area node, the area "はじまりの村", its mission "村の外れ",
	// the first supporter listed, the confirmation with the party; its start is the server's (StartQuest: the stamina
	// spent, the player's battle begun with that supporter), the quest's story is told (GetNovel), then the battle loads
	// (ProcessQuest2) and its scene opens. The battle waits for a touch there: the test ends at its scene.
	[Fact]
	public void AMissionStartedWithASupporterBeginsTheServersBattleAndOpensTheBattleScene()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			double stamina = Convert.ToDouble(user.Base["hp"]);
			Program.Command("tap QuestButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_WorldImagePivot")?.transform.childCount > 0 && ChatGuildTests.Idle(), 150));
			Assert.True(UICamera.Tap(Host.FindActive("m_WorldImagePivot").transform.GetChild(0).Find("m_Click").gameObject));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_AreaName", "はじまりの村") && ChatGuildTests.Idle(), 150));
			Assert.True(TapBeside("はじまりの村", "m_Button"));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Quest1Name", "村の外れ") && ChatGuildTests.Idle(), 150));
			Assert.True(TapBeside("村の外れ", "Quest1"));
			Assert.True(MyPageTests.Run(() => Host.FindActive("QuestSupporterNode(Clone)") != null && ChatGuildTests.Idle(), 150));
			GameObject supporter = Host.FindActive("QuestSupporterNode(Clone)");
			string supporterName = supporter.transform.Find("m_NameLabel").GetComponent<UILabel>().text;
			Assert.True(UICamera.Tap(supporter.transform.Find("m_Click").gameObject));
			Assert.True(MyPageTests.Run(() => Host.FindActive("QuestStartButton") != null && ChatGuildTests.Idle(), 150));
			Program.Command("tap QuestStartButton");

			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("mStoryTextTop", "村の外れに魔物が現れた。"), 300));
			Assert.NotNull(user.Quest);
			Assert.Equal(101, Convert.ToInt32(user.Quest["quest_id"]));
			GameServer.User support = GameServer.Program.State.FindUser(Convert.ToInt64(user.Quest["support_id"]));
			Assert.Equal(supporterName, support?.Name);
			Assert.True(Convert.ToDouble(user.Base["hp"]) < stamina);
			// The story read to its end (a tap a line), the battle loads and opens with the player's unit and the supporter in
			// the fifth place; its start call (ProcessQuest2) answered, no error over it.
			for (int i = 0; i < 20 && SceneManager.GetActiveScene().name == "Story"; i++) {
				Program.Command("tap StoryNextButton");
				MyPageTests.Run(() => false, 5);
			}
			Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name == "Battle" && JobShown("Card4") && Host.FindActive("LoadingIcon") == null, 300));
			Assert.Equal("tx_job_soldier", Host.FindActive("Card0").transform.Find("mJobSprite").GetComponent<UISprite>().spriteName);
			MyPageTests.Run(() => false, 30);
			Assert.Null(Host.FindActive("PopupMessage(Clone)"));
		});
	}
}
