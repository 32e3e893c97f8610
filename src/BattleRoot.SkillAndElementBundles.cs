/*
 * Loads the battle's assets from asset bundles one piece at a time: skill sound clips for each
 * player channel and the boss, shared battle data, EX skill prefabs, the background, card sprites,
 * the general, the reward card, element and attack effects, and skill effects. Each method is a
 * small state machine meant to be called again and again. A call either starts one load through
 * Global.assetBundleManager (Load, then Get, then raising that loader's busy flag), or, once the
 * handle reports isDone, copies the first asset or its GameObjectList children into member arrays,
 * drops the handle and advances a counter or state. Each loader keeps a single handle field and
 * busy flag, so it has at most one load in flight. The SE loaders unload each bundle at once,
 * while every other loader adds the handle ID to mUnloadList; each loader signals completion by
 * setting an end or done flag.
 */
using UnityEngine;

public partial class BattleRoot : MonoBehaviour
{

    // SE
    private void LoadBundlePlayerSe(int nIndex)
    {
        // Each SE channel nIndex owns a slice of mSkillSeList: mSePlayerMax[nIndex] entries
        // starting at mSePlayerStartID[nIndex], with mSePlayerCount[nIndex] as the position within
        // it. Once mSePlayerEnd is set, later calls do nothing. Example: start 4 and max 3 load
        // list entries 4, 5 and 6 into mSkillClip[4..6], which takes at least six calls plus one
        // more to mark the end.
        if (!mSePlayerEnd[nIndex])
        {
            // A failed download ends this channel for good, so the rest of its slice is never
            // fetched. This check comes first, so an errored handle is never read for its asset.
            if (null != m_SePlayerAssetBundleObjects[nIndex] && true == m_SePlayerAssetBundleObjects[nIndex].isError)
            {
                mSePlayerEnd[nIndex] = true;
                return;
            }

            // Count equal to max means the slice is finished; with max 0 the channel ends on its
            // first call.
            if (mSePlayerMax[nIndex] != mSePlayerCount[nIndex])
            {
                // The busy flag splits each clip into two phases: this call starts the download,
                // and later calls poll it.
                if (!mSePlayerBundleLoadFlag[nIndex])
                {
                    // The skill ID is read at the channel's current position, and the clip is
                    // stored at the same index of mSkillClip, so both arrays are indexed alike.
                    int nSkillID = mSkillSeList[mSePlayerStartID[nIndex] + mSePlayerCount[nIndex]];
                    string www = Global.GetSkillSeDataUrl(nSkillID);
                    // The returned ID is kept so the bundle can be unloaded by ID once its clip
                    // has been taken.
                    mSePlayerAssetBundleID[nIndex] = Global.assetBundleManager.Load(www, null, false, false);
                    m_SePlayerAssetBundleObjects[nIndex] = Global.assetBundleManager.Get(mSePlayerAssetBundleID[nIndex]);
                    mSePlayerBundleLoadFlag[nIndex] = true;
                }
                else
                {
                    // Until the handle reports isDone this branch does nothing and the same clip
                    // is polled again on the next call; a null handle is treated as not done.
                    if (null != m_SePlayerAssetBundleObjects[nIndex] && true == m_SePlayerAssetBundleObjects[nIndex].isDone)
                    {
                        // The bundle's first asset must be a GameObject carrying an AudioSource.
                        // Only its clip is kept.
                        GameObject skillSeObj = (GameObject)m_SePlayerAssetBundleObjects[nIndex].Object[0].asset;
                        mSkillClip[mSePlayerStartID[nIndex] + mSePlayerCount[nIndex]] = skillSeObj.GetComponent<AudioSource>().clip;

                        // Clearing the handle, unloading by ID and lowering the busy flag before
                        // the count advances lets the next call start the next clip. The value -1
                        // marks that no bundle ID is held.
                        m_SePlayerAssetBundleObjects[nIndex] = null;
                        Global.assetBundleManager.Unload(mSePlayerAssetBundleID[nIndex]);
                        mSePlayerAssetBundleID[nIndex] = -1;
                        mSePlayerBundleLoadFlag[nIndex] = false;
                        mSePlayerCount[nIndex]++;
                    }
                }
            }
            else
            {
                mSePlayerEnd[nIndex] = true;
            }
        }
    }
    /// <summary>
    /// Runs the same two-phase loop as the player channels, but with single fields, for the one
    /// boss slice of mSkillSeList that starts at mSeBossStartID.
    /// </summary>
    private void LoadBundleBossSe()
    {
        if (!mSeBossEnd)
        {
            if (null != m_SeBossAssetBundleObjects && true == m_SeBossAssetBundleObjects.isError)
            {
                mSeBossEnd = true;
                return;
            }

            if (mSeBossMax != mSeBossCount)
            {
                if (!mSeBossBundleLoadFlag)
                {
                    int nSkillID = mSkillSeList[mSeBossStartID + mSeBossCount];
                    // IDs of 10000 and above take the offset off and use the boss SE URL. For
                    // example, 10023 fetches boss SE 23, while 523 fetches skill SE 523 from the
                    // normal skill URL.
                    if (10000 <= nSkillID)
                    {
                        nSkillID -= 10000;
                        string www = Global.GetBossSeDataUrl(nSkillID);
                        mSeBossAssetBundleID = Global.assetBundleManager.Load(www, null, false, false);
                        m_SeBossAssetBundleObjects = Global.assetBundleManager.Get(mSeBossAssetBundleID);
                        mSeBossBundleLoadFlag = true;
                    }
                    else
                    {
                        string www = Global.GetSkillSeDataUrl(nSkillID);
                        mSeBossAssetBundleID = Global.assetBundleManager.Load(www, null, false, false);
                        m_SeBossAssetBundleObjects = Global.assetBundleManager.Get(mSeBossAssetBundleID);
                        mSeBossBundleLoadFlag = true;
                    }
                }
                else
                {
                    if (null != m_SeBossAssetBundleObjects && true == m_SeBossAssetBundleObjects.isDone)
                    {
                        // As with the player channels, the clip lands in mSkillClip at the same
                        // index as its entry in mSkillSeList, so boss and player clips share one
                        // array.
                        GameObject skillSeObj = (GameObject)m_SeBossAssetBundleObjects.Object[0].asset;
                        mSkillClip[mSeBossStartID + mSeBossCount] = skillSeObj.GetComponent<AudioSource>().clip;

                        m_SeBossAssetBundleObjects = null;
                        Global.assetBundleManager.Unload(mSeBossAssetBundleID);
                        mSeBossAssetBundleID = -1;
                        mSeBossBundleLoadFlag = false;
                        mSeBossCount++;
                    }
                }
            }
            else
            {
                mSeBossEnd = true;
            }
        }
    }

