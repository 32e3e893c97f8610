/*
 * Plays a three-layer character cut-in. The main layer and two sub layers share one sprite and
 * start a few fixed steps apart. Callers set the sprites, text, effect and chain indexes, call
 * SetCutInPlayInit with an animation type, then Play. From then on FixedUpdate runs CutInChrUpdate
 * each physics step while the state is PLAY. Each layer fades in to its own target alpha, then
 * fades out when its CutInEvent signals. The main layer's events also switch an effect and a chain
 * object on and off. When the third layer finishes, IsEnd turns true and everything is hidden.
 */
using UnityEngine;

public class CutInChrManager : MonoBehaviour
{
	/// <summary>
	/// Added to each layer's alpha, and the name's, once per fixed step while fading in. For
	/// example, the main layer goes 0.3, 0.6, 0.9 and is clamped to 1 on the fourth step.
	/// </summary>
	const	float		ADD_ALPHA	= 0.3f;							/**< アルファ値の増加量 */
	
	const	float		MAIX_POS_Z	=	0f;							/**< メイン表示: 立ち絵 Z位置 基準 */			
	/// <summary>
	/// The sub layers use Z 10 and 20 against the main layer's 0. These Z values are applied at
	/// playback init and again when each layer starts fading out.
	/// </summary>
	const	float		SUB0_POS_Z	= 10f;							/**< サブ表示0: 立ち絵 Z位置 基準 */			
	const	float		SUB1_POS_Z	= 20f;							/**< サブ表示1: 立ち絵 Z位置 基準 */			

	/// <summary>
	/// Fade-in ceilings. With the 0.3 step, sub0 reaches its 0.66 cap on the third step and sub1
	/// its 0.33 cap on the second.
	/// </summary>
	const	float		MAIN_ALPHA	= 1f;							/**< メイン表示: 立ち絵 α値 目標 */			
	const	float		SUB0_ALPHA	= 0.66f;						/**< サブ表示0: 立ち絵 α値 目標 */			
	const	float		SUB1_ALPHA	= 0.33f;						/**< サブ表示1: 立ち絵 α値 目標 */			

	/// <summary>
	/// Limit for mCount. The layers start at counts 0, 2 and 4, and after 10 the counter stops
	/// advancing, so each start fires only once.
	/// </summary>
	const	int			CHR_MAX		= 10;							/**< 立ち絵最大計算値  */			
	
	public	GameObject			mCameraObj		    =	null;		/**< カメラ */										
	public	GameObject			mMainObj		    =	null;		/**< メイン: 立ち絵 */								
	public	GameObject			mSub0Obj		    =	null;		/**< サブ0: 立ち絵 */								
	public	GameObject			mSub1Obj		    =	null;		/**< サブ1: 立ち絵 */								
	public	GameObject			mNameObj		    =	null;		/**< 技名 */										

	public	SpriteRenderer		mMainChrSp		    =	null;		/**< メイン: 立ち絵 管理オブジェクト */				
	public	SpriteRenderer		mSub0ChrSp		    =	null;		/**< サブ0  : 立ち絵 管理オブジェクト */				
	public	SpriteRenderer		mSub1ChrSp		    =	null;		/**< サブ1  : 立ち絵 管理オブジェクト */				
	public	SpriteRenderer		mNameSp			    =	null;		/**< 技名   : 管理オブジェクト */						
	public	TextMesh			mSkillTextMesh	    =	null;		/**< 技名   : 文字列管理オブジェクト */					
	
	public	Animator			mMainAnimator	    =	null;		/**< メイン: 立ち絵 アニメーター */					
	public	Animator			mSub0Animator	    =	null;		/**< サブ0: 立ち絵 アニメーター */					
	public	Animator			mSub1Animator	    =	null;		/**< サブ1: 立ち絵 アニメーター */					
		
	public	CutInEvent			mMainEvent		    =	null;		/**< メイン: 立ち絵 イベント */						
	public	CutInEvent			mSub0Event		    =	null;		/**< サブ0: 立ち絵 イベント */						
	public	CutInEvent			mSub1Event		    =	null;		/**< サブ1: 立ち絵 イベント */						

