// The tutorial's dispatch (TutorialRoot, the Tutorial scene's root) by the phase saved in Global.
using UnityEngine;
using Xunit;

public class TutorialRulesTests : RulesTest
{
	public TutorialRulesTests() : base("Tutorial_Agreement", "FirstDownload", "Prologue", "Story", "BattleLoad", "Tutorial_SelectUnit", "Tutorial_NameEntry", "Tutorial_Login") { }

	// From INIT, the root loads the scene of the saved phase, or moves a phase's end on to the next phase; each scene saves
	// its end and comes back to Tutorial (here: the end saved, a new root made). The third story comes after the unit
	// choice and before the name entry.
	[Fact]
	public void EachPhaseLeadsToItsSceneInTheTutorialsOrder()
	{
		dataContainer.Connecting = Global.firstDataCheck = true;	// come from the title, through DataCheck
		Global.Save_TutorialPhase(Global.TUTORIAL_STATE.INIT);
		while (loaded.Count < 12 && !loaded.Contains("Tutorial_Login")) {
			int count = loaded.Count;
			new GameObject("TutorialRoot", typeof(TutorialRoot));
			Assert.True(Run(() => loaded.Count > count, 10), string.Join(" > ", loaded));
			Global.Save_TutorialPhase(Global.Get_TutorialPhase() + 1);
		}
		Assert.Equal(new[] { "Tutorial_Agreement", "FirstDownload", "Prologue", "Story", "BattleLoad", "Story", "Tutorial_SelectUnit", "Story",
			"Tutorial_NameEntry", "Tutorial_Login" }, loaded);
	}
}
