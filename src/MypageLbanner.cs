/*
 * Runs the same fever countdown as EventBanner for the my-page large banner, reloading
 * XUI/mypage_lbanner/MypageLbanner.xml when a queued period starts.
 */
using UnityEngine;

public static class MypageLbanner
{
    public static void init()
	{
	}
	
	public static void onUpdate( )
	{
		updateStoryEventBanner();
	}
	
	// 残り時間を更新
	public static void updateStoryEventBanner()
	{
		long feever_up_limit;
		long feever_up_start_next;
		long time_limit;

		feever_up_limit = dataContainer.CommonStoryInfo.feever_up_limit;
		feever_up_start_next = dataContainer.CommonStoryInfo.feever_up_start_next;
		time_limit = XUIUtil.getUnixTime (XUIUtil.getServerTime());
		
		
		// Needs no current period, a queued one and a start time already reached; after the reload
		// it returns without updating the label.
		if (dataContainer.CommonStoryInfo.feever_start_stat == 0 
		    && dataContainer.CommonStoryInfo.feever_start_stat_next != 0
		    && feever_up_start_next <= time_limit) {
			
			dataContainer.CommonStoryInfo.feever_start_stat = dataContainer.CommonStoryInfo.feever_start_stat_next;
			dataContainer.CommonStoryInfo.feever_up_limit = dataContainer.CommonStoryInfo.feever_up_limit_next;
			
			// リフレッシュ
			XUIUtil.loadXml ("XUI/mypage_lbanner/MypageLbanner.xml");
			return;

		}

		if (dataContainer.CommonStoryInfo.feever_start_stat == 0) {
			return;
		}

        GameObject go = GameObject.Find("story_feever_up_time");
        if (go == null) {
            return;
        }

        UILabel lbl = go.GetComponent<UILabel>();
        if (lbl == null) {
            return;
        }

        // Here the expiry reset runs only when the label object has a UILabel, because that check
        // comes first.
        if (feever_up_limit < time_limit) {
            
            dataContainer.CommonStoryInfo.feever_start_stat = 0;
            dataContainer.CommonStoryInfo.feever_start_stat_next = 0;

            return;

        }

        // The label shows feever_up_limit minus the current server time, formatted by
        // createTimeStrHI.
        string limit_str = XUIUtil.createTimeStrHI (feever_up_limit - time_limit);

        lbl.text = limit_str;

	}
	
}
