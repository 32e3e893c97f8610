/*
 * Opens a duel reward popup from one of two prefabs. Both entry points pass the same messages,
 * present list and completion callback on to the inherited _Open, so the two differ only in the
 * prefab path they load.
 */
using UnityEngine;

public class DuelRewardWindow : RewardBaseWindow
{
	public static void Open( string message1, string message2, LitJson.CalreTo.PresentContainer[] datalist, System.Action complete=null )
	{
		DuelRewardWindow popup = PopupBase.load<DuelRewardWindow>("Prefabs/MyPage/Duel/DuelRewardWindow");
		popup._Open(message1, message2, datalist, complete);
	}

	/// <summary>
	/// Same flow as Open, but it loads the keep-reward prefab, so the shared _Open logic runs on a
	/// different layout.
	/// </summary>
	public static void OpenKeepReward(string message1, string message2, LitJson.CalreTo.PresentContainer[] datalist, System.Action complete = null)
    {
    	DuelRewardWindow popup = PopupBase.load<DuelRewardWindow>("Prefabs/MyPage/Duel/DuelKeepRewardWindow");
		popup._Open(message1, message2, datalist, complete);
    }
}
