/*
 * Opens the battle pause menu, either from a release over this button or from OnEscapePress. Both
 * paths are blocked in a tutorial, and both require no continue prompt, no open skill menu, no
 * active skill, finished start initialisation and no quest result yet. On success they play a
 * sound, set the pause flag, hide the scene effect if it is still running and activate the menu
 * object.
 */
using UnityEngine;

// バトル
public class BtnMenu : MonoBehaviour
{
    public BattleManager_Script mBattleManager;
    public GameObject mUiCameraObj;                 // UIカメラオブジェクト

    private Camera mUiCamera;                       // UIカメラオブジェクト
    private BoxCollider mBoxCollider;               // ボックスコライダー

    private Ray mBoxRay;

    private void Start()
    {
        // Cached in Start and used by CheckOnButton to test the pointer against this button.
        mUiCamera = mUiCameraObj.GetComponent<Camera>();
        mBoxCollider = GetComponent<BoxCollider>();
    }

    // マウスボタンプレス
    private void OnPress(bool pressed)
    {
        if (mBattleManager.IsTutorialFlag())
        {
            return;
        }
        // The && chain evaluates left to right. The raycast in CheckOnButton runs only after every
        // state check passes and the press has been released.
        if (!mBattleManager.GetContinueFlag() && !mBattleManager.GetGameSkillMenuFlag() && !mBattleManager.GetGameSkillFlag() && mBattleManager.IsGameStartInitEnd() && mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT && !pressed&&CheckOnButton())
        {
            mBattleManager.GetAudioManager().PlaySe(13);
            mBattleManager.SetGamePauseFlag(true);
            // The scene effect is hidden only while it has not finished, so it doesn't overlap the
            // menu.
            if (!mBattleManager.GetGameSceneEffect().IsEndFlag())
            {
                mBattleManager.GetGameSceneEffect().SetActive(false);
            }
            mBattleManager.GetMenuObj().SetActive(true);
        }
    }

    /// <summary>
    /// マウスがボタンを押しているかを確認する
    /// </summary>
    /// <returns>押しているか</returns>
    private bool CheckOnButton()
    {
        // 強制的にマウスカーソルの位置をScreenPointに格納
        Vector3 screenpoint = new Vector3(BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0.0f);

        // mouseBox変数に格納
        mBoxRay = mUiCamera.ScreenPointToRay(screenpoint);
        RaycastHit mouthHit;
        // マウスが範囲内なら
        if (mBoxCollider.Raycast(mBoxRay, out mouthHit, float.PositiveInfinity))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// エスケープキーでメニューを開く(Windowsのみここで判定)
    /// </summary>
    public void OnEscapePress()
    {
        if (mBattleManager.IsTutorialFlag())
        {
            return;
        }
        // Unlike OnPress, this path also rejects an already paused game, so repeated escape
        // presses don't reopen the menu.
        if (!mBattleManager.GetContinueFlag() && !mBattleManager.GetGameSkillMenuFlag() && !mBattleManager.GetGameSkillFlag() && !mBattleManager.GetGamePauseFlag() && mBattleManager.IsGameStartInitEnd() && mBattleManager.GetQuestResultType() == eRESULT_TYPE.eNO_RESULT)
        {
            mBattleManager.GetAudioManager().PlaySe(13);
            mBattleManager.SetGamePauseFlag(true);
            if (!mBattleManager.GetGameSceneEffect().IsEndFlag())
            {
                mBattleManager.GetGameSceneEffect().SetActive(false);
            }
            mBattleManager.GetMenuObj().SetActive(true);
        }
    }
}
