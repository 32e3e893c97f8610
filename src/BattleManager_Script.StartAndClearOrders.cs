/*
 * Runs one battle's per-unit state and its network hand-offs: unit summon timers, level-ups paid
 * from the shared cost pool, skill gauges and combos, conversion between game coordinates and tile
 * indices, and the clear, failure and continue states. The cost pool mCountCost is capped at
 * mCountCostNum by every method here that adds to it or resets it. Setup and continue calls must
 * come in pairs: SetBattleInitData before SetBattleStartInitEnd, and ContinueSelectWait before
 * SetBattleContinueSelect. The start and clear requests clear a completion flag, and only the
 * server callback sets it again. Callers poll IsEndStartConnect or IsEndClearConnect to learn when
 * the reply has been handled.
 */
using UnityEngine;
using CalreTo.LordeNo;
using System;

public partial class BattleManager_Script : MonoBehaviour {
	/// <summary>最大ウェーブの数から総討伐数を求める</summary>
	public void CalcWaveMaxEnemy()
	{
		// Reset before summing so repeated calls do not add up. Example: mCountWave 3 with
		// per-wave counts 5, 8 and 12 gives 25. Only the first mCountWave entries of
		// mNextWaveEnemy are read.
		mCountWaveMaxEnemy = 0;
		for( int i = 0;i < mCountWave;i++ )
		{
			mCountWaveMaxEnemy += mNextWaveEnemy[i];
		}
	}

	/// <summary>最大討伐数を取得</summary>
	public int GetWaveMaxEnemy()
	{
		return mCountWaveMaxEnemy;
	}

	/// <summary>敵を倒した時に種類別総数を加算</summary>
	public void AddRecordCrushingEnemy( int nKind )
	{
		mCountRecordEnemy[nKind]++;
	}

	/// <summary>必殺技による総撃破数を加算</summary>
	public void AddSkillCrushingEnemy()
	{
		mCountSkillCrushingEnemy++;
	}

	/// <summary>現在の殲滅率を取得</summary>
	public float GetAnnihilationRate()
	{
		// The cast makes this float division. Example: 10 crushed out of a 25-enemy total gives
		// 0.4. It needs CalcWaveMaxEnemy to have run first, or the divisor is still whatever
		// mCountWaveMaxEnemy held before.
		float fRate = (mCountCrushingEnemy / (float)mCountWaveMaxEnemy );

		return fRate;
	}

	//READ メソッド----------------------------------
	/// <summary>自ユニット情報を取得</summary>
	public PlayerUnit[] GetPlayerUnits()
	{
		return mPlayerUnit;
	}

	/// <summary>IDから自ユニット情報を取得</summary>
	public PlayerUnit GetPlayerUnit(int id)
	{
		return mPlayerUnit[id];
	}

	/// <summary>IDで敵ユニット情報を設定</summary>
	public void SetEnemyUnit(int id,EnemyUnit enemy)
	{
		mEnemyUnit[id] = enemy;
	}

	/// <summary>敵ユニット情報を取得</summary>
	public EnemyUnit[] GetEnemyUnits()
	{
		return mEnemyUnit;
	}

	/// <summary>IDから敵ユニット情報を取得</summary>
	public EnemyUnit GetEnemyUnit(int id)
	{
		return mEnemyUnit[id];
	}

	/// <summary>IDで敵将ユニット情報を設定</summary>
	public void SetGeneralUnit(int id,GeneralUnit general)
	{
		mGeneralUnit[id] = general;
	}

	/// <summary>IDから敵将ユニット情報を取得</summary>
	public GeneralUnit GetGeneralUnit(int id)
	{
		return mGeneralUnit[id];
	}

	/// <summary>IDで敵ボスユニット情報を設定</summary>
	public void SetBossUnit(int id,BossUnit boss)
	{
		mBossUnit[id] = boss;
	}

	/// <summary>IDから敵ボスユニット情報を取得</summary>
	public BossUnit GetBossUnit(int id)
	{
		return mBossUnit[id];
	}

	/// <summary>召喚するまでの時間を設定</summary>
	public void SetUnitWait( int nID )
	{
		// Restarts the summon countdown for this slot at its full length. GetArmyRate divides the
		// remaining wait by this same maximum.
		mBattleUnitWait[nID] = mBattleUnitWaitCalcMax[nID];
	}
	public void SetSubbUnitWait( int nID )
	{
		mBattleUnitWait[nID] -= 1;
		// Once the wait reaches zero or below, the value drops by two per call instead of one.
		// Example: 1 goes to 0, then to -1, then to -3.
		if( mBattleUnitWait[nID] <= 0 ) mBattleUnitWait[nID] -= 1;
	}

	/// <summary>ユニットのレベル情報をリセット</summary>
	public void ResetUnitLevel( int nID )
	{
		// The level and cost are saved to the mLast arrays before they are overwritten. Without
		// that, the values held before the reset would be lost.
		mLastBattleCardLv[nID] = mBattleCardLv[nID];
		mLastBattleCardCost[nID] = mBattleCardCost[nID];
		mBattleCardLv[nID] = 1;
		// The next level-up costs the base summon cost again, not the cost the level had grown to.
		mBattleCardCost[nID] = mBattleSummonCost[nID];
		mPlayerUnit[nID].ResetLevel();
	} 

	/// <summary>ユニットのレベルアップ成功すればtrue</summary>
	public bool SetUnitLevelUp( int nID )
	{
		// GvGボスモードの場合は何もしない
		if( mGvgBossModeFlag )
		{
			// In GvG boss mode the method refuses before any cost is checked or spent.
			return false;
		}

		int nCost = mCountCost;
		// If the pool cannot cover this slot's current level-up price, the method refuses and
		// nothing changes.
		if( nCost < mBattleCardCost[nID] )
		{
			return false;
		}

		// 減るコスト
		nCost -= mBattleCardCost[nID];
		// The cost is spent even when the unit is already at the cap. In that case only the cap
		// animation plays below.
		mCountCost = nCost;
		
		// Marks that a level-up happened, for the record flags.
		mRecordAnimaUp = true;

		// プレイヤーのレベルアップ
		if( mBattleCardLv[nID] < MAP_UNIT_MAX )
		{
			// Each level raises the next price by this slot's step. Example: pool 10, price 4 and
			// step 2 leave the pool at 6 and set the price to 6.
			mBattleCardLv[nID] += 1;
			mBattleCardCost[nID] += mBattleTpUpCost[nID];
			mPlayerUnit[nID].SetLevelUp( false );
		}
		else
		{
			// レベルキャップアニメ再生
			mPlayerUnit[nID].SetLevelUp( true );
		}

		// TPup 参謀アニメ
		mGeneralUnit[0].SetAniUpAnim();
		return true;
	}

