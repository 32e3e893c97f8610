/*
 * Shows a unit's HP bar: SetInitHpData picks the visible frame and gauge from the HP kind and an
 * element index, and SetHp scales the active gauge's width by current over maximum HP. FirstInit
 * must come first, because it sets the scale to (1,1,1); only x changes afterwards, so without it
 * the gauge would keep y and z at zero. SetPosition only stores a position, which FixedUpdate
 * applies each physics step and SetActive or SetHp apply at once while the object is inactive.
 */
using UnityEngine;

/** ユニットHPゲージスクリプト */
public class UnitHpBar_Script : MonoBehaviour
{
	// 敵種類
	public enum eHP_TYPE
	{
		ePLAYER_HP = 0 ,
		eENEMY_HP = 1 ,
		eBOSS_HP = 2 ,
	}	
	
	public GameObject mPlayerFrameObj;	// プレイヤーフレームゲームオブジェ
	// 敵
	public GameObject mEnemyFrameRObj;		// 赤属性敵フレームゲームオブジェ
	public GameObject mEnemyFrameBObj;		// 青属性敵フレームゲームオブジェ
	public GameObject mEnemyFrameGObj;		// 緑属性敵フレームゲームオブジェ
	public GameObject mEnemyFrameYObj;		// 黄属性敵フレームゲームオブジェ
	public GameObject mEnemyFramePObj;		// 紫属性敵フレームゲームオブジェ
	// ボス
	public GameObject mBossFrameRObj;		// 赤属性敵フレームゲームオブジェ
	public GameObject mBossFrameBObj;		// 青属性敵フレームゲームオブジェ
	public GameObject mBossFrameGObj;		// 緑属性敵フレームゲームオブジェ
	public GameObject mBossFrameYObj;		// 黄属性敵フレームゲームオブジェ
	public GameObject mBossFramePObj;		// 紫属性敵フレームゲームオブジェ
	public GameObject mPlayerGaugeObj;	// プレイヤーゲージゲームオブジェ
	public GameObject mEnemyGaugeObj;		// 敵ゲージゲームオブジェ	
	public GameObject mBossGaugeObj;		// 大型敵ゲージゲームオブジェ	
	
	/// <summary>
	/// Holds ePLAYER_HP, value 0, until SetInitHpData sets it.
	/// </summary>
	private eHP_TYPE eHpType;		// HP種類
	private Vector3 mPosition;
	private Vector3 mScale;
	private int mHpMax;
	private int mHpNow;
	//---------------------------------------------
	/** アクティブ設定 */
	public void SetActive(bool set)
	{
		// FixedUpdate does not run on an inactive object, so the stored position is applied before
		// showing it to avoid one frame at the old place.
		if (set == true && this.gameObject.activeSelf == false) {
			transform.localPosition = mPosition;
		}

		this.gameObject.SetActive(set);		
	}
	
	//---------------------------------------------
	/** 座標設定 */
	public void SetPosition( float pos_x , float pos_y )
	{
		mPosition.x = pos_x;
		mPosition.y = pos_y;		
		mPosition.z = 25f;	// 表示順（手前）
	}
	
