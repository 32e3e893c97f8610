/*
 * Guides the player through the quest menus with a tutorial overlay. The overlay has a dark
 * background with cut-out squares, an arrow, a navigator character with a message, a full-screen
 * click catcher and a button-sized click area. Each step method shows and positions these pieces,
 * then arms the next step through SetPlaneClick, SetButtonClick or SetWaitCall; each of these
 * clears the other two, so only one trigger is armed at a time. Wait steps follow menu transitions
 * and run when Forward is called. The last step leads to TutorialFinalize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo.LordeNo;

/*MEMO------------------------------
チュートリアルクラス
------------------------------------*/

//クエストチュートリアルクラス
public class MyPageTutorialQuest : MyPageTutorialSuper
{
	//--参照コンポーネント--

	private QuestMenuArea m_QuestMenuArea;									//クエストメニュー_エリア
	private QuestMenuMission m_QuestMenuMission;							//クエストメニュー_ミッション

	//----

	private UISprite m_BackGround;											//背景
	private UITexture m_CutSquare1;											//背景に穴をあけるポリゴン
	private UITexture m_CutSquare2;											//背景に穴をあけるポリゴン2
	private UISprite m_NaviChara;											//ナビキャラ
	private UILabel m_Mes;													//メッセージ
	private OnClickCallAction m_PlaneClick;									//画面全体クリック（次にいく用に）
	private OnClickCallAction m_ButtonClick;								//ボタンクリック
	private UIWidget m_ButtonWidget;										//ボタンのコライダー
	private GameObject m_Arrow;												//矢印

	/// <summary>
	/// Initilaize reads six entries in this order: background, cut-out (instantiated twice),
	/// navigator with a child UILabel, full-screen click, button click with a UIWidget, and arrow.
	/// A shorter list throws when it is indexed.
	/// </summary>
	[SerializeField]
	private List<GameObject> m_Prefab = new List<GameObject>();
	
	private System.Action m_TutorialFinalize;								//終了処理
	private System.Action m_WaitCall;										//待機処理

	/// <summary>
	/// Instantiates every overlay piece under this transform, caches their components and hides
	/// them, then arms QuestTop1 as a wait step. Nothing is shown until Forward is called.
	/// </summary>
	public override void Initilaize(System.Action finalize, System.Action cancel) {
		m_TutorialFinalize = finalize;
		
		//生成
		GameObject BackGround = Instantiate(m_Prefab[0], base.transform.position, Quaternion.identity);				//背景
		BackGround.transform.parent = base.transform;
		// Assigning a parent keeps the world scale, so the local scale is reset to one after each
		// parent change.
		BackGround.transform.localScale = Vector3.one;
		
		GameObject CutSquare1 = Instantiate(m_Prefab[1], base.transform.position, Quaternion.identity);				//穴あけポリゴン
		CutSquare1.transform.parent = base.transform;
		CutSquare1.transform.localScale = Vector3.one;
		
		GameObject CutSquare2 = Instantiate(m_Prefab[1], base.transform.position, Quaternion.identity);				//穴あけポリゴン2
		CutSquare2.transform.parent = base.transform;
		CutSquare2.transform.localScale = Vector3.one;
		
		GameObject MyAnima = Instantiate(m_Prefab[2], base.transform.position, Quaternion.identity);				//MyAnimation
		MyAnima.transform.parent = base.transform;
		MyAnima.transform.localScale = Vector3.one;

		GameObject PlaneClick = Instantiate(m_Prefab[3], base.transform.position, Quaternion.identity);				//画面全体クリック
		PlaneClick.transform.parent = base.transform;
		PlaneClick.transform.localScale = Vector3.one;
		
		GameObject ButtonClick = Instantiate(m_Prefab[4], base.transform.position, Quaternion.identity);				//ボタンクリック
		ButtonClick.transform.parent = base.transform;
		ButtonClick.transform.localScale = Vector3.one;
		
		GameObject Arrow = Instantiate(m_Prefab[5], base.transform.position, Quaternion.identity);					//矢印
		Arrow.transform.parent = base.transform;
		Arrow.transform.localScale = Vector3.one;
		
		//--参照に変換--
		m_BackGround = BackGround.GetComponent<UISprite>();
		m_CutSquare1 = CutSquare1.GetComponent<UITexture>();
		m_CutSquare2 = CutSquare2.GetComponent<UITexture>();
		m_NaviChara = MyAnima.GetComponent<UISprite>();
		// The message label is looked up among the navigator's children, so hiding m_NaviChara
		// also hides the text.
		m_Mes = MyAnima.GetComponentInChildren<UILabel>();
		m_PlaneClick = PlaneClick.GetComponent<OnClickCallAction>();
		m_ButtonClick = ButtonClick.GetComponent<OnClickCallAction>();
		m_ButtonWidget = ButtonClick.GetComponent<UIWidget>();
		m_Arrow = Arrow;
		//--
		
		//一旦非表示
		m_BackGround.gameObject.SetActive(false);
		m_CutSquare1.gameObject.SetActive(false);
		m_CutSquare2.gameObject.SetActive(false);
		m_NaviChara.gameObject.SetActive(false);
		m_Mes.gameObject.SetActive(false);
		m_PlaneClick.gameObject.SetActive(false);
		// m_ButtonWidget and m_ButtonClick share one GameObject, so toggling the widget's object
		// turns the button click area on and off.
		m_ButtonWidget.gameObject.SetActive(false);
		m_Arrow.gameObject.SetActive(false);
		//----
		
		SetWaitCall(QuestTop1);		//最初のメソッド
	}

