/*
 * Walks the player through the guild screen in ten click-advanced steps, with message text loaded
 * from a server layout file instead of written in code. Initilaize builds the background, cut-out
 * mask, guide character with its label, click plane and arrow, hides all but the click plane, and
 * requests the text. On success the first entry of the parsed list is kept and _Step1 starts. Each
 * step repositions the pieces, fills the label with the next message formatted with the player's
 * name, and points the click plane at the following step, ending at TutorialFinalize.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LitJson;
using CalreTo.LordeNo;

/// <summary>
/// Eight message slots filled by LitJson, which matches JSON keys to these field names; each is a
/// format string whose {0} receives the user name, and Message1 to Message8 feed _Step1, _Step3 to
/// _Step7, _Step9 and _Step10 in that order.
/// </summary>
public class TutorialGuildContainer
{
	public string Message1 = null;
	public string Message2 = null;
	public string Message3 = null;
	public string Message4 = null;
	public string Message5 = null;
	public string Message6 = null;
	public string Message7 = null;
	public string Message8 = null;
}

public class MyPageTutorialGuild : MyPageTutorialSuper
{
	[SerializeField]
	private List<GameObject> m_Prefab = new List<GameObject>();
	
	private UISprite m_BackGround;
	private UITexture m_CutMask;
	private UISprite m_NaviChara;
	private UILabel m_Mes;
	private OnClickCallAction m_Click;
	private GameObject m_Arrow;
	
	private System.Action m_TutorialFinalize;
	
	/* XML設定用データ管理クラス */
	private TutorialGuildContainer MyTutorialGuildContainer;


	/// <summary>
	/// オブジェクトを生成する
	/// </summary>
	/// <param name="finalize">Finalize.</param>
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
		m_CutMask = texture_obj.GetComponent<UITexture>();
		
		GameObject obj = Instantiate(m_Prefab[2],  base.transform.position, Quaternion.identity);
		obj.transform.parent = base.transform;
		obj.transform.localScale = Vector3.one;
		m_NaviChara = obj.GetComponent<UISprite>();
		m_Mes = obj.GetComponentInChildren<UILabel>();
		// White base color; each message gets a [000000] color tag when it is shown.
		m_Mes.color = Color.white;
		
		//ClickObj
		GameObject clickobj = Instantiate(m_Prefab[3],  base.transform.position, Quaternion.identity);
		clickobj.transform.parent = base.transform;
		clickobj.transform.localScale = Vector3.one;
		m_Click = clickobj.GetComponent<OnClickCallAction>();
		
		
		m_Arrow = Instantiate(m_Prefab[4],  base.transform.position, Quaternion.identity);
		m_Arrow.transform.parent = base.transform;
		m_Arrow.transform.localScale = Vector3.one;
		
		
		// The click plane stays active with no action assigned yet, so it covers the screen while
		// the text loads.
		_NonactiveAll();
		
		//テキストデータ取得
		GetTutorialGuild();
	}
	
	/// <summary>
	/// XMLファイルから説明文を取得する
	/// </summary>
	private void GetTutorialGuild()
	{
		// The wait icon stays up until the response arrives and is stopped before the result code
		// is checked.
		WaitIcon.Go(0.8f);

		// If the request fails, the error handler repeats it; a nonzero response code shows an
		// error whose OK returns to the title.
		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Tutorial/TutorialGuild.txt",
		(GetLayoutXmlResponse res) => {
			WaitIcon.Stop();
			int rescode = res.Rescode;
			if (rescode != 0) {
				PopupError.Open(null);
				return;
			}
			// The text arrives as a JSON array and only its first element is used; an empty array
			// makes First throw, so _Step1 never runs.
			this.MyTutorialGuildContainer = LitJson.JsonMapper.ToObject<List<TutorialGuildContainer>>(res.XmlData).First();
			_Step1();
		},
		PopupError.GetHandler(() => {
			this.GetTutorialGuild();
		})));
	}
	
	/// <summary>
	/// すべて非アクティブにする
	/// </summary>
	private void _NonactiveAll()
	{
		m_BackGround.gameObject.SetActive(false);
		m_CutMask.gameObject.SetActive(false);
		m_NaviChara.gameObject.SetActive(false);
		m_Click.gameObject.SetActive(true);
		m_Arrow.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Only the click plane advances this tutorial; there is no wait-call route and no Forward
	/// override.
	/// </summary>
	private void _SetClick( System.Action page)
	{
		m_Click.m_Action = page;
	}
	
	/// <summary>
	/// 表示開始
	/// </summary>
	private void _Step1()
	{
		m_NaviChara.gameObject.SetActive(true);
		m_NaviChara.spriteName = "tx_tuto_navichara3";
		m_NaviChara.MakePixelPerfect();
		m_NaviChara.transform.localPosition = new Vector3(328.0f, -164.0f, -10.0f);
		// The message is formatted with the user name first, then wrapped in [000000]...[-] so it
		// shows in black.
		m_Mes.text = string.Format("[000000]{0}[-]", string.Format(
			this.MyTutorialGuildContainer.Message1, 
			dataContainer.UserBase.name));
		
		//次へ
		_SetClick(_Step2);
	}

	private void _Step2()
	{
		m_BackGround.gameObject.SetActive(true);
		m_NaviChara.gameObject.SetActive(false);
		m_CutMask.gameObject.SetActive(true);
		
		// The mask becomes a 348 by 60 window here, and the arrow sits 63 units below it (-121
		// minus -184).
		m_CutMask.transform.localPosition = new Vector3(261.0f, -121.0f, -1.0f);
		m_CutMask.width = 348;
		m_CutMask.height = 60;
		m_Arrow.gameObject.SetActive (true);
		m_Arrow.transform.localPosition = new Vector3 (261.0f, -184.0f, -20.0f);
		m_Arrow.transform.localRotation = new Quaternion (0.0f, 0.0f, 180.0f, 0.0f);
		//次へ
		_SetClick(_Step3);
	}
	private void _Step3()
	{
		m_NaviChara.gameObject.SetActive(true);
		// The character moves from y -164 up to 170 while the mask stays where _Step2 put it.
		m_NaviChara.transform.localPosition = new Vector3 (328.0f, 170.0f, -10.0f);
		m_Mes.text = string.Format("[000000]{0}[-]", string.Format(
			this.MyTutorialGuildContainer.Message2, 
			dataContainer.UserBase.name));
		
		//次へ
		_SetClick(_Step4);
		
	}
	private void _Step4()
	{
		m_NaviChara.transform.localPosition = new Vector3(328.0f, -164.0f, -10.0f);
		// The window moves and widens to 492 by 90; _Step5 and _Step6 then slide it down the same
		// column at x -204, to y -20 and then -130.
		m_CutMask.transform.localPosition = new Vector3(-204.0f, 93.0f, -1.0f);
		m_CutMask.width = 492;
		m_CutMask.height = 90;
		m_Arrow.gameObject.SetActive (false);
		m_Mes.text = string.Format("[000000]{0}[-]", string.Format(
			this.MyTutorialGuildContainer.Message3, 
			dataContainer.UserBase.name));
		_SetClick(_Step5);
	}
	private void _Step5()
	{
		m_CutMask.transform.localPosition = new Vector3 (-204.0f, -20.0f, -1.0f);
		m_Mes.text = string.Format("[000000]{0}[-]", string.Format(
			this.MyTutorialGuildContainer.Message4, 
			dataContainer.UserBase.name));
		_SetClick(_Step6);
	}
	private void _Step6()
	{
		m_NaviChara.transform.localPosition = new Vector3(328.0f, 170.0f, -10.0f);
		m_CutMask.transform.localPosition = new Vector3(-204.0f, -130.0f, -1.0f);
		m_Mes.text = string.Format("[000000]{0}[-]", string.Format(
			this.MyTutorialGuildContainer.Message5, 
			dataContainer.UserBase.name));
		_SetClick(_Step7);
	}
	
	private void _Step7()
	{
		// Hides the dim layer and window while the character and message stay up.
		m_BackGround.gameObject.SetActive(false);
		m_CutMask.gameObject.SetActive(false);
		m_Mes.text = string.Format("[000000]{0}[-]", string.Format(
			this.MyTutorialGuildContainer.Message6, 
			dataContainer.UserBase.name));
		_SetClick(_Step8);
	}
	private void _Step8()
	{
		// Switches the guild menu to page 1, then restores the window size and position from
		// _Step2; the arrow keeps the position and rotation set there because no later step has
		// moved it.
		GuildMenuSoloTop.GetInstance().JumpPage(1);
		m_CutMask.transform.localPosition = new Vector3(261.0f, -121.0f, -1.0f);
		m_CutMask.width = 348;
		m_CutMask.height = 60;
		m_BackGround.gameObject.SetActive(true);
		m_NaviChara.gameObject.SetActive(false);
		m_CutMask.gameObject.SetActive(true);
		m_Arrow.gameObject.SetActive(true);
		_SetClick(_Step9);
	}
	
	private void _Step9()
	{
		// The character comes back at y 170, where _Step6 left it.
		m_NaviChara.gameObject.SetActive(true);
		m_Mes.text = string.Format("[000000]{0}[-]", string.Format(
			this.MyTutorialGuildContainer.Message7, 
			dataContainer.UserBase.name));
		_SetClick(_Step10);
	}
	
	private void _Step10()
	{
		m_BackGround.gameObject.SetActive(false);
		m_CutMask.gameObject.SetActive(false);
		m_Arrow.gameObject.SetActive (false);
		m_Mes.text = string.Format("[000000]{0}[-]", string.Format(
			this.MyTutorialGuildContainer.Message8, 
			dataContainer.UserBase.name));
		_SetClick(TutorialFinalize);
	}
	
	//終了時コールバック
	protected override void TutorialFinalize()
	{
		// Runs the caller's finalize callback first, then destroys all five pieces; the label goes
		// with the character object it belongs to.
		if(m_TutorialFinalize != null)
		{
			m_TutorialFinalize();
		}
		Destroy(m_BackGround.gameObject);
		Destroy(m_CutMask.gameObject);
		Destroy(m_NaviChara.gameObject);
		Destroy(m_Click.gameObject);
		Destroy(m_Arrow.gameObject);
	}
}
