/*
 * Popup that shows one unit from a medal selection list on two pages, the base card and the
 * evolved card, and lets the player flip between them, go back or choose the unit. Set must run
 * first: it stores the calling window and both card records, builds the two small card views once,
 * opens on the base page and fills the labels of both pages. On the info toggle, MySelectInfo
 * flips and a fade-out starts; its completion callback re-enters OnChangeFade to swap TargetPanel
 * and fade the new page in. Choosing reports the base card's id to the R5SelectMedalWindow and
 * hides the popup.
 */
using UnityEngine;

public class R5SelectMedalUnitInfoWindow : PopupBase {

	/// <summary>
	/// The values are also indices into m_FadePanels: BASE selects panel 0 and EVO panel 1, so the
	/// array needs the base page first and the evolved page second.
	/// </summary>
	public enum INFO {
		BASE,
		EVO,
	}

	[SerializeField] private Transform		     MyUnitCardParent;
	[SerializeField] private Transform			 MyUnitEvoCardParent;
	[SerializeField] private UISprite			 MyUnitElementFrame;
	[SerializeField] private UILabel		     MyUnitSubName;
	[SerializeField] private UILabel		     MyUnitCardName;
	[SerializeField] private UILabel		     MyUnitLeaderSkillName;
	[SerializeField] private UILabel			 MyUnitLeaderSkillInfo;
	[SerializeField] private UILabel             MyUnitUnitSkillName;
	[SerializeField] private UILabel			 MyUnitUnitSkillInfo;
	[SerializeField] private UILabel			 MyUnitEvoLeaderSkillName;
	[SerializeField] private UILabel			 MyUnitEvoLeaderSkillInfo;
	[SerializeField] private UILabel			 MyUnitEvoUnitSkillName;
	[SerializeField] private UILabel			 MyUnitEvoUnitSkillInfo;
	[SerializeField] private UISprite			 MySelectButtonLabelSprite;

	[SerializeField] private UIPanel[]			 m_FadePanels;
	[SerializeField] private iTween.EaseType	 m_FadeIn;
	[SerializeField] private iTween.EaseType	 m_FadeOut = iTween.EaseType.easeOutQuad;
	[SerializeField] private float				 m_FadeOutSecond		= 0.05f;
	[SerializeField] private float				 m_FadeInSecond			= 0.15f;
	/// <summary>
	/// The page panel currently shown; OnFrameAlpha and both fade steps act on it.
	/// </summary>
	private UIPanel		TargetPanel;

	private INFO MySelectInfo;
	private R5SelectMedalWindow MyR5SelectMedalWindow;
	private LitJson.CalreTo.MasterCardContainer MyBaseContainer;
	private LitJson.CalreTo.MasterCardContainer MyEvoContainer;

	private MasterCardSmall	               MyMasterCardSmall;
	private MasterCardSmall MyEvoMasterCardSmall;
	/// <summary>
	/// Write-only: the depth is passed on to Global.UIWidgetDepth_Start for this transform and not
	/// stored.
	/// </summary>
	public int hasDepth {
		set {
			Global.UIWidgetDepth_Start(this.transform, value);
		}
	}