	//--クエストトップ--

	//ナビキャラのメッセージ表示（クエストメニューを出す）
	private void QuestTop1() {

		m_BackGround.gameObject.SetActive(false);

		m_NaviChara.gameObject.SetActive(true);
		m_Mes.gameObject.SetActive(true);
		// The full-screen click object is never deactivated after this point; later plane-click
		// steps rely on it still being active.
		m_PlaneClick.gameObject.SetActive(true);
		m_ButtonWidget.gameObject.SetActive(false);

		m_Arrow.gameObject.SetActive(false);
		m_CutSquare1.gameObject.SetActive(false);
		m_CutSquare2.gameObject.SetActive(false);

		m_Mes.text = "ワールドとエリアを選びましょう。";
		m_NaviChara.spriteName = "tx_tuto_navichara";
		m_NaviChara.MakePixelPerfect();
		m_NaviChara.transform.localPosition = new Vector3(328, -134, 0);

		SetPlaneClick(SelectWorld1);
	}

	//ワールド選択メニューの説明
	private void SelectWorld1() {
		
		//見えなくするもの
		m_NaviChara.gameObject.SetActive(false);
		//--
		
		//見せるもの
		m_BackGround.gameObject.SetActive(true);
		m_CutSquare1.gameObject.SetActive(true);
		m_Arrow.SetActive(true);
		m_ButtonWidget.gameObject.SetActive(true);
		//--
		
		m_Arrow.transform.localPosition = new Vector3( 76, 198, -20 );
		m_CutSquare1.transform.localPosition = new Vector3( 75, 85, -1 );
		m_CutSquare1.width = 302;
		m_CutSquare1.height = 220;
		
		// The click area copies the cut-out's position and size, so the hole in the background and
		// the clickable region match; every button step repeats this copy.
		m_ButtonWidget.transform.localPosition = m_CutSquare1.transform.localPosition;
		m_ButtonWidget.width = m_CutSquare1.width;
		m_ButtonWidget.height = m_CutSquare1.height;
		
		SetButtonClick(SelectWorld3);
	}
	//--

	private void SelectWorld3() {
		
		//見えなくするもの
		m_BackGround.gameObject.SetActive(false);
		m_CutSquare1.gameObject.SetActive(false);
		m_Arrow.SetActive(false);
		m_ButtonWidget.gameObject.SetActive(false);
		//--
		
		System.Action<GetWorldAreaResponse> Connect = (x) => {
			// When the world and area response arrives, this stops the wait icon, opens the area
			// menu and arms SelectArea1 to run when Forward is next called.
			System.Action<GetWorldAreaResponse> pk = (x2) => {
				WaitIcon.Stop();

				//エリアメニューへ
				MyPageTransControl.Instance.Trans("QuestAreaMenu", true);
				SetWaitCall(SelectArea1);		//エリア選択メニューの説明へ
			};
			pk(x);
		};
		
		//エリア取得
		MyPageConnectAPI.GetWorldAreaList.Request(Connect);
	}

	//--エリア選択--
	
	//エリア選択メニューの説明
	private void SelectArea1() {

		//見えなくするもの
		m_NaviChara.gameObject.SetActive(false);
		//--
		
		//見せるもの
		m_BackGround.gameObject.SetActive(true);
		m_CutSquare1.gameObject.SetActive(true);
		m_Arrow.SetActive(true);
		m_ButtonWidget.gameObject.SetActive(true);
		//--

		m_Arrow.transform.localPosition = new Vector3( 320, -4, -20 );
		m_CutSquare1.transform.localPosition = new Vector3( 320, -80, -1 );
		m_CutSquare1.width = 302;
		m_CutSquare1.height = 110;

		m_ButtonWidget.transform.localPosition = m_CutSquare1.transform.localPosition;
		m_ButtonWidget.width = m_CutSquare1.width;
		m_ButtonWidget.height = m_CutSquare1.height;

		SetButtonClick(SelectArea3);
	}
	
