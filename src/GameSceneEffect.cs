/*
 * Plays one of three banner effects (clear, game over or start) and reports when it has finished.
 * A Draw call resets the state through BeginDraw, activates the chosen banner with its renderers
 * hidden and starts its animation. Update then spends one frame marking initialisation, shows the
 * renderers on the next frame, and afterwards reads the animator's layer-0 state to decide when
 * the effect is done. Callers poll IsEndFlag, and SetActive(false) hides every banner and resets
 * the flags so a later Draw starts clean.
 */
using UnityEngine;

public class GameSceneEffect : MonoBehaviour
{
    public GameObject mClear;
    public GameObject mGameOver;
    public GameObject mStart;
    public Animator mClearAnimator;
    public Animator mGameOverAnimator;
    public Animator mStartAnimator;
    public string mClearAnimName;
    public string mGameOverAnimName;
    public string mStartAnimName;

    /// <summary>
    /// mDrawUpdate gates all work in Update, and mInitDraw records that the first frame after a
    /// Draw has passed.
    /// </summary>
    private bool mInitDraw;
    private bool mDrawUpdate;
    private bool mEndFlag;
    private eSCENE_TYPE mSceneType;

    private enum eSCENE_TYPE
    {
        eTYPE_CLEAR = 0,
        eTYPE_GAMEOVER = 1,
        eTYPE_START = 2,
        eTYPE_NUM = 3,
    }

    private void Awake()
    {
        mInitDraw = false;
        mDrawUpdate = false;
        // The end flag starts true, so IsEndFlag reports finished before any Draw call is made.
        mEndFlag = true;
        mSceneType = eSCENE_TYPE.eTYPE_CLEAR;
    }

    private void Update()
    {
        if (!mDrawUpdate)
        {
            return;
        }

        // The first frame after a draw request only marks the effect as initialised.
        if (!mInitDraw)
        {
            mInitDraw = true;
            return;
        }

        switch (mSceneType)
        {
            case eSCENE_TYPE.eTYPE_CLEAR:
                UpdateBanner(mClear, mClearAnimator);
                break;
            case eSCENE_TYPE.eTYPE_GAMEOVER:
                UpdateBanner(mGameOver, mGameOverAnimator);
                break;
            case eSCENE_TYPE.eTYPE_START:
                UpdateStart();
                break;
        }
    }

    // Shows the banner once its animation has started, then waits for a one-shot animation to finish.
    private void UpdateBanner(GameObject banner, Animator animator)
    {
        // Only the root renderer is checked; PrepareBanner left it disabled, so the first pass
        // here shows the banner and waits a frame before testing the animation.
        if (!banner.GetComponent<Renderer>().enabled)
        {
            SetRenderersEnabled(banner, true);
            return;
        }

        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        // A looping state never ends, so it counts as done as soon as the banner is visible; a
        // one-shot state is done when normalizedTime reaches 1, which happens after one full play.
        if (state.loop || state.normalizedTime >= 1f)
        {
            mEndFlag = true;
        }
    }

    private void UpdateStart()
    {
        // The start banner is optional, and without it the effect hides itself and ends at once.
        if (mStart == null)
        {
            SetActive(false);
            mEndFlag = true;
            return;
        }

        if (!mStart.GetComponent<Renderer>().enabled)
        {
            SetRenderersEnabled(mStart, true);
            return;
        }

        AnimatorStateInfo state = mStartAnimator.GetCurrentAnimatorStateInfo(0);
        // A looping start animation raises the end flag but stays on screen. A finished one-shot
        // animation goes through SetActive(false), which raises the end flag and, because the
        // scene type is start, destroys the banner.
        if (state.loop)
        {
            mEndFlag = true;
        }
        else if (state.normalizedTime >= 1f)
        {
            SetActive(false);
            Destroy(mStart.gameObject);
        }
    }

    // Toggles the renderer of the object and of each of its direct children.
    private static void SetRenderersEnabled(GameObject target, bool enabled)
    {
        target.GetComponent<Renderer>().enabled = enabled;
        // Iterating a Transform yields only its direct children, so deeper descendants keep their
        // renderer state.
        foreach (Transform child in target.transform)
        {
            child.GetComponent<Renderer>().enabled = enabled;
        }
    }

    public void SetActive(bool bSet)
    {
        // The reset runs only when an active object is being turned off; activating, or
        // deactivating an already inactive object, changes nothing but the active state.
        if (!bSet && gameObject.activeSelf)
        {
            mDrawUpdate = false;
            mInitDraw = false;
            mEndFlag = true;
            mClear.SetActive(false);
            mGameOver.SetActive(false);
            if (mStart != null)
            {
                mStart.SetActive(false);
                if (mSceneType == eSCENE_TYPE.eTYPE_START)
                {
                    Destroy(mStart.gameObject);
                }
            }
        }
        gameObject.SetActive(bSet);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    private void BeginDraw()
    {
        mDrawUpdate = true;
        mInitDraw = false;
        // The end flag stays false until Update sees the animation finish.
        mEndFlag = false;
    }

    // Activates the banner hidden and starts its animation; it becomes visible on a later frame.
    private static void PrepareBanner(GameObject banner, Animator animator, string animName)
    {
        banner.SetActive(true);
        SetRenderersEnabled(banner, false);
        animator.Play(animName);
    }

    public void DrawClear()
    {
        BeginDraw();
        PrepareBanner(mClear, mClearAnimator, mClearAnimName);
        // The scene type is read by Update from the next frame on, so it decides which banner is
        // tracked.
        mSceneType = eSCENE_TYPE.eTYPE_CLEAR;
    }

    public void DrawGameOver()
    {
        BeginDraw();
        PrepareBanner(mGameOver, mGameOverAnimator, mGameOverAnimName);
        mSceneType = eSCENE_TYPE.eTYPE_GAMEOVER;
    }

    public void DrawStart()
    {
        BeginDraw();
        if (mStart != null)
        {
            PrepareBanner(mStart, mStartAnimator, mStartAnimName);
        }
        mSceneType = eSCENE_TYPE.eTYPE_START;
    }

    public bool IsEndFlag()
    {
        return mEndFlag;
    }
}
