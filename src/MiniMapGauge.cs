/*
 * Moves a marker along a 136-unit minimap bar to show stage progress. It waits until the map is
 * created and general 0 exists, then records the start x and stage length. Each frame, unless the
 * skill flag is set, progress is the furthest of the hit-enabled players and the general, measured
 * from the start and divided by the stage length. The crushed-enemy ratio is used instead when it
 * is at least as large. The marker then eases toward the new target by 0.5 per frame.
 */
using UnityEngine;

public class MiniMapGauge : MonoBehaviour {
	private enum eMINIMAP_STATE{
		eSTATE_NONE,
		eSTATE_UPDATE
	}

	private const float	SCALE_MINI_VAL = 0.001f;
	private const float MINIMAP_LEN = 136.0f;
	private const float START_CHECK_VAL = 0.1f;
	private const float MOVE_SPEED = 0.5f;

	public BattleManager_Script	mBattleManager;
	public GameObject			mMiniChrObj;

	private Vector3				mPos;
	private float				mStageLengthX;
	private	float				mBeforeScale;
	private float				mStartX;
	private	float				mDrawNowPosX;
	private	float				mDrawNextPosX;
	private	bool				mUpdateFlag;
	private eMINIMAP_STATE		mMiniMapState;

	void Start(){
		mPos = new Vector3();
		mStageLengthX = 0;
		mBeforeScale = 0;
		mStartX = 0;
		mDrawNowPosX = 0;
		mDrawNextPosX = 0;
		mMiniMapState = eMINIMAP_STATE.eSTATE_NONE;

		mPos = mMiniChrObj.transform.localPosition;
		mUpdateFlag = true;
	}

	void Update () {
		switch(mMiniMapState){
		case eMINIMAP_STATE.eSTATE_NONE:
			//マップ情報が生成された
			if(mBattleManager.GetMapCreatedFlag() && mBattleManager.GetGeneralUnit(0) != null){
				mStartX = mBattleManager.GetGeneralUnit(0).GetNowPosition().x;
				// The length is measured from the general's start to the x of
				// GetPostRaceLimited(3), minus 80.
				mStageLengthX = mBattleManager.GetTileMap().GetPostRaceLimited(3).x - mStartX - 80.0f;
				mMiniMapState = eMINIMAP_STATE.eSTATE_UPDATE;
				mDrawNowPosX = mPos.x;
				mDrawNextPosX = mPos.x;
			}
			break;
		case eMINIMAP_STATE.eSTATE_UPDATE:
			//フレームスキップをしていない
			if(!mBattleManager.GetGameSkillFlag()){
				float	fNowPosXVal = float.MinValue;
				//とりあえず一番後ろの兵士の座標を調べる
				for (int uCntEnable = 0; uCntEnable < mBattleManager.GetPlayerHitEnableCount(); uCntEnable++) {
					int	iEnableID = mBattleManager.GetPlayerHitEnableID( uCntEnable );
					float	fNowPosX = mBattleManager.GetPlayerUnit(iEnableID).GetNowPosition().x;
					if(fNowPosXVal < fNowPosX){
						fNowPosXVal = fNowPosX;
					}
				}
				//将軍最優先
				float	fGeneralPosX = mBattleManager.GetGeneralUnit(0).GetNowPosition().x;
				if(fNowPosXVal < fGeneralPosX){
					fNowPosXVal = fGeneralPosX;
				}
				fNowPosXVal -= mStartX;
				float	fEnemyVal = 0.0f;
				//潰した敵の値取る
				if(mBattleManager.GetCrushingAllEnemy() > 0){
					fEnemyVal = mBattleManager.GetCrushingAllEnemy() / (float)mBattleManager.GetMaxAllEnemy();
				}
				//開始地点がミニマップスタート
				if(fNowPosXVal > START_CHECK_VAL){
					fNowPosXVal /= mStageLengthX;
					//敵がいる場合
					if(fNowPosXVal > fEnemyVal){
						//値がスケール変更分違う
						float	fMiniVal = System.Math.Abs(fNowPosXVal - mBeforeScale);
						// The target is recomputed only when the fraction changes by at least
						// 0.001 (about 0.136 bar units). For example, length 4000 and front 1000
						// past the start gives 0.25, so the target is mPos.x + 34.
						if(fMiniVal >= SCALE_MINI_VAL){
							mBeforeScale = fNowPosXVal;
							float	fDrawVal = mPos.x;
							fDrawVal += MINIMAP_LEN * fNowPosXVal;
							mDrawNextPosX = fDrawVal;
							mUpdateFlag = true;
						}
					}else{
						//値がスケール変更分違う
						float	fMiniVal = System.Math.Abs(fEnemyVal - mBeforeScale);
						if(fMiniVal >= SCALE_MINI_VAL){
							mBeforeScale = fEnemyVal;
							float	fDrawVal = mPos.x;
							fDrawVal += MINIMAP_LEN * fEnemyVal;
							mDrawNextPosX = fDrawVal;
							mUpdateFlag = true;
						}
					}
				}
				//更新
				if(mUpdateFlag){
					// Steps 0.5 toward the target, snaps to it on overshoot, and then stops
					// updating until a new target is set.
					if(mDrawNowPosX < mDrawNextPosX){
						mDrawNowPosX += MOVE_SPEED;
						if(mDrawNowPosX > mDrawNextPosX){
							mDrawNowPosX = mDrawNextPosX;
							mUpdateFlag = false;
						}
					}else{
						mDrawNowPosX -= MOVE_SPEED;
						if(mDrawNowPosX < mDrawNextPosX){
							mDrawNowPosX = mDrawNextPosX;
							mUpdateFlag = false;
						}
					}
					mMiniChrObj.transform.localPosition = new Vector3(mDrawNowPosX, mPos.y, mPos.z);
				}
			}
			break;
		}
	}
}