	/// <summary>
	/// True while the unit in this slot is alive. A dead slot reports false.
	/// </summary>
	public bool IsSummonUnit( int nID )
	{
		if( mPlayerUnit[nID].IsDeath() == false )
		{
			return true;
		}

		return false;
	}

	//------------------------------------------------------------------------
	public float scaleCal()
	{
		// Multiplies three camera factors: the position scale, the reciprocal camera scale and the
		// initial camera scale.
		return mCameraMain.GetPosScale() * mCameraMain.GetCameraScaleReciprocal() * mCameraMain.GetCameraInitScale();
	}

	public float GetGameScale()
	{
		return mCameraMain.GetGameScale();
	}

	//作成クラス取得
	public TileMap GetTileMap()
	{
		return mTileMap;
	}
	public BaseScrollMap GetBaseScrollMap()
	{
		return mBaseScrollMap;
	}

	/// <summary>X,Y座標をマップ位置に変換</summary>
	public void GamePosToMap( float fPosX,float fPosY,out int nMapX,out int nMapY )
	{
		// The game Y axis points up from an origin 320 units above row 0, so Y is flipped and
		// offset before dividing by the tile height. Example with 64-unit tiles: (100, 200) gives
		// column 1 and row 120/64, which is 1. The casts round toward zero.
		nMapX = (int)( fPosX / mTileMap.GetTipWidth() );
		nMapY = (int)( -( fPosY - 320 ) / mTileMap.GetTipHeight() );
	}
	/// <summary>マップ位置をX,Y座標に変換</summary>
	public void MapNoToGamePos( int nMapNo,out float fPosX,out float fPosY )
	{
		// Tile numbers are row-major. Example: number 13 on a map 10 tiles wide is column 3, row
		// 1.
		int nMap_x = nMapNo % mTileMap.GetMapWidth();
		int nMap_y = nMapNo / mTileMap.GetMapWidth();
		fPosX = (float)nMap_x * mTileMap.GetTipWidth();
		fPosY = -(float)nMap_y * mTileMap.GetTipHeight();
		// Applies the same 320 offset that GamePosToMap and CalcMapNo remove, so the conversions
		// stay inverse to each other.
		fPosY += 320.0f;	// ゲームの設定で変わるのでとりあえず修正

		// Moves from the tile's top-left corner to its center: half a tile right and half a tile
		// down.
		fPosX += mTileMap.GetTipWidth() * 0.5f;
		fPosY -= mTileMap.GetTipHeight() * 0.5f;
	}
	/// <summary>ゲーム上のX,Y座標からマップ位置を求める</summary>
	public int CalcMapNo( float fPosX,float fPosY )
	{
		int nPosX = (int)( fPosX / mTileMap.GetTipWidth() );
		int nPosY = (int)( -( fPosY - 320 ) / mTileMap.GetTipHeight() );
		// Combines GamePosToMap's column and row into the row-major number that MapNoToGamePos
		// takes back apart.
		int nMapNo = mTileMap.GetMapWidth() * nPosY + nPosX;
		return nMapNo;
	}

	public ScoreManager GetGjScoreManager()
	{
		return mGJScoreManager;
	}
	public ScoreManager GetYuniScoreManager()
	{
		return mYuniScoreManager;
	}
	public ScoreManager GetBadgeScoreManager()
	{
		return mBadgeScoreManager;
	}
	public ScoreManager GetItemScoreManager()
	{
		return mItemScoreManager;
	}
	public ScoreManager GetSpScoreManager()
	{
		return mSpScoreManager;
	}
	public ScoreManager GetEnemyScoreManager()
	{
		return mEnemyScoreManager;
	}
	public EffectManager_Script GetEffectManager()
	{
		return mEffManagerScript;
	}
	public AudioManager GetAudioManager()
	{
		return mAudioManager;
	}
	public AudioManager GetSkillAudioManager()
	{
		return mSkillAudioManager;
	}
	public AudioManager GetAtkSeAudioManager()
	{
		return mAtkSeAudioManager;
	}

	// 選択解除する
	public void ContinueSelectWait()
	{
		// プレイヤー
		for( int i = 0;i < mCountPlayer;++i )
		{
			// 死亡済みの場合は処理しない
			if( mPlayerUnit[i].IsDeath() == true )
			{
				continue;
			}

			// 選択待ち解除
			mPlayerUnit[i].ContinueSelectWait();

			// 選択判定
			mPlayerUnit[i].IsSelectObject(-1,-1);
		}

		// 敵
		for( int i = 0;i < mCountEnemy;++i )
		{
			// 死亡済みの場合は処理しない
			if( mEnemyUnit[i].IsDeath() == true )
			{
				continue;
			}

			// 選択待ち解除
			mEnemyUnit[i].ContinueSelectWait();
		}

		// 敵将
		for( int i = 0;i < mCountGeneral;++i )
		{
			// 死亡済みの場合は処理しない
			if( mGeneralUnit[i].IsDeath() == true )
			{
				continue;
			}

			// 選択待ち解除
			mGeneralUnit[i].ContinueSelectWait();
		}

		// ボス
		for( int i = 0;i < mCountBoss;++i )
		{
			// 死亡済みの場合は処理しない
			if( mBossUnit[i].IsDeath() == true )
			{
				continue;
			}

			// 選択待ち解除
			mBossUnit[i].ContinueSelectWait();
		}

		// ゲームタイマー停止
		mTimeManager.TimerStop();

		// 戦闘を再開する必要があることを伝える
		mBattleContinueFlag = true;
	}

	// クエスト結果の取得
	public eRESULT_TYPE GetQuestResultType()
	{
		return mBattleResult;
	}

