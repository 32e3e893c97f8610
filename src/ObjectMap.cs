/*
 * Builds the battle background by reading a map layout from an XML text asset and placing one
 * sprite object per nonzero tile under the battle manager's main panel. SetBGID and SetPatternNo
 * must be called before Start runs, because Start uses both numbers to pick the prefab, the sprite
 * sheet and the layout file. Layers whose names contain BaseMap become back tiles at z 985, and
 * layers containing UpperMap become front tiles at z 10. Both kinds turn their stored numbers into
 * sprite indices using the tileset named BaseMapTip.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 戦闘マップのオブジェクト大元
/// </summary>
public class ObjectMap : MonoBehaviour
{
	// マップチップサイズ
	const float BG_BLOCK_SIZE = 128;
	/// <summary>
	/// Found by object name in Start; its main panel becomes the parent of every spawned tile.
	/// </summary>
	BattleManager_Script mBattleManager;
	Transform mPanelMain;
	TextAsset mTextData;
	// 背景のID
	int mBgID;
	int mPatternNo;

	/// <summary>
	/// マップ情報の設定
	/// </summary>
	/// <param name="ID">番号.</param>
	public void SetBGID(int ID)
	{
		mBgID = ID;
	}

	/// <summary>
	/// マップ情報の取得
	/// </summary>
	/// <returns>番号.</returns>
	public int GetBGID()
	{
		return mBgID;
	}

	/// <summary>
	/// マップ番号の設定
	/// </summary>
	/// <param name="No">No.</param>
	public void SetPatternNo(int No)
	{
		mPatternNo = No;
	}

	/// <summary>
	/// マップ番号の取得
	/// </summary>
	/// <returns>The pattern no.</returns>
	public int GetPatternNo()
	{
		return mPatternNo;
	}

	/// <summary>
	/// データの初期化・他
	/// このスクリプトが割り当てられているオブジェクトが配置される時に呼ばれる
	/// 通常は ゲーム開始時
	/// </summary>
	void Start()
	{
		mBattleManager = GameObject.Find("BattleManager").transform.GetComponent<BattleManager_Script>();
		mPanelMain = mBattleManager.GetPanelMainTransform();
		GameObject prefabGB = Resources.Load("OnRom/BattleData/Bg/BattleBg" + mBgID + "/BattleBg" + mBgID + "b") as GameObject;
		Sprite[] sprites = Resources.LoadAll<Sprite>("OnRom/BattleData/Bg/BattleBg" + mBgID + "/Texture/tx_BattleBg" + mBgID + "b");

		int px;
		int py;
		int lx;
		Dictionary<string, int> tileSet = new Dictionary<string, int>();
		// The layout file name combines both numbers, e.g. BgID 3 and pattern 1 load
		// Xml/Battle/BaseMap3_1.
		mTextData = Resources.Load("Xml/Battle/BaseMap" + mBgID + "_" + mPatternNo) as TextAsset;
		XmlDocument document = new XmlDocument();
		document.Load(new System.IO.StringReader(mTextData.text));
		XmlNodeList nodes = document.DocumentElement.ChildNodes;
		// The root element must be named map; its width attribute gives the tiles per row, used
		// below to wrap px into the next py.
		XmlNode srcNode = document.SelectSingleNode("map");
		lx = int.Parse(srcNode.Attributes["width"].InnerText);

		// Tileset entries must come before the layers in the file, since a layer is skipped unless
		// BaseMapTip has already been recorded.
		foreach (XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "tileset":
					// Maps a tileset name to its first tile number; a repeated name makes
					// Dictionary.Add throw.
					tileSet.Add(node.Attributes["name"].InnerText, int.Parse(node.Attributes["firstgid"].InnerText));
					break;

				case "layer":
					if (tileSet.ContainsKey("BaseMapTip") == true)
					{
						if (node.Attributes["name"].InnerText.IndexOf("BaseMap") != -1)
						{
							XmlNode dataNode = node.SelectSingleNode("data");
							string data = dataNode.InnerText;
							px = 0;
							py = 0;
							// Values are read row by row: with width 4, the fifth value lands at
							// px 0, py 1. int.Parse accepts surrounding whitespace, so line breaks
							// inside the data do no harm.
							foreach (var p in data.Split(','))
							{
								// Zero marks an empty cell: no object is made, but px still
								// advances so later tiles keep their columns.
								if(int.Parse(p).Equals(0) != true)
								{
									// Turns the stored number into a sprite suffix, e.g. value 7
									// with firstgid 1 gives index 6.
									int nIndex = int.Parse(p) - tileSet["BaseMapTip"];
									GameObject go = GameObject.Instantiate(prefabGB);
									go.transform.parent = mPanelMain;
									Vector3 localPosition = new Vector3();
									// The row picks both the sprite group (Left, Center or Right)
									// and a y of 320, 0 or -320, which is two and a half 128-unit
									// blocks above or below the middle row.
									switch (py)
									{
										case 0:
											go.GetComponent<SpriteRenderer>().sprite = Array.Find(sprites, sprite => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Left_" + nIndex));
											localPosition.y = BG_BLOCK_SIZE * 2f + BG_BLOCK_SIZE / 2f;
											break;

										case 1:
											go.GetComponent<SpriteRenderer>().sprite = Array.Find(sprites, sprite => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Center_" + nIndex));
											localPosition.y = 0;
											break;

										case 2:
											go.GetComponent<SpriteRenderer>().sprite = Array.Find(sprites, sprite => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Right_" + nIndex));
											localPosition.y = -(BG_BLOCK_SIZE * 2f + BG_BLOCK_SIZE / 2f);
											break;
									}
									localPosition.x = px * BG_BLOCK_SIZE;
									localPosition.z = 985;
									go.transform.localPosition = localPosition;
								}
								
								px++;
								if (px == lx)
								{
									px = 0;
									py++;
								}
							}
						}
						// Upper layers walk the cells and place rows the same way but take Upper
						// sprites and sit at z 10 instead of 985.
						if (node.Attributes["name"].InnerText.IndexOf("UpperMap") != -1)
						{
							XmlNode dataNode = node.SelectSingleNode("data");
							string data = dataNode.InnerText;
							px = 0;
							py = 0;
							foreach (var p in data.Split(','))
							{
								if (int.Parse(p).Equals(0) != true)
								{
									int nIndex = int.Parse(p) - tileSet["BaseMapTip"];
									GameObject go = GameObject.Instantiate(prefabGB);
									go.transform.parent = mPanelMain;
									go.GetComponent<SpriteRenderer>().sprite = Array.Find(sprites, sprite => sprite.name.Equals("tx_BattleBg" + mBgID + "b_Upper_" + nIndex));
									Vector3 localPosition = new Vector3();
									switch (py)
									{
										case 0:
											localPosition.y = BG_BLOCK_SIZE * 2f + BG_BLOCK_SIZE / 2f; 
											break;

										case 1:
											localPosition.y = 0;
											break;

										case 2:
											localPosition.y = -(BG_BLOCK_SIZE * 2f + BG_BLOCK_SIZE / 2f);
											break;
									}
									localPosition.x = px * BG_BLOCK_SIZE;
									localPosition.z = 10;
									go.transform.localPosition = localPosition;
								}

								px++;
								if (px == lx)
								{
									px = 0;
									py++;
								}
							}
						}
					}
					break;
			}
		}
	}
}
