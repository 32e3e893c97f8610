/*
 * Plays a single finishing sprite animation with an effect object, fading the sprite in and then
 * out under the timing signals of a CutInEvent. Callers set the sprite and effects, call
 * SetCutInPlayInit with an animation type, then Play with an effect index. FixedUpdate then runs
 * CutInFinishUpdate each physics step while the state is PLAY. When the event reports the
 * animation end, or layer 0 of the Animator passes normalized time 1.25, IsEnd turns true and the
 * sprite, every effect and the camera are hidden.
 */
using UnityEngine;

public class CutInFinishManager : MonoBehaviour
{
	const	float		ADD_ALPHA		= 0.3f;						/**< アルファ値の増加量 */	
	
	/// <summary>
	/// The sprite is moved to Y 120 at playback init and again when its fade-out begins.
	/// </summary>
	const	float		MAIN_POS_Y		= 120f;						/**< 表示位置 Y */			
	const	float		MAIN_POS_Z		=	0f;						/**< 表示位置 Z */			
	
	const	float		MAIN_ALPHA		= 1.0f;						/**< メイン表示: 完了 アルファ値 上限 */			

	public	GameObject			mCameraObj		    =	null;		/**< カメラ */					
	public	GameObject			mMainObj		    =	null;		/**< メイン: 完了 */			

	public	SpriteRenderer		mMainFinishSp	    =	null;		/**< メイン: 完了 管理オブジェクト */			
																										
	public	Animator			mMainAnimator	    =	null;		/**< メイン: 完了 アニメーター */			
																										
	public	CutInEvent			mMainEvent		    =	null;		/**< メイン: 完了 イベント */				
																									
	public	GameObject[]		mEffectObj		    =	null;		/**< カットイン: エフェクトオブジェクト */				

	private	float				mMainAlpha;							/**< メイン: 完了 α値 */						
	private	float				mMainFadeAlpha;						/**< メイン: 完了 α値 フェード加算加速 */		
	private	bool				mMainFadeFlag;						/**< メイン: 完了 α値 フェードフラグ */		
		
	private	Vector3				mMainPos;							/**< メイン: 完了 位置情報 */					
	private	Color				mMainColor;							/**< メイン: 完了 描画カラー情報 */			

	private	bool				mAnimEndFlag;						/**< カットイン アニメーション終了フラグ */		
	private	int					mAnimNo;							/**< アニメーション番号 */						
	
	private enum eCUTIN_STATE										// カットイン 内部ステート
	{
		eSTATE_INIT,												// 初期状態
		eSTATE_PLAY,												// 実行状態
		eSTATE_END,													// 終了
	}
	
	private eCUTIN_STATE		mState;								// カットイン ステート
	
	/**
	  @brief  初期化
	 */
	void Awake()
	{
	    mMainAlpha          = 0f;
	    mMainFadeAlpha      = 0f;
	    mMainFadeFlag       = false;

	    mMainPos			= new Vector3(0f,MAIN_POS_Y,0f);
	    mMainColor          = new Color(1f, 1f, 1f, mMainAlpha);

	    mAnimEndFlag        = false;
	    mAnimNo             = 0;

	    mState = eCUTIN_STATE.eSTATE_INIT;
	}
	
	/**
	  @brief  開始処理
	 */
	void Start()
	{
	    mMainObj.SetActive(false);
	    for (int i = 0; i < mEffectObj.Length; i++)
	    {
	        if (mEffectObj[i] != null)
	        {
	            mEffectObj[i].SetActive(false);
	        }
	    }
	    mCameraObj.SetActive(false);
	}

	void FixedUpdate()
	{
	    if (mState == eCUTIN_STATE.eSTATE_PLAY)
	    {
	        CutInFinishUpdate();
	    }
	}