	public void Set(R5SelectMedalWindow selectWindow, LitJson.CalreTo.MasterCardContainer baseUnit, LitJson.CalreTo.MasterCardContainer evoUnit) {
		base.appear();

		MyR5SelectMedalWindow = selectWindow;
		MyBaseContainer = baseUnit;
		MyEvoContainer = evoUnit;

		// The card views are created on the first Set only and reused when the popup is opened
		// again for another unit.
		if (MyMasterCardSmall == null) {
			MyMasterCardSmall = MasterCardSmall.GetInstance(MyUnitCardParent);
		}
		if (MyEvoMasterCardSmall == null) {
			MyEvoMasterCardSmall = MasterCardSmall.GetInstance(MyUnitEvoCardParent);
		}

		// Every page is hidden at alpha 0, then only the base page is switched on at full alpha,
		// so each Set opens on the base page whatever page was left showing before.
		foreach (UIPanel panel in m_FadePanels) {
			Global.SetActiveCompletion(panel.gameObject, false);
			panel.alpha = 0f;
		}
		MySelectInfo = INFO.BASE;
		TargetPanel = m_FadePanels[(int)MySelectInfo];
		Global.SetActiveCompletion(TargetPanel.gameObject, true);
		TargetPanel.alpha = 1f;

		MyMasterCardSmall.Set(MyBaseContainer, null);
		MyMasterCardSmall.hasSortingOrder = 4;
		// Element types 0 to 4 each pick a name-frame sprite; any other value keeps the frame
		// sprite left from an earlier Set.
		switch (MyBaseContainer.elementType) {
		case 0:
			MyUnitElementFrame.spriteName = "tx_tuto_name_base_r";
			break;
		case 1:
			MyUnitElementFrame.spriteName = "tx_tuto_name_base_b";
			break;
		case 2:
			MyUnitElementFrame.spriteName = "tx_tuto_name_base_g";
			break;
		case 3:
			MyUnitElementFrame.spriteName = "tx_tuto_name_base_y";
			break;
		case 4:
			MyUnitElementFrame.spriteName = "tx_tuto_name_base_p";
			break;
		}
		MyUnitSubName.text = MyBaseContainer.name_f;
		MyUnitCardName.text = MyBaseContainer.card_name;
		MyUnitLeaderSkillName.text = MyBaseContainer.leader_skill_name;
		MyUnitLeaderSkillInfo.text = MyBaseContainer.leader_skill_summary;
		MyUnitUnitSkillName.text = MyBaseContainer.skill_name;
		MyUnitUnitSkillInfo.text = MyBaseContainer.skill_summary;


		MyEvoMasterCardSmall.Set(MyEvoContainer, null);
		MyEvoMasterCardSmall.hasDepth = 20;
		MyEvoMasterCardSmall.hasSortingOrder = 5;
		MyUnitEvoLeaderSkillName.text = MyEvoContainer.leader_skill_name;
		MyUnitEvoLeaderSkillInfo.text = MyEvoContainer.leader_skill_summary;
		MyUnitEvoUnitSkillName.text = MyEvoContainer.skill_name;
		MyUnitEvoUnitSkillInfo.text = MyEvoContainer.skill_summary;

		MySelectButtonLabelSprite.atlas = LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_medal");
	}

	public void PressCall_Click(string code) {
		switch (code) {
		// This only chooses the target page; the panel itself is swapped once the fade-out
		// completes.
		case "InfoChangeButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			switch (MySelectInfo) {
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
			this.gameObject.SetActive(false);
			break;
		case "SelectButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Only the base card's card_id is reported, even when the evolved page is showing.
			MyR5SelectMedalWindow.UnitSelect(MyBaseContainer.card_id);
			this.gameObject.SetActive(false);
			break;
		}
	}

	private void OnFrameAlpha(float alpha) {
		TargetPanel.alpha = alpha;
	}

	private void OnChangeFade(string state) {
		// A tween still running on the panel is destroyed first, so the new fade does not compete
		// with it; a quick second tap starts from whatever alpha was reached.
		iTween runningTween = TargetPanel.gameObject.GetComponent<iTween>();
		if (runningTween != null) {
			Destroy(runningTween);
		}
		switch (state) {
		case "FADE_OUT":
			{
				// Fades from the current alpha down to 0 over m_FadeOutSecond, sending each value
				// through OnFrameAlpha; on completion iTween calls OnChangeFade on this object
				// with FADE_IN.
				iTween.ValueTo(TargetPanel.gameObject, iTween.Hash(
					"from", TargetPanel.alpha,
					"to", 0f,
					"time", m_FadeOutSecond,
					"easetype", m_FadeOut,
					"onupdate", "OnFrameAlpha",
					"onupdatetarget", this.gameObject,
					"oncomplete", "OnChangeFade",
					"oncompletetarget", this.gameObject,
					"oncompleteparams", "FADE_IN"));
			}
			break;
		case "FADE_IN":
			// The page swap happens here, at zero alpha: the old page is turned off and the page
			// chosen by MySelectInfo is turned on, then faded from its own stored alpha up to 1.
			Global.SetActiveCompletion(TargetPanel.gameObject, false);
			TargetPanel = m_FadePanels[(int)MySelectInfo];
			Global.SetActiveCompletion(TargetPanel.gameObject, true);
			iTween.ValueTo(TargetPanel.gameObject, iTween.Hash(
				"from", TargetPanel.alpha,
				"to", 1f,
				"time", m_FadeInSecond,
				"easetype", m_FadeIn,
				"onupdate", "OnFrameAlpha",
				"onupdatetarget", this.gameObject));
			break;
		}
	}

	// Use this for initialization
	public void Awake ()
	{
		// This runs before any Set call, so the popup already sits under getErrorRoot at local
		// origin when it first appears.
		base.init();
		this.transform.parent = getErrorRoot();
		this.transform.localPosition = Vector3.zero;
	}
	
}