	/// <summary>
	/// Indexed by mChainNo when the main effect event fires; a negative chain number shows no chain
	/// object.
	/// </summary>
	public	GameObject[]		mChainObj		    =	null;		/**< チェインオブジェクト */							
	
	/// <summary>
	/// Indexed by mCutInID. Entries can be filled at run time by SetCutInEffect.
	/// </summary>
	public	GameObject[]		mEffectObj		    =	null;		/**< エフェクトオブジェクト */						

	private	float				mMainAlpha;							/**< メイン: 立ち絵 α値 */							
	private	float				mSub0Alpha;							/**< サブ0: 立ち絵 α値 */							
	private	float				mSub1Alpha;							/**< サブ1: 立ち絵 α値 */							
																	
	/// <summary>
	/// Per-step decrement used once a layer's fade-out begins. It is taken from that layer's
	/// CutInEvent and scaled per layer.
	/// </summary>
	private	float				mMainFadeAlpha;						/**< メイン: 立ち絵 α値 フェード加算加速 */			
	private	float				mSub0FadeAlpha;						/**< サブ0: 立ち絵 α値 フェード加算加速 */			
	private	float				mSub1FadeAlpha;						/**< サブ1: 立ち絵 α値 フェード加算加速 */			
																	
	/// <summary>
	/// The start flag is raised when sub1 appears. The end flag replaces it when sub1 begins
	/// fading, and the name then fades at sub1's rate.
	/// </summary>
	private	bool				mNameStartFlag;						/**< 技名: 処理開始フラグ */							
	private	bool				mNameEndFlag;						/**< 技名: 処理終了フラグ */							
																									
	/// <summary>
	/// Lets the effect object be switched only when CutInEvent.GetEffect changes, not on every
	/// step.
	/// </summary>
	private	bool				mEffectFlag;						/**< エフェクト表示フラグ  */						
																									
	/// <summary>
	/// Once true, the layer only loses alpha until SetCutInPlayInit clears the flag.
	/// </summary>
	private	bool				mMainFadeFlag;						/**< メイン: 立ち絵 α値 フェードフラグ */			
	private	bool				mSub0FadeFlag;						/**< サブ0: 立ち絵 α値 フェードフラグ */			
	private	bool				mSub1FadeFlag;						/**< サブ1: 立ち絵 α値 フェードフラグ */			
																	
	/// <summary>
	/// Positions the layers are snapped to at playback init and when each one begins fading out.
	/// </summary>
	private	Vector3				mMainPos;							/**< メイン: 立ち絵 位置情報 */						
	private	Vector3				mSub0Pos;							/**< サブ0: 立ち絵 位置情報 */						
	private	Vector3				mSub1Pos;							/**< サブ1: 立ち絵 位置情報 */						
		
	private	Color				mMainColor;							/**< メイン: 立ち絵 描画カラー情報 */				
	private	Color				mSub0Color;							/**< サブ0: 立ち絵 描画カラー情報 */				
	private	Color				mSub1Color;							/**< サブ1: 立ち絵 描画カラー情報 */				
	private	Color				mNameColor;							/**< 技名: 描画カラー情報 */							

	
	private int						mCutInID;							/**< カットインID情報 */							
	/// <summary>
	/// Fixed-step counter that staggers the start of the three layers.
	/// </summary>
	private int						mCount;								/**< カウント情報 */								
	private int						mAnimNo;							/**< アニメーション番号 */							
	private int						mChainNo;							/**< チェイン番号 */									
																										
	private bool					mAnimEndFlag;						/** アニメーション終了フラグ */						
																	
	private	bool					mSkillStartFlag;					/** 技開始フラグ */									
																									
	private enum eCUTIN_STATE										// カットイン 内部ステート
	{
		eSTATE_INIT,												// 初期状態
		eSTATE_PLAY,												// 実行状態
		eSTATE_END,													// 終了
	}
	
	/// <summary>
	/// Only PLAY makes FixedUpdate call CutInChrUpdate. END is set when sub1 finishes, and
	/// SetCutInPlayInit returns to INIT.
	/// </summary>
	private eCUTIN_STATE		mState;								// カットイン ステート 変数
	
