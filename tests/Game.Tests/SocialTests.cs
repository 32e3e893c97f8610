// The social jobs and the Other menu's rest as a player does them on a returning player's home (ChatGuildTests.OnHome):
// chat stamps and sparring, friends and profiles, help, and dispatch. What the screen shows and what the game server
// stand-in holds are checked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	static bool Shown(string text)
	{
		return Host.ActiveObjects().Exists(go => go.GetComponent<UILabel>()?.text == text);
	}

	// Dispatch keeps its own slots (one free, one running, one to buy): an area chosen from its list (the choice refused
	// before), its confirmation page and dispatch window; the running slot's detail, stopped and back on the top as done;
	// the locked slot bought for jewels, free to use.
	[Fact]
	public void DispatchChoosesAnAreaStopsASlotAndBuysOne()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			Program.Command("tap DispatchButton");
			Assert.True(MyPageTests.Run(() => Shown("ジュエルx50で解放！！") && ChatGuildTests.Idle(), 150));
			Program.Command("tap m_ClickNode#1");
			Assert.True(MyPageTests.Run(() => Host.FindActive("QuestStageNode1") != null, 30));
			Assert.False(UICamera.Tap(Host.FindActive("Button_Choice")));
			Program.Command("tap QuestStageNode1");
			Assert.True(Shown("森の奥を探索します。"));
			Program.Command("tap Button_Choice");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("SCost", "1000ユニ") && ChatGuildTests.Idle(), 100));
			Program.Command("tap Button_Short");
			Assert.True(MyPageTests.Run(() => Host.FindActive("DispatchConfirmationWindow(Clone)") != null, 30));
			Program.Command("tap Button_Yes");
			Assert.True(MyPageTests.Run(() => Host.FindActive("DispatchConfirmationWindow(Clone)") == null, 30));

			Program.Command("tap DispatchButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_ClickDetail") != null && ChatGuildTests.Idle(), 150));
			Program.Command("tap m_ClickDetail");
			Assert.True(MyPageTests.Run(() => Host.FindActive("DispatchDetail(Clone)") != null && ChatGuildTests.Idle(), 100));
			Program.Command("tap m_ClickStop");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]探索を中止しました！"), 30));
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Shown("探索が完了しました。") && ChatGuildTests.Idle(), 100));
			Program.Command("tap m_ClickNode#3");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]探索枠を増やしました。"), 30));
			Assert.Equal(2, Host.ActiveObjects().Count(go => go.GetComponent<UILabel>()?.text == "探索を始めます。"));
		});
	}
}
