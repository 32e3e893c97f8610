using UnityEngine;

/// <summary>
/// スワイプ判定クラス.
/// スクロールしたあとに判定をリセットする書き方をしていないので、
/// 別途でリセット処理が必要
/// </summary>
public class UIFlick : MonoBehaviour{

	//UIFlickアタッチ時にはコライダーもアタッチ
	[SerializeField]
	private int	count;//何フレーム以上のドラッグを無効にするか.
	[SerializeField]
	private float dist;//何ピクセル以下のドラッグで判定をリセットするか.

	private Vector2 drag_pos = Vector2.zero;
	private bool is_flick = false;
	private int time_count = 0;
	private int flick_type = 0;

	/// <summary>
	/// プレス、リリース時の処理.
	/// </summary>
	/// <param name="pressed">
	/// リリース:false, プレス:true
	/// </param>
	private void OnPress(bool pressed)
	{
		if (pressed == true)
		{
			//プレス
			Reset();
		}
		else
		{
			//リリース
			if (time_count < count)
			{
				// Compared against a squared distance, so dist is squared here; a dist of 20 means
				// a drag longer than 400 in FastDistance terms.
				float dragdist = dist*dist;
				float length = CollisionUtil.FastDistance(Vector2.zero,drag_pos);
				if (length > dragdist)
				{
					is_flick = true;
					// Angle from straight up, 0 to 180: 65-115 counts as sideways, under 25 or
					// from 155 as vertical; drags in the diagonal bands are discarded.
					float angle = Vector2.Angle(Vector2.up,drag_pos);
					if (65.0f<angle && angle <= 115.0f)
					{
						if (drag_pos.x < 0.0)
						{
							//左
							flick_type = 2;
						}
						else
						{
							//右
							flick_type = 3;
						}
					}
					else if (25.0f>angle || angle >= 155.0f)
					{
						if (drag_pos.y < 0.0)
						{
							//下
							flick_type = 1;
						}
						else
						{
							//上
							flick_type = 0;
						}
					}
					else
					{
						Reset();
					}
				}
				else
				{
					Reset();
				}
			}
			else
			{
				Reset();
			}
		}
	}

	/// <summary>
	/// ドラッグ処理.
	/// </summary>
	/// <param name="delta"> z座標を無視したデルタ値.</param>
	private void OnDrag(Vector2 delta)
	{
		// Accumulates the whole drag; time_count counts drag events, so a slow drag with many
		// events is not a flick.
		drag_pos = drag_pos + delta; 
		time_count++;
	}


	/// <summary>
	/// リセット.
	/// </summary>
	public void Reset()
	{
		is_flick = false;
		drag_pos = Vector2.zero;
		time_count = 0;
		flick_type = 0;
	}

	/// <summary>
	/// 上フリック.
	/// </summary>
	/// <returns>
	/// true:検出
	/// false:未検出
	/// </returns>
	public bool IsFlickUp()
	{
		if (is_flick == true && flick_type == 0)
		{
			// Reading a detected flick consumes it, so each flick is reported once.
			Reset();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 下フリック.
	/// </summary>
	/// <returns>
	/// true:検出
	/// false:未検出
	/// </returns>
	public bool IsFlickDown()
	{
		if (is_flick == true && flick_type == 1)
		{
			Reset();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 左フリック.
	/// </summary>
	/// <returns>
	/// true:検出
	/// false:未検出
	/// </returns>
	public bool IsFlickLeft()
	{
		if (is_flick == true && flick_type == 2)
		{
			Reset();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 右フリック.
	/// </summary>
	/// <returns>
	/// true:検出
	/// false:未検出
	/// </returns>
	public bool IsFlickRight()
	{
		if (is_flick == true && flick_type == 3)
		{
			Reset();
			return true;
		}
		return false;
	}
}
