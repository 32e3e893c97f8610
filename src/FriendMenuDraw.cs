/*
 * Shows a friend-request prompt for the current support user. On each enable it resets both result
 * flags, draws the fifth player unit's character, element frame and job icon, and fills the user's
 * name, rank, last-login text and level before the grow-and-fade opening. Update watches the two
 * buttons: yes sets the wait flag, no sets the close-end flag, and either one hides the object. A
 * caller polls IsWaitFlag and IsCloseEndFlag to learn which choice was made.
 */
using UnityEngine;
using System.Collections;

public class FriendMenuDraw : MonoBehaviour {
    public BattleManager_Script mBattleManager;

	public UI2DSprite mChrSprite;
	public UISprite mFrameSprite;
	public UISprite mJobSprite;
	
	public UILabel mFriendNameLabel;
	public UILabel mRankLabel;
	public UILabel mLoginLabel;
	
	public UILabel mFriendMsgLabel;
	public UILabel mFriendLvLabel;
	
	public BtnFriendSelect mBtnYes;
	public BtnFriendSelect mBtnNo;
	
	public GameObject mWindow;
	
	/// <summary>
	/// The frame table is indexed by element type and the job table by army type, both cast to int,
	/// so these must lie in 0 to 4 and 0 to 5.
	/// </summary>
	private string[] FRAME_NAME_TBL = {"tx_cardframe_r", "tx_cardframe_b", "tx_cardframe_g", "tx_cardframe_y", "tx_cardframe_p"};
	private string[] JOB_NAME_TBL = {"tx_job_soldier", "tx_job_spear", "tx_job_bow", "tx_job_knight", "tx_job_magic", "tx_job_shield"};
	
	bool mWaitFlag;
	bool mCloseEndFlag;

	const float OpenTime = 0.3f;
	
	void Awake()
	{
		mWaitFlag = false;
		mCloseEndFlag = false;
	}

	void OnEnable()
	{
		// The flags are cleared on every enable so that a reopened prompt does not report the
		// previous choice.
		mWaitFlag = false;
		mCloseEndFlag = false;

		// イメージ設定
		mChrSprite.sprite2D = mBattleManager.mBattleRoot.mPlayerSprite[4];
		mFrameSprite.spriteName = FRAME_NAME_TBL[(int)mBattleManager.mBattleRoot.mPlayerArmyParam[4].paramElementType];
		mJobSprite.spriteName = JOB_NAME_TBL[(int)mBattleManager.mBattleRoot.mPlayerArmyParam[4].paramArmyType];

		mChrSprite.MakePixelPerfect();
		mFrameSprite.MakePixelPerfect();
		mJobSprite.MakePixelPerfect();
		
		mFriendNameLabel.text = dataContainer.SupportUser.name;

		mRankLabel.text = dataContainer.SupportUser.rank.ToString();
		mLoginLabel.text = SummonUtil.GetLastTime(dataContainer.SupportUser.time_ago);

		mFriendMsgLabel.text = "フレンド申請しますか？";
		mFriendLvLabel.text = "Lv"+dataContainer.SupportUser.card_level;
		
		mBtnYes.gameObject.SetActive(true);
		mBtnNo.gameObject.SetActive(true);

		mWindow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		Hashtable hash;
		TweenAlpha.Begin(mWindow.gameObject, 0f, 0.1f);

		hash = iTween.Hash("scale", Vector3.one, "time", OpenTime, "easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo(mWindow.gameObject, hash);

		TweenAlpha.Begin(mWindow.gameObject, OpenTime, 1f);
	}

	void Update()
	{
		// Yes is checked first, so if both buttons report selected in the same frame, only the
		// wait flag is set.
		if( mBtnYes.IsSelect() ) {
			mWaitFlag = true;
			gameObject.SetActive(false);
		} else if( mBtnNo.IsSelect() ) {
			mCloseEndFlag = true;
			gameObject.SetActive(false);
		}
	}

	public bool IsWaitFlag()
	{
		return mWaitFlag;
	}
	
	public bool IsCloseEndFlag()
	{
		return mCloseEndFlag;
	}
}
