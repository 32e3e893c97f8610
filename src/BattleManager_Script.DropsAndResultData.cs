/*
 * Handles the end of a battle and its side work: failure popups, tallies of dropped items and
 * badges, result getters, and step-by-step loading of summoned clan units. Each failure popup
 * stops the wait icon and raises the error and alert flags. Its OK or No path clears those flags,
 * tears down, sets BattleData.NextSceneName and loads BattleEndScene, which goes on to that scene.
 * The drop tables are rebuilt by CalcGetObject and also filled one drop at a time by the SetDrop
 * methods. CheckUnitLoad and the wait-panel fade helpers are meant to be called once per frame,
 * and each call moves them one step.
 */
using System;
using LitJson.CalreTo;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class BattleManager_Script : MonoBehaviour
{
	/// <summary>
	/// Builds a handler but shows nothing until the handler is invoked. Yes clears the flags and
	/// calls retry_act. No opens a second OK-only popup. That popup's OK cleans up and leaves to
	/// Story if BattleData.StoryEndFlag is set, or else to MyPage with StoryStartFlag cleared.
	/// destroy_obj is captured, so it is destroyed only on that No path.
	/// </summary>
	private CalreTo.LordeNo.RpcoderErrorHandler CreateErrorFriendWindow(Action retry_act, GameObject destroy_obj = null)
	{
		CalreTo.LordeNo.RpcoderErrorHandler rpcoderErrorHandler = delegate(string errorType, string message, string targetScene, object errorData)
		{
			WaitIcon.Stop();
			CommonUIRoot.Instance.isError = true;
			// While mAlertFlag is set, OnApplicationPause will not open the menu over this popup.
			mAlertFlag = true;
			new PopupMessage.Builder().setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nリトライしますか？").addButton(PopupButton.typeNo, delegate(PopupMessage popup_message)
			{
				popup_message.close();
				new PopupMessage.Builder().setText("フレンド申請できませんでした。").addButton(PopupButton.typeOk, delegate(PopupMessage popup_message2)
				{
					popup_message2.close();
					CommonUIRoot.Instance.isError = false;
					mAlertFlag = false;
					// Cm may be null here, so it is cleared only when present.
					if (dataContainer.Cm != null)
					{
						dataContainer.Cm.Clear();
					}
					if (destroy_obj != null)
					{
						UnityEngine.Object.Destroy(destroy_obj);
						// Runs after Destroy so that assets used only by the destroyed object can
						// be freed.
						Resources.UnloadUnusedAssets();
					}
					if (BattleData.StoryEndFlag)
					{
						BattleData.NextSceneName = "Story";
						SceneManager.LoadScene("BattleEndScene");
					}
					else
					{
						BattleData.StoryStartFlag = false;
						BattleData.NextSceneName = "MyPage";
						SceneManager.LoadScene("BattleEndScene");
					}
				}).setErrorPop(true).open();
			}).addButton(PopupButton.typeYes, delegate(PopupMessage popup_message)
			{
				popup_message.close();
				CommonUIRoot.Instance.isError = false;
				mAlertFlag = false;
				// Flags are cleared before the retry, so a new failure from retry_act can raise
				// them again and open a fresh popup.
				retry_act();
			}).setErrorPop(true).open();
		};
		return rpcoderErrorHandler;
	}

	/// <summary>
	/// Opens a popup at once with error_str placed before the fixed text. Its OK releases asset
	/// bundles, clears both story flags and routes to Title.
	/// </summary>
	public void CreateErrorBattleResultWindow(GameObject destroy_obj = null, string error_str = "")
	{
		WaitIcon.Stop();
		CommonUIRoot.Instance.isError = true;
		mAlertFlag = true;
		new PopupMessage.Builder().setText(error_str + "通信に失敗しました。\nタイトルに戻ります。").addButton(PopupButton.typeOk, delegate(PopupMessage popup_message)
		{
			popup_message.close();
			CommonUIRoot.Instance.isError = false;
			mAlertFlag = false;
			if (dataContainer.Cm != null)
			{
				dataContainer.Cm.Clear();
			}
			if (destroy_obj != null)
			{
				UnityEngine.Object.Destroy(destroy_obj);
				Resources.UnloadUnusedAssets();
			}
			// Asset bundles are released before the scene load, unlike the friend-request failure
			// path.
			Global.assetBundleManager.Release();
			BattleData.StoryStartFlag = false;
			BattleData.StoryEndFlag = false;
			BattleData.NextSceneName = "Title";
			SceneManager.LoadScene("BattleEndScene");
		}).setErrorPop(true).open();
	}

	/// <summary>
	/// rescode 8 picks the second message. Any other value, including the default 0, keeps the
	/// first. Either way OK leads to MyPage.
	/// </summary>
	public void CreateErrorGVGBattleResultWindow(GameObject destroy_obj = null, int rescode = 0)
	{
		WaitIcon.Stop();
		CommonUIRoot.Instance.isError = true;
		mAlertFlag = true;
		string text = "ギルドバトル開催期間が終わっています。\nギルドトップに戻ります。";
		if (rescode == 8)
		{
			text = "Roundが終わっています。\nギルドトップに戻ります。";
		}
		new PopupMessage.Builder().setText(text).addButton(PopupButton.typeOk, delegate(PopupMessage popup_message)
		{
			popup_message.close();
			CommonUIRoot.Instance.isError = false;
			mAlertFlag = false;
			if (dataContainer.Cm != null)
			{
				dataContainer.Cm.Clear();
			}
			if (destroy_obj != null)
			{
				UnityEngine.Object.Destroy(destroy_obj);
				Resources.UnloadUnusedAssets();
			}
			Global.assetBundleManager.Release();
			BattleData.StoryStartFlag = false;
			BattleData.StoryEndFlag = false;
			BattleData.NextSceneName = "MyPage";
			SceneManager.LoadScene("BattleEndScene");
		}).setErrorPop(true).open();
	}

	/// <summary>
	/// msg is placed in front of the fixed text. The cleanup matches the battle-result popup but
	/// routes to MyPage.
	/// </summary>
	public void CreateErrorDuelResultWindow(string msg, GameObject destroy_obj = null)
	{
		WaitIcon.Stop();
		CommonUIRoot.Instance.isError = true;
		mAlertFlag = true;
		new PopupMessage.Builder().setText(msg + "\nデュエルトップに戻ります。").addButton(PopupButton.typeOk, delegate(PopupMessage popup_message)
		{
			popup_message.close();
			CommonUIRoot.Instance.isError = false;
			mAlertFlag = false;
			if (dataContainer.Cm != null)
			{
				dataContainer.Cm.Clear();
			}
			if (destroy_obj != null)
			{
				UnityEngine.Object.Destroy(destroy_obj);
				Resources.UnloadUnusedAssets();
			}
			Global.assetBundleManager.Release();
			BattleData.StoryStartFlag = false;
			BattleData.StoryEndFlag = false;
			BattleData.NextSceneName = "MyPage";
			SceneManager.LoadScene("BattleEndScene");
		}).setErrorPop(true).open();
	}

	/// <summary>
	/// Each item is grouped by table slot (max(rarity-2,0))*5 + elementType. For example, rarity 4
	/// and element 3 give drop rarity 2 and slot 13. Rarities 0 to 2 all fall into band 0. Slots
	/// stay distinct only while elementType is 0 to 4. With bDrop true, the item is also added to a
	/// shared draw slot.
	/// </summary>
	public void SetDropItemIndex(int nID, bool bDrop = true)
	{
		int elementType = dataContainer.QuestItemList[nID].elementType;
		int rarity = dataContainer.QuestItemList[nID].rarity;
		rarity -= 2;
		if (rarity < 0)
		{
			rarity = 0;
		}
		int dropRarity = rarity;
		rarity *= 5;
		mItemRarityList[rarity + elementType] = dropRarity;
		mItemElementList[rarity + elementType] = elementType;
		mItemNameList[rarity + elementType] = dataContainer.QuestItemList[nID].item_name;
		mItemEfficacyList[rarity + elementType] = dataContainer.QuestItemList[nID].item_text;
		mItemType[rarity + elementType] = dataContainer.QuestItemList[nID].item_type;
		// This increments rather than sets, so counts add up across calls. CalcGetObject zeroes
		// them before rebuilding.
		mItemIndexList[rarity + elementType]++;
		if (!bDrop)
		{
			return;
		}
		// The scan prefers an existing non-badge slot with the same drop rarity, wherever it is.
		// It notes the first empty slot along the way. For example, slots [0 empty, 1 holding item
		// rarity 2] with drop rarity 2 raise slot 1 to 2.
		bool found = false;
		int emptySlot = -1;
		for (int i = 0; i < MAX_DRAW_DROP; i++)
		{
			if (found)
			{
				break;
			}
			if (mDropNumList[i] > 0)
			{
				if (!mDropBadgeFlag[i] && mDrawDropRarity[i] == dropRarity)
				{
					mDropNumList[i]++;
					found = true;
				}
			}
			else if (emptySlot == -1)
			{
				emptySlot = i;
			}
		}
		// If no slot matches and none is empty within MAX_DRAW_DROP, the drop is counted in the
		// tables but not drawn.
		if (!found && emptySlot != -1)
		{
			mDrawDropRarity[emptySlot] = dropRarity;
			mDropNumList[emptySlot] = 1;
			mDropBadgeFlag[emptySlot] = false;
		}
	}

	public int GetDropItemIndexVal(int nIndex)
	{
		return mItemIndexList[nIndex];
	}

	public string GetDropItemName(int nIndex)
	{
		return mItemNameList[nIndex];
	}

	public string GetDropItemText(int nIndex)
	{
		return mItemEfficacyList[nIndex];
	}

	public int GetDropItemRarity(int nIndex)
	{
		return mItemRarityList[nIndex];
	}

	public int GetDropItemElement(int nIndex)
	{
		return mItemElementList[nIndex];
	}

	public int GetDropItemType(int nIndex)
	{
		return mItemType[nIndex];
	}

	/// <summary>
	/// Same scheme as items, but the slot is dropRarity*15 + badge_id. For example, rarity 3 and
	/// badge 4 give 1*15+4 = 19. Badges share mDropNumList and mDrawDropRarity with items, and
	/// mDropBadgeFlag keeps the two apart.
	/// </summary>
	public void SetDropBadgeIndex(int nID, bool bDrop = true)
	{
		int badgeId = (int)dataContainer.QuestBadgeList[nID].badge_id;
		int rarity = dataContainer.QuestBadgeList[nID].rarity;
		rarity -= 2;
		if (rarity < 0)
		{
			rarity = 0;
		}
		int dropRarity = rarity;
		rarity *= 15;
		mBadgeRarityList[rarity + badgeId] = dropRarity;
		mBadgeElementList[rarity + badgeId] = badgeId;
		mBadgeNameList[rarity + badgeId] = dataContainer.QuestBadgeList[nID].badge_name;
		mBadgeEfficacyList[rarity + badgeId] = dataContainer.QuestBadgeList[nID].badge_text;
		mBadgeIndexList[rarity + badgeId]++;
		if (!bDrop)
		{
			return;
		}
		bool found = false;
		int emptySlot = -1;
		for (int i = 0; i < MAX_DRAW_DROP; i++)
		{
			if (found)
			{
				break;
			}
			if (mDropNumList[i] > 0)
			{
				// Only badge slots are merged here, so an item and a badge of equal rarity take
				// separate slots.
				if (mDropBadgeFlag[i] && mDrawDropRarity[i] == dropRarity)
				{
					mDropNumList[i]++;
					found = true;
				}
			}
			else if (emptySlot == -1)
			{
				emptySlot = i;
			}
		}
		if (!found && emptySlot != -1)
		{
			mDrawDropRarity[emptySlot] = dropRarity;
			mDropNumList[emptySlot] = 1;
			mDropBadgeFlag[emptySlot] = true;
		}
	}

	public int GetDropBadgeIndexVal(int nIndex)
	{
		return mBadgeIndexList[nIndex];
	}

	public string GetDropBadgeName(int nIndex)
	{
		return mBadgeNameList[nIndex];
	}

	public string GetDropBadgeText(int nIndex)
	{
		return mBadgeEfficacyList[nIndex];
	}

	public int GetDropBadgeRarity(int nIndex)
	{
		return mBadgeRarityList[nIndex];
	}

	public int GetDropBadgeElement(int nIndex)
	{
		return mBadgeElementList[nIndex];
	}

	/// <summary>
	/// Zeroes the counts, types, names and texts for all MAX_DROP_TYPE slots, then replays every
	/// quest item and badge. bDrop is false, so the draw slots are left untouched.
	/// </summary>
	public void CalcGetObject()
	{
		for (int i = 0; i < MAX_DROP_TYPE; i++)
		{
			mItemIndexList[i] = 0;
			mBadgeIndexList[i] = 0;
			mItemType[i] = 0;
			mItemNameList[i] = string.Empty;
			mBadgeNameList[i] = string.Empty;
			mItemEfficacyList[i] = string.Empty;
			mBadgeEfficacyList[i] = string.Empty;
		}
		for (int j = 0; j < dataContainer.QuestItemList.Length; j++)
		{
			SetDropItemIndex(j, bDrop: false);
		}
		for (int k = 0; k < dataContainer.QuestBadgeList.Length; k++)
		{
			SetDropBadgeIndex(k, bDrop: false);
		}
	}

	/// <summary>
	/// Plain accessors from here on. They return stored values and compute nothing.
	/// </summary>
	public bool IsGoalEnd()
	{
		return mGoalEnd;
	}

	public bool IsFinishBossEnd()
	{
		return mFinishBossEnd;
	}

	public UserBaseContainer GetBeforeUserBase()
	{
		return mBeforeUserBase;
	}

	public bool IsLevelUp()
	{
		return mLevelUpFlag;
	}

	public bool IsTimeBonus()
	{
		return mTimeBonusFlag;
	}

	public int GetTimeBonusYuni()
	{
		return mTimeBonusYuni;
	}

	public int GetTimeBonuOrb()
	{
		return mTimeBonusOrb;
	}

	public int GetBeforeFriendNum()
	{
		return mBeforeFriendNum;
	}

	public int GetAfterFriendNum()
	{
		return mAfterFriendNum;
	}

	public int GetBeforeUserExp()
	{
		return mBeforeUserExp;
	}

	public int GetAfterUserExp()
	{
		return mAfterUserExp;
	}

	public int GetBeforeUserLv()
	{
		return mBeforUserLv;
	}

	public int GetAfterUserLv()
	{
		return mAfterUserLv;
	}

	public float GetBeforeUserGageRate()
	{
		return mBeforeUserGageRate;
	}

	public float GetAfterUserGageRate()
	{
		return mAfterUserGageRate;
	}

	public int GetBeforeExp(int nIndex)
	{
		return mBeforeExp[nIndex];
	}

	public int GetAfterExp(int nIndex)
	{
		return mAfterExp[nIndex];
	}

	public int GetBeforeCardLv(int nIndex)
	{
		return mBeforeCardLv[nIndex];
	}

	public int GetAfterCardLv(int nIndex)
	{
		return mAfterCardLv[nIndex];
	}

	public int GetMaxCardLv(int nIndex)
	{
		return mCardMaxLv[nIndex];
	}

	public float GetBeforeGageRate(int nIndex)
	{
		return mBeforeGageRate[nIndex];
	}

	public float GetAfterGageRate(int nIndex)
	{
		return mAfterGageRate[nIndex];
	}

	public int GetPrevFavoLv(int nIndex)
	{
		return mPrevFavoriteLv[nIndex];
	}

	public int GetPrevFavoExp(int nIndex)
	{
		return mPrevFavoriteExp[nIndex];
	}

	public int GetPrevFavoExpMax(int nIndex)
	{
		return mPrevFavoriteExpMax[nIndex];
	}

	public int GetPrevFavoExpMin(int nIndex)
	{
		return mPrevFavoriteExpMin[nIndex];
	}

	public int GetAfterFavoLv(int nIndex)
	{
		return mAfterFavoriteLv[nIndex];
	}

	public int GetAfterFavoExp(int nIndex)
	{
		return mAfterFavoriteExp[nIndex];
	}

	public int GetAfterFavoExpMax(int nIndex)
	{
		return mAfterFavoriteExpMax[nIndex];
	}

	public PresentContainer[] GetFavoReward(int nIndex)
	{
		return mFavoriteRewardList[nIndex];
	}

	/// <summary>
	/// Adds one point and clamps to that index's maximum, so calls at the cap leave it unchanged.
	/// </summary>
	public void AddSkillPoint(int nIndex)
	{
		mBattleSkillPoint[nIndex]++;
		if (mBattleSkillPoint[nIndex] > mBattleSkillPointMax[nIndex])
		{
			mBattleSkillPoint[nIndex] = mBattleSkillPointMax[nIndex];
		}
	}

	public void SetForceSkillID(int nID)
	{
		mForceSkillID = nID;
	}

	public int GetForceSkillID()
	{
		return mForceSkillID;
	}

	public bool IsTutorialFlag()
	{
		return mBattleTutorialFlag;
	}

	public bool IsTutorialVer2Flag()
	{
		return mBattleTutorialVer2Flag;
	}

	/// <summary>
	/// Shows the clear effect and its backdrop, plays the listed BGM and SE entries, and starts the
	/// win animation on the first general unit.
	/// </summary>
	public void SetClearOnlyEffect()
	{
		mGameSceneEffect.SetActive(true);
		mClearBackObj.SetActive(value: true);
		mGameSceneEffect.DrawClear();
		mAudioManager.PlayBgm(2);
		mAudioManager.PlaySe(17);
		mGeneralUnit[0].SetWinAnim();
	}

	public void SetGeneralSetFlag(bool bSet)
	{
		mBattleGeneralSetEndFlag = bSet;
	}

	public bool GetGeneralSetFlag()
	{
		return mBattleGeneralSetEndFlag;
	}

	/// <summary>
	/// The mode setters only store the flag. Other code reads it; for example, CheckUnitLoad and
	/// SetWaveEffect read mMatchlessModeFlag.
	/// </summary>
	public void SetGvGModeFlag(bool bSet)
	{
		mGvGModeFlag = bSet;
	}

	public bool GetGvGModeFlag()
	{
		return mGvGModeFlag;
	}

	public void SetSubjugationFlag(bool bSet)
	{
		mSubjugationFlag = bSet;
	}

	public bool GetSubjugationFlag()
	{
		return mSubjugationFlag;
	}

	public void SetMatchlessModeFlag(bool bSet)
	{
		mMatchlessModeFlag = bSet;
	}

	public bool GetMatchlessModeFlag()
	{
		return mMatchlessModeFlag;
	}

	public void SetArenaModeFlag(bool bSet)
	{
		mArenaModeFlag = bSet;
	}

	public bool GetArenaModeFlag()
	{
		return mArenaModeFlag;
	}

	public void SetTowerModeFlag(bool bSet)
	{
		mTowerModeFlag = bSet;
	}

	public bool GetTowerModeFlag()
	{
		return mTowerModeFlag;
	}

	public void SetGvgBossModeFlag(bool bSet)
	{
		mGvgBossModeFlag = bSet;
	}

	public bool GetGvgBossModeFlag()
	{
		return mGvgBossModeFlag;
	}

	/// <summary>
	/// Returns true only once SetCardInitEnd has marked each of indexes 0 to 4. Later entries are
	/// not checked.
	/// </summary>
	public bool GetAllCardInitEnd()
	{
		for (int i = 0; i < 5; i++)
		{
			if (!mBattleCardInitEnd[i])
			{
				return false;
			}
		}
		return true;
	}

	public void SetCardInitEnd(int nIndex)
	{
		mBattleCardInitEnd[nIndex] = true;
	}

	/// <summary>
	/// One fade-out step per call, taken only while mStartConnectFlag is set. It returns true on
	/// the step that brings alpha to 0, clamped there. When the flag is unset, it returns false and
	/// leaves alpha as is.
	/// </summary>
	public bool CheckSubWaitAlpha()
	{
		bool result = false;
		if (mStartConnectFlag)
		{
			mWaitPanelObj.SetActive(value: true);
			mAlpha -= ADD_ALPHA;
			if (mAlpha <= 0f)
			{
				result = true;
				mAlpha = 0f;
			}
			mColor.a = mAlpha;
			mWaitPanelSp.color = mColor;
		}
		return result;
	}

	/// <summary>
	/// One fade-in step per call, always taken. It returns true once alpha reaches 1, clamped
	/// there. mAlpha is shared with CheckSubWaitAlpha, so the two work as one fade.
	/// </summary>
	public bool CheckAddWaitAlpha()
	{
		bool result = false;
		mWaitPanelObj.SetActive(value: true);
		mAlpha += ADD_ALPHA;
		if (mAlpha >= 1f)
		{
			result = true;
			mAlpha = 1f;
		}
		mColor.a = mAlpha;
		mWaitPanelSp.color = mColor;
		return result;
	}

	public void SetGameOverInitFlag(bool set)
	{
		mGameOverInitFlag = set;
	}

	public bool GetGameOverInitFlag()
	{
		return mGameOverInitFlag;
	}

	/// <summary>
	/// These read the draw slots that SetDropItemIndex and SetDropBadgeIndex fill.
	/// </summary>
	public int GetDropNum(int nIndex)
	{
		return mDropNumList[nIndex];
	}

	public int GetDropRarity(int nIndex)
	{
		return mDrawDropRarity[nIndex];
	}

	public bool GetDropBadgeFlag(int nIndex)
	{
		return mDropBadgeFlag[nIndex];
	}

	public bool IsGvGAttackFlag()
	{
		return mGvgAttackFlag;
	}

	public int GetGvGBasePoint()
	{
		return mGvgBasePoint;
	}

	public int GetGvGTimeBonus()
	{
		return mGvgTimeBonus;
	}

	public int GetGvGComboBonus()
	{
		return mGvgComboBonus;
	}

	public int GetGvGBringBonus()
	{
		return mGvgBringBonus;
	}

	public int GetGvGUnitBonus()
	{
		return mGvgUnitBonus;
	}

	public int GetGvGDeckBonus()
	{
		return mGvgDeckBonus;
	}

	public int GetGvGCompBonus()
	{
		return mGvgCompBonus;
	}

	public int GetGvGPoint()
	{
		return mGvgPoint;
	}

	public int GetGvGDamageBonus()
	{
		return mGvgDamageBonus;
	}

	public int GetMatKill()
	{
		return mMatKill;
	}

	public int GetMatRKill()
	{
		return mMatRKill;
	}

	public int GetMatStage()
	{
		return mMatStage;
	}

	public int GetMatKillAll()
	{
		return mMatKillAll;
	}

	public int GetDuelUpRank()
	{
		return mDuelUpRank;
	}

	public int GetDuelCurrentRank()
	{
		return mDuelCurrentRank;
	}

	public int GetDuelBestRank()
	{
		return mDuelBestRank;
	}

	public bool IsDuelNewRecord()
	{
		return mDuelNewRecord;
	}

	public int GetDuelEventPoint()
	{
		return mDuelEventPoint;
	}

	public int GetDuelEventTimeBonus()
	{
		return mDuelEventTimeBonus;
	}

	public int GetDuelEventAllPoint()
	{
		return mDuelEventAllPoint;
	}

	public int GetDuelEventTotalPoint()
	{
		return mDuelEventTotalPoint;
	}

	/// <summary>
	/// Accumulates. Nothing here resets it.
	/// </summary>
	public void AddDamageAll(int nAdd)
	{
		mDamageAll += nAdd;
	}

	public int GetDamageAll()
	{
		return mDamageAll;
	}

	/// <summary>
	/// Each call advances one clan summon by at most one state. NON_STATE chooses the next queued
	/// unit and starts loading its bundle. INIT_STATE instantiates the unit. ATK_STATE starts
	/// loading its attack effect, and SET_STATE installs it. ATK_SE loads new attack sounds when
	/// there are any. LOAD_STATE summons the unit and moves the queue on.
	/// </summary>
	public bool CheckUnitLoad()
	{
		bool result = false;
		// A failed bundle load counts as consumed: mGvGLoadCount is incremented, so that unit is
		// skipped, not retried. This happens only while the battle runs unpaused. The switch then
		// runs NON_STATE in the same call.
		if (m_AssetBundleObjects != null && m_AssetBundleObjects.isError && !mBattlePauseFlag && mBattleStartTimeFlag && mTimeManager.IsStartFlag())
		{
			m_AssetBundleObjects = null;
			Global.assetBundleManager.Unload(mAssetBundleID);
			mAssetBundleID = -1;
			UnityEngine.Debug.Log("LOAD_ERROR");
			mGvGLoadCount++;
			if (mMatchlessModeFlag)
			{
				// The label shows the units still queued. For example, 8 answered and 3 loaded
				// give "5".
				int restCount = mGvGAnserCount - mGvGLoadCount;
				mMatchlessLabelNo.text = restCount.ToString();
			}
			mGvGuState = GVG_U_STATE.NON_STATE;
		}
		switch (mGvGuState)
		{
		case GVG_U_STATE.NON_STATE:
		{
			// The active-unit cap is 10, or 5 in matchless mode. SetSubActiveClanUnit lowers the
			// count that is compared here.
			int maxActiveUnit = 10;
			if (mMatchlessModeFlag)
			{
				maxActiveUnit = 5;
			}
			if (mGvGActiveUnit < maxActiveUnit && mGvGAnserCount > mGvGLoadCount)
			{
				UnityEngine.Debug.Log("NON_STATE");
				// Summon-list entries index mPlayerUnit, while clan parameters start at player
				// unit 5. For example, entry 7 uses parameter 2.
				int armyIndex = mGvGSummonList[mGvGLoadCount] - 5;
				// When paramID is -1, the state and mGvGLoadCount stay as they are, so the same
				// entry is checked again on the next call.
				if (mBattleRoot.mClanArmyParam[armyIndex].paramID > -1)
				{
					int imageId = mBattleRoot.mClanArmyParam[armyIndex].paramImageID;
					// Upgraded units load by bundleID instead of paramImageID.
					if (mBattleRoot.mClanArmyParam[armyIndex].upgradeLevel > 0)
					{
						imageId = mBattleRoot.mClanArmyParam[armyIndex].bundleID;
					}
					string unitUrl = Global.GetUnitImageUrl(imageId);
					// The asset name pads the id to four digits, so 37 becomes "Unit0037".
					string[] names = new string[1]
					{
						"Unit" + imageId.ToString("D4")
					};
					mAssetBundleID = Global.assetBundleManager.Load(unitUrl, names, false, false);
					m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
					mGvGuState = GVG_U_STATE.INIT_STATE;
				}
			}
			break;
		}
		case GVG_U_STATE.INIT_STATE:
			// While the bundle is still loading, the state stays and the next call checks again.
			if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone)
			{
				UnityEngine.Debug.Log("INIT_STATE");
				GameObject gameObject = UnityEngine.Object.Instantiate(m_AssetBundleObjects.Object[0].asset, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
				// Sounds in the prefab, inactive ones included, take the current SE volume.
				AudioSource[] componentsInChildren = gameObject.GetComponentsInChildren<AudioSource>(includeInactive: true);
				foreach (AudioSource audioSource in componentsInChildren)
				{
					audioSource.volume = CommonAudio.GetSeVolume();
				}
				gameObject.SetActive(value: true);
				// AtkSeData is optional. Without it the unit keeps its existing attack sounds.
				AtkSeData atkSeData = gameObject.GetComponent<AtkSeData>();
				if (atkSeData != null)
				{
					int armyIndex = mGvGSummonList[mGvGLoadCount] - 5;
					mBattleRoot.mClanArmyParam[armyIndex].paramAtkSe = atkSeData.mAtkSe;
					mBattleRoot.mClanArmyParam[armyIndex].paramAtkEndSe = atkSeData.mAtkEndSe;
					mBattleRoot.SetAtkSe(mBattleRoot.mClanArmyParam[armyIndex].paramAtkSe);
					mBattleRoot.SetAtkSe(mBattleRoot.mClanArmyParam[armyIndex].paramAtkEndSe);
					mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetAtkSeNo(mBattleRoot.mClanArmyParam[armyIndex].paramAtkSe, mBattleRoot.mClanArmyParam[armyIndex].paramAtkEndSe);
				}
				mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetChildObjectParam(gameObject.GetComponent<UnitBaseAnim>(), gameObject.GetComponent<SpriteRenderer>());
				// Parenting comes before the local position and scale are reset, so the reset
				// values are relative to the player unit.
				gameObject.transform.parent = mPlayerUnit[mGvGSummonList[mGvGLoadCount]].transform;
				gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetChildrenObject(gameObject);
				mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetUrAura();
				mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetBulletExOnly(gameObject);
				mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetRescue();
				// The bundle is unloaded after instantiation. The clone stays in the scene.
				m_AssetBundleObjects = null;
				Global.assetBundleManager.Unload(mAssetBundleID);
				mAssetBundleID = -1;
				if (mSkillSeLoadFlag)
				{
					Global.assetBundleManager.Release();
				}
				mGvGuState = GVG_U_STATE.ATK_STATE;
			}
			break;
		// Starts the effect load without waiting. SET_STATE polls it on later calls.
		case GVG_U_STATE.ATK_STATE:
		{
			UnityEngine.Debug.Log("ATK_STATE");
			int armyIndex = mGvGSummonList[mGvGLoadCount] - 5;
			int atkEffectId = mBattleRoot.mClanArmyParam[armyIndex].paramElementAtkID;
			string atkEffectUrl = Global.GetAtkEffectImageUrl(atkEffectId);
			// The effect id is not padded, so 3 becomes "UnitAtkEffect3".
			string[] atkEffectNames = new string[1]
			{
				"UnitAtkEffect" + atkEffectId.ToString()
			};
			mAssetBundleID = Global.assetBundleManager.Load(atkEffectUrl, atkEffectNames, false, false);
			m_AssetBundleObjects = Global.assetBundleManager.Get(mAssetBundleID);
			mGvGuState = GVG_U_STATE.SET_STATE;
			break;
		}
		case GVG_U_STATE.SET_STATE:
			if (m_AssetBundleObjects != null && m_AssetBundleObjects.isDone)
			{
				UnityEngine.Debug.Log("SET_STATE");
				GameObject effectObject = m_AssetBundleObjects.Object[0].asset as GameObject;
				GameObjectList objectList = effectObject.GetComponent<GameObjectList>();
				int armyIndex = mGvGSummonList[mGvGLoadCount] - 5;
				// Each army owns two effect objects, at armyIndex*2 and armyIndex*2+1. For
				// example, army 2 uses 4 and 5.
				mBattleRoot.mElementClanAtkObj[armyIndex * 2] = objectList.ListData[0];
				mBattleRoot.mElementClanAtkObj[armyIndex * 2 + 1] = objectList.ListData[1];
				mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetElementClanAtk(armyIndex);
				m_AssetBundleObjects = null;
				Global.assetBundleManager.Unload(mAssetBundleID);
				mAssetBundleID = -1;
				// Bullet setup happens only for armies with a bullet id. Both branches then choose
				// the same way: LOAD_STATE when the SE start index already equals the SE count,
				// else ATK_SE.
				if (mBattleRoot.mClanArmyParam[armyIndex].paramBulletID > -1)
				{
					UnityEngine.Debug.Log("NEXT_L");
					mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetBulletParam(mBattleRoot.mClanBulletParam[armyIndex], mPlayerUnit[mGvGSummonList[mGvGLoadCount]].GetArmyType(), mPlayerUnit[mGvGSummonList[mGvGLoadCount]].GetElementType());
					mPlayerUnit[mGvGSummonList[mGvGLoadCount]].SetBulletExParamOnly();
					if (mBattleRoot.GetStartClanAtkSe() == mBattleRoot.GetAtkSeCountMax())
					{
						mGvGuState = GVG_U_STATE.LOAD_STATE;
					}
					else
					{
						mGvGuState = GVG_U_STATE.ATK_SE;
					}
				}
				else
				{
					UnityEngine.Debug.Log("NEXT_L");
					if (mBattleRoot.GetStartClanAtkSe() == mBattleRoot.GetAtkSeCountMax())
					{
						mGvGuState = GVG_U_STATE.LOAD_STATE;
					}
					else
					{
						mGvGuState = GVG_U_STATE.ATK_SE;
					}
				}
				if (mSkillSeLoadFlag)
				{
					Global.assetBundleManager.Release();
				}
			}
			break;
		// Polls the SE bundle load. Once it is done, the clips from the start index up to the
		// count go into the attack audio manager, and the start index is moved past them.
		case GVG_U_STATE.ATK_SE:
			if (mBattleRoot.LoadBundleClanAtkSeUpdate())
			{
				for (int j = mBattleRoot.GetStartClanAtkSe(); j < mBattleRoot.GetAtkSeCountMax(); j++)
				{
					mAtkSeAudioManager.mSeClip[j] = mBattleRoot.mAtkSeClip[j];
				}
				mBattleRoot.UpdateStartClanAtkSe();
				Global.assetBundleManager.Release();
				mGvGuState = GVG_U_STATE.LOAD_STATE;
			}
			break;
		case GVG_U_STATE.LOAD_STATE:
			// A loaded unit is held here until the battle runs unpaused, and then it is summoned.
			if (!mBattlePauseFlag && mBattleStartTimeFlag && mTimeManager.IsStartFlag())
			{
				UnityEngine.Debug.Log("LOAD_STATE");
				GvGSummonUnit(mGvGSummonList[mGvGLoadCount]);
				mGvGLoadCount++;
				if (mMatchlessModeFlag)
				{
					int restCount = mGvGAnserCount - mGvGLoadCount;
					mMatchlessLabelNo.text = restCount.ToString();
				}
				mGvGuState = GVG_U_STATE.NON_STATE;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Totals include bosses, counted as wave enemies plus bosses.
	/// </summary>
	public int GetMaxAllEnemy()
	{
		int total = mCountWaveMaxEnemy + mCountBoss;
		return total;
	}

	public int GetCrushingAllEnemy()
	{
		int total = mCountCrushingEnemy + mCountCrushingBoss;
		return total;
	}

	/// <summary>
	/// Frees one slot under the NON_STATE active-unit cap.
	/// </summary>
	public void SetSubActiveClanUnit()
	{
		mGvGActiveUnit--;
	}

	/// <summary>
	/// Add accumulates, while Set overwrites, for example to seed a starting value.
	/// </summary>
	public void AddRaidDamage(int nAdd)
	{
		mRaidDamage += nAdd;
	}

	public void SetRaidDamage(int nSet)
	{
		mRaidDamage = nSet;
	}

	public int GetRaidDamage()
	{
		return mRaidDamage;
	}

	public void SetRaidClear(bool bSet)
	{
		mRaidClear = bSet;
	}

	public bool GetRaidClear()
	{
		return mRaidClear;
	}

	public void AddGvGDamage(int nAdd)
	{
		mGvGDamage += nAdd;
	}

	public void SetGvGDamage(int nSet)
	{
		mGvGDamage = nSet;
	}

	public int GetGvGDamage()
	{
		return mGvGDamage;
	}

	public void SetGvGClear(bool bSet)
	{
		mGvGClear = bSet;
	}

	public bool GetGvGClear()
	{
		return mGvGClear;
	}

	public void SetMatchlessClear(bool bSet)
	{
		mMatchlessClear = bSet;
	}

	public bool GetMatchlessClear()
	{
		return mMatchlessClear;
	}

	public void SetDuelClear(bool bSet)
	{
		mDuelClear = bSet;
	}

	public bool GetDuelClear()
	{
		return mDuelClear;
	}

	public void SetTowerClear(bool bSet)
	{
		mTowerClear = bSet;
	}

	public bool GetTowerClear()
	{
		return mTowerClear;
	}

	/// <summary>
	/// Only raises the record. Smaller or equal values are ignored.
	/// </summary>
	public void SetRecordMaxDamage(int nDamage)
	{
		if (mRecordMaxDamage < nDamage)
		{
			mRecordMaxDamage = nDamage;
		}
	}

	/// <summary>
	/// Records the finisher's army type, element and skill use once, when it hits while exactly one
	/// enemy or boss is left. For example, 10 wave enemies with 9 crushed and 2 bosses with 2
	/// crushed leave 1. A negative nID records nothing and leaves the check open for later calls.
	/// </summary>
	public void CheckFinishAttack(int nID, bool bSkill = false)
	{
		if (!mRecordFinishCheck)
		{
			int remaining = mCountWaveMaxEnemy - mCountCrushingEnemy + (mCountBoss - mCountCrushingBoss);
			if (remaining == 1 && nID >= 0)
			{
				mRecordFinishArmy[(int)mPlayerUnit[nID].GetArmyType()] = true;
				mRecordFinishElement[(int)mPlayerUnit[nID].GetElementType()] = true;
				if (bSkill)
				{
					mRecordFinishSkill = true;
				}
				mRecordFinishCheck = true;
			}
		}
	}

	public void DebugHitDrawSet()
	{
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Opens the battle menu on app pause only when no skill, tutorial, alert, connection wait
		// or selection or confirmation panel is active.
		if (pauseStatus && !mBattleSkillFlag && !IsTutorialFlag() && !mAlertFlag && pauseStatus && !mMenuSelectObj.activeSelf && !mLastSelectObj.activeSelf && !mSkillMenuSelect.gameObject.activeSelf && !mContinueSelectObj.activeSelf && !mContinueCheckObj.activeSelf && !IsConnectWait() && !mJewelSelectObj.activeSelf && !mFriendSelectObj.activeSelf && !mFriendErrorCheckObj.activeSelf)
		{
			mBtnMenu.OnEscapePress();
		}
	}

	private void OnDestroy()
	{
		// Unloads whichever unit or effect bundle CheckUnitLoad still holds.
		Global.assetBundleManager.Unload(mAssetBundleID);
	}

	/// <summary>
	/// Matchless mode only. Waves 0, 1 and 2 each show their banner at most once, guarded by their
	/// flags. Other wave numbers do nothing.
	/// </summary>
	public void SetWaveEffect(int nWave)
	{
		if (!mMatchlessModeFlag)
		{
			return;
		}
		if (nWave == 0 && !mWave1stFlag)
		{
			mWave1stFlag = true;
			mWave1stObj.transform.parent = tPanelMain;
			mWave1stObj.SetActive(value: true);
			mAudioManager.PlaySe(34);
		}
		else if (nWave == 1 && !mWave2ndFlag)
		{
			mWave2ndFlag = true;
			mWave2ndObj.transform.parent = tPanelMain;
			mWave2ndObj.SetActive(value: true);
			mAudioManager.PlaySe(34);
		}
		else if (nWave == 2 && !mWaveFinalFlag)
		{
			mWaveFinalFlag = true;
			mWaveFinalObj.transform.parent = tPanelMain;
			mWaveFinalObj.SetActive(value: true);
			mAudioManager.PlaySe(34);
		}
	}

	public bool GetLastBossFlag()
	{
		// Read from mBattleRoot, not stored in this class.
		return mBattleRoot.mLastBossBattle;
	}

	public bool GetArenaMoveStart()
	{
		return mArenaMoveStart;
	}

	/// <summary>
	/// The auto-skill flag is only stored here. Other code reads it.
	/// </summary>
	public void SetSkillAutoFlag(bool bSet)
	{
		mSkillAutoFlag = bSet;
	}

	public bool IsSkillAutoFlag()
	{
		return mSkillAutoFlag;
	}
}
