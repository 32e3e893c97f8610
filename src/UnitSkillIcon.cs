/*
 * Draws a battle skill icon with a fill gauge. FirstInit resets the state and hides the object,
 * SetInitSkillData sets the sprite and the use count and empties the gauge, and SetSkillGaugeVal
 * rescales the gauge from the current count. The position given to SetPosition is reapplied every
 * FixedUpdate.
 */
using UnityEngine;

public class UnitSkillIcon : MonoBehaviour {
	
	public GameObject mSkillMaxObj;
	public GameObject mSkillGaugeObj;
	public SpriteRenderer mChrSpRenderer;
	public SpriteRenderer mSpRenderer;
	public Sprite[] mSpriteImage;

	private Vector3 mPosition;
	private Vector3 mGaugeScale;
	private float mSkillRate;
	private float mSkillGaugeWid;
	private int mSkillMaxVal;
	private int mSkillNowVal;
	private const float BASE_MAX_GAUGE_WID = 0.75f;

	/*!
	 * @brief	アクティブセット
	 * @param	in set - 表示か非表示か
	 */
	public void SetActive( bool set )
	{
		// The position is reapplied only when going from hidden to shown.
		if( set && !this.gameObject.activeSelf ){
			transform.localPosition = mPosition;
		}
		this.gameObject.SetActive( set );
	}

	/*!
	 * @brief	初期化
	 */
	public void FirstInit()
	{
		mPosition = new Vector3();
		mGaugeScale = new Vector3( 1.0f, 1.0f, 1.0f );
		mSkillRate = 0;
		mSkillGaugeWid = 0;
		mSkillMaxVal = 0;
		mSkillNowVal = 0;

		gameObject.SetActive( false );
	}

	/*
	 * 隊長カードIDからキャラアイコンセット
	 */
	public void SetCharIcon( int nNo )
	{
		// The table maps nNo to an icon number; for example, 0 gives "chr_icon_chr001" and 1 gives
		// "chr_icon_chr005". Valid nNo values are 0 to 4.
		int[] icon_list = { 1, 5, 3, 2, 4 };
		Sprite sp = (Resources.Load<Sprite>("OnRom/BattleData/Icon/Skill/Texture/chr_icon_chr00" + icon_list[nNo]));
		mChrSpRenderer.sprite = sp;
	}

	/*
	 * リソース名からキャラアイコンセット
	 */
	public void SetCharIcon( string sName )
	{
		Sprite sp = (Resources.Load<Sprite>(sName));
		mChrSpRenderer.sprite = sp;
	}

	/*!
	 * @brief	スキルレベルの初期設定
	 * @param	in skill_max	- スキルの使用回数
	 * @param	in nNo        - 通常Atkかスペシャルか
	 */
	public void SetInitSkillData( int skill_max, int nNo )
	{
		mSpRenderer.sprite = mSpriteImage[nNo];
		mSkillMaxVal = skill_max;
		// Zero x and y hide the gauge until the first value arrives.
		mGaugeScale.x = 0.0f;
		mGaugeScale.y = 0.0f;
		mSkillGaugeObj.transform.localScale = mGaugeScale;
		mSkillMaxObj.SetActive(false);
	}

	/*!
	 * @brief	スキルゲージの値セット
	 * @param	in nVal	- ゲージの値
	 */
	public void SetSkillGaugeVal( int nVal )
	{
		// An unchanged value skips all the work.
		if( mSkillNowVal != nVal ){
			mSkillNowVal = nVal;
			// Reaching the maximum shows the max marker and forces the rate to 1.
			if (mSkillNowVal == mSkillMaxVal) {	// ゲージMAXの場合
				mSkillRate = 1.0f;
				mSkillMaxObj.SetActive( true );
			}
			else {
				mSkillRate = mSkillNowVal / (float)mSkillMaxVal;
				mSkillMaxObj.SetActive( false );
			}

			// Width fills by a rate of 0.75 while height follows the rate. For example, 3 of 8
			// gives rate 0.375 and width 0.5, and 6 of 8 gives width 1 and height 0.75.
			if( mSkillRate >= BASE_MAX_GAUGE_WID ){
				mSkillGaugeWid = 1.0f;
			}
			else {
				mSkillGaugeWid = mSkillRate / BASE_MAX_GAUGE_WID;
			}

			mGaugeScale.x = mSkillGaugeWid;
			mGaugeScale.y = mSkillRate;
			mSkillGaugeObj.transform.localScale = mGaugeScale;
		}
		
	}
	
	/*
	 * 位置のセット
	 */
	public void SetPosition( float pos_x, float pos_y )
	{
		mPosition.x = pos_x;
		mPosition.y = pos_y;
		// z is always set to 20, whatever the caller passes.
		mPosition.z = 20.0f;
	}

	void FixedUpdate()
	{
		// Every physics step overwrites the local position, so moves made elsewhere do not last.
		transform.localPosition = mPosition;
	}
}