    // 共通データ
    private void LoadBundleCommonUpdate()
    {
        // mLoadCommonStart gates the whole load. It is cleared only after the shared data has been
        // copied out, so the bundle is requested once per start.
        if (mLoadCommonStart)
        {
            // 共通データ読み込み
            if (!mCommonBundleLoadFlag)
            {
                mCommonBundleLoadFlag = true;
                string www = Global.GetBcDataImageUrl();
                // The root asset of this bundle must carry a GameObjectList whose entries 0, 1 and
                // 2 each carry another GameObjectList; the copy below relies on that layout.
                string[] loadAssetPath = { "BCData" };
                mCommonAssetBundleID = Global.assetBundleManager.Load(www, loadAssetPath, false, false);
                m_CommonAssetBundleObjects = Global.assetBundleManager.Get(mCommonAssetBundleID);
            }
            else
            {
                if (null != m_CommonAssetBundleObjects && true == m_CommonAssetBundleObjects.isDone)
                {
                    GameObject commonObj = (GameObject)m_CommonAssetBundleObjects.Object[0].asset;

                    GameObjectList commonObjList = commonObj.GetComponent<GameObjectList>();
                    GameObjectList cardScreenObjList = commonObjList.ListData[0].GetComponent<GameObjectList>();
                    GameObjectList commonDataObjList = commonObjList.ListData[1].GetComponent<GameObjectList>();
                    GameObjectList sceneEffectObjList = commonObjList.ListData[2].GetComponent<GameObjectList>();

                    // Counts are fixed: 22 card-screen effects, 25 common data objects and 1 scene
                    // effect are copied by position. The bundle's lists and the target arrays need
                    // at least these lengths.
                    for (int i = 0; i < 22; i++)
                    {
                        mCommonEffectObj[i] = cardScreenObjList.ListData[i];
                    }

                    for (int i = 0; i < 25; i++)
                    {
                        mCommonDataObj[i] = commonDataObjList.ListData[i];
                    }

                    for (int i = 0; i < 1; i++)
                    {
                        mSceneEffectObj[i] = sceneEffectObjList.ListData[i];
                    }

                    // Common data entry 7 carries a UnitUserName that receives mFont here, so
                    // mFont must be set before this step completes.
                    UnitUserName battleControllerUnitUserName = mCommonDataObj[7].GetComponent<UnitUserName>();
                    battleControllerUnitUserName.SetFont(mFont);

                    // Unlike in the SE loaders, the handle ID is queued in mUnloadList instead of
                    // being unloaded right away. mUnloadList needs one slot for every bundle
                    // queued by every loader in this class.
                    m_CommonAssetBundleObjects = null;
                    mUnloadList[mUnloadListCount] = mCommonAssetBundleID;
                    mUnloadListCount++;
                    mCommonAssetBundleID = -1;
                    mLoadCommonStart = false;
                    mCommonBundleLoadFlag = false;

                    // The three ready flags and EnablePointItemCheck come only after every copy
                    // and the font setup, so anything that reads these flags finds the arrays
                    // already filled.
                    mLoadCommonEffectFlag = true;
                    mLoadCommonDataFlag = true;
                    mLoadSceneEffectFlag = true;

                    EnablePointItemCheck();

                    Debug.Log(string.Format("COMMON_DATA_END"));
                }
            }
        }
    }

