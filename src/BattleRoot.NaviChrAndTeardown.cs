/*
 * Part of BattleRoot. It holds the loading-stage enums, frame-stepped loaders for the navigator
 * character and favour assets, teardown of asset bundles, cut-in sprite building and arena scaling
 * of unit parameters. Both loaders work in two phases. One call requests a bundle through
 * Global.assetBundleManager, and later calls poll isDone. When a load finishes, its bundle ID is
 * appended to mUnloadList at mUnloadListCount, and OnDestroy later releases every ID in that list.
 * The loaders must be called repeatedly until their done flags (mLoadNaviChrFlag,
 * mLoadAuraFavoFlag) turn true.
 */
using System.IO;
using System;
using UnityEngine;

public partial class BattleRoot : MonoBehaviour
{
	private enum BATTLE_STATE
	{
		eBG_LOAD = 0,
		eCARD_LOAD,
		eGENERAL_LOAD,
		eEVENT_LOAD,

		BATTLE_NUM,
	};

	private enum ELEMENT_STATE
	{
		eSET_ELEMENT = 0,			// オーラ作成
		eAURA_ELEMENT,
		
		eELEMENT_NUM,
	};
	
	private enum LOAD_STATE
	{
		ePLAYER_LOAD = 0,
		eENEMY_LOAD,
		eBOSS_LOAD,
		eBULLET_LOAD,
		eATK_SE_LOAD,
		eLOAD_NUM,
	};
	
	private enum COLLABO_STATE
	{
		eCHR_COLLABO = 0,
		eSE0_COLLABO,
		eSE1_COLLABO,
		COLLABO_NUM,
	};

	/// <summary>
	/// LoadBundleNaviChrUpdate walks these stages in declaration order. NAVICHR_NUM matches no
	/// case, so it serves as the finished state.
	/// </summary>
	private enum NAVICHR_STATE
	{
		ePOSE_CHR_LOAD = 0,
		eWIN_RESULT_CHR_LOAD,
		eLOSE_RESULT_CHR_LOAD,
		
		eWIN_RESULT_CHR_VOICE_LOAD,
		eLOSE_RESULT_CHR_VOICE_LOAD,

		NAVICHR_NUM,
	};

	private enum ELEMENT_DATA_STATE
	{
		eELEMENT_EFFECT_LOAD = 0,
		eELEMENT_ATK_LOAD,
		eELEMENT_ENEMY_ATK_LOAD,
		
		eELEMENT_DATA_NUM,
	};

	private enum CUTIN_STATE
	{
		eCUTIN_CHR_LOAD = 0,
		eCUTIN_FINISH_LOAD = 1,
		
		eCUTIN_NUM,
	};

	/// <summary>
	/// Plain holder; the constructor copies its four arguments into the public fields unchanged.
	/// </summary>
	public class ExSkillObjectParam
	{
		public ExSkillObjectParam( int _id , int _target , int _unitid , bool _player )
		{
			EffectId = _id;
			Target = _target;
			UnitId = _unitid;
			Player = _player;
		}
		public int EffectId;
		public int Target;
		public int UnitId;
		public bool Player;
	};