	/**
	  @brief  初期化
	 */
	void Awake()
	{
	    // Sets the same fields as SetCutInPlayInit, but leaves renderers, events and objects
	    // untouched.
	    mMainAlpha          = 0f;
	    mSub0Alpha          = 0f;
	    mSub1Alpha          = 0f;

	    mMainFadeAlpha      = 0f;
	    mSub0FadeAlpha      = 0f;
	    mSub1FadeAlpha      = 0f;

	    mNameStartFlag      = false;
	    mNameEndFlag        = false;

	    mEffectFlag         = false;

	    mMainFadeFlag       = false;
	    mSub0FadeFlag       = false;
	    mSub1FadeFlag       = false;

	    mMainPos			= new Vector3(0f,0f,0f);
	    mSub0Pos			= new Vector3(0f,0f,SUB0_POS_Z);
	    mSub1Pos			= new Vector3(0f,0f,SUB1_POS_Z);

	    mMainColor          = new Color(1f, 1f, 1f, mMainAlpha);
	    mSub0Color          = new Color(1f, 1f, 1f, mSub0Alpha);
	    mSub1Color          = new Color(1f, 1f, 1f, mSub1Alpha);
	    // The name colour starts transparent like the layers, using sub1's zero alpha.
	    mNameColor          = new Color(1f, 1f, 1f, mSub1Alpha);

	    mCount              = 0;
	    mAnimNo             = 0;

	    mAnimEndFlag        = false;
	    mSkillStartFlag     = false;

	    mState = eCUTIN_STATE.eSTATE_INIT;
	}
	
	/**
	  @brief  開始処理
	 */
	void Start()
	{
	    // Everything starts hidden, camera included; CutInChrUpdate activates the layers during
	    // playback.
	    mMainObj.SetActive(false);
	    mSub0Obj.SetActive(false);
	    mSub1Obj.SetActive(false);
	    mNameObj.SetActive(false);
	    // mEffectObj and mChainObj must be assigned arrays, because their Length is read; null
	    // slots are skipped.
	    for (int i = 0; i < mEffectObj.Length; i++)
	    {
	        if (mEffectObj[i] != null)
	        {
	            mEffectObj[i].SetActive(false);
	        }
	    }
	    for (int i = 0; i < mChainObj.Length; i++)
	    {
	        if (mChainObj[i] != null)
	        {
	            mChainObj[i].SetActive(false);
	        }
	    }

	    mCameraObj.SetActive(false);
	}

	void FixedUpdate()
	{
	    // Runs once per physics step, so fade speeds and the start stagger are counted in fixed
	    // steps, not frames.
	    if (mState == eCUTIN_STATE.eSTATE_PLAY)
	    {
	        CutInChrUpdate();
	    }
	}

