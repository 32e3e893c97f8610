/*
 * Draws a translucent skill-area marker around a battle unit and marks the player, enemy and boss
 * units inside it through SetSkillRangeFlag. The marker is a scaled rectangle or a sphere/circle
 * object. SetSkillRange places and scales the marker, clears every unit's flags, runs one hit
 * check and turns on per-frame updates. While mUpdate stays set, Update fades the marker, lets a
 * held touch drag LINE or SPHERE markers, re-runs the hit check and writes the skill start
 * position to the using unit. Each hit check also sends effect and damage parameters to the skill
 * production manager and a facing vector to the user. SetEnemySkill and SetEnemyUpdatePos only
 * draw. IsSkillRangeHit answers for one unit against the current marker centre mCalcPos, which
 * every method shares.
 */
using UnityEngine;

/// <summary>
/// スキル範囲の表示と判定
/// </summary>
public class SkillRange : MonoBehaviour
{
	// アルファ
	private const float MAX_ALPHA = 0.5f;			// αの最大値
	/// <summary>
	/// Alpha steps are per normalised 33 ms frame and are multiplied by mCalcDeltaSpeed. Fading in
	/// from 0 to MAX_ALPHA takes 0.5 / 0.025 = 20 such frames. Fading out from 0.5 takes 0.5 / 0.1
	/// = 5 frames.
	/// </summary>
	private const float ADD_ALPHA = 0.025f;			// αの増加率
	private const float SUB_ALPHA = 0.1f;			// αの減少率
	
	// スケール
	private const float DEF_SCALE = 0.1f;			// Z軸の厚み
	/// <summary>
	/// Range sizes are divided by these to get the marker's local scale. A width of 400 gives scale
	/// 1, and a width of 800 gives scale 2.
	/// </summary>
	private const float BASE_RANGE_WID_SIZE = 400f;	// キャラ立ち位置からのタップ可能な座標　WIDTH
	private const float BASE_RANGE_HEI_SIZE = 400f;	// キャラ立ち位置からのタップ可能な座標　HEIGHT
	
	// 色
	private const float DEF_COLOR_R = 1f;
	/// <summary>
	/// White tint applied to the four sprites in SetSkillRange when the hit type is neither PLAYER
	/// nor ONLY. SetEnemySkill also uses DEF_COLOR_R as the red channel of its pure red.
	/// </summary>
	private const float DEF_COLOR_G = 1f;
	private const float DEF_COLOR_B = 1f;

	// 色
	private const float SUB_COLOR_R = 0.44f;
	/// <summary>
	/// Tint applied to the four sprites in SetSkillRange when the hit type is PLAYER or ONLY.
	/// </summary>
	private const float SUB_COLOR_G = 1f;
	private const float SUB_COLOR_B = 0.95f;

	/// <summary>
	/// Supplies unit lists, battle flags, the panel transform, the touch scale and the skill
	/// parameter table. Every method dereferences it, so it has to be assigned before use.
	/// </summary>
	public BattleManager_Script mBattleManager;
	/// <summary>
	/// Its local position is subtracted from converted touch coordinates so that taps land in the
	/// same space as mCalcPos and unit positions.
	/// </summary>
	public Transform tPanelMain;

	// 描画
	public GameObject mLineRange;				// ライン用のオブジェクト
	/// <summary>
	/// The ALL and LINE types draw with mLineRange, and SPHERE and CENTER draw with mSphereRange.
	/// Setup hides both and then activates only the one for the current type.
	/// </summary>
	public GameObject mSphereRange;				// 球体用のオブジェクト
	/// <summary>
	/// These four sprites are recoloured on every setup, with each sprite's own alpha kept.
	/// </summary>
	public SpriteRenderer mSpCircle0;			// 円オブジェクト
	public SpriteRenderer mSpCircle1;			// 円オブジェクト
	public SpriteRenderer mSpSqure0;			// 四角オブジェクト
	public SpriteRenderer mSpSqure1;			// 四角オブジェクト
	
	// パラメータ計算用
	private Color mColorSpCircle0;				// 円オブジェクト
	private Color mColorSpCircle1;				// 円オブジェクト
	private Color mColorSpSqure0;				// 四角オブジェクト
	private Color mColorSpSqure1;				// 四角オブジェクト
	/// <summary>
	/// Direction from the user to the marker. LINE snaps it to (±1, 0). During a SPHERE drag it is
	/// rebuilt each frame by rotating the touch direction.
	/// </summary>
	private Vector2 mPosVec;					// 入力の向き
	/// <summary>
	/// Normalised vector from mBasePos to the latest touch, used by the SPHERE drag.
	/// </summary>
	private Vector2	mBaseVec;					// 基準ベクトル
	/// <summary>
	/// Position of the using unit as passed in. Drag direction, the LINE re-centre and the facing
	/// choice are all measured from it.
	/// </summary>
	private Vector2 mBasePos;					// キャラの基準位置
	/// <summary>
	/// Marker centre in panel space. It is read by all hit checks, CalcStartSkillPos and
	/// IsSkillRangeHit. Z is always rebuilt as 965.
	/// </summary>
	private Vector3	mCalcPos;					// 計算用位置
	private Vector3	mCalcScale;					// 計算用スケール
	/// <summary>
	/// Only the alpha of this colour changes. The RGB stays as set in Start.
	/// </summary>
	public Color mColor;						// 計算用カラー
	
	/// <summary>
	/// Signed angle in radians between the touch direction and the marker direction, taken at
	/// touch-down. It is reused on every drag frame.
	/// </summary>
	private float mCalcRad;						// 半径計算用
	/// <summary>
	/// Full marker size in the units of mCalcPos. The half values act as rectangle half-extents,
	/// and the circle radius is half the width.
	/// </summary>
	private float mRangeWid;					// ライン表示 WIDTH
	private float mRangeHei;					// ライン表示 HEIGHT
	private float mRangeHalfWid;				// ライン表示 WIDTH の半分
	private float mRangeHalfHei;				// ライン表示 HEIGHT の半分
	/// <summary>
	/// Captured only in Start. Touch positions are measured from these to get an offset from the
	/// screen centre.
	/// </summary>
	private float mScreenHalfWidth;				// 画面　WIDTH 半分
	private float mScreenHalfHeight;			// 画面　HEIGHT 半分
	/// <summary>
	/// Holds two meanings. Between frames it stores the last realtimeSinceStartup stamp. Inside
	/// Update and SetForceUpdate it holds elapsed time in units of 0.033 s.
	/// </summary>
	private float mCalcDeltaSpeed;				// 処理速度補正
	
