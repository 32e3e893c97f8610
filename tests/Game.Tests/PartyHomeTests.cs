// The party jobs on a returning player's MyPage (ChatGuildTests.OnHome): a page is opened as the player does,
// then used by taps; what the screen shows and what the game server stand-in holds are checked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartyHomeTests
{
	static bool Idle()
	{
		return Host.FindActive("LoadingIcon") == null;
	}

	// The unit place of a party row in the party list (DeckNode0 the first party), or its unit in a card list.
	internal static GameObject Child(string parent, int index)
	{
		Transform pivot = Host.FindActive(parent)?.transform.Find("m_CardPivot");
		return pivot != null && pivot.childCount > index ? pivot.GetChild(index).gameObject : null;
	}

	static string Label(GameObject go, string name)
	{
		return go.GetComponentsInChildren<UILabel>().FirstOrDefault(l => l.gameObject.name == name)?.text;
	}

	[Fact]
	public void AUnitChosenForAPartyPlaceIsSavedAndShownInThePartyList()
	{
		GameServer.User member = null;
		long archer = 0;
		ChatGuildTests.OnHome((state, player) => {
			member = player;
			archer = Convert.ToInt64(state.AddCard(player, 1101)["user_card_id"]);
		}, () => {
			MyPageTransControl.Instance.Trans("PartyFormationMenu");
			Assert.True(MyPageTests.Run(() => Child("DeckNode0", 1) != null && Idle(), 200));
			// The first party's second place is empty; tapping it opens the member picker, the archer first in it.
			Assert.True(string.IsNullOrEmpty(Label(Child("DeckNode0", 1), "m_Status1Line2ValueLabel")));
			Assert.True(UICamera.Tap(Child("DeckNode0", 1)));
			Assert.True(MyPageTests.Run(() => Child("CardList", 0) != null && Host.FindActive("DeckNode0") == null && Idle(), 200));
			Assert.True(UICamera.Tap(Child("CardList", 0)));
			Assert.True(MyPageTests.Run(() => Child("DeckNode0", 1) != null && Label(Child("DeckNode0", 1), "m_Status1Line2ValueLabel") == "600", 200));
			Assert.Contains(member.Decks, d => Convert.ToInt32(d["deck_id"]) == 0 && Convert.ToInt32(d["pos"]) == 1 && Convert.ToInt64(d["user_card_id"]) == archer);
		});
	}

	[Fact]
	public void APowerUpPaysForTheLevelsChosenAndRaisesTheUnit()
	{
		GameServer.User owner = null;
		GameServer.State server = null;
		long archer = 0;
		ChatGuildTests.OnHome((state, player) => {
			owner = player;
			server = state;
			archer = Convert.ToInt64(state.AddCard(player, 1101)["user_card_id"]);
		}, () => {
			int money = owner.Get("money");
			MyPageTransControl.Instance.Trans("PartyPowerUpMenu");
			Assert.True(MyPageTests.Run(() => Child("CardList", 0) != null && Idle(), 300));
			// The archer (first in the list) at level 1; the page offers level 2, one tap more asks for level 3.
			Assert.True(UICamera.Tap(Child("CardList", 0)));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Labels5", "弓兵リナ") && MyPageTests.Shows("m_Labels3", "2") && Idle(), 100));
			Program.Command("tap m_Actions0");
			Assert.True(MyPageTests.Shows("m_Labels3", "3"));
			Program.Command("tap m_Actions2");
			// Answered, the page shows the unit at level 3 and the money left, and offers level 4.
			int cost = server.List("exp_tbl").Cast<Dictionary<string, object>>().Where(r => Convert.ToInt32(r["lv"]) == 3).Select(r => Convert.ToInt32(r["total"])).Single();
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Labels4", "3") && MyPageTests.Shows("m_Labels3", "4"), 200));
			Assert.True(MyPageTests.Shows("m_Labels0", (money - cost).ToString()));
			Assert.Equal(money - cost, owner.Get("money"));
			Assert.Equal(3, Convert.ToInt32(owner.Card(archer)["level"]));
			Assert.Equal(cost, Convert.ToInt32(owner.Card(archer)["exp"]));
			// The unit's stats at its level there (the client's growth rule) are those the unit list shows from the server.
			string[] stats = { Host.FindActive("m_Labels10").GetComponent<UILabel>().text, Host.FindActive("m_Labels11").GetComponent<UILabel>().text, Host.FindActive("m_Labels12").GetComponent<UILabel>().text };
			Program.Command("touch m_ReturnButton");
			Assert.True(MyPageTests.Run(() => Child("CardList", 0) != null && Idle(), 200));
			Assert.Equal(stats, new[] { "m_Status1Line2ValueLabel", "m_Status1Line3ValueLabel", "m_Status1Line4ValueLabel" }.Select(name => Label(Child("CardList", 0), name)));
		});
	}
}
