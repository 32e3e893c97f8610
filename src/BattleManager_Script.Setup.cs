/*
 * Builds the whole battle scene once when Unity calls Start. It creates helper objects and
 * managers first, then loads shared prefabs and parameter tables, then per-slot counters,
 * mode-specific extras, audio, and the player units with their copies, and finally the UI and
 * timing settings that depend on the mode and the saved options. Five player slots run through
 * parallel arrays indexed 0 to 4, and slot 4 is treated as the friend unit. GvG and matchless
 * helpers are appended after them in mPlayerUnit through the shared mCountPlayer cursor. Mode
 * flags decide which blocks run, and several blocks overwrite values set earlier, so the order of
 * steps matters.
 */
using UnityEngine;

//=========================================================
// バトルマネージャー
//---------------------------------------------------------
public partial class BattleManager_Script : MonoBehaviour
{
	//---------------------------------------------------------
	//Start()
	//---------------------------------------------------------
	void Start()
	{
		
		// Writes the GvG support answer chat id to the log between two marker lines, before any
		// setup runs.
		Debug.Log("=====================CHAT================================");
		Debug.Log(dataContainer.GvgGetSupportAnswerChatId);
		Debug.Log("=====================CHAT================================");
		
		//---------------------------------------------------------
		// シェイクオブジェクト
		//---------------------------------------------------------
		mShakeObj = new GameObject();
		// The shake holder is an empty object with no component added; its name is the only setup
		// it gets in this method.
		mShakeObj.name = "ShakeObject";
		
		//スキルダメージオブジェクト(仮)
		mSkillDamageObj = new GameObject();
		mSkillDamageObj.name = "SkillDamageObject";
		// The component is added and then fetched back with GetComponent, so mSkillDamage holds
		// the instance that lives on the new object.
		mSkillDamageObj.AddComponent<BattleSkillDamage>();
		mSkillDamage = mSkillDamageObj.GetComponent<BattleSkillDamage>();
		// Both managers are read from this same GameObject, so EffectManager_Script and
		// PointItemManager must sit beside this script; otherwise GetComponent returns null and
		// the following call throws.
		mEffManagerScript = GetComponent<EffectManager_Script>();
		mEffManagerScript.LoadSetting(mPanelMainObj, mUIPanelObj, mUICamera);
		mPointItemManager = GetComponent<PointItemManager>();
		mPointItemManager.FirstInit(mBattleRoot.mGetEventFlag);

		// Init runs only after every reference below has been assigned, so any new reference the
		// skill production manager needs belongs above that call; the camera mover is taken from
		// tPanelMain.
		mSkillProductionManager.mBattleManager = this;
		mSkillProductionManager.mCameraMain = mCameraMain;
		mSkillProductionManager.mMoveCamera = tPanelMain.GetComponent<MoveCamera_Script>();
		mSkillProductionManager.mUIRoot = mUIRoot;
		mSkillProductionManager.mChrCutInCamera = mChrCutInCamera;
		mSkillProductionManager.mCutInChrManager = mCutInChrManager;
		mSkillProductionManager.mFinishCutInCamera = mFinishCutInCamera;
		mSkillProductionManager.mCutInFinishManager = mCutInFinishManager;
		mSkillProductionManager.Init();
		
		//----------------------------
		// タイルマップ追加
		//----------------------------
		mTileMap.gameObject.SetActive(true);

		//---------------------------------------------------------
		// 汎用データセット
		//---------------------------------------------------------
		mIconObj		= mBattleRoot.mCommonDataObj[0];
		// Shared prefabs are taken from fixed positions in mCommonDataObj, so this mapping must
		// match how that array is filled. Indices 8 to 11, 13 and 15 are not read here.
		mHpBarObj		= mBattleRoot.mCommonDataObj[1];
		mBulletObj		= mBattleRoot.mCommonDataObj[2];
		mDamageObj		= mBattleRoot.mCommonDataObj[3];
		mIncomingObj	= mBattleRoot.mCommonDataObj[4];
		mElementObj		= mBattleRoot.mCommonDataObj[5];
		mEffectObj		= mBattleRoot.mCommonDataObj[6];
		mNameObj		= mBattleRoot.mCommonDataObj[7];
		mHealObj		= mBattleRoot.mCommonDataObj[12];
		mTargetObj			= mBattleRoot.mCommonDataObj[14];
		if( mBattleRoot.mUseUnitSlow ){
			// Each status overlay prefab is taken only when its mUseUnit flag is on, and the field
			// is set to null otherwise. The indices do not follow the field order: attack down
			// reads 21 while defence up reads 20.
			mSlowObj		= mBattleRoot.mCommonDataObj[16];
		} else {
			mSlowObj = null;
		}
		if( mBattleRoot.mUseUnitDark ){
			mDarkObj		= mBattleRoot.mCommonDataObj[17];
		} else {
			mDarkObj = null;
		}
		if( mBattleRoot.mUseUnitBarrier ){
			mBarrierObj		= mBattleRoot.mCommonDataObj[18];
		} else {
			mBarrierObj		= null;
		}
		if( mBattleRoot.mUseUnitAtkUp ){
			mAtkUpObj		= mBattleRoot.mCommonDataObj[19];
		} else {
			mAtkUpObj		=  null;
		}
		if( mBattleRoot.mUseUnitAtkDown ){
			mAtkDownObj		= mBattleRoot.mCommonDataObj[21];
		} else {
			mAtkDownObj		= null;
		}
		if( mBattleRoot.mUseUnitDefUp ){
			mDefUpObj		= mBattleRoot.mCommonDataObj[20];
		} else {
			mDefUpObj		= null;
		}
		if( mBattleRoot.mUseUnitDefDown ){
			mDefDownObj		= mBattleRoot.mCommonDataObj[22];
		} else {
			mDefDownObj		= null;
		}
		if( mBattleRoot.mUseUnitAtkSlow ){
			mAtkSlowObj		= mBattleRoot.mCommonDataObj[23];
		} else {
			mAtkSlowObj		= null;
		}
		if( mBattleRoot.mUseUnitCover ){
			mCoverObj		= mBattleRoot.mCommonDataObj[24];
		} else {
			mCoverObj		= null;
		}
		
		//---------------------------------------------------------
		// パラメータ関連
		//---------------------------------------------------------
		mBattleCommonParam.SetBattleCommonParamData();
		// The common parameters are loaded before anything else uses them. The wave time, boost
		// values and rarity costs further down are only requested from mBattleCommonParam after
		// this call.
		mUnitAffinity.SetAffinityData();
		mElementAffinity.SetAffinityData();
		mSkillMenuSelect.InitSet();
		
		//----------------------------
		// バトル管理初期化
		//----------------------------
		mNextWaveTime				 = mBattleCommonParam.GetBaseWaveTime(); 
		// These are per-slot counters for the five player slots. Card level starts at 1, wait at 0
		// and wait maximum at MAP_UNIT_MAX. Occupied slots have their wait maximum replaced by a
		// rarity-based value in the TP cost loop further down.
		mBattleCardLv[0]			 = 1;
		mBattleCardLv[1]			 = 1;
		mBattleCardLv[2]			 = 1;
		mBattleCardLv[3]			 = 1;
		mBattleCardLv[4]			 = 1;
		mBattleUnitWait[0]			 = 0;
		mBattleUnitWait[1]			 = 0;
		mBattleUnitWait[2]			 = 0;
		mBattleUnitWait[3]			 = 0;
		mBattleUnitWait[4]			 = 0;
		mBattleUnitWaitCalcMax[0]	 = MAP_UNIT_MAX;
		mBattleUnitWaitCalcMax[1]	 = MAP_UNIT_MAX;
		mBattleUnitWaitCalcMax[2]	 = MAP_UNIT_MAX;
		mBattleUnitWaitCalcMax[3]	 = MAP_UNIT_MAX;
		mBattleUnitWaitCalcMax[4]	 = MAP_UNIT_MAX;
		mBattleSkillPoint [0]		 = 0;
		mBattleSkillPoint [1]		 = 0;
		mBattleSkillPoint [2]		 = 0;
		mBattleSkillPoint [3]		 = 0;
		mBattleSkillPoint [4]		 = 0;
		// The skill gauge maximum is the slot's skill cost. A cost of zero or below is replaced by
		// 100, and that gauge starts full. For example, paramCost 0 gives max 100 and point 100,
		// while paramCost 250 gives max 250 and point 0.
		mBattleSkillPointMax[0]		 = mBattleRoot.mPlayerSkillParam[0].paramCost;
		mBattleSkillPointMax[1]		 = mBattleRoot.mPlayerSkillParam[1].paramCost;
		mBattleSkillPointMax[2]		 = mBattleRoot.mPlayerSkillParam[2].paramCost;
		mBattleSkillPointMax[3]		 = mBattleRoot.mPlayerSkillParam[3].paramCost;
		mBattleSkillPointMax[4]		 = mBattleRoot.mPlayerSkillParam[4].paramCost;
		if( mBattleSkillPointMax[0] <= 0 ){
			mBattleSkillPointMax[0]	 = 100;
			mBattleSkillPoint [0]	 = mBattleSkillPointMax[0];
		}
		if( mBattleSkillPointMax[1] <= 0 ){
			mBattleSkillPointMax[1]	 = 100;
			mBattleSkillPoint [1]	 = mBattleSkillPointMax[1];
		}
		if( mBattleSkillPointMax[2] <= 0 ){
			mBattleSkillPointMax[2]	 = 100;
			mBattleSkillPoint [2]	 = mBattleSkillPointMax[2];
		}
		if( mBattleSkillPointMax[3] <= 0 ){
			mBattleSkillPointMax[3]	 = 100;
			mBattleSkillPoint [3]	 = mBattleSkillPointMax[3];
		}
		if( mBattleSkillPointMax[4] <= 0 ){
			mBattleSkillPointMax[4]	 = 100;
			mBattleSkillPoint [4]	 = mBattleSkillPointMax[4];
		}
		
		//----------------------------
		// 無双モード初期化
		//----------------------------
		mWave1stObj			= null;
		// The three wave banners stay null unless matchless mode creates them below.
		mWave2ndObj			= null;
		mWaveFinalObj		= null;
		if( mMatchlessModeFlag ){
			// Each banner prefab is instantiated under tPanelMain with local position and scale
			// reset. Its Animator is cached and the object is hidden.
			mWave1stObj							= Instantiate(mBattleRoot.m1stWaveObj);
			mWave1stObj.transform.parent		= tPanelMain;
			mWave1stObj.transform.localPosition	= new Vector3(0,0,0);
			mWave1stObj.transform.localScale	= new Vector3(1,1,1);
			mWave1stAnimator					= mWave1stObj.GetComponent<Animator>();
			mWave1stObj.SetActive(false);

			mWave2ndObj							= Instantiate(mBattleRoot.m2ndWaveObj);
			mWave2ndObj.transform.parent		= tPanelMain;
			mWave2ndObj.transform.localPosition	= new Vector3(0,0,0);
			mWave2ndObj.transform.localScale	= new Vector3(1,1,1);
			mWave2ndAnimator					= mWave2ndObj.GetComponent<Animator>();
			mWave2ndObj.SetActive(false);
			
			mWaveFinalObj							 = Instantiate(mBattleRoot.mFinalWaveObj);
			mWaveFinalObj.transform.parent			 = tPanelMain;
			mWaveFinalObj.transform.localPosition	 = new Vector3(0,0,0);
			mWaveFinalObj.transform.localScale		 = new Vector3(1,1,1);
			mWaveFinalAnimator						 = mWaveFinalObj.GetComponent<Animator>();
			mWaveFinalObj.SetActive(false);
			
			// Matchless mode starts every skill gauge at its maximum, hides the time display,
			// shows the matchless label and replaces the wave sound effect slot with the clip from
			// mBattleRoot.
			mBattleSkillPoint[0]		 = mBattleSkillPointMax[0];
			mBattleSkillPoint[1]		 = mBattleSkillPointMax[1];
			mBattleSkillPoint[2]		 = mBattleSkillPointMax[2];
			mBattleSkillPoint[3]		 = mBattleSkillPointMax[3];
			mBattleSkillPoint[4]		 = mBattleSkillPointMax[4];

			mTimeManager.SetVisible(false);
			mMatchlessLabelObj.SetActive(true);
			
			mAudioManager.mSeClip[(int)eSE_TYPE.eSE_WAVE]	 = mBattleRoot.mWaveSe;
		}
		
		//----------------------------
		// 塔モード初期化
		//----------------------------
		if( mTowerModeFlag ){
			// Tower mode sets each gauge to half its maximum, except gauges already at exactly
			// 100, which are left alone. A slot with paramCost 250 goes from 0 to 125, while a
			// zero-cost slot that defaulted to 100 stays full.
			for( int lCount = 0; lCount < 5 ; lCount++ ){
				if( mBattleSkillPoint[lCount] != 100 ){
					mBattleSkillPoint[lCount]	 = mBattleSkillPointMax[lCount] / 2;
				}
			}
		}
		
		//----------------------------
		// コスト初期化
		//----------------------------
		mCostLevel				 = 1;
		// Cost state starts at level 1, with the first level-up threshold and the gain rate taken
		// from the common parameters. The combo starts at count 0 with its rate from entry 0 of
		// SKILL_COMBO_RATE_TBL. The current cost starts at mBattleRoot.mBaseCost, which is also
		// kept as mStartCost.
		mCostNextLevelVal		 = mBattleCommonParam.GetStartBoostSp();
		mBattleSkillComboCount	 = 0;
		mBattleSkillComboTime	 = 0.0f;
		mBattleSkillComboRate	 = BattleSkill.SKILL_COMBO_RATE_TBL[mBattleSkillComboCount];
		mCountCost				 = mBattleRoot.mBaseCost;
		for( int i = 0; i < 4; i++ ){
			mBattleSkillComboFlag[i] = false;
		}
		mCountCostNum			 = 99999;
		mStartCost				 = mCountCost;
		mCostAddRate			 = mBattleCommonParam.GetStartBoostRate();
		
		//ボイス・ＳＥ関連セット
		mAudioManager.SetVoiceVolume(MyPageData.m_VoiceVolume);
		// The saved volume settings from MyPageData are pushed to four places: the battle audio
		// manager, the shared CommonAudio, and the skill and attack SE managers.
		mAudioManager.SetBgmVolume(	MyPageData.m_BGMVolume);
		mAudioManager.SetSeVolume(	MyPageData.m_SEVolume);
		CommonAudio.SetVoiceVolume(	MyPageData.m_VoiceVolume);
		CommonAudio.SetBGMVoluem(	MyPageData.m_BGMVolume);
		CommonAudio.SetSeVolume(	MyPageData.m_SEVolume);

		mSkillAudioManager.SetVoiceVolume(	MyPageData.m_VoiceVolume);
		mSkillAudioManager.SetBgmVolume(	MyPageData.m_BGMVolume);
		mSkillAudioManager.SetSeVolume(		MyPageData.m_SEVolume);
		
		mAtkSeAudioManager.SetVoiceVolume(	MyPageData.m_VoiceVolume);
		mAtkSeAudioManager.SetBgmVolume(	MyPageData.m_BGMVolume);
		mAtkSeAudioManager.SetSeVolume(		MyPageData.m_SEVolume);
		
		for( int i = 0; i < 5; i++ ){
			// The first five voice clips are copied by index from mBattleRoot.
			mAudioManager.mVoiceClip[i]			= mBattleRoot.mVoiceClip[i];
		}
		// The skill and attack SE managers each get a new array sized to the source and filled
		// element by element. Replacing an entry in one array later therefore leaves the other
		// unchanged.
		mSkillAudioManager.mSeClip			= new AudioClip[mBattleRoot.mSkillClip.Length];
		for( int i = 0; i < mBattleRoot.mSkillClip.Length; i++ ){
			mSkillAudioManager.mSeClip[i]	= mBattleRoot.mSkillClip[i];
		}
		mAtkSeAudioManager.mSeClip			= new AudioClip[mBattleRoot.mAtkSeClip.Length];
		for( int i = 0; i < mBattleRoot.mAtkSeClip.Length; i++ ){
			mAtkSeAudioManager.mSeClip[i]	= mBattleRoot.mAtkSeClip[i];
		}

		//----------------------------
		// プレイヤー配置
		//---------------------------- 
		for( int lPlayerCount = 0; lPlayerCount < 5 ; lPlayerCount++ ){
			// Slots are addressed through mCountPlayer, which advances once per pass, while the
			// object name and the friend check use lPlayerCount. The two agree only when
			// mCountPlayer is 0 on entry. The army parameters are copied into mArmyParamData even
			// for empty slots.
			mArmyParamData[mCountPlayer] = mBattleRoot.mPlayerArmyParam[mCountPlayer];
			// A paramID above -1 marks an occupied slot; anything else takes the dummy branch at
			// the end of the loop.
			if( mBattleRoot.mPlayerArmyParam[mCountPlayer].paramID > -1 ){	
				GameObject lChildrenObject = Instantiate(mBattleRoot.mPlayerUnitObj[mCountPlayer], new Vector3(0,0,0), Quaternion.identity);
				// Every AudioSource in the instance, inactive ones included, takes the current SE
				// volume before the object is activated.
				AudioSource[] lAudioList = lChildrenObject.GetComponentsInChildren<AudioSource>( true );
				foreach( AudioSource lSe in lAudioList ){
					lSe.volume = CommonAudio.GetSeVolume();
				}
				lChildrenObject.SetActive( true );
				// The AnimCamera and EnemyTrans children are looked up by name and stored per
				// slot; if the prefab lacks one, that entry is null.
				mSkillAnimCameraTrans[mCountPlayer] = lChildrenObject.transform.FindChild( "AnimCamera" );
				mSkillEnemyTrans[mCountPlayer] = lChildrenObject.transform.FindChild( "EnemyTrans" );
				
				//最上位オブジェクト生成
				GameObject lBaseChara				  = new GameObject();
				// The prefab instance is wrapped in a new parent named Player plus the loop index,
				// and the parent carries the PlayerUnit component. Unlike the copies below, this
				// parent is not placed under tPanelMain here.
				lBaseChara.name						  = "Player" + lPlayerCount.ToString();
				lBaseChara.AddComponent<PlayerUnit>();
				lChildrenObject.transform.parent	  = lBaseChara.transform;
				mPlayerUnit[mCountPlayer]			  = lBaseChara.transform.GetComponent<PlayerUnit>();
				
				// The phase count handed to SetUnitFirstInit starts at 1. A long-range unit with
				// attack speed below 1.0 gets 2, and below 0.4 gets 3. For example, speed 0.3
				// gives 3, while speed 1.0 keeps 1.
				int lPhaseCount = 1;
				if( mArmyParamData[mCountPlayer].paramAttackType == eATTACK_TYPE.eLONG_ATTACK && 
					mArmyParamData[mCountPlayer].paramAttackSpeed < 1.0f ){
					lPhaseCount = 2;
					if( mArmyParamData[mCountPlayer].paramAttackSpeed < 0.4f ){
						lPhaseCount = 3;
					}
				}
				
				// ダメージ分割数
				if( (int)mArmyParamData[mCountPlayer].paramDamageType >= (int)eDAMAGE_TYPE.eDOUBLE_DAMAGE &&
					(int)mArmyParamData[mCountPlayer].paramDamageType <= (int)eDAMAGE_TYPE.eQUAD_DAMAGE ){
					// Only the first matching damage-type range applies. In the double-to-quad
					// range, the count is multiplied by the enum member's own numeric value, so
					// those values act as multipliers and renumbering them changes the result.
					lPhaseCount *= (int)mArmyParamData[mCountPlayer].paramDamageType;

				} else if( (int)mArmyParamData[mCountPlayer].paramDamageType >= (int)eDAMAGE_TYPE.eTWIN_DAMAGE &&
						   (int)mArmyParamData[mCountPlayer].paramDamageType <= (int)eDAMAGE_TYPE.eTHREE_WAY_DAMAGE ){
					// Twin to three-way types add 2, so the speed-0.3 long-range example becomes
					// 5.
					lPhaseCount += 2;
					
				} else if ( (int)mArmyParamData[mCountPlayer].paramDamageType >= (int)eDAMAGE_TYPE.eTRIPLE_DAMAGE &&
							(int)mArmyParamData[mCountPlayer].paramDamageType <= (int)eDAMAGE_TYPE.eOCT_DAMAGE ){
					// The triple-to-oct range replaces the count instead of scaling it, so the
					// attack-speed result is dropped. Up to eSEXAG_DAMAGE the count is the
					// distance from eTRIPLE_DAMAGE plus 1, so eTRIPLE_DAMAGE itself gives 1. Past
					// that it is the distance from eOCT_DAMAGE plus 1.
					if( (int)mArmyParamData[mCountPlayer].paramDamageType <= (int)eDAMAGE_TYPE.eSEXAG_DAMAGE ){
						lPhaseCount = (int)mArmyParamData[mCountPlayer].paramDamageType - (int)eDAMAGE_TYPE.eTRIPLE_DAMAGE + 1;
					}else{
						lPhaseCount = (int)mArmyParamData[mCountPlayer].paramDamageType - (int)eDAMAGE_TYPE.eOCT_DAMAGE + 1;
					}
				} else if ( (int)mArmyParamData[mCountPlayer].paramDamageType >= (int)eDAMAGE_TYPE.eLINE_2_DAMAGE &&
							(int)mArmyParamData[mCountPlayer].paramDamageType <= (int)eDAMAGE_TYPE.eLINE_5_DAMAGE ){
					// Line types multiply by the distance from eLINE_2_DAMAGE plus 1, so
					// eLINE_2_DAMAGE leaves the count unchanged.
					int lLineCount = (int)mArmyParamData[mCountPlayer].paramDamageType - (int)eDAMAGE_TYPE.eLINE_2_DAMAGE;
					lLineCount++;
					lPhaseCount *= lLineCount;
					
				} else if( mArmyParamData[mCountPlayer].paramDamageType == eDAMAGE_TYPE.eTWIN_SHOT_DAMAGE ||
						   mArmyParamData[mCountPlayer].paramDamageType == eDAMAGE_TYPE.eTWIN_MULTI_DAMAGE ) {
					// Twin shot and twin multi double whatever the attack-speed step produced.
					lPhaseCount *= 2;
				}

				// SetUnitFirstInit receives this manager, two flags and the phase count. The third
				// argument is false for player slots and true for the helpers added later.
				mPlayerUnit[mCountPlayer].SetUnitFirstInit( this, true, false, lPhaseCount );
				mPlayerUnit[mCountPlayer].SetChildrenObject( lChildrenObject );
				mPlayerUnit[mCountPlayer].CheckShadowEnable();
				// Slot 4 is flagged as the friend unit and named. The tutorial block further down
				// clears this flag again.
				if( lPlayerCount == 4 ){
					mPlayerUnit[mCountPlayer].SetFriendUnitFlag( true );
					mPlayerUnit[mCountPlayer].SetFriendUnitName();
				}
				mPlayerUnit[mCountPlayer].SetArmyParam( mArmyParamData[mCountPlayer] );
				mPlayerUnit[mCountPlayer].SetLevelUpDataSet( mBattleCommonParam.GetUnitLifeRecoveryRate(), mBattleCommonParam.GetUnitParamUpRate());
				mPlayerUnit[mCountPlayer].SetRecoveryParam( mBattleCommonParam.GetRecoveryCount(), mBattleCommonParam.GetRarityRate());
				mPlayerUnit[mCountPlayer].SetID( mCountPlayer );
				mPlayerUnit[mCountPlayer].SetElementAura( mCountPlayer );
				mPlayerUnit[mCountPlayer].SetElementAtk( mCountPlayer );
				mPlayerUnit[mCountPlayer].SetUnitExAura();
				mPlayerUnit[mCountPlayer].SetSkillBgmSe();
				mPlayerUnit[mCountPlayer].SetUrAura();
				// The slot's own auto skill data, ten effect parameters and its index are handed
				// to the unit. Every teammate's auto skills are applied in a second pass once all
				// slots exist.
				mPlayerUnit[mCountPlayer].SetExSkill(
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_army,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_element,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param1,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param2,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param3,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param4,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param5,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param6,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param7,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param8,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param9,
					mBattleRoot.mPlayerArmyParam[mCountPlayer].auto_skills_effect_param10,
					mCountPlayer );
				// The killer flag and rate are set only in subjugation or matchless mode. Both
				// branches read the same per-slot arrays.
				if( mSubjugationFlag ){
					mPlayerUnit[mCountPlayer].SetKillerUnitFlag( mBattleRoot.mKillerUnitFlag[mCountPlayer] );
					mPlayerUnit[mCountPlayer].SetKillerRate( mBattleRoot.mKillerAtkRate[mCountPlayer] );

				} else if( mMatchlessModeFlag ){
					mPlayerUnit[mCountPlayer].SetKillerUnitFlag( mBattleRoot.mKillerUnitFlag[mCountPlayer] );
					mPlayerUnit[mCountPlayer].SetKillerRate( mBattleRoot.mKillerAtkRate[mCountPlayer] );
					
				}
				// Bullet parameters are set only for units whose bullet ID is above -1, together
				// with the unit's own army and element types.
				if( mArmyParamData[mCountPlayer].paramBulletID > -1 ){
					mPlayerUnit[mCountPlayer].SetBulletParam(
						mBattleRoot.mPlayerBulletParam[mCountPlayer],
						mPlayerUnit[mCountPlayer].GetArmyType(),
						mPlayerUnit[mCountPlayer].GetElementType() );
					mPlayerUnit[mCountPlayer].SetBulletExParam();
				}
				mPlayerUnit[mCountPlayer].SummonWait();
				// The cut-in manager gets the slot's element and skill name for its skill image.
				mSkillProductionManager.SetCutInCharSkillImage( mCountPlayer, (int)mPlayerUnit[mCountPlayer].GetElementType(), mBattleRoot.mPlayerSkillParam[mCountPlayer].paramSkillName );
				
				//分身セット
				if( (int)mBattleRoot.mPlayerArmyParam[mCountPlayer].paramRarityType < (int)eRARITY_TYPE.eFIX ){
					// Units with rarity below eFIX get six after-image copies. The count passed to
					// CreateDoppelUnit has to match the loop below, which fills indices 0 to 5
					// through SetDoppelUnit.
					mPlayerUnit[mCountPlayer].CreateDoppelUnit(6);//指定できるのは最大９体
					
					Color lSkillColor	= new Color( 1.0F, 1.0F, 1.0F, 0.8F );
					Color lAuraColor	= new Color( 1.0F, 1.0F, 1.0F, 1.0F );
					lSkillColor			= BattleSkill.SKILL_DOPPEL_COLOR_TBL[(int)mPlayerUnit[mCountPlayer].GetElementType()];
					lAuraColor			= BattleSkill.SKILL_AURA_COLOR_TBL[(int)mPlayerUnit[mCountPlayer].GetElementType()];
					// The copy colour comes from the element's doppel table with alpha forced to
					// 0.8, and the aura colour comes from the aura table.
					lSkillColor.a = 0.8F;
					//分身生成数 指定した数だけ作成
					//分身にはデータ拾ってくる限り「必殺攻撃・バーサーカー」以外は無いので、出力用のみ作成でよし
					for( int i = 0; i < 6; i++ ){
						// Each copy is a fresh prefab instance that gets the same SE volume
						// treatment. After this line, lChildrenObject and lAudioList refer to the
						// copy rather than the main body.
						lChildrenObject				= Instantiate(mBattleRoot.mPlayerUnitObj[mCountPlayer], new Vector3(0,0,0), Quaternion.identity);
						lAudioList = lChildrenObject.GetComponentsInChildren<AudioSource>( true );
						foreach( AudioSource lSe in lAudioList ){
							lSe.volume = CommonAudio.GetSeVolume();
						}
						lChildrenObject.SetActive( true );
						GameObject lDoppelChara		  = new GameObject();
						lDoppelChara.name			  = "Doppel" + lPlayerCount.ToString() + i.ToString();
						lChildrenObject.transform.parent= lDoppelChara.transform;
						lDoppelChara.AddComponent<DoppelgangerUnit>();
						DoppelgangerUnit lDoppelUnit= lDoppelChara.GetComponent<DoppelgangerUnit>();
						// Copies sit under tPanelMain and keep the real unit's parent in
						// mParentTrans, along with the copy's own UnitBaseAnim.
						lDoppelUnit.transform.parent= tPanelMain;
						lDoppelUnit.mParentTrans	= lBaseChara.transform;//実体を参照する用でセット
						lDoppelUnit.mParentAnim		= lChildrenObject.GetComponent<UnitBaseAnim>();
						lDoppelUnit.mChildrenObject	= lChildrenObject;
						// Copy i trails by i + 1 frames and waits 3 × (i + 1) frames for its aura,
						// so the six copies span 1 to 6 and 3 to 18. Alpha drops by 0.15 after
						// each copy, giving 0.8, 0.65, 0.5, 0.35, 0.2 and 0.05.
						lDoppelUnit.SetInitLateFrame( i + 1, lSkillColor, lAuraColor );//残留フレーム
						lDoppelUnit.SetInitAuraWaitFrame( 3 * (i + 1));
						lSkillColor.a -= 0.15f;
						mPlayerUnit[mCountPlayer].SetDoppelUnit( i, lDoppelUnit );
						// Each copy is registered on its unit by index and then switched off
						// through its own SetActive.
						lDoppelUnit.SetActive( false );
					}
				}

			} else {
				// An empty slot still gets an inactive object with a PlayerUnit marked as a dummy.
				// This keeps an entry at every slot index, so later code indexing the five slots
				// finds a unit.
				GameObject lDummyObject = new GameObject();
				lDummyObject.SetActive(false);
				lDummyObject.AddComponent<PlayerUnit>();
				mPlayerUnit[mCountPlayer]	= lDummyObject.transform.GetComponent<PlayerUnit>();
				mPlayerUnit[mCountPlayer].SetDummy( mCountPlayer );
			}
			mCountPlayer++;
		}
		// This second pass runs only after all five slots exist. Every non-null unit receives the
		// auto skills of every entry in mPlayerArmyParam, empty ones included, tagged with the
		// source index, so each unit sees its teammates' skills as well as its own. GvG and
		// matchless helpers are created later and do not pass through this loop.
		for( int lCount = 0; lCount < mPlayerUnit.Length; lCount++ ){
			if( mPlayerUnit[lCount] == null ){
				continue;
			}
			
			for( int lCount2 = 0; lCount2 < mBattleRoot.mPlayerArmyParam.Length; lCount2++ ){
				mPlayerUnit[lCount].SetStartExSkill(
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_army,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_element,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param1,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param2,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param3,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param4,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param5,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param6,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param7,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param8,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param9,
					mBattleRoot.mPlayerArmyParam[lCount2].auto_skills_effect_param10,
					lCount2 );
			}
		}
		
		
		//---------------------------- 
		// GvG時メンバー配置
		//---------------------------- 
		if( mGvGModeFlag || mMatchlessModeFlag ){
			// In GvG and matchless modes, the 25-entry answer and summon lists are reset, along
			// with the answer, active and load counters.
			for( int i = 0; i < 25; i++ ){
				mGvGAnserList[i]= false;
				mGvGSummonList[i]= -1;
			}
			mGvGAnserCount = 0;
			mGvGActiveUnit = 0;
			mGvGLoadCount = 0;
			int lClanMemberNum = 0;
			if( mGvGModeFlag ){
				// The helper count comes from the clan member card list in GvG mode and from the
				// matchless help list otherwise. Helper i reads mBattleRoot.mClanArmyParam[i] in
				// both modes, so that array needs at least as many entries.
				lClanMemberNum		= dataContainer.ClanMemberCardList.Length;
			} else if( mMatchlessModeFlag ){
				lClanMemberNum		= dataContainer.MusouHelpMemberList.Length;
			}
			
			
			for( int lPlayerCount = 0; lPlayerCount < lClanMemberNum; lPlayerCount++ ){
				// Helpers are appended after the player slots at mCountPlayer as bare PlayerUnit
				// objects, with no prefab instance attached in this method.
				GameObject lBaseChara				  = new GameObject();
				lBaseChara.name						  = "GvGPlayer" + lPlayerCount.ToString();
				lBaseChara.AddComponent<PlayerUnit>();
				mPlayerUnit[mCountPlayer]			  = lBaseChara.transform.GetComponent<PlayerUnit>();
				
				// The same phase-count rules as for the player slots are applied to the helper's
				// clan army parameters.
				int lPhaseCount = 1;
				if( mBattleRoot.mClanArmyParam[lPlayerCount].paramAttackType == eATTACK_TYPE.eLONG_ATTACK && 
					mBattleRoot.mClanArmyParam[lPlayerCount].paramAttackSpeed < 1.0f ){
					lPhaseCount = 2;
					if( mBattleRoot.mClanArmyParam[lPlayerCount].paramAttackSpeed < 0.4f ){
						lPhaseCount = 3;
					}
				}
				
				// ダメージ分割数
				if( (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType >= (int)eDAMAGE_TYPE.eDOUBLE_DAMAGE &&
					(int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType <= (int)eDAMAGE_TYPE.eQUAD_DAMAGE ){
					lPhaseCount *= (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType;

				} else if( (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType >= (int)eDAMAGE_TYPE.eTWIN_DAMAGE &&
						   (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType <= (int)eDAMAGE_TYPE.eTHREE_WAY_DAMAGE ){
					lPhaseCount += 2;
				} else if ( (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType >= (int)eDAMAGE_TYPE.eTRIPLE_DAMAGE &&
							(int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType <= (int)eDAMAGE_TYPE.eOCT_DAMAGE ){
					if( (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType <= (int)eDAMAGE_TYPE.eSEXAG_DAMAGE ){
						lPhaseCount = (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType - (int)eDAMAGE_TYPE.eTRIPLE_DAMAGE + 1;
					}else{
						lPhaseCount = (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType - (int)eDAMAGE_TYPE.eOCT_DAMAGE + 1;
					}
				} else if ( (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType >= (int)eDAMAGE_TYPE.eLINE_2_DAMAGE &&
							(int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType <= (int)eDAMAGE_TYPE.eLINE_5_DAMAGE ){
					int lLineCount = (int)mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType - (int)eDAMAGE_TYPE.eLINE_2_DAMAGE;
					lLineCount++;
					lPhaseCount *= lLineCount;
					
				} else if( mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType == eDAMAGE_TYPE.eTWIN_SHOT_DAMAGE ||
						   mBattleRoot.mClanArmyParam[lPlayerCount].paramDamageType == eDAMAGE_TYPE.eTWIN_MULTI_DAMAGE ) {
					lPhaseCount *= 2;
				}

				// Helpers pass true as the third SetUnitFirstInit argument. Unlike player slots,
				// they get no bullet, aura, auto skill or copy setup here.
				mPlayerUnit[mCountPlayer].SetUnitFirstInit( this, true, true, lPhaseCount );
				mPlayerUnit[mCountPlayer].SetArmyParam( mBattleRoot.mClanArmyParam[lPlayerCount] );
				mPlayerUnit[mCountPlayer].SetID( mCountPlayer );
				mPlayerUnit[mCountPlayer].SetGvGUnitFlag( true );
				// In GvG mode, the helper gets its member name, a summon wait and an active time.
				// All three level bands pass help_time unchanged, so level does not change the
				// value.
				if( mGvGModeFlag ){
					mPlayerUnit[mCountPlayer].SetGvGUnitName( dataContainer.ClanMemberCardList[lPlayerCount].user_name );
					mPlayerUnit[mCountPlayer].SummonWait();
					int lTimeID = dataContainer.ClanMemberCardList[lPlayerCount].level;
					float lActiveTime = dataContainer.ClanMemberCardList[lPlayerCount].help_time;
					if( lTimeID < 20 ){
						mPlayerUnit[mCountPlayer].SetGvGActiveTime( lActiveTime );
					} else if( lTimeID < 40 ){
						mPlayerUnit[mCountPlayer].SetGvGActiveTime( lActiveTime );
					} else {
						mPlayerUnit[mCountPlayer].SetGvGActiveTime( lActiveTime );
					}
					Debug.Log("============CLAN_MENBER==============");
					Debug.Log("name = " + dataContainer.ClanMemberCardList[lPlayerCount].user_name);
					Debug.Log("UnitID = " + mCountPlayer);
					Debug.Log("============CLAN_MENBER==============");
				} else if( mMatchlessModeFlag ){
					// Matchless helpers also take killer settings from the help arrays and are
					// marked answered at once. With three helpers and player slots starting at 0,
					// answer entries 0 to 2 become true and summon entries 0 to 2 hold unit
					// indices 5, 6 and 7.
					mPlayerUnit[mCountPlayer].SetKillerUnitFlag( mBattleRoot.mKillerHelpUnitFlag[lPlayerCount] );
					mPlayerUnit[mCountPlayer].SetKillerRate( mBattleRoot.mKillerHelpAtkRate[lPlayerCount] );
					mPlayerUnit[mCountPlayer].SetGvGUnitName( dataContainer.MusouHelpMemberList[lPlayerCount].user_name );
					mPlayerUnit[mCountPlayer].SummonWait();
					int lTimeID = dataContainer.MusouHelpMemberList[lPlayerCount].level;
					float lActiveTime = dataContainer.MusouHelpMemberList[lPlayerCount].help_time;
					if( lTimeID < 20 ){
						mPlayerUnit[mCountPlayer].SetGvGActiveTime( lActiveTime );
					} else if( lTimeID < 40 ){
						mPlayerUnit[mCountPlayer].SetGvGActiveTime( lActiveTime );
					} else {
						mPlayerUnit[mCountPlayer].SetGvGActiveTime( lActiveTime );
					}
					Debug.Log("============HELP_MENBER==============");
					Debug.Log("name = " + dataContainer.MusouHelpMemberList[lPlayerCount].user_name);
					Debug.Log("UnitID = " + mCountPlayer);
					Debug.Log("============HELP_MENBER==============");
					mGvGAnserList[mGvGAnserCount] = true;
					mGvGSummonList[mGvGAnserCount] = mCountPlayer;
					mGvGAnserCount++;
				}
				mCountPlayer++;
			}
			
			// Matchless mode shows the answered helper count on its label, while GvG mode builds
			// the start comments instead.
			if( mMatchlessModeFlag ){
				mMatchlessLabelNo.text = mGvGAnserCount.ToString();
			} else if( mGvGModeFlag ){
				// Two StartComment instances come from the same Resources prefab, one set up as
				// the player comment and one as the enemy comment. Each is placed under the UI
				// panel with position, scale and rotation reset, and given this manager.
				GameObject lObj1	 = Resources.Load("Prefabs/Battle/StartComment/StartComment") as GameObject;
				GameObject lObj2	 = Instantiate( lObj1 );
				GameObject lObj3	 = Instantiate( lObj1 );
				mGvGPlayerComment	 = lObj2.transform.GetComponent<StartComment>();
				mGvGEnemyComment	 = lObj3.transform.GetComponent<StartComment>();
				mGvGPlayerComment.mBattleManager	 = this;
				mGvGEnemyComment.mBattleManager		 = this;
				mGvGPlayerComment.transform.parent	 = mUIPanelObj.transform;
				mGvGEnemyComment.transform.parent	 = mUIPanelObj.transform;
				mGvGPlayerComment.transform.localPosition	 = new Vector3( 0, 0, 0 );
				mGvGEnemyComment.transform.localPosition	 = new Vector3( 0, 0, 0 );
				mGvGPlayerComment.transform.localScale		 = new Vector3( 1, 1, 1 );
				mGvGEnemyComment.transform.localScale		 = new Vector3( 1, 1, 1 );
				mGvGPlayerComment.transform.rotation		 = Quaternion.Euler(0,0,0);
				mGvGEnemyComment.transform.rotation			 = Quaternion.Euler(0,0,0);
				mGvGPlayerComment.SetPlayerComment();
				mGvGEnemyComment.SetEnemyComment();
			}
		}
		//---------------------------- 
		// アリーナ(C&C)時コメント配置
		//---------------------------- 
		if( mArenaModeFlag || mTowerModeFlag ){
			// Arena and tower modes build the same pair of start comments into the same two
			// fields. If the GvG block also ran, those fields end up pointing at this newer pair.
			GameObject lObj1	 = Resources.Load("Prefabs/Battle/StartComment/StartComment") as GameObject;
			GameObject lObj2	 = Instantiate( lObj1 );
			GameObject lObj3	 = Instantiate( lObj1 );
			mGvGPlayerComment	 = lObj2.transform.GetComponent<StartComment>();
			mGvGEnemyComment	 = lObj3.transform.GetComponent<StartComment>();
			mGvGPlayerComment.mBattleManager	 = this;
			mGvGEnemyComment.mBattleManager		 = this;
			mGvGPlayerComment.transform.parent	 = mUIPanelObj.transform;
			mGvGEnemyComment.transform.parent	 = mUIPanelObj.transform;
			mGvGPlayerComment.transform.localPosition	 = new Vector3( 0, 0, 0 );
			mGvGEnemyComment.transform.localPosition	 = new Vector3( 0, 0, 0 );
			mGvGPlayerComment.transform.localScale		 = new Vector3( 1, 1, 1 );
			mGvGEnemyComment.transform.localScale		 = new Vector3( 1, 1, 1 );
			mGvGPlayerComment.transform.rotation		 = Quaternion.Euler(0,0,0);
			mGvGEnemyComment.transform.rotation			 = Quaternion.Euler(0,0,0);
			mGvGPlayerComment.SetPlayerComment();
			mGvGEnemyComment.SetEnemyComment();
		
			//決闘の勝敗表示非表示
			if( mDuelInVisibleObj != null ){
				// Duel result objects are hidden when the array exists, and then SetDuelSprite
				// runs.
				for( int i = 0; i < mDuelInVisibleObj.Length ; i++ ){
					mDuelInVisibleObj[i].SetActive(false);
				}
			}
			SetDuelSprite();
			
		}
		//Tpアップコストセット
		for( int i = 0; i < 5; i++ ){
			// Occupied slots take their TP-up cost and wait maximum from their rarity, and their
			// card cost from the summon cost. Empty slots get zero costs and keep MAP_UNIT_MAX as
			// their wait maximum.
			if( mBattleRoot.mPlayerArmyParam[i].paramID > -1 ){
				mBattleTpUpCost[i] = mBattleCommonParam.GetRarityTpUp( mArmyParamData[i].paramRarityType );
				mBattleUnitWaitCalcMax[i] = mBattleCommonParam.GetRarityWaitCount( mArmyParamData[i].paramRarityType );
				mBattleSummonCost[i] = mArmyParamData[i].paramSummonCost;
				mBattleCardCost[i] = mBattleSummonCost[i];
			} else {
				mBattleTpUpCost[i] = 0;
				mBattleSummonCost[i] = 0;
				mBattleCardCost[i] = 0;
			}
		}
		
		for( int i = 0; i < MAX_DROP_TYPE; i++ ){
			// Drop bookkeeping is cleared: MAX_DROP_TYPE item and badge entries are set to zero or
			// empty strings, and MAX_DRAW_DROP draw entries are set to zero and false.
			mItemIndexList[i]	= 0;
			mBadgeIndexList[i]	= 0;
			mItemRarityList[i]	= 0;
			mBadgeRarityList[i]	= 0;
			mItemElementList[i]	= 0;
			mBadgeElementList[i]= 0;
			mItemType[i]		= 0;
			mItemNameList[i]	= string.Empty;
			mBadgeNameList[i]	= string.Empty;
			mItemEfficacyList[i]= string.Empty;
			mBadgeEfficacyList[i]= string.Empty;
		}
		for( int i = 0; i < MAX_DRAW_DROP; i++ ){
			mDrawDropRarity[i]	= 0;
			mDropNumList[i]		= 0;
			mDropBadgeFlag[i]	= false;
		}
		
		mBattleTimeScale = 1.0f;
		// Game speed starts at 1, and the target frame rate reuses the MAP_UNIT_MAX constant.
		Application.targetFrameRate = MAP_UNIT_MAX;
		Time.timeScale = mBattleTimeScale;

		//---------------------------- 
		// チュートリアル
		//----------------------------
		if( Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE || dataContainer.QuestInfo.category == 999 ){
			// The tutorial runs when the global tutorial phase is BATTLE or the quest category is
			// 999. It loads the tutorial panel under the UI camera, hands it this manager and the
			// camera, and clears the friend flag set on slot 4 above.
			mBattleTutorialFlag = true;
			mBattleTutorialVer2Flag = false;

			GameObject tObj			= Resources.Load ("OnRom/BattleData/BattleTutorial/TutorialMixPanel") as GameObject;
			GameObject tUIObj		= Instantiate(tObj, new Vector3(0,0,0), Quaternion.identity);
			tUIObj.transform.parent = mUICamera.transform;
			tUIObj.transform.localPosition = new Vector3(0,0,0);
			tUIObj.transform.localScale = new Vector3(1,1,1);
			tUIObj.transform.GetComponent<BattleTutorialMix>().mBattleManager = this;
			tUIObj.transform.GetComponent<BattleTutorialMix>().mUiCamera = mUICamera;
			mPlayerUnit[4].SetFriendUnitFlag( false );
		}

		//----------------------------
		// コラボバトル
		//----------------------------
		if( mBattleRoot.mCollaboID != -1 ){
			//キャラ画像無効化
			mContinueChrObj.SetActive(false);
			// Collab battles hide the standard character images on the continue, menu, result and
			// level-up screens. Each gets the collab sprite sized with MakePixelPerfect, and the
			// collab voices go into the two collab attack voice slots.
			mMenuChrObj.SetActive(false);
			mResultChrObj.SetActive(false);
			mLvUpChrObj.SetActive(false);
			//コラボ画像有効化
			mContinueCollaboObj.sprite2D = mBattleRoot.mCollaboChr.sprite2D;
			mContinueCollaboObj.MakePixelPerfect();
			mContinueCollaboObj.gameObject.SetActive(true);
			mMenuCollaboObj.sprite2D = mBattleRoot.mCollaboChr.sprite2D;
			mMenuCollaboObj.MakePixelPerfect();
			mMenuCollaboObj.gameObject.SetActive(true);
			mResultCollaboObj.sprite2D = mBattleRoot.mCollaboChr.sprite2D;
			mResultCollaboObj.MakePixelPerfect();
			mResultCollaboObj.gameObject.SetActive(true);
			mLvUpCollaboObj.sprite2D = mBattleRoot.mCollaboChr.sprite2D;
			mLvUpCollaboObj.MakePixelPerfect();
			mLvUpCollaboObj.gameObject.SetActive(true);
			//コラボボイス挿入
			mAudioManager.mVoiceClip[(int)eVOICE_TYPE.eCOLLABO_ATTACK_1] = mBattleRoot.mCollaboSe0;
			mAudioManager.mVoiceClip[(int)eVOICE_TYPE.eCOLLABO_ATTACK_2] = mBattleRoot.mCollaboSe1;
		} else {
			// Without a collab, the navigator's win sprite goes to the story, result and level-up
			// images and the lose sprite goes to the continue image.
			mStoryChr.sprite2D = mBattleRoot.mNaviChrWin.sprite2D;
			mStoryChr.MakePixelPerfect();
			mStoryChr.gameObject.SetActive(true);
			mContinuerChr.sprite2D = mBattleRoot.mNaviChrLose.sprite2D;
			mContinuerChr.MakePixelPerfect();
			mContinuerChr.gameObject.SetActive(true);
			mResultChr.sprite2D = mBattleRoot.mNaviChrWin.sprite2D;
			mResultChr.MakePixelPerfect();
			mResultChr.gameObject.SetActive(true);
			mLvUpChr.sprite2D = mBattleRoot.mNaviChrWin.sprite2D;
			mLvUpChr.MakePixelPerfect();
			mLvUpChr.gameObject.SetActive(true);
			if( MyPageData.m_Navi != 0 ){//0:ナシ：1：アリ
				// A nonzero m_Navi setting puts the navigator's win and lose voices into the same
				// two collab voice slots.
				mAudioManager.mVoiceClip[(int)eVOICE_TYPE.eCOLLABO_ATTACK_1] = mBattleRoot.mNaviVoiceWin;
				mAudioManager.mVoiceClip[(int)eVOICE_TYPE.eCOLLABO_ATTACK_2] = mBattleRoot.mNaviVoiceLose;
			}
		}

		//----------------------------
		// 討伐、闘技場、タワージャッジタイマー
		//----------------------------
		if( mSubjugationFlag || mArenaModeFlag || mTowerModeFlag || mGvgBossModeFlag ){
		
			// Timed modes take their limit from the quest's timelimit and set the time manager's
			// reverse flag.
			mTimeManager.SetMaxTime( dataContainer.QuestInfo.timelimit );
			mTimeManager.SetReverseFlag( true );
		
		}

		//----------------------------
		// コスト設定
		//----------------------------
		for( int i = 0; i < mPlayerCard.Length ; i++ ){
			// Every player card object is switched on.
			mPlayerCard[i].gameObject.SetActive(true);
		}
		
		//----------------------------
		// オート、高速設定
		//----------------------------		
		if( MyPageData.m_BattleAuto == true ){
			// The saved auto setting maps inversely onto the manual flag. Quick speed follows the
			// saved speed, and skill skip is on if either the skill effect or the cut effect
			// option is set.
			SetGameManualFlag( false );
		} else {
			SetGameManualFlag( true );
		}
		SetGameQuickFlag( MyPageData.m_BattleSpeed );
		SetSkillSkipFlag( ( MyPageData.m_BattleSkillEffect || MyPageData.m_CutEffect ) );
		
		//チュートリアルに関してはここで上書き
		if( Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE || dataContainer.QuestInfo.category == 999 ){
			// Tutorial battles override the saved options by turning manual, quick and skip off.
			// These calls must stay after the ones above to take effect.
			SetGameManualFlag( false );
			SetGameQuickFlag( false );
			SetSkillSkipFlag( false );
		}
		
		//----------------------------
		// アリーナ、タワー、GvGのＨＰゲージ
		//----------------------------
		if( mArenaModeFlag || mTowerModeFlag ){
			// Arena and tower modes hide the enemy and SP score displays in favour of the shared
			// HP bar.
			mEnemyScoreManager.gameObject.SetActive(false);
			mSpScoreManager.gameObject.SetActive(false);
			
			int mPlayerHp = 0;
			int mEnemyHp = 0;
			
			// The player maximum sums slots 0 to 3, leaving out friend slot 4, and empty slots
			// still add their paramHp. The enemy maximum sums every enemy entry. For example, slot
			// HPs of 1000, 1200, 0 and 800 give the player bar 3000.
			for( int i = 0; i < 4; i++ ){
				mPlayerHp += mBattleRoot.mPlayerArmyParam[i].paramHp;
			}
			
			for( int i = 0; i < mBattleRoot.mEnemyArmyParam.Length ; i++ ){
				mEnemyHp += mBattleRoot.mEnemyArmyParam[i].paramHp;
			}
			
			mArenaHpBar.SetPlayerMaxHp( mPlayerHp );
			mArenaHpBar.SetEnemyMaxHp( mEnemyHp );
			
			mArenaHpBar.SetPlayerName( dataContainer.UserBase.name );
			// The player name comes from the user's base data, and the enemy name comes from the
			// first GvG enemy unit name.
			mArenaHpBar.SetEnemyName( mBattleRoot.mGvGEnemyUnitName[0] );

			mArenaHpBar.gameObject.SetActive(true);
		}
	}
}
