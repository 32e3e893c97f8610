/*
 * Shows the previous duel defence result in a popup: win and kill counts drawn as digit sprites,
 * plus three point labels. Open loads the prefab, then _Open fills missing atlases, wires the
 * close button, writes the data and shows the popup. Closing by button or Escape runs the stored
 * callback first.
 */
using System.Collections.Generic;
using UnityEngine;

public class DuelEventDefenceResult : PopupStackable
{
	[SerializeField]
	private OnClickCallAction m_CloseButton;
	private Dictionary<string, UISprite> m_Sprites;
	private UIAtlas m_Atlas;
    /// <summary>勝利回数表示　配列は右詰</summary>
    [SerializeField]
    private UISprite[] m_WinData;
    /// <summary>撃破数表示　配列は右詰</summary>
    [SerializeField]
    private UISprite[] m_UnitData;
    /// <summary>ポイント表示</summary>
    [SerializeField]
    private UILabel[] m_PointData;
    private System.Action m_Action;

	public static void Open( UIAtlas _atlas, System.Action _act){
        PopupBase.load<DuelEventDefenceResult>("Prefabs/MyPage/Duel/DuelEventDefenceResult")._Open(_atlas, _act);
	}

	private void _Open( UIAtlas _atlas, System.Action _act){
		m_Atlas = _atlas;
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, true);
        m_Action = _act;
		SetAtlas();
		m_CloseButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			close();
		};
        SetResultData();
        appear();
		gameObject.SetActive(true);
	}

    /// <summary>
    /// 前回の防衛結果を表示
    /// </summary>
    private void SetResultData()
    {
        // 勝利回数
        int _winNum = dataContainer.DuelEvent.def_win_count;
        // Digits are filled from the least significant into index 0 upward. For example, 42 with
        // three slots gives index 0 "2", index 1 "4", and index 2 hidden. A count of 0 still shows
        // a single "0". Digits beyond the array length are dropped.
        for( int win = 0; win < m_WinData.Length; ++win ){
            // 0以下の場合、桁以降は非表示
            if( win > 0 && _winNum == 0 )
            {
                m_WinData[win].gameObject.SetActive(false);
            }
            int _spriteNum = _winNum % 10;
            _winNum /= 10;
            m_WinData[win].spriteName = "tx_boostlv_" + _spriteNum;
        }
        // 撃破数
        int _destroyNum = dataContainer.DuelEvent.def_kill_count;
        // Uses the same right-aligned digit scheme as the win count.
        for (int unit = 0; unit < m_UnitData.Length; ++unit)
        {
            // 0以下の場合、桁以降は非表示
            if (unit > 0 && _destroyNum == 0)
            {
                m_UnitData[unit].gameObject.SetActive(false);
            }
            int _spriteNum = _destroyNum % 10;
            _destroyNum /= 10;
            m_UnitData[unit].spriteName = "tx_boostlv_" + _spriteNum;
        }
        // This needs at least three labels, in the order win, kill, total.
        m_PointData[ 0 ].text = dataContainer.DuelEvent.def_win_point.ToString();
        m_PointData[ 1 ].text = dataContainer.DuelEvent.def_kill_point.ToString();
        m_PointData[ 2 ].text = dataContainer.DuelEvent.def_total_point.ToString();
    }

	private void SetAtlas(){
		foreach (UISprite sprite in m_Sprites.Values)
		{
			// Only sprites with no atlas get the passed atlas, so prefab-assigned atlases are
			// kept.
			if (sprite.atlas == null)
			{
				sprite.atlas = m_Atlas;
			}
		}
	}

	private void EscapeKeyAction()
	{
		// Escape only closes the popup on Android or in the Windows editor, and not while the wait
		// icon is moving.
		if (!Application.platform.Equals(RuntimePlatform.Android) && 
		    !Application.platform.Equals(RuntimePlatform.WindowsEditor)) {
			return;
		}
		if (WaitIcon.IsMoving()) {
			return;
		}
		if (!Input.GetKeyUp (KeyCode.Escape)) {
			return;
		}

        close();
	}

	/// <summary>
	/// The popup stays hidden until _Open activates it.
	/// </summary>
	private void Awake(){
		gameObject.SetActive(false);
	}

	private void Update(){
		EscapeKeyAction();
	}

    public override void close()
    {
        // The callback runs before the base close, on both the button and the Escape path.
        if( m_Action != null ) m_Action(); 
        base.close();
    }
}
