/*
 * Shows a single full-screen fade sprite that survives as the one shared instance. FadeOut tweens
 * alpha from 0 to 1, and Update then switches to WAIT, which keeps the sprite opaque with its
 * tween removed. FadeIn tweens from 1 to 0, and Update calls End once the tween stops, which hides
 * the object. Init reactivates the object before each fade, because End deactivates it and its
 * Update stops running.
 */
using UnityEngine;

/// <summary>
/// フェードマネージャー
/// シーン移動時に毎度フェードさせるのは面倒なのでUIの最後に置いておくマネージャー。（Prefab化してぶん投げ出来物。プロジェクトを跨いでもOK。）
///
/// ※削除禁止
/// </summary>
public class FadeManager : MonoBehaviour
{
	public enum FadeColor
	{
		BLACK,			// 黒
		WHITE,			// 白
	}

	public enum State
	{
		NONE,
		IN,
		OUT,
		WAIT
	}


	/// <summary>
	/// Holds the first instance that ran Awake; any later copy destroys itself, and OnDestroy
	/// clears the field only for this instance.
	/// </summary>
	private static FadeManager	MyInstance = null;		// インスタンス

	[SerializeField]
	private UI2DSprite		MyFadeSprite;			// フェード用スプライト

	private State			MyState;				// 現在の状態

	private float			MyFadeSecond;			// フェードカウント

	private TweenAlpha		MyTweenAlpha;			// tween保管


	public static FadeManager Instance										// インスタンス取得
	{
		get
		{
			return MyInstance;
		}
	}

	public State hasState													// ステート状態を取得
	{
		get
		{
			return MyState;
		}
	}

	public int hasDepth														// フェードの深さ
	{
		get
		{
			return MyFadeSprite.depth;
		}
		set
		{
			MyFadeSprite.depth = value;
		}
	}

	/// <summary>
	/// True when no tween was ever started, so FadeIn counts as finished as soon as its tween
	/// disables itself.
	/// </summary>
	public bool isEnd														// tweenの終了を取得
	{
		get
		{
			if ( MyTweenAlpha == null )
			{
				return true;
			}

			return MyTweenAlpha.enabled == false;
		}
	}

	public bool isFade														// フェード中であるか
	{
		get
		{
			if ( MyTweenAlpha == null )
			{
				return false;
			}

			return MyTweenAlpha.enabled;
		}
	}

	public bool isActive													// 作動中であるか〈a>0〉
	{
		get
		{
			return MyFadeSprite.color.a > 0;
		}
	}

	public bool isWait														// 待機中
	{
		get
		{
			return MyState == State.WAIT;
		}
	}



	/// <summary>
	/// フェードの初期化
	/// </summary>
	/// <param name="color"></param>
	public void Set( FadeColor color )
	{
		switch ( color )
		{
			case FadeColor.BLACK:
			MyFadeSprite.color = new Color( 0, 0, 0, 0 );
			break;

			case FadeColor.WHITE:
			MyFadeSprite.color = new Color( 255, 255, 255, 0 );
			break;
		}
	}

	/// <summary>
	/// フェード：待機
	/// </summary>
	public void Wait( bool flg )
	{
		if ( flg )
		{
			_Wait();
		}
		else
		{
			End();
		}
	}


	/// <summary>
	/// フェードイン
	/// </summary>
	/// <param name="sec"></param>
	public void FadeIn( float sec = 0.4f )
	{
		_FadeIn( sec );
	}


	/// <summary>
	/// フェードアウト
	/// </summary>
	/// <param name="sec"></param>
	public void FadeOut( float sec = 0.4f )
	{
		_FadeOut( sec );
	}




	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		// サイズ固定
		MyFadeSprite.width = 1363;
		MyFadeSprite.height = 768;

		// Needed because End deactivates the object; without this, Update would not run and the
		// fade would never finish.
		gameObject.SetActive( true );
	}

	/// <summary>
	/// 終了
	/// </summary>
	private void End()
	{
		MyState = State.NONE;

		gameObject.SetActive( false );
	}

	/// <summary>
	/// フェードの動き
	/// </summary>
	private void _Fade( float alpha )
	{
		MyFadeSprite.color = new Color( MyFadeSprite.color.r, MyFadeSprite.color.g, MyFadeSprite.color.b, alpha );
	}

	/// <summary>
	/// フェード：待機
	/// </summary>
	private void _Wait()
	{
		Init();
		_Fade( 1f );

		{
			// Removing the tween stops it from changing alpha, so the sprite stays fully opaque
			// while waiting.
			TweenAlpha tween = MyFadeSprite.gameObject.GetComponent<TweenAlpha>();

			if ( tween != null )
			{
				Destroy( tween );
			}
		}

		MyState = State.WAIT;
	}

	/// <summary>
	/// フェードイン
	/// </summary>
	/// <param name="sec"></param>
	private void _FadeIn( float sec )
	{
		Init();
		_Fade( 1f );

		MyTweenAlpha = TweenAlpha.Begin( MyFadeSprite.gameObject, sec, 0 );

		MyState = State.IN;
	}

	/// <summary>
	/// フェードアウト
	/// </summary>
	/// <param name="sec"></param>
	private void _FadeOut( float sec )
	{
		Init();
		_Fade( 0f );

		MyTweenAlpha = TweenAlpha.Begin( MyFadeSprite.gameObject, sec, 1 );

		MyState = State.OUT;
	}





	private void Awake()
	{
		// 共有化して、別シーンで作りなおしたら破棄（シングルトン保証）
		if ( MyInstance != null )
		{
			Destroy( gameObject );
			return;
		}

		MyInstance = this;

		// The first instance starts in NONE with the object inactive, so nothing covers the screen
		// until a fade is requested.
		End();
	}


	private void Update()
	{
		if ( MyState == State.IN )
		{
			if ( isEnd )
			{
				End();
			}
		}

		if ( MyState == State.OUT )
		{
			// Checks the sprite's alpha, not the tween's state, so WAIT begins on the frame the
			// alpha reaches 1.
			if ( MyFadeSprite.color.a >= 1f )
			{
				_Wait();
			}
		}
	}



	private void OnDestroy()
	{
		// 共有化して、別シーンで作りなおしたら破棄（シングルトン保証）
		if ( MyInstance == this )
		{
			MyInstance = null;
		}
	}
}
