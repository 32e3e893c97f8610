/*
 * Detail popup for one select-gacha unit, showing its base card and its evolved card on two panels
 * in m_FadePanels, indexed by INFO. Set fills both panels, shows the base panel and chooses which
 * of the select, reject or not-selectable objects appear. The info change button flips
 * MySelectInfo and starts a two-stage fade: FADE_OUT tweens the current panel to zero, and its
 * completion calls OnChangeFade with FADE_IN. FADE_IN swaps to the panel for the new MySelectInfo
 * and tweens it to one. Select and reject pass the base card ID to the SelectGachaSelectWindow
 * given to Set and close the popup.
 */
using UnityEngine;
using System.Collections;
using LitJson.CalreTo;

public class SelectGachaUnitInfoWindow : PopupBase
{
	/// <summary>
	/// Values double as indexes into m_FadePanels: BASE is 0 and EVO is 1.
	/// </summary>
	public enum INFO : int
	{
		BASE,
		EVO,
	}

	[SerializeField] private UnityEngine.Transform MyUnitCardParent;
	[SerializeField] private UnityEngine.Transform MyUnitEvoCardParent;
	[SerializeField] private UISprite MyUnitElementFrame;
	[SerializeField] private UILabel MyUnitSubName;
	[SerializeField] private UILabel MyUnitCardName;
	[SerializeField] private UILabel MyUnitLeaderSkillName;
	[SerializeField] private UILabel MyUnitLeaderSkillInfo;
	[SerializeField] private UILabel MyUnitUnitSkillName;
	[SerializeField] private UILabel MyUnitUnitSkillInfo;
	[SerializeField] private UILabel MyUnitEvoLeaderSkillName;
	[SerializeField] private UILabel MyUnitEvoLeaderSkillInfo;
	[SerializeField] private UILabel MyUnitEvoUnitSkillName;
	[SerializeField] private UILabel MyUnitEvoUnitSkillInfo;
	[SerializeField] private GameObject MySelectObject;
	[SerializeField] private GameObject MyRejectObject;
	[SerializeField] private GameObject MyNonSelectObject;

	/// <summary>
	/// Needs at least two panels, base then evolved, since MySelectInfo is cast to an index.
	/// </summary>
	[SerializeField] private UIPanel[] m_FadePanels;
	[SerializeField] private iTween.EaseType m_FadeIn = iTween.EaseType.easeInQuad;
	[SerializeField] private iTween.EaseType m_FadeOut = iTween.EaseType.easeOutQuad;


	private UIPanel m_TargetPanel;

	[SerializeField] private float m_FadeOutSecond = 0.05f;
	[SerializeField] private float m_FadeInSecond = 0.15f;

	/// <summary>
	/// Write-only; setting it passes the value to Global.UIWidgetDepth_Start for this transform.
	/// </summary>
	public int hasDepth { set { Global.UIWidgetDepth_Start(transform, value); } }

	private INFO MySelectInfo;
	private SelectGachaSelectWindow MySelectGachaSelectWindow;
	private MasterCardContainer MyBaseContainer;
	private MasterCardContainer MyEvoContainer;
	private bool MySelectFlg;
	private MasterCardSmall MyMasterCardSmall;
	private MasterCardSmall MyEvoMasterCardSmall;


