// The social jobs and the Other menu's rest as a player does them on a returning player's home (ChatGuildTests.OnHome):
// chat stamps and sparring, friends and profiles, help, and dispatch. What the screen shows and what the game server
// stand-in holds are checked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SocialTests
{
	static bool Shown(string text)
	{
		return Host.ActiveObjects().Exists(go => go.GetComponent<UILabel>()?.text == text);
	}

	// In the guild's chat: another member's sparring challenge answered (its confirmation's start begins the server's
	// sparring), fought on its own to its end (SparringClearQuest), back in the chat its result opening both parties' window
	// (ViewResultSparring); a stamp chosen from the stamps' window and sent (its post shows it); the player's own challenge
	// posted from its window (the defending party shown) after the confirmation.
	[Fact]
	public void AnothersChallengeIsFoughtToItsResultThenAStampAndAChallengeArePosted()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			var rival = state.NewUser(new List<int> { 1101 }, "Rival");
			GuildTests.MakeGuild(rival, "Foxes", 0);
			GuildTests.Call(player, "AddRecruitUser", new Dictionary<string, object> { { "clan_id", rival.Base["clan_id"] } });
			GuildTests.Call(rival, "SendSparringChat", new Dictionary<string, object> { { "message", "勝負だ！" }, { "limit", 101 } });
		}, () => {
			Program.Command("tap ChatButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_TrainingButton0") != null && ChatGuildTests.Idle(), 300));
			Program.Command("tap m_TrainingButton0");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Duel_btnStartNormal2") != null && ChatGuildTests.Idle(), 150));
			Program.Command("tap Duel_btnStartNormal2");
			Assert.True(BattleFlowTests.Play(() => SceneManager.GetActiveScene().name == "Battle", 60));
			Assert.True(BattleFlowTests.Play(() => SceneManager.GetActiveScene().name == "MyPage" && ChatGuildTests.Idle(), 180));
			Assert.Null(user.Quest);
			// The chat times its sends in real time.
			Host.RealTime = true;
			Assert.True(MyPageTests.Run(() => Shown("【攻撃】Player") && ChatGuildTests.Idle(), 300));
			Program.Command("tap m_TrainingButton0");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyUnitTextLabel0", "攻撃ユニット") && Host.FindActive("MyUnitNodeParent(Clone)") != null, 60));
			Program.Command("tap MyCloseButton");

			Program.Command("tap StampButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("StampIcon") != null, 60));
			Program.Command("tap StampIcon");
			Program.Command("tap SendButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_StampTexture") != null, 300));
			Program.Command("tap m_buttonBattle");
			Assert.True(MyPageTests.Run(() => Host.FindActive("DuelCardSmall(Clone)") != null, 60));
			Program.Command("tap CreateButton");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Shown("[000000]手合わせお願いします！"), 300));
		});
	}

	// Friends from the Other menu: an ID that no one has finds no one; another's ID found shows them in the request window,
	// whose yes sends the request (FriendRequest: it waits for their answer); a third player's request, in the consent list,
	// accepted (AnswerFriendRequest: friends on both sides).
	[Fact]
	public void AFriendRequestByIdIsSentAndAnothersIsAccepted()
	{
		GameServer.User user = null, other = null, asker = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			other = state.NewUser(new List<int> { 1101 }, "Other");
			asker = state.NewUser(new List<int> { 1101 }, "Asker");
			GuildTests.Call(asker, "FriendRequest", new Dictionary<string, object> { { "to_user_ids", new List<object> { player.Id } } });
		}, () => {
			Program.Command("tap MenuButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Friend") != null && ChatGuildTests.Idle(), 150));
			Program.Command("tap Friend");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_IDSearchButton") != null && ChatGuildTests.Idle(), 150));
			Program.Command("tap m_IDSearchButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_SearchButton") != null && ChatGuildTests.Idle(), 150));
			Program.Command("type m_Input 99");
			Program.Command("tap m_SearchButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[000000]該当するユーザーが見つかりませんでした。"), 100));
			Program.Command("tap tx_c1_btn_clause");
			Program.Command("type m_Input " + other.Base["disp_id"]);
			Program.Command("tap m_SearchButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_NameText", "Other"), 100));
			Program.Command("tap YesButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]Other[000000]さん\nへフレンド申請を送りました。"), 100));
			Assert.Contains(user.Id, other.RequestsIn);

			MyPageTransControl.Instance.Trans("FriendConsentMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("NameValue", "Asker") && ChatGuildTests.Idle(), 150));
			Program.Command("tap OK");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => user.Friends.Contains(asker.Id), 100));
			Assert.Contains(user.Id, asker.Friends);
		});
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
