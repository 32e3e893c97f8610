// MyPage's duel and gacha jobs as a player does them: on a returning player's home (ChatGuildTests.OnHome) the page is
// opened and used; what the screen shows and what the server holds are checked.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DuelGachaTests
{
	// The duel top shows the opponent ranked below the player (the one player made after it); a change of opponents,
	// confirmed, is answered by the server and the screen shows its new opponents and one change less.
	[Fact]
	public void TheDuelTopShowsItsOpponentsAndChangesThem()
	{
		GameServer.User me = null, rival = null;
		ChatGuildTests.OnHome((state, player) => {
			me = player;
			rival = state.NewUser(new List<int> { 1101 }, "Rival");
		}, () => {
			Program.Command("tap DuelButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Duel2Name", "Rival") && ChatGuildTests.Idle(), 300));
			Assert.True(MyPageTests.Shows("ChangeNum", "3"));
			// The rival is renamed meanwhile: the change's answer brings the new name.
			rival.Base["name"] = "Rival II";
			Program.Command("tap ChangeButton");
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Duel2Name", "Rival II"), 150));
			Assert.True(MyPageTests.Shows("ChangeNum", "2"));
			Assert.Equal(1, Convert.ToInt32(me.Settings["duel_shift"]));
		});
	}

	// On the gacha top (the rare gacha's page first), one draw of the rare gacha, confirmed, is answered by the server: the
	// player's jewels go down by its price and the unit the draw shows is the player's; the draw's animation then opens
	// (it waits for a swipe, which the test does not give).
	[Fact]
	public void ADrawOnTheRareGachaIsPaidAndGivesTheUnit()
	{
		GameServer.User me = null;
		int jewels = 0, price = 0;
		ChatGuildTests.OnHome((state, player) => {
			me = player;
			jewels = player.Get("juel");
			price = Convert.ToInt32(state.Find("gachas", "gacha_id", 2)["value"]);
		}, () => {
			Program.Command("tap LotoButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Rare1Button") != null && ChatGuildTests.Idle(), 300));
			Program.Command("tap Rare1Button");
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Host.FindActive("LotoAnimMenu(Clone)") != null, 300));
			Assert.Equal(jewels - price, me.Get("juel"));
			Assert.Equal(2, me.Cards.Count);
			var drawn = Assert.Single(dataContainer.GachaResultList);
			Assert.NotNull(me.Card(drawn.user_card_id));
		});
	}

	// The duel top's keep reward (three hours' tickets) goes to the present box as the window says; received there, the
	// tickets are the player's duel tickets.
	[Fact]
	public void TheDuelKeepRewardIsReceivedFromThePresentBox()
	{
		GameServer.User me = null;
		ChatGuildTests.OnHome((state, player) => {
			me = player;
			state.NewUser(new List<int> { 1101 }, "Rival");
			player.Settings["duel_keep_time"] = DateTime.UtcNow.AddHours(-3);
		}, () => {
			int tickets = me.Get("d_ticket");
			Program.Command("tap DuelButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Duel2Name", "Rival") && ChatGuildTests.Idle(), 300));
			Program.Command("tap ReceiveButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_OKButton") != null, 300));
			Program.Command("tap m_OKButton");
			MyPageTransControl.Instance.Trans("PresentMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("ItemTitle", "デュエルチケット") && ChatGuildTests.Idle(), 200));
			Assert.True(QuestOtherTests.TapBeside("デュエルチケット", "m_GetButton"));
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]プレゼントを受け取りました。"), 150));
			Assert.Equal(tickets + 30, me.Get("d_ticket"));
		});
	}

	// While the duel event is on, its top's ticket button opens the event's shop: two of a row bought with the event's
	// points (sent to the present box); the row that the points left can't pay for refuses the tap.
	[Fact]
	public void TwoOfAnItemAreBoughtInTheDuelEventShopUntilThePointsRunShort()
	{
		GameServer.User me = null;
		Dictionary<string, object> e = null;
		object end = null;
		try {
			ChatGuildTests.OnHome((state, player) => {
				me = player;
				state.NewUser(new List<int> { 1101 }, "Rival");
				player.Settings["duel_event_ticket"] = 25;
				e = (Dictionary<string, object>)state.Section("duel")["event"];
				end = e["end_date"];
				e["end_date"] = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds();
			}, () => {
				Program.Command("tap DuelButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive("TicketButton") != null && ChatGuildTests.Idle(), 300));
				Program.Command("tap TicketButton");
				Assert.True(MyPageTests.Run(() => Program.Find("m_TradeButton") != null && ChatGuildTests.Idle(), 300));
				GachaTests.Buy("m_TradeButton");
				Assert.Equal(5, Convert.ToInt32(me.Settings["duel_event_ticket"]));
				Assert.Equal(2, GachaTests.Bought(me, "守りの種"));
				Assert.True(MyPageTests.Shows("m_DuelCoinLabel", "5"));
				Assert.False(UICamera.Tap(Program.Find("m_TradeButton#2")));
			});
		} finally {
			if (e != null) e["end_date"] = end;
		}
	}

	// A new player's limited gacha (the beginner's, for its first week): the home shows its time left, its button opens its
	// page with the draws left; a draw is paid, given and listed, and back on the page one draw less is left. The ten draw,
	// dearer than the jewels left, is refused on the page; the last draws made meanwhile elsewhere, the server refuses the
	// next and the page tells so.
	[Fact]
	public void TheLimitedGachaOpensFromTheHomeTimerAndCountsItsDraws()
	{
		GameServer.User me = null;
		ChatGuildTests.OnHome((state, player) => {
			me = player;
			player.Base["juel"] = 34;
		}, () => {
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("LotoTimerValue", "6日23時間"), 100));
			Program.Command("touch LotoTimerButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Rest1Value", "3") && MyPageTests.Shows("Rest10Value", "1") && ChatGuildTests.Idle(), 300));
			Assert.True(GachaTests.Draw("Summon1"));
			Assert.Equal(29, me.Get("juel"));
			Assert.NotNull(me.Card(Assert.Single(dataContainer.GachaResultList).user_card_id));
			Program.Command("touch returnButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Rest1Value", "2") && ChatGuildTests.Idle(), 300));
			Program.Command("touch Summon10");
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_no") != null, 30));
			Program.Command("touch tx_c1_btn_no");
			me.Settings["gacha_drawn_38"] = 3;
			Program.Command("touch Summon1");
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]最新の情報がリリースされています。\n召喚をキャンセルして、最新の情報を取得します。"), 100));
			Assert.Equal(29, me.Get("juel"));
			Assert.Equal(2, me.Cards.Count);
		});
	}

	// A player past the first week has no limited gacha: the home hides its button, the gacha has no tab of it.
	[Fact]
	public void TheHomeHidesTheLimitedGachaOnceItsWeekIsOver()
	{
		ChatGuildTests.OnHome((state, player) => player.Base["regist_date"] = DateTime.Now.AddDays(-8).ToString("yyyy-MM-dd HH:mm:ss"), () => {
			Assert.True(MyPageTests.Run(() => Host.FindActive("PartyButton") != null, 100));
			Assert.Null(Host.FindActive("LotoTimerButton"));
			Program.Command("tap LotoButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Rare-1") != null && ChatGuildTests.Idle(), 300));
			Assert.Null(Host.FindActive("Limit-1"));
		});
	}

	// The select gacha's units: its window opened and closed, opened again, a chosen unit's info shown and the unit taken
	// out (the window's enter refuses an empty place), another's shown and chosen; entered, the server holds the choice,
	// the window closes and the page shows it.
	[Fact]
	public void TheSelectGachaSendsTheUnitsChosenInItsWindow()
	{
		GameServer.User me = null;
		ChatGuildTests.OnHome((state, player) => me = player, () => {
			Program.Command("tap LotoButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Select5") != null && ChatGuildTests.Idle(), 300));
			Program.Command("touch Select5");
			Assert.True(MyPageTests.Run(() => Program.Find("UnitChangeButton") != null && ChatGuildTests.Idle(), 300));
			Program.Command("touch UnitChangeButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("CloseButton") != null, 30));
			Program.Command("touch CloseButton");
			Assert.Null(Host.FindActive("MySelectGachaSelectWindow"));
			Program.Command("touch UnitChangeButton");
			Program.Command("touch MyUnitFaceIconOnEvent0");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyUnitCardName", "剣士アレン") && MyPageTests.Shows("MyUnitEvoUnitSkillName", "剣聖斬"), 100));
			// A touch on the info window away from its buttons, over the reset beneath it, changes nothing.
			Program.Command("touch ResetButton");
			Assert.False(MyPageTests.Run(() => Program.Find("tx_c1_btn_ok") != null, 30));
			Assert.True(MyPageTests.Shows("MyUnitCardName", "剣士アレン") && Host.FindActive("MySelectGachaSelectWindow") != null);
			Program.Command("touch InfoChangeButton");
			Program.Command("touch BackButton");
			Assert.True(Host.FindActive("MySelectGachaUnitInfoWindow") == null && Host.FindActive("MyUnitFaceIcons0") != null);
			Program.Command("touch MyUnitFaceIconOnEvent0");
			Assert.True(MyPageTests.Run(() => Host.FindActive("RejectButton") != null, 100));
			Program.Command("touch RejectButton");
			Program.Command("touch EnterButton");
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_ok") != null, 30));
			Program.Command("touch tx_c1_btn_ok");
			Program.Command("touch unitcard_1501");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyUnitCardName", "竜騎士ガイ") && Host.FindActive("SelectButton") != null, 100));
			Program.Command("touch InfoChangeButton");
			Assert.True(Host.FindActive("SelectButton") != null && Host.FindActive("MyUnitFaceIcons0") == null);
			Program.Command("touch SelectButton");
			Program.Command("touch EnterButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("MySelectGachaSelectWindow") == null, 100));
			Assert.Equal(new List<object> { 1501, 1101, 1201, 1301 }, ((Dictionary<string, object>)me.Settings["gacha_5"])["chosen"]);
			Assert.Equal("tx_c_job_icon_kihei", Program.Find("MySelectFaceIcons0/FaceIconPrefab_v2(Clone)/MyArmyIcon").GetComponent<UISprite>().spriteName);
		});
	}
}