    // EXスキルデータ
    private void LoadBundleExSkillUpdate()
    {
        // Two steps run in order: step 0 loads the main EX skill list, and step 1 loads the GvG
        // list only in GvG boss mode. mExSkillLoadStep is not reset here, so it must be 0 when
        // mLoadExSkillStart is raised for the main list to load.
        if (mLoadExSkillStart)
        {
            switch (mExSkillLoadStep)
            {
                case 0:
                    // EXスキルデータ読み込み
                    if (!mExSkillBundleLoadFlag)
                    {
                        mExSkillBundleLoadFlag = true;
                        string strURL = Global.GetBcExSkillDataImageUrl();
                        string[] loadAssetPath = { "BCExSkill" };
                        mExSkillAssetBundleID = Global.assetBundleManager.Load(strURL, loadAssetPath, false, false);
                        m_ExSkillAssetBundleObjects = Global.assetBundleManager.Get(mExSkillAssetBundleID);
                    }
                    else
                    {
                        // The root asset's GameObjectList is copied entry for entry into a fresh
                        // array.
                        if (null != m_ExSkillAssetBundleObjects && true == m_ExSkillAssetBundleObjects.isDone)
                        {
                            GameObject exSkillObj = (GameObject)m_ExSkillAssetBundleObjects.Object[0].asset;

                            GameObjectList exSkillObjList = exSkillObj.GetComponent<GameObjectList>();
                            // The target array is sized from the bundle's list, so mExSkillObj is
                            // replaced on each load. Null entries in the list leave null slots at
                            // the same index.
                            mExSkillObj = new GameObject[exSkillObjList.ListData.Length];

                            if (null != exSkillObjList)
                            {
                                for (int i = 0; i < exSkillObjList.ListData.Length; i++)
                                {
                                    if (null != exSkillObjList.ListData[i])
                                    {
                                        mExSkillObj[i] = exSkillObjList.ListData[i];
                                    }
                                }
                            }

                            // After the copy, the handle is queued for unload and the step
                            // advances. The next call goes straight into step 1 with the busy flag
                            // already lowered.
                            m_ExSkillAssetBundleObjects = null;
                            mUnloadList[mUnloadListCount] = mExSkillAssetBundleID;
                            mUnloadListCount++;

                            mExSkillAssetBundleID = -1;
                            mExSkillBundleLoadFlag = false;
                            mExSkillLoadStep++;

                            m_ExSkillAssetBundleObjects = null;
                        }
                    }
                    break;

                case 1:
                    // GvG用読み込み
                    if (!mGvgBossModeFlag)
                    {
                        mExSkillAssetBundleID = -1;
                        mLoadExSkillStart = false;
                        mExSkillBundleLoadFlag = false;

                        mLoadExSkillFlag = true;
                        mExSkillLoadStep++;
                    }
                    else
                    {
                        if (!mExSkillBundleLoadFlag)
                        {
                            mExSkillBundleLoadFlag = true;
                            string strURL = Global.GetBcExSkillDataImageUrl();
                            string[] loadAssetPath = { "BCExSkillGvg" };
                            // The GvG bundle URL is the normal EX skill URL with "Gvg" appended,
                            // and its root asset is BCExSkillGvg.
                            mExSkillAssetBundleID = Global.assetBundleManager.Load(strURL + "Gvg", loadAssetPath, false, false);
                            m_ExSkillAssetBundleObjects = Global.assetBundleManager.Get(mExSkillAssetBundleID);
                        }
                        else
                        {
                            if (null != m_ExSkillAssetBundleObjects && true == m_ExSkillAssetBundleObjects.isDone)
                            {
                                GameObject exSkillObj = (GameObject)m_ExSkillAssetBundleObjects.Object[0].asset;

                                GameObjectList exSkillObjList = exSkillObj.GetComponent<GameObjectList>();
                                // As in step 0, mExSkillGvgObj is sized from the bundle's list.
                                // The step is not advanced here; the loader ends by clearing
                                // mLoadExSkillStart and raising mLoadExSkillFlag.
                                mExSkillGvgObj = new GameObject[exSkillObjList.ListData.Length];

                                if (null != exSkillObjList)
                                {
                                    for (int i = 0; i < exSkillObjList.ListData.Length; i++)
                                    {
                                        if (exSkillObjList.ListData.Length > i && null != exSkillObjList.ListData[i])
                                        {
                                            mExSkillGvgObj[i] = exSkillObjList.ListData[i];
                                        }
                                    }
                                }

                                m_ExSkillAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mExSkillAssetBundleID;
                                mUnloadListCount++;
                                mExSkillAssetBundleID = -1;
                                mLoadExSkillStart = false;
                                mExSkillBundleLoadFlag = false;

                                mLoadExSkillFlag = true;
                                Debug.Log(string.Format("EXSKILL_DATA_END"));
                            }
                        }
                    }
                    break;
            }
        }
    }

