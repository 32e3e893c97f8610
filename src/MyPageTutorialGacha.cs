/*
 * Guides the player through the summon (gacha) tabs. Check methods skip any page whose loto type
 * is missing from dataContainer.LotoDatas and fall through to the next check. Pages move forward
 * in one of two ways. SetClick waits for a tap on the shared receiver. SetWaitCall switches menus
 * and waits for an outside Forward call. Tab positions come from GetTabRect, which asks the loto
 * menu for the tab rectangle of a given type. The last page hands TutorialFinalize to the click
 * receiver.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using CalreTo;
using CalreTo.LordeNo;


public class MyPageTutorialGacha : MyPageTutorialSuper
{
	// 背景
	private UISprite m_BackGround;
	// 穴あき
	private UITexture m_CutMask;
	// ナビキャラ
	private UISprite m_NaviChara;
	// メッセージ
	private UILabel m_Mes;
	private OnClickCallAction m_Click;
	private GameObject m_Arrow;
	private System.Action m_TutorialFinalize;
	/// <summary>
	/// Page to run on the next Forward call. SetClick and SetWaitCall keep exactly one of this and
	/// m_Click.m_Action set.
	/// </summary>
	private System.Action m_WaitCall;

	/// <summary>
	/// Set by GuideGachaTrade3 from the chosen step-up gacha and read by GuideGachaBeginner1 to
	/// pick its tab.
	/// </summary>
	private int beginner_tyep;

	[SerializeField]
	private List<GameObject> m_Prefab = new List<GameObject>();


	public override void Initilaize (System.Action finalize,System.Action cancel)
	{
		m_TutorialFinalize = finalize;
		GameObject _bg = Instantiate(m_Prefab[0], transform.position, Quaternion.identity);
		// Passing false keeps the prefab's local position, rotation and scale, so no scale reset
		// is needed.
		_bg.transform.SetParent(transform, false);
		m_BackGround = _bg.GetComponent<UISprite>();
		
	

		GameObject _mask = Instantiate(m_Prefab[1], transform.position, Quaternion.identity);
		_mask.transform.SetParent(transform, false);
		m_CutMask = _mask.GetComponent<UITexture>();
		
		GameObject _nevi = Instantiate(m_Prefab[2], transform.position, Quaternion.identity);
		_nevi.transform.SetParent(transform, false);
		m_NaviChara = _nevi.GetComponent<UISprite>();
		m_Mes = _nevi.GetComponentInChildren<UILabel>();
		// Message text carries its own colour tags, such as [000000]…[-], on every page.
		m_Mes.color = Color.white;
		GameObject _mr = Instantiate(m_Prefab[3], transform.position, Quaternion.identity);
		_mr.transform.SetParent(transform, false);
		m_Click = _mr.GetComponent<OnClickCallAction>();

		m_Arrow = Instantiate(m_Prefab[4], transform.position, Quaternion.identity);
		m_Arrow.transform.SetParent(transform, false);

		GuideGachaTop1();
	}

	private void GuideGachaTop1()
	{
		m_Mes.text = 
						 @"[000000]ここは新しくユニットを召喚するところだよ！
召喚には色々な種類があるから説明していくよ！[-]";
	
		m_BackGround.gameObject.SetActive(false);
		m_CutMask.gameObject.SetActive(false);
		m_NaviChara.gameObject.SetActive(true);
		m_Click.gameObject.SetActive(true);
		m_Arrow.gameObject.SetActive(false);
		
		m_NaviChara.spriteName = "tx_tuto_navichara3";
		m_NaviChara.MakePixelPerfect();
		m_NaviChara.transform.localPosition = new Vector3(328,-164,-10);
		SetClick(CheckRare);
	}


	/// <summary>
	/// When there is no type 3 tab, the overlay is still switched on with height 92 and a flipped
	/// arrow. This matters because the event and friend pages only move the mask and arrow without
	/// enabling them.
	/// </summary>
	private void CheckRare()
	{

		if(!dataContainer.LotoDatas.Exists(x=>x.type == 3))
		{
			m_BackGround.gameObject.SetActive(true);
			m_CutMask.gameObject.SetActive(true);
			m_Arrow.gameObject.SetActive(true);
			m_CutMask.height = 92;
			m_Arrow.transform.localRotation = new Quaternion(0,0,180f,0);
			CheckEvent();
			return;
		}
		GuideGachaRare1();
	}
	private void GuideGachaRare1()
	{
		m_Mes.text = 
						 @"[000000]まずはレア召喚！ジュエルを消費して召喚するよ！
★3以上のユニットが必ず出現するからね！
ジュエルの消費数がお得な10連召喚がおすすめ！[-]";
		
		m_BackGround.gameObject.SetActive(true);
		m_CutMask.gameObject.SetActive(true);
		m_Arrow.gameObject.SetActive(true);
		Rect rect = new Rect();
		// When no tab of that type exists, rect stays all zero, so the mask and arrow go to x 0.
		GetTabRect(3,out rect);
		
		m_CutMask.transform.localPosition = new Vector3(rect.x,226,-1);
		m_CutMask.width = (int)rect.width;
		m_CutMask.height = 92;
		// The arrow shares the mask's x and sits 58 units below it (226 to 168).
		m_Arrow.transform.localPosition = new Vector3(rect.x,168,-20);	
		m_Arrow.transform.localRotation = new Quaternion(0,0,180f,0);
		SetClick(CheckEvent);

	}
	private void CheckEvent()
	{
		// Any of loto types 5, 11 or 13 counts as an event tab; otherwise the flow goes straight
		// to the friend check.
		if(!dataContainer.LotoDatas.Exists(x=>x.type == 5 || x.type == 11 || x.type == 13))
		{
			CheckNormal();
			return;
		}
		GuildGachaEvent1();

	}
	private void GuildGachaEvent1()
	{

		m_Mes.text = 
						 @"[000000]期間限定のレア召喚だよ。
定期的に内容が変わるから、こまめにチェックしてね！[-]";

		// Event, killer and scratch lists are tried in that order, and the first match sets the
		// type. If none matches, gacha_type stays -1, no loto entry is found and the rect stays
		// zero.
		int gacha_id = -1;
		int gacha_type = -1;
		if (isEventGacha(out gacha_id))
		{
			gacha_type = (int)GachaType.PickUpEvent;
		} 
		else if (isKillerGacha(out gacha_id))
		{
			gacha_type = (int)GachaType.Killer;
		} 
		else if (isScratchGacha(out gacha_id))
		{
			gacha_type = (int)GachaType.PickUpScratch;
		}
		Rect rect = new Rect();
		// The GachaType value is used directly as the loto type when looking up the tab.
		GetTabRect(gacha_type,out rect);
		m_CutMask.transform.localPosition = new Vector3(rect.x,226,-1);
		m_Arrow.transform.localPosition = new Vector3(rect.x,168,-20);	
		SetClick(CheckNormal);
	}
	private void CheckNormal()
	{
		if(!dataContainer.LotoDatas.Exists(x=>x.type == 1))
		{
			CheckTrade();
			return;
		}
		GuildGachaEvent2();
	}
	private void GuildGachaEvent2()
	{
		// Switches to the friend menu and then waits. GuideGachaFriend1 runs only when Forward is
		// called, not on a tap.
		MyPageTransControl.Instance.Trans("FriendLotoMenu");
		SetWaitCall(GuideGachaFriend1);
	}
	private void GuideGachaFriend1()
	{
		m_Mes.text = 
						 @"[000000]フレンド召喚はFPを消費して召喚をするの。[-]";
		Rect rect = new Rect();
		GetTabRect(1,out rect);
		m_CutMask.transform.localPosition = new Vector3(rect.x,226,-1);
		m_Arrow.transform.localPosition = new Vector3(rect.x,168,-20);	
		SetClick(GuideGachaFriend2);
	}
	
	private void GuideGachaFriend2()
	{
		m_Mes.text = 
						 @"[000000]FPはクエストパートナーのお礼や、
トロフィー報酬などからゲットできるよ！[-]";
		// The mask now frames a fixed area of 383×108 at (280, 23). The arrow sits 83 units above
		// it, with its rotation reset from the flipped value.
		m_CutMask.transform.localPosition = new Vector3(280,23,-1);
		m_CutMask.width = 383;
		m_CutMask.height = 108;
		m_Arrow.transform.localPosition = new Vector3(280,106,-20);	
		m_Arrow.transform.localRotation = new Quaternion(0,0,0,0);
		SetClick(GuideGachaFriend3);
	}
	private void GuideGachaFriend3()
	{
		m_Mes.text = 
						 @"[000000]こっちはFPをたくさん消費するけど、
レアなユニットと出会えるチャンスがアップするよ！[-]";
		m_CutMask.transform.localPosition = new Vector3(280,-82,-1);
		m_Arrow.transform.localPosition = new Vector3(280,4,-20);	

       
               
		// The navi moves up to y 170 here; GuideGachaTrade1 moves it back to -164.
		m_NaviChara.transform.localPosition = new Vector3(328,170.0f,-10);
        
		SetClick(CheckTrade);
	}
	private void CheckTrade()
	{
		// Only loto type 7 enables the ticket-trade pages; otherwise the flow goes on to the
		// beginner check.
		if(!dataContainer.LotoDatas.Exists(x=>x.type == 7))
		{
			CheckBeginner();
			return;
		}
		GuideGachaFriend4();
	}
	private void GuideGachaFriend4()
	{
		MyPageTransControl.Instance.Trans("TradeMenu");
		SetWaitCall(GuideGachaTrade1);
	}
	private void GuideGachaTrade1()
	{
		m_Mes.text = "[000000]チケット交換所について説明するね。\n毎日開催されるギルバト報酬のチケットを使って、\n貴重なアイテムと交換できるよ！[-]";

		Rect rect = new Rect();
		GetTabRect(7,out rect);
		m_CutMask.transform.localPosition = new Vector3(rect.x,226,-1);
		// Width and height are set again here because the friend pages resized the mask to
		// 383×108.
		m_CutMask.width = (int)rect.width;
		m_CutMask.height = 92;
		m_Arrow.transform.localPosition = new Vector3(rect.x,168,-20);	
		m_Arrow.transform.localRotation = new Quaternion(0,0,180f,0);
		m_NaviChara.transform.localPosition = new Vector3(328,-164,-10);
		SetClick(CheckBeginner);
	}
	private void CheckBeginner()
	{
		// Any of loto types 20, 21, 32 or 33 leads on to the step-up pages; otherwise the tutorial
		// goes straight to its last page.
		if(!dataContainer.LotoDatas.Exists(x => x.type == 20 || x.type == 21 || x.type == 32 || x.type == 33))
		{
			GuideGachaLast1();
			return;
		}
		GuideGachaTrade3();
	}
	/// <summary>
	/// Returns the first GachaList entry of the four step-up types. A null list or no match gives
	/// false and a null container.
	/// </summary>
	bool isBeginnerGacha(out LitJson.CalreTo.GachaListContainer container)
	{
		container = null;
		if( dataContainer.GachaList == null ) { return false; }
		
		container = System.Array.Find(dataContainer.GachaList, x => 
		                              	x.gacha_type == (int)GachaType.StepUpLimited ||
		                              	x.gacha_type == (int)GachaType.StepUpLimited30 ||
		                              	x.gacha_type == (int)GachaType.StepUpSummer ||
		                              	x.gacha_type == (int)GachaType.StepUpSummer30 );
		
		if( container == null ) { return false; }
		
		return true;
	}
	private void GuideGachaTrade3()
	{
		LitJson.CalreTo.GachaListContainer gacha = null;
		if(isBeginnerGacha(out gacha))
		{

			beginner_tyep = gacha.gacha_type;
			// Limited step-up types open LimitLotoMenuID and the other two open
			// BeginnerSULotoMenuID, both keyed by the found gacha_id.
			if((GachaType)beginner_tyep == GachaType.StepUpLimited || (GachaType)beginner_tyep == GachaType.StepUpLimited30)
			{
				MyPageTransControl.Instance.Trans("LimitLotoMenuID",gacha.gacha_id);
			}
			else
			{
				MyPageTransControl.Instance.Trans("BeginnerSULotoMenuID",gacha.gacha_id);
			}
			SetWaitCall(GuideGachaBeginner1);
		}
		else
		{
			// With no step-up gacha in GachaList, it opens the rare menu and waits for Forward
			// before the closing page.
			MyPageTransControl.Instance.Trans("RareLotoMenu");
			SetWaitCall(GuideGachaLast1);
		}
	}
	private void GuideGachaBeginner1()
	{
		m_Mes.text = "[000000]最後に……。[FF0088]今から期間限定で、[-]\nとってもお得なステップアップ召喚が行えるよ！\n[FF0088]最終ステップで★5以上ユニットがGETできるよ！[-][-]";
	
		Rect rect = new Rect();
		// beginner_tyep holds a GachaType value, and it is compared here with 20 and 21 to choose
		// the tab for loto type 20 or 32.
		if(beginner_tyep == 20 || beginner_tyep == 21)
		{
			GetTabRect(20,out rect);
		}
		else
		{
			GetTabRect(32,out rect);
		}
		m_CutMask.transform.localPosition = new Vector3(rect.x,226,-1);
		m_CutMask.width = (int)rect.width;
		m_CutMask.height = 92;
		m_Arrow.transform.localPosition = new Vector3(rect.x,168,-20);	
		m_Arrow.transform.localRotation = new Quaternion(0,0,180f,0);
		SetClick(GuideGachaLast1);
	}
	private void GuideGachaLast1()
	{
		m_Mes.text = 
						 @"[000000]召喚の説明はこれで終わり！
いろんなユニットを召喚して、ゲームをもっともっと
楽しんでね！[-]";
		SetClick(TutorialFinalize);
	}

	/// <summary>
	/// Arms the tap path and clears any pending Forward page, so a stray Forward does nothing.
	/// </summary>
	private void SetClick(System.Action page)
	{
		m_Click.m_Action = page;
		m_WaitCall  = null;
	}

	/// <summary>
	/// Clears the tap action so taps do nothing until Forward runs the given page.
	/// </summary>
	private void SetWaitCall(System.Action page)
	{
		m_Click.m_Action = null;
		m_WaitCall  = page;
	}

	// 前進
	public override void Forward()
	{
		if(m_WaitCall != null)
		{
			m_WaitCall();
		}
	}

	/// <summary>
	/// Runs the stored callback and then destroys the five overlays. The base TutorialFinalize is
	/// not called.
	/// </summary>
	protected override void TutorialFinalize ()
	{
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

	/// <summary>
	/// Finds the first pick-up event or premium entry and returns its id. With a null list or no
	/// match, it returns false and the id is -1.
	/// </summary>
	private bool isEventGacha(out int gacha_id)
	{
		gacha_id = -1;
		if( dataContainer.GachaList == null ) { return false; }
		
		LitJson.CalreTo.GachaListContainer res = System.Array.Find(dataContainer.GachaList, x => 
		                                                              x.gacha_type == (int)GachaType.PickUpEvent ||
		                                                              x.gacha_type == (int)GachaType.PickUpPremium );
		
		if( res == null ) { return false; }
		gacha_id = res.gacha_id;
		return true;
	}
	
	/// <summary>
	/// Same search as isEventGacha, for the killer and killer premium types.
	/// </summary>
	private bool isKillerGacha(out int gacha_id)
	{
		gacha_id = -1;
		if( dataContainer.GachaList == null ) { return false; }
		
		LitJson.CalreTo.GachaListContainer res = System.Array.Find(dataContainer.GachaList, x => 
		                                                              x.gacha_type == (int)GachaType.Killer ||
		                                                              x.gacha_type == (int)GachaType.KillerPremium );
		
		if( res == null ) { return false; }
		gacha_id = res.gacha_id;
		return true;
	}
	
	/// <summary>
	/// Same search as isEventGacha, for the scratch pick-up types.
	/// </summary>
	private bool isScratchGacha(out int gacha_id)
	{
		gacha_id = -1;
		if( dataContainer.GachaList == null ) { return false; }
		
		LitJson.CalreTo.GachaListContainer res = System.Array.Find(dataContainer.GachaList, x =>
		                                                              x.gacha_type == (int)GachaType.PickUpScratch ||
		                                                              x.gacha_type == (int)GachaType.PickUpPremiumScratch );
		
		if( res == null ) { return false; }
		gacha_id = res.gacha_id;
		return true;
	}

	/// <summary>
	/// Takes the first LotoDatas entry of this type and asks the loto menu's top parts for its tab
	/// rectangle by type and id. It returns false with a zero rect when LotoDatas is null or no
	/// entry matches.
	/// </summary>
	private bool GetTabRect(int gacha_type,out Rect rect)
	{
		rect = new Rect();
		if(dataContainer.LotoDatas == null)
		{
			return false;
		}
		
		LotoMenuDataContainers.LotoData lotoType = dataContainer.LotoDatas.Find(x => x.type == gacha_type);
		if(lotoType == null)return false;
		return LotoMenu.GetInstance().GetTopParts().GetTabRect(lotoType.type,lotoType.id,out rect);
	}
}
