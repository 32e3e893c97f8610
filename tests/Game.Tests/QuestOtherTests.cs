// Quest and other-menu pages as a returning player opens them from the home (ChatGuildTests.OnHome): what the player
// types or taps is sent to the game server stand-in, and its answer shows on the screen and in the server's state.
using System;
using System.Linq;
using UnityEngine;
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
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Input") != null && ChatGuildTests.Idle(), 60));
			Program.Command("touch m_Input");
			Assert.True(Host.FindActive("m_Input").GetComponent<UIInput>().isSelected);
			Program.Command("type m_Input welcome");
			Program.Command("touch m_SendButton");
			// The server's answer: the accepted popup naming the code's campaign, the code's two presents in the box.
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelTitle", "完了"), 100));
			Assert.EndsWith("\n[ff0000]はじめようキャンペーン[-]", Host.FindActive("m_LabelText").GetComponent<UILabel>().text);
			Assert.Equal(new[] { "シリアルコード特典（ジュエル）", "シリアルコード特典（ガチャチケット）" },
				user.Presents.Skip(before).Select(p => (string)p["message_text"]).ToArray());
			Assert.Equal("", Host.FindActive("m_Input").GetComponentInChildren<UIInput>().value);
		});
	}

	// The rules' page: a document's button opens it in the web view (its title), whose close closes it.
	[Fact]
	public void TheRulesPageShowsADocumentInTheWebView()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			Program.Command("touch MenuButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Rule") != null && ChatGuildTests.Idle(), 150));
			Program.Command("touch Rule");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_PolicyButton") != null && ChatGuildTests.Idle(), 150));
			Program.Command("touch m_PolicyButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyTitleLabel", "プライバシーポリシー"), 60));
			Program.Command("touch Button_Close");
			Assert.True(MyPageTests.Run(() => Host.FindActive("WebViewPopup(Clone)") == null, 60));
		});
	}

	// The dispatch's area confirmation by touches (an area of the first slot chosen from its list): its success-up window
	// opens, its minus refused at none used, its plus uses one (10% more), its minus takes it back, its yes closes it.
	[Fact]
	public void TheDispatchsSuccessUpWindowCountsItsItemsByTouch()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			void Touch(string name)
			{
				Assert.True(MyPageTests.Run(() => Program.Find(name) != null && ChatGuildTests.Idle(), 150), name + Program.Screen());
				Program.Command("touch " + name);
			}
			Touch("DispatchButton");
			Touch("m_ClickNode#1");
			Touch("QuestStageNode1");
			Touch("Button_Choice");
			Touch("Button_SuccessUp");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("ResultLabel", "0％ ⇒ 0％"), 60), Program.Screen());
			Touch("MinusButton");
			Touch("PlusButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("ResultLabel", "0％ ⇒ 10％") && MyPageTests.Shows("UseLabel", "1個消費する"), 30));
			Touch("MinusButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("ResultLabel", "0％ ⇒ 0％") && MyPageTests.Shows("TakeLabel", "現在の所持数：99個"), 30));
			Touch("Button_Yes");
			Assert.True(MyPageTests.Run(() => Host.FindActive("DispatchSuccessUpWindow(Clone)") == null, 60));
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
}