	/**
	  @brief  定期処理
	 */
	void CutInFinishUpdate()
	{
	    // 段々見えるように
	    if (mMainObj.activeSelf == true)
	    {
	        if (mMainFadeFlag == false)
	        {
	            // Fades in by 0.3 a step, reaching 1 on the fourth step: 0.3, 0.6, 0.9, 1.
	            mMainAlpha += ADD_ALPHA;
	            if (mMainAlpha >= MAIN_ALPHA)
	            {
	                mMainAlpha = MAIN_ALPHA;
	            }

	            // フェードアウト開始
	            if (mMainEvent.GetFade() == true)
	            {
	                // The fade-out starts from the current alpha and uses the event's fade value
	                // unscaled. From 1 with a value of 0.1, it reaches 0 after 10 steps.
	                mMainObj.transform.localPosition = mMainPos;

	                mMainFadeFlag = true;
	                mMainFadeAlpha = mMainEvent.GetFadeAlpha();
	            }
	        }
	        // 徐々に見えなくする
	        else
	        {
	            mMainAlpha -= mMainFadeAlpha;
	            if (mMainAlpha <= 0)
	            {
	                mMainAlpha = 0;
	            }
	        }

	        mMainColor.a = mMainAlpha;
	        mMainFinishSp.color = mMainColor;

	        // メインがアニメーション終了したら
	        if (mMainEvent.GetAnimEnd() == true)
	        {
	            // The state stays PLAY, but with the main object inactive the update does nothing
	            // more until the next Play.
	            mAnimEndFlag = true;

	            // メインを非表示
	            mMainObj.SetActive(false);
	            for (int i = 0; i < mEffectObj.Length; i++)
	            {
	                if (mEffectObj[i] != null)
	                {
	                    mEffectObj[i].SetActive(false);
	                }
	            }
	            mCameraObj.SetActive(false);
	        }
	        // 保険
	        else
	        {
	            // Fallback end for when the event never reports it.
	            if (mMainAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.25f)
	            {
	                mAnimEndFlag = true;
	                // メインを非表示
	                mMainObj.SetActive(false);
	                for (int i = 0; i < mEffectObj.Length; i++)
	                {
	                    if (mEffectObj[i] != null)
	                    {
	                        mEffectObj[i].SetActive(false);
	                    }
	                }
	                mCameraObj.SetActive(false);
	            }
	        }
	    }
	}

	/**
	  @brief  技名をセットする
	 */
	public	void	SetFinishSprite(Sprite Sprite)													
	{
	    mMainFinishSp.sprite = Sprite;
	}

	/**
	  @brief  再生初期化
	 */
	public	void	SetCutInPlayInit(int nAnimType)
	{
	    // Stores the type used by the next Play, clears alpha and fade state, writes the
	    // transparent colour, resets the event and hides the sprite and every effect.
	    mAnimNo = nAnimType;

	    mMainAlpha = 0;
	    mMainFadeAlpha = 0;
	    mMainFadeFlag = false;

	    mMainPos = new Vector3(0f, MAIN_POS_Y, 0f);

	    mMainObj.transform.localPosition = mMainPos;

	    mMainColor.a = mMainAlpha;
	    mMainFinishSp.color = mMainColor;

	    mAnimEndFlag = false;

	    mState = eCUTIN_STATE.eSTATE_INIT;

	    mMainEvent.AllReset();

	    mMainObj.SetActive(false);
	    for (int i = 0; i < mEffectObj.Length; i++)
	    {
	        if (mEffectObj[i] != null)
	        {
	            mEffectObj[i].SetActive(false);
	        }
	    }
	}

	/**
	  @brief  再生
	 */
	public	void	Play(int nID)
	{
	    // The animation starts at once: the state named "C2Type" plus mAnimNo plays from
	    // normalized time 0 with layer -1, which picks the first state of that name, and effect
	    // nID is shown.
	    string type = "C2Type" + mAnimNo;

	    mState = eCUTIN_STATE.eSTATE_PLAY;

	    mMainObj.SetActive(true);
	    mMainAnimator.Play(type, -1, 0);
	    mEffectObj[nID].SetActive(true);
	}

	/**
	  @brief  カットインアニメーション終了判定
	 */
	public	bool	IsEnd()
	{
	    return (mAnimEndFlag);
	}

	/**
	  @brief  カットインで使用する立ち絵エフェクトをセット
	 */
	public	void	SetCutInEffect(int nID, GameObject cObj)
	{
	    // Effects are parented to the main object, so hiding it hides them too. nID must be within
	    // mEffectObj's length.
	    mEffectObj[nID] = Instantiate(cObj);
	    mEffectObj[nID].transform.parent = mMainObj.transform;
	    mEffectObj[nID].transform.localPosition = new Vector3(0, 0, 0);
	    mEffectObj[nID].transform.localScale = new Vector3(1, 1, 1);
	    mEffectObj[nID].SetActive(false);
	}

}
