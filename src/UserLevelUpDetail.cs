/*
 * Shows the user's rank, HP and friend values before and after a rank-up. SetParam fills the
 * labels, and each OnEnable slides the character and the window into place over OpenTime while
 * fading in from an alpha of 0.1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユーザーのレベルアップ詳細.
/// </summary>
public class UserLevelUpDetail : MonoBehaviour
{
	private const float OpenTime	= 0.3f;
	public UILabel mBaseRankLabel;
	public UILabel mBaseHpLabel;
	public UILabel mBaseFriendLabel;
	public UILabel mNewRankLabel;
	public UILabel mNewHpLabel;
	public UILabel mNewFriendLabel;
	public GameObject mChr;
	public GameObject mWindow;

	public void SetParam(int nBaseRank, int nBaseHp, int nBaseFriend, int nNewRank, int nNewHp, int nNewFriend)
	{
		mBaseRankLabel.text = nBaseRank.ToString();
		mBaseHpLabel.text = nBaseHp.ToString();
		mBaseFriendLabel.text = nBaseFriend.ToString();

		mNewRankLabel.text = nNewRank.ToString();
		mNewHpLabel.text = nNewHp.ToString();
		mNewFriendLabel.text = nNewFriend.ToString();
	}

	void OnEnable()
	{
		GameObject chr_obj = mChr;
		// Reset on every enable, so the entrance replays each time the panel is shown.
		chr_obj.transform.localPosition = new Vector3(820.0f, -75.5f, 0.0f);
		GameObject window_obj = mWindow;
		window_obj.transform.localPosition = new Vector3(-850.0f, -48.0f, 0.0f);

		TweenAlpha.Begin(gameObject, 0.0f, 0.1f);

		// Only local x moves: the character goes from 820 to 276 and the window from -850 to -178,
		// and their y values stay as reset above.
		Hashtable args = iTween.Hash("x", 276.0f, "islocal", true, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack);
		iTween.MoveTo(chr_obj, args);
		Hashtable args2 = iTween.Hash("x", -178.0f, "islocal", true, "time", OpenTime, "easetype", iTween.EaseType.easeInOutBack);
		iTween.MoveTo(window_obj, args2);

		TweenAlpha.Begin(gameObject, OpenTime, 1.0f);
	}
}