    // バトルデータ
    private void LoadBundleBattleUpdate()
    {
        // Runs the battle load as a chain of states that share one handle and one busy flag:
        // background, then cards, then the general, then the reward card if mGetEventFlag is set.
        // Each state hands over by setting mBattleState when it completes. The chain ends on
        // BATTLE_NUM, which matches no case, with mLoadBattleStart cleared.
        if (mLoadBattleStart)
        {
            switch (mBattleState)
            {
                case BATTLE_STATE.eBG_LOAD:
                    if (!mLoadBgFlag)
                    {
                        // バトル背景
                        if (!mBattleBundleLoadFlag)
                        {
                            int backGroundID = dataContainer.QuestInfo.battlebg;
                            string www = Global.GetBattleBgImageUrl(backGroundID);
                            // The asset name joins "BattleBg" and the ID without padding, so ID 12
                            // gives BattleBg12.
                            string[] loadAssetPath = { "BattleBg" + backGroundID };
                            mBattleAssetBundleID = Global.assetBundleManager.Load(www, loadAssetPath, false, false);
                            m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                            mBattleBundleLoadFlag = true;
                        }
                        else
                        {
                            if (null != m_BattleAssetBundleObjects && true == m_BattleAssetBundleObjects.isDone)
                            {
                                mBgObj = (GameObject)m_BattleAssetBundleObjects.Object[0].asset;
                                mBattleBundleLoadFlag = false;

                                // All six slots are cleared first, so a background that lacks some
                                // of these children leaves those slots null.
                                for (int i = 0; i < 3; ++i)
                                {
                                    mBgAObj[i] = null;
                                    mBgBObj[i] = null;
                                }

                                // Direct children named a0 to a2 go into mBgAObj, and b0 to b2
                                // into mBgBObj, by their digit. Other children are ignored, and a
                                // later child with a duplicate name overwrites the earlier one.
                                for (int i = 0; i < mBgObj.transform.childCount; ++i)
                                {
                                    for (int j = 0; j < 3; ++j)
                                    {
                                        if (mBgObj.transform.GetChild(i).name == "a" + j)
                                        {
                                            mBgAObj[j] = mBgObj.transform.GetChild(i).gameObject;
                                        }
                                        else if (mBgObj.transform.GetChild(i).name == "b" + j)
                                        {
                                            mBgBObj[j] = mBgObj.transform.GetChild(i).gameObject;
                                        }
                                    }
                                }

                                m_BattleAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mBattleAssetBundleID;
                                mUnloadListCount++;
                                mBattleAssetBundleID = -1;
                                Debug.Log(string.Format("BGEND"));

                                mLoadBgFlag = true;
                                // Background completion raises mLoadBgFlag and moves straight on
                                // to card loading on the next call.
                                mBattleState = BATTLE_STATE.eCARD_LOAD;
                            }
                        }
                    }
                    break;

                case BATTLE_STATE.eCARD_LOAD:
                    // 味方データ
                    if (!mLoadCardImageFlag)
                    {
                        // The card count covers 5 player slots followed by mGvGStartIconCount
                        // extra icons. For example, with 2 extra icons, indices 0 to 4 read
                        // mPlayerArmyParam, and 5 and 6 read BattleMessage[0] and [1], seven in
                        // total.
                        if (mLoadCardCount != 5 + mGvGStartIconCount)
                        {
                            if (!mBattleBundleLoadFlag)
                            {
                                if (mLoadCardCount < 5)
                                {
                                    // ★通信データ
                                    int id = mPlayerArmyParam[mLoadCardCount].paramID;

                                    // A paramID of -1 or less marks an empty player slot: its
                                    // sprite is set to null and the count moves on in the same
                                    // call, with no download.
                                    if (id > -1)
                                    {
                                        string www = Global.GetSSImageUrl(mPlayerArmyParam[mLoadCardCount].paramID, mPlayerArmyParam[mLoadCardCount].upgradeLevel);
                                        mBattleAssetBundleID = Global.assetBundleManager.Load(www, null, false, false);
                                        m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                                        mBattleBundleLoadFlag = true;
                                    }
                                    else
                                    {
                                        mPlayerSprite[mLoadCardCount] = null;
                                        mLoadCardCount++;
                                    }
                                }
                                else
                                {
                                    // ★通信データ
                                    int id = System.Convert.ToInt32(dataContainer.BattleMessage[mLoadCardCount - 5].leader_card_id);

                                    // leader_card_id goes through Convert.ToInt32, and an ID of 0
                                    // or less leaves a null sprite the same way. Note that a
                                    // player paramID of 0 is loaded, while a leader ID of 0 is
                                    // skipped.
                                    if (id > 0)
                                    {
                                        string www = Global.GetSSImageUrl(id, dataContainer.BattleMessage[mLoadCardCount - 5].upgrade_level);
                                        mBattleAssetBundleID = Global.assetBundleManager.Load(www, null, false, false);
                                        m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                                        mBattleBundleLoadFlag = true;
                                    }
                                    else
                                    {
                                        mPlayerSprite[mLoadCardCount] = null;
                                        mLoadCardCount++;
                                    }
                                }
                            }
                            else
                            {
                                if (null != m_BattleAssetBundleObjects && true == m_BattleAssetBundleObjects.isDone)
                                {
                                    // The card bundle's first asset must carry a SpriteRenderer.
                                    // Only its sprite is stored, in the slot the count points to,
                                    // before the count advances.
                                    GameObject cardObj = (GameObject)m_BattleAssetBundleObjects.Object[0].asset;
                                    SpriteRenderer sprite = cardObj.GetComponent<SpriteRenderer>();

                                    mPlayerSprite[mLoadCardCount] = sprite.sprite;

                                    m_BattleAssetBundleObjects = null;
                                    mUnloadList[mUnloadListCount] = mBattleAssetBundleID;
                                    mUnloadListCount++;
                                    mBattleAssetBundleID = -1;
                                    mBattleBundleLoadFlag = false;
                                    mLoadCardCount++;
                                }
                            }
                        }

                        // This is checked after both branches, so the state ends in the same call
                        // that handles the last slot. The count goes back to 0 for reuse.
                        if (mLoadCardCount == 5 + mGvGStartIconCount)
                        {
                            Debug.Log(string.Format("CARDEND"));
                            mLoadCardCount = 0;
                            mLoadCardImageFlag = true;
                            mBattleState = BATTLE_STATE.eGENERAL_LOAD;
                        }
                    }
                    break;

                case BATTLE_STATE.eGENERAL_LOAD:
                    // 総大将データ
                    if (!mLoadGeneralFlag)
                    {
                        if (!mBattleBundleLoadFlag)
                        {
                            mBattleBundleLoadFlag = true;
                            string www = Global.GetGeneralImageUrl(dataContainer.QuestInfo.hero_id);
                            // The hero ID is padded to four digits for the asset name, so 7 gives
                            // General0007.
                            string[] loadAssetPath = { "General" + dataContainer.QuestInfo.hero_id.ToString("D4") };
                            mBattleAssetBundleID = Global.assetBundleManager.Load(www, loadAssetPath, false, false);
                            m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                        }
                        else
                        {
                            if (null != m_BattleAssetBundleObjects && true == m_BattleAssetBundleObjects.isDone)
                            {
                                // mLoadGeneralCount indexes mGeneralUnitObj, but only one general
                                // is loaded: the state ends when the count reaches 1.
                                mGeneralUnitObj[mLoadGeneralCount] = (GameObject)m_BattleAssetBundleObjects.Object[0].asset;
                                m_BattleAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mBattleAssetBundleID;
                                mUnloadListCount++;
                                mBattleAssetBundleID = -1;

                                mLoadGeneralCount++;
                                mBattleBundleLoadFlag = false;
                            }
                        }

                        if (mLoadGeneralCount == 1)
                        {
                            Debug.Log(string.Format("GENERAL_END"));
                            mLoadGeneralCount = 0;
                            mLoadGeneralFlag = true;

                           // Without a reward event, the battle load ends here: mLoadEventFlag is
                           // raised as if that step had run, and mLoadBattleStart is cleared.
                           if (mGetEventFlag)
                            {
                                mBattleState = BATTLE_STATE.eEVENT_LOAD;
                            }
                            else
                            {
                                mLoadEventFlag = true;
                                mLoadBattleStart = false;
                                mBattleState = BATTLE_STATE.BATTLE_NUM;
                            }
                        }
                    }
                    break;

                case BATTLE_STATE.eEVENT_LOAD:
                    // 獲得カード
                    if (!mLoadEventFlag)
                    {
                        // An empty reward list ends the load without a download and also clears
                        // mGetEventFlag.
                        if (0 == dataContainer.QuestGetCardList.Length)
                        {
                            mLoadEventFlag = true;
                            mGetEventFlag = false;
                            mLoadBattleStart = false;
                            mBattleState = BATTLE_STATE.BATTLE_NUM;
                        }
                        else if (!mBattleBundleLoadFlag)
                        {
                            mBattleBundleLoadFlag = true;
                            // Only the first reward card is fetched, with 0 as the second argument
                            // to GetSImageUrl; its UITexture is kept as mEventTexture.
                            string www = Global.GetSImageUrl(dataContainer.QuestGetCardList[0].cardno, 0);
                            mBattleAssetBundleID = Global.assetBundleManager.Load(www, null, false, false);
                            m_BattleAssetBundleObjects = Global.assetBundleManager.Get(mBattleAssetBundleID);
                        }
                        else
                        {
                            // The reward card state is polled like the others. Its completion
                            // clears mLoadBattleStart, which ends the battle chain.
                            if (null != m_BattleAssetBundleObjects && true == m_BattleAssetBundleObjects.isDone)
                            {
                                Debug.Log(string.Format("EVENT_END"));
                                GameObject eventObj = (GameObject)m_BattleAssetBundleObjects.Object[0].asset;
                                mEventTexture = eventObj.GetComponent<UITexture>();

                                m_BattleAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mBattleAssetBundleID;
                                mUnloadListCount++;
                                mBattleAssetBundleID = -1;
                                mBattleBundleLoadFlag = false;

                                mLoadEventFlag = true;
                                mLoadBattleStart = false;
                                mBattleState = BATTLE_STATE.BATTLE_NUM;
                            }
                        }
                    }
                    break;
            }
        }
    }

