/*
 * Plays the card-reveal effect for one or more gacha results through a single scene instance,
 * driven by static Open, Close and IsOpen. Open copies the results, chooses the starting index and
 * calls GachaEffectInit, which loads the card texture (and, for new cards, a voice) through the
 * asset bundle manager and enters the Init state. Update first handles load errors, then waits in
 * Init for the loads to finish and starts the rarity effect plus at most one extra effect. Anim1
 * installs the tap handler and TouchWait waits for the end. Taps advance through the results, and
 * CompleteEffect fires the one-shot static callbacks, which are cleared after use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

public class GachaEffectWindow : MonoBehaviour {
	/// <summary>
	/// The static entry points dereference this, so calling them before Awake or after OnDestroy
	/// throws NullReferenceException.
	/// </summary>
	static GachaEffectWindow _implemented = null;
	
	[SerializeField]
	private AssetBundleLoadObject MyLotoBGLoader;
	
	
	private enum State{
		Non,
		Init,
		Anim1,
		TouchWait,
	}
	
	/// <summary>
	/// Non is idle, Init waits for the loads, Anim1 is passed through in a single Update to install
	/// the tap handler, and TouchWait waits for the animation or a tap.
	/// </summary>
	private State m_State;
	public static Action OnLastaAnimEnd;
	public static Action OnComplete;
	public static Action OnFadeEnd;
	public static Action OnNextGachaAnim;
	public static Action OnForceRelease;

	[SerializeField]
	private List<GachaEffect> m_EffectPrefab=new List<GachaEffect>();

	private List<GachaEffect> m_Effect = new List<GachaEffect>();

	[SerializeField]
	private GachaEffectNew m_EffectNewPrefab;
	private GachaEffectNew m_EffectNew;
	
	[SerializeField]
	private GachaEffectAwake m_EffectAwakePrefab;
	private GachaEffectAwake m_EffectAwake;
	
	[SerializeField]
	private GachaEffectAwake m_EffectAwakenShizukuPrefab;
	private GachaEffectAwake m_EffectAwakenShizuku;
	
	[SerializeField]
	private GachaEffectAwake m_EffectShizukuPrefab;
	private GachaEffectAwake m_EffectShizuku;
	
	

	AssetBundleObjects m_Card;
	AssetBundleObjects m_Voice;
	/// <summary>
	/// Id returned by PlayVoice, kept so the voice can be stopped on re-init and in _Close.
	/// </summary>
	int m_VoiceID;
	/// <summary>
	/// The last requested numbers are kept so the retry callbacks in Update reload the same asset
	/// after an error.
	/// </summary>
	int m_LastLoadImageNo=-1;
	int m_LastLoadVoiceNo=-1;
	/// <summary>
	/// Handles returned by assetBundleManager.Load, later passed to Unload.
	/// </summary>
	int card_load_no=Global.LoadInitialValue;
	int voice_load_no=Global.LoadInitialValue;
	bool m_IsNewEffect;
	bool m_IsAwakeEffect;
	bool m_IsAwakenShizuku;
	bool m_IsShizuku;
	/// <summary>
	/// Fade depth saved in GachaEffectInit and restored in _Close.
	/// </summary>
	int m_PrevDepth;

	bool m_IsAllSkip;

	[SerializeField]
	private OnClickCallAction m_Plane;
	
	[SerializeField]
	private AudioManager m_AudioManager;
	
	[SerializeField]
	private OnClickCallAction m_SkipButton;
	
	
	/// <summary>
	/// Private copy of the results; m_ResultNum indexes it, and m_Rarity indexes m_Effect, so
	/// m_Effect needs an entry for each rarity value that can occur.
	/// </summary>
	MasterCardContainer[] m_Results;
	int m_ResultNum;
	bool m_Friend;
	short m_Rarity;
	
	
	/// <summary>
	/// OnNextGachaAnim and OnForceRelease are left set here, so they survive the instance being
	/// destroyed. A second copy that removed itself in Awake leaves all of them to the live one.
	/// </summary>
	void OnDestroy()
	{
		if(_implemented != this){
			return;
		}
		_implemented = null;
		OnLastaAnimEnd = null;
		OnComplete = null;
		OnFadeEnd = null;
	}
	
	public static void Close()
	{
		_implemented._Close();
	}
	
	public static void Open(MasterCardContainer[] results, int nNo=-1)
	{
		_implemented._Open(results,nNo);
	}
	
	public static bool IsOpen()
	{
		return _implemented._IsOpen();
	}
	
	
	/// <summary>
	/// Flags are chosen from g_state and is_get_ability_item. For example, g_state 1 with
	/// is_get_ability_item 1 leaves only m_IsAwakenShizuku true, while g_state 2 with the item sets
	/// only m_IsShizuku.
	/// </summary>
	void GachaEffectInit(MasterCardContainer result)
	{
		FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
		FadeManager.Instance.Wait(true);
		
		
		m_State=State.Init;
		
		m_PrevDepth=FadeManager.Instance.hasDepth;
		FadeManager.Instance.hasDepth=3;
		
		// Every effect is hidden first so nothing from the previous result stays visible.
		foreach(var effect  in m_Effect) effect.gameObject.SetActive(false);
		m_EffectNew.gameObject.SetActive(false);
		m_EffectAwake.gameObject.SetActive(false);
		m_EffectAwakenShizuku.gameObject.SetActive(false);
		m_EffectShizuku.gameObject.SetActive(false);
		
		m_Rarity = result.rarity;
		
		m_IsNewEffect=false;
		if(result.g_state==0)
		{
			m_IsNewEffect=true;
		}
		
		m_IsAwakeEffect=false;
		if(result.g_state==1)
		{
			m_IsAwakeEffect=true;
		}
		m_IsAwakenShizuku=false;
		m_IsShizuku=false;
		if(result.g_state==2)
		{
			m_IsAwakenShizuku=false;
		}
		if(result.g_state==3)
		{
			m_IsNewEffect=false;
		}
		if(result.is_get_ability_item==1)
		{
			if(m_IsAwakeEffect)
			{
				m_IsAwakeEffect=false;
				m_IsAwakenShizuku=true;
			}
			else if(!m_IsNewEffect)
			{
				m_IsShizuku=true;
			}
		}
		
		m_LastLoadImageNo=result.cardno;
		LoadCardImage(result.cardno,0);
		
		// A voice is loaded only for the new-card effect. A positive voice_id wins; otherwise the
		// card number is used, so voice_id 0 with cardno 120 loads voice 120.
		if(m_IsNewEffect)
		{
			if(result.voice_id>0)
			{
				m_LastLoadVoiceNo=result.voice_id;
			}
			else
			{
				m_LastLoadVoiceNo=result.cardno;
			}
			LoadVoiceImage(m_LastLoadVoiceNo);
		}
	}
	
	
	
	void LoadCardImage(int card_no, int upgrade_level)
	{
		string path = Global.GetMImageUrl(card_no, upgrade_level);
		
		// Load returns a handle, and Get returns the object that Update polls for isDone and
		// isError.
		card_load_no= Global.assetBundleManager.Load( path, null,false,false);
		m_Card = Global.assetBundleManager.Get(card_load_no);
	}
	
	
	void LoadVoiceImage(int card_no)
	{
		string path = Global.GetVoiceDataUrl(card_no, false);
		
		voice_load_no = Global.assetBundleManager.Load( path,null,false, false);
		m_Voice = Global.assetBundleManager.Get(voice_load_no);
		
	}

	
	void CompleteEffect()
	{
		m_State = State.Non;
		FadeManager.Instance.Set(FadeManager.FadeColor.BLACK);
		
		// Runs OnComplete at most once and then clears it. BGM is restarted only on the last of
		// several results when UserBase is set and m_Friend is false.
		System.Action complete=()=>{
			
			if(OnComplete!=null){
				if(dataContainer.UserBase!=null && m_Results.Length == (m_ResultNum + 1) && 1 < m_Results.Length && m_Friend == false)
				{//自分のフォローをした場合
					//BGMの再生が止まるのでここで無理矢理なっらす
					CommonAudio.StopBGM();
					CommonAudio.PlayBGM(CommonAudio.BGM.COMMON_THEME, true);
				}
				OnComplete();
				OnComplete=null;
			}
		};
		
		//OnLastaAnimEnd
		if(OnLastaAnimEnd!=null){
			OnLastaAnimEnd();
			OnLastaAnimEnd=null;
		}
		
		// After a skip-all the callback runs at once; otherwise it waits for the next tap on
		// m_Plane.
		if(m_IsAllSkip)
		{
			complete();
			return;
		}
		m_Plane.m_Action=()=>
		{
			complete();
		};
		
	}
	
	
	void _Open(MasterCardContainer[] results, int nSetNo=-1)
	{
		
		gameObject.SetActive(true);

		
		m_Friend = false;
		
		//リストをコピー
		m_Results = new MasterCardContainer[results.Length];
		results.CopyTo(m_Results, 0);
		
		m_ResultNum = 0;

		// An explicit nSetNo resumes at that index and keeps m_Friend false. With -1, UserBase set
		// and more than one result, m_Friend becomes true, which makes taps play every result in
		// this window instead of closing after each one.
		if(nSetNo != -1)
		{
			m_ResultNum = nSetNo;
		}
		else if(dataContainer.UserBase!=null && 1<m_Results.Length)
		{
			m_Friend = true;
		}
		
		// With an empty array the window stays active and its state is left untouched.
		if(m_Results == null || m_Results.Length == 0)
		{
			return;
		}
		
		m_LastLoadImageNo=-1;
		m_LastLoadVoiceNo=-1;
		
		GachaEffectInit(m_Results[m_ResultNum]);
		
		m_Plane.m_Action=()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		};
		
		m_IsAllSkip =false;
		m_SkipButton.gameObject.SetActive(false);
		// The skip button exists only for multiple results and stays hidden until Anim1 shows it.
		if(1 < results.Length)
		{
			m_SkipButton.m_Action=()=>
			{
				m_SkipButton.gameObject.SetActive(false);
				m_IsAllSkip=true;
				if(OnForceRelease!=null) OnForceRelease();
				if(dataContainer.UserBase!=null && m_Friend == false)
				{//自分のフォローをした場合
					//BGMの再生が止まるのでここで無理矢理なっらす
					CommonAudio.StopBGM();
					CommonAudio.PlayBGM(CommonAudio.BGM.COMMON_THEME, true);
				}
				CompleteEffect();
			};
		}
	}
	
	void _Close()
	{
		// Stops the voice, drops the clip reference, ends the fade wait and restores the saved
		// depth before hiding.
		m_AudioManager.StopVoice(m_VoiceID);
		m_AudioManager.mVoiceClip[0]=null;
		
		FadeManager.Instance.Wait(false);
		
		FadeManager.Instance.hasDepth=m_PrevDepth;
		
		OnLastaAnimEnd=null;
		
		gameObject.SetActive(false);
		Resources.UnloadUnusedAssets();
	}
	
	bool _IsOpen()
	{
		return gameObject.activeSelf;
	}
	
	void Awake(){
		
		if(_implemented != null){
			// Only this component is destroyed, not its GameObject.
			Destroy(this);//自分をコンポーネント破壊
			return;
		}
		_implemented = this;
		
		// The instances keep the prefab order, so m_Effect[i] corresponds to m_EffectPrefab[i] and
		// is selected by rarity.
		for(int i=0;i<m_EffectPrefab.Count;i++)
		{
			m_Effect.Insert(i,GameObject.Instantiate(m_EffectPrefab[i]));
			m_Effect[i].transform.parent=transform;
			m_Effect[i].transform.localScale = Vector3.one;
			m_Effect[i].transform.localPosition = Vector3.zero;
		}
		
		
		m_EffectNew = GameObject.Instantiate(m_EffectNewPrefab);
		m_EffectNew.transform.parent=transform;
		m_EffectNew.transform.localScale = Vector3.one;
		m_EffectNew.transform.localPosition = new Vector3(0,-125f,-10.5f);


		m_EffectAwake = GameObject.Instantiate(m_EffectAwakePrefab);
		m_EffectAwake.transform.parent=transform;
		m_EffectAwake.transform.localScale = Vector3.one;
		
		m_EffectAwake.transform.localPosition = new Vector3(0,0f,-0.8f);
		
		
		m_EffectAwakenShizuku = GameObject.Instantiate(m_EffectAwakenShizukuPrefab);
		m_EffectAwakenShizuku.transform.parent=transform;
		m_EffectAwakenShizuku.transform.localScale = Vector3.one;
		
		m_EffectAwakenShizuku.transform.localPosition = new Vector3(0,0f,-0.8f);
		
		m_EffectShizuku = GameObject.Instantiate(m_EffectShizukuPrefab);
		m_EffectShizuku.transform.parent=transform;
		m_EffectShizuku.transform.localScale = Vector3.one;
		
		m_EffectShizuku.transform.localPosition = new Vector3(0,0f,-0.8f);
		
		
		
		gameObject.SetActive(false);
		m_State = State.Non;
		
	}
	
	void Start() {

		MyLotoBGLoader.Load("BackGround/asset_l_bg0", null, false);

	}
	
	void Update () {
		
		
		// On a load error a popup offers a retry that reloads the last number. Clearing m_Card
		// stops the popup from reopening each frame, and the return skips state handling for that
		// frame.
		if( m_Card != null && m_Card.isError){
			PopupError.Open(m_Card, () => LoadCardImage(m_LastLoadImageNo, 0));
			m_Card = null;
			return;
		}
		if( m_Voice != null && m_Voice.isError){
			PopupError.Open(m_Voice, () => LoadVoiceImage(m_LastLoadVoiceNo));
			m_Voice = null;
			return;
		}
		
		switch(m_State){
		case State.Non:
			break;
		case State.Init:
			if( m_Card != null && m_Card.isDone ){
				
				// The voice is waited for only when the new-card effect will play.
				if(!m_IsNewEffect || (m_Voice != null && m_Voice.isDone))
				{
					FadeManager.Instance.Wait(false);
					
					GameObject image = (GameObject)m_Card.Object[0].asset;

					
					Global.assetBundleManager.Unload( voice_load_no);
					UITexture GetTexture = image.GetComponent<UITexture>();
					
					if(m_IsNewEffect==true)
					{
						m_AudioManager.StopVoice(m_VoiceID);
						
						GameObject voice = (GameObject)m_Voice.Object[0].asset;
						Global.assetBundleManager.Unload(card_load_no);
						m_AudioManager.mVoiceClip[0]  =voice.GetComponent<AudioSource>().clip;
						
						// The voice starts when the effect fires its trigger; the trigger then
						// clears itself so it plays once.
						m_EffectNew.SetNewVoiceTrigger(()=>{
							m_VoiceID = m_AudioManager.PlayVoice(0);
							m_EffectNew.SetNewVoiceTrigger(null);
						});
					}

					// Passing true includes inactive children, so every sound source in the effect
					// gets the current SE volume.
					AudioSource[] seList = m_Effect[m_Rarity].GetComponentsInChildren<AudioSource>(true);
					if(seList != null)
					{
						foreach(AudioSource se in seList)
						{
							se.volume = CommonAudio.GetSeVolume();
						}
					}

					m_Effect[m_Rarity].Set(GetTexture.mainTexture);
					
					// The else-if chain plays at most one extra effect, checked in the order new,
					// awake, awakenShizuku, shizuku.
					if(m_IsNewEffect==true)
					{
						m_EffectNew.Play();
					}
					else if(m_IsAwakeEffect)
					{
						m_EffectAwake.SetTexture(GetTexture.mainTexture);
						m_EffectAwake.Play();
						
					}
					else if(m_IsAwakenShizuku)
					{
						m_EffectAwakenShizuku.SetTexture(GetTexture.mainTexture);
						m_EffectAwakenShizuku.Play();
					}
					else if(m_IsShizuku)
					{
						m_EffectShizuku.SetTexture(GetTexture.mainTexture);
						m_EffectShizuku.Play();
					}
					
					
					m_State = State.Anim1;
				}
			}
			break;
		case State.Anim1:
			// Because Anim1 lasts one Update, this fade check and the skip-button activation run
			// only on that frame.
			if( FadeManager.Instance.isEnd ){
				
				if(OnFadeEnd!=null){
					OnFadeEnd();
					Debug.Log("OnFadeEnd!!!!!!!!!!!!!!!!!!");
					OnFadeEnd=null;
				}
				
				if(1<m_Results.Length)
				{
					m_SkipButton.gameObject.SetActive(true);
				}
				
			}
			
			
			m_Plane.m_Action=()=>{
				
				if(m_Effect[m_Rarity].IsAnimEnd())
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					//アニメが終了してないなら終了させる、
					if(m_Effect[m_Rarity].IsAnimEnd()==false)
					{
						m_Effect[m_Rarity].SetAnimLast();
						
						if(m_IsAwakeEffect && !m_EffectAwake.IsAwakeEffectEnd())
						{
							m_EffectAwake.SeekEnd();
						}
						
						if(m_IsNewEffect==true)
						{
							if(!m_EffectNew.IsNewEffectEnd())
							{
								m_EffectNew.SeekEnd();
							}
						}
						
						if(m_IsAwakenShizuku && !m_EffectAwakenShizuku.IsAwakeEffectEnd())
						{
							m_EffectAwakenShizuku.SeekEnd();
						}
						
						if(m_IsShizuku && !m_EffectShizuku.IsAwakeEffectEnd())
						{
							m_EffectShizuku.SeekEnd();
						}
					}
					else
					{
						// Moves to the next result. With UserBase null or m_Friend true the next
						// card plays in place; otherwise the window closes and OnNextGachaAnim is
						// invoked. Past the last result the effect completes.
						m_ResultNum++;
						// ガチャ実行された結果の配列の最後まで演出完了してない時
						if(m_ResultNum < m_Results.Length)
						{
							if(dataContainer.UserBase == null 
							   || m_Friend == true)
							{
								GachaEffectInit(m_Results[m_ResultNum]);
							}
							else
							{//自分の引数で、且、サモラン以外なら、ガシャボタンクリック画面でガシャ演出画面をとりあえず閉じる
								Close();
								if(OnNextGachaAnim != null)
								{
									OnNextGachaAnim();
								}
							}
						}
						else
						{
							// ガチャ結果演出終了
							CompleteEffect();
						}
					}
				}
				
			};
			m_State = State.TouchWait;
			break;
		case State.TouchWait:
			
			// On the last result the end of the animation completes the effect without a tap;
			// CompleteEffect sets the state to Non, so this runs once.
			if(m_Effect[m_Rarity].IsAnimEnd() 
				&& (m_ResultNum+1)==m_Results.Length)
			{
				CompleteEffect();
			}
			break;
		}

	}

}
