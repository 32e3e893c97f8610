/*
 * A single window plays the card evolution sequence. Static Open forwards to the one instance
 * registered in Awake, which picks an animation prefab by upgrade flag, may prepare an ability
 * level-up animation or audio animation for rarity 6 cards, and starts loading the before and
 * after images and an optional voice. Update then runs a state machine: Init waits for the loads
 * and the fade and starts the main animation, Anim1 and Anim2 wait for their animations to end,
 * and TouchWait idles until a tap on m_Plane runs the armed action. A load error drops to Non and
 * offers a retry popup, and the final tap calls OnComplete and _Close.
 */
using System.Collections.Generic;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;
public class EvolutionWindow : MonoBehaviour
{
    /// <summary>
    /// TouchWait never leaves by itself; only the action armed on m_Plane changes the state from
    /// there.
    /// </summary>
    private
    enum State
    {
        Non,
        Init,
        Anim1,
        Anim2,
        TouchWait,
    }
    private State m_State;
   
    [SerializeField]
    private FadeSprite m_Fade;
    /// <summary>
    /// This is instantiated in _Open from one of the three prefabs below, chosen by m_UpgradeFlg.
    /// </summary>
    private EvoAnimManager m_AnimManager;
    [SerializeField]
    private EvoAnimManager m_PrefabAnim1Manager;
    [SerializeField]
    private EvoAnimManager m_PrefabAnim2Manager;
    [SerializeField]
    private EvoAnimManager m_PrefabAnim3Manager;  
    [SerializeField]
    private List<Animator> m_AnimPrefabs = new List<Animator>();
    /// <summary>
    /// When this or m_AnimAudio is non-null, an ability step follows the main animation.
    /// </summary>
    private Animator m_AbilityAnim ;
 
    [SerializeField]
    private OnClickCallAction m_Plane;
   
    private int m_ElementType;
    private AssetBundleObjects m_BeforeCard;
    private AssetBundleObjects m_AfterCard;
    private AssetBundleObjects m_Voice;
    private LitJson.CalreTo.AbilityContainer m_Ability;
    
    private int m_BeforeImageID;
    private int m_AfterImageID;
    
     private int m_VoiceNo;
    /// <summary>
    /// Each handle keeps Global.LoadInitialValue until its Load call returns a real one.
    /// </summary>
    private int before_load_no = global::Global.LoadInitialValue;
    private int after_load_no = global::Global.LoadInitialValue;
    private int voice_load_no = global::Global.LoadInitialValue;
   
    /// <summary>
    /// Negative means experience evolution, zero means normal element evolution and positive means
    /// mutation element evolution.
    /// </summary>
    private int m_UpgradeFlg;
    [SerializeField]
    private AssetBundleLoadObject MyLotoBGLoader;
    /// <summary>
    /// Holds the fade's depth from before opening so _Close can put it back.
    /// </summary>
    private int m_PrevBGDepth;
    [SerializeField]
    private AudioManager m_AudioManager;
    [SerializeField]
    private AnimAudio m_AnimAudioPrefab;
    private AnimAudio m_AnimAudio;
    private bool is_get_audio = false;

    private bool is_ex_skill = false;

    /// <summary>
    /// Runs on the tap that follows the last animation; OnDestroy clears it along with the
    /// instance.
    /// </summary>
    public static System.Action OnComplete;

    private static EvolutionWindow _implemented;

    //--------------------------------------------
    // static
    // 静的アクセサ

    public static void Open(int prev_card_no, int next_card_no, int element_type, int upgrade_flg, bool ex_skill = false, int voice_no = -1)
    {
        // Requires an EvolutionWindow to have run Awake first, since _implemented stays null until
        // then.
        _implemented._Open(prev_card_no, next_card_no, element_type, upgrade_flg, ex_skill, voice_no);
    }

    // public method
    // 開くメソッド

