/*
 * Shows a non-negative float as a row of atlas sprites: one sprite per digit plus a decimal-point
 * sprite, with at most two fractional digits. Each setter that changes a value calls SetSprite.
 * SetSprite collects the child UISprites, counts the columns needed and adds children if there are
 * too few. It then lays the digits out right to left and shifts them for the pivot. While the
 * object is inactive, SetSprite only raises m_ActiveUpdate, and Update redraws on the first active
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AtlasNumberf : MonoBehaviour {
	public enum Pivot {
		Left = 0,
		Right = 1,
		Center = 2
	}

	/**
	 * 表示したい数値 
	 * １０以上になると２桁も表示します
	 */
	[SerializeField]
	private float		m_ValueImpl = 0;
	public	float		m_Value
	{
		get { return m_ValueImpl; }
		set {
			// Negatives are clamped before the equality check, so setting -3 when the value is
			// already 0 does nothing.
			if(value < 0) {
				value = 0;
			}

			if (m_ValueImpl == value) {
				return;
			}
			m_ValueImpl = value;
			SetSprite ();
		}
	}

	/**
	 * 使用するアトラス 
	 */
	public UIAtlas		m_Atlas;

	/**
	 * ＨＵＤ内での深度 
	 */
	[SerializeField]
	private int			m_DepthImpl = 2;
	public	int			m_Depth
	{
		get { return m_DepthImpl; }
		set {
			if (m_DepthImpl == value) {
				return;
			}
			m_DepthImpl = value;
			SetSprite ();
		}
	}

	/**
	 * ピボット調整用 
	 */
	[SerializeField]
	private Pivot		m_PivotImpl = Pivot.Right;
	public	Pivot		m_Pivot
	{
		get { return m_PivotImpl; }
		set {
			if (m_PivotImpl == value) {
				return;
			}
			m_PivotImpl = value;
			SetSprite ();
		}
	}

	/**
	 * 調整用スペース 
	 */
	[SerializeField]
	private int			m_SpacingTuneImpl = 0;
	public	int			m_SpacingTune
	{
		get { return m_SpacingTuneImpl; }
		set {
			if (m_SpacingTuneImpl == value) {
				return;
			}
			m_SpacingTuneImpl = value;
			SetSprite();
		}
	}

	/**
	 * アトラスの中で使用する数字のスプライト名 
	 */
	[SerializeField]
	private string		m_SpriteNameImpl = string.Empty;
	public	string		m_SpriteName
	{
		get { return m_SpriteNameImpl; }
		set {
			if (m_SpriteNameImpl == value) {
				return;
			}
			m_SpriteNameImpl = value;
			SetSprite ();
		}
	}

	[SerializeField]
	private string		m_SpriteNameDecimalImpl = string.Empty;
	public	string		m_SpriteNameDecimal
	{
		get { return m_SpriteNameDecimalImpl; }
		set {
			if (m_SpriteNameDecimalImpl == value) {
				return;
			}
			m_SpriteNameDecimalImpl = value;
			SetSprite ();
		}
	}

	/**
	 *	AtlasNumberの表示サイズを返却する 
	 */
	public int Width
	{
		get {
			int		width = 0;

			// Columns are counted from m_Value.ToString(), so 12.5 counts four characters
			// including the point; indices without a sprite are skipped and the sum is scaled by
			// localScale.x.
			int		len = m_Value.ToString().Length;
			for(int i=0; i<len;++i)
			{
				if(i < m_SpriteList.Count)
				{
					width += m_SpriteList[i].width;
					width += m_SpacingTune;
				}
			}

			return (int)(width * gameObject.transform.localScale.x);
		}
	}

	/**
	 * 表示に用いるスプライトリスト 
	 */
	private List<UISprite> m_SpriteList = new List<UISprite>();

	private void Awake()
	{
		BuildingSpriteList();
		m_ActiveUpdate = true;
	}

	private void BuildingSpriteList()
	{
		m_SpriteList.Clear();

		UISprite[]	sprites = transform.GetComponentsInChildren<UISprite>();
		m_SpriteList.AddRange(sprites);
	}

	private int m_IntegerLen;
	private int m_FloatLen;
	private int GetUseColumnNum()
	{
		//小数点を調整
		float convert = m_Value * 100.0f;
		int value = (int)convert;
		int f_value = value % 100;
		int i_value = value / 100;

		m_IntegerLen = i_value.ToString().Length;
		Debug.Log ("value:" + this.m_Value.ToString () + "convert_value:" + value.ToString () + " f_value:" + f_value.ToString () );
		m_FloatLen = 0;
		// Scans from the hundredths digit for the first nonzero one: for 50 the hundredths digit
		// is 0, then tenths 5 gives m_FloatLen 1; for 57 it gives 2.
		if(f_value > 0) {
			for(int i=0; i<2; ++i)
			{
				if(f_value % 10 > 0) {
					m_FloatLen += 2 - i;
					break;
				}
				f_value /= 10;
			}
		}

		// Integer digits plus fractional digits plus one for the point: 12.5 needs 2+1+1 = 4
		// columns.
		int column = 0;
		column += m_IntegerLen;
		column += m_FloatLen;
		if(m_FloatLen > 0) {
			column++;
		}
		return column;
	}

	private void AddSprite( int use_column )
	{
		// Only the missing children are created and appended after those already collected;
		// surplus children stay and are disabled in SpriteLineUp.
		if(transform.childCount < use_column) {
			int new_count = use_column - transform.childCount;
			int cnt = transform.childCount;
			for(int i=0; i<new_count; ++i)
			{
				GameObject new_obj = new GameObject();
				new_obj.transform.parent		= gameObject.transform;
				new_obj.transform.localPosition = Vector3.zero;
				new_obj.transform.localScale	= Vector3.one;
				UISprite new_spr = new_obj.AddComponent<UISprite>();
				m_SpriteList.Add( new_spr );
				cnt++;
			}
		}
	}
	
	private void AdjustmentPivot( float total_width )
	{
		// Sprites are first laid leftward from x=0 with right pivots, so Right needs nothing.
		// Center shifts each by half the total width and Left by the whole width, minus the
		// trailing m_SpacingTune.
		for(int i=0; i<transform.childCount; ++i)
		{
			if(m_Pivot == Pivot.Center) {
				Vector3 local_pos = new Vector3( m_SpriteList[i].transform.localPosition.x + total_width / 2 - m_SpacingTune / 2
				                                ,m_SpriteList[i].transform.localPosition.y
				                                ,m_SpriteList[i].transform.localPosition.z );
				m_SpriteList[i].transform.localPosition = local_pos;
			} else if(m_Pivot == Pivot.Left) {
				Vector3 local_pos = new Vector3( m_SpriteList[i].transform.localPosition.x + total_width - m_SpacingTune
				                                ,m_SpriteList[i].transform.localPosition.y
				                                ,m_SpriteList[i].transform.localPosition.z );
				m_SpriteList[i].transform.localPosition = local_pos;
			} else if(m_Pivot == Pivot.Right) {
				continue;
			}
		}
	}

	private void SpriteLineUp(int use_column)
	{
		float total_width = 0;

		//小数点を調整
		float convert = m_Value * 100.0f;
		int value = (int)convert;
		int f_value = value % 100;
		int i_value = value / 100;
		
		Debug.Log("column = " + use_column.ToString () + " Value = " + m_Value.ToString() + " Int len = " + m_IntegerLen.ToString() + " Float len = " + m_FloatLen.ToString());

		for(int i=0; i<m_SpriteList.Count; ++i)
		{
			if(i < use_column) {
				m_SpriteList[i].atlas = m_Atlas;
				
				// Columns fill right to left: indices below m_FloatLen take fractional digits from
				// the lowest nonzero one, the next takes the decimal sprite, and the rest take
				// integer digits from the ones place. For 12.5, column 0 shows 5, column 1 the
				// point, columns 2 and 3 show 2 and 1.
				if(i < m_FloatLen) {
					int changed_f = 0;
					int f_len = f_value.ToString().Length;
					for(int j=0; j<f_len; ++j) {
						changed_f = f_value % 10;
						if(changed_f > 0) {
							break;
						}
						f_value /= 10;
					}
					m_SpriteList[i].spriteName = m_SpriteName + changed_f.ToString ();
					f_value /= 10;
				} else if(m_FloatLen > 0 && i < m_FloatLen + 1) {
					m_SpriteList[i].spriteName = m_SpriteNameDecimal;
				} else {
					int changed_i = i_value % 10;
					m_SpriteList[i].spriteName = m_SpriteName + changed_i.ToString();
					i_value /= 10;
				}

				m_SpriteList[i].gameObject.name = "Column" + i.ToString ();
				m_SpriteList[i].enabled = true;
				m_SpriteList[i].MakePixelPerfect();
				m_SpriteList[i].pivot = UIWidget.Pivot.Right;
				// Each sprite sits at minus the width used so far, so the row grows leftward from
				// the origin.
				m_SpriteList[i].transform.localPosition = new Vector3(-total_width, 0, 0);
				m_SpriteList[i].depth = m_Depth;
				total_width += m_SpriteList[i].width + m_SpacingTune;
			} else {
				m_SpriteList[i].enabled = false;
			}
		}
		//ピボット調整
		AdjustmentPivot ( total_width );
	}

    private bool m_ActiveUpdate = false;

	/**
	 * 数値の表示を行う。
	 */
	public void SetSprite()
	{
        //非アクティブの場合はアクティブになった段階で描画したい
        if (!(gameObject.activeInHierarchy))
        {
            m_ActiveUpdate = true;
            return;
        }
        m_ActiveUpdate = false;

		BuildingSpriteList();

		int use_column = GetUseColumnNum();
		AddSprite(use_column);
		SpriteLineUp(use_column);
	}

    /**
  * アクティブならば描画する
  */
    private void Update()
    {
        if (m_ActiveUpdate)
        {
            SetSprite();
        }
    }

    private void OnDestroy()
	{
		m_Atlas = null;
	}

}
