/*
 * Gives outside callers the load progress and file counts, shows error popups when asset bundle
 * download or loading fails, and resets each bundle category's state for a retry. The error popup
 * offers two paths. When the cause text reports that a bundle is already loaded, it only offers a
 * return to the title. Otherwise it asks whether to retry: Yes calls the retry_act delegate, and
 * No leads to the same return to the title. Each reset method clears the shared mBundleErrorFlag
 * along with its own category's load flag and loader object, and sets that category's bundle ID
 * back to -1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Ionic.Zip;

public partial class BattleRoot : MonoBehaviour
{
  /// <summary>
  /// バンドルビルド処理終了フラグの受け取り(コルーチンでバンドルビルド終了待ち判定をループさせる用)
  /// </summary>
  /// <returns>終了判定のフラグ. true だとバンドルビルド終了</returns>
  public bool IsLoadEnd()
  {
    // This flag is only read here; whatever sets it is elsewhere, so a caller that loops on it
    // depends on that code eventually setting it to true.
    return mLoadEndFlag;
  }

  public void SetGameActive()
  {
    // The camera and UI roots are turned on before this object turns itself off. Deactivating this
    // GameObject stops its Update calls and any coroutines running on it.
    mCamera.SetActive(true);
    mUIRoot.SetActive(true);
    gameObject.SetActive(false);
  }

  /// <summary>
  /// 現在ダウンロード中の数を引き渡す処理.
  /// ローディングドラムロールで使用
  /// </summary>
  public int GetNowFile()
  {
    return mNowFile;
  }

  /// <summary>
  /// ダウンロードが必要な数を引き渡す処理
  /// ローディングドラムロールで使用
  /// </summary>
  public int GetMaxFile()
  {
    return mMaxFile;
  }

  /// <summary>
  /// ダウンロードの数をセットする準備が完了したタイミング.
  /// ローディングドラムロールで使用.
  /// </summary>
  public bool GetLoadFileInitFlag()
  {
    return mLoadFileInitFlag;
  }

  /// <summary>
  /// バトルゲーム総容量に対する進捗
  /// </summary>
  public float GetBundleProgress()
  {
    // Returns 0 before a loader exists, and also after BundleParamReset has set it back to null,
    // so progress can drop back to 0 during a retry.
    if (m_AssetBundleObjects == null)
    {
      return 0.0f;
    }

    return m_AssetBundleObjects.progress;
  }

  /// <summary>
  /// AssetBundle DL/ロード時にエラーが発生した時のウィンドウを開く処理
  /// </summary>
  /// <param name="assetBundleObjects">DLクラス</param>
  /// <param name="retry_act">リトライ用関数</param>
  /// <param name="destroy_obj">任意のゲームオブジェクト</param>
  private void CreateErrorBattleBundleWindow(AssetBundleObjects assetBundleObjects, Action retry_act, GameObject destroy_obj = null)
  {
    // The cause text is matched as a substring. When it reports that a bundle with the same files
    // is already loaded, only an OK button is offered and no retry is possible.
    if(Global.getErrorCauseString(assetBundleObjects).Contains("AssetBundle with the same files is already loaded"))
    {
      var message = "通信に失敗しました。" + Global.getErrorCauseString(assetBundleObjects) + "\nタイトルに戻ります。";
      new PopupMessage.Builder().
        setText(message).
        addButton(PopupButton.typeOk, (PopupMessage x) =>
          {
            x.close();
            // The return-to-title sequence: clear Cm if present, destroy the given object and
            // unload unused assets, release the bundle manager, reset the three story flags, set
            // NextSceneName to "Title", and load BattleEndScene. The No path below repeats the
            // same steps.
            if (dataContainer.Cm != null)
            {
              dataContainer.Cm.Clear();
            }
            if(destroy_obj != null)
            {
              Destroy(destroy_obj);
              Resources.UnloadUnusedAssets();
            }
            Global.assetBundleManager.Release();
            BattleData.StoryOnlyFlag = false;
            BattleData.StoryStartFlag = false;
            BattleData.StoryEndFlag = false;
            BattleData.NextSceneName = "Title";
            SceneManager.LoadScene("BattleEndScene");
          }).
        setErrorPop(true).
        open();
    }
    else
    {
      new PopupMessage.Builder().
        setText("通信に失敗しました。" + Global.getErrorCauseString(assetBundleObjects) + "\nリトライしますか？").
        addButton(PopupButton.typeNo, (PopupMessage x) =>
          {
            // delayClose is used instead of close before the second popup opens on top of this
            // one.
            x.delayClose();

            new PopupMessage.Builder().
              setText("タイトルに戻ります。").
              addButton(PopupButton.typeOk, (PopupMessage x2) =>
                {
                  x2.close();
                  if (dataContainer.Cm != null)
                  {
                    dataContainer.Cm.Clear();
                  }
                  if (destroy_obj != null)
                  {
                    Destroy(destroy_obj);
                    Resources.UnloadUnusedAssets();
                  }
                  Global.assetBundleManager.Release();
                  BattleData.StoryOnlyFlag = false;
                  BattleData.StoryStartFlag = false;
                  BattleData.StoryEndFlag = false;
                  BattleData.NextSceneName = "Title";
                  SceneManager.LoadScene("BattleEndScene");
                }).
              setErrorPop(true).
              open();
          }).
        addButton(PopupButton.typeYes, (PopupMessage x) =>
          {
            x.close();
            // The popup closes before retry_act runs. The caller's delegate decides what is
            // retried, so it usually needs one of the reset methods below to have cleared that
            // category's state first.
            retry_act();
          }).
        setErrorPop(true).
        open();
    }

  }


  /// <summary>
  /// mBundleErrorFlag is shared by every reset method here, so resetting any single category also
  /// clears an error flag that another category may have raised.
  /// </summary>
  public void BundleParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mBundleLoadFlag = false;
    m_AssetBundleObjects = null;
    mAssetBundleID = -1;
  }

  /// <summary>
  /// The sound category's reset; same pattern: error flag, load flag, loader and ID back to -1.
  /// </summary>
  public void BundleSoundParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mSoundBundleLoadFlag = false;
    m_SoundAssetBundleObjects = null;
    mSoundAssetBundleID = -1;
  }

  public void BundleElementDataParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mElementDataBundleLoadFlag = false;
    m_ElementDataAssetBundleObjects = null;
    mElementDataAssetBundleID = -1;
  }
  public void BundleSkillEffectParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mSkillEffectBundleLoadFlag = false;
    m_SkillEffectAssetBundleObjects = null;
    mSkillEffectAssetBundleID = -1;
  }
  public void BundleEnemySkillEffectParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mEnemySkillEffectBundleLoadFlag = false;
    m_EnemySkillEffectAssetBundleObjects = null;
    mEnemySkillEffectAssetBundleID = -1;
  }
  public void BundleRaidEffectParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mRaidEffectBundleLoadFlag = false;
    m_RaidEffectAssetBundleObjects = null;
    mRaidEffectAssetBundleID = -1;
  }
  /// <summary>
  /// The cutin category's reset, following the same pattern.
  /// </summary>
  public void BundleCutinParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mCutinBundleLoadFlag = false;
    m_CutinAssetBundleObjects = null;
    mCutinAssetBundleID = -1;
  }
  public void BundleBattleParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mBattleBundleLoadFlag = false;
    m_BattleAssetBundleObjects = null;
    mBattleAssetBundleID = -1;
  }
  public void BundleInitParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mInitBundleLoadFlag = false;
    m_InitAssetBundleObjects = null;
    mInitAssetBundleID = -1;
  }

  public void BundleCommonParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mCommonBundleLoadFlag = false;
    m_CommonAssetBundleObjects = null;
    mCommonAssetBundleID = -1;
  }

  public void BundleCollaboParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mCollaboBundleLoadFlag = false;
    m_CollaboAssetBundleObjects = null;
    mCollaboAssetBundleID = -1;
  }

  public void BundleWaveParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mWaveBundleLoadFlag = false;
    m_WaveAssetBundleObjects = null;
    mWaveAssetBundleID = -1;
  }

  public void BundleDuelSpriteParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mDuelSpriteBundleLoadFlag = false;
    m_DuelSpriteAssetBundleObjects = null;
    mDuelSpriteAssetBundleID = -1;
  }

  /// <summary>
  /// The last category reset, for the navi character bundle; same four fields.
  /// </summary>
  public void BundleNaviChrParamReset() //リトライ等のパラメータを初期状態に
  {
    mBundleErrorFlag = false;
    mNaviChrBundleLoadFlag = false;
    m_NaviChrAssetBundleObjects = null;
    mNaviChrAssetBundleID = -1;
  }
} // end BattleRoot