	/// <summary>
	/// 2つの数値の間の乱数を取得します。
	/// 最小値 <= 戻値 < 最大値
	/// </summary>
	/// <returns>乱数</returns>
	/// <param name="s">最小値</param>
	/// <param name="e">最大値</param>
	public int GetRandom( int s, int e){
		
		// Returns a value from s up to but not including e, taken from the Mersenne Twister
		// generator in mMTRandom.
		int range = e - s;
		// An empty range returns the lower bound without drawing a number.
		if( range == 0 ){
			return s;
		}
		
		uint rand = mMTRandom.genrand_uint32();
		
		int rand32 = (int)rand;
		rand32 = System.Math.Abs( rand32 ); // ちゃんと読み込めば、0〜0x7fffffff まで値を返してくる

		// The remainder maps the draw into the range. Example: s=3, e=7 and a draw of 10 give 10 %
		// 4 = 2, so the result is 5.
		return ( ( rand32 % range ) + s );
	}

	/// <summary>プレイヤー侍データを取得</summary>
	public sArmyParam GetPlayerArmyParam( int cardID )
	{
		return mArmyParamData[cardID];
	}

	/// <summary>プレイヤー侍を召喚するために必要なコストを取得</summary>
	public int GetArmyCost( int id )
	{
		return( mBattleCardCost[id] );
	}

	/// <summary>プレイヤー侍を召喚するための待ち時間を取得</summary>
	public float GetArmyWait( int id )
	{
		return( mBattleUnitWait[id] );
	}

	/// <summary>プレイヤー侍を召喚するための待ち時間をパーセンテージで取得</summary>
	public float GetArmyRate( int id )
	{
		float rate=0;

		// Gives the fraction of the summon wait still left. Example: 3 remaining of a 12 maximum
		// gives 0.25. 1 means the countdown has just started, and 0 means ready.
		rate=(mBattleUnitWait[id]/(float)mBattleUnitWaitCalcMax[id]);
		
		return( rate );
	}

	public int GetCostLevel()
	{
		return mCostLevel;
	}
	
	public void SetCostLevel( int set )
	{
		mCostLevel = set;
	}
	
	public float GetCostAddRate()
	{
		return mCostAddRate;
	}
		
	public float GetCostAddRateVal()
	{
		// Returns the boost rate step from the common parameters, not the rate currently applied
		// in mCostAddRate.
		return mBattleCommonParam.GetAddBoostRate();
	}

	public void SetCostAddRate( float set )
	{
		// Changing the rate also raises the record flag for an SP boost.
		mRecordSpUp = true;
		mCostAddRate = set;
	}

	public int GetCostNextLevelVal()
	{
		return mCostNextLevelVal;
	}

	public int GetCostAddNextLevelVal()
	{
		return mBattleCommonParam.GetAddBoostSp();
	}

	public void SetCostNextLevelVal( int set )
	{
		mCostNextLevelVal = set;
	}

	public int GetCostCount()
	{
		return mCountCost;
	}
	
	public void SetCostCount( int set )
	{
		mCountCost = set;
	}

	public void AddCostCount( int set )
	{
		mCountCost += set;
		// Additions cannot push the pool above mCountCostNum. A negative argument lowers the pool
		// with no floor here.
		if( mCountCostNum < mCountCost )
		{
			mCountCost = mCountCostNum;
		}
	}

	/// <summary>左端の制限ラインを取得</summary>
	public float GetLimitLeftX()
	{
		// Takes the x of the first limit point the tile map reports.
		return mTileMap.GetPostRaceLimited(0).x;
	}

	// とりあえず取れるようにしている(COMMITTEE)
	public int GetBattleCardCost( int id )
	{
		return mBattleCardCost[id];
	}

	// とりあえず取れるようにしている(COMMITTEE)
	public int GetBattleCardLv( int id )
	{
		// Slot ids above 4 always report level 1 without reading the level array.
		if( id > 4 )
		{
			return 1;
		}
		return mBattleCardLv[id];
	}
	
	// 指定侍の必殺技を打つ
	public void UseSelectBattleSkillPoint( int nSet )
	{
		mBattleSkillPoint[nSet] = 0;
	}

	public void UseBattleSkillPoint()
	{
		// Empties the gauge of the slot in mCardSkillID. UseSelectBattleSkillPoint empties the
		// slot it is given instead.
		mBattleSkillPoint[mCardSkillID] = 0;
	}
	public int GetBattleSkillPoint( int id )
	{
		return mBattleSkillPoint[id];
	}
	public void SetBattleSkillPoint( int id,int val )
	{
		//補正後の値
		int nSetVal = mBattleSkillPoint[id] + val;

		if( nSetVal >= mBattleSkillPointMax[id] )
		{
			mBattleSkillPoint[id] = mBattleSkillPointMax[id];
		}
		else
		{
			if( nSetVal < 0 ){ nSetVal = 0; };	//下限値補正
			mBattleSkillPoint[id] = nSetVal;
		}
	}
	public int GetBattleSkillPointMax( int id )
	{
		return mBattleSkillPointMax[id];
	}
	public bool IsBattleSkillLimit( int id )
	{
		//必殺技ポイントが満タン
		if( mBattleSkillPoint[id] >= mBattleSkillPointMax[id] )
		{
			return true;
		}
		return false;
	}

	// マップ上のタイル情報用（COMMITTEE）
	public void CreateMapList(int nTipMax)
	{
		mMapTipMax = nTipMax;
		// Each tile gets MAP_UNIT_MAX id slots for players and for enemies, plus a running count
		// per tile. The arrays are rebuilt on each call, which drops any earlier contents.
		mMapPlayerID = new int[mMapTipMax,MAP_UNIT_MAX];
		mMapEnemyID = new int[mMapTipMax,MAP_UNIT_MAX];
		mMapPlayerCount = new int[mMapTipMax];
		mMapEnemyCount = new int[mMapTipMax];
		for( int i = 0;i < mMapTipMax;++i )
		{
			mMapPlayerCount[i] = 0;
			mMapEnemyCount[i] = 0;
		}
	}



	//TimeNow作成クラス返却
	public TimerManager GetTimerManager()
	{
		return mTimeManager;
	}

	public void AddDamage()
	{
		// Each shake starts from the origin, so the offset left by a shake that was cut short does
		// not carry into the next one.
		mShakeObj.transform.localPosition = new Vector3( 0,0,0 );
		iTween.ShakePosition( mShakeObj,iTween.Hash("y",10,"time",0.5 ));
		// Records when the half-second shake ends, matching the shake time passed to iTween.
		mDamageShakeTime = mTimeManager.GetFloatTime() + 0.5f;
	}