	/// <summary>
	/// Half of the fSubY passed in. It is added to each unit's position before testing and to the
	/// marker y.
	/// </summary>
	private float mSubYVal;						// Y方向の補正値
	/// <summary>
	/// Indexes the player list when mPlayerFlag is true, otherwise the enemy list. It also always
	/// indexes mPlayerSkillParam. It is -1 until a setup call assigns it.
	/// </summary>
	private int mUseUnitID;						// 発動キャラID
	/// <summary>
	/// True only while a touch that began inside the marker is still held. Only then does dragging
	/// move the marker.
	/// </summary>
	private bool mTapHit;						// タップ判定
	/// <summary>
	/// Gate for Update. SetSkillRange sets it. A finished fade-out or SetForceUpdate clears it.
	/// </summary>
	private bool mUpdate;						// 更新判定
	private bool mPlayerFlag;					// プレイヤー利用か？
	private eRANGE_TYPE	mRangeType;				// 表示タイプ
	private eHIT_TYPE mHitType;					// 当たり判定タイプ
	/// <summary>
	/// Makes Start a one-shot, so the explicit call from SetEnemySkill and Unity's own call do not
	/// both reset the fields.
	/// </summary>
	private bool mParamInit;					// パラメータの初期化判定

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Runs its body only on the first call, whether that comes from Unity or from
		// SetEnemySkill. Later calls leave the current state untouched.
		if( !mParamInit ){
			mPosVec					= new Vector2( 1f, 0f );
			mBaseVec				= new Vector2( 1f, 0f );
			mBasePos				= new Vector2();
			// Z of 965 is kept by every later rebuild of mCalcPos.
			mCalcPos				= new Vector3( 0f, 0f, 965f );
			mCalcScale				= new Vector3();
			mColor					= new Color( 1f, 1f, 1f, 0f );
			mCalcRad				= 0f;
			mRangeWid				= 0f;
			mRangeHei				= 0f;
			mRangeHalfWid			= 0f;
			mRangeHalfHei			= 0f;
			mCalcDeltaSpeed			= 0f;
			mSubYVal				= 0f;
			// Screen size is read once here, so later touch conversion uses the size at first
			// initialisation.
			mScreenHalfWidth		= Screen.width * 0.5f;
			mScreenHalfHeight		= Screen.height * 0.5f;
			mUseUnitID				= -1;
			mRangeType				= eRANGE_TYPE.eTYPE_ALL;
			mHitType				= eHIT_TYPE.eTYPE_ALL;
			mTapHit					= false;
			mUpdate					= false;
			mPlayerFlag				= true;
			mParamInit				= true;
		}
	}

	/// <summary>
	/// Per-frame driver. It does nothing until SetSkillRange sets mUpdate.
	/// </summary>
	private void Update()
	{
		// mUpdate is false before any SetSkillRange call and after the marker has faded out or
		// been forced off.
		if( mUpdate == false ){
			return;
		}
		
		// 処理時間計算用
		mCalcDeltaSpeed = Time.realtimeSinceStartup - mCalcDeltaSpeed;
		// Dividing by 0.033 expresses the step in 30 fps frames. For example, 0.066 s elapsed
		// gives 2.0, so the alpha moves twice as far this frame.
		mCalcDeltaSpeed = mCalcDeltaSpeed / 0.033f;

		// Colour runs first and may clear mUpdate when the fade-out ends. Drag and start-position
		// updates still run for that last frame.
		CalcColor();
		CalcRangeMove();
		CalcStartSkillPos();
		
		// 処理時間計算用
		mCalcDeltaSpeed = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// 色更新.
	/// </summary>
	private void CalcColor( bool bForceInVisible = false )
	{
		// 表示
		if( bForceInVisible == true ){
			// The forced path drops alpha to zero and hides both objects at once, without fading.
			mColor.a = 0f;
			mLineRange.SetActive( false );
			mSphereRange.SetActive( false );
		}
		else if( mBattleManager.GetGameSkillMenuFlag() == true ){
			// 透明度を徐々に上げる
			mColor.a += ADD_ALPHA * mCalcDeltaSpeed;
			// Fade-in happens only while the battle manager reports the skill menu open. It clamps
			// at MAX_ALPHA, so the marker never goes past half opacity.
			if( mColor.a > MAX_ALPHA ){			// 最大値
				mColor.a = MAX_ALPHA;
			}
		}
		// 非表示
		else{
			// 透明度を徐々に下げる
			mColor.a -= SUB_ALPHA * mCalcDeltaSpeed;
			// When the fade-out crosses zero, alpha is clamped to 0, both objects are hidden and
			// mUpdate is cleared. Update then stops from the next frame.
			if( mColor.a < 0f ){			// 最小値
				mColor.a = 0f;

				mLineRange.SetActive( false );
				mSphereRange.SetActive( false );
				
				mUpdate = false;
			}
		}
		
		// Writes the alpha to the material of the object that draws the current type. In Unity,
		// Renderer.material returns this renderer's own material instance.
		switch( mRangeType ){
			case eRANGE_TYPE.eTYPE_ALL:
				mLineRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				break;
			case eRANGE_TYPE.eTYPE_LINE:
				mLineRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				break;
			case eRANGE_TYPE.eTYPE_SPHERE:
				mSphereRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				break;
			case eRANGE_TYPE.eTYPE_CENTER:
				mSphereRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				break;
		}
	}
	
	/// <summary>
	/// 画面タップ位置修正.
	/// </summary>
	private void CalcRangeMove()
	{
		// チュートリアル中はタップ処理をしない
		if( mBattleManager.IsTutorialFlag() == true ){
			// While the tutorial flag is set, touches neither move the marker nor re-run hit
			// checks.
			return;
		}
		
		// Only LINE and SPHERE markers follow the finger. ALL and CENTER stay where setup put
		// them.
		switch( mRangeType ){
			case eRANGE_TYPE.eTYPE_LINE:
				UpdateLineHitMove();
				break;
			case eRANGE_TYPE.eTYPE_SPHERE:
				UpdateSphereHitMove();
				break;
		}
	}

	/// <summary>
	/// ステータス設定
	/// </summary>
	/// <param name="eType">描画タイプ</param>
	/// <param name="eHit">当たり判定タイプ</param>
	/// <param name="vVec">入力向き</param>
	/// <param name="vPos">基準座標</param>
	/// <param name="bPlayer">プレイヤー利用フラグ</param>
	/// <param name="nUseUnitID">使用ユニットID</param>
	/// <param name="fRangeWid">横幅</param>
	/// <param name="fRangeHei">縦幅</param>
	/// <param name="fSubY">Y方向の補正値</param>
	/// <param name="bRangeDraw">範囲表示フラグ</param>
	public void SetSkillRange( eRANGE_TYPE eType, eHIT_TYPE eHit, Vector2 vVec, Vector2 vPos, bool bPlayer, int nUseUnitID, float fRangeWid, float fRangeHei, float fSubY, bool bRangeDraw = true )
	{
		// 処理時間計算用
		mCalcDeltaSpeed = Time.realtimeSinceStartup;

		// Any drag left over from a previous skill is cancelled, so the next touch has to start
		// inside the new marker.
		mTapHit = false;
		// Turns on Update, which fades the marker in and keeps re-checking while the finger drags
		// it.
		mUpdate = true;
		mRangeType = eType;
		mHitType = eHit;
		mPosVec = vVec;
		mBasePos = vPos;
		// The marker starts at the user lifted by half of fSubY. For example, vPos (100, 50) with
		// fSubY 40 gives (100, 70, 965).
		mCalcPos = new Vector3( mBasePos.x, mBasePos.y + fSubY * 0.5f, 965f );
		mRangeWid = fRangeWid;
		mRangeHei = fRangeHei;
		// Half sizes are cached because every rectangle, circle and offset calculation uses them.
		mRangeHalfWid = mRangeWid * 0.5f;
		mRangeHalfHei = mRangeHei * 0.5f;
		// Starting from alpha 0 means the marker fades in rather than popping up.
		mColor.a = 0;
		mSubYVal = fSubY * 0.5f;
		mPlayerFlag = bPlayer;
		mUseUnitID = nUseUnitID;

		// Current sprite colours are read first, so only RGB is replaced and each sprite keeps its
		// own alpha.
		mColorSpCircle0 = mSpCircle0.color;
		mColorSpCircle1 = mSpCircle1.color;
		mColorSpSqure0 = mSpSqure0.color;
		mColorSpSqure1 = mSpSqure1.color;

		// プレイヤーの攻撃ならば
		if( mHitType == eHIT_TYPE.eTYPE_PLAYER || mHitType == eHIT_TYPE.eTYPE_ONLY ){
			// PLAYER and ONLY hit types get the SUB tint on all four sprites.
			mColorSpCircle0 = new Color( SUB_COLOR_R, SUB_COLOR_G, SUB_COLOR_B, mColorSpCircle0.a );
			mColorSpCircle1 = new Color( SUB_COLOR_R, SUB_COLOR_G, SUB_COLOR_B, mColorSpCircle1.a );
			mColorSpSqure0 = new Color( SUB_COLOR_R, SUB_COLOR_G, SUB_COLOR_B, mColorSpSqure0.a );
			mColorSpSqure1 = new Color( SUB_COLOR_R, SUB_COLOR_G, SUB_COLOR_B, mColorSpSqure1.a );
		}
		// 敵の攻撃ならば
		else{
			// Every other hit type gets white on all four sprites.
			mColorSpCircle0 = new Color( DEF_COLOR_R, DEF_COLOR_G, DEF_COLOR_B, mColorSpCircle0.a );
			mColorSpCircle1 = new Color( DEF_COLOR_R, DEF_COLOR_G, DEF_COLOR_B, mColorSpCircle1.a );
			mColorSpSqure0 = new Color( DEF_COLOR_R, DEF_COLOR_G, DEF_COLOR_B, mColorSpSqure0.a );
			mColorSpSqure1 = new Color( DEF_COLOR_R, DEF_COLOR_G, DEF_COLOR_B, mColorSpSqure1.a );
		}

		// The new colours only become visible once written back to the renderers.
		mSpCircle0.color = mColorSpCircle0;
		mSpCircle1.color = mColorSpCircle1;
		mSpSqure0.color = mColorSpSqure0;
		mSpSqure1.color = mColorSpSqure1;

		// Every player, enemy and boss has both flags cleared first, so marks from an earlier
		// skill do not linger. The loop bounds come from the manager's counts.
		for( int i = 0; i < mBattleManager.GetPlayerCount(); ++i ){
			mBattleManager.GetPlayerUnit( i ).SetSkillRangeFlag( false );
			mBattleManager.GetPlayerUnit( i ).SetSkillUseFlag( false );
		}
		
		for( int i = 0; i < mBattleManager.GetEnemyCount(); ++i ){
			mBattleManager.GetEnemyUnit( i ).SetSkillRangeFlag( false );
			mBattleManager.GetEnemyUnit( i ).SetSkillUseFlag( false );
		}

		for( int i = 0; i < mBattleManager.GetBossCount(); ++i ){
			mBattleManager.GetBossUnit( i ).SetSkillRangeFlag( false );
			mBattleManager.GetBossUnit( i ).SetSkillUseFlag( false );
		}

		// Only the using unit is flagged as the skill user. mPlayerFlag decides whether mUseUnitID
		// indexes the player or the enemy list.
		if( mPlayerFlag == true ){
			mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillUseFlag( true );
		}
		else{
			mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillUseFlag( true );
		}
		
		// 非表示にする
		mLineRange.SetActive( false );
		mSphereRange.SetActive( false );

		switch( mRangeType ){
			// 全体
			case eRANGE_TYPE.eTYPE_ALL:
				// ALL centres the marker at the negated panel x with y 0. It uses a fixed scale of
				// 2.84 by 1.6 instead of the range sizes.
				mCalcPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
				mCalcPos.y = 0f;
				mCalcScale.x = 2.84f;
				mCalcScale.y = 1.6f;
				mCalcScale.z = DEF_SCALE;

				mLineRange.transform.localPosition = mCalcPos;
				mLineRange.transform.localScale = mCalcScale;
				mLineRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mLineRange.SetActive( true );
				// For ALL the hit check runs only here, because CalcRangeMove never drags an ALL
				// marker.
				AllRangeHitCheck();			// 当たり判定チェック
				break;
			// ラインタイプ
			case eRANGE_TYPE.eTYPE_LINE:
			{
				// LINE keeps only the horizontal sign of the requested direction. A zero x counts
				// as right.
				if( mPosVec.x >= 0 ){
					mPosVec.x = 1.0f;
				}
				else{
					mPosVec.x = -1.0f;
				}
				
				mPosVec.y = 0f;
				// The centre moves half a width away from the user, so the rectangle starts at the
				// user. With base x 100 and width 400, the centre is 300 and the rectangle spans
				// 100 to 500.
				mCalcPos.x += mPosVec.x * mRangeHalfWid;
				
				
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
				// A negative x scale mirrors the line object for the left-facing case.
				mCalcScale.x *= mPosVec.x;
				mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
				mCalcScale.z = DEF_SCALE;

				mLineRange.transform.localPosition = mCalcPos;
				mLineRange.transform.localScale = mCalcScale;
				mLineRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mLineRange.SetActive( true );
				LineRangeHitCheck();		// 当たり判定チェック
			}
			break;

			// 球体タイプ
			case eRANGE_TYPE.eTYPE_SPHERE:
				mCalcPos.x += mPosVec.x * mRangeHalfWid;
				mCalcPos.y += mPosVec.y * mRangeHalfHei + mSubYVal;
				
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
				mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
				mCalcScale.z = DEF_SCALE;

				mSphereRange.transform.localPosition = mCalcPos;
				mSphereRange.transform.localScale = mCalcScale;
				mSphereRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mSphereRange.SetActive( true );
				SphereRangeHitCheck();		// 当たり判定チェック
			break;

			// キャラクター中心
			case eRANGE_TYPE.eTYPE_CENTER:
				// CENTER puts the circle on the user, lifted by mSubYVal, so the user itself is at
				// its centre.
				mCalcPos.x = mBasePos.x;
				mCalcPos.y = mBasePos.y + mSubYVal;
				
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
				mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
				mCalcScale.z = DEF_SCALE;

				mSphereRange.transform.localPosition = mCalcPos;
				mSphereRange.transform.localScale = mCalcScale;
				mSphereRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mSphereRange.SetActive( true );
				CenterRangeHitCheck();			// 当たり判定チェック
				break;
		}

		// With bRangeDraw false the objects are hidden, but flags, skill parameters and mUpdate
		// are already set. Update keeps checking and dragging while nothing is drawn, because
		// CalcColor never reactivates them.
		if( bRangeDraw == false ){
			mLineRange.SetActive( false );
			mSphereRange.SetActive( false );
		}
	}

	/// <summary>
	/// ラインタイプのタップ位置修正.
	/// </summary>
	private void UpdateLineHitMove()
	{
		// Turns the touch from pixels into panel space by subtracting the screen centre,
		// multiplying by scaleCal and subtracting the panel offset. With width 1280, touch x 1000,
		// scale 1 and panel x -200, the result is 360 + 200 = 560.
		float fTapPosX = ( BattleInput.GetPositionX( 0 ) - mScreenHalfWidth ) * mBattleManager.scaleCal() - tPanelMain.localPosition.x;
		float fTapPosY = ( BattleInput.GetPositionY( 0 ) - mScreenHalfHeight ) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;
		
		// タップ、押し直し
		if( BattleInput.GetTouchDown( 0 ) == true ){
			// A drag starts only if the touch-down lies strictly inside the marker rectangle.
			// Touches on its edge or outside are ignored.
			if(
				fTapPosX > ( mCalcPos.x - mRangeHalfWid ) && fTapPosX < ( mCalcPos.x + mRangeHalfWid ) &&
				fTapPosY > ( mCalcPos.y - mRangeHalfHei ) && fTapPosY < ( mCalcPos.y + mRangeHalfHei ) ){
				// Release and hold frames read this flag.
				mTapHit = true;
			}
		}
		else if( BattleInput.GetTouchUp( 0 ) == true ){
			// Lifting the finger ends the drag. The marker stays where it was last placed.
			mTapHit = false;
		}
		else if( BattleInput.GetTouch( 0 ) == true && mTapHit == true ){
			// While held, the side of the finger relative to the user picks the direction. A touch
			// exactly at the user's x counts as right.
			if( fTapPosX >= mBasePos.x ){
				mPosVec.x = 1.0f;
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;;		// 右向きに表示する
			}
			else{
				mPosVec.x = -1.0f;
				mCalcScale.x = -( mRangeWid / BASE_RANGE_WID_SIZE );	// 左向きに表示する
			}
			// The centre is rebuilt from mBasePos each frame, so the rectangle always starts at
			// the user on the chosen side.
			mCalcPos.x = mBasePos.x + mPosVec.x * mRangeHalfWid;
			mLineRange.transform.localPosition = mCalcPos;
			mLineRange.transform.localScale = mCalcScale;
			// Flags and skill parameters are refreshed on every drag frame, not only on release.
			LineRangeHitCheck();		// 当たり判定チェック
		}
	}
	
	/// <summary>
	/// 範囲タイプのタップ位置修正.
	/// </summary>
	private void UpdateSphereHitMove()
	{
		// Same pixel-to-panel conversion as the LINE drag.
		float fTapPosX = ( BattleInput.GetPositionX( 0 ) - mScreenHalfWidth ) * mBattleManager.scaleCal() - tPanelMain.localPosition.x;
		float fTapPosY = ( BattleInput.GetPositionY( 0 ) - mScreenHalfHeight ) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;
		
		// タップ、押し直し
		if( BattleInput.GetTouchDown( 0 ) == true ){
			float fDistance = 0f;
			// The touch-down test treats the touch as a zero-radius circle against the marker
			// circle of half-width radius.
			Vector2 fTapPos = new Vector2( fTapPosX, fTapPosY );
			
			// 円の判定に入っていたら
			if( CollisionUtil.FastCircleCircleIntersect( mCalcPos, mRangeHalfWid, fTapPos, 0, out fDistance ) == true ){
				// タップした位置と向けたい位置のベクトルを求める
				mBaseVec = fTapPos - mBasePos;
				mBaseVec.Normalize();

				// 初期値
				mCalcRad = Vector2.Angle( mBaseVec, mPosVec );
				mCalcRad = mCalcRad * Mathf.Deg2Rad;

				// 計算して、近い方を選定する（回転方向を決定するため）
				Vector2 vRota = new Vector2( mBaseVec.x * Mathf.Cos( mCalcRad ) - mBaseVec.y * Mathf.Sin( mCalcRad ), mBaseVec.x * Mathf.Sin( mCalcRad ) + mBaseVec.y * Mathf.Cos( mCalcRad ) );
				float fVecBig = Vector2.Angle( vRota, mPosVec );

				// The same rotation by -angle. Whichever trial lands closer to mPosVec gives the
				// sign of the offset.
				vRota.x = mBaseVec.x * Mathf.Cos( -mCalcRad ) - mBaseVec.y * Mathf.Sin( -mCalcRad );
				vRota.y = mBaseVec.x * Mathf.Sin( -mCalcRad ) + mBaseVec.y * Mathf.Cos( -mCalcRad );
				float fVecSmall = Vector2.Angle( vRota, mPosVec );

				// Example with marker (1, 0) and touch (0, 1), an angle of 90°. +90° gives (-1,
				// 0), which is 180° away. -90° gives (1, 0), which is 0° away. mCalcRad therefore
				// becomes -π/2.
				if( fVecBig > fVecSmall ){
					mCalcRad *= -1f;
				}

				// The offset is kept for the drag frames that follow.
				mTapHit = true;
			}
		}
		else if( BattleInput.GetTouchUp( 0 ) == true ){
			// Releasing ends the drag and leaves the marker at its last position.
			mTapHit = false;
		}
		else if( BattleInput.GetTouch( 0 ) == true && mTapHit == true ){
			// During the drag, the new touch direction is rotated by the stored offset. The marker
			// keeps its angle relative to the finger instead of jumping under it.
			Vector2 fTapPos = new Vector2( fTapPosX, fTapPosY );
			Vector2 vTmpVec = fTapPos - mBasePos;
			vTmpVec.Normalize();
			mBaseVec = vTmpVec;
			
			mPosVec.x = mBaseVec.x * Mathf.Cos( mCalcRad ) - mBaseVec.y * Mathf.Sin( mCalcRad );
			mPosVec.y = mBaseVec.x * Mathf.Sin( mCalcRad ) + mBaseVec.y * Mathf.Cos( mCalcRad );
			
			// Only the position changes while dragging. The centre is the user plus the direction
			// times the half sizes, plus mSubYVal, and the scale is left as set up.
			mCalcPos.x = mBasePos.x + mPosVec.x * mRangeHalfWid;
			mCalcPos.y = mBasePos.y + mPosVec.y * mRangeHalfHei + mSubYVal;

			mSphereRange.transform.localPosition = mCalcPos;
			
			// Flags and skill parameters are re-sent on every drag frame.
			SphereRangeHitCheck();		// 当たり判定チェック
		}
	}

	/// <summary>
	/// 全体タイプの判定.
	/// </summary>
	private void AllRangeHitCheck()
	{
		// 全体
		if( mHitType == eHIT_TYPE.eTYPE_ALL || mHitType == eHIT_TYPE.eTYPE_PLAYER ){
			// For ALL, every living unit in the player hit-enable list is marked, with no
			// geometric test. Units at 0 HP or below keep the cleared flag from setup.
			for( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); ++i ){
				int nPlayerID = mBattleManager.GetPlayerHitEnableID( i );
				
				if( mBattleManager.GetPlayerUnit( nPlayerID ).GetHp() > 0 ){
					mBattleManager.GetPlayerUnit( nPlayerID ).SetSkillRangeFlag( true );
				}
			}
		}

		// Enemies, on-screen enemies and bosses are marked only for the ALL and ENEMY hit types. A
		// unit in both enemy lists is simply marked twice.
		if( mHitType == eHIT_TYPE.eTYPE_ALL || mHitType == eHIT_TYPE.eTYPE_ENEMY ){
			// 敵
			for( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetEnemyHitEnableID( i );
				
				if( mBattleManager.GetEnemyUnit( nEnemyID ).GetHp() > 0 ){
					mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( true );
				}
			}
			
			// 画面内
			for( int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetEnemyScreenEnableID( i );
				
				if( mBattleManager.GetEnemyUnit( nEnemyID ).GetHp() > 0 ){
					mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( true );
				}
			}
			
			// ボスのエネミーだけなチェック
			for( int i = 0; i < mBattleManager.GetBossHitEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetBossHitEnableID( i );
				
				if( mBattleManager.GetBossUnit( nEnemyID ).GetHp() > 0 ){
					mBattleManager.GetBossUnit( nEnemyID ).SetSkillRangeFlag( true );
				}
			}
		}

		// レベルに応じたパラメータを取ってくる
		int nEffectID			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID;
		int nEffectUnitID		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID;
		float fEffectAlpha		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectAlpha;
		int nAtkCount			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
		float fDamageRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
		float fRecoveryRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;
		eADDITIONAL_SKILL_TYPE AdditionalType1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
		float fAdditionalRate1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
		int nTimeCount1			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;
		eADDITIONAL_SKILL_TYPE AdditionalType2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
		float fAdditionalRate2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
		int nTimeCount2			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;
		eADDITIONAL_SKILL_TYPE AdditionalType3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
		float fAdditionalRate3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
		int nTimeCount3			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;
		
		// スキル発動パラメータを設定
		mBattleManager.GetSkillProductionManager().SetSkillStartParam( mCalcPos.x, mCalcPos.y, mUseUnitID, nEffectID, nEffectUnitID, fEffectAlpha, nAtkCount, fDamageRate, fRecoveryRate );
		mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( AdditionalType1, fAdditionalRate1, nTimeCount1 );
		mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( AdditionalType2, fAdditionalRate2, nTimeCount2 );
		mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( AdditionalType3, fAdditionalRate3, nTimeCount3 );

		// 発動者向きの座標を伝える
		if( mPlayerFlag == true ){
			// The user's skill direction is set to the direction it is currently facing.
			Vector2 vDir = mBattleManager.GetPlayerUnit( mUseUnitID ).GetNowVec();
			mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vDir );
		}
		else{
			Vector2 vDir = mBattleManager.GetEnemyUnit( mUseUnitID ).GetNowVec();
			mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vDir );
		}
	}

	/// <summary>
	/// ラインタイプの判定.
	/// </summary>
	private void LineRangeHitCheck()
	{
		// Corners of the marker rectangle, with vRect0 at upper-left and vRect1 at lower-right,
		// taking y as up. Centre (300, 70) with half sizes 200 × 50 gives (100, 120) and (500,
		// 20).
		Vector2 vRect0 = new Vector2( mCalcPos.x - mRangeHalfWid, mCalcPos.y + mRangeHalfHei );
		Vector2 vRect1 = new Vector2( mCalcPos.x + mRangeHalfWid, mCalcPos.y - mRangeHalfHei );

		if( mHitType == eHIT_TYPE.eTYPE_ALL || mHitType == eHIT_TYPE.eTYPE_PLAYER ){
			for( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); ++i ){
				int nPlayerID = mBattleManager.GetPlayerHitEnableID( i );
				if( mBattleManager.GetPlayerUnit( nPlayerID ).GetHp() > 0 ){
					Vector2 vPlayerPos = mBattleManager.GetPlayerUnit( nPlayerID ).GetNowPosition();
					// Unit positions are lifted by the same mSubYVal as the marker, so both are
					// compared at the same height.
					vPlayerPos.y += mSubYVal;
					// Each unit is tested as a circle of its own hit radius against the rectangle.
					float fRange = mBattleManager.GetPlayerUnit( nPlayerID ).GetObjHitRange();

					if( CollisionUtil.SquareSphereHit( vRect0, vRect1, vPlayerPos, fRange ) ){
						mBattleManager.GetPlayerUnit( nPlayerID ).SetSkillRangeFlag( true );
					}
					else{
						// Misses are cleared explicitly, so dragging the line away from a unit
						// unmarks it. Units at 0 HP or below are skipped and keep their previous
						// flag.
						mBattleManager.GetPlayerUnit( nPlayerID ).SetSkillRangeFlag( false );
					}
				}
			}
		}

		// The three enemy-side loops run only for the ALL and ENEMY hit types. Bosses use their
		// own list and accessors.
		if( mHitType == eHIT_TYPE.eTYPE_ALL || mHitType == eHIT_TYPE.eTYPE_ENEMY ){
			for( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetEnemyHitEnableID( i );
				if( mBattleManager.GetEnemyUnit( nEnemyID ).GetHp() > 0 ){
					Vector2 vEnemyPos = mBattleManager.GetEnemyUnit( nEnemyID ).GetNowPosition();
					vEnemyPos.y += mSubYVal;
					float fRange = mBattleManager.GetEnemyUnit( nEnemyID ).GetObjHitRange();

					if( CollisionUtil.SquareSphereHit( vRect0, vRect1, vEnemyPos, fRange ) ){
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( false );
					}
				}
			}
	
			// 画面内
			for( int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetEnemyScreenEnableID( i );
				if( mBattleManager.GetEnemyUnit( nEnemyID ).GetHp() > 0 ){
					Vector2 vEnemyPos = mBattleManager.GetEnemyUnit( nEnemyID ).GetNowPosition();
					vEnemyPos.y += mSubYVal;
					float fRange = mBattleManager.GetEnemyUnit( nEnemyID ).GetObjHitRange();

					if( CollisionUtil.SquareSphereHit( vRect0, vRect1, vEnemyPos, fRange ) ){
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( false );
					}
				}
			}
			// ボスのエネミーだけなチェック
			for( int i = 0; i < mBattleManager.GetBossHitEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetBossHitEnableID( i );
				if( mBattleManager.GetBossUnit( nEnemyID ).GetHp() > 0 ){
					Vector2 vEnemyPos = mBattleManager.GetBossUnit( nEnemyID ).GetNowPosition();
					vEnemyPos.y += mSubYVal;
					float fRange = mBattleManager.GetBossUnit( nEnemyID ).GetObjHitRange();

					if( CollisionUtil.SquareSphereHit( vRect0, vRect1, vEnemyPos, fRange ) ){
						mBattleManager.GetBossUnit( nEnemyID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetBossUnit( nEnemyID ).SetSkillRangeFlag( false );
					}
				}
			}
		}

		// レベルに応じたパラメータを取ってくる
		if( mBasePos.x < mCalcPos.x ){
			int nEffectID			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID;
			int nEffectUnitID		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID;
			float fEffectAlpha		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectAlpha;
			int nAtkCount			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
			float fDamageRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
			float fRecoveryRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;
			eADDITIONAL_SKILL_TYPE AdditionalType1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
			float fAdditionalRate1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
			int nTimeCount1			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;
			eADDITIONAL_SKILL_TYPE AdditionalType2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
			float fAdditionalRate2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
			int nTimeCount2			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;
			eADDITIONAL_SKILL_TYPE AdditionalType3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
			float fAdditionalRate3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
			int nTimeCount3			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;
			
			// スキル発動パラメータを設定
			mBattleManager.GetSkillProductionManager().SetSkillStartParam( mBasePos.x, mBasePos.y, mUseUnitID, nEffectID, nEffectUnitID, fEffectAlpha, nAtkCount, fDamageRate, fRecoveryRate );
			mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( AdditionalType1, fAdditionalRate1, nTimeCount1 );
			mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( AdditionalType2, fAdditionalRate2, nTimeCount2 );
			mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( AdditionalType3, fAdditionalRate3, nTimeCount3 );

			// 発動者向きの座標を伝える
			Vector2 vDir = new Vector2( 1f, 0f );
			if( mPlayerFlag == true ){
				mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vDir );
			}
			else{
				mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vDir );
			}
		}
		else{
			// Left-side lines read the Sub effect IDs. All other parameters are the same as on the
			// right.
			int nEffectID			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectSubID;
			int nEffectUnitID		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitSubID;
			float fEffectAlpha		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectAlpha;
			int nAtkCount			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
			float fDamageRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
			float fRecoveryRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;
			eADDITIONAL_SKILL_TYPE AdditionalType1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
			float fAdditionalRate1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
			int nTimeCount1			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;
			eADDITIONAL_SKILL_TYPE AdditionalType2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
			float fAdditionalRate2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
			int nTimeCount2			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;
			eADDITIONAL_SKILL_TYPE AdditionalType3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
			float fAdditionalRate3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
			int nTimeCount3			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;
			
			// 左向きのデータが存在していない時は右向きのデータをつかう
			if( nEffectID < 0 ){
				nEffectID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID;
			}
			if( nEffectUnitID < 0 ){
				nEffectUnitID = mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID;
			}
			
			// スキル発動パラメータを設定
			mBattleManager.GetSkillProductionManager().SetSkillStartParam( mBasePos.x, mBasePos.y, mUseUnitID, nEffectID, nEffectUnitID, fEffectAlpha, nAtkCount, fDamageRate, fRecoveryRate );
			mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( AdditionalType1, fAdditionalRate1, nTimeCount1 );
			mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( AdditionalType2, fAdditionalRate2, nTimeCount2 );
			mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( AdditionalType3, fAdditionalRate3, nTimeCount3 );

			// 発動者向きの座標を伝える
			Vector2 vDir = new Vector2( -1f, 0f );
			if( mPlayerFlag == true ){
				mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vDir );
			}
			else{
				mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vDir );
			}
		}
	}
	
	/// <summary>
	/// 範囲タイプの判定.
	/// </summary>
	private void SphereRangeHitCheck()
	{
		// The hit circle uses half the width as its radius. The height does not affect hits, even
		// when the drawn sphere is scaled unevenly.
		Vector2 vCenter = new Vector2( mCalcPos.x, mCalcPos.y );
		float fRadius = mRangeHalfWid;
		float fDistance = 0f;

		if( mHitType == eHIT_TYPE.eTYPE_ALL || mHitType == eHIT_TYPE.eTYPE_PLAYER ){
			for( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); ++i ){
				int nPlayerID = mBattleManager.GetPlayerHitEnableID( i );
				// Units at 0 HP or below are skipped and keep whatever flag they had.
				if( mBattleManager.GetPlayerUnit( nPlayerID ).GetHp() > 0 ){
					Vector2 vPos = mBattleManager.GetPlayerUnit( nPlayerID ).GetNowPosition();
					vPos.y += mSubYVal;

					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPos, mBattleManager.GetPlayerUnit( nPlayerID ).GetObjHitRange(), out fDistance ) ){
						mBattleManager.GetPlayerUnit( nPlayerID ).SetSkillRangeFlag( true );
					}
					else{
						// Misses are cleared, so a dragged circle releases units it no longer
						// touches.
						mBattleManager.GetPlayerUnit( nPlayerID ).SetSkillRangeFlag( false );
					}
				}
			}
		}

		// Enemy-side loops run only for the ALL and ENEMY hit types.
		if( mHitType == eHIT_TYPE.eTYPE_ALL || mHitType == eHIT_TYPE.eTYPE_ENEMY ){
			for( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetEnemyHitEnableID( i );
				if( mBattleManager.GetEnemyUnit( nEnemyID ).GetHp() > 0 ){
					Vector2 vPos = mBattleManager.GetEnemyUnit( nEnemyID ).GetNowPosition();
					vPos.y += mSubYVal;

					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPos, mBattleManager.GetEnemyUnit( nEnemyID ).GetObjHitRange(), out fDistance ) ){
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( false );
					}
				}
			}
			
			// 画面内
			for( int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetEnemyScreenEnableID( i );
				if( mBattleManager.GetEnemyUnit( nEnemyID ).GetHp() > 0 ){
					Vector2 vPos = mBattleManager.GetEnemyUnit( nEnemyID ).GetNowPosition();
					vPos.y += mSubYVal;

					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPos, mBattleManager.GetEnemyUnit( nEnemyID ).GetObjHitRange(), out fDistance ) ){
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( false );
					}
				}
			}

			// ボスのエネミーだけなチェック
			for( int i = 0; i < mBattleManager.GetBossHitEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetBossHitEnableID( i );
				if( mBattleManager.GetBossUnit( nEnemyID ).GetHp() > 0 ){
					Vector2 vPos = mBattleManager.GetBossUnit( nEnemyID ).GetNowPosition();
					vPos.y += mSubYVal;
	
					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPos, mBattleManager.GetBossUnit( nEnemyID ).GetObjHitRange(), out fDistance ) ){
						mBattleManager.GetBossUnit( nEnemyID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetBossUnit( nEnemyID ).SetSkillRangeFlag( false );
					}
				}
			}
		}
			
		// レベルに応じたパラメータを取ってくる
		int nEffectID			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID;
		int nEffectUnitID		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID;
		float fEffectAlpha		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectAlpha;
		int nAtkCount			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
		float fDamageRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
		float fRecoveryRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;
		eADDITIONAL_SKILL_TYPE AdditionalType1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
		float fAdditionalRate1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
		int nTimeCount1			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;
		eADDITIONAL_SKILL_TYPE AdditionalType2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
		float fAdditionalRate2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
		int nTimeCount2			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;
		eADDITIONAL_SKILL_TYPE AdditionalType3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
		float fAdditionalRate3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
		int nTimeCount3			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;
		
		// スキル発動パラメータを設定
		mBattleManager.GetSkillProductionManager().SetSkillStartParam( mCalcPos.x, mCalcPos.y, mUseUnitID, nEffectID, nEffectUnitID, fEffectAlpha, nAtkCount, fDamageRate, fRecoveryRate );
		mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( AdditionalType1, fAdditionalRate1, nTimeCount1 );
		mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( AdditionalType2, fAdditionalRate2, nTimeCount2 );
		mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( AdditionalType3, fAdditionalRate3, nTimeCount3 );

		// 発動者向きの座標を伝える
		if( mBasePos.x < mCalcPos.x ){
			Vector2 vDir = new Vector2( 1f, 0f );
			if( mPlayerFlag == true ){
				mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vDir );
			}
			else{
				mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vDir );
			}
		}
		else{
			Vector2 vDir = new Vector2( -1f, 0f );
			if( mPlayerFlag == true ){
				mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( vDir );
			}
			else{
				mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( vDir );
			}
		}
	}
	
	/// <summary>
	/// センタータイプの判定.
	/// </summary>
	private void CenterRangeHitCheck()
	{
		// Same circle test as SPHERE. Here the centre is on the user, since CENTER markers are
		// never dragged.
		Vector2 vCenter = new Vector2( mCalcPos.x, mCalcPos.y );
		float fRadius = mRangeHalfWid;
		float fDistance = 0f;

		if( mHitType == eHIT_TYPE.eTYPE_ALL || mHitType == eHIT_TYPE.eTYPE_PLAYER ){
			for( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); ++i ){
				int nPlayerID = mBattleManager.GetPlayerHitEnableID( i );
				if( mBattleManager.GetPlayerUnit( nPlayerID ).GetHp() > 0 ){
					Vector2 vPos = mBattleManager.GetPlayerUnit( nPlayerID ).GetNowPosition();
					vPos.y += mSubYVal;

					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPos, mBattleManager.GetPlayerUnit( nPlayerID ).GetObjHitRange(), out fDistance ) ){
						mBattleManager.GetPlayerUnit( nPlayerID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetPlayerUnit( nPlayerID ).SetSkillRangeFlag( false );
					}
				}
			}
		}

		// Enemy-side loops run only for the ALL and ENEMY hit types.
		if( mHitType == eHIT_TYPE.eTYPE_ALL || mHitType == eHIT_TYPE.eTYPE_ENEMY ){
			for( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetEnemyHitEnableID( i );
				if( mBattleManager.GetEnemyUnit( nEnemyID ).GetHp() > 0 ){
					Vector2 vPos = mBattleManager.GetEnemyUnit( nEnemyID ).GetNowPosition();
					vPos.y += mSubYVal;

					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPos, mBattleManager.GetEnemyUnit( nEnemyID ).GetObjHitRange(), out fDistance ) ){
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( false );
					}
				}
			}
			
			// 画面内
			for( int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetEnemyScreenEnableID( i );
				if( mBattleManager.GetEnemyUnit( nEnemyID ).GetHp() > 0 ){
					Vector2 vPos = mBattleManager.GetEnemyUnit( nEnemyID ).GetNowPosition();
					vPos.y += mSubYVal;

					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPos, mBattleManager.GetEnemyUnit( nEnemyID ).GetObjHitRange(), out fDistance ) ){
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetEnemyUnit( nEnemyID ).SetSkillRangeFlag( false );
					}
				}
			}

			// ボスのエネミーだけなチェック
			for( int i = 0; i < mBattleManager.GetBossHitEnableCount(); ++i ){
				int nEnemyID = mBattleManager.GetBossHitEnableID( i );
				if( mBattleManager.GetBossUnit( nEnemyID ).GetHp() > 0 ){
					Vector2 vPos = mBattleManager.GetBossUnit( nEnemyID ).GetNowPosition();
					vPos.y += mSubYVal;
	
					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPos, mBattleManager.GetBossUnit( nEnemyID ).GetObjHitRange(), out fDistance ) ){
						mBattleManager.GetBossUnit( nEnemyID ).SetSkillRangeFlag( true );
					}
					else{
						mBattleManager.GetBossUnit( nEnemyID ).SetSkillRangeFlag( false );
					}
				}
			}
		}
		
		// 発動キャラは常に判定に入るように
		if( mHitType == eHIT_TYPE.eTYPE_ONLY ){
			if( mPlayerFlag == true ){
				// mPlayerFlag picks which list mUseUnitID indexes.
				mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillRangeFlag( true );
			}
			else{
				mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillRangeFlag( true );
			}
		}
			
		// レベルに応じたパラメータを取ってくる
		int nEffectID			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectID;
		int nEffectUnitID		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectUnitID;
		float fEffectAlpha		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramEffectAlpha;
		int nAtkCount			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAtkCount;
		float fDamageRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramDamageRate;
		float fRecoveryRate		= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramRecoveryRate;
		eADDITIONAL_SKILL_TYPE AdditionalType1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType1;
		float fAdditionalRate1	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate1;
		int nTimeCount1			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount1;
		eADDITIONAL_SKILL_TYPE AdditionalType2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType2;
		float fAdditionalRate2	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate2;
		int nTimeCount2			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount2;
		eADDITIONAL_SKILL_TYPE AdditionalType3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalType3;
		float fAdditionalRate3	= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramAdditionalRate3;
		int nTimeCount3			= mBattleManager.mBattleRoot.mPlayerSkillParam[ mUseUnitID ].paramTimeCount3;
		
		// スキル発動パラメータを設定
		mBattleManager.GetSkillProductionManager().SetSkillStartParam( mCalcPos.x, mCalcPos.y, mUseUnitID, nEffectID, nEffectUnitID, fEffectAlpha, nAtkCount, fDamageRate, fRecoveryRate );
		mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam1( AdditionalType1, fAdditionalRate1, nTimeCount1 );
		mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam2( AdditionalType2, fAdditionalRate2, nTimeCount2 );
		mBattleManager.GetSkillProductionManager().SetSkillAdditionalParam3( AdditionalType3, fAdditionalRate3, nTimeCount3 );

		// 発動者向きの座標を伝える
		if( mPlayerFlag == true ){
			// The user keeps its current facing as the skill direction.
			mBattleManager.GetPlayerUnit( mUseUnitID ).SetSkillVec( mBattleManager.GetPlayerUnit( mUseUnitID ).GetNowVec() );
		}
		else{
			mBattleManager.GetEnemyUnit( mUseUnitID ).SetSkillVec( mBattleManager.GetEnemyUnit( mUseUnitID ).GetNowVec() );
		}
	}

	/// <summary>
	/// スキル起点の計算.
	/// </summary>
	private void CalcStartSkillPos()
	{
		// スキル発動画面だったら処理しない．
		if( mBattleManager.GetGameSkillFlag() == true ){
			return;
		}

		switch( mRangeType ){
			// 全体
			case eRANGE_TYPE.eTYPE_ALL:
				// ALL starts the skill from the user's current position.
				if( mPlayerFlag == true ){
					mBattleManager.GetPlayerUnit( mUseUnitID ).SetStartSkillPos( mBattleManager.GetPlayerUnit( mUseUnitID ).GetNowPosition() );
				}
				else{
					mBattleManager.GetEnemyUnit( mUseUnitID ).SetStartSkillPos( mBattleManager.GetEnemyUnit( mUseUnitID ).GetNowPosition() );
				}
				break;
			// ラインタイプ
			case eRANGE_TYPE.eTYPE_LINE:
			{
				// LINE and SPHERE subtract the full range width and mSubYVal from the marker
				// centre. Centre (300, 70) with width 400 and mSubYVal 20 gives (-100, 50).
				Vector2 vStartPos = mCalcPos;
				vStartPos.x -= mRangeWid;
				vStartPos.y -= mSubYVal;
				if( mPlayerFlag == true ){
					mBattleManager.GetPlayerUnit( mUseUnitID ).SetStartSkillPos( vStartPos );
				}
				else{
					mBattleManager.GetEnemyUnit( mUseUnitID ).SetStartSkillPos( vStartPos );
				}
			}
			break;

			// 球体タイプ
			case eRANGE_TYPE.eTYPE_SPHERE:
			{
				// Same offset as LINE, applied to the circle centre.
				Vector2 vStartPos = mCalcPos;
				vStartPos.x -= mRangeWid;
				vStartPos.y -= mSubYVal;
				if( mPlayerFlag == true ){
					mBattleManager.GetPlayerUnit( mUseUnitID ).SetStartSkillPos( vStartPos );
				}
				else{
					mBattleManager.GetEnemyUnit( mUseUnitID ).SetStartSkillPos( vStartPos );
				}
			}
			break;

			// キャラクター中心
			case eRANGE_TYPE.eTYPE_CENTER:
			{
				// CENTER removes only the lift. The result equals the user position mBasePos that
				// setup used.
				Vector2 vStartPos = mCalcPos;
				vStartPos.y -= mSubYVal;
				if( mPlayerFlag == true ){
					mBattleManager.GetPlayerUnit( mUseUnitID ).SetStartSkillPos( vStartPos );
				}
				else{
					mBattleManager.GetEnemyUnit( mUseUnitID ).SetStartSkillPos( vStartPos );
				}
			}
			break;
		}
	}
	
