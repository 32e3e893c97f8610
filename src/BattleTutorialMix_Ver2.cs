/*
 * Runs a scripted battle tutorial as a chain of coroutine phases. Update waits until the battle
 * manager reports that setup is finished, then starts the coroutine for the current phase whenever
 * none is running. Each phase shows or hides the overlay objects, changes the dialogue on each new
 * touch, and locks or unlocks the five player cards with SetTutorialMode. It also drives units
 * through PlayerAuto, EnemyAuto and BossAuto. A phase ends by clearing MyPhaseEnumerator and
 * setting MyPhase to the next value, and the next Update starts that phase. The skip button stops
 * the running coroutine and jumps to THE_END, which fades out and loads the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

//--------------------------------------------
// バトルチュートリアルの結合クラス
//--------------------------------------------
public class BattleTutorialMix_Ver2 : MonoBehaviour
{
	/// <summary>
	/// Update maps each value to one coroutine. Phases advance in declaration order, and the skip
	/// button jumps straight to THE_END.
	/// </summary>
	private enum TUTORIAL_PHASE : int							// チュートリアルのフェイズ状態
	{
		THE_1 = 0,												// 第1段階
		THE_2,													// 第2段階
		THE_3,													// 第3段階
		THE_4,													// 第4段階
		THE_5,													// 第5段階
		/// <summary>
		/// Reached after THE_5 finishes or when the skip button is pressed; its coroutine leaves
		/// the scene, so no phase follows it.
		/// </summary>
		THE_END													// 終了
	};

	/// <summary>
	/// Not serialized, so the Inspector never fills it; other code must assign it before the first
	/// Update, which dereferences it every frame.
	/// </summary>
	[System.NonSerialized]
	public BattleManager_Script mBattleManager;					// マネージャー

	[System.NonSerialized]
	public Camera mUiCamera;									// 戦闘シーンのカメラ

	/// <summary>
	/// Polled every Update once setup is complete; a skip in any phase except THE_END aborts the
	/// running phase.
	/// </summary>
	[SerializeField]
	private TutoSkipButton MyTutoSkipButton;					// スキップボタン

	[SerializeField]
	private GameObject MyBlackFilterObject;						// 黒色フィルタースプライト

	[SerializeField]
	private GameObject MyMaskCircleLObject;						// マスク（丸・大）スプライト

	[SerializeField]
	private GameObject MyArrowObject;							// 矢印

	[SerializeField]
	private GameObject MyCommentObject;							// コメント群

	[SerializeField]
	private UISprite MyCommentChara;							// 喋る人画像

	[SerializeField]
	private UILabel MyCommentLabel;								// 解説コメント

	private TouchManager mTouchManager;							// タッチを検知するクラス

	/// <summary>
	/// Starts false in Awake and becomes true once all four readiness checks pass; after that it
	/// stays true and Update stops re-checking.
	/// </summary>
	private bool mMapInitFlag;									// マップ系情報とマスク初期化フラグ

	/// <summary>
	/// Set in The3Phase from the enemy score manager, minus 3.
	/// </summary>
	private int MyEnemyCount;									// 敵の数


	/// <summary>
	/// Defaults to THE_1 because that enum value is zero, so the tutorial starts at the first phase
	/// without explicit assignment.
	/// </summary>
	private TUTORIAL_PHASE MyPhase;								// フレーズ状態

	/// <summary>
	/// Null means no phase coroutine is running, and Update starts the one for MyPhase. Each phase
	/// nulls it on completion. Skip stops it and nulls it, and OnEnable clears it too.
	/// </summary>
	private IEnumerator MyPhaseEnumerator;						// フレーズで使用するコルーチン変数


	/// <summary>
	/// フレーズ状態を初期化する
	/// </summary>
	private void PhaseInitialize()
	{
		// Leaves only the black filter visible until The1Phase starts after setup completes, so
		// the battle is hidden while it loads.
		MyBlackFilterObject.SetActive( true );					// 黒色フィルター
		MyMaskCircleLObject.SetActive( false );					// マスク（丸・大）
		MyCommentObject.SetActive( false );						// 解説コメント
		MyArrowObject.SetActive( false );						// 矢印
	}


	/// <summary>
	/// 第1フェイズ内容：1話　敵出現　～　戦闘の仕方
	/// </summary>
	private IEnumerator The1Phase()
	{
		// Plays the opening dialogue with the filter removed. Before the first line, all five
		// cards are locked so that touches only advance text.
		MyBlackFilterObject.SetActive( false );					// 黒フィルター
		MyMaskCircleLObject.transform.localPosition = new Vector3( -383f, 20f, -1f );		// マスク
		MyCommentObject.SetActive( true );						// コメント
		MyCommentObject.transform.localPosition = new Vector3( 0f, -180f, 0f );
		MyArrowObject.SetActive( false );						// 矢印

		// Cards 0 to 4 are all locked, so a touch during the dialogue cannot select a card;
		// The2Phase unlocks them one at a time.
		mBattleManager.mPlayerCard[0].SetTutorialMode( true );	// プレイヤーのカード選択を殺す
		mBattleManager.mPlayerCard[1].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[2].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[3].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[4].SetTutorialMode( true );	// ~

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "やはり、\r\nもう地上にまで影響が出てしまったのですね……";


		// タッチ保留
		do
		{
			// The loop yields before its first check, so the touch test runs no earlier than the
			// next frame; the touch that showed this line is not checked again in the frame that
			// set it.
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "お、おい……ミンティー？\r\n何を言ってるんだ……？";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "！？";							// コメント
		// Screen shake fires together with the "!?" line before the next touch.
		mBattleManager.AddDamage();								// ダメージ振動

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "なんだっ！？まさか、レムレース？\r\nどうして、こんな街の中に！？";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "待ってろ……！\r\n今助けるぞ！";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "いけません！\r\nあのレムレースはとても危険です！";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "今さら何を……！\r\n奴らと戦うために俺たちは特訓してきたんだろ！？";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "護り人は巫女と共にあらん……\r\n古の言葉が今も確かならば……";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "あなたの血に眠る特別な力こそが、\r\n困難を切り開く鍵となりましょう……";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "さあ、映し世の御霊をここに……！";


		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		// --------- フレーズ移動 -----------
		MyPhaseEnumerator = null;
		// Together with nulling the enumerator, this hands control to Update, which starts
		// The2Phase on its next run; this coroutine then ends.
		MyPhase = TUTORIAL_PHASE.THE_2;
	}


	/// <summary>
	/// 第2フェイズ内容：召喚を促す
	/// </summary>
	private IEnumerator The2Phase()
	{
		MyBlackFilterObject.SetActive( false );					// 黒フィルター
		MyMaskCircleLObject.SetActive( false );					// マスク
		MyCommentObject.SetActive( false );						// コメント
		MyArrowObject.SetActive( true );						// 矢印





		// 第1選択
		mBattleManager.mPlayerCard[0].SetTutorialMode( false );

		// The arrow moves right by about 140 units per card (-408, -269, -128, 13, 154), pointing
		// at the one unlocked card.
		MyArrowObject.transform.localPosition = new Vector3( -408f, -150f, 0f );
		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		// The card is re-locked before the summon, so a second touch cannot select it again. Any
		// touch triggers the summon, not only a touch on the card.
		mBattleManager.mPlayerCard[0].SetTutorialMode( true );
		mBattleManager.SetSelectCard( 0 );
		// Summon x is the negated panel x minus 360 plus a per-card offset. With the panel at x =
		// -200, card 0 lands at 200 - 360 = -160 and card 1 at -60; y is fixed per card.
		mBattleManager.SummonUnit( -mBattleManager.GetPanelMainTransform().localPosition.x - 360f, 94f );

		// 第2選択
		mBattleManager.mPlayerCard[1].SetTutorialMode( false );

		MyArrowObject.transform.localPosition = new Vector3( -269f, -150f, 0f );
		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		mBattleManager.mPlayerCard[1].SetTutorialMode( true );
		mBattleManager.SetSelectCard( 1 );
		mBattleManager.SummonUnit( -mBattleManager.GetPanelMainTransform().localPosition.x - 360f + 100f, 76f );

		// 第3選択
		mBattleManager.mPlayerCard[2].SetTutorialMode( false );

		MyArrowObject.transform.localPosition = new Vector3( -128f, -150f, 0f );
		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		mBattleManager.mPlayerCard[2].SetTutorialMode( true );
		mBattleManager.SetSelectCard( 2 );
		mBattleManager.SummonUnit( -mBattleManager.GetPanelMainTransform().localPosition.x - 360f + 150f, 25f );

		// 第4選択
		mBattleManager.mPlayerCard[3].SetTutorialMode( false );

		MyArrowObject.transform.localPosition = new Vector3( 13f, -150f, 0f );
		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		mBattleManager.mPlayerCard[3].SetTutorialMode( true );
		mBattleManager.SetSelectCard( 3 );
		mBattleManager.SummonUnit( -mBattleManager.GetPanelMainTransform().localPosition.x - 360f + 100f, -39f );

		// 第5選択
		mBattleManager.mPlayerCard[4].SetTutorialMode( false );

		MyArrowObject.transform.localPosition = new Vector3( 154f, -150f, 0f );
		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		mBattleManager.mPlayerCard[4].SetTutorialMode( true );
		mBattleManager.SetSelectCard( 4 );
		mBattleManager.SummonUnit( -mBattleManager.GetPanelMainTransform().localPosition.x - 360f, -64f );





		MyCommentObject.SetActive( true );						// コメント
		MyArrowObject.SetActive( false );						// 矢印

		// All five summons are done, so every card is unlocked again for the closing lines of this
		// phase.
		mBattleManager.mPlayerCard[0].SetTutorialMode( false );	// プレイヤーのカード選択を殺していたものを解除
		mBattleManager.mPlayerCard[1].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[2].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[3].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[4].SetTutorialMode( false );	// ~

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "さあ、向かってくる魔物を排除してください！";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "この力でみんなを助けられるのなら、\r\nやってやるさ……！";


		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		// --------- フレーズ移動 -----------
		MyPhaseEnumerator = null;
		MyPhase = TUTORIAL_PHASE.THE_3;
	}


	/// <summary>
	/// 第3フェイズ内容：HP回復を促す
	/// </summary>
	private IEnumerator The3Phase()
	{
		MyBlackFilterObject.SetActive( false );					// 黒フィルター
		MyMaskCircleLObject.SetActive( false );					// マスク
		MyCommentObject.SetActive( false );						// コメント
		MyArrowObject.SetActive( false );						// 矢印

		// Passing false lets the battle run, which The1Phase and The2Phase did not do.
		mBattleManager.SetGameMoveStopFlag( false );			// ゲームスタートフラグをON

		// Every enemy is shifted 250 units toward negative x before the units start acting.
		for ( int a = 0; a < mBattleManager.GetEnemyCount(); a++ )
		{
			Vector2 vPos = mBattleManager.GetEnemyUnit( a ).GetNowPosition();
			vPos.x -= 250f;
			mBattleManager.GetEnemyUnit( a ).SetNowPosition( vPos );
		}

		// For example, a score of 5 gives 2.
		MyEnemyCount = mBattleManager.GetEnemyScoreManager().GetScore() - 3;

		// Players restart and begin attacking, and enemies reset, for a fixed 4.67 seconds; then
		// every living unit is put into select-wait.
		PlayerAuto( true );
		EnemyAuto( true );
		yield return new WaitForSeconds( 4.67f );		// 2体倒される前の時間（ディレイの最後を参考に）
		mBattleManager.AddDamage();								// ダメージ振動
		PlayerAuto( false );
		EnemyAuto( false );
		// After a further 1.1 seconds the pause is applied again. It reaches every unit that still
		// has HP at that moment, so the dialogue plays over a frozen battle.
		yield return new WaitForSeconds( 1.1f );				// 2体倒された後の時間（ディレイの最後を参考に）
		PlayerAuto( false );
		EnemyAuto( false );

		// The filter covers the battle while the three dialogue lines play; it is removed again
		// just before the phase ends.
		MyBlackFilterObject.SetActive( true );					// 黒フィルター
		MyCommentObject.SetActive( true );						// コメント
		MyArrowObject.SetActive( false );						// 矢印

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "英雄がここまで苦戦するなんて……";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "どうすればいいんだ！？";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "落ち着いてください。\r\nダメージを負った英雄を回復させましょう";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyBlackFilterObject.SetActive( false );					// 黒フィルター

		// --------- フレーズ移動 -----------
		MyPhaseEnumerator = null;
		MyPhase = TUTORIAL_PHASE.THE_4;
	}


	/// <summary>
	/// 第4フェイズ内容：英雄の蘇生を促す
	/// </summary>
	private IEnumerator The4Phase()
	{
		// Only card 2 is unlocked and the arrow points at it. The next touch levels up unit 2 with
		// sound effect 10, then every card unlocks.
		MyBlackFilterObject.SetActive( false );					// 黒フィルター
		MyMaskCircleLObject.SetActive( false );					// マスク
		MyCommentObject.SetActive( false );						// コメント

		mBattleManager.mPlayerCard[0].SetTutorialMode( true );	// 3枚目以外のカード選択を殺す
		mBattleManager.mPlayerCard[1].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[2].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[3].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[4].SetTutorialMode( true );	// ~

		MyArrowObject.SetActive( true );						// 矢印

		MyArrowObject.transform.localPosition = new Vector3( -128f, -150f, 0f );
		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		mBattleManager.mPlayerCard[2].SetTutorialMode( true );
		mBattleManager.GetAudioManager().PlaySe( 10 );			// SE：アップ
		mBattleManager.SetUnitLevelUp( 2 );						// レベルアップ

		MyArrowObject.SetActive( false );						// 矢印

		mBattleManager.mPlayerCard[0].SetTutorialMode( false );	// プレイヤーのカード選択を殺していたものを解除
		mBattleManager.mPlayerCard[1].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[2].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[3].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[4].SetTutorialMode( false );	// ~


		// Units are restarted and then immediately set to select-wait in the same frame, so
		// nothing moves during the following 1.6-second wait.
		PlayerAuto( true );
		EnemyAuto( true );
		PlayerAuto( false );
		EnemyAuto( false );


		yield return new WaitForSeconds( 1.6f );				// 戦士復活までの時間


		MyCommentObject.SetActive( true );						// コメント
		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "これで英雄のHPが回復しました。\r\nさあ、敵を一気に倒しましょう！";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentObject.SetActive( false );						// コメント


		// The battle now runs freely. The phase continues only once player unit 4 has HP at or
		// below 0; until then, only the skip button leaves this loop.
		PlayerAuto( true );
		EnemyAuto( true );

		do
		{
			yield return null;
		}
		while ( mBattleManager.GetPlayerUnit( 4 ).GetHp() > 0 );

		mBattleManager.AddDamage();								// ダメージ振動
		PlayerAuto( false );
		EnemyAuto( false );

		yield return new WaitForSeconds( 1.5f );				// 敵を倒すまでにかかる時間
		
		MyCommentObject.SetActive( true );						// コメント
		MyCommentObject.transform.localPosition = new Vector3( 0f, 140f, 0f );
		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "消滅した！？";
		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "大丈夫です。英雄は再度召喚できます。もう一度、意識を集中させて……";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "英雄……俺に力を貸してくれ……";


		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyBlackFilterObject.SetActive( false );					// 黒フィルター
		MyMaskCircleLObject.SetActive( false );					// マスク
		MyCommentObject.SetActive( false );						// コメント



		mBattleManager.mPlayerCard[0].SetTutorialMode( true );	// プレイヤーのカード選択を殺す
		mBattleManager.mPlayerCard[1].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[2].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[3].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[4].SetTutorialMode( false );	// ~
		// Only card 4 is unlocked, and it is made to shine while the arrow points to it at the
		// same x used in The2Phase.
		mBattleManager.mPlayerCard[4].SetTutorialCardShine();
		MyArrowObject.SetActive( true );						// 矢印
		MyArrowObject.transform.localPosition = new Vector3( 154f, -150f, 0f );

		
		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		// Card 4 is selected and revived, then summoned at the negated panel x minus 210, with y
		// -64. With the panel at x = 0, that is x -210.
		mBattleManager.SetSelectCard( 4 );
		mBattleManager.SummonAliveUnit( 4 );
		mBattleManager.SummonUnit( -mBattleManager.GetPanelMainTransform().localPosition.x - 360f + 150f, -64f );
		mBattleManager.mPlayerCard[0].SetTutorialMode( false );	// プレイヤーのカード選択を殺していたものを解除
		mBattleManager.mPlayerCard[1].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[2].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[3].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[4].SetTutorialMode( false );	// ~
		MyArrowObject.SetActive( false );						// 矢印


		// Half a second passes before units are paused for the next comment.
		yield return new WaitForSeconds( 0.5f );				// 蘇生時間

		MyCommentObject.transform.localPosition = new Vector3( 0f, 150f, 0f );
		MyCommentObject.SetActive( true );						// コメント
		PlayerAuto( false );
		EnemyAuto( false );
		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "よし、復活した……！";
		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentObject.SetActive( false );						// コメント


		PlayerAuto( true );
		EnemyAuto( true );

		// The fight continues until the enemy score is 1 or less. Regular enemies are then paused,
		// and boss 0 starts acting after being moved 750 units toward negative x.
		do
		{
			yield return null;
		}
		while ( mBattleManager.GetEnemyScoreManager().GetScore() > 1 );

		EnemyAuto( false );
		BossAuto( true );

		Vector2 vPos = mBattleManager.GetBossUnit( 0 ).GetNowPosition();
		vPos.x -= 750f;
		mBattleManager.GetBossUnit( 0 ).SetNowPosition( vPos );

		// Players act for 3 seconds, then pause; the boss keeps acting for 1 more second before it
		// pauses too.
		yield return new WaitForSeconds( 3f );
		PlayerAuto( false );
		yield return new WaitForSeconds( 1f );					// 最後の敵を倒すまでにかかる時間

		BossAuto( false );

		MyCommentObject.transform.localPosition = new Vector3( 0f, -180f, 0f );
		MyCommentObject.SetActive( true );						// コメント
		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "──ッ！\r\nあの禍々しいレムレースは何だ……！？";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "大丈夫です。\r\n力を合わせて戦えば問題ありません";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		PlayerAuto( true );
		BossAuto( true );




		// --- 必殺技の説明 ---

		MyBlackFilterObject.SetActive( false );					// 黒フィルター
		MyMaskCircleLObject.SetActive( false );					// マスク
		MyCommentObject.SetActive( false );						// コメント

		// Waits until player unit 1 drops to half its max HP or below; for example, with max 100
		// the loop exits at 50.
		do
		{
			yield return null;
		}
		while ( mBattleManager.GetPlayerUnit( 1 ).GetHp() > ( mBattleManager.GetPlayerUnit( 1 ).GetMaxHp() / 2 ) );

		// One skill point is added to unit 1 every frame until its skill limit check is true, so
		// the gauge fills quickly.
		do
		{
			mBattleManager.AddSkillPoint( 1 );

			yield return null;
		}
		while ( !mBattleManager.IsBattleSkillLimit( 1 ) );

		PlayerAuto( false );
		BossAuto( false );

		MyCommentObject.transform.localPosition = new Vector3( 0f, 150f, 0f );
		yield return new WaitForSeconds( 2f );

		// Only card 1 stays unlocked while the two lines about unit 1 play; before the arrow
		// appears, every card is locked again.
		mBattleManager.mPlayerCard[0].SetTutorialMode( true );	// 2枚目以外のカード選択を殺す
		mBattleManager.mPlayerCard[1].SetTutorialMode( false );	// ~
		mBattleManager.mPlayerCard[2].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[3].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[4].SetTutorialMode( true );	// ~


		MyCommentObject.SetActive( true );						// コメント
		MyCommentChara.spriteName = "tx_tuto_navichara2";		// キャラ：シド
		MyCommentLabel.text = "あの英雄……あの輝きは一体……！？";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "これこそ英雄の真の力……\r\nいまこそ、その力を呼び覚ますのです！";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );


		MyBlackFilterObject.SetActive( false );					// 黒フィルター
		MyMaskCircleLObject.SetActive( false );					// マスク
		MyCommentObject.SetActive( false );						// コメント

		mBattleManager.mPlayerCard[0].SetTutorialMode( true );	// プレイヤーのカード選択を殺す
		mBattleManager.mPlayerCard[1].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[2].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[3].SetTutorialMode( true );	// ~
		mBattleManager.mPlayerCard[4].SetTutorialMode( true );	// ~

		MyArrowObject.SetActive( true );						// 矢印
		// SetPosition turns the unit's position into a position for the arrow, and the arrow is
		// raised 90 units above it.
		Vector3 unitPos = mBattleManager.GetPlayerUnit( 1 ).GetNowPosition();
		Vector3 arrowPos = SetPosition( unitPos.x, unitPos.y );
		MyArrowObject.transform.localPosition = new Vector3( arrowPos.x, arrowPos.y + 90f, 0f );


		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyArrowObject.SetActive( false );						// 矢印

		// The skill of unit 1 fires without player input; the loop then waits until its limit
		// check turns false before handing over to THE_5.
		mBattleManager.SetForceSkillID( 1 );					// 強制発動

		do
		{
			yield return null;
		}
		while ( mBattleManager.IsBattleSkillLimit( 1 ) );




		// --------- フレーズ移動 -----------
		MyPhaseEnumerator = null;
		MyPhase = TUTORIAL_PHASE.THE_5;
	}


	/// <summary>
	/// 第5フェイズ内容：最後のデビル倒し
	/// </summary>
	private IEnumerator The5Phase()
	{
		// Waits for boss 0 to die, then 60 more frames, then plays the clear effect and the
		// closing dialogue.
		int endCnt = 0;

		do
		{
			yield return null;
		}
		while ( !mBattleManager.GetBossUnit(0).IsDeath() );


		// Counted in frames, not seconds, so the length of this pause depends on frame rate, not
		// on Time.timeScale.
		do
		{
			endCnt++;
			yield return null;
		}
		while( endCnt < 60 );

		mBattleManager.SetClearOnlyEffect();

		yield return new WaitForSeconds( 3.5f );

		MyCommentObject.transform.localPosition = new Vector3( 0f, -180f, 0f );
		MyCommentObject.SetActive( true );						// コメント
		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "お見事です……。\r\nさすがは召喚士の血を継ぐ者……";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		MyCommentChara.spriteName = "tx_tuto_navichara";		// キャラ：ミンティー
		MyCommentLabel.text = "いま一度戦うための備えをしましょう。\r\nあなたが求める英雄を、ここに……！";

		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );


		// タッチ保留
		do
		{
			yield return null;
		}
		while ( !BattleInput.GetTouchDown( 0 ) );

		// --------- フレーズ移動 -----------
		MyPhaseEnumerator = null;
		MyPhase = TUTORIAL_PHASE.THE_END;
	}


	/// <summary>
	/// 第6フェイズ内容：終了、演出後遷移後
	/// </summary>
	private IEnumerator TheEndPhase()
	{
		// FadeOut raises the fade alpha to 1, and FadeManager's Update then switches to WAIT;
		// isWait becomes true only then, so the scene is hidden before it is torn down.
		CommonUIRoot.Instance.isFade = true;
		FadeManager.Instance.FadeOut();

		do
		{
			yield return null;
		}
		while( !FadeManager.Instance.isWait );

		// だるまシーン削除
		Destroy( mBattleManager.mBattleRoot.gameObject );
		// Unused assets are released after the battle root is destroyed, and the time scale is set
		// back to 1 before the next scene loads.
		Resources.UnloadUnusedAssets();
		Time.timeScale = 1.0f;

		// Category 999 goes to BattleEndScene with MyPage as the next scene. Any other category
		// saves the BATTLE_END tutorial state and loads the Tutorial scene.
		if ( dataContainer.QuestInfo.category != 999 )
		{
			// チュートリアル戦闘終了状態に変更して保存
			Global.Save_TutorialPhase( Global.TUTORIAL_STATE.BATTLE_END );

			// スキップ時にセーブするだけセーブして、メインシーンをお引取り願う
			SceneManager.LoadScene( "Tutorial" );
		}
		else
		{
			BattleData.StoryStartFlag = false;
			BattleData.NextSceneName = "MyPage";
			SceneManager.LoadScene( "BattleEndScene" );
		}
	}


	/// <summary>
	/// 味方のお留守番メソット
	/// </summary>
	private void PlayerAuto( bool flg )
	{
		// Always loops over five player slots and skips units with HP of 0 or less. True resets a
		// unit and starts its attack; false puts it into select-wait.
		for ( int a = 0; a < 5; a++ )
		{
			if ( mBattleManager.GetPlayerUnit( a ).GetHp() > 0 )
			{
				if ( flg )
				{
					mBattleManager.GetPlayerUnit( a ).ResetState();
					mBattleManager.GetPlayerUnit( a ).SetAttackStart( 0 );
				}
				else
				{
					mBattleManager.GetPlayerUnit( a ).ContinueSelectWait();
				}
			}
		}
	}


	/// <summary>
	/// 敵のお留守番メソット
	/// </summary>
	private void EnemyAuto( bool flg )
	{
		// Uses the manager's enemy count and skips enemies with HP of 0 or less. True only resets
		// state and starts no attack, unlike PlayerAuto.
		for ( int a = 0; a < mBattleManager.GetEnemyCount(); a++ )
		{
			if ( mBattleManager.GetEnemyUnit( a ).GetHp() > 0 )
			{
				if ( flg )
				{
					mBattleManager.GetEnemyUnit( a ).ResetState();
				}
				else
				{
					mBattleManager.GetEnemyUnit( a ).ContinueSelectWait();
				}
			}
		}
	}

	/// <summary>
	/// BOSS敵のお留守番メソット
	/// </summary>
	private void BossAuto( bool flg )
	{
		// Unlike the other two, it has no HP check, so defeated bosses also receive the calls.
		for ( int a = 0; a < mBattleManager.GetBossCount(); a++ )
		{
			if ( flg )
			{
				mBattleManager.GetBossUnit( a ).ResetState();
			}
			else
			{
				mBattleManager.GetBossUnit( a ).ContinueSelectWait();
			}
		}
	}

	/// <summary>
	/// ゲーム景色上に配置するためのポジション位置
	/// </summary>
	/// <param name="pos_x">X position.</param>
	/// <param name="pos_y">Y position.</param>
	private Vector3 SetPosition( float pos_x, float pos_y )
	{
		// Adds the main panel's offset to the position, then multiplies both axes by the fixed
		// scale. For example, x 100 with the panel at -40 gives 60 × 1.1594203 ≈ 69.57.
		float scale = 1.1594203f;
		Vector3 vec;
		vec = new Vector3();

		vec.x = pos_x + mBattleManager.GetPanelMainTransform().localPosition.x;
		vec.y = pos_y + mBattleManager.GetPanelMainTransform().localPosition.y;

		vec.x *= scale;
		vec.y *= scale;

		return vec;
	}

	//--------------------------------------------
	// Unityイベント関数
	//--------------------------------------------
	void Awake()
	{
		// Runs before Update, so the overlay is set to its first state before any readiness check.
		mMapInitFlag = false;

		// 初期化
		PhaseInitialize();
	}


	void Start()
	{
		// Find returns null when no object named TouchManager exists, and the .transform access
		// would then throw.
		mTouchManager = GameObject.Find( "TouchManager" ).transform.GetComponent<TouchManager>();
	}


	void Update()
	{
		// 準備完了
		if ( !mMapInitFlag )
		{
			// All four conditions must hold in the same frame; until then Update returns early, so
			// neither skip nor phases run.
			if ( mBattleManager.GetMapCreatedFlag() && mBattleManager.GetGeneralSetFlag() && mBattleManager.GetGameSceneEffect().IsEndFlag() && mBattleManager.IsGameStartInitEnd() )
			{
				mMapInitFlag = true;
			}
			// 処理の停止
			else
			{
				return;
			}
		}


		// スキップボタンは終了フェイズに属さない
		if ( MyTutoSkipButton.IsSkip() )
		{
			// During THE_END a skip is ignored, so the fade and scene load are never restarted.
			if ( MyPhase != TUTORIAL_PHASE.THE_END )
			{
				mBattleManager.GetAudioManager().PlaySe( 13 );

				// その時のコルーチン破棄
				if ( MyPhaseEnumerator != null )
				{
					// Stops the exact enumerator that was started, so only the current phase is
					// cancelled.
					StopCoroutine( MyPhaseEnumerator );
				}

				MyPhaseEnumerator = null;
				MyPhase = TUTORIAL_PHASE.THE_END;
			}
		}


		// 今の状態を格納
		if ( MyPhaseEnumerator == null )
		{
			// A new coroutine starts only when none is held, so at most one phase runs at a time.
			switch ( MyPhase )
			{
				case TUTORIAL_PHASE.THE_1: MyPhaseEnumerator = The1Phase(); break;
				case TUTORIAL_PHASE.THE_2: MyPhaseEnumerator = The2Phase(); break;
				case TUTORIAL_PHASE.THE_3: MyPhaseEnumerator = The3Phase(); break;
				case TUTORIAL_PHASE.THE_4: MyPhaseEnumerator = The4Phase(); break;
				case TUTORIAL_PHASE.THE_5: MyPhaseEnumerator = The5Phase(); break;
				case TUTORIAL_PHASE.THE_END: MyPhaseEnumerator = TheEndPhase(); break;
			}

			// 今の状態を開始
			if ( MyPhaseEnumerator != null )
			{
				StartCoroutine( MyPhaseEnumerator );
			}
		}
	}


	/// <summary>
	/// If the object was deactivated, Unity has already stopped its coroutines; clearing the
	/// reference lets Update start the current phase again from its beginning.
	/// </summary>
	void OnEnable()
	{
		MyPhaseEnumerator = null;
	}
}