	//必殺技コンボを設定
	public void SetSkillCombo( int nID )
	{
		//被りが無かった
		if( mBattleSkillComboFlag[nID] == false )
		{
			mBattleSkillComboFlag[nID] = true;
			// Each hit reopens a 10-second window on the game timer.
			mBattleSkillComboTime = mTimeManager.GetFloatTime() + 10.0f;//タイム
			// The multiplier is read before the count goes up, so the first hit uses table entry
			// 0. Example: slots 0, 1 and 2 in turn leave the count at 3 and the rate at entry 2.
			mBattleSkillComboRate = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];
			++mBattleSkillComboCount;


			// 全員コンボ確認
			bool bAll = true;
			for( int i = 0;i < 5;++i )
			{
				if( mBattleSkillComboFlag[i] == false )
				{
					bAll = false;
				}
			}
			// When all five slots are flagged, the full-combo total goes up. The flags stay set,
			// so the next skill from any slot takes the reset branch.
			if( bAll == true )
			{
				++mCountSkillCombo;
			}
		}
		//被ったので初期化して数える
		else
		{
			// Clears every slot before flagging the repeating one, so the chain restarts at count
			// 1 with table entry 0.
			for( int i = 0;i < 5;++i ){ mBattleSkillComboFlag[i] = false; }
			mBattleSkillComboCount = 0;
			mBattleSkillComboFlag[nID] = true;
			mBattleSkillComboTime = mTimeManager.GetFloatTime() + 10.0f;//タイム
			mBattleSkillComboRate = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];
			++mBattleSkillComboCount;
		}


		Debug.Log("==============================");
		Debug.Log("mBattleSkillComboRate = " + mBattleSkillComboRate );
		Debug.Log("==============================");
	}
	//コンボ数を取得
	public int GetSkillComboCount()
	{
		return mBattleSkillComboCount;
	}
	//コンボ倍率を取得
	public float GetSkillComboRate()
	{
		return mBattleSkillComboRate;
	}
	//コンボ中かどうか
	public bool IsSkillCombo()
	{
		// Any hit in the current chain counts as a combo. The count drops back only through the
		// reset branch of SetSkillCombo.
		bool bFlag = ( mBattleSkillComboCount > 0 ) ? true : false;
		return bFlag;
	}

	public void SetBattleClear( bool bGoal=false )
	{
		//周回・参加モードは、全員死亡かTimeUpがない場合、処理しない
		if( mArenaModeFlag == true || mTowerModeFlag == true )
		{
			// Starts by assuming every player unit is dead. Any living unit clears the assumption.
			bool flg = true;
			for( int i=0; i<mCountPlayer; ++i )
			{
				if( !mPlayerUnit[i].IsDeath() )
				{
					flg = false;
				}
			}
			// In arena or tower mode, a wipe or an expired timer makes this call do nothing. The
			// result stays as it was, and no unit is told the game ended.
			if( flg == true || GetTimerManager().IsTimeEnd() == true )
			{
				// 周回・闘技場のリザルト遷移が制御不能に陥るのを防ぎます。
				return;
			}
		}

		// Only the first successful call stores the goal flag and ends every unit. Later calls
		// keep those as they were.
		if( mBattleResult != eRESULT_TYPE.eSUCCESS )
		{
			mGoalEnd = bGoal;
			for( int i = 0;i < mCountPlayer;++i )
			{
				mPlayerUnit[i].SetGameEnd();
			}
			for( int i = 0;i < mCountEnemy;++i )
			{
				mEnemyUnit[i].SetGameEnd();
			}
			for( int i = 0;i < mCountGeneral;++i )
			{
				mGeneralUnit[i].SetGameEnd();
			}
			for( int i = 0;i < mCountBoss;++i )
			{
				mBossUnit[i].SetGameEnd();
			}
		}

		mBattleResult = eRESULT_TYPE.eSUCCESS;
	}

	public void SetBattleGameOver()
	{
		mBattleResult = eRESULT_TYPE.eFAILURE;
	}

	/// <summary>バトル開始の処理が終わったのでTrueにする</summary>
	public void SetBattleStartInitEnd()
	{
		mBattleStartInitEndFlag = true;
		// Hides the waiting panel and starts the effect object. SetBattleInitData must already
		// have created that object, or mGameSceneEffect is unset.
		mWaitPanelObj.SetActive( false );

		// 演出フレームワール設定
		mGameSceneEffect.SetActive( true );
		mGameSceneEffect.DrawStart();

		// GvGとかの時は初期化完了時にコメントをだす
		if( mGvGModeFlag == true || mArenaModeFlag == true || mTowerModeFlag == true )
		{
			// GvG, arena and tower battles show both sides' opening comments. Only arena and tower
			// also run the duel setup and start moving.
			mGvGPlayerComment.SetStartComment();
			mGvGEnemyComment.SetStartComment();

			// とりあえず言語移動はアリーナのみ
			if( mArenaModeFlag == true || mTowerModeFlag == true )
			{
				SetBattleDuelInit();
				mArenaMoveStart = true;
			}
		}

		// Bossダイアログの場合は下記処理は飛ばす
		if( mBattleRoot.mLastBossBattle == false )
		{
			// 必殺技許可
			mAudioManager.PlaySe( 29 );
		}

		//曲の再生
		mAudioManager.SetLoopBgm( true );
		// Plays BGM slot 0, which SetBattleInitData filled with the main battle clip.
		mAudioManager.PlayBgm(0);
	}

	/// <summary>初期データの生成</summary>
	public void SetBattleInitData()
	{
		// 演出用フレームワールの作成
		GameObject obj = GameObject.Instantiate( mBattleRoot.mInitEffectObj,new Vector3( 0.0f,0.0f,0.0f ),Quaternion.identity );
		// After the object is placed under the UI panel, its local position, scale and rotation
		// are reset so the instance sits at the panel's origin.
		obj.transform.parent = mUIPanelObj.transform;
		obj.transform.localPosition = new Vector3( 0.0f,0.0f,0.0f );
		obj.transform.localScale = new Vector3( 1.0f,1.0f,1.0f );
		obj.transform.rotation = Quaternion.Euler( 0.0f,0.0f,0.0f );

		mGameSceneEffect = obj.GetComponent<GameSceneEffect>();

		// 曲の作成
		mAudioManager.mBgmClip[0] = mBattleRoot.mMainBgmClip;
		// Slot 0 holds the main battle music and slot 1 the boss music.
		mAudioManager.mBgmClip[1] = mBattleRoot.mBossBgmClip;
	}

	/// <summary>コンテニュー時の初期設定</summary>
	public void SetBattleContinueSelect()
	{
		// 待ちコストの初期化と必殺技ポイントをリセットさせる
		for ( int i = 0; i < 5; ++i )
		{
			// A continue makes all five slots summonable at once and fills every skill gauge.
			mBattleUnitWait[i] = 0;
			mBattleSkillPoint[i] = mBattleSkillPointMax[i];
		}

		// コンテニュー回数の補正
		if ( mContinueCount >= 4 )
		{
			// Continues past the fifth all use table entry 4, which keeps the index inside
			// BATTLE_CONTINUE_TBL.
			mContinueCount = 4;
		}

		// 出撃コストの計算
		float fStartCost = ( mStartCost * BattleContinue.BATTLE_CONTINUE_TBL[mContinueCount] );
		// The counter advances after the factor is read, so the first continue uses entry 0.
		++mContinueCount;
		
		// 残りコストをコンテニュー位置の出撃コストと同じにしておく
		mCountCost = (int)fStartCost;

		// The pool is capped at mCountCostNum here too.
		if( mCountCostNum < mCountCost )
		{
			mCountCost = mCountCostNum;
		}
		
		// タイムを再開
		mTimeManager.TimerStart();
		
		// 戦闘再開
		mBattleContinueFlag = false;
	}
	
	/// <summary>コンテニュー後のSPを計算</summary>
	public int GetContinueAfterSp()
	{
		// 出撃コストの取得
		int nContinueCount = mContinueCount;
		// Repeats SetBattleContinueSelect's calculation without changing the counter. The result
		// is the pool the next continue will grant.
		if ( nContinueCount >= 4 )
		{
			nContinueCount = 4;
		}
		
		// 出撃コストの計算
		float fStartCost = ( mStartCost * BattleContinue.BATTLE_CONTINUE_TBL[nContinueCount] );
		int nCostCount = (int)fStartCost;
		if( mCountCostNum < nCostCount )
		{
			nCostCount = mCountCostNum;
		}

		return nCostCount;
	}

	/// <summary>
	/// ポイントアイテムを作成する
	/// 0 : Gold     , 1 : Yuni , 2 : Bedge
	/// 3 : Item     , 4 : SP   , 5 : Skill
	/// 6 : Portion  , 7 : Orb  , 8 : Soul
	/// 9 : Seed     , 10: Event, 
	/// </summary>
	public void SetPointCreate( BattlePointItem.ePOINT_TYPE eType,int nPoint,Vector2 vPos,int nRarity=0 )
	{
		// Item and badge amounts mark a missing entry with -1, so zero still spawns one, and the
		// rarity is passed through.
		if( eType == BattlePointItem.ePOINT_TYPE.TYPE_ITEM ||
		    eType == BattlePointItem.ePOINT_TYPE.TYPE_BADGE )
		{
			// アイテム、バッチは-1で存在しない
			if( nPoint >= 0 )
			{
				mPointItemManager.PointItemCreate( eType,nPoint,vPos,nRarity );
			}
		}
		else
		{
			// それ以外は0で
			if( nPoint > 0 )
			{
				mPointItemManager.PointItemCreate( eType,nPoint,vPos,0 );
			}
		}
	}
	
	/// <summary>イベントアイテムを作成する</summary>
	public void SetEventCreate( Vector2 vPos )
	{
		mPointItemManager.EventItemCreate( vPos );
	}
	
	/// <summary>演出用フレームワール取得</summary>
	public GameSceneEffect GetGameSceneEffect()
	{
		return mGameSceneEffect;
	}



	/// <summary>ゲーム開始時の通信を開始する</summary> 
	public void SetStartOrder()
	{
		// チュートの場合はここで終了
		if( mBattleTutorialFlag == true )
		{
			// The tutorial makes no request and marks the start connection as finished at once.
			mStartConnectFlag = true;
			return;
		}

		// メソッド設定
		WaitIcon.Go(0f);
		// Both flags stay in this state until the callback succeeds. On an error code they are
		// never cleared, and the error window handles the flow.
		mConnectWaitFlag = true;		// 通信終了待ち設定
		mStartConnectFlag = false;		// 通信終了フラグ設定
		dataContainer.Cm.setTask( dataContainer.Con.ProcessQuest2( dataContainer.StorySkip,(processQuestRes) => 
		                                                                    {
			if( processQuestRes.Rescode == 0 )
			{
				mStartConnectFlag = true;		// 通信終了フラグ解除
				mConnectWaitFlag = false;		// 通信終了待ち解除
				dataContainer.Cm.finish();
				WaitIcon.Stop();
			}
			else
			{
				// A non-zero result code opens the battle error window instead of completing the
				// start.
				CreateErrorBattleResultWindow( mBattleRoot.gameObject,string.Empty );
			}
			
			// Runs after both outcomes, so a story-skip request is used at most once.
			dataContainer.StorySkip = -1;	// スキップは終了
		},CreateErrorWindow( this.SetStartOrder,mBattleRoot.gameObject ),()=>{},WaitIcon.Progress) );
	}

	/// <summary>ゲーム開始の通信（デュエル用）</summary> 
	public void SetDuelStartOrder()
	{	
		// チュートの場合はここで終了
		if( mBattleTutorialFlag == true )
		{
			mStartConnectFlag = true;
			return;
		}
		
		// とりあえずスパーリングなどは出来ない
		if( dataContainer.IsSparring == true )
		{
			// Sparring sends no request and counts as finished at once, with no wait.
			mConnectWaitFlag = false;
			mStartConnectFlag  = true;
			return;
		}
		
		// メソッド設定
		WaitIcon.Go(0f);
		mConnectWaitFlag = true;		// 通信終了待ち設定
		mStartConnectFlag = false;		// 通信終了フラグ設定
		// Follows the same flag and error pattern as SetStartOrder, but makes the duel request and
		// has no story-skip handling.
		dataContainer.Cm.setTask( dataContainer.Con.DuelProcessQuest((DuelProcessQuestRes) => 
		                                                                      {
			if( DuelProcessQuestRes.Rescode == 0 )
			{
				mStartConnectFlag = true;		// 通信終了フラグ解除
				mConnectWaitFlag = false;		// 通信終了待ち解除
				dataContainer.Cm.finish();
				WaitIcon.Stop();
			}
			else
			{
				CreateErrorBattleResultWindow( mBattleRoot.gameObject,string.Empty );
			}
		},CreateErrorWindow( this.SetDuelStartOrder,mBattleRoot.gameObject ),()=>{},WaitIcon.Progress) );
	}	
	
	/// <summary>ゲーム開始の通信</summary> 
	public void SetTowerStartOrder()
	{
		if( mBattleTutorialFlag == true )
		{
			mStartConnectFlag = true;
			return;
		}
		
		// メソッド設定
		WaitIcon.Go(0f);
		mConnectWaitFlag = true;		// 通信終了待ち設定
		mStartConnectFlag = false;		// 通信終了フラグ設定
		// Follows the same flag and error pattern as SetStartOrder, but makes the tower request.
		dataContainer.Cm.setTask( dataContainer.Con.TowerProcessQuest((TowerProcessQuestRes) => 
	    {
			if( TowerProcessQuestRes.Rescode == 0 )
			{
				mStartConnectFlag = true;		// 通信終了フラグ解除
				mConnectWaitFlag = false;		// 通信終了待ち解除
				dataContainer.Cm.finish();
				WaitIcon.Stop();
			}
			else
			{
				CreateErrorBattleResultWindow( mBattleRoot.gameObject,string.Empty );
			}
		},CreateErrorWindow( this.SetTowerStartOrder,mBattleRoot.gameObject ),()=>{},WaitIcon.Progress) );
	}
	
	/// <summary>開始時の通信が終わったか</summary>
	public bool IsEndStartConnect()
	{
		// Polled after a start order. It is true once the server accepts the start, or at once for
		// the tutorial and sparring.
		return mStartConnectFlag;
	}

	void _RankEventCall()
	{
		const int RANK_04 = 4;
		const int RANK_10 = 10;

		// Each rank threshold fires its tracking event only when this clear crosses it. A jump
		// from rank 3 to rank 10 fires both.
		if( mBeforUserLv < RANK_04  &&  mAfterUserLv >= RANK_04 )
		{
			// ユーザがプレイヤーランク４になると呼ばれる
			Partytrack.sendEvent(47608);
		}
		if( mBeforUserLv < RANK_10  &&  mAfterUserLv >= RANK_10 )
		{
			// ユーザがプレイヤーランク10になると呼ばれる
			Partytrack.sendEvent(38234);
		}
	}

	/// <summary>ゲームクリア時の通信を開始する</summary>
	public void SetClearOrder()
	{
		// タップさせないようにするために，WaitIconを呼び出す必要がある
		// ゲームクリアの演出がないため，適当な待ち時間を設ける.
		WaitIcon.Go( 0.8f );
		
		// メソッド設定
		mConnectWaitFlag = true;		// 通信終了待ち設定
		mClearConnectFlag = false;		// 通信終了フラグ設定
		// Sends the quest id, the elapsed time, three per-kind defeat counts, the skill defeat
		// count and the full-combo count.
		dataContainer.Cm.setTask( dataContainer.Con.ClearQuest(dataContainer.QuestInfo.id,
		                                                                 mTimeManager.GetIntTime(),
		                                                                 mCountRecordEnemy[0],mCountRecordEnemy[1],
		                                                                 mCountRecordEnemy[2],mCountSkillCrushingEnemy,
		                                                                 mCountSkillCombo,
		                                                                 (clearQuestRes) => 
		                                                                 {
			if( clearQuestRes.Rescode == 0 )
			{
				dataContainer.IsEncountRaid = clearQuestRes.IsEncountRaid;

				//リザルトデータを作成
				mBeforeUserExp = dataContainer.UserBase.exp;
				mAfterUserExp = clearQuestRes.UserBase[0].exp;
				// The old values are read from dataContainer before SetUserBase replaces them
				// below. The same holds for mLevelUpVal and mBeforeUserBase.
				mBeforUserLv = dataContainer.UserBase.rank;
				mAfterUserLv = clearQuestRes.UserBase[0].rank;

				// ランク関連のイベント呼び出し
				_RankEventCall();
				
				//今のレベルに必要な経験値の値を減算して純粋な現在の経験値を出す
				int nBaseExp = dataContainer.UserExpTbl[ mBeforUserLv-1 ].total;
				int nExp = mBeforeUserExp - nBaseExp;
				int nNextExp = dataContainer.UserExpTbl[ mBeforUserLv ].total - nBaseExp;
				// Exp at or below the rank's base shows as an empty gauge.
				if( nExp > 0 )
				{
					mBeforeUserGageRate = nExp / (float)nNextExp;
				}
				else
				{
					mBeforeUserGageRate = 0.0f;
				}
				
				nBaseExp = dataContainer.UserExpTbl[ mAfterUserLv-1 ].total;
				nExp = mAfterUserExp - nBaseExp;
				nNextExp = dataContainer.UserExpTbl[ mAfterUserLv ].total - nBaseExp;
				if( nExp > 0 )
				{
					mAfterUserGageRate = nExp / (float)nNextExp;
				}
				else
				{
					mAfterUserGageRate = 0.0f;
				}
				
				//レベルアップ値を計算する
				mLevelUpVal = clearQuestRes.UserBase[0].rank - dataContainer.UserBase.rank;
				//レベルアップがあるかどうか
				if( mLevelUpVal > 0 )
				{
					mLevelUpFlag = true;
				}

				//ボーナスがあるかどうか
				if( clearQuestRes.TimebonusMoney > 0 ||
				    clearQuestRes.TimebonusOrb > 0 )
				{
					mTimeBonusFlag = true;
					mTimeBonusYuni = clearQuestRes.TimebonusMoney;
					mTimeBonusOrb = clearQuestRes.TimebonusOrb;
				}
				
				//前のユーザ情報のコピー
				mBeforeUserBase = dataContainer.UserBase;
			
				//ここでカード経験値計算
				int nCardCnt = 0;
				// The four deck slots are walked in order. nCardCnt advances only for occupied
				// slots, so the server lists are read as packed. Example: if slots 0 and 2 are
				// used, slot 2 reads entry 1.
				for ( int i = 0; i < 4; i++ )
				{
					if ( dataContainer.GetUserDeckCard( dataContainer.QuestActiveDeckID, i) != null )
					{
						//リザルトボードのカード経験値
						mBeforeExp[i] = clearQuestRes.LvUpCardList[nCardCnt].prev_exp;
						mAfterExp[i] = mBeforeExp[i] + clearQuestRes.LvUpCardList[nCardCnt].get_exp;

						//レベル
						mBeforeCardLv[i] = dataContainer.QuestCardList[nCardCnt].level;
						mAfterCardLv[i] = clearQuestRes.LvUpCardList[nCardCnt].after_lv;
						mCardMaxLv[i] = dataContainer.QuestCardList[nCardCnt].max_level;

						//絆Lv情報
						mPrevFavoriteLv[i] = clearQuestRes.LvUpCardList[nCardCnt].prev_favorite_lv;
						mPrevFavoriteExp[i] = clearQuestRes.LvUpCardList[nCardCnt].prev_favorite_exp;
						mPrevFavoriteExpMax[i] = clearQuestRes.LvUpCardList[nCardCnt].prev_favorite_exp_max;
						mPrevFavoriteExpMin[i] = clearQuestRes.LvUpCardList[nCardCnt].prev_favorite_exp_min;

						mAfterFavoriteLv[i] = clearQuestRes.LvUpCardList[nCardCnt].after_favorite_lv;
						mAfterFavoriteExp[i] = clearQuestRes.LvUpCardList[nCardCnt].after_favorite_exp;
						mAfterFavoriteExpMax[i] = clearQuestRes.LvUpCardList[nCardCnt].after_favorite_exp_max;

						//リワード
						mFavoriteRewardList[i] = clearQuestRes.LvUpCardList[nCardCnt].favorite_reward_list;

						// パーティ編集で若侍化した侍がヘタっているのを回避
						if ( mAfterCardLv[i] == 0 )
						{
							// An after level of 0 falls back to the level before the battle, so
							// the gauge lookup below does not index entry -1.
							mAfterCardLv[i] = mBeforeCardLv[i];
						}
						
						//経験値ゲージ割合設定
						//今のレベルに必要な経験値の値を減算して純粋な現在の経験値を出す
						int nCardBaseExp = dataContainer.ExpTbl[ mBeforeCardLv[i]-1 ].total;
						int nCardExp = mBeforeExp[i] - nCardBaseExp;
						int nCardNextExp = dataContainer.ExpTbl[ mBeforeCardLv[i] ].total - nCardBaseExp;
						if( nCardExp > 0 )
						{
							mBeforeGageRate[i] = nCardExp / (float)nCardNextExp;
						}
						else
						{
							mBeforeGageRate[i] = 0.0f;
						}
						
						nCardBaseExp = dataContainer.ExpTbl[ mAfterCardLv[i]-1 ].total;
						nCardExp = mAfterExp[i] - nCardBaseExp;
						nCardNextExp = dataContainer.ExpTbl[ mAfterCardLv[i] ].total - nCardBaseExp;
						if( nCardExp > 0 )
						{
							mAfterGageRate[i] = nCardExp / (float)nCardNextExp;
						}
						else
						{
							mAfterGageRate[i] = 0.0f;
						}												

						nCardCnt++;
					}
				}			

				//絆Exp
				mFavoriteExp = clearQuestRes.LvUpUser[0].get_favorite_exp;

				//MAXフレンド数だけ残しておいてリザルトのフレンドアイテムゲット画面で対象のフレンドがユーザのフレンドリストにいるかどうか
				//いなかったらフレンド加算がないということで演出しない
				mBeforeFriendNum = clearQuestRes.LvUpUser[0].before_friend_max;
				mAfterFriendNum = clearQuestRes.LvUpUser[0].after_friend_max;
								
				// ⇒PersistData.Load()
				// ここでは何もせずpublicなメンバ変数にサーバから返ってきた情報を格納する。
				// ローカルに保持しているデータの保存先は、あくまでPersistDataが行うべき処理なので、クラスの分担に注意する。
				// ここでは、サーバから受け取ったexe情報を適切な保存先に格納し直すのが責務である。
				
				// ユーザ情報
				dataContainer.SetUserBase( clearQuestRes.UserBase[0] );
				
				// Logs the stamina the server returned, after the user data has been replaced.
				Debug.Log("ClearQUest HP =" + dataContainer.UserBase.hp );
				
				// ユーザカード情報
				dataContainer.UserCardList = clearQuestRes.UserCardList.ToArray();

				// ユーザの編成情報
				dataContainer.UserDeckList = clearQuestRes.UserDeckList.ToArray();
				// Replaces the stored deck list, then hands it to UpdateUserDeck.
				dataContainer.UpdateUserDeck( dataContainer.UserDeckList );

				// 状態を切り替える
				mClearConnectFlag = true;
				// The clear is marked done only after all result data is stored. IsEndClearConnect
				// also waits on the record order started next.
				mConnectWaitFlag = false;
				dataContainer.Cm.finish();
				WaitIcon.Stop();

				// レベル情報を送るが基本的にここからは結果は受け取らない
				SetRecordOrder( true );
			}
			else
			{
				CreateErrorBattleResultWindow( mBattleRoot.gameObject,string.Empty );
			}
		}, CreateErrorWindow( this.SetClearOrder,mBattleRoot.gameObject ), ()=>{}, WaitIcon.Progress ) );
	}

	/// <summary>ゲームクリアの通信が終わったか</summary>
	public bool IsEndClearConnect()
	{
		// Both the clear request and the record request must have finished.
		if( mClearConnectFlag == true &&
		    mRecordConnectFlag == true )
		{
			return true;
		}
		return false;
	}

	/// <summary>ゲームクリア時の通信を開始する（GVG専用）</summary>
	public void SetGvGClearOrder( bool _dead=false )
	{
		// メソッド設定
		WaitIcon.Go(0f);
		mConnectWaitFlag = true;		// 通信終了待ち設定
		mClearConnectFlag = false;		// 通信終了フラグ設定
		// This flag is never cleared here, so IsGvGConnectOrder stays true once a GvG clear has
		// been sent.
		mGvGConnectOrderFlag = true;	// GvG送信フラグ設定	

		// ダメージの集計
		// ダメージ初期値になっていなかったら集計する
		int nGvgJuelDamage = -1;
		// A mGvGDamage of -1 skips the recount, and -1 is sent as is. Any other value is
		// recomputed from the enemies.
		if( mGvGDamage != -1 )
		{
			mGvGDamage = 0;
			for( int i = 0;i < mCountEnemy;i++ )
			{
				// 残りHPがある場合はHPの差し引き値を足す
				if( mEnemyUnit[i].GetHp() > 0 )
				{
					// A living enemy adds the HP it has lost.
					mGvGDamage += mEnemyUnit[i].GetMaxHp() - mEnemyUnit[i].GetHp();
				}
				// すでに死亡している場合はHP全部を足す
				else if( GetNowWave() >= mEnemyUnit[i].GetWaveNo() )
				{
					mGvGDamage += mEnemyUnit[i].GetMaxHp();
				}
			}
			// とりあえず0にならないように補正
			if( mGvGDamage == 0 )
			{
				// A recount that comes to zero is sent as 1.
				mGvGDamage = 1;
			}
		}

		// 宝ダメージの計算
		for (int i = 0; i < mCountEnemy; i++)
		{
			// Only the first treasure enemy is used, and the loop breaks after it.
			if ( mEnemyUnit[ i ].GetArmyParam().paramID == GVGInfo.ENEMY_JUEL )
			{
				int nJuelHp = mEnemyUnit[i].GetHp();
				if ( nJuelHp < 0 )
				{
					// Overkill is clamped so the damage never goes past the remaining HP.
					nJuelHp = 0;
				}
				
				// server側に状態が伝わっていないから直前の値をとる
				int nLastJuelHp = 0;
				for ( int j = 0; j < dataContainer.QuestEnemyList.Length; j++ )
				{
					if ( dataContainer.QuestEnemyList[j].id == GVGInfo.ENEMY_JUEL )
					{
						// The HP stored from the quest data is the last value the server has. The
						// damage this battle is that value minus the current HP.
						nLastJuelHp = dataContainer.QuestEnemyList[j].last_hp;
						break;
					}
				}

				nGvgJuelDamage = ( nLastJuelHp - nJuelHp );

				// 念のために最大体力が0以下の場合は直前の体力をダメージにする
				if ( mEnemyUnit[i].GetMaxHp() <= 0 )
				{
					nGvgJuelDamage = nLastJuelHp;
				}
				
				break;
			}
		}
		
		// バトル突入演出再生からの通信なので、ここから状態が戻るのはない
		mGvgJuelDamage = ( ( nGvgJuelDamage > 0 ) && !_dead );
		// Sends the elapsed time, the total damage and the treasure damage. The retry handler
		// below repeats the call with the same death flag.
		dataContainer.Cm.setTask( dataContainer.Con.ClearGvgQuestEx
		                              (mTimeManager.GetIntTime(), mGvGDamage, nGvgJuelDamage, (ClearGvgQuestExRes) => 
		{
			if( ClearGvgQuestExRes.Rescode == 0 )
			{
				// 可変値取得
				{
					// 攻略モードか占領モードか
					if( ClearGvgQuestExRes.GvgQuestResult[0].map_attack_state == 0 ||
					    ClearGvgQuestExRes.GvgQuestResult[0].map_attack_state == 1 )
					{
						// Attack states 0 and 1 both set the attack flag. Any other state clears
						// it.
						mGvgAttackFlag = true;
					}
					else
					{
						mGvgAttackFlag = false;
					}

					// GVGギルドポイント計算結果
					mGvgBasePoint   = ClearGvgQuestExRes.GvgQuestResult[0].gvg_point_base;		// 基本討伐ポイント
					if( dataContainer.GvgQuestTargetId == 1L ||
					    dataContainer.GvgQuestTargetId == 11L )
					{
						// For target ids 1 and 11 the base points come from battue_bonus instead
						// of gvg_point_base.
						mGvgBasePoint = ClearGvgQuestExRes.GvgQuestResult[0].battue_bonus;		// 城外の場合は数値が違う
					}
					mGvgTimeBonus   = ClearGvgQuestExRes.GvgQuestResult[0].time_bonus;			// タイムボーナス
					mGvgComboBonus  = ClearGvgQuestExRes.GvgQuestResult[0].combo_bonus;			// コンボボーナス
					mGvgBringBonus  = 1;														// つれてきてボーナス(1か2)
					mGvgCompBonus   = ClearGvgQuestExRes.GvgQuestResult[0].bring_bonus;			// つれてきてボーナス
					if( ClearGvgQuestExRes.GvgQuestResult[0].is_bring != 0 )
					{
						// A non-zero is_bring doubles the bring bonus from 1 to 2.
						mGvgBringBonus = 2;														// もしフラグが立っていたら2
					}
					mGvgUnitBonus   = ClearGvgQuestExRes.GvgQuestResult[0].unit_bonus;			// 若侍ボーナス
					mGvgDeckBonus   = ClearGvgQuestExRes.GvgQuestResult[0].gvg_deck_bonus;		// GvG編めボーナス
					mGvgPoint       = ClearGvgQuestExRes.GvgQuestResult[0].gvg_point_total;		// ギルドポイント
					mGvgDamageBonus = ClearGvgQuestExRes.GvgQuestResult[0].damage_bonus;		// 宝ダメージボーナス

					Debug.Log("=====================GVG=======================");
					Debug.Log("mGvgBasePoint = " + mGvgBasePoint );
					Debug.Log("mGvgTimeBonus = " + mGvgTimeBonus );
					Debug.Log("mGvgComboBonus = " + mGvgComboBonus );
					Debug.Log("mGvgBringBonus = " + mGvgBringBonus );
					Debug.Log("mGvgUnitBonus = " + mGvgUnitBonus );
					Debug.Log("mGvgDeckBonus = " + mGvgDeckBonus );
					Debug.Log("mGvgCompBonus = " + mGvgCompBonus );
					Debug.Log("mGvgPoint = " + mGvgPoint );
					Debug.Log("=====================GVG=======================");
				}
				
				// 通信が終わったらフラグを書き換える
				mClearConnectFlag = true;
				mConnectWaitFlag = false;
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				
				// 絶対に通信が成功するであろうタイミングなのでレベル情報のみ送る
				SetRecordOrder( false );
			}
			else
			{
				// 通信失敗のエラーを出す
				CreateErrorGVGBattleResultWindow( mBattleRoot.gameObject,ClearGvgQuestExRes.Rescode );
			}
		}, CreateErrorWindow( ()=>{ SetGvGClearOrder(_dead); },mBattleRoot.gameObject ), ()=>{}, WaitIcon.Progress ) );
	}

	/// <summary>GvGクリアの通信が送信されたか</summary>
	public bool IsGvGConnectOrder()
	{
		// True from the moment SetGvGClearOrder starts its request, whatever the reply.
		return mGvGConnectOrderFlag;
	}
}
