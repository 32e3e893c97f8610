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

	// In the guild's chat: a challenge another member fought to its end (the server's SparringStartQuest and
	// SparringClearQuest) shows its result, whose button opens both parties' window (ViewResultSparring; its close touched);
	// a stamp chosen from the stamps' window and sent (its post shows it); the player's own challenge posted from its window
	// (the defending party shown) after the confirmation (SendSparringChat).
	[Fact]
	public void AFoughtChallengesResultIsShownAndAStampAndAChallengeArePosted()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			var rival = state.NewUser(new List<int> { 1101 }, "Rival");
			var fighter = state.NewUser(new List<int> { 1001 }, "Fighter");
			GuildTests.MakeGuild(rival, "Foxes", 0);
			foreach (var member in new[] { player, fighter }) GuildTests.Call(member, "AddRecruitUser", new Dictionary<string, object> { { "clan_id", rival.Base["clan_id"] } });
			var posted = GuildTests.Call(rival, "SendSparringChat", new Dictionary<string, object> { { "message", "勝負だ！" }, { "limit", 101 } });
			object chat = ((Dictionary<string, object>)((List<object>)posted["chat_list"])[0])["chat_id"];
			GuildTests.Call(fighter, "SparringStartQuest", new Dictionary<string, object> { { "target_user_id", rival.Id }, { "chat_id", chat },
				{ "card_ids", new List<object> { fighter.Cards[0]["user_card_id"], -1, -1, -1 } } });
			GuildTests.Call(fighter, "SparringClearQuest", new Dictionary<string, object> { { "result", 1 }, { "unit_damage", new List<object> { 300, 0, 0, 0 } },
				{ "enemy_damage", new List<object> { 100, 0, 0, 0 } } });
		}, () => {
			Program.Command("tap ChatButton");
			Assert.True(MyPageTests.Run(() => Shown("【攻撃】Fighter") && ChatGuildTests.Idle(), 300));
			Program.Command("tap m_TrainingButton0");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyUnitTextLabel0", "攻撃ユニット") && Host.FindActive("MyUnitNodeParent(Clone)") != null, 60));
			Program.Command("touch MyCloseButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("MyWindowObject") == null && Host.FindActive("MyUnitNodeParent(Clone)") == null, 30));

			Program.Command("touch StampButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("StampIcon") != null, 60));
			Program.Command("touch StampIcon");
			Program.Command("touch SendButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_StampTexture") != null, 300));
			Program.Command("touch m_buttonBattle");
			Assert.True(MyPageTests.Run(() => Host.FindActive("DuelCardSmall(Clone)") != null, 60));
			Program.Command("touch FriendBattleWindow(Clone)/m_inputChat");
			Assert.True(Program.Find("FriendBattleWindow(Clone)/m_inputChat").GetComponent<UIInput>().isSelected);
			Program.Command("touch CreateButton");
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Shown("[000000]手合わせお願いします！"), 300));
		});
	}

	// Friends from the Other menu: an ID (typed into its field after a touch of it, which shows it) that no one has finds no
	// one; another's ID found shows them in the request window,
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
			Program.Command("touch m_Input");
			Assert.True(Host.FindActive("m_Input").GetComponent<UIInput>().isSelected);
			Program.Command("type m_Input 99");
			Assert.True(MyPageTests.Shows("Label", "99"));
			Program.Command("touch m_SearchButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[000000]該当するユーザーが見つかりませんでした。"), 100));
			Program.Command("touch tx_c1_btn_clause");
			Program.Command("touch m_Input");
			Program.Command("type m_Input " + other.Base["disp_id"]);
			Program.Command("touch m_SearchButton");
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

	// The friend list of seven, opened after the (empty) request list: its scroll bar dragged down shows the last, of the
	// lowest rank; sorted by class from its sort
	// window, that friend (of the lowest class) is first, shown at the top; a friend's profile from the friend list (GetProfile: their name and ID): made a favourite; a block refused while
	// friends; a message sent (SendMessage, in their post); the friendship released (FriendDelete), after which they are
	// blocked.
	[Fact]
	public void AFriendsProfileFavoursMessagesReleasesAndBlocksThem()
	{
		GameServer.User user = null, friend = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			friend = state.NewUser(new List<int> { 1101 }, "Friend");
			var knight = state.NewUser(new List<int> { 1501 }, "Knight");
			knight.Base["rank"] = 9;
			var riders = Enumerable.Range(0, 5).Select(i => state.NewUser(new List<int> { 1501 }, "Rider" + i)).ToList();
			riders.ForEach(rider => rider.Base["rank"] = 5);
			foreach (var other in riders.Append(friend).Append(knight)) {
				player.Friends.Add(other.Id);
				other.Friends.Add(player.Id);
			}
		}, () => {
			// The scroll bar dragged from its middle to its bottom (up, the bottom, to its top) and the rows it shows.
			Action<float> scroll = to => {
				Vector2 bar = UICamera.ScreenPoint(Host.FindActive("MyPageSlider(Clone)"));
				Program.Command("drag " + bar.x + " " + bar.y + " " + bar.x + " " + (bar.y + to));
				MyPageTests.Run(() => false, 10);
			};
			Func<string, bool> shown = name => MyPageTests.Shows("NameValue", name);
			MyPageTransControl.Instance.Trans("FriendConsentMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_UserCount", "0/30") && ChatGuildTests.Idle(), 150));
			MyPageTransControl.Instance.Trans("FriendListMenu");
			Assert.True(MyPageTests.Run(() => shown("Knight") && ChatGuildTests.Idle(), 150));
			Assert.False(shown("Friend"));
			scroll(-150);
			Assert.True(shown("Friend") && !shown("Knight"));
			Program.Command("touch m_SortButton");
			Assert.True(MyPageTests.Run(() => Program.Find("クラス順") != null, 30));
			Program.Command("touch クラス順");
			Assert.True(MyPageTests.Run(() => shown("Knight") && Program.Find("クラス順") == null, 30));
			scroll(150);
			Assert.True(shown("Friend") && !shown("Knight"));
			Assert.True(UICamera.Tap(Host.ActiveObjects().Find(go => go.name == "NameValue" && go.GetComponent<UILabel>().text == "Friend").transform.parent.GetComponentInChildren<FaceIcon>().gameObject));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Label0", "Friend") && ChatGuildTests.Idle(), 150));
			Assert.True(MyPageTests.Shows("m_Label3", friend.Base["disp_id"].ToString()));
			foreach (var (button, done) in new[] { ("m_Click4", "[ff0000]Friend[000000]さん\nをお気に入り登録しました。"), ("m_Click5", "[000000]フレンドのためブロックできません。") }) {
				Program.Command("tap " + button);
				Program.Command("tap tx_c1_btn_yes");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", done), 100));
				Program.Command(button == "m_Click4" ? "tap tx_c1_btn_clause" : "tap tx_c1_btn_ok");
				Assert.True(MyPageTests.Run(() => Program.Find("PopupMessage(Clone)") == null, 30));
			}
			Assert.Contains(friend.Id, user.Favorites);
			Assert.True(MyPageTests.Shows("m_ButtonLabel1", "お気に入り解除"));

			Program.Command("tap m_Click0");
			Program.Command("type m_InputText Hello friend");
			Program.Command("tap tx_c1_btn_send");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[000000]メッセージを送信しました。"), 100));
			Program.Command("tap tx_c1_btn_clause");
			Assert.Contains(friend.Messages, m => (string)m["title"] == "Hello friend");

			Program.Command("tap m_Click2");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]Friend[000000]さん\nをフレンドから解除しました。"), 100));
			Program.Command("tap tx_c1_btn_clause");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_ButtonLabel0", "フレンド申請"), 30));
			Assert.DoesNotContain(friend.Id, user.Friends);
			Program.Command("tap m_Click5");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_ButtonLabel2", "ブロック解除"), 100));
			Assert.Contains(friend.Id, (HashSet<long>)user.Settings["blocked"]);
		});
	}

	// The Other menu: the profile's name change refuses an empty name (its decide greyed) and saves a new one
	// (SetUserName); the return touched, the help button shows only on the garden, where a touch opens its help
	// (Help/HelpPageList.txt: the page's layout), whose arrow turns to its second page, after which it may be closed.
	[Fact]
	public void ANameIsChangedAndTheGardensHelpIsReadToItsEnd()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			Program.Command("touch MenuButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Profile") != null && ChatGuildTests.Idle(), 150));
			Program.Command("touch Profile");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Clicks0") != null && ChatGuildTests.Idle(), 150));
			Program.Command("touch m_Clicks0");
			Program.Command("touch m_InputText");
			Program.Command("type m_InputText ");
			Assert.Null(Program.Find("tx_c_btn_decide_on"));
			Program.Command("type m_InputText Aoi");
			Program.Command("touch tx_c_btn_decide_on");
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Labels0", "Aoi"), 100));
			Assert.Equal("Aoi", user.Name);
			Program.Command("touch tx_c1_btn_ok");

			Program.Command("touch m_ReturnButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Garden") != null && ChatGuildTests.Idle(), 150));
			Assert.Null(Host.FindActive("HelpButton"));
			Program.Command("tap Garden");
			Assert.True(MyPageTests.Run(() => MyPageTransControl.Instance.GetNowCode == "GardenMenu" && ChatGuildTests.Idle(), 150));
			Program.Command("touch HelpButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyTitleLabel", "ガーデン") && Host.FindActive("Page2") != null, 150));
			Assert.False(UICamera.Tap(Host.FindActive("CloseButton")));
			Program.Command("tap RightArrowButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyTitleLabel", "マナ"), 30));
			Program.Command("tap CloseButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("HelpPagePopup(Clone)") == null, 30));
		}, () => PlayerPrefs.SetInt("MyPageTutorial", (2 << (int)MyPageTutorialData.TutorialType.HelpButton) - 1));
	}

	// The settings: a notification switched off (SetNotification, whose answer sets them all) leaves the others on, as a new
	// player's are.
	[Fact]
	public void ANotificationSwitchedOffLeavesTheOthersOn()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			Program.Command("touch MenuButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Setting") != null && ChatGuildTests.Idle(), 100));
			Program.Command("touch Setting");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_NotifyClick0") != null && ChatGuildTests.Idle(), 100));
			// Touched until off (once for a new player, whose notifications are on; twice where this device had them off).
			for (int i = 0; i < 2 && (i == 0 || Host.FindActive("m_NotifyButton1").GetComponent<UISprite>().spriteName != "tx_c_btn_off1"); i++) {
				Program.Command("touch m_NotifyClick0");
				MyPageTests.Run(() => false, 20);
				Assert.True(MyPageTests.Run(ChatGuildTests.Idle, 100));
			}
			Assert.Equal("tx_c_btn_off1", Host.FindActive("m_NotifyButton1").GetComponent<UISprite>().spriteName);
			Assert.Equal("tx_c_btn_on1", Host.FindActive("m_NotifyButton3").GetComponent<UISprite>().spriteName);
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

	// A search whose time ran out a day ago: its slot shows it done, its detail opened from the slot too, and the status
	// bar's return there leads back to the dispatch's slots.
	[Fact]
	public void AnEndedSearchsDetailReturnsToTheSlots()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			Program.Command("tap DispatchButton");
			Assert.True(MyPageTests.Run(() => Shown("探索が完了しました。") && ChatGuildTests.Idle(), 150));
			Program.Command("tap m_ClickNode#2");
			Assert.True(MyPageTests.Run(() => MyPageTransControl.Instance.GetNowCode == "DispatchDetail" && Shown("探索が完了しました") && ChatGuildTests.Idle(), 100));
			Program.Command("touch m_ReturnButton");
			Assert.True(MyPageTests.Run(() => MyPageTransControl.Instance.GetNowCode == "DispatchMenu" && ChatGuildTests.Idle(), 100));
		}, () => DispatchTop._DummyDate[1].startTime = new TimeSpan(DateTime.UtcNow.AddDays(-1).Ticks));
	}
}
