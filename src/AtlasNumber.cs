/*
 * Draws a non-negative integer as a row of UISprite children, one sprite per digit, with optional
 * comma sprites every three digits. Every property setter stores a changed value and calls
 * SetSprite. SetSprite rebuilds the sprite list from the child components, creates any missing
 * children, and lays the sprites out from right to left, starting at the least significant digit.
 * It then shifts them to match the pivot. While the object is inactive, SetSprite only raises
 * m_ActiveUpdate, and Update redoes the layout on the first active frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AtlasNumber : MonoBehaviour
{
	[SerializeField]
	private int m_ValueImpl;

	public UIAtlas m_Atlas;

	[SerializeField]
	private int m_DepthImpl = 2;

	[SerializeField]
	private bool m_UseCommaImpl;

	[SerializeField]
	private AtlasNumber.Pivot m_PivotImpl = AtlasNumber.Pivot.Right;

	[SerializeField]
	private int m_SpacingTuneImpl;

	[SerializeField]
	private string m_SpriteNameImpl;

	[SerializeField]
	private string m_SpriteNameCommaImpl;

	private List<UISprite> m_SpriteList = new List<UISprite>();

	public int m_Value
	{
		get
		{
			return this.m_ValueImpl;
		}
		set
		{
			// Negative values are clamped to 0, so the digit loop never meets a minus sign.
			if (value < 0)
			{
				value = 0;
			}
			if (this.m_ValueImpl == value)
			{
				return;
			}
			this.m_ValueImpl = value;
			this.SetSprite();
		}
	}

	public int m_Depth
	{
		get
		{
			return this.m_DepthImpl;
		}
		set
		{
			if (this.m_DepthImpl == value)
			{
				return;
			}
			this.m_DepthImpl = value;
			this.SetSprite();
		}
	}

	public bool m_UseComma
	{
		get
		{
			return this.m_UseCommaImpl;
		}
		set
		{
			if (this.m_UseCommaImpl == value)
			{
				return;
			}
			this.m_UseCommaImpl = value;
			this.SetSprite();
		}
	}

	public AtlasNumber.Pivot m_Pivot
	{
		get
		{
			return this.m_PivotImpl;
		}
		set
		{
			if (this.m_PivotImpl == value)
			{
				return;
			}
			this.m_PivotImpl = value;
			this.SetSprite();
		}
	}

	public int m_SpacingTune
	{
		get
		{
			return this.m_SpacingTuneImpl;
		}
		set
		{
			if (this.m_SpacingTuneImpl == value)
			{
				return;
			}
			this.m_SpacingTuneImpl = value;
			this.SetSprite();
		}
	}

	public string m_SpriteName
	{
		get
		{
			return this.m_SpriteNameImpl;
		}
		set
		{
			if (this.m_SpriteNameImpl == value)
			{
				return;
			}
			this.m_SpriteNameImpl = value;
			this.SetSprite();
		}
	}

	public string m_SpriteNameComma
	{
		get
		{
			return this.m_SpriteNameCommaImpl;
		}
		set
		{
			if (this.m_SpriteNameCommaImpl == value)
			{
				return;
			}
			this.m_SpriteNameCommaImpl = value;
			this.SetSprite();
		}
	}

	public int Width
	{
		get
		{
			int totalWidth = 0;
			// Same column count as GetUseColumnNum, including commas. Columns without a sprite are
			// skipped, and each counted column also adds the spacing.
			int columnCount = this.m_Value.ToString().Length;
			if (this.m_UseComma)
			{
				int commaCount = columnCount / 3;
				if (commaCount != 0 && commaCount * 3 == columnCount)
				{
					commaCount--;
				}
				columnCount += commaCount;
			}
			for (int i = 0; i < columnCount; i++)
			{
				if (i < this.m_SpriteList.Count)
				{
					totalWidth += this.m_SpriteList[i].width;
					totalWidth += this.m_SpacingTune;
				}
			}
			return (int)(totalWidth * this.gameObject.transform.localScale.x);
		}
	}

	private void Awake()
	{
		this.BuildingSpriteList();
		// Forces the first Update to run the layout even if no property was set.
		this.m_ActiveUpdate = true;
	}

	private void BuildingSpriteList()
	{
		this.m_SpriteList.Clear();
		UISprite[] componentsInChildren = base.transform.GetComponentsInChildren<UISprite>();
		this.m_SpriteList.AddRange(componentsInChildren);
	}

	private int GetUseColumnNum()
	{
		// Digits plus commas, with no comma before a full leading group. For example, 1234567 has
		// 7 digits, 7/3 = 2 commas, so 9 columns. 123456 has 6/3 = 2, which is an exact multiple,
		// so 1 comma and 7 columns.
		int columnCount = this.m_Value.ToString().Length;
		if (this.m_UseComma)
		{
			int commaCount = columnCount / 3;
			if (commaCount != 0 && commaCount * 3 == columnCount)
			{
				commaCount--;
			}
			columnCount += commaCount;
		}
		return columnCount;
	}

	private void AddSprite(int use_column)
	{
		// Only grows the children. Surplus sprites are kept and later disabled in SpriteLineUp.
		if (base.transform.childCount < use_column)
		{
			int missingCount = use_column - base.transform.childCount;
			int childCount = base.transform.childCount;
			for (int i = 0; i < missingCount; i++)
			{
				GameObject gameObject = new GameObject();
				gameObject.transform.parent = this.gameObject.transform;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localScale = Vector3.one;
				UISprite item = gameObject.AddComponent<UISprite>();
				this.m_SpriteList.Add(item);
				childCount++;
			}
		}
	}

	private void AdjustmentPivot(float total_width)
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			if (this.m_Pivot == AtlasNumber.Pivot.Center)
			{
				// Sprites start with the rightmost edge at x = 0. total_width includes one
				// trailing spacing, so half of it is removed. Example: three sprites 10 wide with
				// spacing 2 give 36. They span -34 to 0, and after a shift of 17 they span -17 to
				// 17.
				Vector3 localPosition = new Vector3(this.m_SpriteList[i].transform.localPosition.x + total_width / 2f - this.m_SpacingTune / 2, this.m_SpriteList[i].transform.localPosition.y, this.m_SpriteList[i].transform.localPosition.z);
				this.m_SpriteList[i].transform.localPosition = localPosition;
			}
			else if (this.m_Pivot == AtlasNumber.Pivot.Left)
			{
				// Shifts by the total minus the trailing spacing, so the leftmost edge lands on x
				// = 0. With the same example the shift is 34, giving 0 to 34.
				Vector3 localPosition2 = new Vector3(this.m_SpriteList[i].transform.localPosition.x + total_width - this.m_SpacingTune, this.m_SpriteList[i].transform.localPosition.y, this.m_SpriteList[i].transform.localPosition.z);
				this.m_SpriteList[i].transform.localPosition = localPosition2;
			}
			else if (this.m_Pivot == AtlasNumber.Pivot.Right)
			{
			}
		}
	}

	private void SpriteLineUp(int use_column)
	{
		float lineWidth = 0f;
		int remainingValue = this.m_Value;
		for (int i = 0; i < this.m_SpriteList.Count; i++)
		{
			if (i < use_column)
			{
				this.m_SpriteList[i].atlas = this.m_Atlas;
				// Columns 3, 7, 11 and so on are commas. For 1234567 the columns, from right to
				// left, read 7 6 5 , 4 3 2 , 1.
				if (this.m_UseComma && i != 0 && (i + 1) % 4 == 0)
				{
					this.m_SpriteList[i].spriteName = this.m_SpriteNameComma;
				}
				else
				{
					// Takes the least significant remaining digit and appends it to m_SpriteName
					// to get the sprite name.
					int digit = remainingValue % 10;
					this.m_SpriteList[i].spriteName = this.m_SpriteName + digit.ToString();
					remainingValue /= 10;
				}
				this.m_SpriteList[i].name = "Column" + i.ToString();
				this.m_SpriteList[i].enabled = true;
				this.m_SpriteList[i].MakePixelPerfect();
				// With a right pivot, localPosition is each sprite's right edge, so subtracting
				// the running width places it left of the previous sprite.
				this.m_SpriteList[i].pivot = UIWidget.Pivot.Right;
				this.m_SpriteList[i].transform.localPosition = new Vector3(-lineWidth, 0f, 0f);
				// Depth rises leftwards, starting from m_Depth.
				this.m_SpriteList[i].depth = this.m_Depth + i;
				lineWidth += this.m_SpriteList[i].width + this.m_SpacingTune;
			}
			else
			{
				// Children beyond the needed columns stay in place but are hidden.
				this.m_SpriteList[i].enabled = false;
			}
		}
		this.AdjustmentPivot(lineWidth);
	}

	private bool m_ActiveUpdate;

	public void SetSprite()
	{
		// Layout is deferred while inactive and retried by Update.
		if (!base.gameObject.activeInHierarchy)
		{
			this.m_ActiveUpdate = true;
			return;
		}
		this.m_ActiveUpdate = false;
		// The list is rebuilt on every call so that it matches the current children.
		this.BuildingSpriteList();
		int use_column = this.GetUseColumnNum();
		this.AddSprite(use_column);
		this.SpriteLineUp(use_column);
	}

	private void Update()
	{
		if (this.m_ActiveUpdate)
		{
			this.SetSprite();
		}
	}

	private void OnDestroy()
	{
		this.m_Atlas = null;
	}

	public enum Pivot
	{
		Left,
		Right,
		Center
	}
}
