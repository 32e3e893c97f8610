/*
 * Builds a reward popup from the data handed to SetState. Start loads background, title, effect
 * and two character assets, falling back to defaults when paths are empty, and fills the day
 * digits, item frame, item name and message. A caller polls isOpen until every active loader has
 * finished, then calls Opening. A click routed to PressCall_Click with "EndCollider" runs the
 * close callback once.
 */
using System;
using UnityEngine;
using LitJson.CalreTo;

public class TotalLoginBonusPrefab : MonoBehaviour
{
	#region Serialize variable
	[SerializeField]
	private AssetBundleLoadObject			MyBGLoader;
	[SerializeField]
	private AssetBundleLoadUITexture		MyTitleLoader;
	[SerializeField]
	private AssetBundleLoadUITexture		MyCharactorLTextureLoader;
	[SerializeField]
	private AssetBundleLoadStoryChr			MyCharactorLStoryChrLoader;
	[SerializeField]
	private AssetBundleLoadUITexture		MyCharactorRTextureLoader;
	[SerializeField]
	private AssetBundleLoadStoryChr			MyCharactorRStoryChrLoader;
	[SerializeField]
	private AssetBundleLoadObject			MyEffectLoader;
	[SerializeField]
	private UITexture[]						MyDayTextures;
	[SerializeField]
	private PresentItemFrameBase			MyItemFrameBases;
	[SerializeField]
	private UILabel							MyItemNameLabel;
	[SerializeField]
	private UILabel							MyMessageLabel;

	[SerializeField]
	private Animator						MyEndColliderAnimator;
	[SerializeField]
	private Texture[]						MyNumberTextures;
	#endregion

	/// <summary>
	/// Filled by SetState and read in Start, so SetState must run before this component's first
	/// frame.
	/// </summary>
	private TotalLoginBonusCollection		MyTotalLoginBonusCollection;
	private System.Action					MyCloseAction;
	/// <summary>
	/// Guards the close callback so it runs at most once per instance.
	/// </summary>
	private bool							MyCloseFlg;

	public struct TotalLoginBonusCollection
	{
		/// <summary>
		/// Arguments map in order to container, day, msg, then the title, background and effect
		/// paths, then the left path and face number, then the right path and face number.
		/// </summary>
		public TotalLoginBonusCollection( PresentContainer a, 
												int b, 
												string c, 
												string d, 
												string e, 
												string f, 
												string g, 
												int h,
												string i, 
												int j )
		{
			container	= a;
			day			= b;
			msg			= c;
			titlePath	= d;
			bgPath		= e;
			effPath		= f;
			charLPath	= g;
			charLFaceNo	= h;
			charRPath	= i;
			charRFaceNo	= j;
		}

		public PresentContainer container;
		public int				day;
		public string			msg;
		public string			titlePath;
		public string			bgPath;
		public string			effPath;
		public string			charLPath;
		public int				charLFaceNo;
		public string			charRPath;
		public int				charRFaceNo;
	}

	public void SetState( TotalLoginBonusCollection collection, System.Action act )
	{
		MyTotalLoginBonusCollection = collection;
		MyCloseAction = act;
	}

	public void PressCall_Click( string code )
	{
		// Only the "EndCollider" code closes the popup; other codes are ignored.
		switch( code )
		{
		case "EndCollider":
			_CloseAction();
			break;
		default:
			break;
		}
	}


	/// <summary>
	/// True once every loader that is still active has finished. Loaders that Start deactivated are
	/// skipped, so unused slots don't block opening.
	/// </summary>
	public bool isOpen
	{
		get
		{
			if ( MyBGLoader.gameObject.activeSelf == true && MyBGLoader.isEnd == false )
			{
				return false;
			}
			if ( MyTitleLoader.gameObject.activeSelf == true && MyTitleLoader.isEnd == false )
			{
				return false;
			}
			if ( MyCharactorLTextureLoader.gameObject.activeSelf == true && MyCharactorLTextureLoader.isEnd == false )
			{
				return false;
			}
			if ( MyCharactorLStoryChrLoader.gameObject.activeSelf == true && MyCharactorLStoryChrLoader.isEnd == false )
			{
				return false;
			}
			if ( MyCharactorRTextureLoader.gameObject.activeSelf == true && MyCharactorRTextureLoader.isEnd == false )
			{
				return false;
			}
			if ( MyCharactorRStoryChrLoader.gameObject.activeSelf == true && MyCharactorRStoryChrLoader.isEnd == false )
			{
				return false;
			}
			if ( MyEffectLoader.gameObject.activeSelf == true && MyEffectLoader.isEnd == false )
			{
				return false;
			}
			return true;
		}
	}

	public void Opening()
	{
		MyEndColliderAnimator.gameObject.SetActive( true );
	}

	private void _CloseAction()
	{
		// The flag is set after the callback, so repeated clicks after a successful close do
		// nothing. SetState must have supplied the action.
		if ( !MyCloseFlg )
		{
			MyCloseAction();
			MyCloseFlg = true;
		}
	}


	void Awake()
	{
		MyCloseFlg = false;
	}