	/// <summary>
	/// Each call does at most one step of the current stage. With mNaviChrBundleLoadFlag false, it
	/// starts a load and sets the flag. Otherwise it polls the request; once the request is done,
	/// it takes a component from the first asset's GameObject, records the bundle ID for unloading,
	/// resets the ID to -1 and moves to the next stage. The call does nothing while
	/// mLoadNaviChrStart is false.
	/// </summary>
	void LoadBundleNaviChrUpdate()
	{
		if( mLoadNaviChrStart )
		{
			switch( mNaviChrState )
			{
				case NAVICHR_STATE.ePOSE_CHR_LOAD:
					if( mNaviChrBundleLoadFlag == false )
					{
						// Maps m_Navi 0, 1, 2 to character numbers. For example, m_Navi 1 gives
						// "Story/Chr/chr006". Any m_Navi outside 0 to 2 throws
						// IndexOutOfRangeException here.
						int[]	IdxSetTbl = new int[]{ 1 , 6 , 40 };
						
						string	bundleName = "Story/Chr/chr" + IdxSetTbl[ MyPageData.m_Navi ].ToString("000");
						mNaviChrAssetBundleID = Global.assetBundleManager.Load( bundleName );
						m_NaviChrAssetBundleObjects = Global.assetBundleManager.Get( mNaviChrAssetBundleID );
						mNaviChrBundleLoadFlag = true;
					}
					else
					{
						// If Get returned null, the flag stays true and every later call returns
						// without progress, so this stage never advances.
						if( m_NaviChrAssetBundleObjects != null )
						{
							if( m_NaviChrAssetBundleObjects.isDone )
							{
								// Load成功
								GameObject	obj = (GameObject)m_NaviChrAssetBundleObjects.Object[0].asset;
								mPoseNaviChr = obj.GetComponent<StoryChr>();
								
								mNaviChrBundleLoadFlag = false;
								m_NaviChrAssetBundleObjects = null;
								// mUnloadListCount is the next free slot, so each finished load
								// fills one more entry for OnDestroy.
								mUnloadList[mUnloadListCount] = mNaviChrAssetBundleID;
								mUnloadListCount++;
								mNaviChrAssetBundleID = -1;
								mNaviChrState = NAVICHR_STATE.eWIN_RESULT_CHR_LOAD;
							}
						}
					}
					break;
					
				case NAVICHR_STATE.eWIN_RESULT_CHR_LOAD:
					if( mNaviChrBundleLoadFlag == false )
					{
						string	tFileName;

						// Unlike the pose table, this uses m_Navi + 1 directly. m_Navi 1 gives
						// "BattleUI/b_resuld_navi02_1".
						tFileName = "BattleUI/b_resuld_navi" + ( MyPageData.m_Navi + 1 ).ToString("00") + "_1";

						mNaviChrAssetBundleID = Global.assetBundleManager.Load( tFileName );
						m_NaviChrAssetBundleObjects = Global.assetBundleManager.Get( mNaviChrAssetBundleID );
						mNaviChrBundleLoadFlag = true;
					}
					else
					{
						if( m_NaviChrAssetBundleObjects != null )
						{
							if( m_NaviChrAssetBundleObjects.isDone )
							{
								// Load成功
								GameObject	obj = (GameObject)m_NaviChrAssetBundleObjects.Object[0].asset;
								mNaviChrWin = obj.GetComponent<UI2DSprite>();
								
								mNaviChrBundleLoadFlag = false;
								m_NaviChrAssetBundleObjects = null;
								mUnloadList[mUnloadListCount] = mNaviChrAssetBundleID;
								mUnloadListCount++;
								mNaviChrAssetBundleID = -1;
								mNaviChrState = NAVICHR_STATE.eLOSE_RESULT_CHR_LOAD;
							}
						}
					}
					break;

				case NAVICHR_STATE.eLOSE_RESULT_CHR_LOAD:
					if( mNaviChrBundleLoadFlag == false )
					{
						string	tFileName;

						// The same name pattern with the "_2" suffix; m_Navi 1 gives
						// "BattleUI/b_resuld_navi02_2".
						tFileName = "BattleUI/b_resuld_navi" + ( MyPageData.m_Navi + 1 ).ToString("00") + "_2";

						mNaviChrAssetBundleID = Global.assetBundleManager.Load( tFileName );
						m_NaviChrAssetBundleObjects = Global.assetBundleManager.Get( mNaviChrAssetBundleID );
						mNaviChrBundleLoadFlag = true;
					}
					else
					{
						if( m_NaviChrAssetBundleObjects != null )
						{
							if( m_NaviChrAssetBundleObjects.isDone )
							{
								// Load成功
								GameObject	obj = (GameObject)m_NaviChrAssetBundleObjects.Object[0].asset;
								mNaviChrLose = obj.GetComponent<UI2DSprite>();
								
								mNaviChrBundleLoadFlag = false;
								m_NaviChrAssetBundleObjects = null;
								mUnloadList[mUnloadListCount] = mNaviChrAssetBundleID;
								mUnloadListCount++;
								mNaviChrAssetBundleID = -1;

								// チュートリアル中のナビの時は勝ち負け時のボイス設定しない
								if( MyPageData.m_Navi != 0 )
								{
									mNaviChrState = NAVICHR_STATE.eWIN_RESULT_CHR_VOICE_LOAD;
								}
								else
								{
									mLoadNaviChrStart = false;
									mLoadNaviChrFlag = true;
									mNaviChrState = NAVICHR_STATE.NAVICHR_NUM;
								}
								
							}
						}
					}
					break;

				case NAVICHR_STATE.eWIN_RESULT_CHR_VOICE_LOAD:
					if( mNaviChrBundleLoadFlag == false )
					{
						string	bundleName = GameConst.GetNaviVoicePath( MyPageData.m_Navi , CommonAudio.VOICE.QUEST_WIN );
						mNaviChrAssetBundleID = Global.assetBundleManager.Load( bundleName );
						m_NaviChrAssetBundleObjects = Global.assetBundleManager.Get( mNaviChrAssetBundleID );
						mNaviChrBundleLoadFlag = true;
					}
					else
					{
						if( m_NaviChrAssetBundleObjects != null )
						{
							if( m_NaviChrAssetBundleObjects.isDone )
							{
								// Load成功
								GameObject	obj = (GameObject)m_NaviChrAssetBundleObjects.Object[0].asset;
								// Keeps only the clip of the AudioSource on the asset's root
								// object, not the object itself.
								mNaviVoiceWin = obj.GetComponent<AudioSource>().clip;

								mNaviChrBundleLoadFlag = false;
								m_NaviChrAssetBundleObjects = null;
								mUnloadList[mUnloadListCount] = mNaviChrAssetBundleID;
								mUnloadListCount++;
								mNaviChrAssetBundleID = -1;

								Debug.Log( "navichr voice win end" );
								mNaviChrState = NAVICHR_STATE.eLOSE_RESULT_CHR_VOICE_LOAD;
							}
						}
					}
					break;
					
				case NAVICHR_STATE.eLOSE_RESULT_CHR_VOICE_LOAD:
					if( mNaviChrBundleLoadFlag == false )
					{
						string	bundleName = GameConst.GetNaviVoicePath( MyPageData.m_Navi , CommonAudio.VOICE.QUEST_LOSE );
						mNaviChrAssetBundleID = Global.assetBundleManager.Load( bundleName );
						m_NaviChrAssetBundleObjects = Global.assetBundleManager.Get( mNaviChrAssetBundleID );
						mNaviChrBundleLoadFlag = true;
					}
					else
					{
						if( m_NaviChrAssetBundleObjects != null )
						{
							if( m_NaviChrAssetBundleObjects.isDone )
							{
								// Load成功
							GameObject	obj = (GameObject)m_NaviChrAssetBundleObjects.Object[0].asset;
							// This stage does not reset mNaviChrBundleLoadFlag. It stays true, but
							// mLoadNaviChrStart turning false below stops any further step.
							mNaviVoiceLose = obj.GetComponent<AudioSource>().clip;

								m_NaviChrAssetBundleObjects = null;
								mUnloadList[mUnloadListCount] = mNaviChrAssetBundleID;
								mUnloadListCount++;
								mNaviChrAssetBundleID = -1;
								Debug.Log( "navichr voice lose end" );
								
								mNaviChrState = NAVICHR_STATE.NAVICHR_NUM;
								mLoadNaviChrStart = false;
								mLoadNaviChrFlag = true;
							}
						}
					}
					break;
					
			}
		}
	}
	
