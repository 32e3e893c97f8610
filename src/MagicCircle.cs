/*
 * Keeps a summon line (mLinePos.x) that advances toward the player's front, with a rotating,
 * pulsing sprite circle and particle riding on it, and scrolls the battle panel so the view
 * follows it. On the first FixedUpdate after the map exists, CalcInitLine places the line relative
 * to the enemies and a general unit is spawned from XMLEditor data and placed behind the line.
 * After that, each step CheckCalcLineUpdate can raise the target mNextX, and the line advances
 * toward it while CheckCalcLineEnemy finds no enemy just ahead. SetEndLine pins the target and
 * stops further target updates. In arena or tower mode the circle, sub circle and particle are
 * hidden.
 */
using UnityEngine;

public class MagicCircle : MonoBehaviour {

	private const float	LINE_GENERAL_OFFSET_Y = 22.0f;
	private const float	LINE_OFFSET_Y = 52.0f;
	private const float	LINE_OFFSET_X = 100.0f;
	private const float	CIRCLE_ROTATE_SPEED = 0.25f;
	private const float	MAIN_PLAYER_X = -180.0f;
	private const float	CIRCLE_ROT_X = 60.0f;
	private const float	CIRCLE_OFS_Y = -70.0f;
	private const float	ADD_ALPHA_VAL = 0.005f;
	private const float	ALPHA_VAL = 0.75f;

	public	BattleManager_Script	mBattleManager;
	public	GameObject				mMagicCircleObj;
	public	GameObject				mMagicCircleSubObj;
	public	SpriteRenderer			mCircleSpRenderer;
	public	SpriteRenderer			mCircleSubSpRenderer;

	private GameObject				mParticleMagic;
	private GameObject				mDefObj;
	private GeneralUnit				mGeneralUnit;
	private bool					mCheckFastLine;
	private	bool					mAlphaFlag;
	private	bool					mEndLineFlag;
	private	bool					mVisibleFlag;
	private	float					mNextX;
	private float					mMoveSpeed;
	private bool					mMoveWaitFlag;
	private Vector3					mRotate;
	private Vector3					mSubRotate;
	private Vector3					mLinePos;
	private	Color					mAlphaColor;
	private	Color					mBaseColor;

	/// <summary>
	/// Current line x, which is also the negated panel x after each step that reaches the panel
	/// update.
	/// </summary>
	public float GetSummonLine(){
		return mLinePos.x;
	}

	// Use this for initialization
	void Awake () {
		// MaxValue until the init step, which sets mNextX to the line's own x so the line stays
		// put until a target is computed.
		mNextX					= float.MaxValue;
		mCheckFastLine			= false;
		mRotate					= new Vector3();
		mSubRotate				= new Vector3();
		mLinePos				= new Vector3();
		// The starting rotations come from the scene objects; the init step later replaces their x
		// with CIRCLE_ROT_X and EffectUpdate accumulates their z.
		mRotate					= mMagicCircleObj.transform.localEulerAngles;
		mSubRotate				= mMagicCircleSubObj.transform.localEulerAngles;
		mEndLineFlag			= false;
		mVisibleFlag			= true;
		mAlphaFlag				= false;
		mAlphaColor 			= new Color(1.0f,1.0f,1.0f,1.0f);
		mBaseColor 				= new Color(1.0f,1.0f,1.0f,1.0f);
		// Same value as the fixed per-step advance in automatic mode; CheckCalcLineUpdate resets
		// it to this before lowering it to the slowest unit.
		mMoveSpeed				= 2.5f;
		mMoveWaitFlag			= false;
	}

	// Use this for initialization
	void Start () {

	}

