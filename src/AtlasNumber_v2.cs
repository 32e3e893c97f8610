/*
 * Draws a string as a row of sprites from a UIAtlas, one child sprite per character, laid out
 * around the pivot of a reference UIWidget. Setting hasValue triggers _Create, which first runs
 * _Delate to retire unused children. It then reuses or creates child objects in list order and
 * sizes each sprite pixel-perfect while adding up the total width and height. Finally it offsets
 * the row according to the widget pivot and resizes the widget to fit. The widget, atlas and value
 * must all be set for anything to be drawn; otherwise the size is reset to zero and the children
 * stay hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIAtlasを使用した数字表示テキストウィジェット.
/// </summary>
[Serializable]
public class AtlasNumber_v2 : MonoBehaviour
{
	[SerializeField]private string		MyValueString;			// 公開値.
	[SerializeField]private UIWidget	MyUIWidget;				// 基点情報.
	[SerializeField]private UIAtlas		MyUIAtlas;				// 数字アトラス.
	[SerializeField]private int			MySpacing;				// 間隔.
	[SerializeField]private string		MySpriteName;			// 数字Sprite名.
	[SerializeField]private GameObject	MyDevelopParent;		// 作成したGameObjectの親.

	private int							MyHeight;				// 高さ.
	private int							MyWidth;				// 幅.
	/// <summary>
	/// Pool of sprite children in display order; entry i is reused for the i-th character on the
	/// next build, and entries leave the pool only when _Delate destroys one that was already
	/// hidden.
	/// </summary>
	private List<GameObject>			MySpriteObjectList = new List<GameObject> ();
	/// <summary>
	/// Forces the first hasValue assignment to rebuild even when it equals the serialized value.
	/// </summary>
	private bool						MyFirstRenew = true;	// 初回生成か.

	public UIWidget _UIWidget
	{
		get { return MyUIWidget; }
		set { MyUIWidget = value; }
	}

	public int _Spacing
	{
		get { return MySpacing; }
		set { MySpacing = value; }
	}

	public string _SpriteName
	{
		get { return MySpriteName; }
		set { MySpriteName = value; }
	}

	public GameObject _DevelopParent
	{
		get { return MyDevelopParent; }
		set { MyDevelopParent = value; }
	}

	/// <summary>
	/// 現在の数字表記.
	/// </summary>
	public string hasValue
	{
		get { return MyValueString; }
		set
		{
			// 値が同じかつ初回生成ではない.
			if (MyValueString == value &&
				MyFirstRenew == false)
			{
				return;
			}
			MyFirstRenew = false;
			MyValueString = value;
			_Create ();
		}
	}

	/// <summary>
	/// セットしたいAtlas.
	/// </summary>
	public UIAtlas hasAtlas
	{
		set { MyUIAtlas = value; }
	}

	/// <summary>
	/// 数字間の間隔.
	/// </summary>
	public int hasSpacing
	{
		get { return MySpacing; }
		set { MySpacing = value; }
	}

	/// <summary>
	/// 切り取りしたいSprite名のPrefix.
	/// </summary>
	public string hasSpriteName
	{
		get { return MySpriteName; }
		set { MySpriteName = value; }
	}

	/// <summary>
	/// 内部持ちの数.
	/// </summary>
	public int hasCount
	{
		get
		{
			return MySpriteObjectList.Count;
		}
	}

	/// <summary>
	/// 全体の高さ.
	/// </summary>
	public int hasHeight
	{
		// Unscaled height of the tallest sprite times this object's Y scale, truncated to int; 0
		// until a build gets past the early returns in _Create.
		get { return (int)(MyHeight * this.gameObject.transform.localScale.y); }
	}
	
	/// <summary>
	/// 全体の幅.
	/// </summary>
	public int hasWidth
	{
		get { return (int)(MyWidth * this.gameObject.transform.localScale.x); }
	}
	
	/// <summary>
	/// 全削除.
	/// </summary>
	private void _Delate ()
	{
		// 子を全削除.
		foreach (Transform child in this.gameObject.transform)
		{
			// 削除予定.
			if (child.gameObject.activeSelf == false)
			{
				// リストに含む.
				if (MySpriteObjectList.Contains (child.gameObject) == true)
				{
					MySpriteObjectList.Remove (child.gameObject);
				}
				
				Destroy (child.gameObject);
			}
			
			// Every child is hidden here, so an unused child lasts one build: hidden now, then
			// destroyed by the next call unless _Create reactivates it in between.
			child.gameObject.SetActive (false);
		}
		
		// 親の削除.
		if (MyDevelopParent != null)
		{
			// Destroyed on every rebuild while assigned; the field itself is not cleared.
			Destroy (MyDevelopParent);
		}
	}

	/// <summary>
	/// 生成.
	/// </summary>
	private void _Create ()
	{
		// 削除.
		_Delate ();

		// Size is reset before the early returns, so a missing widget or atlas or an empty value
		// leaves width and height at 0 with every child hidden.
		MyWidth = MyHeight = 0;
		if (MyUIWidget == null)
		{
			return;
		}
		if (MyUIAtlas == null)
		{
			return;
		}
		if (string.IsNullOrEmpty (MyValueString) == true)
		{
			return;
		}

		int	i = 0;
		int depth = 1;
		foreach (char item in MyValueString)
		{
			// Digits and characters without a case below keep the character itself, and the sprite
			// name is the MySpriteName prefix plus this, e.g. prefix "num_" gives "num_7" for '7'
			// and "num_percent" for 'P'.
			string spriteName = item.ToString ();
			switch (item)
			{
				case 'A':
					spriteName = "after";					// 直前.
					break;

				case 'B':
					spriteName = "before";					// それより前.
					break;

				case 'D':
					spriteName = "day";						// 日.
					break;

				case 'H':
					spriteName = "hour";					// 時.
					break;

				case 'I':
					spriteName = "more";					// 以上.
					break;

				case 'M':
					spriteName = "minute";					// 分.
					break;

				case 'O':
					spriteName = "about";					// 約.
					break;

				case 'P':
					spriteName = "percent";					// パーセント.
					break;

				case 'S':
					spriteName = "second";					// 秒.
					break;

				case 'Z':
					spriteName = "style";					// スタイル.
					break;

				case '+':
					spriteName = "plus";					// プラス.
					break;

				case '-':
					spriteName = "minus";					// マイナス.
					break;
				
				case '.':
					spriteName = "period";					// ピリオド.
					break;
			
				case '/':
					spriteName = "slash";					// スラッシュ.
					break;
			}
			
			GameObject	gameObject = null;
			UISprite	sprite = null;
			// 存在している.
			if (i < MySpriteObjectList.Count)
			{
				// Reusing pooled child i; its UISprite was added when the child was created.
				MySpriteObjectList[i].SetActive (true);
				gameObject = MySpriteObjectList[i];
				sprite = gameObject.GetComponent<UISprite> ();
			}
			// 新規生成.
			else
			{
				// New child at this object's origin with unit scale; its final X is set by the
				// layout loop below.
				gameObject = new GameObject {};
				gameObject.transform.parent = this.gameObject.transform;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localScale = Vector3.one;
				
				// 数字格納用リストに追加.
				MySpriteObjectList.Add (gameObject);
				sprite = gameObject.AddComponent<UISprite> ();
			}
			
			// spriteの初期化.
			gameObject.name = string.Format ("{0}", spriteName);
			sprite.atlas = MyUIAtlas;
			sprite.spriteName = string.Format ("{0}{1}", MySpriteName, spriteName);
			// Sizes the sprite from its atlas entry, and the width and height read below depend on
			// this.
			sprite.MakePixelPerfect ();
			// Each character draws one above the previous, starting at the widget's depth + 1.
			sprite.depth = MyUIWidget.depth + depth;
			++depth;
			// 初期更新.
			sprite.SetDirty ();
			
			// 入力値の大きさ設定.
			MyHeight = MyHeight > sprite.height ? MyHeight : sprite.height;
			// Spacing is added after every character, the last included, so two 20-wide sprites
			// with spacing 2 give MyWidth 44.
			MyWidth += sprite.width;
			MyWidth += MySpacing;
			
			++i;
		}

		// Left edge of the row relative to this object: centred pivots shift left by half the
		// width, right pivots by the whole width, left pivots stay at 0.
		float originX = 0.0f;
		switch (MyUIWidget.pivot)
		{
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Bottom:
				originX -= MyWidth / 2.0f;
				break;
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.BottomLeft:
				originX = 0.0f;
				break;
			case UIWidget.Pivot.TopRight:
			case UIWidget.Pivot.Right:
			case UIWidget.Pivot.BottomRight:
				originX -= MyWidth;
				break;
		}
		
		// Top pivots shift down by half the tallest sprite and bottom pivots up by half.
		float originY = 0.0f;
		switch (MyUIWidget.pivot)
		{
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.TopRight:
				originY -= MyHeight / 2.0f;
				break;
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Right:
				originY = 0.0f;
				break;
			case UIWidget.Pivot.BottomLeft:
			case UIWidget.Pivot.Bottom:
			case UIWidget.Pivot.BottomRight:
				originY += MyHeight / 2.0f;
				break;
		}

		foreach (GameObject item in MySpriteObjectList)
		{
			Vector3 temp = item.transform.localPosition;
			int width = item.GetComponent<UISprite> ().width;

			// Each sprite is centred at originX plus its integer half width, then originX moves on
			// by width plus spacing; with MyWidth 44, a centre pivot and two 20-wide sprites,
			// originX starts at -22 and the sprites land at -12 and 10.
			item.transform.localPosition = new Vector3 (originX + width / 2, originY + temp.y, temp.z);

			originX = originX + width + MySpacing;
		}
		// 表示サイズ設定.
		MyUIWidget.SetDimensions (MyWidth, MyHeight);
	}

	/// <summary>
	/// 削除時.
	/// </summary>
	private void OnDestroy ()
	{
		// Only the atlas reference is cleared here.
		MyUIAtlas = null;
	}
}