	public void Set(SelectGachaSelectWindow selectWindow, MasterCardContainer baseUnit, MasterCardContainer evoUnit, bool select)
	{
		base.appear();

		MySelectGachaSelectWindow = selectWindow;
		MyBaseContainer = baseUnit;
		MyEvoContainer = evoUnit;
		MySelectFlg = select;

		// Card views are created once and reused across later Set calls.
		if (MyMasterCardSmall == null) {
			MyMasterCardSmall = MasterCardSmall.GetInstance(MyUnitCardParent);
		}

		if (MyEvoMasterCardSmall == null) {
			MyEvoMasterCardSmall = MasterCardSmall.GetInstance(MyUnitEvoCardParent);
		}

		// All panels start hidden and transparent so only the base panel shows after Set, even if
		// the popup last closed on the evolved one.
		foreach( var p in m_FadePanels ){
			Global.SetActiveCompletion(p.gameObject, false);
			p.alpha = 0.0f;
		}
		
		MySelectInfo = INFO.BASE;
		m_TargetPanel = m_FadePanels[(int)MySelectInfo];
		Global.SetActiveCompletion( m_TargetPanel.gameObject, true );
		m_TargetPanel.alpha = 1.0f;

		MyMasterCardSmall.Set (MyBaseContainer);
		MyMasterCardSmall.hasSortingOrder = 4;

		// elementType 0 to 4 picks the r, b, g, y or p frame sprite; any other value leaves the
		// previous sprite in place.
		switch (MyBaseContainer.elementType) {
		case 0:
			MyUnitElementFrame.spriteName = "tx_g_select_name_base_r";
			break;
		case 1:
			MyUnitElementFrame.spriteName = "tx_g_select_name_base_b";
			break;
		case 2:
			MyUnitElementFrame.spriteName = "tx_g_select_name_base_g";
			break;
		case 3:
			MyUnitElementFrame.spriteName = "tx_g_select_name_base_y";
			break;
		case 4:
			MyUnitElementFrame.spriteName = "tx_g_select_name_base_p";
			break;
		}

		MyUnitSubName.text = MyBaseContainer.name_f;
		MyUnitCardName.text = MyBaseContainer.card_name;
		MyUnitLeaderSkillName.text = MyBaseContainer.leader_skill_name;
		MyUnitLeaderSkillInfo.text = MyBaseContainer.leader_skill_summary;
		MyUnitUnitSkillName.text = MyBaseContainer.skill_name;
		MyUnitUnitSkillInfo.text = MyBaseContainer.skill_summary;

		MyEvoMasterCardSmall.Set (MyEvoContainer);
		MyEvoMasterCardSmall.hasDepth = 20;
		MyEvoMasterCardSmall.hasSortingOrder = 5;

		MyUnitEvoLeaderSkillName.text = MyEvoContainer.leader_skill_name;
		MyUnitEvoLeaderSkillInfo.text = MyEvoContainer.leader_skill_summary;
		MyUnitEvoUnitSkillName.text = MyEvoContainer.skill_name;
		MyUnitEvoUnitSkillInfo.text = MyEvoContainer.skill_summary;

		// When select is false, CheckEmpty on the base rarity decides between the select object
		// and the not-selectable object; when true, only the reject object shows.
		if (!MySelectFlg) {

			if (MySelectGachaSelectWindow.CheckEmpty (MyBaseContainer.rarity)) {
				Global.SetActiveCompletion(MySelectObject, true);
				Global.SetActiveCompletion(MyRejectObject, false);
				Global.SetActiveCompletion(MyNonSelectObject, false);
			} else {
				Global.SetActiveCompletion(MySelectObject, false);
				Global.SetActiveCompletion(MyRejectObject, false);
				Global.SetActiveCompletion(MyNonSelectObject, true);
			}

		} else {
			Global.SetActiveCompletion(MySelectObject, false);
			Global.SetActiveCompletion(MyRejectObject, true);
			Global.SetActiveCompletion(MyNonSelectObject, false);
		}
	}

	public void PressCall_Click(string code)
	{
		switch(code)
		{
		case "InfoChangeButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			switch(MySelectInfo)
			{
			case INFO.BASE:
				MySelectInfo = INFO.EVO;
				break;
			case INFO.EVO:
				MySelectInfo = INFO.BASE;
				break;
			}
			
			OnChangeFade("FADE_OUT");
			break;

		case "BackButton":
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			gameObject.SetActive(false);
			break;

		case "SelectButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MySelectGachaSelectWindow.UnitSelect(MyBaseContainer.card_id);
			gameObject.SetActive(false);
			break;

		case "RejectButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MySelectGachaSelectWindow.UnitReject(MyBaseContainer.card_id);
			gameObject.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// iTween onupdate target that applies each tweened value to the current panel.
	/// </summary>
	private void OnFrameAlpha(float alpha)
	{
		m_TargetPanel.alpha = alpha;
	}
	
	private void OnChangeFade(string state)
	{
		
		Hashtable args = new Hashtable();
		
		// Any running iTween on the panel is removed first so a quick second tap does not leave
		// two tweens driving the alpha.
		var component = m_TargetPanel.gameObject.GetComponent<iTween>();
		if( component != null ){
			Destroy(component);
		}
		
		switch( state ){
		case "FADE_OUT":
			args.Add("from", m_TargetPanel.alpha);
			args.Add("to", 0.0f);
			args.Add("time", m_FadeOutSecond);
			args.Add("easetype", m_FadeOut);
			args.Add("onupdate", "OnFrameAlpha");
			args.Add("onupdatetarget", gameObject);
			// Completion calls this method again with FADE_IN, chaining the panel swap after the
			// fade out.
			args.Add("oncomplete", "OnChangeFade");
			args.Add("oncompletetarget", gameObject);
			args.Add("oncompleteparams", "FADE_IN");
			
			iTween.ValueTo( m_TargetPanel.gameObject, args );
			break;
			
			
		case "FADE_IN":
			// The panel that just faded out is hidden and the one for the new MySelectInfo is
			// shown; its fade starts from the alpha it last held, which is zero after Set.
			Global.SetActiveCompletion(m_TargetPanel.gameObject, false);
			
			m_TargetPanel = m_FadePanels[(int)MySelectInfo];
			Global.SetActiveCompletion(m_TargetPanel.gameObject, true);
			
			args.Add("from", m_TargetPanel.alpha);
			args.Add("to", 1.0f);
			args.Add("time", m_FadeInSecond);
			args.Add("easetype", m_FadeIn);
			args.Add("onupdate", "OnFrameAlpha");
			args.Add("onupdatetarget", gameObject);
			
			iTween.ValueTo( m_TargetPanel.gameObject, args );
			
			break;
		}
	}

	public void Awake()
	{
		init ();
		// The popup is moved under getErrorRoot and centred there on wake.
		transform.parent = getErrorRoot ();
		transform.localPosition = Vector3.zero;
	}
}