	/**
	  @brief  定期処理
	 */
	void CutInChrUpdate()
	{
	    // Starts main at count 0, sub0 at count 2, and sub1 with the name at count 4. Each plays
	    // the Animator state named "C1Type" followed by mAnimNo, e.g. "C1Type2" for animation type
	    // 2.
	    if (mCount < CHR_MAX)
	    {
	        if (mCount == 0)
	        {
	            string type = "C1Type" + mAnimNo;
	            mMainObj.SetActive(true);
	            mMainAnimator.Play(type);
	        }
	        else if (mCount == 2)
	        {
	            string type = "C1Type" + mAnimNo;
	            mSub0Obj.SetActive(true);
	            mSub0Animator.Play(type);
	        }
	        else if (mCount == 4)
	        {
	            string type = "C1Type" + mAnimNo;
	            // Starts the name fading in together with the last layer.
	            mNameStartFlag = true;
	            mNameEndFlag = false;
	            mSub1Obj.SetActive(true);
	            mNameObj.SetActive(true);
	            mSub1Animator.Play(type);
	        }
	        mCount++;
	    }

	    // 段々見えるように
	    if (mMainObj.activeSelf == true)
	    {
	        // Before its event signals fade, the main layer fades in; afterwards it only loses
	        // alpha.
	        if (mMainFadeFlag == false)
	        {
	            mMainAlpha += ADD_ALPHA;
	            if (mMainAlpha >= MAIN_ALPHA)
	            {
	                mMainAlpha = MAIN_ALPHA;
	            }

	            // フェードアウト開始
	            if (mMainEvent.GetFade() == true)
	            {
	                // On the fade signal the layer is snapped to its stored position and its alpha
	                // drops to 0.6. The per-step decrement is the event's fade value times 0.4, so
	                // a fade value of 0.1 gives 0.04 a step and reaches 0 after 15 steps.
	                mMainObj.transform.localPosition = mMainPos;

	                mMainAlpha = 0.6f;

	                mMainFadeFlag = true;
	                mMainFadeAlpha = mMainEvent.GetFadeAlpha() * 0.4f;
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

	        // The colour is written every step, so the renderer follows the alpha even while it is
	        // clamped.
	        mMainColor.a = mMainAlpha;
	        mMainChrSp.color = mMainColor;

	        // 技名表記開始
	        if (mMainEvent.GetSkillStart() == true)
	        {
	            // Stays true until SetCutInPlayInit; callers poll it through IsSkillStart.
	            mSkillStartFlag = true;
	        }

	        // メインがアニメーション終了したら
	        if (mMainEvent.GetAnimEnd() == true)
	        {
	            // メインを非表示
	            mMainObj.SetActive(false);
	        }

	        // エフェクト処理
	        if (mEffectFlag == false)
	        {
	            // Shows the effect selected by mCutInID and, when mChainNo is zero or more, the
	            // matching chain object. When the event's effect flag drops, only the effect is
	            // hidden again; the chain object stays shown.
	            if (mMainEvent.GetEffect() == true)
	            {
	                mEffectObj[mCutInID].SetActive(true);
	                if (mChainNo >= 0)
	                {
	                    mChainObj[mChainNo].SetActive(true);
	                }
	                mEffectFlag = true;
	            }
	        }
	        // エフェクトを切る処理
	        else
	        {
	            if (mMainEvent.GetEffect() == false)
	            {
	                mEffectObj[mCutInID].SetActive(false);
	                mEffectFlag = false;
	            }
	        }
	    }

	    // 段々見えるように
	    if (mSub0Obj.activeSelf == true)
	    {
	        if (mSub0FadeFlag == false)
	        {
	            mSub0Alpha += ADD_ALPHA;
	            if (mSub0Alpha >= SUB0_ALPHA)
	            {
	                mSub0Alpha = SUB0_ALPHA;
	            }

	            // フェードアウト開始
	            if (mSub0Event.GetFade() == true)
	            {
	                // Sub0 restarts its fade from 0.8, stepping down by the event's fade value
	                // times 0.6. A value of 0.1 gives 0.06 a step and reaches 0 after 14 steps.
	                mSub0Obj.transform.localPosition = mSub0Pos;

	                mSub0Alpha = 0.8f;

	                mSub0FadeFlag = true;
	                mSub0FadeAlpha = mSub0Event.GetFadeAlpha() * 0.6f;
	            }
	        }
	        // 徐々に見えなくする
	        else
	        {
	            mSub0Alpha -= mSub0FadeAlpha;
	            if (mSub0Alpha <= 0)
	            {
	                mSub0Alpha = 0;
	            }
	        }

	        mSub0Color.a = mSub0Alpha;
	        mSub0ChrSp.color = mSub0Color;

	        // サブ0がアニメーション終了したら
	        if (mSub0Event.GetAnimEnd() == true)
	        {
	            // サブ0を非表示
	            mSub0Obj.SetActive(false);
	        }
	    }

	    // 段々見えるように
	    if (mSub1Obj.activeSelf == true)
	    {
	        if (mSub1FadeFlag == false)
	        {
	            mSub1Alpha += ADD_ALPHA;
	            if (mSub1Alpha >= SUB1_ALPHA)
	            {
	                mSub1Alpha = SUB1_ALPHA;
	            }

	            // フェードアウト開始
	            if (mSub1Event.GetFade() == true)
	            {
	                // Sub1's fade also switches the name from fading in to fading out. It starts
	                // from full alpha and uses the event's fade value unscaled.
	                mSub1Obj.transform.localPosition = mSub1Pos;

	                mNameStartFlag = false;
	                mNameEndFlag = true;

	                mSub1Alpha = 1;

	                mSub1FadeFlag = true;
	                mSub1FadeAlpha = mSub1Event.GetFadeAlpha();
	            }
	        }
	        // 徐々に見えなくする
	        else
	        {
	            mSub1Alpha -= mSub1FadeAlpha;
	            if (mSub1Alpha <= 0)
	            {
	                mSub1Alpha = 0;
	            }
	            // While sub1 fades, main and sub0 are capped at sub1's alpha and their renderers
	            // are rewritten here, so the three layers vanish together. For example, sub1 at
	            // 0.5 pulls main from 0.6 down to 0.5.
	            if (mSub1Alpha < mMainAlpha)
	            {
	                mMainAlpha = mSub1Alpha;

	                mMainColor.a = mMainAlpha;
	                mMainChrSp.color = mMainColor;
	            }
	            if (mSub1Alpha < mSub0Alpha)
	            {
	                mSub0Alpha = mSub1Alpha;

	                mSub0Color.a = mSub0Alpha;
	                mSub0ChrSp.color = mSub0Color;
	            }
	        }

	        mSub1Color.a = mSub1Alpha;
	        mSub1ChrSp.color = mSub1Color;

	        // サブ1がアニメーション終了したら
	        if (mSub1Event.GetAnimEnd() == true)
	        {
	            // Sub1 finishing ends the whole cut-in. IsEnd becomes true, the END state stops
	            // further updates, and the layers, the name and the camera are hidden.
	            mAnimEndFlag = true;
	            mState = eCUTIN_STATE.eSTATE_END;

	            // それぞれを非表示
	            mMainObj.SetActive(false);
	            mSub0Obj.SetActive(false);
	            mSub1Obj.SetActive(false);
	            mNameObj.SetActive(false);


	            mCameraObj.SetActive(false);
	        }
	        // 保険
	        else
	        {
	            // Fallback end for when the event never reports it: layer 0 of sub1's Animator has
	            // passed normalized time 1.25, a quarter beyond its length.
	            if (mSub1Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.25f)
	            {
	                mAnimEndFlag = true;
	                mState = eCUTIN_STATE.eSTATE_END;

	                // それぞれを非表示
	                mMainObj.SetActive(false);
	                mSub0Obj.SetActive(false);
	                mSub1Obj.SetActive(false);
	                mNameObj.SetActive(false);

	                mCameraObj.SetActive(false);
	            }
	        }

	    }
	    
	    // 段々見えるように
	    if (mNameObj.activeSelf == true)
	    {
	        // The name fades in by the same 0.3 step up to 1, then out at sub1's rate once sub1
	        // starts fading.
	        if (mNameStartFlag == true)
	        {
	            mNameColor.a += ADD_ALPHA;
	            if (mNameColor.a >= 1)
	            {
	                mNameColor.a = 1;
	            }
	        }
	        else if (mNameEndFlag == true)
	        {
	            mNameColor.a -= mSub1FadeAlpha;
	            if (mNameColor.a <= 0)
	            {
	                mNameColor.a = 0;
	            }
	        }

	        mNameSp.color = mNameColor;

	        // The text mesh takes the same colour, so the skill text fades with the name sprite.
	        mSkillTextMesh.color = mNameColor;
	    }
	}
	/**
	  @brief  カットインに使用する立ち絵の画像をセットする
	 */
	public	void	SetChrSprite(Sprite Sprite)
	{
	    // All three layers draw the same sprite; they differ only in Z, target alpha and fade
	    // timing.
	    mMainChrSp.sprite = Sprite;
	    mSub0ChrSp.sprite = Sprite;
	    mSub1ChrSp.sprite = Sprite;
	}

	/**
	  @brief  カットインID
	 */
	public	void	SetCutInID(int nID)
	{
	    // Selects which mEffectObj entry the main layer's effect event shows.
	    mCutInID = nID;
	}

	/**
	  @brief  カットイン名前をセットする
	 */
	public	void	SetNameSprite(Sprite Sprite)													
	{
	    mNameSp.sprite = Sprite;
	}

	/**
	  @brief  カットイン技名セット
	 */
	public	void	SetSkillName(string Name)													
	{
	    mSkillTextMesh.text = Name;
	}

	/**
	  @brief  チェイン番号セットする
	  @param[in]  チェイン番号
	 */
	public	void	SetChainNo(int nNo)
	{
	    mChainNo = nNo;
	}

	/**
	  @brief  再生初期化
	 */
	public	void	SetCutInPlayInit(int nAnimType)
	{
	    // Must run before Play. It stores the animation type, resets alpha, fade and flag state,
	    // writes the transparent colours to every renderer, restores positions, resets the three
	    // CutInEvents and hides all objects. mCutInID and mChainNo are kept.
	    mAnimNo = nAnimType;

	    mMainAlpha = 0;
	    mSub0Alpha = 0;
	    mSub1Alpha = 0;

	    mMainFadeAlpha = 0;
	    mSub0FadeAlpha = 0;
	    mSub1FadeAlpha = 0;

	    mNameStartFlag = false;
	    mNameEndFlag = false;

	    mEffectFlag = false;

	    mMainFadeFlag = false;
	    mSub0FadeFlag = false;
	    mSub1FadeFlag = false;

	    mMainPos = new Vector3(0f, 0f, 0f);
	    mSub0Pos = new Vector3(0f, 0f, SUB0_POS_Z);
	    mSub1Pos = new Vector3(0f, 0f, SUB1_POS_Z);

	    mMainObj.transform.localPosition = mMainPos;
	    mSub0Obj.transform.localPosition = mSub0Pos;
	    mSub1Obj.transform.localPosition = mSub1Pos;

	    mMainColor.a = mMainAlpha;
	    mSub0Color.a = mSub0Alpha;
	    mSub1Color.a = mSub1Alpha;
	    mNameColor.a = mSub1Alpha;

	    mMainChrSp.color = mMainColor;
	    mSub0ChrSp.color = mSub0Color;
	    mSub1ChrSp.color = mSub1Color;
	    mNameSp.color = mNameColor;

	    mSkillTextMesh.color = mNameColor;
	    
	    mCount = 0;
	    mAnimEndFlag = false;
	    mSkillStartFlag = false;

	    mState = eCUTIN_STATE.eSTATE_INIT;

	    mMainEvent.AllReset();
	    mSub0Event.AllReset();
	    mSub1Event.AllReset();

	    mMainObj.SetActive(false);
	    mSub0Obj.SetActive(false);
	    mSub1Obj.SetActive(false);
	    mNameObj.SetActive(false);
	    for (int i = 0; i < mEffectObj.Length; i++)
	    {
	        if (mEffectObj[i] != null)
	        {
	            mEffectObj[i].SetActive(false);
	        }
	    }
	    for (int i = 0; i < mChainObj.Length; i++)
	    {
	        if (mChainObj[i] != null)
	        {
	            mChainObj[i].SetActive(false);
	        }
	    }
	}

	/**
	  @brief  再生
	 */
	public	void	Play()
	{
	    // Only switches state; the first layer is shown and its animation started on the next
	    // fixed step, while mCount is 0.
	    mState = eCUTIN_STATE.eSTATE_PLAY;
	}

	/**
	  @brief  カットインアニメーション終了判定
	 */
	public	bool	IsEnd()
	{
	    // True from when sub1 finishes, or hits the 1.25 fallback, until SetCutInPlayInit.
	    return (mAnimEndFlag);
	}

	/**
	  @brief  技名開始判定
	 */
	public bool IsSkillStart()
	{
	    return mSkillStartFlag;
	}

	/**
	  @brief  カットインで使用する立ち絵エフェクトをセット
	 */
	public	void	SetCutInEffect(int nID, GameObject cObj)
	{
	    // Replaces slot nID with a copy of cObj. The copy is parented to this object at the local
	    // origin with unit scale, and stays hidden until the main effect event shows it. nID must
	    // be within mEffectObj's length.
	    mEffectObj[nID] = Instantiate(cObj);
	    mEffectObj[nID].transform.parent = this.transform;
	    mEffectObj[nID].transform.localPosition = new Vector3(0, 0, 0);
	    mEffectObj[nID].transform.localScale = new Vector3(1, 1, 1);
	    mEffectObj[nID].SetActive(false);
	}
	

}