	private void SelectArea3() {
		
		//見えなくするもの
		m_BackGround.gameObject.SetActive(false);
		m_CutSquare1.gameObject.SetActive(false);
		m_Arrow.SetActive(false);
		m_ButtonWidget.gameObject.SetActive(false);
		//--
		
		//ミッションメニューへ
		MyPageTransControl.Instance.Trans("QuestMissionMenu");
		SetWaitCall(SelectMission1);		//ミッション選択メニューの説明へ
	}
	
	//--ミッション選択--
	
	//ミッション選択メニューの説明
	private void SelectMission1() {
		
		//見せるもの（先にこれをして、上のQuestMenuAreaからの遷移が終わってから消す）
		m_NaviChara.gameObject.SetActive(true);
		//--

		m_Mes.text = "ここではクエストと難易度の選択ができます。\n難易度によって、あなたの消費するLPが違うので\n注意してください！";

		//見えなくするもの
		m_BackGround.gameObject.SetActive(true);
		// This step shows the background and both cut-outs, highlighting two regions while the
		// navigator explains them; a full-screen click continues.
		m_CutSquare1.gameObject.SetActive(true);
		m_CutSquare2.gameObject.SetActive(true);
		m_Arrow.SetActive(false);
		m_ButtonWidget.gameObject.SetActive(false);
		//--

		m_CutSquare1.transform.localPosition = new Vector3( 209, 118, -1 );
		m_CutSquare1.width = 428;
		m_CutSquare1.height = 130;
		
		m_CutSquare2.transform.localPosition = new Vector3( -218, -123, -1 );
		m_CutSquare2.width = 434;
		m_CutSquare2.height = 128;
		
		m_NaviChara.transform.localPosition = new Vector3( 328, 58, -10 );

		SetPlaneClick(SelectMission2);
	}
	
	//ミッション選択表示
	private void SelectMission2() {

		//見えなくするもの
		m_NaviChara.gameObject.SetActive(false);
		m_CutSquare2.gameObject.SetActive(false);
		//--
		
		//見せるもの
		m_Arrow.SetActive(true);
		m_ButtonWidget.gameObject.SetActive(true);
		//--
		
		m_Arrow.transform.localPosition = new Vector3( 204, 248, -20 );
		
		// The first cut-out keeps the position and size from SelectMission1, and the button area
		// is matched to it.
		m_ButtonWidget.transform.localPosition = m_CutSquare1.transform.localPosition;
		m_ButtonWidget.width = m_CutSquare1.width;
		m_ButtonWidget.height = m_CutSquare1.height;
		
		SetButtonClick(SelectMission3);
	}

	private void SelectMission3() {
		
		//見えなくするもの
		m_BackGround.gameObject.SetActive(false);
		m_CutSquare1.gameObject.SetActive(false);
		m_CutSquare2.gameObject.SetActive(false);
		m_Arrow.SetActive(false);
		m_ButtonWidget.gameObject.SetActive(false);
		//--
		
		//フレンド選択メニューへ
		MyPageTransControl.Instance.Trans("QuestFriendMenu");
		SetWaitCall(SelectFriend1);		//フレンド選択メニューの説明へ
	}
	
	//--フレンド選択--
	
	//フレンド選択メニューの説明
	private void SelectFriend1() {
		
		//見せるもの（先にこれをして、上のQuestMenuAreaからの遷移が終わってから消す）
		m_NaviChara.gameObject.SetActive(true);
		m_PlaneClick.gameObject.SetActive(true);
		//--

		m_NaviChara.transform.localPosition = new Vector3( 328, -134, 0 );
		// The navigator returns to the position used in QuestTop1, after its move to (328, 58) in
		// SelectMission1.
		m_Mes.text = "一緒に戦うパートナーを選びましょう。\n獲得したFPはフレンドポイントと言って、\n新たに召喚を行うことができます。";

		SetPlaneClick(SelectFriend2);
	}
	