	void FixedUpdate () {
		// Runs before every early return, so the visuals still hide or reappear with the skill
		// flag while the rest of the step is skipped.
		SkillCheck();
		//勝敗がついた時
		if(mBattleManager.GetQuestResultType() != eRESULT_TYPE.eNONE){
			//アリーナの場合はいなくなるため、処理飛ばして消す
			if(mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag()){
				mVisibleFlag = false;
				mMagicCircleObj.SetActive(false);
				mMagicCircleSubObj.SetActive(false);
				mParticleMagic.SetActive(false);
				return;
			}
			if(mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS){
				//アニメーションを止める
				mGeneralUnit.SetMoveAnimeFlag(false);
			}
			//止まって入れば動く
			EffectUpdate();
			return;
		}
		//ゲームが停止中
		if(mBattleManager.GetGamePauseFlag() || mBattleManager.GetGameSkillFlag() || mBattleManager.GetGameMoveStopFlag()){
			if(mBattleManager.GetGameMoveStopFlag()){
				//アニメーションを止める
				mGeneralUnit.SetMoveAnimeFlag(false);
			}
			return;
		}
		//討伐系
		if(mBattleManager.GetSubjugationFlag() && mBattleManager.IsGameStartInitEnd()){
			//フラグが立っていれば同じ
			if(mBattleManager.GetTimerManager().IsTimeEnd() || mGeneralUnit.GetHp() <= 0){
				//アニメーションを止める
				mGeneralUnit.SetMoveAnimeFlag(false);
				//止まって入れば動く
				EffectUpdate();
				return;
			}
		}
		//まだ初期化終了してなければ
		if(!mCheckFastLine){
			//マップ生成終了していれば
			if(mBattleManager.GetMapCreatedFlag()){
				CalcInitLine();
				transform.localPosition = mLinePos;
				//長い座標取る
				mNextX = mLinePos.x;
				//ジェネラルを作る
				XMLEditor	XmlScene = mBattleManager.GetComponent<XMLEditor>();
				sGeneralParam	CSGeneral;
				CSGeneral = XmlScene.getDataGeneral( 0 );
				CSGeneral.paramHp += mBattleManager.mBattleRoot.mBaseGeneralHp;
				// The first prefab in mGeneralUnitObj is cloned and a GeneralUnit component is
				// added at runtime, then fetched back to configure it.
				mDefObj = Instantiate(mBattleManager.mBattleRoot.mGeneralUnitObj[0].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
				mDefObj.AddComponent<GeneralUnit>();
				mGeneralUnit	= mDefObj.transform.GetComponent<GeneralUnit>();
				mGeneralUnit.SetGeneralFirstInit( mBattleManager );
				mGeneralUnit.SetGeneralParam( CSGeneral );
				// The slot index and the unit ID both use the count read before AddGeneralCount,
				// so they match; reordering these calls would shift the ID by one.
				mBattleManager.SetGeneralUnit( mBattleManager.GetGeneralCount(), mGeneralUnit );
				mGeneralUnit.SetID( mBattleManager.GetGeneralCount() );
				mBattleManager.AddGeneralCount();
				mDefObj.transform.parent = mBattleManager.GetPanelMainTransform();
				// The general stands MAIN_PLAYER_X behind the line, e.g. line at 1000 puts it at x
				// 820, y 22; every later move repeats this offset.
				mGeneralUnit.SetNowPosition(mLinePos.x + MAIN_PLAYER_X, LINE_GENERAL_OFFSET_Y);
				mGeneralUnit.SetInitPrio();
				mParticleMagic = mBattleManager.GetEffectManager().GetParticle(0);
				mParticleMagic.transform.parent = transform;
				mParticleMagic.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				mParticleMagic.transform.localPosition = new Vector3(MAIN_PLAYER_X, CIRCLE_OFS_Y, -970.0f);
				mParticleMagic.SetActive(true);
				mMagicCircleObj.transform.localPosition = new Vector3(MAIN_PLAYER_X, CIRCLE_OFS_Y, 0.0f);
				mMagicCircleSubObj.transform.localPosition = new Vector3(MAIN_PLAYER_X, CIRCLE_OFS_Y, -1.0f);
				mRotate.x = CIRCLE_ROT_X;
				mSubRotate.x = CIRCLE_ROT_X;
				// Marks setup done so this block runs once; IsCheckFastLine exposes it.
				mCheckFastLine = true;
				//ジェネラルが作られた
				mBattleManager.SetGeneralSetFlag( true );
			}else{
				return;
			}
		}else{
		       	//アリーナの場合はいなくなるため、処理飛ばして消す
			if(mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag()){
				mVisibleFlag = false;
				mMagicCircleObj.SetActive(false);
				mMagicCircleSubObj.SetActive(false);
				mParticleMagic.SetActive(false);
				return;
			}
			//アニメーションを止める
			mGeneralUnit.SetMoveAnimeFlag(false);
			// The line holds while any enemy is near the view's left edge or no player unit is
			// hit-enabled.
			if(CheckCalcLineEnemy() && mBattleManager.GetPlayerHitEnableCount() > 0){
				CheckCalcLineUpdate();
				if(mNextX > mLinePos.x){
					if(mBattleManager.GetGameManuaFlag()){
						// mMoveWaitFlag is true only when CheckCalcLineUpdate found every living
						// non-general unit in march mode, so the line and the troops move together
						// at the slowest speed.
						if(mMoveWaitFlag){
							for (int uCount = 0; uCount < mBattleManager.GetPlayerHitEnableCount(); uCount++) {
								int	iEnableID = mBattleManager.GetPlayerHitEnableID( uCount );
								//将軍は考慮しない。もしくはHPが０以上の兵士のみ
								if(iEnableID < 5){
									//全員移動
									mBattleManager.GetPlayerUnit(iEnableID).ManualMarchMove(mMoveSpeed);
								}
							}
							mLinePos.x += mMoveSpeed;
							if(mLinePos.x >mNextX){
								mLinePos.x = mNextX;
							}
							transform.localPosition = mLinePos;
							//アニメーションを動かす
							mGeneralUnit.SetMoveAnimeFlag(true);
							mGeneralUnit.SetNowPosition(mLinePos.x + MAIN_PLAYER_X, LINE_GENERAL_OFFSET_Y);
						}
					}else{
						// Automatic mode always uses 2.5 rather than mMoveSpeed.
						mLinePos.x += 2.5f;
						if(mLinePos.x >mNextX){
							mLinePos.x = mNextX;
						}
						transform.localPosition = mLinePos;
						//アニメーションを動かす
						mGeneralUnit.SetMoveAnimeFlag(true);
						mGeneralUnit.SetNowPosition(mLinePos.x + MAIN_PLAYER_X, LINE_GENERAL_OFFSET_Y);
					}
				}else{
					// At or past the target only manual march keeps going, with no clamp, and not
					// after SetEndLine; automatic mode leaves the line where it is.
					if(mBattleManager.GetGameManuaFlag()){
						if(mMoveWaitFlag && !mEndLineFlag){
							for (int uCount = 0; uCount < mBattleManager.GetPlayerHitEnableCount(); uCount++) {
								int	iEnableID = mBattleManager.GetPlayerHitEnableID( uCount );
								//将軍は考慮しない。もしくはHPが０以上の兵士のみ
								if(iEnableID < 5){
									//全員移動
									mBattleManager.GetPlayerUnit(iEnableID).ManualMarchMove(mMoveSpeed);
								}
							}
							mLinePos.x += mMoveSpeed;
							transform.localPosition = mLinePos;
							//アニメーションを動かす
							mGeneralUnit.SetMoveAnimeFlag(true);
							mGeneralUnit.SetNowPosition(mLinePos.x + MAIN_PLAYER_X, LINE_GENERAL_OFFSET_Y);
						}
					}
				}
			}
		}
		// The view (the battle's panel) follows the line.
		Transform panel = mBattleManager.GetPanelMainTransform();
		// Because the panel x is set to minus the line x, CheckCalcLineEnemy can read the line
		// position back from the panel.
		panel.localPosition = new Vector3(-mLinePos.x, panel.localPosition.y, panel.localPosition.z);
		//止まって入れば動く
		EffectUpdate();
		//アリーナの場合はいなくなるため、処理飛ばして消す
		if(mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag()){
			mVisibleFlag = false;
			mMagicCircleObj.SetActive(false);
			mMagicCircleSubObj.SetActive(false);
			mParticleMagic.SetActive(false);
		}
	}

	private	void	CalcInitLine(){
		//座標の計算
		float	fMiniNext = float.MaxValue;
		//デュエルじゃない場合
		if(!mBattleManager.GetArenaModeFlag() && !mBattleManager.GetTowerModeFlag()){
			for (int i = 0; i < mBattleManager.GetEnemyCount(); i++) {
				//カジュエル討伐戦だった場合、ジュエルは省く
				if(mBattleManager.GetEnemyUnit(i).GetArmyParam().paramID == GVGInfo.ENEMY_JUEL){
					continue;
				}
				if(mBattleManager.GetEnemyUnit(i).GetHp() > 0){
					float	fCalcNext =  mBattleManager.GetEnemyUnit(i).GetNowPosition().x;
					if(fMiniNext > fCalcNext){
						fMiniNext = fCalcNext;
					}
				}
			}
			for (int i = 0; i < mBattleManager.GetBossCount(); i++) {
				if(mBattleManager.GetBossUnit(i).GetHp() > 0){
					float	fCalcNext =  mBattleManager.GetBossUnit(i).GetNowPosition().x;
					if(fMiniNext > fCalcNext){
						fMiniNext = fCalcNext;
					}
				}
			}
			fMiniNext -= 960.0f;
		}else{
			//デュエルの場合は一番左の敵に合わせる
			for(int i = 0; i < 5; i++){
				float	fCalcNext = mBattleManager.GetTileMap().GetDuelEnemyPos(i).x;
				if(fMiniNext > fCalcNext){
					fMiniNext = fCalcNext;
				}
			}
			fMiniNext -= 960.0f;
			fMiniNext += 200.0f;
		}
		mLinePos.x = fMiniNext;
		mLinePos.y = LINE_OFFSET_Y;
		// Depth of this object; the circle children are offset from it in local space.
		mLinePos.z = 985.0f;
	}

	private bool CheckCalcLineEnemy(){
		if (mBattleManager.GetEnemyHitEnableCount() == 0 && mBattleManager.GetBossHitEnableCount() == 0) {
			return true;
		}
		bool bFlag = true;

		float fMiniValue = float.MaxValue;
		for (int uCntEnable = 0; uCntEnable < mBattleManager.GetEnemyHitEnableCount(); uCntEnable++) {
			int	iEnableID = mBattleManager.GetEnemyHitEnableID( uCntEnable );
			if(mBattleManager.GetEnemyUnit(iEnableID).GetNowPosition().x < fMiniValue){
				fMiniValue = mBattleManager.GetEnemyUnit(iEnableID).GetNowPosition().x;
			}
		}
		for (int uCntEnable = 0; uCntEnable < mBattleManager.GetBossHitEnableCount(); uCntEnable++) {
			int	iEnableID = mBattleManager.GetBossHitEnableID( uCntEnable );
			if(mBattleManager.GetBossUnit(iEnableID).GetNowPosition().x < fMiniValue){
				fMiniValue = mBattleManager.GetBossUnit(iEnableID).GetNowPosition().x;
			}
		}
		if(fMiniValue < -mBattleManager.GetPanelMainTransform().localPosition.x + 200.0f){
			bFlag = false;
		}
		return bFlag;
	}

	/// <summary>
	/// Skipped once SetEndLine has run. Otherwise it takes the furthest hit-enabled player x minus
	/// LINE_OFFSET_X as a candidate and only ever raises mNextX: front at 1500 gives 1400, but a
	/// target already at 1450 is kept.
	/// </summary>
	private void CheckCalcLineUpdate(){
		if(!mEndLineFlag){
			float	fCalcNext = float.MinValue;
			mMoveSpeed = 2.5f;
			if(mBattleManager.GetGameManuaFlag()){
				// Starts true in manual mode and is cleared if any living non-general unit is not
				// in march mode.
				mMoveWaitFlag = true;
			}else{
				mMoveWaitFlag = false;
			}
			for (int uCntEnable = 0; uCntEnable < mBattleManager.GetPlayerHitEnableCount(); uCntEnable++) {
				int	iEnableID = mBattleManager.GetPlayerHitEnableID( uCntEnable );
				if(mBattleManager.GetPlayerUnit(iEnableID).GetNowPosition().x > fCalcNext){
					fCalcNext = mBattleManager.GetPlayerUnit(iEnableID).GetNowPosition().x;
				}
				//マニュアルモードで将軍以外の生きているやつ
				if(mBattleManager.GetGameManuaFlag() && (iEnableID < 5) && (mBattleManager.GetPlayerUnit(iEnableID).GetHp() > 0)){
					float	fSpeedCalc = mBattleManager.GetPlayerUnit(iEnableID).GetExMoveSpeed();
					//一番遅い速度にあわせる
					if(mMoveSpeed > fSpeedCalc){
						mMoveSpeed = fSpeedCalc;
					}
					//行軍モードじゃないキャラが一つでもいればチェックしない
					if(!mBattleManager.GetPlayerUnit(iEnableID).GetManualMarchMode()){
						mMoveWaitFlag = false;
					}
				}
			}
			fCalcNext -= LINE_OFFSET_X;
			if(mNextX < fCalcNext){
				mNextX = fCalcNext;
			}
		}
	}

	/// <summary>
	/// Pins the target and blocks CheckCalcLineUpdate, so the line stops at fSet and the manual
	/// overrun branch stops too.
	/// </summary>
	public void SetEndLine(float fSet){
		mEndLineFlag = true;
		mNextX = fSet;
	}

	/// <summary>
	/// mVisibleFlag limits SetActive calls to the moment the skill flag changes.
	/// </summary>
	private void SkillCheck(){
		if(mBattleManager.GetGameSkillFlag()){
			if(mVisibleFlag){
				mVisibleFlag = false;
				mMagicCircleObj.SetActive(false);
				mMagicCircleSubObj.SetActive(false);
				mParticleMagic.SetActive(false);
			}
		}else{
			if(!mVisibleFlag){
				mVisibleFlag = true;
				mMagicCircleObj.SetActive(true);
				mMagicCircleSubObj.SetActive(true);
				mParticleMagic.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Alpha ping-pongs between 0.75 and 1.0 in steps of 0.005, taking 50 calls each way. Because
	/// RGB take the same value, the sprites darken as well as fade, while the two circles turn in
	/// opposite directions at 0.25 degrees per call.
	/// </summary>
	private void EffectUpdate(){
		//サークル透明度変える
		if(!mAlphaFlag){
			mAlphaColor.a -= ADD_ALPHA_VAL;
			if(mAlphaColor.a <= ALPHA_VAL){
				mAlphaColor.a = ALPHA_VAL;
				mAlphaFlag = true;
			}
		}else{
			mAlphaColor.a += ADD_ALPHA_VAL;
			if(mAlphaColor.a >= 1.0f){
				mAlphaColor.a = 1.0f;
				mAlphaFlag = false;
			}
		}
		mBaseColor.r = mAlphaColor.a;
		mBaseColor.g = mAlphaColor.a;
		mBaseColor.b = mAlphaColor.a;
		mBaseColor.a = mAlphaColor.a;
		mCircleSpRenderer.color = mBaseColor;
		mCircleSubSpRenderer.color = mBaseColor;
		mRotate.z += CIRCLE_ROTATE_SPEED;
		mSubRotate.z -= CIRCLE_ROTATE_SPEED;
		mMagicCircleObj.transform.localEulerAngles = mRotate;
		mMagicCircleSubObj.transform.localEulerAngles = mSubRotate;
	}

	/// <summary>
	/// True once the general has been spawned and the line placed.
	/// </summary>
	public	bool	IsCheckFastLine(){
		return mCheckFastLine;
	}
}
