/*
 * Runs the summon step of the tutorial as a chain of screens, each advanced by a click on a shared
 * overlay plane or by a call to Forward. Initilaize builds the overlay pieces, holds the summon
 * menu in its tutorial wait state and shows the opening prompt. The first click opens a tips
 * popup, then the wait is released and the overlay hides while the summon plays. Forward then
 * brings up the result check, where No cancels back to the summon menu and Yes runs two closing
 * messages before TutorialFinalize.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using CalreTo.LordeNo;


public class MyPageTutorialGachaAction : MyPageTutorialSuper
{
	[SerializeField]
	private List<GameObject> m_Prefab = new List<GameObject>();
	
	private UISprite m_BackGround;
	private UISprite m_NaviChara;
	private UILabel m_Mes;
	private OnClickCallAction m_Click;
	private GameObject m_Arrow;
	
	private System.Action m_TutorialFinalize;
	private System.Action m_TutorialCancel;
	
	private System.Action m_WaitCall;
	
	/// <summary>
	/// Set once the tips popup has been shown; if Initilaize runs again on this instance,
	/// PlayGachaTop1 skips the popup and goes straight to waiting.
	/// </summary>
	private bool m_IsRetry = false;
	
	public override void Initilaize(System.Action finalize, System.Action cancel)
	{
		m_TutorialFinalize = finalize;
		m_TutorialCancel = cancel;
		
		// Each piece is created only when its field is empty, so a repeat Initilaize reuses what
		// exists; after TutorialFinalize destroys them, Unity's null comparison on destroyed
		// objects lets them be rebuilt.
		if(m_BackGround == null)
		{
			GameObject obj = Instantiate(m_Prefab[0],  base.transform.position, Quaternion.identity);
			obj.transform.parent = base.transform;
			obj.transform.localScale = Vector3.one;
			m_BackGround = obj.GetComponent<UISprite>();
		}
		
		// The character prefab carries both the sprite and its label, so it is rebuilt only when
		// both references are missing.
		if(m_NaviChara == null && m_Mes == null)
		{
			GameObject obj = Instantiate(m_Prefab[1],  base.transform.position, Quaternion.identity);
			obj.transform.parent = base.transform;
			obj.transform.localScale = Vector3.one;
			m_NaviChara = obj.GetComponent<UISprite>();
			m_Mes = obj.GetComponentInChildren<UILabel>();
		}
		
		if(m_Click == null)
		{
			GameObject obj = Instantiate(m_Prefab[2],  base.transform.position, Quaternion.identity);
			obj.transform.parent = base.transform;
			obj.transform.localScale = Vector3.one;
			m_Click = obj.GetComponent<OnClickCallAction>();
		}
		
		if(m_Arrow == null)
		{
			m_Arrow = Instantiate(m_Prefab[3],  base.transform.position, Quaternion.identity);
			m_Arrow.transform.parent = base.transform;
			m_Arrow.transform.localScale = Vector3.one;
		}
		// Stays true until WaitGachaPlayEnd releases it.
		LotoAnimMenu.GetInstance().SetTutorialWait(true);
		PlayGachaTop1();
	}
	
	private void PlayGachaTop1()
	{
		m_Mes.text = "さあ、ジュエルを引いて、古の英雄を召喚してください。\nきっとあなたを導く力となってくれることでしょう";
		m_BackGround.gameObject.SetActive(false);
		m_NaviChara.gameObject.SetActive(true);
		m_Click.gameObject.SetActive(true);
		m_Arrow.gameObject.SetActive(false);
		
		m_NaviChara.spriteName = "tx_tuto_navichara";
		m_NaviChara.MakePixelPerfect();
		m_NaviChara.transform.localPosition = new Vector3(328.0f, -134.0f, -10.0f);
		
		if(m_IsRetry)
		{
			SetClick(WaitGachaPlayEnd);
		}
		else
		{
			SetClick(GachaTips);
		}
	}
	

	private void GachaTips()
	{
		// Set before the popup opens, so any later pass through PlayGachaTop1 skips the tips.
		m_IsRetry = true;
		System.Action ok_click = () =>
		{
			WaitGachaPlayEnd();
		};
		
		string mes = "[000000]最初の召喚で3体の固定ユニットと、\n1体のランダムユニットが仲間になります。[-]\n\n"
						+"[ff0000]ランダムで獲得出来るユニットの最高レアリティは、\n★★★★★となっております。[-]\n\n"
						+"[000000]召喚結果が気に入らない場合は、\n何度でもやり直すことができます。[-]";

		new PopupMessage.Builder ().setText(mes).
		addButton (PopupButton.typeOk, delegate(PopupMessage x) {
			x.close();
			ok_click.Invoke();
		}).open ();
	}
	
	
	private void WaitGachaPlayEnd()
	{
		m_NaviChara.gameObject.SetActive(false);
		LotoAnimMenu.GetInstance().SetTutorialWait(false);
		m_Click.gameObject.SetActive(false);
		// The click action is cleared here, so nothing advances until Forward runs
		// CheckLotoResult.
		SetWaitCall(CheckLotoResult);
	}
	
	private void CheckLotoResult()
	{
		m_Click.gameObject.SetActive(true);
		MenuStatusBar.GetInstance().DisableBar();
		
		//ドラッグできうるようにスクロールビュー取得
		UIDragScrollView drag = m_Click.gameObject.SafeGetComponent<UIDragScrollView>();
		// Binding the overlay's drag handler to the result list keeps the list scrollable while
		// the click plane covers it.
		drag.scrollView = LotoMenuResultList.GetInstance().GetResultScrollView_UseTutorial();
		
		SetClick(SelectRetryGacha);
	}
	
	private void SelectRetryGacha()
	{
		System.Action yes_click = () =>
		{
			ViewGachaResult();
		};
		
		System.Action no_click = () =>
		{
			if(m_TutorialCancel != null)
			{
				m_TutorialCancel();
			}
			// After the switch to the summon menu the plane stays active, but SetWaitCall(null)
			// clears both routes, so the overlay does nothing until Initilaize runs again.
			MyPageTransControl.Instance.Trans("LotoMenu");
			m_Click.gameObject.SetActive(true);
			SetWaitCall(null);
		};
		
		new PopupMessage.Builder ().setText("この召喚結果でよろしいですか").
		addButton (PopupButton.typeNo, delegate(PopupMessage x) {
			x.close();
			no_click.Invoke();
		}).
		addButton (PopupButton.typeYes, delegate(PopupMessage x) {
			x.close();
			yes_click.Invoke();
		}).open ();
	}
	
	
	private void ViewGachaResult()
	{
		m_NaviChara.gameObject.SetActive(true);
		m_Click.gameObject.SetActive(true);
		m_Mes.text = "彼らがあなたと共に戦う英雄達です。\n大切にしてあげて下さいね。";
		SetClick(GachaActionLast);
	}
	
	private void GachaActionLast()
	{
		m_Mes.text = "それでは、あなたの仲間の元へ急ぎましょう！";
		SetClick(TutorialFinalize);
	}
	
	/// <summary>
	/// SetClick arms only the click route and SetWaitCall only the Forward route; each clears the
	/// other, so one way to advance is armed at a time.
	/// </summary>
	private void SetClick(System.Action page)
	{
		m_Click.m_Action = page;
		m_WaitCall = null;
	}
	
	private void SetWaitCall(System.Action page)
	{
		m_Click.m_Action = null;
		m_WaitCall = page;
	}
	
	public override void Forward()
	{
		if(m_WaitCall != null)
		{
			m_WaitCall();
		}
	}
	
	/// <summary>
	/// The finalize callback runs before the pieces are destroyed.
	/// </summary>
	protected override void TutorialFinalize()
	{
		if(m_TutorialFinalize != null)
		{
			m_TutorialFinalize();
		}
		Destroy(m_BackGround.gameObject);
		Destroy(m_NaviChara.gameObject);
		Destroy(m_Click.gameObject);
		Destroy(m_Arrow.gameObject);
	}
}
