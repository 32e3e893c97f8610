/*
 * Shows the prizes won in a fortune draw. Set splits the server's presents into last-one prizes,
 * whose contents_id is in the given list, and regular ones. It then restyles sprites and fonts and
 * shows either a single-prize label or one row per distinct present_id with its count. Open
 * switches to waiting, and there the OK button or Escape key announces any last-one prizes in a
 * message popup and closes this one.
 */
using System.Collections.Generic;
using LitJson.CalreTo;
using UnityEngine;

/// <summary>
/// 福引の当選リストのポップアップ
/// </summary>
public class LotoFortuneBonusPopup : PopupBase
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
	/// 必要なラベル
	/// </summary>
	[SerializeField]
	private UILabel[] MyLabels;

	/// <summary>
	/// 1回の福引のオブジェクトのルート
	/// </summary>
	[SerializeField]
	private GameObject MyBonus1Object;
	/// <summary>
	/// 1回の福引
	/// </summary>
	[SerializeField]
	private UILabel MyBonusLabel;

	/// <summary>
	/// 10回の福引のオブジェクトのルート
	/// </summary>
	[SerializeField]
	private GameObject MyBonus10Object;
	/// <summary>
	/// 10回の福引
	/// </summary>
	[SerializeField]
	private NodeListBase MyBonus10NodeListBase;
	/// <summary>
	/// 10回の福引のノード雛形
	/// </summary>
	[SerializeField]
	private LotoFortuneBonusNode MyBonus10Node;

	/// <summary>
	/// 初期時のテキスト
	/// </summary>
	private string MyBeforeText = string.Empty;

	/// <summary>
	/// サーバーから送られてきたデータ
	/// </summary>
	private List<PresentContainer> MyListContaienr = new List<PresentContainer>();

	/// <summary>
	/// サーバーから送られてきたデータ
	/// </summary>
	private List<PresentContainer> MyLastOneContaienr = new List<PresentContainer>();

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
				
				// 最後の一つ
				if( MyLastOneContaienr.Count != 0 )
				{
					// Starting with a line break puts each last-one message on its own line under
					// the congratulation text.
					string containerList = "\r\n";
					for(int i = 0; i < MyLastOneContaienr.Count; i++)
					{
						containerList+=string.Format("{0}\r\n", MyLastOneContaienr[i].message_text);
					}
					new PopupMessage.Builder().setTitle( "確認" )
												.setText( string.Format("最後の幸運賞GETおめでとうございます！{0}をプレゼントボックスに贈りました。", containerList ))
												.addButton( PopupButton.typeOk , null )
												.open();
				}

				// Close runs whether or not the last-one message was opened.
				Close();
				break;
		}
	}

	/// <summary>
	/// 設定
	/// </summary>
	public void Set( List<PresentContainer> container, UIAtlas commonAtlas, List<int> lastOneList )
	{
		// Both lists are cleared so repeated Set calls do not accumulate earlier results.
		MyListContaienr.Clear();
		MyLastOneContaienr.Clear();
		for(int i = 0; i < container.Count; i++)
		{
			// A present counts as last-one only when its contents_id is listed; every other
			// present is a regular prize.
			if(lastOneList.Contains(container[i].contents_id) == true)
			{
				MyLastOneContaienr.Add(container[i]);
			}
			else
			{
				MyListContaienr.Add(container[i]);
			}
		}

		// 初期時
		if( MyBeforeText == string.Empty )
		{
			// The label's first text is kept once as a format template for the rank and message,
			// because the single-prize branch overwrites the label.
			MyBeforeText = MyBonusLabel.text;
		}

		// 共通アトラスのスプライトの処理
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

		// 必要なフォントを差し替え
		foreach( UILabel label in MyLabels )
		{
			if( label == null )
			{
				continue;
			}

			label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
		}

		// 初期化
		MyBonus1Object.SetActive( false );
		MyBonus10Object.SetActive( false );

		// 1個
		if( MyListContaienr.Count == 1 )
		{
			// Exactly one regular prize uses the single label. Zero or several use the list, so
			// with none the list is only reset and shows no rows.
			MyBonus1Object.SetActive( true );

			MyBonusLabel.text = string.Format( MyBeforeText, MyListContaienr[0].present_id + 1, MyListContaienr[0].message_text );
		}
		// それ以外
		else
		{
			MyBonus10Object.SetActive( true );

			MyBonus10NodeListBase.Reset();

			// present_idのソート
			MyListContaienr.Sort( delegate( PresentContainer x, PresentContainer y )
			{
				// Sorting puts equal present_ids next to each other, which the duplicate skip
				// below relies on.
				return x.present_id - y.present_id;
			});

			int beforeID = -1;
			// For present_ids 2,0,2,1,0 the sorted order 0,0,1,2,2 yields three rows, ranks 1, 2
			// and 3 with counts 2, 1 and 2.
			for( int i = 0; i < MyListContaienr.Count; i++ )
			{
				if( beforeID == MyListContaienr[i].present_id )
				{
					continue;
				}

				beforeID = MyListContaienr[i].present_id;

				GameObject work = Instantiate( MyBonus10Node.gameObject );
				// The count is the number of regular presents sharing this present_id.
				work.GetComponent< LotoFortuneBonusNode >().Set( MyListContaienr[i], MyListContaienr.FindAll(delegate(PresentContainer x){return x.present_id == beforeID;}).Count );

				// Clones are activated explicitly because the template is hidden once a list has
				// been built.
				work.SetActive( true );

				MyBonus10NodeListBase.Add( work );
			}

			MyBonus10NodeListBase.Renew( null );
			// The template row is hidden so only its clones show.
			MyBonus10Node.gameObject.SetActive( false );
		}

		// 初期状態
		MyState = STATE.INIT;
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void Open()
	{
		// WAIT is the only state in which Update reacts to the Escape key.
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
	/// 実行前の初期化
	/// </summary>
	private void Awake()
	{
		init();
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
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
