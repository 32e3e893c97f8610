/*
 * Turns a two-finger pinch into zoom on an orthographic map camera. It disables the scroll view
 * while two touches are down and re-enables it at any other touch count.
 */
using UnityEngine;

public class QuestMenuWorldMapPinch : MonoBehaviour 
{
	[SerializeField]
	private Camera m_Target;
	[SerializeField]
	private UIScrollView m_ScrollView;

	// Update is called once per frame
	void Update () 
	{
		if(Input.touchCount == 2)
		{ //ピンチイン/アウトする
			m_ScrollView.enabled = false; //スクロールを禁止する
			Touch t1 = Input.GetTouch(0);//タッチ位置取得
			Touch t2 = Input.GetTouch(1);//タッチ位置取得
			//指の動きの前の位置を取得
			Vector2 prev0 = t1.position - t1.deltaPosition;
			Vector2 prev1 = t2.position - t2.deltaPosition;
			//指の今と動く前の距離を取得
			float prev_dist = (prev0 - prev1).magnitude;
			float cur_dist = (t1.position - t2.position).magnitude;
			//指の今と動く前の距離の差を取得する
			float delta_dist = cur_dist - prev_dist;
			//カメラの視野範囲を狭める
			float size = m_Target.orthographicSize - delta_dist * 0.015f;
			
			//拡大限界を作る
			if(size > 1)
			{
				// For example, size 1 with the fingers spreading 20 pixels gives 1 - 20 * 0.015 =
				// 0.7; the result is always kept within 0.7 to 1.
				size = 1;
			}
			//スクロール限界を作る
			if(size < 0.7f)
			{
				size = 0.7f;
			}
			//最後の補正
			m_Target.orthographicSize = size;
		}
		else
		{
			m_ScrollView.enabled = true; //スクロールを解禁する
		}
	}
}