// --------------------------------------------------
	/// <summary>
	/// 更新有効化.
	/// </summary>
	public void SetForceUpdate()
	{
		// 処理時間計算用
		mCalcDeltaSpeed = Time.realtimeSinceStartup - mCalcDeltaSpeed;
		mCalcDeltaSpeed = mCalcDeltaSpeed / 0.033f;

		// The forced colour pass hides both objects and zeroes alpha at once. Drag and
		// start-position updates then run one last time.
		CalcColor( true );
		CalcRangeMove();
		CalcStartSkillPos();
		
		// 処理時間計算用
		mCalcDeltaSpeed = Time.realtimeSinceStartup;

		// Clearing mUpdate stops Update until the next SetSkillRange.
		mUpdate = false;
	}
// 敵のスキルが使われた時にしか使わない処理
// --------------------------------------------------

	/// <summary>
	/// 敵用更新.
	/// </summary>
	public void SetEnemySkill( eRANGE_TYPE eType, eHIT_TYPE eHit, Vector2 vVec, Vector2 vPos, float fRangeWid, float fRangeHei, float fSubY )
	{
		// Calls Start so the fields are initialised even if Unity has not yet run Start on this
		// object. If it already ran, nothing is reset.
		Start();

		// Unlike SetSkillRange, this leaves mUpdate, mTapHit, mPlayerFlag, mUseUnitID and all unit
		// flags untouched. It runs no hit check, so it only draws.
		mRangeType = eType;
		mHitType = eHit;
		mPosVec = vVec;
		mBasePos = vPos;
		mCalcPos = new Vector3( mBasePos.x, mBasePos.y + fSubY * 0.5f, 965f );
		mRangeWid = fRangeWid;
		mRangeHei = fRangeHei;
		mRangeHalfWid = mRangeWid * 0.5f;
		mRangeHalfHei = mRangeHei * 0.5f;
		// Alpha is set to 0 here. This method never raises it, so the drawn marker uses whatever
		// alpha mColor has when it is written.
		mColor.a = 0;
		mSubYVal = fSubY * 0.5f;

		mColorSpCircle0 = mSpCircle0.color;
		mColorSpCircle1 = mSpCircle1.color;
		mColorSpSqure0 = mSpSqure0.color;
		mColorSpSqure1 = mSpSqure1.color;

		// プレイヤーの攻撃ならば
		if( mHitType == eHIT_TYPE.eTYPE_PLAYER || mHitType == eHIT_TYPE.eTYPE_ONLY ){
			// Both branches give the same pure red, keeping each sprite's own alpha.
			mColorSpCircle0 = new Color( DEF_COLOR_R, 0, 0, mColorSpCircle0.a );
			mColorSpCircle1 = new Color( DEF_COLOR_R, 0, 0, mColorSpCircle1.a );
			mColorSpSqure0 = new Color( DEF_COLOR_R, 0, 0, mColorSpSqure0.a );
			mColorSpSqure1 = new Color( DEF_COLOR_R, 0, 0, mColorSpSqure1.a );
		}
		// 敵の攻撃ならば
		else{
			mColorSpCircle0 = new Color( DEF_COLOR_R, 0, 0, mColorSpCircle0.a );
			mColorSpCircle1 = new Color( DEF_COLOR_R, 0, 0, mColorSpCircle1.a );
			mColorSpSqure0 = new Color( DEF_COLOR_R, 0, 0, mColorSpSqure0.a );
			mColorSpSqure1 = new Color( DEF_COLOR_R, 0, 0, mColorSpSqure1.a );
		}

		mSpCircle0.color = mColorSpCircle0;
		mSpCircle1.color = mColorSpCircle1;
		mSpSqure0.color = mColorSpSqure0;
		mSpSqure1.color = mColorSpSqure1;
		
		// 非表示にする
		mLineRange.SetActive( false );
		mSphereRange.SetActive( false );

		switch( mRangeType ){
			// 全体
			case eRANGE_TYPE.eTYPE_ALL:
				// Same ALL placement as SetSkillRange: negated panel x, y 0 and a fixed 2.84 × 1.6
				// scale.
				mCalcPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
				mCalcPos.y = 0f;
				mCalcScale.x = 2.84f;
				mCalcScale.y = 1.6f;
				mCalcScale.z = DEF_SCALE;

				mLineRange.transform.localPosition = mCalcPos;
				mLineRange.transform.localScale = mCalcScale;
				mLineRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mLineRange.SetActive( true );
				break;
			// ラインタイプ
			case eRANGE_TYPE.eTYPE_LINE:
			{
				// Same LINE snapping and half-width offset as SetSkillRange.
				if( mPosVec.x >= 0 ){
					mPosVec.x = 1.0f;
				}
				else{
					mPosVec.x = -1.0f;
				}
				
				mPosVec.y = 0f;
				mCalcPos.x += mPosVec.x * mRangeHalfWid;
				
				
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
				mCalcScale.x *= mPosVec.x;
				mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
				mCalcScale.z = DEF_SCALE;

				mLineRange.transform.localPosition = mCalcPos;
				mLineRange.transform.localScale = mCalcScale;
				mLineRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mLineRange.SetActive( true );
			}
			break;

			// 球体タイプ
			case eRANGE_TYPE.eTYPE_SPHERE:
				// Same SPHERE offset as SetSkillRange, including the second mSubYVal added on top
				// of the lift.
				mCalcPos.x += mPosVec.x * mRangeHalfWid;
				mCalcPos.y += mPosVec.y * mRangeHalfHei + mSubYVal;
				
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
				mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
				mCalcScale.z = DEF_SCALE;

				mSphereRange.transform.localPosition = mCalcPos;
				mSphereRange.transform.localScale = mCalcScale;
				mSphereRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mSphereRange.SetActive( true );
				break;

			// キャラクター中心
			case eRANGE_TYPE.eTYPE_CENTER:
				// The CENTER circle sits on the lifted user position.
				mCalcPos.x = mBasePos.x;
				mCalcPos.y = mBasePos.y + mSubYVal;
				
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
				mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
				mCalcScale.z = DEF_SCALE;

				mSphereRange.transform.localPosition = mCalcPos;
				mSphereRange.transform.localScale = mCalcScale;
				mSphereRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mSphereRange.SetActive( true );
				break;
		}
	}

	/// <summary>
	/// 位置更新.
	/// </summary>
	public void SetEnemyUpdatePos( Vector2 vVec, Vector2 vPos, float fSubY )
	{
		// Re-places the marker for a new user position and direction. It keeps the type, sizes and
		// mSubYVal stored by the last setup call.
		mPosVec = vVec;
		mBasePos = vPos;
		// The centre is rebuilt from scratch each call, so offsets from the previous call do not
		// accumulate.
		mCalcPos = new Vector3( mBasePos.x, mBasePos.y + fSubY * 0.5f, 965f );

		switch( mRangeType ){
			// 全体
			case eRANGE_TYPE.eTYPE_ALL:
				mCalcPos.x = -mBattleManager.GetPanelMainTransform().localPosition.x;
				mCalcPos.y = 0f;
				mCalcScale.x = 2.84f;
				mCalcScale.y = 1.6f;
				mCalcScale.z = DEF_SCALE;

				mLineRange.transform.localPosition = mCalcPos;
				mLineRange.transform.localScale = mCalcScale;
				mLineRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				// Each call reactivates the object and writes the current mColor, even if
				// something else hid it.
				mLineRange.SetActive( true );
				break;
			// ラインタイプ
			case eRANGE_TYPE.eTYPE_LINE:
			{
				if( mPosVec.x >= 0 ){
					mPosVec.x = 1.0f;
				}
				else{
					mPosVec.x = -1.0f;
				}
				
				mPosVec.y = 0f;
				// LINE re-snaps the direction to left or right and recentres half a width from the
				// new position.
				mCalcPos.x += mPosVec.x * mRangeHalfWid;
				
				
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
				mCalcScale.x *= mPosVec.x;
				mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
				mCalcScale.z = DEF_SCALE;

				mLineRange.transform.localPosition = mCalcPos;
				mLineRange.transform.localScale = mCalcScale;
				mLineRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mLineRange.SetActive( true );
			}
			break;

			// 球体タイプ
			case eRANGE_TYPE.eTYPE_SPHERE:
				// SPHERE re-applies its offset from the fresh base. The LINE, SPHERE and CENTER
				// cases all rebuild the scale from the stored sizes.
				mCalcPos.x += mPosVec.x * mRangeHalfWid;
				mCalcPos.y += mPosVec.y * mRangeHalfHei + mSubYVal;
				
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
				mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
				mCalcScale.z = DEF_SCALE;

				mSphereRange.transform.localPosition = mCalcPos;
				mSphereRange.transform.localScale = mCalcScale;
				mSphereRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mSphereRange.SetActive( true );
				break;

			// キャラクター中心
			case eRANGE_TYPE.eTYPE_CENTER:
				// CENTER follows the user, lifted by mSubYVal.
				mCalcPos.x = mBasePos.x;
				mCalcPos.y = mBasePos.y + mSubYVal;
				
				mCalcScale.x = mRangeWid / BASE_RANGE_WID_SIZE;
				mCalcScale.y = mRangeHei / BASE_RANGE_HEI_SIZE;
				mCalcScale.z = DEF_SCALE;

				mSphereRange.transform.localPosition = mCalcPos;
				mSphereRange.transform.localScale = mCalcScale;
				mSphereRange.GetComponent<Renderer>().material.SetColor( "_Color", mColor );
				mSphereRange.SetActive( true );
				break;
		}
	}

