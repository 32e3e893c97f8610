/*
 * Shows a one-screen tutorial pointing at the help button: a dimmed background with a 60 by 60
 * cut-out window, an arrow, and the guide character with its message. Initilaize builds every
 * piece from the prefab list and hides them all, then Tutorial1 turns on the ones this screen uses
 * and arms the plane click to finish. Three setters choose how the tutorial advances, by the
 * plane, by the button or by a Forward call, and each clears the other two. TutorialFinalize runs
 * the caller's callback and destroys the pieces.
 */
using System.Collections.Generic;
using UnityEngine;
using CalreTo.LordeNo;

public class MyPageTutorialHelpButton : MyPageTutorialSuper
{
	[SerializeField]
	private List<GameObject> m_Prefab = new List<GameObject>();

	private QuestMenuArea m_QuestMenuArea;
	private QuestMenuMission m_QuestMenuMission;
	
	private UISprite m_BackGround;
	private UITexture m_CutSquare1;
	private UITexture m_CutSquare2;
	private UISprite m_NaviChara;
	private UILabel m_Mes;
	private OnClickCallAction m_PlaneClick;
	private OnClickCallAction m_ButtonClick;
	private UIWidget m_ButtonWidget;
	private GameObject m_Arrow;
	
	private System.Action m_TutorialFinalize;
	
	private System.Action m_WaitCall;
	
	public override void Initilaize(System.Action finalize, System.Action cancel)
	{
		m_TutorialFinalize = finalize;
		
		//背景
		GameObject back_obj = Instantiate(m_Prefab[0],  base.transform.position, Quaternion.identity);
		back_obj.transform.parent = base.transform;
		back_obj.transform.localScale = Vector3.one;
		m_BackGround = back_obj.GetComponent<UISprite>();
		
		
		//CutMask
		GameObject texture_obj = Instantiate(m_Prefab[1],  base.transform.position, Quaternion.identity);
		texture_obj.transform.parent = base.transform;
		texture_obj.transform.localScale = Vector3.one;
		m_CutSquare1 = texture_obj.GetComponent<UITexture>();
		
		//CutMask
		GameObject cut_obj2 = Instantiate(m_Prefab[1],  base.transform.position, Quaternion.identity);
		// Both cut-out windows come from the same prefab at index 1; Tutorial1 shows only the
		// first.
		cut_obj2.transform.parent = base.transform;
		cut_obj2.transform.localScale = Vector3.one;
		m_CutSquare2 = cut_obj2.GetComponent<UITexture>();
		
		GameObject obj = Instantiate(m_Prefab[2],  base.transform.position, Quaternion.identity);
		obj.transform.parent = base.transform;
		obj.transform.localScale = Vector3.one;
		m_NaviChara = obj.GetComponent<UISprite>();
		// The label is a child of the character object, so destroying the character removes it
		// too.
		m_Mes = obj.GetComponentInChildren<UILabel>();
		
		//ClickObj
		GameObject clickobj = Instantiate(m_Prefab[3],  base.transform.position, Quaternion.identity);
		clickobj.transform.parent = base.transform;
		clickobj.transform.localScale = Vector3.one;
		m_PlaneClick = clickobj.GetComponent<OnClickCallAction>();
		
		GameObject buttonobj = Instantiate(m_Prefab[4],  base.transform.position, Quaternion.identity);
		buttonobj.transform.parent = base.transform;
		buttonobj.transform.localScale = Vector3.one;
		m_ButtonClick = buttonobj.GetComponent<OnClickCallAction>();
		// The button's click handler and widget share one object, so hiding the widget's
		// GameObject also hides the clickable button.
		m_ButtonWidget = buttonobj.GetComponent<UIWidget>();
		
		m_Arrow = Instantiate(m_Prefab[5],  base.transform.position, Quaternion.identity);
		m_Arrow.transform.parent = base.transform;
		m_Arrow.transform.localScale = Vector3.one;
		
		
		// Everything starts hidden, so only what Tutorial1 enables appears.
		m_BackGround.gameObject.SetActive(false);
		m_CutSquare1.gameObject.SetActive(false);
		m_CutSquare2.gameObject.SetActive(false);
		m_NaviChara.gameObject.SetActive(false);
		m_Mes.gameObject.SetActive(false);
		m_PlaneClick.gameObject.SetActive(false);
		m_ButtonWidget.gameObject.SetActive(false);
		m_Arrow.gameObject.SetActive (false);
		
		Tutorial1();
	}
	
	
	private void Tutorial1()
	{
		m_BackGround.gameObject.SetActive(true);
		m_NaviChara.gameObject.SetActive(true);
		m_Mes.gameObject.SetActive(true);
		m_PlaneClick.gameObject.SetActive(true);
		m_ButtonWidget.gameObject.SetActive(false);
		m_Arrow.gameObject.SetActive (true);
		m_CutSquare1.gameObject.SetActive(true);
		m_CutSquare2.gameObject.SetActive(false);
		
		
		m_Mes.text = "ヘルプボタンを追加したよ！\n困ったときは押してみてね！";
		m_NaviChara.spriteName = "tx_tuto_navichara3";
		m_NaviChara.MakePixelPerfect();
		m_NaviChara.transform.localPosition = new Vector3(162.0f, 153f, 0.0f);
		m_Arrow.transform.localPosition = new Vector3 (-178.0f, 218.0f, -20.0f);
		m_Arrow.transform.localRotation = new Quaternion (0.0f, 0.0f, 180.0f, 0.0f);
		m_CutSquare1.transform.localPosition = new Vector3(-178.0f, 292.0f, -1.0f);
		m_CutSquare1.width = 60;
		m_CutSquare1.height = 60;

		// One click anywhere on the plane ends the tutorial.
		SetPlaneClick(TutorialFinalize);
	}
	
	
	private void SetPlaneClick(System.Action page)
	{
		m_PlaneClick.m_Action = page;
		m_ButtonClick.m_Action = null;
		m_WaitCall = null;
	}
	
	private void SetButtonClick(System.Action page)
	{
		m_PlaneClick.m_Action = null;
		m_ButtonClick.m_Action = page;
		m_WaitCall = null;
	}
	
	private void SetWaitCall(System.Action page)
	{
		m_PlaneClick.m_Action = null;
		m_ButtonClick.m_Action = null;
		m_WaitCall = page;
	}
	
	
	/// <summary>
	/// Runs the pending wait callback if one is set; with none, the call does nothing.
	/// </summary>
	public override void Forward()
	{
		if(m_WaitCall != null)
		{
			m_WaitCall();
		}
	}
	
	
	protected override void TutorialFinalize()
	{
		if(m_TutorialFinalize != null)
		{
			m_TutorialFinalize();
		}
		Destroy(m_BackGround.gameObject);
		Destroy(m_CutSquare1.gameObject);
		Destroy(m_CutSquare2.gameObject);
		Destroy(m_NaviChara.gameObject);
		Destroy(m_PlaneClick.gameObject);
		Destroy(m_ButtonClick.gameObject);
		Destroy (m_Arrow.gameObject);
	}

	/// <summary>
	/// Caches the quest area and mission menus through their GetInstance accessors when Unity
	/// starts the component.
	/// </summary>
	void Start()
	{	
		m_QuestMenuArea = QuestMenuArea.GetInstance();
		m_QuestMenuMission = QuestMenuMission.GetInstance();
	}
	
}