	/// <summary>
	/// The same request-then-poll pattern for a single fixed bundle, keeping the whole GameObject.
	/// When done, it sets mLoadAuraFavoFlag and clears mLoadFavoStart, so later calls do nothing
	/// until a start is requested again.
	/// </summary>
	void LoadBundleFavoUpdate()
	{
		if( mLoadFavoStart )
		{
			
			if( mFavoBundleLoadFlag == false )
			{
				string	bundleName = "Dear/ani_dear";
				mFavoAssetBundleID = Global.assetBundleManager.Load( bundleName );
				m_FavoAssetBundleObjects = Global.assetBundleManager.Get( mFavoAssetBundleID );
				mFavoBundleLoadFlag = true;
			}
			else
			{
				if( m_FavoAssetBundleObjects != null )
				{
					if( m_FavoAssetBundleObjects.isDone )
					{
						// Load成功
						GameObject	obj = (GameObject)m_FavoAssetBundleObjects.Object[0].asset;
						mFavoMaxObj = obj;
						
						mFavoBundleLoadFlag = false;
						m_FavoAssetBundleObjects = null;
						mUnloadList[mUnloadListCount] = mFavoAssetBundleID;
						mUnloadListCount++;
						mFavoAssetBundleID = -1;
						Debug.Log( "FavoEnd" );
						mLoadFavoStart = false;
						mLoadAuraFavoFlag = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Releases each fixed bundle ID, then every ID the loaders recorded in mUnloadList up to
	/// mUnloadListCount. Finally it resets the count so the list reads as empty.
	/// </summary>
	void OnDestroy()
	{
		Global.assetBundleManager.Unload( mAssetBundleID );
		Global.assetBundleManager.Unload( mSoundAssetBundleID );
		Global.assetBundleManager.Unload( mSeBossAssetBundleID );
		// The per-player sound IDs form an array that may be null; when it is null, that array is
		// skipped.
		if( mSePlayerAssetBundleID != null )
		{
			for( int i = 0 ; i < mSePlayerAssetBundleID.Length ; ++i )
			{
				Global.assetBundleManager.Unload( mSePlayerAssetBundleID[ i ] );
			}
		}
		Global.assetBundleManager.Unload( mSeBossAssetBundleID );
		Global.assetBundleManager.Unload( mElementDataAssetBundleID );
		Global.assetBundleManager.Unload( mSkillEffectAssetBundleID );
		Global.assetBundleManager.Unload( mRaidEffectAssetBundleID );
		Global.assetBundleManager.Unload( mCutinAssetBundleID );
		Global.assetBundleManager.Unload( mCommonAssetBundleID );
		Global.assetBundleManager.Unload( mBattleAssetBundleID );
		Global.assetBundleManager.Unload( mInitAssetBundleID );
		Global.assetBundleManager.Unload( mAtkSeAssetBundleID );
		Global.assetBundleManager.Unload( mCollaboAssetBundleID );
		Global.assetBundleManager.Unload( mWaveAssetBundleID );
		for( int i = 0 ; i < mUnloadListCount ; ++i )
		{
			Global.assetBundleManager.Unload( mUnloadList[ i ] );
		}
		mUnloadListCount = 0;
	}
	
	
	/// <summary>
	/// For the first five slots with a texture, builds a sprite covering the whole texture with a
	/// centred pivot and 1 pixel per unit. It then clears the texture slot, so a repeat call does
	/// not rebuild that sprite. Both arrays need at least five entries.
	/// </summary>
	public void SpriteCreate()
	{
		for( int i = 0 ; i < 5 ; ++i )
		{
			if( mCutInTex[i] != null )
			{
				mCutInChrSprite[i] = Sprite.Create( mCutInTex[i] ,new Rect( 0 , 0 ,
																	       	mCutInTex[i].width ,
																			mCutInTex[i].height ) ,
																			new Vector2( 0.5f , 0.5f ) , 1.0f );
				mCutInTex[i] = null;
			}
		}
	}

	
	/// <summary>
	/// Applies duel multipliers when DuelParam is set. Many values are truncated to int, e.g. a
	/// cost of 25 with a rate of 0.9 gives 22.5 and then 22.
	/// </summary>
	void CalcArenaParam( )
	{
		// アリーナパラメータをだして設定するよ
		if( dataContainer.DuelParam != null )
		{
			dataContainer.QuestInfo.timelimit = dataContainer.DuelParam.battle_time;
			// Both ends are scaled by 30, and the end gets one more. Values of 2 and 3 give 60 and
			// 91.
			mArenaEnemySkillS = dataContainer.DuelParam.enemy_skill_s * 30;
			mArenaEnemySkillE = dataContainer.DuelParam.enemy_skill_e * 30;
			++mArenaEnemySkillE;

			// Only the first four player slots are scaled, so both player arrays need at least
			// four entries.
			for( int i = 0 ; i < 4 ; ++i )
			{
				mPlayerSkillParam[i].paramDamageRate *= dataContainer.DuelParam.player_skill_damage;
				mPlayerSkillParam[i].paramRecoveryRate *= dataContainer.DuelParam.player_skill_recovery;
					mPlayerSkillParam[i].paramCost = (int)( mPlayerSkillParam[i].paramCost * dataContainer.DuelParam.skill_charge_rate );
			
				mPlayerSkillParam[i].paramAdditionalRate1 *= dataContainer.DuelParam.player_skill_additional;
				mPlayerSkillParam[i].paramAdditionalRate2 *= dataContainer.DuelParam.player_skill_additional;
				mPlayerSkillParam[i].paramAdditionalRate3 *= dataContainer.DuelParam.player_skill_additional;
				
				mPlayerSkillParam[i].paramTimeCount1 = (int)( mPlayerSkillParam[i].paramTimeCount1 * dataContainer.DuelParam.skill_time_rate );
				mPlayerSkillParam[i].paramTimeCount2 = (int)( mPlayerSkillParam[i].paramTimeCount2 * dataContainer.DuelParam.skill_time_rate );
				mPlayerSkillParam[i].paramTimeCount3 = (int)( mPlayerSkillParam[i].paramTimeCount3 * dataContainer.DuelParam.skill_time_rate );
				
				mPlayerArmyParam[i].paramHp = (int)( mPlayerArmyParam[i].paramHp * dataContainer.DuelParam.player_hp_rate );
				mPlayerArmyParam[i].paramAttack = (int)( mPlayerArmyParam[i].paramAttack * dataContainer.DuelParam.player_atk_rate );
				mPlayerArmyParam[i].paramDefense = (int)( mPlayerArmyParam[i].paramDefense * dataContainer.DuelParam.player_def_rate );
			}

			// Runs once per quest enemy but scales only when mArenaModeFlag is set. The enemy
			// arrays must be at least as long as QuestEnemyList.
			for( int i = 0 ; i < dataContainer.QuestEnemyList.Length ; ++i )
			{
				if( mArenaModeFlag )
				{
					mEnemySkillParam[i].paramDamageRate *= dataContainer.DuelParam.enemy_skill_damage;
					mEnemySkillParam[i].paramRecoveryRate *= dataContainer.DuelParam.enemy_skill_recovery;
					mEnemySkillParam[i].paramCost = (int)( mEnemySkillParam[i].paramCost * dataContainer.DuelParam.skill_charge_rate );
				
					mEnemySkillParam[i].paramAdditionalRate1 *= dataContainer.DuelParam.enemy_skill_additional;
					mEnemySkillParam[i].paramAdditionalRate2 *= dataContainer.DuelParam.enemy_skill_additional;
					mEnemySkillParam[i].paramAdditionalRate3 *= dataContainer.DuelParam.enemy_skill_additional;
					
					mEnemySkillParam[i].paramTimeCount1 = (int)( mEnemySkillParam[i].paramTimeCount1 * dataContainer.DuelParam.skill_time_rate );
					mEnemySkillParam[i].paramTimeCount2 = (int)( mEnemySkillParam[i].paramTimeCount2 * dataContainer.DuelParam.skill_time_rate );
					mEnemySkillParam[i].paramTimeCount3 = (int)( mEnemySkillParam[i].paramTimeCount3 * dataContainer.DuelParam.skill_time_rate );
					
					mEnemyArmyParam[i].paramHp = (int)( mEnemyArmyParam[i].paramHp * dataContainer.DuelParam.enemy_hp_rate );
					mEnemyArmyParam[i].paramAttack = (int)( mEnemyArmyParam[i].paramAttack * dataContainer.DuelParam.enemy_atk_rate );
					mEnemyArmyParam[i].paramDefense = (int)( mEnemyArmyParam[i].paramDefense * dataContainer.DuelParam.enemy_def_rate );
				}
			}
		}
		// Cleared even when it was already null. Because the scaling multiplies values in place, a
		// second call then changes nothing instead of scaling twice.
		dataContainer.DuelParam = null;

	}

}