// --------------------------------------------------
	/// <summary>
	/// ヒット判定.
	/// </summary>
	public bool IsSkillRangeHit( int nUnitID )
	{
		// Tests a single unit against the marker as it currently stands. It uses the same geometry
		// as the hit checks but sets no flags.
		switch( mRangeType ){
			// 全体
			case eRANGE_TYPE.eTYPE_ALL:
				// ALL counts every unit as hit, whatever nUnitID is.
				return true;

			// ラインタイプ
			case eRANGE_TYPE.eTYPE_LINE:
			{
				// The same rectangle corners as LineRangeHitCheck, built from the current centre.
				Vector2 vRect0 = new Vector2( mCalcPos.x - mRangeHalfWid, mCalcPos.y + mRangeHalfHei );
				Vector2 vRect1 = new Vector2( mCalcPos.x + mRangeHalfWid, mCalcPos.y - mRangeHalfHei );

				// Only the PLAYER and ENEMY hit types are tested, and each reads nUnitID from its
				// own list. For ALL and ONLY, the LINE, SPHERE and CENTER cases fall through to
				// false.
				if( mHitType == eHIT_TYPE.eTYPE_PLAYER ){
					Vector2 vPlayerPos = mBattleManager.GetPlayerUnit( nUnitID ).GetNowPosition();
					vPlayerPos.y += mSubYVal;
					float	fRange = mBattleManager.GetPlayerUnit( nUnitID ).GetObjHitRange();
					
					if( CollisionUtil.SquareSphereHit( vRect0, vRect1, vPlayerPos, fRange ) ){
						return true;
					}
				}
				else if( mHitType == eHIT_TYPE.eTYPE_ENEMY ){
					Vector2 vEnemyPos = mBattleManager.GetEnemyUnit( nUnitID ).GetNowPosition();
					vEnemyPos.y += mSubYVal;
					float	fRange = mBattleManager.GetEnemyUnit( nUnitID ).GetObjHitRange();
					
					if( CollisionUtil.SquareSphereHit( vRect0, vRect1, vEnemyPos, fRange ) ){
						return true;
					}
				}
			}
			break;

			// 球体タイプ
			case eRANGE_TYPE.eTYPE_SPHERE:
			{
				// Circle of half-width radius around the current centre. The HP of the unit is not
				// checked here.
				Vector2 vCenter = new Vector2( mCalcPos.x, mCalcPos.y );
				float fRadius = mRangeHalfWid;
				float fDistance = 0f;

				if( mHitType == eHIT_TYPE.eTYPE_PLAYER ){
					Vector2 vPlayerPos = mBattleManager.GetPlayerUnit( nUnitID ).GetNowPosition();
					vPlayerPos.y += mSubYVal;
					float	fRange = mBattleManager.GetPlayerUnit( nUnitID ).GetObjHitRange();
					
					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPlayerPos, fRange, out fDistance ) ){
						return true;
					}
				}
				else if( mHitType == eHIT_TYPE.eTYPE_ENEMY ){
					Vector2 vEnemyPos = mBattleManager.GetEnemyUnit( nUnitID ).GetNowPosition();
					vEnemyPos.y += mSubYVal;
					float	fRange = mBattleManager.GetEnemyUnit( nUnitID ).GetObjHitRange();
					
					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vEnemyPos, fRange, out fDistance ) ){
						return true;
					}
				}
			}
			break;
			
			// キャラクター中心
			case eRANGE_TYPE.eTYPE_CENTER:
			{
				// CENTER uses the same circle test as SPHERE.
				Vector2 vCenter = new Vector2( mCalcPos.x, mCalcPos.y );
				float fRadius = mRangeHalfWid;
				float fDistance = 0f;

				if( mHitType == eHIT_TYPE.eTYPE_PLAYER ){
					Vector2 vPlayerPos = mBattleManager.GetPlayerUnit( nUnitID ).GetNowPosition();
					vPlayerPos.y += mSubYVal;
					float	fRange = mBattleManager.GetPlayerUnit( nUnitID ).GetObjHitRange();
					
					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vPlayerPos, fRange, out fDistance ) ){
						return true;
					}
				}
				else if( mHitType == eHIT_TYPE.eTYPE_ENEMY ){
					Vector2 vEnemyPos = mBattleManager.GetEnemyUnit( nUnitID ).GetNowPosition();
					vEnemyPos.y += mSubYVal;
					float	fRange = mBattleManager.GetEnemyUnit( nUnitID ).GetObjHitRange();
					
					// 円の判定に入っていたら
					if( CollisionUtil.FastCircleCircleIntersect( vCenter, fRadius, vEnemyPos, fRange, out fDistance ) ){
						return true;
					}
				}
			}
			break;
		}
		
		// Reached on a miss and for any hit type or range type that no case above handles.
		return false;
	}
// --------------------------------------------------
}