	void Start()
	{
		// 背景
		if ( String.IsNullOrEmpty( MyTotalLoginBonusCollection.bgPath ) == false )
		{
			// A null or empty bgPath falls back to a fixed default background; the title below
			// follows the same rule.
			MyBGLoader.Load( MyTotalLoginBonusCollection.bgPath );
		}
		else
		{
			MyBGLoader.Load( "BackGround/asset_c_bg0" );
		}

		// タイトル
		if ( String.IsNullOrEmpty( MyTotalLoginBonusCollection.titlePath ) == false )
		{
			MyTitleLoader.Load( MyTotalLoginBonusCollection.titlePath );
		}
		else
		{
			MyTitleLoader.Load( "Campaign/tx_t_login_title" );
		}


		// エフェクト
		if ( String.IsNullOrEmpty( MyTotalLoginBonusCollection.effPath ) == false )
		{
			MyEffectLoader.Load( MyTotalLoginBonusCollection.effPath );
		}
		else
		{
			// Without an effect path the loader is deactivated instead of loaded, which also
			// removes it from the isOpen check.
			MyEffectLoader.gameObject.SetActive( false );
		}

		// キャラクター
		if ( String.IsNullOrEmpty( MyTotalLoginBonusCollection.charLPath ) == false )
		{
			// A non-negative face number selects the story-character loader and passes it the
			// face; a negative one loads the path as a plain texture. The unused loader is
			// deactivated so isOpen ignores it.
			if ( MyTotalLoginBonusCollection.charLFaceNo >= 0 )
			{
				MyCharactorLTextureLoader.gameObject.SetActive( false );
				MyCharactorLStoryChrLoader.Load( MyTotalLoginBonusCollection.charLPath );
				MyCharactorLStoryChrLoader.hasFaceNo = MyTotalLoginBonusCollection.charLFaceNo;
			}
			else
			{
				MyCharactorLTextureLoader.Load( MyTotalLoginBonusCollection.charLPath );
				MyCharactorLStoryChrLoader.gameObject.SetActive( false );
			}
		}
		else
		{
			MyCharactorLTextureLoader.gameObject.SetActive( false );
			// With no path, a default story character loads and hasFaceNo is left untouched.
			MyCharactorLStoryChrLoader.Load( "Story/Chr/chr000" );
		}

		if ( String.IsNullOrEmpty( MyTotalLoginBonusCollection.charRPath ) == false )
		{
			if ( MyTotalLoginBonusCollection.charRFaceNo >= 0 )
			{
				MyCharactorRTextureLoader.gameObject.SetActive( false );
				MyCharactorRStoryChrLoader.Load( MyTotalLoginBonusCollection.charRPath );
				MyCharactorRStoryChrLoader.hasFaceNo = MyTotalLoginBonusCollection.charRFaceNo;
			}
			else
			{
				MyCharactorRTextureLoader.Load( MyTotalLoginBonusCollection.charRPath );
				MyCharactorRStoryChrLoader.gameObject.SetActive( false );
			}
		}
		else
		{
			MyCharactorRTextureLoader.gameObject.SetActive( false );
			// Same fallback rule as the left side, with its own default character.
			MyCharactorRStoryChrLoader.Load( "Story/Chr/chr001" );
		}

		// 日付
		MyDayTextures[ 0 ].mainTexture = MyNumberTextures[ MyTotalLoginBonusCollection.day % 10 ];
		// Digits are drawn right to left from MyNumberTextures, which needs ten entries indexed
		// 0–9. Each higher slot shows only once day reaches 10, 100 or 1000. For day 123, slot 0
		// gets 3, slot 1 gets (123 % 100) / 10 = 2, slot 2 gets (123 % 1000) / 100 = 1, and slot 3
		// hides. Days over 9999 show only their lowest four digits.
		if ( MyTotalLoginBonusCollection.day >= 10 )
		{
			MyDayTextures[ 1 ].gameObject.SetActive( true );
			MyDayTextures[ 1 ].mainTexture = MyNumberTextures[ (MyTotalLoginBonusCollection.day % 100 )/ 10 ];
		}
		else
		{
			MyDayTextures[ 1 ].gameObject.SetActive( false );
		}
		if ( MyTotalLoginBonusCollection.day >= 100 )
		{
			MyDayTextures[ 2 ].gameObject.SetActive( true );
			MyDayTextures[ 2 ].mainTexture = MyNumberTextures[ ( MyTotalLoginBonusCollection.day % 1000 )/ 100 ];
		}
		else
		{
			MyDayTextures[ 2 ].gameObject.SetActive( false );
		}
		if ( MyTotalLoginBonusCollection.day >= 1000 )
		{
			MyDayTextures[ 3 ].gameObject.SetActive( true );
			MyDayTextures[ 3 ].mainTexture = MyNumberTextures[ ( MyTotalLoginBonusCollection.day % 10000 )/ 1000 ];
		}
		else
		{
			MyDayTextures[ 3 ].gameObject.SetActive( false );
		}

		// アイテム
		MyItemFrameBases.Set( MyTotalLoginBonusCollection.container );

		// アイテム名
		MyItemNameLabel.text = MyTotalLoginBonusCollection.container.name;

		// メッセージ
		MyMessageLabel.text = MyTotalLoginBonusCollection.msg;
	}

}