	//---------------------------------------------
	/** バー初期化 */
	public void SetInitHpData( int hp_max , eHP_TYPE type , int nElement , int current_hp = -1)
	{
		eHpType = type;
		mHpMax = hp_max;
		// HP starts full; a current_hp of -1 keeps it full. Either way the gauge is redrawn
		// through SetHp.
		mHpNow = mHpMax;
		// 各HPバーのオブジェを全て消す
		mPlayerFrameObj.SetActive(false);
		mEnemyFrameRObj.SetActive(false);
		mEnemyFrameBObj.SetActive(false);
		mEnemyFrameGObj.SetActive(false);
		mEnemyFrameYObj.SetActive(false);
		mEnemyFramePObj.SetActive(false);
		mBossFrameRObj.SetActive(false);
		mBossFrameBObj.SetActive(false);
		mBossFrameGObj.SetActive(false);
		mBossFrameYObj.SetActive(false);
		mBossFramePObj.SetActive(false);
		mPlayerGaugeObj.SetActive(false);
		mEnemyGaugeObj.SetActive(false);
		mBossGaugeObj.SetActive(false);
				
		// HPに応じて種類設定
		if( eHpType == eHP_TYPE.ePLAYER_HP ){ 
			mPlayerFrameObj.SetActive(true);
			mPlayerGaugeObj.SetActive(true);	
			
		} else if( eHpType == eHP_TYPE.eENEMY_HP ){ 
			mEnemyGaugeObj.SetActive(true);	
			// An element outside 0 to 5 shows the gauge with no frame.
			switch( nElement ){
			case 0: mEnemyFrameRObj.SetActive(true);
					break;
			case 1: mEnemyFrameBObj.SetActive(true);
					break;
			case 2: mEnemyFrameGObj.SetActive(true);
					break;
			case 3: mEnemyFrameYObj.SetActive(true);
					break;
			case 4: mEnemyFramePObj.SetActive(true);
					break;			
			// Element 5 has no field; its frame is looked up by child name and, if absent, the
			// gauge shows without one.
			case 5: Transform enemy_a_obj = transform.Find("EnemyFrameA");
					if( enemy_a_obj != null )	enemy_a_obj.gameObject.SetActive(true);									
					break;			
			}
		} else if( eHpType == eHP_TYPE.eBOSS_HP ){ 
			mBossGaugeObj.SetActive(true);	
			switch( nElement ){
			case 0: mBossFrameRObj.SetActive(true);
					break;
			case 1: mBossFrameBObj.SetActive(true);
					break;
			case 2: mBossFrameGObj.SetActive(true);
					break;
			case 3: mBossFrameYObj.SetActive(true);
					break;
			case 4: mBossFramePObj.SetActive(true);
					break;			
			case 5: Transform boss_a_obj = transform.Find("BossFrameA");
					if( boss_a_obj != null )	boss_a_obj.gameObject.SetActive(true);									
					break;							
			}						
		}	
		
		// Only -1 means full, so 0 or a value above the maximum is passed on as given.
		SetHp( current_hp != -1 ? current_hp : mHpMax );
	}


	//---------------------------------------------
	/** HP設定 */
	public void SetHp( int set_hp )
	{
		mHpNow = set_hp;
		if (this.gameObject.activeSelf == false) {
			transform.localPosition = mPosition;
		}

		// Example: 30 of 120 HP gives x = 0.25; 0 or less gives 0, above the maximum gives 1; a
		// maximum of 0 with positive HP takes the clamp branch, so there is no division by zero.
		if(mHpNow > 0){
			// 0より大きければ計算開始.
			if( mHpNow <= mHpMax ){
				// 通常計算
				float one_scale = mHpNow / (float)mHpMax;
				mScale.x = one_scale;		
			}else{
				// 回復で最大値を越えた時
				mScale.x = 1.0f;			
			}
		}else{
			// 0以下なら０表示.
			mScale.x = 0.0f;		
		}
																			
		
		// HP種類に合わせてゲージ調整
		if( eHpType == eHP_TYPE.ePLAYER_HP ){ 
			mPlayerGaugeObj.transform.localScale = mScale;
		} else if( eHpType == eHP_TYPE.eENEMY_HP ){ 
			mEnemyGaugeObj.transform.localScale = mScale;
		} else if( eHpType == eHP_TYPE.eBOSS_HP ){ 
			mBossGaugeObj.transform.localScale = mScale;
		}			
	}

	
	//---------------------------------------------
	/** 初期化 */
	public void FirstInit()
	{
		mPosition = new Vector3();
		mScale = new Vector3(1,1,1);
		
		this.gameObject.SetActive(false);
	}	
	
	// Use this for initialization
	void Start () {	
	}
	
	/// <summary>
	/// Runs every physics step and overwrites any other change to the local position.
	/// </summary>
	void FixedUpdate () {
		// 座標更新
		transform.localPosition = mPosition;
	}
	
	//---------------------------------------------
	/** 最大HPを取得 */
	public int GetMaxHp()
	{
		return mHpMax;
	}
	
	//---------------------------------------------
	/** 現在のHPを取得 */
	public int GetNowHp()
	{
		// Returns the raw value, which may be negative or above the maximum; only the gauge is
		// clamped.
		return mHpNow;
	}
}