	//見えなくするものだけ
	private void SelectFriend2() {
		
		//見えなくするもの
		m_NaviChara.gameObject.SetActive(false);
		//--
		
		//見せるもの
		m_BackGround.gameObject.SetActive(true);
		m_CutSquare1.gameObject.SetActive(true);
		m_Arrow.SetActive(true);
		m_ButtonWidget.gameObject.SetActive(true);
		//--

		m_Arrow.transform.localPosition = new Vector3( 0, 264, -20 );
		m_CutSquare1.transform.localPosition = new Vector3( 0, 182, -1 );
		m_CutSquare1.width = 884;
		m_CutSquare1.height = 156;
		
		m_ButtonWidget.transform.localPosition = m_CutSquare1.transform.localPosition;
		m_ButtonWidget.width = m_CutSquare1.width;
		m_ButtonWidget.height = m_CutSquare1.height;

		SetButtonClick(SelectFriend3);
	}

	private void SelectFriend3() {
		
		//見えなくするもの
		m_BackGround.gameObject.SetActive(false);
		m_CutSquare1.gameObject.SetActive(false);
		m_Arrow.SetActive(false);
		m_ButtonWidget.gameObject.SetActive(false);
		//--
		
		//召喚確認メニューへ
		MyPageTransControl.Instance.Trans("QuestConfirmationMenu");
		SetWaitCall(Confine1);		//確認メニューの説明へ
	}
	
	//--確認メニュー--
	
	//確認メニューの説明
	private void Confine1() {
		
		//見せるもの（先にこれをして、上のQuestMenuAreaからの遷移が終わってから消す）
		m_NaviChara.gameObject.SetActive(true);
		//--

		m_NaviChara.transform.localPosition = new Vector3( 328, -134, -10 );
		m_Mes.text = "さあ……あなたの力を使うときがきました。\n英雄の指揮を執り、魔物に立ち向かってください！";

		SetPlaneClick(Confine2);
	}
	
	//見えなくするものだけ
	private void Confine2() {
		
		//見えなくするもの
		m_NaviChara.gameObject.SetActive(false);
		//--
		
		//見せるもの
		m_BackGround.gameObject.SetActive(true);
		m_CutSquare1.gameObject.SetActive(true);
		m_Arrow.SetActive(true);
		m_ButtonWidget.gameObject.SetActive(true);
		//--

		m_Arrow.transform.localPosition = new Vector3( 0, -92, -20 );
		m_CutSquare1.transform.localPosition = new Vector3( -1, -154, -1 );
		m_CutSquare1.width = 318;
		m_CutSquare1.height = 76;
		
		m_ButtonWidget.transform.localPosition = m_CutSquare1.transform.localPosition;
		m_ButtonWidget.width = m_CutSquare1.width;
		m_ButtonWidget.height = m_CutSquare1.height;

		// The final button click ends the tutorial through TutorialFinalize.
		SetButtonClick(TutorialFinalize);
	}
	//--

	//--その他--

	//画面全体設定
	private void SetPlaneClick(System.Action page) {
		// Leaves the full-screen click as the only armed trigger, dropping any button action or
		// pending wait step.
		m_PlaneClick.m_Action = page;
		m_ButtonClick.m_Action = null;
		m_WaitCall = null;
	}

	//ボタン設定
	private void SetButtonClick(System.Action page) {
		m_PlaneClick.m_Action = null;
		m_ButtonClick.m_Action = page;
		m_WaitCall = null;
	}
	
	//待機設定
	private void SetWaitCall(System.Action page) {
		m_PlaneClick.m_Action = null;
		m_ButtonClick.m_Action = null;
		m_WaitCall = page;
	}
	
	//進む
	public override void Forward() {
		// Does nothing unless a wait step is armed. Each wait step arms a plane or button click,
		// which clears m_WaitCall, so a repeated Forward has no effect.
		if (m_WaitCall != null) {
			m_WaitCall();
		}
	}
	//--

	//終了処理
	protected override void TutorialFinalize() {
		//動かしていたものを止める
		if (m_TutorialFinalize != null) {
			// The finalize callback runs before any overlay object is destroyed.
			m_TutorialFinalize();
		}

		//後に消えて欲しい場合
		Destroy(m_BackGround.gameObject);
		Destroy(m_CutSquare1.gameObject);
		Destroy(m_CutSquare2.gameObject);
		Destroy(m_NaviChara.gameObject);
		Destroy(m_PlaneClick.gameObject);
		Destroy(m_ButtonClick.gameObject);
		Destroy(m_Arrow.gameObject);
		
		//チュートリアル中断をサーバーに送る
		Global.Save_TutorialBreak();
		
		//クエスト開始
		QuestMenuConfirmation.GetInstance().QuestStart();
	}
	
	private void Start() {
		m_QuestMenuArea = QuestMenuArea.GetInstance();
		m_QuestMenuMission = QuestMenuMission.GetInstance();
	}
}
