/*
 * Runs a popup that spends ability-strengthening materials to raise one ability's level. Open
 * loads the prefab, and _Open builds one animation manager per prefab. It then fetches the user
 * item list and, only after that succeeds, the composition data that supplies each level's
 * summary; UpdateView then shows the popup and wires every button. Plus and minus move
 * m_UsedItemNum within the owned count and the level cap, and confirm sends it to the server. On
 * success a level-up animation plays with every button locked, and Update restores the view once
 * that manager reports isEnd.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class PopupAbilityStrength : PopupStackable {
	private const int m_cnAbilityStrengthItemID = 27; // アビ強練成結晶特有のId値。
	[SerializeField] private UISprite m_AbilityIcon; // アビのアイコン
	[SerializeField] private UISprite m_Frame; // アビとか書いてある枠
	[SerializeField] private UISprite m_Num; // ○の中の数値
	[SerializeField] private ButtonCollider m_Confine; // 確認ボタンのボタンコライダー
	[SerializeField] private OnClickCallAction m_ClickConfine; // 確認ボタンの入力を受け取る
	[SerializeField] private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
	[SerializeField] private List<ButtonCollider> m_ButtonColl = new List<ButtonCollider>();
	[SerializeField] private OnClickCallAction m_Return; // 戻るボタンに入力を受け取るスクリプト
	[SerializeField] private ButtonCollider m_ReturnColl; // 戻るボタンのボタンコライダー
	[SerializeField] private List<AbilityAnimManager> m_ManagerPrefabs = new List<AbilityAnimManager>(); // 見た目いじる奴まとめ

	private Animator m_Effect; //エフェクト用
	private AbilityAnimManager[] m_Managers; // 再生中のマネージャー
	private int m_NowLv = 0; // 現在のアビリティレベル
	/// <summary>
	/// Index into m_Managers of the manager being shown or played. It is -1 until _Open sets it,
	/// and during a level-up it is the new level minus one.
	/// </summary>
	private int m_PlayEffect = -1;
	private LitJson.CalreTo.AbilityContainer m_UserAbilityParam; // ユーザーデータ
	private LitJson.CalreTo.UserItemContainer m_StrengthItemParam; // 強化素材(ユーザーデータ)
	/// <summary>
	/// UpdateView reads it by zero-based level, so entry 2 supplies the summary shown next to Lv.3.
	/// </summary>
	private LitJson.CalreTo.AbilityMasterContainer[] m_AfterAbility; // 次のLvのアビリティ
	/// <summary>
	/// Number of materials chosen for the next request. Plus and minus keep it between 0 and the
	/// smaller of the owned count and ability_level_max minus ability_level, and a successful
	/// request resets it to 0.
	/// </summary>
	private int m_UsedItemNum = 0;
	private bool isEffectPlay = false;
	private bool isAbility = false;
	private System.Action m_ConfineAction; // アビリティ詳細の強化ウインドウで強化し終わった時に強化対象アビリティーをロードしなおすのに使う。
	static public void Open( LitJson.CalreTo.AbilityContainer ability , System.Action confine_act = null ) {
		PopupBase
		.load<PopupAbilityStrength>("Prefabs/Frontmost/PopupAbilityStrength")
		._Open( ability , confine_act );
	}

	/// <summary>
	/// A null ability aborts before any manager is built. Otherwise this resets the selection,
	/// shows the manager for the current level and starts the data requests.
	/// </summary>
	void _Open( LitJson.CalreTo.AbilityContainer ability , System.Action confine_act ) {

		if( ability == null ) return ;
		// One manager per prefab, each initialised with m_Frame's transform and kept hidden;
		// ShowManager then reveals only the one for the current level.
		m_Managers = new AbilityAnimManager[m_ManagerPrefabs.Count];
		for (int i = 0; i < m_ManagerPrefabs.Count; i++) {
			m_Managers[i] = Instantiate (m_ManagerPrefabs [i]);
			m_Managers[i].Init (m_Frame.transform);
			m_Managers [i].gameObject.SetActive (false);
		}
		m_UserAbilityParam = ability; // オープンの時、ユーザーのステータス情報を「m_UserAbilityParam」に入れている。 
		m_ConfineAction = confine_act;

		m_AbilityIcon.enabled = false;

		// The popup stays hidden until both requests finish and UpdateView activates it.
		gameObject.SetActive( false );
		isEffectPlay = false;
		m_UsedItemNum = 0;
		m_NowLv = ability.ability_level;
		m_PlayEffect = m_NowLv;
		ShowManager (m_NowLv);

		GetLevelUpItemList();
	
	}

	void GetLevelUpItemList() {
		// Declared null before assignment so the lambda can pass itself to PopupError.GetHandler,
		// since a local cannot be read in its own initializer.
		System.Action get_composition_ability = null;
		get_composition_ability = () => {
			Debug.Log("get composition ability start");
			WaitIcon.Go( 0.8f );
			dataContainer
				.Cm
				.setTask(
					dataContainer.Con.GetCompositionAbility(
						m_UserAbilityParam.card_ability_id,
						(CalreTo.LordeNo.GetCompositionAbilityResponse getcompositionabilityres) => {
							Debug.Log("get composition ability complete");
							dataContainer.Cm.finish();
							WaitIcon.Stop();
							m_AfterAbility = getcompositionabilityres.AbilityInfo.ToArray();
							Debug.Log(m_AfterAbility.Length.ToString());
							UpdateView();
							SetScaleUpWindow();
						},
						PopupError.GetHandler( get_composition_ability ) , ()=>{
						}, WaitIcon.Progress
					)
				);
		};

		System.Action get_user_item = null;
		get_user_item = () => {
			Debug.Log("get user item list start");
			WaitIcon.Go( 0.8f );
			dataContainer
				.Cm
				.setTask(
					dataContainer.Con.GetUserItemList(
						(CalreTo.LordeNo.GetUserItemListResponse getuseritemres) => {
							Debug.Log("get user item list complete");
							dataContainer.UserItemList = getuseritemres.UserItemList.ToArray();
							// Picks the strengthening material out of the list just stored;
							// UpdateView and both buttons read its count.
							m_StrengthItemParam = dataContainer.getUserItemContainer(m_cnAbilityStrengthItemID);
							Debug.Log(m_StrengthItemParam.item_name);
							dataContainer.Cm.finish();
							WaitIcon.Stop();

							// Chained here so composition data is requested only after
							// m_StrengthItemParam is set, which UpdateView needs.
							get_composition_ability();
						},
						PopupError.GetHandler( get_user_item ) , ()=>{
						}, WaitIcon.Progress
					)
				);
		};

		get_user_item();
	}

	Dictionary< string , UILabel > m_Labels;
	Dictionary< string , OnLongPress > m_LongPress; // OnLongPress =　ボタン長押しで数値を連続して増減させる
	void UpdateView() {

		gameObject.SetActive( true );
		m_Labels[ "AbilityName" ].text = m_UserAbilityParam.name;
		// ability_level is zero-based, so level 0 shows as Lv.1.
		m_Labels[ "BeforeLevelLabel" ].text = "Lv." + (m_UserAbilityParam.ability_level + 1);
		var after_level = GetAfterLevel ();
		m_Labels[ "AfterLevelLabel" ].text = "Lv." + (after_level + 1);
		m_Labels[ "PossNumLabel" ].text = m_StrengthItemParam.count.ToString();
		m_Labels[ "CostNumLabel" ].text = "[ffc660]" + m_UsedItemNum.ToString() + "[-]";
		m_Labels[ "BeforeInfoLabel" ].text = m_UserAbilityParam.summary;
		// With no materials chosen the after level equals the current one, and the after summary
		// stays blank.
		if (m_UserAbilityParam.ability_level == GetAfterLevel()) {
			m_Labels[ "AfterInfoLabel" ].text = string.Empty;
		} else {
			m_Labels[ "AfterInfoLabel" ].text = m_AfterAbility[ GetAfterLevel() ].summary;
		}
		m_AbilityIcon.spriteName = MyPageData.GetAbilityLvName( m_UserAbilityParam.ability_level );
		m_Num.spriteName = "tx_m_ability_lv_" + (m_UserAbilityParam.ability_level+1);


		SetWarning (m_UserAbilityParam.ability_level);
		m_ClickConfine.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			System.Action composition_ability = null;
			composition_ability = () => {
				Debug.Log("composition ability start");
				WaitIcon.Go( 0.8f );
				dataContainer
					.Cm
					.setTask(
						dataContainer.Con.CompositionAbility(
							m_UserAbilityParam.card_ability_id,
							m_UsedItemNum,
							(CalreTo.LordeNo.CompositionAbilityResponse compositionabilityres) => {
								dataContainer.Cm.finish();
								WaitIcon.Stop();
								Debug.Log("composition ability complete");
								Debug.Log("rescode :" + compositionabilityres.Rescode);
								// Only Rescode 0 refreshes the cached lists and starts the
								// animation; any other code is just logged and the selection is
								// left as it was.
								if(compositionabilityres.Rescode == 0){
									dataContainer.UserItemList = compositionabilityres.UserItemList.ToArray();
									dataContainer.UserAbilityList = compositionabilityres.AbilityList.ToArray();
									m_UserAbilityParam = dataContainer.GetUserAbility(m_UserAbilityParam.card_ability_id);
									m_StrengthItemParam = dataContainer.getUserItemContainer (m_cnAbilityStrengthItemID);
									
									Debug.Log("start ani ability lvup");

									m_Managers[m_NowLv].gameObject.SetActive(false);
									// Example: from level 1 with 2 materials the new level is 3,
									// so manager 2 is shown and played from the old level 1.
									m_PlayEffect = m_UserAbilityParam.ability_level - 1;
									m_Managers[m_PlayEffect].gameObject.SetActive(true);
									m_Managers[m_PlayEffect].Play(m_NowLv);
									
									// All four colliders stay locked while the animation runs;
									// Update unlocks them once the manager reports isEnd.
									m_ButtonColl[0].Set(false);
									m_ButtonColl[1].Set(false);
									m_Confine.Set(false);
									m_ReturnColl.Set(false);
									isEffectPlay = true;
									m_UsedItemNum = 0;
									CommonAudio.PlaySE(CommonAudio.SE.UNIT_LVUP);
								}else{
									Debug.Log("composition ability error");
								}
							},
							PopupError.GetHandler( composition_ability ) , ()=>{
							}, WaitIcon.Progress
						)
					);
			};
			
			composition_ability();
		};

		m_LongPress [ "PlusButton" ].reAction = () => {
			SetPlusButton( true );
		};

		m_Click [ 0 ].m_Action = () => {
			SetPlusButton( false );
		};
		
		m_LongPress ["MinusButton"].reAction = () => {
			SetMinusButton( true );
		};

		m_Click [ 1 ].m_Action = () => {
			SetMinusButton( false );
		};

		m_Return.m_Action = () => {
			this.close();
		};
		UpdateButtonColl ();

	}

	/// <summary>
	/// The cancel sound plays only on a single tap at a limit, so holding the button at a limit
	/// stays silent. The increment always happens and is then clamped, first to the level cap, then
	/// to the owned count. Example: level 2, max 4, 5 owned, 2 chosen: 2+2 reaches 4, so cancel
	/// plays and 3 is clamped back to 2.
	/// </summary>
	void SetPlusButton(bool longPress) {
		if (m_UsedItemNum + m_UserAbilityParam.ability_level >= m_UserAbilityParam.ability_level_max
			|| m_UsedItemNum >= m_StrengthItemParam.count
			|| m_StrengthItemParam.count == 0
		) {
			if (longPress == false) {
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		} else {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		}
		m_UsedItemNum++;
		if( m_UsedItemNum + m_UserAbilityParam.ability_level >= m_UserAbilityParam.ability_level_max ) m_UsedItemNum = m_UserAbilityParam.ability_level_max - m_UserAbilityParam.ability_level;
		if (m_UsedItemNum >= m_StrengthItemParam.count) m_UsedItemNum = m_StrengthItemParam.count;
		m_Labels["CostNumLabel"].text = "[ffc660]" + m_UsedItemNum.ToString() + "[-]";
		m_Labels["AfterLevelLabel"].text = "Lv." + (GetAfterLevel()+1);
		if (m_UserAbilityParam.ability_level == GetAfterLevel()) {
			m_Labels["AfterInfoLabel"].text = string.Empty;
		} else {
			// This index equals GetAfterLevel().
			m_Labels[ "AfterInfoLabel" ].text = m_AfterAbility[ m_UsedItemNum + m_UserAbilityParam.ability_level ].summary;
		}
		SetWarning (m_UserAbilityParam.ability_level);
		UpdateButtonColl ();
	}

	/// <summary>
	/// Decrements unconditionally, then clamps to 0, and forces 0 when nothing is owned. The cancel
	/// sound plays only on a tap at that limit.
	/// </summary>
	void SetMinusButton(bool longPress) {
		if (m_UsedItemNum <= 0 || m_StrengthItemParam.count == 0) {
			if (longPress == false) {
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		} else {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		}
		m_UsedItemNum--;
		if( m_UsedItemNum <= 0 || m_StrengthItemParam.count == 0) m_UsedItemNum = 0;
		m_Labels["CostNumLabel"].text = "[ffc660]" + m_UsedItemNum.ToString() + "[-]";
		m_Labels["AfterLevelLabel"].text = "Lv." + (GetAfterLevel()+1) ;
		if (m_UserAbilityParam.ability_level == GetAfterLevel()) {
			m_Labels[ "AfterInfoLabel" ].text = string.Empty;
		} else {
			m_Labels[ "AfterInfoLabel" ].text = m_AfterAbility[ GetAfterLevel() ].summary;
		}
		SetWarning (m_UserAbilityParam.ability_level);
		UpdateButtonColl ();
	}


	void SetScaleUpWindow() {
		appear( null );
	}

	void UpdateButtonColl() {
		// Plus (collider 0) stays usable only below both the level cap and the owned count. Minus
		// (collider 1) stays usable only while at least one material is chosen and some are owned.
		if (m_UsedItemNum + m_UserAbilityParam.ability_level >= m_UserAbilityParam.ability_level_max || m_UsedItemNum >= m_StrengthItemParam.count) {
			m_ButtonColl [0].Set (false);
		} else {
			m_ButtonColl [0].Set (true);
		}
		if (m_UsedItemNum <= 0 || m_StrengthItemParam.count <= 0) {
			m_ButtonColl [1].Set (false);
		} else {
			m_ButtonColl [1].Set (true);
		}
	}

	int GetAfterLevel() {
		// Zero-based level the ability would reach with the chosen materials.
		return m_UsedItemNum + m_UserAbilityParam.ability_level;
	}
	
	void Awake() {
	    // Looked up later by the keys used in UpdateView and SetWarning; the popup starts hidden.
	    m_Labels = MyPageUtility.ListupComponent< UILabel >( gameObject , false );
		m_LongPress = MyPageUtility.ListupComponent< OnLongPress >( gameObject , false );
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Math.Min caps the manager index at the last entry, because m_PlayEffect can pass it. For
	/// example, at level 4 with four managers, ShowManager shows manager 3.
	/// </summary>
	void EscapeKeyAction() {
		
		// Runs only in the desktop editors and on Android, where the back button arrives as
		// Escape.
		if ((Application.platform != RuntimePlatform.OSXEditor) 	&& (Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.WindowsEditor))	return;
		//ウェイティング中は押下不可
		if (WaitIcon.IsMoving()) return;
		//ESCキー以外は押下不可
		if (Input.GetKeyUp (KeyCode.Escape) == false) return;
		//強化中は押下不可
		if (m_Managers[ Math.Min(m_PlayEffect, m_Managers.Length - 1) ].isEnd == false) return;

		close();
	}

	void Update() {
		EscapeKeyAction();
		// Runs once per finished level-up because isEffectPlay is cleared first; the new level's
		// manager is then shown. The blanket re-enabling is corrected right after by UpdateView,
		// which reapplies SetWarning and UpdateButtonColl.
		if (isEffectPlay == true && m_Managers[ m_PlayEffect ].isEnd == true) {
			isEffectPlay = false;
			m_Managers[ m_PlayEffect ].gameObject.SetActive(false);
			m_PlayEffect =m_UserAbilityParam.ability_level;
			m_NowLv = m_PlayEffect;
			ShowManager(m_PlayEffect);
			m_ButtonColl[0].Set(true);
			m_ButtonColl[1].Set(true);
			m_Confine.Set(true);
			m_ReturnColl.Set(true);
			UpdateView();
		}
	}

	/// <summary>
	/// m_Managers is indexed by the zero-based ability level, one manager a level; level 4 has no
	/// Ready state of its own, so manager 3 is shown in its End pose instead.
	/// </summary>
	void ShowManager(int level) {
		if(level != 4){
			m_Managers[level].gameObject.SetActive(true);
			m_Managers[level].Ready();
		}else{
			m_Managers[3].gameObject.SetActive(true);
			m_Managers[3].End();
		}
	}

	/// <summary>
	/// Confirm is enabled only when the ability is below its cap, at least one material is chosen
	/// and no more are chosen than owned. Reaching the cap with the selection still allows
	/// confirming but shows the cannot-strengthen text. Example: level 2, max 4, 2 chosen gives
	/// after level 4, so the text shows and confirm stays enabled.
	/// </summary>
	void SetWarning(int level) {
		var maxlevel = GetAfterLevel ();
		bool enable = false;
		if (level == m_UserAbilityParam.ability_level_max) {
			m_Labels ["WarningLabel"].text = "これ以上強化できません";
		} else if (m_StrengthItemParam.count < m_UsedItemNum) {
			m_Labels ["WarningLabel"].text = "素材が不足しています";
		} else if (m_UsedItemNum < 1) {
			m_Labels ["WarningLabel"].text = "";
		} else if (maxlevel >= m_UserAbilityParam.ability_level_max) {
			m_Labels ["WarningLabel"].text = "これ以上強化できません";
			enable = true;
		} else {
			m_Labels ["WarningLabel"].text = "";
			enable = true;
		}
		m_Confine.Set (enable);
	}

	/// <summary>
	/// Runs the callback before tearing down, so the caller can reload the strengthened ability.
	/// The loop bound matches the length m_Managers got in _Open.
	/// </summary>
	override public void close() {
		if( m_ConfineAction != null ) m_ConfineAction();

		for (int i = 0; i < m_ManagerPrefabs.Count; i++) {
			Destroy(m_Managers[i]);
		}
		base.close();
	}
}
