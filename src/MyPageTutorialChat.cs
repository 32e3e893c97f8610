/*
 * Steps a chat tutorial across the chat menus, one page per tap. Initilaize builds five overlay
 * objects from prefabs and opens the first page. Each page sets the message and moves the cut-out
 * mask and arrow onto a tab, and some pages also switch menus through MyPageTransControl. Each
 * page then hands the shared click receiver the next page. The last page hands it
 * TutorialFinalize, which runs the stored callback and destroys the overlays.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using CalreTo;

public class MyPageTutorialChat : MyPageTutorialSuper
{
	[SerializeField]
	private ChatMenu m_ChatMenu;
	[SerializeField]
	private ChatMenuGuild m_ChatGuild;
	[SerializeField]
	private ChatMenuGuildHelp m_ChatHelp;
	[SerializeField]
	private ChatMenuBattleLog m_BattleLog;
	[SerializeField]
	private ChatMenuRoom m_RoomChat;
	[SerializeField]
	private ChatMenuRoomList m_RoomList;

	// 背景
	private UISprite m_BackGround;
	// 穴あき
	private UITexture m_CutMask;
	// ナビキャラ
	private UISprite m_NaviChara;
	// メッセージ
	private UILabel m_Mes;
	/// <summary>
	/// Shared tap receiver; its m_Action is swapped on every page, so it decides which page runs
	/// next.
	/// </summary>
	private OnClickCallAction m_Click;
	private GameObject m_Arrow;
	/// <summary>
	/// Callback given to Initilaize; it runs once the last page is tapped.
	/// </summary>
	private System.Action m_TutorialFinalize;


	/// <summary>
	/// Expected order: 0 background, 1 cut mask, 2 navi sprite with a child label, 3 click
	/// receiver, 4 arrow. Fewer than five entries throws in Initilaize.
	/// </summary>
	[SerializeField]
	private List<GameObject> m_Prefab = new List<GameObject>();

	/// <summary>
	/// The callback goes into this class's own field rather than the base fields, because the
	/// override of TutorialFinalize here reads only m_TutorialFinalize.
	/// </summary>
	public override void Initilaize (System.Action finalize,System.Action cancel)
	{
		m_TutorialFinalize = finalize;
		GameObject _bg = Instantiate(m_Prefab[0], transform.position, Quaternion.identity);
		// Setting parent this way keeps world transform values, so the scale is forced back to one
		// on the next line.
		_bg.transform.parent = transform;
		_bg.transform.localScale = Vector3.one;
		m_BackGround = _bg.GetComponent<UISprite>();
		
		GameObject _mask = Instantiate(m_Prefab[1], transform.position, Quaternion.identity);
		_mask.transform.parent = transform;
		_mask.transform.localScale = Vector3.one;
		m_CutMask = _mask.GetComponent<UITexture>();
		
		GameObject _nevi = Instantiate(m_Prefab[2], transform.position, Quaternion.identity);
		_nevi.transform.parent = transform;
		_nevi.transform.localScale = Vector3.one;
		m_NaviChara = _nevi.GetComponent<UISprite>();
		// The message label is looked up under the navi object, so it moves and hides with the
		// navi sprite.
		m_Mes = _nevi.GetComponentInChildren<UILabel>();
		
		GameObject _mr = Instantiate(m_Prefab[3], transform.position, Quaternion.identity);
		_mr.transform.parent = transform;
		_mr.transform.localScale = Vector3.one;
		m_Click = _mr.GetComponent<OnClickCallAction>();

		m_Arrow = Instantiate(m_Prefab[4], transform.position, Quaternion.identity);
		m_Arrow.transform.parent = transform;
		m_Arrow.transform.localScale = Vector3.one;

		GuideChatTop1();
	}

	/// <summary>
	/// The first page shows only the navi and the click receiver. The background, mask and arrow
	/// stay hidden until the guild page.
	/// </summary>
	private void GuideChatTop1()
	{
		m_Mes.text =
						 @"チャットでは他のユーザーさんと情報交換したり
世間話をしたり、交流の場となっているの。
それぞれ用途が違うから説明していくね！";

		m_BackGround.gameObject.SetActive(false);
		m_CutMask.gameObject.SetActive(false);
		m_NaviChara.gameObject.SetActive(true);
		m_Click.gameObject.SetActive(true);
		m_Arrow.gameObject.SetActive(false);
		
		m_NaviChara.spriteName = "tx_tuto_navichara3";
		m_NaviChara.MakePixelPerfect();
		m_NaviChara.transform.localPosition = new Vector3(328,-134,-10);
		// Each page ends by naming its successor, which gives the fixed order Top, Guild, Help×2,
		// BattleLog, Room×2, RoomSetting×3, Last×2.
		SetClick(GuideChatGuild1);
	}
	private void GuideChatGuild1()
	{
		m_Mes.text =
						 @"ギルドログは、ギルドメンバー同士で雑談したり
作戦会議をしたりするところなの。
うまく活用して、ギルドメンバーと親交を深めてね。";
		// The overlay appears here for the first time; later pages only move or resize the mask
		// and arrow.
		m_BackGround.gameObject.SetActive(true);
		m_CutMask.gameObject.SetActive(true);
		m_Arrow.gameObject.SetActive(true);
		// Mask and arrow share an x, and the arrow sits 69 units lower (293 to 224). The tabs then
		// step along x: -400, -244, -86, 70, 227.
		m_CutMask.transform.localPosition = new Vector3(-400,293,-1);
		m_CutMask.width = 156;
		m_CutMask.height = 66;
		m_Arrow.transform.localPosition = new Vector3(-400,224,-20);
		m_Arrow.transform.localRotation = new Quaternion(0,0,180f,0);
		SetClick(GuideChatHelp1);
	}
	private void GuideChatHelp1()
	{
		m_Mes.text = 
						 @"ギルドバトル中にギルドメンバーがピンチ！
そんなときは、ここから「救援」を送ってあげてね。";
		m_CutMask.transform.localPosition = new Vector3(-244,293,-1);
		m_Arrow.transform.localPosition = new Vector3(-244,224,-20);
		// Switches to the matching chat menu, so the tab under the mask is the one being
		// explained.
		MyPageTransControl.Instance.Trans("GuildHelpChatMenu");
		SetClick(GuideChatHelp2);
		
	}
	private void GuideChatHelp2()
	{
		m_Mes.text = 
						 @"「救援」ボタンを押すと"+dataContainer.UserBase.name+@"の
救援者に設定しているユニットが他の
ギルドメンバーのバトルに参戦するよ！";
		SetClick(GuideBattleLog1);
	}
	private void GuideBattleLog1()
	{
		m_Mes.text = 
						 @"ギルド戦歴には、ギルドバトルの様々な情報が流れるの。
ここをチェックして他のギルドメンバーの
動きを掴んで効率よくギルドバトルを戦おう！";
		m_CutMask.transform.localPosition = new Vector3(-86,293,-1);
		m_Arrow.transform.localPosition = new Vector3(-86,224,-20);
		MyPageTransControl.Instance.Trans("GuildBattleLogMenu");
		SetClick(GuideRoomChat1);
	}
	private void GuideRoomChat1()
	{
		m_Mes.text = 
						 @"ゲームの驚き情報がほしい、最近ハマっている趣味の
話がしたいなんてときにはルームログを使ってね！";
		m_CutMask.transform.localPosition = new Vector3(70,293,-1);
		m_Arrow.transform.localPosition = new Vector3(70,224,-20);
		MyPageTransControl.Instance.Trans("ChatRoomMenu");
		SetClick(GuideRoomChat2);
	}
	private void GuideRoomChat2()
	{
		m_Mes.text = 
						 @"所属しているルームでいろんなユーザーさんと
交流できるの。";
		SetClick(GuideRoomSetting1);
		
	}
	private void GuideRoomSetting1()
	{
		m_Mes.text = 
						 @"ルーム一覧には、みんなが作ったルームが表示されてるの。";
		m_CutMask.transform.localPosition = new Vector3(227,293,-1);
		m_Arrow.transform.localPosition = new Vector3(227,224,-20);
		MyPageTransControl.Instance.Trans("ChatRoomListMenu");
		SetClick(GuideRoomSetting2);
	}
	private void GuideRoomSetting2()
	{
		m_Mes.text = 
						 @"ここからルームを検索できるよ！";
		// For the room list controls, the mask moves down to y 214 and widens to 757×80, and the
		// arrow follows at y 140.
		m_CutMask.transform.localPosition = new Vector3(-73,214,-1);
		m_CutMask.width = 757;
		m_CutMask.height = 80;
		m_Arrow.transform.localPosition = new Vector3(-73,140,-20);
		SetClick(GuideRoomSetting3);
		
	}
	private void GuideRoomSetting3()
	{
		m_Mes.text = 
						 @"自分でルームを作成したい場合はここからね！";
		m_CutMask.transform.localPosition = new Vector3(378,214,-1);
		m_CutMask.width = 143;
		m_CutMask.height = 80;
		m_Arrow.transform.localPosition = new Vector3(378,140,-20);
		SetClick(GuideLast1);

	}
	private void GuideLast1()
	{
		m_Mes.text = 
						 @"チャットをうまく活用すれば、ゲームの楽しさ
2倍！3倍！
マナーを守って新たな出会いを存分に楽しんでね！";
		// The overlay is hidden again, leaving just the navi and message for the closing pages.
		m_BackGround.gameObject.SetActive(false);
		m_CutMask.gameObject.SetActive(false);
		m_Arrow.gameObject.SetActive(false);
		SetClick(GuideLast2);
	}
	private void GuideLast2()
	{	
		m_Mes.text = 
						 @"ルームの作成、ルームログでの発言は
第1章「軍事都市ネファス」の
全エリアをクリア後に利用可能となるよ！";
		m_BackGround.gameObject.SetActive(false);
		m_CutMask.gameObject.SetActive(false);
		m_Arrow.gameObject.SetActive(false);
		SetClick(TutorialFinalize);
	}

	/// <summary>
	/// Only the pending action is replaced; a tap runs whatever was set last.
	/// </summary>
	private void SetClick(System.Action page)
	{
		m_Click.m_Action = page;
	}
	/// <summary>
	/// Runs the stored callback before destroying the five instantiated overlays. The base version
	/// is not called, so only m_TutorialFinalize runs here.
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
}
