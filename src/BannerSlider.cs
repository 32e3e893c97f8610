/*
 * Rotates the children of an NGUI grid through its UICenterOnChild, moving one child forward each
 * time slide_interval passes on dataContainer's local clock. The constructor finds the grid by
 * name and hooks onCenter into the centering component. onUpdate must be called every frame: it
 * rebuilds the instance-id-to-position map, recenters when the set of children changes, and
 * otherwise slides when the interval is due. onCenter runs whenever a mapped child becomes
 * centered, including after a user drag; it syncs idx, restarts the interval and passes the index
 * to the optional callback.
 */
using UnityEngine;
using System.Collections.Generic;


// 指定時間、指定数スライドするやつ
// 中央に来たらインデックスをそこに変える
public class BannerSlider
{
	/// <summary>
	/// Position of the targeted child, kept within 0..childCount-1 by slide.
	/// </summary>
	private int idx;
    // ゲームオブジェクトのIDとグリッド上のidxをconnectする
    private Dictionary<int, int> go_idx;
	/// <summary>
	/// Measured in the units of dataContainer.getLocalTime; the constructor always overwrites this
	/// default.
	/// </summary>
	private long slide_interval = 3;
	/// <summary>
	/// Time of the last slide, recenter or centering event; the interval is counted from here.
	/// </summary>
	private long prev_time;
	private GameObject grid;
    private System.Action<int> onCenterEx;
	
	public BannerSlider( string grid_name, long _slide_interval, System.Action<int> _onCenterEx = null)
	{
		idx = 0;
		slide_interval = _slide_interval;
		// テーブルのサイズ
		grid = GameObject.Find(grid_name);
		// With no grid, go_idx stays null and onCenter is never hooked, so onUpdate and onCenter
		// both return at once.
		if (!grid) {
			Debug.Log ("BannerSlider : Constructor : grid null ");
			return;
		}
        go_idx = new Dictionary<int, int>();
		grid.GetComponent<UICenterOnChild>().onCenter = onCenter;
		// Starting the clock here delays the first automatic slide by one full interval.
		prev_time = dataContainer.getLocalTime ();
        if (_onCenterEx != null)
        {
            onCenterEx = _onCenterEx;
        }
	}
	
	// 1進める
	public void next(){ slide(true); }
	public void prev(){ slide(false); }
	/// <summary>
	/// Wraps around the child count: with 4 children, next from 3 gives 0 and prev from 0 gives 3.
	/// </summary>
	void slide( bool is_next )
	{
		if (is_next) {
			idx ++;
			if (idx > grid.transform.childCount - 1 ){
				idx = 0;
			}
		} else {
			idx --;
			if (idx < 0 ){
				idx = grid.transform.childCount - 1;
			}
		}
        
		// Needs at least one child; onUpdate checks this before it calls next.
		grid.GetComponent<UICenterOnChild>().CenterOn(grid.transform.GetChild(idx).transform);
	}
	
	// total更新
	public void onUpdate()
	{
		// テーブルのオブジェクトがある場合のみ以下を設定する
		if (!grid || grid.transform.childCount <= 0)
			return;
        
        // 更新する際は一度全てのidを取得する
        for (int i = 0; i < grid.transform.childCount; ++i)
        {
            int id = grid.transform.GetChild(i).gameObject.GetInstanceID();
            // Entries for destroyed children stay until the count check below clears them, so the
            // count exceeds childCount after children are replaced.
            go_idx[id] = i;
        }

        // A count mismatch means the children changed; recenter on the first child, drop the stale
        // ids and restart the interval instead of sliding.
        if (go_idx.Count != grid.transform.childCount)
        {
            // Clearing the map lets the next onUpdate rebuild it from the current children only,
            // so the counts match again.
            grid.GetComponent<UICenterOnChild>().CenterOn(grid.transform.GetChild(0).transform);
            go_idx.Clear();
            prev_time = dataContainer.getLocalTime();
        }
        else if (dataContainer.getLocalTime() - prev_time >= slide_interval)
        {
            if (grid.GetComponent<UICenterOnChild>() == null || go_idx.Count <= 0)
                return;

            GameObject go = grid.GetComponent<UICenterOnChild>().centeredObject;
            if(go == null)
                return;

            // Position of the centered child in the current child order, used to resync idx before
            // advancing.
            int center_id = go_idx[go.GetInstanceID()]; // 現在のセンターのidxを取得

            if (idx != center_id)
            {
                // With idx 2 and child 1 centered, idx stays 2 and next moves to 3; with idx 0,
                // idx is left unchanged.
                if( idx != 0 ) // 初期化時の揺りもどし防止
                    idx = center_id + 1;
            }

            next();

            // Restarts the interval only after a real slide, not when an early return skipped it.
            prev_time = dataContainer.getLocalTime();
        }
    }
	
	public void onCenter( GameObject go )
	{
        // Ignores calls before the map is built and objects that are not mapped children.
        if (go_idx == null || go_idx.Count <= 0 )
            return;

        if (!go_idx.ContainsKey(go.GetInstanceID()))
            return;

        // A child the user picked stays for a full interval before automatic sliding resumes.
        prev_time = dataContainer.getLocalTime();


        idx = go_idx[go.GetInstanceID()];
        if (onCenterEx != null)
        {
            onCenterEx(idx);
        }
	}
	
	public void resetPosition()
	{
		// Expects a UIScrollView on the grid's parent.
		grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
}
