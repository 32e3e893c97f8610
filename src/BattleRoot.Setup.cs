/*
 * Prepares a battle when the component starts. It reads the quest category and tutorial phase from
 * dataContainer to choose one battle mode flag. For arena and tower quests it compacts the enemy
 * list, and it works out where the friend card goes. It then sizes every unit, bullet, sound,
 * effect and parameter array from the player, enemy, boss and clan or helper counts, and fills
 * them through the Set* calls. Last, it totals the starting SP and raises the mLoad*Start flags.
 * The mode flags and the compaction must come before the sizing, because the array lengths depend
 * on both.
 */
using UnityEngine;
using LitJson.CalreTo;

public partial class BattleRoot : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// In Unity, -1 asks for the platform's default frame rate instead of a fixed cap.
		Application.targetFrameRate = -1;

		int deckID = dataContainer.QuestActiveDeckID;

		//チュートリアルダミーデータ書き換え
		if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE ||
			dataContainer.QuestInfo.category == 999)
		{
			// The tutorial phase and category 999 both load the DummyRoot prefab from Resources
			// and call SetTutrialDummyParam(1) on its BattleDummyRoot. The mode selection below is
			// then skipped.
			GameObject temp = Resources.Load("OnRom/BattleData/DummyRoot") as GameObject;
			BattleDummyRoot dummyRoot = temp.GetComponent<BattleDummyRoot>();
			dummyRoot.SetTutrialDummyParam(1);
		}
		else
		{
			if (Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.BATTLE)
			{
				//GvG
				mGvGStartIconCount = 0;

				// Each category branch sets exactly one mode flag, or none for the 101 and default
				// branches. Later code reads these flags to decide which optional arrays exist.
				if (dataContainer.QuestInfo.category == 2)
				{
					Debug.Log("GVGQuest");
					mGvGModeFlag = true;
					mSubjugationFlag = false;
					mMatchlessModeFlag = false;
					mArenaModeFlag = false;
					mTowerModeFlag = false;

					mGvGStartIconCount = 2;
				}
				else if (dataContainer.QuestInfo.category == 7)
				{
					Debug.Log("RaidQuest");
					mGvGModeFlag = false;
					mSubjugationFlag = true;
					mMatchlessModeFlag = false;
					mArenaModeFlag = false;
					mTowerModeFlag = false;
				}
				else if (dataContainer.QuestInfo.category == 9)
				{
					Debug.Log("MatchlessQuest");
					mGvGModeFlag = false;
					mSubjugationFlag = false;
					mMatchlessModeFlag = true;
					mArenaModeFlag = false;
					mTowerModeFlag = false;
				}
				else if (dataContainer.QuestInfo.category == 101)
				{
					Debug.Log("Round1Quest");
					mGvGModeFlag = false;
					mSubjugationFlag = false;
					mMatchlessModeFlag = false;
					mArenaModeFlag = false;
					mTowerModeFlag = false;
				}
				else if (dataContainer.QuestInfo.category == 103)
				{
					Debug.Log("ArenaQuest");
					mGvGModeFlag = false;
					mSubjugationFlag = false;
					mMatchlessModeFlag = false;
					mArenaModeFlag = true;
					mTowerModeFlag = false;
					mGvGStartIconCount = 2;

					// Counts the enemies whose card_id is not -1. For example, card_ids [5,-1,7,9]
					// give 3.
					int temp = 0;
					for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
					{
						if (dataContainer.QuestEnemyList[i].card_id != -1)
							temp++;
					}

					mDuelEnemyIndex = new int[temp];
					// When all four entries are real, the index map is the identity and the list
					// is left as it is.
					if (temp == 4)
					{
						for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
						{
							mDuelEnemyIndex[i] = i;
						}
					}
					else
					{
						EnemyContainer[] temp2 = new EnemyContainer[temp];
						int count = 0;
						for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
						{
							if (dataContainer.QuestEnemyList[i].card_id != -1)
							{
								// mDuelEnemyIndex records each kept enemy's position in the
								// original list. For [5,-1,7,9] it becomes [0,2,3], and the list
								// shrinks to those three entries.
								mDuelEnemyIndex[count] = i;
								temp2[count] = new EnemyContainer();
								temp2[count] = dataContainer.QuestEnemyList[i];
								count++;
							}
						}

						// The compacted list replaces QuestEnemyList before any Length below is
						// read. Enemy arrays are therefore sized by the real enemy count.
						dataContainer.QuestEnemyList = temp2;
					}
				}
				else if (dataContainer.QuestInfo.category == 106)
				{
					Debug.Log("TowerQuest");
					mGvGModeFlag = false;
					mSubjugationFlag = false;
					mMatchlessModeFlag = false;
					mArenaModeFlag = false;
					mTowerModeFlag = true;
					mGvGStartIconCount = 2;

					// Applies the same compaction as the arena branch above, for tower quests.
					int temp = 0;
					for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
					{
						if (dataContainer.QuestEnemyList[i].card_id != -1)
							temp++;
					}

					mDuelEnemyIndex = new int[temp];
					if (temp == 4)
					{
						for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
						{
							mDuelEnemyIndex[i] = i;
						}
					}
					else
					{
						EnemyContainer[] temp2 = new EnemyContainer[temp];
						int count = 0;
						for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
						{
							if (dataContainer.QuestEnemyList[i].card_id != -1)
							{
								mDuelEnemyIndex[count] = i;
								temp2[count] = new EnemyContainer();
								temp2[count] = dataContainer.QuestEnemyList[i];
								count++;
							}
						}

						dataContainer.QuestEnemyList = temp2;
					}
				}
				else
				{
					Debug.Log("NormalQuest");
					mGvGModeFlag = false;
					mSubjugationFlag = false;
					mMatchlessModeFlag = false;
					mArenaModeFlag = false;
					mTowerModeFlag = false;
				}

				// GvG battles take their deck from GvGActiveDeck. Every other mode uses the quest
				// deck.
				deckID = (mGvGModeFlag) ? dataContainer.GvGActiveDeck : dataContainer.QuestActiveDeckID;

				mFriendCardIndex = 4;
				for (int i = 0; i < 4; i++)
				{
					if (dataContainer.GetUserDeckCard(deckID, i) == null)
						mFriendCardIndex--;
				}
			}
		}

		//ファイル総数
		mMaxFile += mBaseCardNum;
		// The file total counts the base player cards, every enemy and every boss, plus one more.
		mMaxFile += dataContainer.QuestEnemyList.Length;
		mMaxFile += dataContainer.QuestBossList.Length;
		mMaxFile++;

		//GvG
		if (!mGvGModeFlag && !mMatchlessModeFlag && !mArenaModeFlag && !mTowerModeFlag &&
			dataContainer.QuestGetCardList != null)
		{
			// This is only ever set to true here. Modes with a mode flag never enable it.
			mGetEventFlag = true;
		}


		mLoadFileInitFlag = true;

		mPlayerUnitObj = new GameObject[mBaseCardNum];

		//エネミー用データ
		mEnemyUnitObj = new GameObject[dataContainer.QuestEnemyList.Length];
		mBossUnitObj = new GameObject[dataContainer.QuestBossList.Length];

		//弾用データ
		int tempBulletMax = dataContainer.QuestCardList.Length + dataContainer.QuestEnemyList.Length + dataContainer.QuestBossList.Length;
		if (mGvGModeFlag)
			tempBulletMax += dataContainer.ClanMemberCardList.Length;
		else if (mMatchlessModeFlag)
			tempBulletMax += dataContainer.MusouHelpMemberList.Length;

		tempBulletMax *= 2;

		if (dataContainer.TrooperParam != null && dataContainer.TrooperParam.active == 1)
			tempBulletMax += 2;

		if (dataContainer.LancerParam != null && dataContainer.LancerParam.active == 1)
			tempBulletMax += 1;

		mBulletObj = new GameObject[tempBulletMax];
		// Every slot starts at -1 rather than the default 0.
		mLoadBulletList = new int[tempBulletMax];

		for (int i = 0; i < tempBulletMax; i++)
		{
			mLoadBulletList[i] = -1;
		}

		//弾SE用データ
		int tempSeMax = dataContainer.QuestCardList.Length + dataContainer.QuestEnemyList.Length + dataContainer.QuestBossList.Length;
		if (mGvGModeFlag)
			tempSeMax += dataContainer.ClanMemberCardList.Length;
		else if (mMatchlessModeFlag)
			tempSeMax += dataContainer.MusouHelpMemberList.Length;

		// Attack sounds are sized like bullets, two per unit, but without the trooper and lancer
		// extras.
		tempSeMax *= 2;

		mAtkSeClip = new AudioClip[tempSeMax];
		mLoadAtkSeList = new int[tempSeMax];

		for (int i = 0; i < tempSeMax; i++)
		{
			mLoadAtkSeList[i] = -1;
		}

		//バトル背景読み込み
		mBgObj = new GameObject();

		//エフェクト読み込み
		mBgAObj = new GameObject[3];
		mBgBObj = new GameObject[3];
		mCommonEffectObj = new GameObject[22];
		mCommonDataObj = new GameObject[25];
		mSkillEffectObj = new GameObject[5];
		mSkillSubEffectObj = new GameObject[5];

		mSkillUnitEffectObj = new GameObject[5];
		mSkillSubUnitEffectObj = new GameObject[5];

		mEnemySkillUnitEffectObj = null;
		mEnemySkillSubUnitEffectObj = null;

		// Enemy skill effect arrays exist only in arena and tower. In other modes they stay null.
		if (mArenaModeFlag || mTowerModeFlag)
		{
			mEnemySkillUnitEffectObj = new GameObject[dataContainer.QuestEnemyList.Length];
			mEnemySkillSubUnitEffectObj = new GameObject[dataContainer.QuestEnemyList.Length];
		}

		mElementChargeObj = new GameObject[5];
		mElementWaveObj = new GameObject[5];
		mElementAuraObj = new GameObject[5];
		mElementKonaObj = new GameObject[5];
		mElementLineObj = new GameObject[5];
		// Each player card gets two attack element slots, and each enemy gets two. Clan or helper
		// members get four each, and only in GvG or matchless mode.
		mElementAtkObj = new GameObject[mBaseCardNum * 2];
		mElementEnemyAtkObj = new GameObject[dataContainer.QuestEnemyList.Length * 2];
		mElementClanAtkObj = null;

		if (mGvGModeFlag)
			mElementClanAtkObj = new GameObject[dataContainer.ClanMemberCardList.Length * 4];
		else if (mMatchlessModeFlag)
			mElementClanAtkObj = new GameObject[dataContainer.MusouHelpMemberList.Length * 4];

		mAuraEffectObj = new GameObject[6];

		mElementNameSprite = new Sprite[5];

		mSceneEffectObj = new GameObject[1];

		mGeneralUnitObj = new GameObject[1];
		mInitEffectObj = new GameObject();
		mMainBgmClip = new AudioClip();
		mBossBgmClip = new AudioClip();
		mVoiceClip = new AudioClip[5];

		mCutInTex = new Texture2D[5];
		mCutInChrSprite = new Sprite[5];
		mCutInFinishSprite = new Sprite[5];

		//パラメーター読み込み
		mPlayerArmyParam = new sArmyParam[mBaseCardNum];

		//エネミー用
		mEnemyArmyParam = new sArmyParam[dataContainer.QuestEnemyList.Length];
		mBossParam = new sBossParam[dataContainer.QuestBossList.Length];

		//戦士ごとのスキルダメージレート
		mEnemySkillDamageRate = new float[dataContainer.QuestEnemyList.Length];

		mClanArmyParam = null;
		mGvGEnemyName = null;
		mGvGEnemyUnitName = null;

		// GvG needs both clan parameters and enemy name arrays. Matchless needs only helper
		// parameters, and arena and tower need only the names.
		if (mGvGModeFlag)
		{
			mClanArmyParam = new sArmyParam[dataContainer.ClanMemberCardList.Length];
			mGvGEnemyName = new string[dataContainer.QuestEnemyList.Length];
			mGvGEnemyUnitName = new string[dataContainer.QuestEnemyList.Length];
		}
		else if (mMatchlessModeFlag)
		{
			mClanArmyParam = new sArmyParam[dataContainer.MusouHelpMemberList.Length];
		}
		else if (mArenaModeFlag || mTowerModeFlag)
		{
			mGvGEnemyName = new string[dataContainer.QuestEnemyList.Length];
			mGvGEnemyUnitName = new string[dataContainer.QuestEnemyList.Length];
		}

		//弾データ読み込み
		mPlayerBulletParam = new sBulletParam[mBaseCardNum];

		//エネミー用
		mEnemyBulletParam = new sBulletParam[dataContainer.QuestEnemyList.Length];
		mBossBulletParam = new sBulletParam[dataContainer.QuestBossList.Length];
		mClanBulletParam = null;

		if (mGvGModeFlag)
		{
			mClanBulletParam = new sBulletParam[dataContainer.ClanMemberCardList.Length];
		}
		else if (mMatchlessModeFlag)
		{
			mClanBulletParam = new sBulletParam[dataContainer.MusouHelpMemberList.Length];
		}

		//スキルデータ
		mPlayerSkillParam = new sSkillParam[mBaseCardNum];
		mEnemySkillParam = null;

		if (mArenaModeFlag || mTowerModeFlag)
		{
			mEnemySkillParam = new sSkillParam[dataContainer.QuestEnemyList.Length];
		}

		//アイテムドロップ
		mEnemyDropItemParam = new sBattleDropItemParam[dataContainer.QuestEnemyList.Length];
		mBossDropItemParam = new sBattleDropItemParam[dataContainer.QuestBossList.Length];

		//顔画像
		mPlayerSprite = new Sprite[5 + mGvGStartIconCount];
		mSkillSprite = new Sprite[5];

		//プレイヤー
		if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE ||
			dataContainer.QuestInfo.category == 999)
		{
			// The tutorial fills all five player slots straight from source indices 0–4.
			for (int i = 0; i < 5; i++)
			{
				if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE ||
					dataContainer.QuestInfo.category == 999)
				{
					SetPlayerData(i, i);
					SetPlayerBulletData(i, i);
					SetPlayerSkillData(i, i);
				}
			}
		}
		else
		{
			// Filled deck slots are packed into consecutive target indices, so indexPlayer can
			// trail i.
			int indexPlayer = 0;
			for (int i = 0; i < 4; i++)
			{
				if (dataContainer.GetUserDeckCard(deckID, i) != null)
				{
					SetPlayerData(indexPlayer, i);
					SetPlayerBulletData(indexPlayer, i);
					SetPlayerSkillData(indexPlayer, i);

					indexPlayer++;
				}
				else
				{
					mPlayerArmyParam[i].paramID = -1;
					mPlayerSkillParam[i].paramEffectID = -1;
					mPlayerSkillParam[i].paramEffectSubID = -1;
					mPlayerSkillParam[i].paramEffectUnitID = -1;
					mPlayerSkillParam[i].paramEffectUnitSubID = -1;
					mPlayerSkillParam[i].paramFinishType = -1;
				}
			}

			SetPlayerData(mFriendCardIndex, 4);
			SetPlayerBulletData(mFriendCardIndex, 4);
			SetPlayerSkillData(mFriendCardIndex, 4);
		}

		//タロ＆ハチ
		if(dataContainer.TrooperParam == null)
		{
			dataContainer.TrooperParam = new TrooperParameter();
		}

		if(dataContainer.LancerParam == null)
		{
			dataContainer.LancerParam = new LancerParameter();
		}

		if (dataContainer.TrooperParam.active == 1)
		{
			SetAddBulletID(dataContainer.TrooperParam.move_effect);
			SetAddBulletID(dataContainer.TrooperParam.attack_effect);
		}

		if (dataContainer.LancerParam.active == 1)
		{
			SetAddBulletID(dataContainer.LancerParam.attack_effect);
		}

		mDataUnitSkillMax = 20;

		if (mArenaModeFlag || mTowerModeFlag)
		{
			// This is assigned only for arena and tower. Other modes leave the field's earlier
			// value in place.
			mDataUnitEnemySkillMax = dataContainer.QuestEnemyList.Length * 2;
		}

		//初期SP
		mBaseCost = 0;
		if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.BATTLE ||
			dataContainer.QuestInfo.category == 999)
		{
			for (int i = 0; i < 5; i++)
			{
				// The tutorial sums the cost of the first five quest cards. Other battles sum sp
				// instead.
				mBaseCost += dataContainer.QuestCardList[i].cost;
			}
		}
		else
		{
			int indexPlayer = 0;
			for (int i = 0; i < 4; i++)
			{
				if (dataContainer.GetUserDeckCard(deckID, i) != null)
				{
					// Reads sp by the packed index, which matches how SetPlayerData placed the
					// cards. For example, sp values 10, 20 and 30 plus a friend's 40 give 100, and
					// adding 250 makes 350.
					mBaseCost += dataContainer.QuestCardList[indexPlayer].sp;
					indexPlayer++;
				}
			}

			mBaseCost += dataContainer.QuestCardList[mFriendCardIndex].sp;
		}
		mBaseCost += 250;

		//部隊スキル加算
		if (dataContainer.ClanEquipBattle != null)
		{
			// When clan equipment is present, equip_id0_val sets the base general HP and
			// equip_id1_val is added to the starting SP.
			mBaseGeneralHp = dataContainer.ClanEquipBattle.equip_id0_val;
			mBaseCost += dataContainer.ClanEquipBattle.equip_id1_val;
		}

		if (mGvGModeFlag)
			mBaseCost += dataContainer.GvgBoostSp;

		//エネミー
		for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
		{
			SetEnemyData(i);
			SetEnemyBulletData(i);

			// Enemy skill data is loaded only in modes that sized mEnemySkillParam, which are
			// arena and tower.
			if (mArenaModeFlag || mTowerModeFlag)
			{
				SetEnemySkillData(i);
			}
		}

		//ボス
		for (int i = 0; i < dataContainer.QuestBossList.Length; i++)
		{
			SetBossData(i);
			SetBossBulletData(i);
		}

		//味方部隊
		if (mGvGModeFlag)
		{
			for (int i = 0; i < dataContainer.ClanMemberCardList.Length; i++)
			{
				SetClanData(i);
				SetClanBulletData(i);
			}
		}
		else if(mMatchlessModeFlag)
		{
			for (int i = 0; i < dataContainer.MusouHelpMemberList.Length; i++)
			{
				SetHelpData(i);
				SetHelpBulletData(i);
			}
		}

		if (mArenaModeFlag || mTowerModeFlag)
		{
			//差分計算
			CalcArenaParam();

			mLoadEnemySkillEffectStart = true;
			mLoadDuelSpriteStart = true;
		}
		else
		{
			// Modes without duels set the duel sprite flag directly rather than raising a start
			// flag. The same pattern is used for collabo and wave loading below.
			mLoadDuelSpriteFlag = true;
		}

		mLoadElementDataStart = true;
		mLoadSkillEffectStart = true;
		mLoadCutinStart = true;
		mLoadCommonStart = true;
		mLoadSoundStart = true;
		mLoadBattleStart = true;
		mLoadInitStart = true;
		mLoadAuraEffectStart = true;
		mLoadFavoStart = true;
		mLoadExSkillStart = true;
		mLoadNaviChrStart = true;

		//コラボチェック
		if (mCollaboID != -1)
		{
			mLoadCollaboStart = true;
		}
		else
		{
			mLoadCollaboFlag = true;
		}

		if (mMatchlessModeFlag)
		{
			// Only matchless battles create the three wave objects and request wave loading. Other
			// modes null them and mark waves as loaded.
			m1stWaveObj = new GameObject();
			m2ndWaveObj = new GameObject();
			mFinalWaveObj = new GameObject();
			mLoadWaveStart = true;
		}
		else
		{
			m1stWaveObj = null;
			m2ndWaveObj = null;
			mFinalWaveObj = null;
			mWaveSe = null;
			mLoadWaveFlag = true;
		}

		//オーラフラグ初期化
		for (int i = 0; i < mUseAuraEffectFlag.Length; i++)
		{
			// Clears every aura flag at each start, so nothing carries over from earlier state.
			mUseAuraEffectFlag[i] = false;
		}

		//オーラ判定初期化
		mCheckAuraEffectFlag = false;
	}
}