    // 属性エフェクト
    private void LoadBundleElementDataUpdate()
    {
        // Three phases run in order and share mLoadElementCount, the busy flag and one handle:
        // player element effects for 5 slots, player attack effects for mBaseCardNum slots, then
        // enemy attack effects for every entry of QuestEnemyList. Each phase resets the count to 0
        // before it hands over.
        if (mLoadElementDataStart)
        {
            switch (mEffectDataState)
            {
                case ELEMENT_DATA_STATE.eELEMENT_EFFECT_LOAD:
                    if (!mLoadElementEffectFlag)
                    {
                        // Slots with a paramID of -1 or less skip the download; the else branch
                        // nulls all six element outputs for that slot.
                        if (mPlayerArmyParam[mLoadElementCount].paramID > -1)
                        {
                            if (!mElementDataBundleLoadFlag)
                            {
                                mElementDataBundleLoadFlag = true;
                                int nElementType = (int)mPlayerArmyParam[mLoadElementCount].paramElementType;

                                // mElementState picks which of the slot's bundles to fetch: the
                                // element set first, then, for high rarities, the aura.
                                switch (mElementState)
                                {
                                    case ELEMENT_STATE.eSET_ELEMENT:
                                        {
                                            string strUrl = Global.GetElementEffectImageUrl(nElementType);
                                            // Element set assets use the unpadded type, so type 3
                                            // gives ElementEffect3, while aura assets pad to four
                                            // digits, giving efc_element_aura0003.
                                            string[] loadAssetPath = { "ElementEffect" + nElementType.ToString() };
                                            mElementDataAssetBundleID = Global.assetBundleManager.Load(strUrl, loadAssetPath, false, false);
                                            m_ElementDataAssetBundleObjects = Global.assetBundleManager.Get(mElementDataAssetBundleID);
                                        }
                                        break;

                                    case ELEMENT_STATE.eAURA_ELEMENT:
                                        {
                                            string strUrl = Global.GetElementAuraImageUrl(nElementType);
                                            string[] loadAssetPath = { "efc_element_aura" + nElementType.ToString("D4") };
                                            mElementDataAssetBundleID = Global.assetBundleManager.Load(strUrl, loadAssetPath, false, false);
                                            m_ElementDataAssetBundleObjects = Global.assetBundleManager.Get(mElementDataAssetBundleID);
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                if (null != m_ElementDataAssetBundleObjects && true == m_ElementDataAssetBundleObjects.isDone)
                                {
                                    switch (mElementState)
                                    {
                                        case ELEMENT_STATE.eSET_ELEMENT:
                                            {
                                                GameObject elementObj = (GameObject)m_ElementDataAssetBundleObjects.Object[0].asset;

                                                GameObjectList elementObjList = elementObj.GetComponent<GameObjectList>();
                                                // The set's list is read by position: 0 is charge, 1
                                                // holds the name sprite, 2 is kona, 3 is line and 4
                                                // is wave. The bundle's list therefore needs at
                                                // least five entries.
                                                mElementChargeObj[mLoadElementCount] = elementObjList.ListData[0];
                                                mElementKonaObj[mLoadElementCount] = elementObjList.ListData[2];
                                                mElementLineObj[mLoadElementCount] = elementObjList.ListData[3];
                                                mElementWaveObj[mLoadElementCount] = elementObjList.ListData[4];

                                                GameObject elementNameObj = elementObjList.ListData[1];
                                                SpriteRenderer elementNameSprite = elementNameObj.GetComponent<SpriteRenderer>();
                                                mElementNameSprite[mLoadElementCount] = elementNameSprite.sprite;

                                                // オーラがない場合
                                                if (4 <= (int)mPlayerArmyParam[mLoadElementCount].paramRarityType)
                                                {
                                                    // Rarity 4 and above switches to the aura step
                                                    // without advancing the count, so the next download
                                                    // is for the same slot. Below 4, the aura slot is
                                                    // set to null and the count moves on. For example, a
                                                    // rarity-5 slot takes two bundles and a rarity-2
                                                    // slot takes one.
                                                    mElementState = ELEMENT_STATE.eAURA_ELEMENT;
                                                }
                                                else
                                                {
                                                    mElementAuraObj[mLoadElementCount] = null;
                                                    mElementState = ELEMENT_STATE.eSET_ELEMENT;
                                                    mLoadElementCount++;
                                                }

                                                // Cleanup runs after the state choice in both
                                                // branches, so the handle is queued and cleared
                                                // either way. The busy flag is lowered after the
                                                // switch.
                                                m_ElementDataAssetBundleObjects = null;
                                                mUnloadList[mUnloadListCount] = mElementDataAssetBundleID;
                                                mUnloadListCount++;
                                                mElementDataAssetBundleID = -1;
                                            }
                                            break;

                                        case ELEMENT_STATE.eAURA_ELEMENT:
                                            {
                                                // The aura bundle's first asset is stored as is. The
                                                // state then returns to the element set for the next
                                                // slot.
                                                mElementAuraObj[mLoadElementCount] = (GameObject)m_ElementDataAssetBundleObjects.Object[0].asset;

                                                mElementState = ELEMENT_STATE.eSET_ELEMENT;
                                                mLoadElementCount++;

                                                m_ElementDataAssetBundleObjects = null;
                                                mUnloadList[mUnloadListCount] = mElementDataAssetBundleID;
                                                mUnloadListCount++;
                                                mElementDataAssetBundleID = -1;
                                            }
                                            break;
                                    }

                                    mElementDataBundleLoadFlag = false;
                                }
                            }
                        }
                        else
                        {
                            // An empty slot nulls all six outputs and advances the count in the
                            // same call, with the state and busy flag put back to their starting
                            // values.
                            mElementState = ELEMENT_STATE.eSET_ELEMENT;
                            mElementDataBundleLoadFlag = false;
                            mElementChargeObj[mLoadElementCount] = null;
                            mElementWaveObj[mLoadElementCount] = null;
                            mElementAuraObj[mLoadElementCount] = null;
                            mElementKonaObj[mLoadElementCount] = null;
                            mElementLineObj[mLoadElementCount] = null;
                            mElementNameSprite[mLoadElementCount] = null;
                            mLoadElementCount++;
                        }

                        // The effect phase always covers 5 slots, whatever mBaseCardNum is;
                        // mBaseCardNum bounds only the attack phase.
                        if (mLoadElementCount == 5)
                        {
                            Debug.Log(string.Format("ELEMENT_EFFECT_END"));
                            mLoadElementCount = 0;
                            mLoadElementEffectFlag = true;
                            mEffectDataState = ELEMENT_DATA_STATE.eELEMENT_ATK_LOAD;
                        }
                    }
                    break;

                case ELEMENT_DATA_STATE.eELEMENT_ATK_LOAD:
                    if (!mLoadElementAtkFlag)
                    {
                        if (!mElementDataBundleLoadFlag)
                        {
                            if (mPlayerArmyParam[mLoadElementCount].paramID > -1)
                            {
                                int nEffectAtkID = mPlayerArmyParam[mLoadElementCount].paramElementAtkID;

                                string strUrl = Global.GetAtkEffectImageUrl(nEffectAtkID);
                                string[] loadAssetPath = { "UnitAtkEffect" + nEffectAtkID.ToString() };
                                mElementDataAssetBundleID = Global.assetBundleManager.Load(strUrl, loadAssetPath, false, false);
                                m_ElementDataAssetBundleObjects = Global.assetBundleManager.Get(mElementDataAssetBundleID);
                                mElementDataBundleLoadFlag = true;
                            }
                            else
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    // Attack effects take two slots per unit, at count*2 and
                                    // count*2+1, so unit 3 uses 6 and 7. Both are nulled for an
                                    // empty unit.
                                    mElementAtkObj[mLoadElementCount * 2 + i] = null;
                                }

                                mLoadElementCount++;
                            }
                        }
                        else
                        {
                            if (null != m_ElementDataAssetBundleObjects && true == m_ElementDataAssetBundleObjects.isDone)
                            {
                                GameObject atkObj = (GameObject)m_ElementDataAssetBundleObjects.Object[0].asset;
                                GameObjectList atkObjList = atkObj.GetComponent<GameObjectList>();

                                // The attack bundle's list gives the pair in order, as entries 0
                                // and 1.
                                mElementAtkObj[mLoadElementCount * 2] = atkObjList.ListData[0];
                                mElementAtkObj[mLoadElementCount * 2 + 1] = atkObjList.ListData[1];

                                m_ElementDataAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mElementDataAssetBundleID;
                                mUnloadListCount++;
                                mElementDataAssetBundleID = -1;

                                mElementDataBundleLoadFlag = false;
                                mLoadElementCount++;
                            }
                        }

                        // The player attack phase ends at mBaseCardNum units, so mPlayerArmyParam
                        // needs at least that many entries.
                        if (mLoadElementCount == mBaseCardNum)
                        {
                            Debug.Log(string.Format("ELEMENT_ATK_END"));
                            mLoadElementCount = 0;
                            mLoadElementAtkFlag = true;
                            mEffectDataState = ELEMENT_DATA_STATE.eELEMENT_ENEMY_ATK_LOAD;
                        }
                    }
                    break;

                case ELEMENT_DATA_STATE.eELEMENT_ENEMY_ATK_LOAD:
                    if (!mLoadElementEnemyAtkFlag)
                    {
                        if (!mElementDataBundleLoadFlag)
                        {
                            // An enemy unit is skipped, with both its attack slots nulled, when
                            // either its unit ID or its attack effect ID is -1 or less.
                            if (mEnemyArmyParam[mLoadElementCount].paramID > -1)
                            {
                                if (mEnemyArmyParam[mLoadElementCount].paramElementAtkID > -1)
                                {
                                    int nEffectAtkID = mEnemyArmyParam[mLoadElementCount].paramElementAtkID;

                                    string strUrl = Global.GetAtkEffectImageUrl(nEffectAtkID);
                                    string[] loadAssetPath = { "UnitAtkEffect" + nEffectAtkID.ToString() };
                                    mElementDataAssetBundleID = Global.assetBundleManager.Load(strUrl, loadAssetPath, false, false);
                                    m_ElementDataAssetBundleObjects = Global.assetBundleManager.Get(mElementDataAssetBundleID);
                                    mElementDataBundleLoadFlag = true;
                                }
                                else
                                {
                                    for (int i = 0; i < 2; i++)
                                    {
                                        mElementEnemyAtkObj[mLoadElementCount * 2 + i] = null;
                                    }

                                    mLoadElementCount++;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    mElementEnemyAtkObj[mLoadElementCount * 2 + i] = null;
                                }

                                mLoadElementCount++;
                            }
                        }
                        else
                        {
                            if (null != m_ElementDataAssetBundleObjects && true == m_ElementDataAssetBundleObjects.isDone)
                            {
                                GameObject atkObj = (GameObject)m_ElementDataAssetBundleObjects.Object[0].asset;
                                GameObjectList atkObjList = atkObj.GetComponent<GameObjectList>();

                                // Enemy pairs use the same count*2 layout in mElementEnemyAtkObj
                                // as the player pairs.
                                mElementEnemyAtkObj[mLoadElementCount * 2] = atkObjList.ListData[0];
                                mElementEnemyAtkObj[mLoadElementCount * 2 + 1] = atkObjList.ListData[1];

                                m_ElementDataAssetBundleObjects = null;
                                mUnloadList[mUnloadListCount] = mElementDataAssetBundleID;
                                mUnloadListCount++;
                                mElementDataAssetBundleID = -1;

                                mElementDataBundleLoadFlag = false;
                                mLoadElementCount++;
                            }
                        }

                        // The enemy phase length comes from QuestEnemyList, so mEnemyArmyParam
                        // needs at least that many entries. Completion clears
                        // mLoadElementDataStart and leaves the state on eELEMENT_DATA_NUM, which
                        // matches no case.
                        if (mLoadElementCount == dataContainer.QuestEnemyList.Length)
                        {
                            Debug.Log(string.Format("ELEMENT_ENEMY_ATK_END"));
                            mLoadElementCount = 0;
                            mLoadElementEnemyAtkFlag = true;
                            mLoadElementDataStart = false;
                            mEffectDataState = ELEMENT_DATA_STATE.eELEMENT_DATA_NUM;
                        }
                    }
                    break;
            }
        }
    }

