/*
 * Table cell that spins its ring sprite around z at 180 degrees per second, starting from the
 * angle the ring has at Start.
 */
using UnityEngine;

public class LoadingCell : TableViewExtend.CellBase
{
	[SerializeField] private UISprite	m_Ring;				// リングのスプライト
	
	private Vector3	m_Rotate;	// 角度
	
	private void Start()
	{
		// 初期角度を保持
		m_Rotate = m_Ring.transform.localEulerAngles;
	}
	
	private void Update()
	{
		// リングを回転させ続ける
		m_Rotate.z -= 180.0f * Time.deltaTime;
		// Wraps negative angles back up by 360: at 30 fps a frame subtracts 6, so 3 becomes -3 and
		// then 357.
		while (m_Rotate.z < 0.0f)
		{
			m_Rotate.z += 360.0f;
		}
		m_Ring.transform.localEulerAngles = m_Rotate;
	}
}
