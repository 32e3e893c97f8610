/*
 * Shows how many times each fortune rank has been drawn. Set fills paired item and value labels by
 * index from the rank list, points common and fortune sprites at their atlases, swaps fonts, and
 * leaves the state at INIT. Open moves to WAIT, where the OK button or Escape key closes the
 * popup.
 */
using System.Collections.Generic;
using LitJson.CalreTo;
using UnityEngine;

/// <summary>
/// 福引のポップアップ
/// </summary>
public class LotoFortunePopup : PopupBase
{
	enum STATE
	{
		INIT,
		WAIT,
		END,
	}
	
	/// <summary>
	/// 必要なスプライト
	/// </summary>
	[SerializeField]
	private UISprite[] MyCommonSprites;
	/// <summary>
	/// 必要なスプライト
	/// </summary>
	[SerializeField]
	private UISprite[] MyFortuneSprites;
	/// <summary>
	/// 必要なラベル
	/// </summary>
	[SerializeField]
	private UILabel[] MyLabels;
	/// <summary>
	/// 必要なラベル
	/// </summary>
	[SerializeField]
	private UILabel[] MyItemLabels;
	/// <summary>
	/// 必要なラベル
	/// </summary>
	[SerializeField]
	private UILabel[] MyValueLabels;

	/// <summary>
	/// サーバーから送られてきたデータ
	/// </summary>
	private List<GachaFortuneRankContainer> MyContaienr;

	/// <summary>
	/// 状態
	/// </summary>
	private STATE MyState;

	/// <summary>
	/// プレイ中かどうかを取得する
	/// </summary>
	public bool isActive { get { return MyState == STATE.WAIT; } }

	/// <summary>
	/// 押されたときに呼ばれる
	/// </summary>
	public void PressCall_Click( string code )
	{
		switch( code )
		{
			case "OKButton":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				Close();
				break;
		}
	}

	/// <summary>
	/// 設定
	/// </summary>
	public void Set( List<GachaFortuneRankContainer> container, UIAtlas commonAtlas, UIAtlas futureAtlas )
	{
		// Base initialization runs here on every Set rather than in Awake.
		base.init();

		MyContaienr = container;

		// MyValueLabels needs at least as many entries as MyItemLabels. With 5 label slots and 3
		// ranks, slots 0 to 2 get name and all_count, and slots 3 and 4 keep their previous text.
		for( int i = 0; i < MyItemLabels.Length; i++ )
		{
			if( i < MyContaienr.Count )
			{
				// Appending an empty string turns a null name into empty text.
				MyItemLabels[i].text = MyContaienr[i].name + string.Empty;
				MyValueLabels[i].text = MyContaienr[i].all_count.ToString();
			}
		}

		// コモンアトラスのスプライトの処理
		foreach( UISprite sprite in MyCommonSprites )
		{
			if( sprite == null )
			{
				continue;
			}
			
			sprite.atlas = commonAtlas;
			// Only sprites at unit scale are resized to pixel size; scaled ones keep their set
			// size.
			if( sprite.transform.localScale == Vector3.one )
			{
				sprite.MakePixelPerfect();
			}
		}

		// 福引のアトラスのスプライトの処理
		foreach( UISprite sprite in MyFortuneSprites )
		{
			if( sprite == null )
			{
				continue;
			}

			// Fortune sprites take the second atlas argument, and the common ones take the first.
			sprite.atlas = futureAtlas;
			if( sprite.transform.localScale == Vector3.one )
			{
				sprite.MakePixelPerfect();
			}
		}

		// 必要なフォントを差し替え
		foreach( UILabel label in MyLabels )
		{
			if( label == null )
			{
				continue;
			}

			label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
		}

		// 必要なフォントを差し替え
		foreach( UILabel label in MyItemLabels )
		{
			if( label == null )
			{
				continue;
			}

			label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
		}

		// 必要なフォントを差し替え
		foreach( UILabel label in MyValueLabels )
		{
			if( label == null )
			{
				continue;
			}

			label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
		}

		// 初期状態
		MyState = STATE.INIT;
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void Open()
	{
		MyState = STATE.WAIT;

		appear( null );
	}

	/// <summary>
	/// 終了
	/// </summary>
	public void Close()
	{
		MyState = STATE.END;

		gameObject.SetActive( false );
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Escape acts only while waiting, so it is ignored before Open and after Close.
		switch( MyState )
		{
			case STATE.INIT:
				break;
				
			case STATE.WAIT:
				// アンドロイド用の戻るボタン
				if( Input.GetKeyUp( KeyCode.Escape ) )
				{
					PressCall_Click( "OKButton" );
				}
				break;

			case STATE.END:
				break;
		}
	}
}
