using UnityEngine;

/// <summary>
/// Counts how many frames the banner panel has stayed at the same position.
/// </summary>
public class MenuTopBannerSAutoScroll : MonoBehaviour {

	[SerializeField]
	private UIPanel      m_Panel;	// 親のUIPanel(Clipping)
	[SerializeField]
	private UIGrid		m_Grid;	// スクロール用UIGrid
	[SerializeField]
	private int m_MoveTime = 3;	// スクロール間(静止画待機時間)隔(秒)
	private int m_MoveCount;		// スクロール間隔カウント用 ( m_MoveTime × targetFrameRate )
	private Vector3 m_PrevPanel;	// パネル座標記憶用
	private int m_StopCount;		// パネル静止カウント用

	/// <summary>
	/// Load時
	/// </summary>
	void Start()
	{
		// 座標記憶用のカウントを秒数に合わせてセット
		m_MoveCount = Application.targetFrameRate * m_MoveTime;

		// パネル静止カウント用の変数記憶とカウント初期化
		ResetCount();
	}
	
	
	/// <summary>
	/// 毎フレーム
	/// </summary>
	void Update ()
	{
		// 記憶用座標とパネル座標が同じ場合
		if( m_PrevPanel == m_Panel.transform.localPosition )
		{
			// 静止カウント開始
			m_StopCount ++;

			// 指定カウント以上なら
			if( m_StopCount > m_MoveCount )
			{
			}
		}
		// 違うなら
		else
		{
			// カウントリセット
			ResetCount();
		}
	}

	/// <summary>
	/// カウントリセット
	/// </summary>
	private void ResetCount()
	{
		// 記憶用座標に現在の座標を記憶
		m_PrevPanel = m_Panel.transform.localPosition;
		// パネル静止カウント用のカウントを初期化
		m_StopCount = 0;
	}
}