    // スキルエフェクトデータ
    private void LoadBundleSkillEffectUpdate()
    {
        // カットフラグが入っていたらスキルエフェクトは読み込まない（★バトルでカット制御をしていない※ロードスキップされているので呼び出しもエラーがでる）
        if (MyPageData.m_CutEffect)
        {
            // With the cut setting on, the load is marked finished and the start flag is cleared
            // before the block below. No skill effect bundle is requested in this call, or in
            // later ones while the setting stays on.
            mLoadSkillEffectCount = 0;
            mLoadSkillEffectFlag = true;
            mLoadSkillEffectStart = false;
        }

        if (mLoadSkillEffectStart)
        {
            if (!mLoadSkillEffectFlag)
            {
                // 処理ナンバーはスキルエフェクト種類*スキル数
                int nModeNum = mLoadSkillEffectCount % 4;
                // The count packs both the skill index and the effect kind: count % 4 picks main
                // effect, sub effect, unit effect or unit sub effect, and count / 4 picks the
                // skill. For example, count 9 gives kind 1, the sub effect, of skill 2.
                int nCnt = mLoadSkillEffectCount / 4;

                // A kind whose ID is exactly -1 nulls its slot and advances with no download. Any
                // other ID is loaded from efc_skill plus the ID padded to four digits, so 42 gives
                // efc_skill0042.
                if (!mSkillEffectBundleLoadFlag)
                {
                    if (nModeNum == 0)
                    {

                        if (mPlayerSkillParam[nCnt].paramEffectID != -1)
                        {
                            // スキルエフェクトデータ
                            string strUrl = Global.GetSkillEffectImageUrl(mPlayerSkillParam[nCnt].paramEffectID);
                            string[] loadAssetPath = { "efc_skill" + mPlayerSkillParam[nCnt].paramEffectID.ToString("D4") };
                            mSkillEffectAssetBundleID = Global.assetBundleManager.Load(strUrl, loadAssetPath, false, false);
                            m_SkillEffectAssetBundleObjects = Global.assetBundleManager.Get(mSkillEffectAssetBundleID);
                            mSkillEffectBundleLoadFlag = true;
                        }
                        else
                        {
                            mSkillEffectObj[nCnt] = null;
                            mLoadSkillEffectCount++;
                        }
                    }
                    else if (nModeNum == 1)
                    {

                        if (mPlayerSkillParam[nCnt].paramEffectSubID != -1)
                        {
                            // スキルエフェクトデータ
                            string strUrl = Global.GetSkillEffectImageUrl(mPlayerSkillParam[nCnt].paramEffectSubID);
                            string[] loadAssetPath = { "efc_skill" + mPlayerSkillParam[nCnt].paramEffectSubID.ToString("D4") };
                            mSkillEffectAssetBundleID = Global.assetBundleManager.Load(strUrl, loadAssetPath, false, false);
                            m_SkillEffectAssetBundleObjects = Global.assetBundleManager.Get(mSkillEffectAssetBundleID);
                            mSkillEffectBundleLoadFlag = true;
                        }
                        else
                        {
                            mSkillSubEffectObj[nCnt] = null;
                            mLoadSkillEffectCount++;
                        }
                    }
                    else if (nModeNum == 2)
                    {

                        if (mPlayerSkillParam[nCnt].paramEffectUnitID != -1)
                        {
                            // スキルエフェクトデータ
                            string strUrl = Global.GetSkillEffectImageUrl(mPlayerSkillParam[nCnt].paramEffectUnitID);
                            string[] loadAssetPath = { "efc_skill" + mPlayerSkillParam[nCnt].paramEffectUnitID.ToString("D4") };
                            mSkillEffectAssetBundleID = Global.assetBundleManager.Load(strUrl, loadAssetPath, false, false);
                            m_SkillEffectAssetBundleObjects = Global.assetBundleManager.Get(mSkillEffectAssetBundleID);
                            mSkillEffectBundleLoadFlag = true;
                        }
                        else
                        {
                            mSkillUnitEffectObj[nCnt] = null;
                            mLoadSkillEffectCount++;
                        }
                    }
                    else if (nModeNum == 3)
                    {
                        if (mPlayerSkillParam[nCnt].paramEffectUnitSubID != -1)
                        {
                            // スキルエフェクトデータ
                            string strUrl = Global.GetSkillEffectImageUrl(mPlayerSkillParam[nCnt].paramEffectUnitSubID);
                            string[] loadAssetPath = { "efc_skill" + mPlayerSkillParam[nCnt].paramEffectUnitSubID.ToString("D4") };
                            mSkillEffectAssetBundleID = Global.assetBundleManager.Load(strUrl, loadAssetPath, false, false);
                            m_SkillEffectAssetBundleObjects = Global.assetBundleManager.Get(mSkillEffectAssetBundleID);
                            mSkillEffectBundleLoadFlag = true;
                        }
                        else
                        {
                            mSkillSubUnitEffectObj[nCnt] = null;
                            mLoadSkillEffectCount++;
                        }
                    }
                }
                else
                {
                    // The finished asset goes into the array chosen by the same mode value, so the
                    // count must not change while a download is in flight. It advances only after
                    // the handle has been queued for unload.
                    if (null != m_SkillEffectAssetBundleObjects && true == m_SkillEffectAssetBundleObjects.isDone)
                    {
                        if (nModeNum == 0)
                        {
                            mSkillEffectObj[nCnt] = (GameObject)m_SkillEffectAssetBundleObjects.Object[0].asset;
                        }
                        else if (nModeNum == 1)
                        {
                            mSkillSubEffectObj[nCnt] = (GameObject)m_SkillEffectAssetBundleObjects.Object[0].asset;
                        }
                        else if (nModeNum == 2)
                        {
                            mSkillUnitEffectObj[nCnt] = (GameObject)m_SkillEffectAssetBundleObjects.Object[0].asset;
                        }
                        else if (nModeNum == 3)
                        {
                            mSkillSubUnitEffectObj[nCnt] = (GameObject)m_SkillEffectAssetBundleObjects.Object[0].asset;
                        }

                        m_SkillEffectAssetBundleObjects = null;
                        mUnloadList[mUnloadListCount] = mSkillEffectAssetBundleID;
                        mUnloadListCount++;
                        mSkillEffectAssetBundleID = -1;
                        mSkillEffectBundleLoadFlag = false;
                        mLoadSkillEffectCount++;
                    }
                }

                // The loop ends after mDataUnitSkillMax steps, not skills. With four steps per
                // skill, a value of 8 covers skills 0 and 1 in full.
                if (mLoadSkillEffectCount == mDataUnitSkillMax)
                {
                    Debug.Log(string.Format("SKILL_EFFECT_END"));
                    mLoadSkillEffectCount = 0;
                    mLoadSkillEffectFlag = true;
                    mLoadSkillEffectStart = false;
                }
            }
        }
    }
}
