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
}
