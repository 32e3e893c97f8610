/*
 * Plays the gacha draw sequence as a per-frame state machine. Update dispatches on subTask and
 * then always runs setCameraPos. A single draw goes Wait, Ready, PalyWaitEffect, WaitJewel,
 * OnJewel, PullJewel, ReleaseJewel, End and Release, which restores the main camera and destroys
 * the object. A multi draw branches after the pull into MultiRelease, MultiReady and MultiMagic,
 * stepping through dataContainer.GachaResultList by multiListNo, with NextGachaAnim moving to the
 * next entry. The saved camera state, the spawned effect clones and the isPlay and isRelease flags
 * are shared across states, and public hooks create or remove effects from outside.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaScene : MonoBehaviour {

	/// <summary>
	/// The states Update switches on. The declaration order is not the play order, and Max is never
	/// assigned in this class.
	/// </summary>
	private enum SubTask
	{
		Wait,
		Ready,
		PalyWaitEffect,
		WaitJewel,
		OnJewel,
		PullJewel,
		ReleaseJewel,
		End,
		Release,
		MultiRelease,
		MultiReady,
		MultiMagic,
		Max
	}

	private SubTask subTask;

	//out:レアリティ
	private enum Rarity
	{
		None,
		Blue,
		Gold,
		Rainbow,
		New,
		MultiGold,
		MultiRainbow,
		MultiGoldBreakW,
		MultiGoldBreakB,
		MultiGoldR,
		MultiRaindowBreakN,
		MultiNew,
		Max
	}

	/// <summary>
	/// Set from outside via setRarity, or by multiReady for each multi-draw item. playMagicEffect
	/// may rewrite it from New to Rainbow.
	/// </summary>
	public int rarity;

	//out:ステージ
	public GameObject stageModel;

	//out:宝玉
	public GameObject jewelModel;

	//out:arrowUI
	public GameObject arrowUI;

	//out:煙エフェクト
	public GameObject effectSmork;

	//out:フェードエフェクト
	public GameObject effectWhiteOut;

	//out:待機エフェクト
	public GameObject effectJewelWait;

	//out:溜めエフェクト
	public GameObject effectJewelPull;

	/// <summary>
	/// Instances cloned from the prefab fields above, kept so later states can destroy exactly what
	/// they spawned.
	/// </summary>
	private GameObject effectSmorkClone;
	private GameObject effectWhiteOutClone;
	private GameObject effectJewelWaitClone;
	private GameObject effectJewelPullClone;

	//out:排出エフェクトブルー
	public GameObject blueEffect;
	//out:排出エフェクトゴールド
	public GameObject goldEffect;
	//out:排出エフェクトレインボー
	public GameObject rainbowEffect;
	//out:排出エフェクトNEW
	public GameObject newEffect;

	//out:複数回ガチャの矢印
	// 10連ゴールド
	public GameObject multiGoldEffect;
	// 10連レインボー
	public GameObject multiRainbowEffect;
	// 10連ゴールド（天井）（金枠確定）
	public GameObject multiGoldBreakWEffect;
	// 10連ゴールド（天井）（虹枠確定）
	public GameObject multiGoldBreakBEffect;
	// 10連ゴールドレインボー
	public GameObject multiGoldREffect;
	// 10連ゴールドレインボー
	public GameObject multiRainbowBreakNEffect;
	// 10連ゴールドNEW
	public GameObject multiNewEffect;

	//フレンド演出
	public bool friendFlag;

	/// <summary>
	/// Created by playMagicEffect. multiMagic does nothing while this is null, so a multi draw
	/// cannot advance until that method has run.
	/// </summary>
	private GameObject magicEffectClone;

	//コントロールするカメラのトランスフォーム
	public GameObject cameraCtrl;

	//外のカメラのコンポーネント
	private Camera cameraMain;

	//元々のメインカメラの位置情報、回転情報、fieldofview、nearclipplane
	private Vector3 prevMainCemaraPos;
	/// <summary>
	/// Captured in ready before the main camera is overwritten, and written back in release.
	/// </summary>
	private Quaternion prevMainCemaraRot;
	private float prevMainCemaraFieldOfView;
	private float prevMainCemaraNearClipPlane;

	//cameraCtrlの初期設定位置、回転角、fieldofview、nearclipplane
	public float cameraPosX;
	public float cameraPosY;
	public float cameraPosZ;
	public float cameraRotX;
	public float cameraRotY;
	public float cameraRotZ;
	public float fieldOfView;
	public float nearClip;

	//in:宝玉を引っ張る基準
	public float movement;
	//in:宝玉タッチ開始座標
	private Vector2 touchPositionFirst = new Vector2(0,0);

	//:振動用の変数
	private bool isShake;
	/// <summary>
	/// Maximum offset length per shake cycle. The offset is scaled by 2/shakeTime, so with 0.7 and
	/// shakeTime 2 the offset is at most 0.7.
	/// </summary>
	public float shakeAmount = 0.7f;   //揺れ幅
	private Vector3 shakeAmountFrame;  //揺れ基本量
	private Vector3 shakeRand;    //基本量以外の揺れ幅
	/// <summary>
	/// Frames per shake cycle. It is also a divisor in setCameraPos, which is why ready replaces
	/// values below 1 with 2.
	/// </summary>
	public int shakeTime = 2;    //1回の差
	/// <summary>
	/// Frame index within a cycle at which the offset flips from being added to being subtracted.
	/// It is recomputed as shakeTime/2 at the start of each cycle.
	/// </summary>
	private int halfshakeTime = 1;
	/// <summary>
	/// Frames already spent in the current cycle. ready sets it to shakeTime so that the first
	/// shaking frame starts a new cycle.
	/// </summary>
	private int count;           //数を数える

	//エフェクト管理用のリスト
	private List<GameObject> Effects = new List<GameObject>();

	/// <summary>
	/// Set by playGacha. wait polls it to leave the Wait state.
	/// </summary>
	private bool isPlay;		//演出開始のフラグ
	/// <summary>
	/// Set by releaseGacha. end waits for it before tearing down. GachaSceneManager.Initilaize sets
	/// it up front, so a scene prepared there passes through End on its first frame.
	/// </summary>
	private bool isRelease;		//演出スキップのフラグ

	/// <summary>
	/// Invoked once in release, and also after each non-final item in multiMagic.
	/// </summary>
	public System.Action effectComplete;

	private int pullSE;			//引っ張るSEのインスタンスID
	/// <summary>
	/// A value of -1 acts as a marker: NextGachaAnim sets it, so multiReady neither stops a sound
	/// nor fades in again for later items.
	/// </summary>
	private int throwSe;		//投げ出すSEのインスタンスID

	/// <summary>
	/// While true, waitJewel ignores touches.
	/// </summary>
	public bool isTutorialWait = false;

	/// <summary>
	/// Index into dataContainer.GachaResultList. multiRelease resets it to 0 and NextGachaAnim
	/// increments it.
	/// </summary>
	public int multiListNo;
	/// <summary>
	/// An absolute Time.time deadline, 1.8 seconds after the jewel is released.
	/// </summary>
	public float multiReleaseTime;

	/// <summary>
	/// Called every time multiReady runs, once per multi-draw item.
	/// </summary>
	public System.Action OnSkipDraw;

	// Use this for initialization
	void Start () {
		//初期化
		subTask = SubTask.Wait;
	}
	
	// Update is called once per frame
	void Update () {
		// setCameraPos runs after the state step, so any camera changes made by the state are
		// visible in the same frame.
		switch( subTask )
		{
		case SubTask.Wait:
			wait();
			break;
		case SubTask.Ready:
			ready();
			break;
		case SubTask.PalyWaitEffect:
			palyWaitEffect();
			break;
		case SubTask.WaitJewel:
			waitJewel();
			break;
		case SubTask.OnJewel:
			onJewel();
			break;
		case SubTask.PullJewel:
			pullJewel();
			break;
		case SubTask.ReleaseJewel:
			releaseJewel();
			break;
		case SubTask.End:
			end();
			break;
		case SubTask.Release:
			release();
			break;
		case SubTask.MultiRelease :
			multiRelease();
			break;
		case SubTask.MultiReady :
			multiReady();
			break;
		case SubTask.MultiMagic :
			multiMagic();
			break;
		default:
			break;
		}
		setCameraPos();
	}

	/**
	 * 演出スタートの待機状態
	 */
	public void wait()
	{
		// The BGM starts only once, because the state moves on the first frame isPlay is seen.
		if (isPlay) {
			subTask = SubTask.Ready;
			CommonAudio.PlayBGM( CommonAudio.BGM.GACHA_THEME );
		}
	}

	/**
	 * 各オブジェクトの初期化
	 */
	private void ready()
	{
		// Only used when setCamera was not called beforehand.
		if (cameraMain == null) {
			cameraMain = GameObject.Find("Main Camera").GetComponent<Camera>();
		}

		//カメラの向きを補正
		float rotX = cameraRotX+180;
		if(rotX >= 360){
			rotX -= 360;
		}
		float rotZ = cameraRotZ+180;
		if (rotZ >= 360) {
			rotZ -= 360;
		}

		//cameraCtrlにOBJファイルで置いた位置、回転角を代入
		cameraCtrl.transform.position = new Vector3(cameraPosX,cameraPosY,cameraPosZ);
		cameraCtrl.transform.rotation = Quaternion.Euler(cameraRotX, cameraRotY, cameraRotZ);
		//メインの位置情報、回転情報の初期情報を退避
		prevMainCemaraPos = cameraMain.transform.position;
		prevMainCemaraRot = cameraMain.transform.rotation;
		prevMainCemaraFieldOfView = cameraMain.fieldOfView;
		prevMainCemaraNearClipPlane = cameraMain.nearClipPlane;
		//メインのカメラをcameraCtrlに合わせる
		cameraMain.transform.position = cameraCtrl.transform.position;
		cameraMain.transform.rotation = Quaternion.Euler(rotX, cameraRotY, rotZ);
		cameraMain.fieldOfView = fieldOfView;
		cameraMain.nearClipPlane = nearClip;

		//:宝玉バイブレーション用の設定
		if (shakeTime < 1) {
			shakeTime = 2;
		}
		count = shakeTime;
		//:バイブレーション用パラメータ調整終わり

		//ステージを表示
		stageModel.SetActive(true);
		//宝玉を表示
		jewelModel.SetActive(true);
		//arrowUIを表示
		arrowUI.SetActive(true);

		//次の演出へ
		subTask = SubTask.PalyWaitEffect;
	}

	/**
	 * 宝玉のオンになる前の煙、本体の出現
	 */
	private void palyWaitEffect()
	{
		//煙のエフェクトを登録
		effectSmorkClone = Instantiate( effectSmork );
		//待機エフェクトの表示
		effectJewelWaitClone = Instantiate( effectJewelWait, jewelModel.transform.position, Quaternion.identity );
		effectJewelWaitClone.transform.parent = jewelModel.transform;

		subTask = SubTask.WaitJewel;

		return;
	}

	/**
	 * 宝玉がオンになってタッチを待つ状態
	 */
	private void waitJewel()
	{
		//チュートリアル用ガードON
		if( isTutorialWait )
		{
			return;
		}

		//タッチを判定
		if (Input.touchCount > 0)
		{
			//タッチ開始時の座標を取得
			Touch touch = Input.GetTouch(0);
			touchPositionFirst = touch.position;

			subTask = SubTask.OnJewel;
		}
	}

	/**
	 * 宝玉をタッチ中
	 */
	private void onJewel()
	{
		//タッチがない場合
		if( Input.touchCount == 0 )
		{
			return;
		}

		//現在のタッチ座標を取得
		Touch touch = Input.GetTouch(0);
		Vector2 touchPositionLast = touch.position;

		//down判定
		if (touchPositionFirst.y - touchPositionLast.y > movement)
		{
			//touchPositionFirstリセット
			touchPositionFirst = Input.mousePosition;

			//カメラを引かせる
			cameraCtrl.GetComponent<Animation>().Play("PullCamera");
			//宝玉を引く
			jewelModel.GetComponent<Animator>().SetTrigger("onPull");

			//待機エフェクトの削除
			Destroy( effectJewelWaitClone );

			//宝玉の引くエフェクトを表示
			effectJewelPullClone = Instantiate( effectJewelPull, jewelModel.transform.position, Quaternion.identity );
			effectJewelPullClone.transform.parent = jewelModel.transform;

			//振動開始
			isShake = true;

			//矢印表示OFF
			arrowUI.SetActive(false);

			subTask = SubTask.PullJewel;

			pullSE = CommonAudio.PlaySE( CommonAudio.SE.GACHA_PULL );
		}
		else if( touch.phase == TouchPhase.Ended )
		{
			subTask = SubTask.WaitJewel;
		}
	}

	/**
	 * 宝玉を引くアニメーション中
	 */
	private void pullJewel()
	{
		//タッチ外しているか判定
		if( Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Ended )
		{
			//戻りモーションを再生
			cameraCtrl.GetComponent<Animation>().Stop("PullCamera");
			cameraCtrl.GetComponent<Animation>().Play("ReleaseCamera");
			//宝玉を戻す
			jewelModel.GetComponent<Animator>().CrossFadeInFixedTime("jewelRelease",0.1f);
			subTask = SubTask.ReleaseJewel;

			//振動停止
			isShake = false;

			//SEの処理
			throwSe = CommonAudio.PlaySE( CommonAudio.SE.GACHA_THROW );
			CommonAudio.StopSE( pullSE );
			
			// The multi path needs more than one result, a non-null UserBase and a non-friend
			// draw. It skips this object's "Effect" animation and waits 1.8 seconds in
			// MultiRelease instead.
			if( ( dataContainer.GachaResultList.Length > 1 ) && ( dataContainer.UserBase != null ) && ( !friendFlag ) )
			{
				multiReleaseTime = Time.time + 1.8f;
				subTask = SubTask.MultiRelease;
			} else {
				//進行アニメーション開始
				GetComponent<Animator>().enabled = true;
				GetComponent<Animation>().enabled = true;
				GetComponent<Animation>().Play("Effect");
			}
		}
	}

	/**
	 * 宝玉を放出させたことによってエフェクトを発生させる
	 */
	private void releaseJewel()
	{
		//アニメーション中か判定
		if(!cameraCtrl.GetComponent<Animation>().isPlaying)
		{
			Debug.Log( "Gacha Scene releaseJewel" + Time.realtimeSinceStartup.ToString() );

			Destroy( effectJewelPullClone );
			subTask = SubTask.End;
		}
	}

	/**
	 * 演出が終わるのを待つ状態
	 */
	private void end( bool bgm = true )
	{
		//リリースのフラグを確認
		if( isRelease )
		{
			//エフェクトを削除
			foreach( GameObject Effect in Effects ) {
				Destroy( Effect );
			}
			deleteSmorkEffect();
			deleteMagicEffect();
			subTask = SubTask.Release;

			//BGM再生
			if( bgm )
			{
				CommonAudio.StopBGM();
				CommonAudio.PlayBGM( CommonAudio.BGM.COMMON_THEME );
			}
		}
	}

	/**
	 * リリース処理
	 */
	private void release()
	{
		Debug.Log( "Gacha Release" + Time.realtimeSinceStartup.ToString() );

		//カメラを元に戻す
		cameraMain.transform.position = prevMainCemaraPos;
		cameraMain.transform.rotation = prevMainCemaraRot;
		cameraMain.fieldOfView = prevMainCemaraFieldOfView;
		cameraMain.nearClipPlane = prevMainCemaraNearClipPlane;

		/* メインに返す前に何かエフェクトを動作させる場合ここ */
		if( effectComplete != null ) {
			effectComplete();
		}

		//ここが最後
		if( isRelease ) {
			Destroy( effectWhiteOutClone );
		}
		Destroy( this.gameObject );
	}

	/**
	 * 複数の発動に関する待機
	 */
	private void multiRelease()
	{
		// Once the deadline passes, a 0.4-second white fade-out starts and the list index is reset
		// for the first item.
		if (multiReleaseTime < Time.time) 
		{
			//フェードスタート
			FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
			FadeManager.Instance.FadeOut( 0.4f );
			multiListNo = 0;	//リストナンバーの移動
			//複数用のギミックをON
			subTask = SubTask.MultiReady;
		}
	}
	
	/// <summary>
	/// Proceeds when the fade has finished, or immediately when NextGachaAnim forces it. It
	/// re-shows the stage, hides the jewel, starts the multi animations and picks a Rarity for the
	/// current result.
	/// </summary>
	private void multiReady( bool bForce = false )
	{
		if ( bForce || FadeManager.Instance.isEnd )
		{
			//SEを止める
			if (throwSe != -1) 
			{
				CommonAudio.StopSE( throwSe );
				FadeManager.Instance.Set( FadeManager.FadeColor.WHITE );
				FadeManager.Instance.FadeIn( 0.4f );
			}

			// スキップで描画を消したタイミングで何かするコールバック
			if( OnSkipDraw != null ) {
				OnSkipDraw();
			}

			//正面のエフェクトを削除
			if (effectSmorkClone != null) 
			{
				deleteSmorkEffect();
			}

			//表示関連
			gameObject.SetActive(true);
			stageModel.SetActive(true);
			jewelModel.SetActive(false);
			arrowUI.SetActive(false);
			//アニメーション関連
			GetComponent<Animator>().enabled = true;
			GetComponent<Animation>().enabled = false;
			GetComponent<Animator>().Play("Base Layer.MultiEffect");
			// カメラの演出
			cameraCtrl.GetComponent<Animation>().Play("MultiCamera");
			
			//レアリティ
			int rarity_ = dataContainer.GachaResultList[multiListNo].gacha_rarity;
			
			//ランダム用シード値更新
			Random.seed = (int)Time.time;
			
			if( rarity_ <= 1)
			{
				rarity = (int)Rarity.MultiGold;
			}
			else
			{
				if ( rarity_ >= 5)
				{
					//十分の一でプラチナ
					if (Random.Range(0, 10) == 0)
					{
						rarity = (int)Rarity.MultiRainbow;
					}
					else
					{
						//半分でレインボー
						if (Random.Range(0, 2) == 0)
						{
							rarity = (int)Rarity.MultiRaindowBreakN;
						}
						else
						{
							rarity = (int)Rarity.MultiNew;
						}
					}
				}
				else
				{
					switch (rarity_)
					{
					case 2:
						rarity = (int)Rarity.MultiGold;
						break;
					case 3:
						int kind = Random.Range(0,3);
						if (kind == 0)
						{
							rarity = (int)Rarity.MultiGold;
						}
						else if (kind == 1)
						{
							rarity = (int)Rarity.MultiGoldBreakW;
						}
						else
						{
							rarity = (int)Rarity.MultiGoldBreakB;
						}
						break;
					case 4:
						//半分でゴールド
						if (Random.Range(0, 2) == 0)
						{
							rarity = (int)Rarity.MultiRainbow;
						}
						else
						{
							rarity = (int)Rarity.MultiGoldR;
						}
						break;
					}
				}
			}
			
			subTask = SubTask.MultiMagic;
		}
	}

	/**
	 * 複数用のギミック
	 */
	private void multiMagic()
	{
		// normalizedTime above 1 means the magic effect's current layer-0 state has played through
		// once.
		if ( magicEffectClone != null ) 
		{
			Animator animator = magicEffectClone.GetComponent<Animator>();
			AnimatorStateInfo animationState = animator.GetCurrentAnimatorStateInfo( 0 );
			
			if (animationState.normalizedTime > 1)
			{
				//最後のアニメーション再生が終わったかどうかの判定
				if (multiListNo + 1 >= dataContainer.GachaResultList.Length)
				{
					ForceRelease( false );
				}
				else
				{
					//次のアニメーション再生への準備
					
					//エフェクトの削除
					foreach( GameObject Effect in Effects ) {
						Destroy( Effect );
					}
					deleteSmorkEffect();
					deleteMagicEffect();
					Destroy( effectWhiteOutClone );
					
					// コールバック
					if( effectComplete != null ) {
						effectComplete();
					}
					
					//演出を止める
					gameObject.SetActive(false);
				}
			}
		}
	}

	/**
	 * カメラの位置情報を調整
	 */
	private void setCameraPos()
	{
		//外のカメラがまだ準備されていない場合は何もしない
		if (cameraMain == null) {
			return;
		}

		//瓶移動時
		if (cameraCtrl.GetComponent<Animation>().isPlaying) {
			//カメラの向きを補正
			float rotX = cameraCtrl.transform.eulerAngles.x + 180;
			if (rotX >= 360) {
				rotX -= 360;
			}
			float rotZ = cameraCtrl.transform.eulerAngles.z + 180;
			if (rotZ >= 360) {
				rotZ -= 360;
			}
			cameraMain.transform.position = cameraCtrl.transform.localPosition;
			cameraMain.transform.rotation = Quaternion.Euler(rotX, cameraCtrl.transform.eulerAngles.y, rotZ);
		//振動時
		} else if (isShake) {
			// With shakeTime 2, halfshakeTime is 1. The first frame of a cycle adds a new random
			// offset; the next frame subtracts it, returning the camera to where it started.
			if (count < shakeTime) {
				if(count < halfshakeTime)
				{
					Vector3 nowShake = cameraMain.transform.position + shakeAmountFrame;
					cameraMain.transform.position = nowShake;
					count++;
				}
				else
				{
					Vector3 nowShake = cameraMain.transform.position - shakeAmountFrame;
					cameraMain.transform.position = nowShake;
					count++;
				}
			}
			else
			{
				// Each new cycle picks a fresh random direction and sets count to 1, because this
				// frame already applied the first half.
				halfshakeTime = shakeTime/2;
				shakeAmountFrame = Random.insideUnitSphere * shakeAmount * 2/shakeTime;
				Vector3 nowShake = cameraMain.transform.position + shakeAmountFrame;
				cameraMain.transform.position = nowShake;
				count = 1;
			}
		}

		/** オフの時は通常の位置情報をメインカメラに適用させる必要が無いのでここでは幕 **/
	}

	/**
	 * パーティクルの再生
	 * @param prefab 実行するパーティクルのプレファブ
	 */
	public void playEffect( GameObject prefab )
	{
		// Tracked in Effects so the teardown paths can destroy every instance spawned this way.
		Effects.Add(Instantiate( prefab ));
	}

	/**
	 * エフェクトを削除する
	 */
	public void deleteSmorkEffect()
	{
		Destroy( effectSmorkClone );
	}

	/**
	 * 排出エフェクトパーティクルの再生
	 */
	public void playMagicEffect()
	{
		GameObject prefab = null;

		// Only the single-draw rarities play GACHA_CIRCLE here. For New, 1 in 10 is upgraded to
		// the rainbow effect and rarity is rewritten to Rainbow.
		switch( (Rarity)rarity )
		{
		case Rarity.Blue:
			prefab = blueEffect;
			CommonAudio.PlaySE( CommonAudio.SE.GACHA_CIRCLE );
			break;
		case Rarity.Gold:
			prefab = goldEffect;
			CommonAudio.PlaySE( CommonAudio.SE.GACHA_CIRCLE );
			break;
		case Rarity.Rainbow:
			prefab = rainbowEffect;
			CommonAudio.PlaySE( CommonAudio.SE.GACHA_CIRCLE );
			break;
		case Rarity.New:
			if (Random.Range(0, 10) == 0)
			{
				prefab = rainbowEffect;
				CommonAudio.PlaySE( CommonAudio.SE.GACHA_CIRCLE );
				rarity = (int)Rarity.Rainbow;
			} else {
				prefab = newEffect;
			}
			break;
		case Rarity.MultiGold:
			prefab = multiGoldEffect;
			break;
		case Rarity.MultiRainbow:
			prefab = multiRainbowEffect;
			break;
		case Rarity.MultiGoldBreakW:
			prefab = multiGoldBreakWEffect;
			break;
		case Rarity.MultiGoldBreakB:
			prefab = multiGoldBreakBEffect;
			break;
		case Rarity.MultiGoldR:
			prefab = multiGoldREffect;
			break;
		case Rarity.MultiRaindowBreakN:
			prefab = multiRainbowBreakNEffect;
			break;
		case Rarity.MultiNew:
			prefab = multiNewEffect;
			break;
		default:
			break;
		}

		// Spawned at the world origin, not at the jewel.
		magicEffectClone = Instantiate( prefab, new Vector3(0,0,0), Quaternion.identity);

		//複数回演出再生時のSE音量調節
		if ((rarity >= (int)Rarity.MultiGold && rarity <= (int)Rarity.MultiNew) || 
		    rarity == (int)Rarity.New )
		{
			//ゲートのSE
			AudioSource[] gateSE = magicEffectClone.GetComponentsInChildren<AudioSource>(true);
			if( gateSE != null )
			{
				// GetComponentsInChildren(true) also returns inactive children, so sources that
				// activate later still get the SE volume.
				foreach( AudioSource se in gateSE)
				{
					se.volume = CommonAudio.GetSeVolume();
				}
			}
		}
		
	}

	/**
	 * 排出エフェクトパーティクルの削除
	 */
	public void deleteMagicEffect()
	{
		Destroy(magicEffectClone);
	}

	/**
	 * フェードアウトエフェクトの再生
	 */
	public void playWhiteOut()
	{
		effectWhiteOutClone = Instantiate( effectWhiteOut );
	}
	
	/**
	 * 宝玉を消す
	 */
	public void deleteJewel()
	{
		jewelModel.SetActive(false);
	}
	
	/**
	 * 演出を開始する
	 */
	public void playGacha()
	{
		isPlay = true;
	}

	/**
	 * 演出をリリースする
	 */
	public void releaseGacha()
	{
		isRelease = true;
	}
	
	/**
	 * 放出されるオブジェクトのランクをセット
	 */
	public void setRarity( int cardRarity )
	{
		this.rarity = cardRarity;
	}

	/**
	 * カメラのポインタをセット
	 */
	public void setCamera( Camera mainCamera )
	{
		this.cameraMain = mainCamera;
	}

	/// <summary>
	/// Runs the End and Release steps in one call, whatever the current state. release destroys the
	/// object, so nothing else may be called on it afterwards.
	/// </summary>
	public void ForceRelease( bool bgm=true )
	{
		releaseGacha();
		end( bgm );
		release();
	}

	/// <summary>
	/// Destroys the effects and this object without restoring the camera or invoking
	/// effectComplete.
	/// </summary>
	public void ForceReleaseOnly()
	{
		//エフェクトを削除
		foreach( GameObject Effect in Effects ) {
			Destroy( Effect );
		}
		deleteSmorkEffect();
		deleteMagicEffect();
		Destroy( effectWhiteOutClone );
		Destroy( this.gameObject );
	}

	/// <summary>
	/// Advances to the next result and forces multiReady without waiting for a fade. Setting
	/// throwSe to -1 suppresses the sound stop and fade-in.
	/// </summary>
	public void NextGachaAnim()
	{
		//リストナンバーの移動
		multiListNo++;
		//複数用のギミックをON
		//SEを止める
		throwSe = -1;
		multiReady(true);
	}

	public int GetListNo()
	{
		return multiListNo;
	}
}