    void _Open(int before_card_no, int after_card_no, int element_type, int upgrade_flg, bool ex_skill = false, int voice_no = -1)
    {
        is_ex_skill = ex_skill;
        m_UpgradeFlg = upgrade_flg;
        this.gameObject.SetActive(true);
        // The prefab is chosen only when no manager exists, using the upgrade flag of this call.
        if (m_AnimManager == null)
        {
			//経験値進化の場合
        	if (m_UpgradeFlg<0)
        	{
        		m_AnimManager = Instantiate(m_PrefabAnim1Manager);
        	}
			//通常属性進化の場合
			else if(m_UpgradeFlg==0)
			{
				m_AnimManager = Instantiate(m_PrefabAnim2Manager);
			}
			//突然変異属性進化の場合
			else
			{
		        m_AnimManager = Instantiate(m_PrefabAnim3Manager);
			}
			
            m_AnimManager.transform.parent = this.transform;
            m_AnimManager.transform.localPosition = new Vector3(0, 0, -10);
            m_AnimManager.transform.localScale = Vector3.one;
            // Kept inactive here; Init hands it the sprites once everything has loaded.
            m_AnimManager.gameObject.SetActive(false);
        }
		// Only cards of rarity 6 get the extra ability step.
		if(dataContainer.EvolutionAfterCard != null && dataContainer.EvolutionAfterCard.rarity == 6)
		{
			if (m_AbilityAnim == null && m_AnimAudio == null)
	        {

		        m_Ability = dataContainer.GetUserAbility(dataContainer.EvolutionAfterCard.card_id);
				if(m_Ability.card_ability_id != -1)
				{ 
					// The ability step plays when the ability is below its max level or when the
					// level-up flag is 1.
					if(m_Ability.ability_level != m_Ability.ability_level_max || dataContainer.isLvupAbility == 1)
					{
						dataContainer.isGeneration = true;
						if(m_Ability.ability_level != 0)
						{ 
							// For example, ability_level 2 instantiates m_AnimPrefabs[2].
							m_AbilityAnim = Instantiate(m_AnimPrefabs[m_Ability.ability_level]);
							m_AbilityAnim.transform.parent = this.transform;
							m_AbilityAnim.transform.localPosition = new Vector3(0, 0, -10);
							m_AbilityAnim.transform.localScale = Vector3.one;
							m_AbilityAnim.gameObject.SetActive(false);
						}
						else
						{
							// Level 0 uses the audio animation instead of an Animator prefab.
							m_AnimAudio = Instantiate(m_AnimAudioPrefab);
							m_AnimAudio.transform.parent = this.transform;
							m_AnimAudio.transform.localPosition = new Vector3(0, 0, -10);
							m_AnimAudio.transform.localScale = Vector3.one;
							m_AnimAudio.init(this.transform);
							m_AnimAudio.gameObject.SetActive(false);           
						}
					}
		        }
	        }
        }
        m_ElementType = element_type;
        m_BeforeImageID = before_card_no;
        LoadBeforeImage(m_BeforeImageID);

        m_AfterImageID = after_card_no;
        LoadAfterImage(m_AfterImageID);
        // A voice_no of -1 means no voice; leaving m_Voice null lets Init skip waiting for it.
        if (voice_no != -1)
        {
	        m_VoiceNo = voice_no;
	        LoadVoiceImage(m_VoiceNo);
        }
        else
        {
	        m_VoiceNo = -1;
	        m_Voice = null;
        }
        m_State = State.Init;
        // Init waits for this fade to finish through m_Fade.IsEnd before it builds the sprites.
        m_Fade.FadeOut(0.4f, 1f);
        m_PrevBGDepth = m_Fade.Depth;
        m_Fade.SetDepth(-10);

        // While loading, a tap only plays the tap sound.
        m_Plane.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        };
             // The background stays hidden until Init starts the animation.
             MyLotoBGLoader.gameObject.SetActive(false);
     }
    
    private void LoadBeforeImage(int before_card_no)
    {
        // Setting Init here also lets a retry from the error popup resume the wait.
        m_State = State.Init;
        string url = string.Empty;
        // 経験値進化の場合
        if (m_UpgradeFlg < 0)
        {
	        // Only mutation evolution (flag above zero) asks for variant 1 of the before image;
	        // the other two cases use 0.
	        url = Global.GetMImageUrl(before_card_no, 0);
        }
        // 通常属性進化の場合
        else if (m_UpgradeFlg == 0)
        {
	        url = Global.GetMImageUrl(before_card_no, 0);
        }
        // 突然変異属性進化の場合
        else
        {
	        url = Global.GetMImageUrl(before_card_no, 1);
        }
        // Load returns a handle, and Get returns the object that Update polls for isDone and
        // isError.
        before_load_no = global::Global.assetBundleManager.Load(url, null, false);
        m_BeforeCard = global::Global.assetBundleManager.Get(before_load_no);
    }
    
    private void LoadAfterImage(int after_card_no)
    {
        m_State = State.Init;
        string url = string.Empty;
        // This is 0 for experience evolution and 1 otherwise, and all three branches pass it
        // unchanged; flag 0, for example, gives 1.
        var nouse = m_UpgradeFlg < 0 ? 0 : 1;
        // 経験値進化の場合
        if (m_UpgradeFlg < 0)
        {
	        url = Global.GetMImageUrl(after_card_no, nouse);
        }
        // 通常属性進化の場合
        else if (m_UpgradeFlg == 0)
        {
	        url = Global.GetMImageUrl(after_card_no, nouse);
        }
        // 突然変異属性進化の場合
        else
        {
	        url = Global.GetMImageUrl(after_card_no, nouse);
        }
        MiddleCard.attachEffect(after_card_no, nouse);
        after_load_no = global::Global.assetBundleManager.Load(url, null, false);
        m_AfterCard = global::Global.assetBundleManager.Get(after_load_no);
    } 
    
    private void LoadVoiceImage(int card_no)
    {
        m_State = State.Init;
        // Despite the method name, this loads the voice data bundle for the card.
        string url = Global.GetVoiceDataUrl(card_no);
        voice_load_no = global::Global.assetBundleManager.Load(url, null, false);
        m_Voice = global::Global.assetBundleManager.Get(voice_load_no);
    }

    // private method
    // 閉じるメソッド

    private void _Close()
    {
        // Restores the fade and its saved depth before hiding the window.
        m_Fade.Fade(0f);
        m_Fade.SetDepth(m_PrevBGDepth);
        // Unity's overloaded null check treats destroyed objects as null, so the next _Open builds
        // fresh instances.
        Destroy(m_AnimManager.gameObject);
        if (m_AbilityAnim != null)
        {
            Destroy(m_AbilityAnim.gameObject);
        }
        if (m_AnimAudio != null)
        {
            Destroy(m_AnimAudio.gameObject);
        }
        this.gameObject.SetActive(false);
    }

    //--------------------------------------------
    // unity event functions
    // Unityイベント関数群

    // Awake
    private void Awake()
    {
        if (_implemented != null)
        {
            // Destroy(this) removes only this duplicate component, so the first registered
            // instance stays in charge.
            Destroy(this);
            return;
        }
        _implemented = this;

        // The window starts hidden; _Open shows it.
        this.gameObject.SetActive(false);
        m_State = State.Non;
       
    }
    void Start()
    {
        // The background loads once at start and is only shown when the animation begins.
        MyLotoBGLoader.Load("BackGround/asset_l_bg0", null, false);
    }

    // Update
    void Update()
    {
        // At most one error is handled per frame, checked in the order before image, after image,
        // then voice. Clearing the reference stops the popup from reopening, and the retry reloads
        // and sets Init again.
        if (m_BeforeCard != null && m_BeforeCard.isError)
        {
            m_State = State.Non;
            PopupError.Open(m_BeforeCard, () =>
              {
                  //リトライボタンが押されたらリロードさせる
                  LoadBeforeImage(m_BeforeImageID);
              });

            m_BeforeCard = null;
        }
        else if (m_AfterCard != null && m_AfterCard.isError)
        {
            m_State = State.Non;
            PopupError.Open(m_AfterCard, () =>
            {
                //リトライボタンが押されたらリロードさせる
                LoadAfterImage(m_AfterImageID);
            });

            m_AfterCard = null;
        }
        else if (m_Voice != null && m_Voice.isError)
        {
	        m_State = State.Non;
	        PopupError.Open(m_Voice, () =>
	        {
		        //リトライボタンが押されたらリロードさせる
		        LoadVoiceImage(m_VoiceNo);
	        });

	        m_Voice = null;
        }
        switch (m_State)
        {
        case State.Non:
            break;
        case State.Init:
	        //カード画像と声があるとき
	        if (m_BeforeCard != null && m_BeforeCard.isDone && m_AfterCard != null && m_AfterCard.isDone)
	        {
		        if (m_VoiceNo == -1 || (m_Voice != null && m_Voice.isDone))
		        {
			        if (m_Fade.IsEnd())
			        {
				        //カード画像セット
				        GameObject before_card = (GameObject)(m_BeforeCard.Object[0].asset);
				        GameObject after_card = (GameObject)(m_AfterCard.Object[0].asset);
				        // Each bundle is unloaded right after its first asset is read; the texture
				        // comes from that asset's UITexture.
				        global::Global.assetBundleManager.Unload(before_load_no);
				        global::Global.assetBundleManager.Unload(after_load_no);
				        UITexture before = before_card.GetComponent<UITexture>();
				        UITexture after = after_card.GetComponent<UITexture>();
				        Texture2D before_tex = (Texture2D)before.mainTexture;
				        Texture2D after_tex = (Texture2D)after.mainTexture;
				        // The sprite covers the whole texture, pivots at its centre and uses 1
				        // pixel per unit.
				        Sprite before_sprite = Sprite.Create(before_tex, new Rect(0, 0, before_tex.width, before_tex.height), new Vector2(0.5f, 0.5f), 1f);
				        Sprite after_sprite = Sprite.Create(after_tex, new Rect(0, 0, after_tex.width, after_tex.height), new Vector2(0.5f, 0.5f), 1f);
				        // With no voice, the animation receives this empty action.
				        System.Action start_voice_func = () =>
				        {
				        };

				        //声の再生方法を設定
				        if(m_Voice != null)
				        {
					        GameObject voice = (GameObject)(m_Voice.Object[0].asset);
					        // The voice clip goes into slot 0, which is what PlayVoice(0) plays.
					        m_AudioManager.mVoiceClip[0] = voice.GetComponent<AudioSource>().clip;
					        start_voice_func = () =>
					        {
						        m_AudioManager.PlayVoice(0);
					        };
					        //止めてもいいけど止めなくてもいい
					        global::Global.assetBundleManager.Unload(voice_load_no);
				        }

				        // The label "GET_EX_SKILL" is passed only for ex skills; otherwise it is
				        // an empty string.
				        m_AnimManager.Set(before_sprite, after_sprite, m_ElementType, start_voice_func, is_ex_skill?"GET_EX_SKILL":string.Empty);
				        CommonAudio.PlaySE(CommonAudio.SE.UNIT_EVOLUTION);
				        m_Fade.FadeIn();
				        MyLotoBGLoader.gameObject.SetActive(true);
				        m_State = State.Anim1;

			        }
		        }
	        }
	        break;
        case State.Anim1:
	        if (m_AnimManager.isEnd)
	        {
		        // With no ability step, the next tap finishes the sequence straight away.
		        if (m_AbilityAnim == null && m_AnimAudio == null)
		        {

			        m_Plane.m_Action = () =>
			        {
				        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				        
				        if(OnComplete != null)
				        {
					        OnComplete();
				        }
				        _Close();
				        m_State = State.Non;
			        };
			        m_State = State.TouchWait;
		        }
		        else
		        {
			        // Otherwise the next tap starts the ability step, moves to Anim2 and resets
			        // the plane to a plain tap sound.
			        m_Plane.m_Action = () =>
			        {
						if(m_Ability.ability_level == 0)
						{
							m_AnimAudio.Play();
							var audio = m_AnimAudio.GetAudio;
							// The audio animation plays at the SE volume from MyPageData.
							audio.volume = MyPageData.m_SEVolume;
						}
						else
						{
							CommonAudio.PlaySE(CommonAudio.SE.UNIT_LVUP);
							m_AbilityAnim.gameObject.SetActive(true);
							 m_AbilityAnim.Play("ani_ability_create_lvup");
						}
						m_State = State.Anim2;
						m_Plane.m_Action = () =>
						{
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						};
			        };
			        m_State = State.TouchWait;
		        }

	        }
            break;
        case State.Anim2:
            if (m_Ability.ability_level != 0)
            {
                // A normalizedTime of 1 or more on layer 0 means the level-up clip has played once
                // through.
                if (m_AbilityAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    m_Plane.m_Action = () =>
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                        if (OnComplete != null)
                        {
                            OnComplete();
                        }
                        _Close();
                        m_State = State.Non;
                    };
                    m_State = State.TouchWait;
                }
            }
            else if (m_AnimAudio.isEnd)
            {
                m_Plane.m_Action = () =>
                {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					if (OnComplete != null)
					{
						OnComplete();
					}
					_Close();
					m_State = State.Non;
                };
                m_State = State.TouchWait;
            }
			break;
        case State.TouchWait:
            break;
        }
    }
    void OnDestroy()
    {
        // Only the registered instance clears the static state, so a destroyed duplicate leaves it
        // in place.
        if (_implemented == this)
        {
            _implemented = null;
            OnComplete = null;
        }
    }
}
