/*
 * Keeps the story event banner's fever countdown up to date from the shared CommonStoryInfo state,
 * and builds links and jumps for the daily quests. The per-frame update promotes a queued next
 * period once its start time is reached and reloads the banner XML. While a period is active, it
 * writes the remaining time into the story_feever_up_time label and clears the status once the
 * limit has passed. The daily helpers format URLs with XUIUtil.getServerWeek or a given index,
 * adding "_d" when is_daily_drop_up is 1.
 */
using UnityEngine;

public static class EventBanner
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
        time_limit = XUIUtil.getUnixTime(XUIUtil.getServerTime());


        // Promotes only when no period is active, a next one is queued and its start has arrived;
        // returning here leaves the countdown to the following update.
        if (dataContainer.CommonStoryInfo.feever_start_stat == 0
            && dataContainer.CommonStoryInfo.feever_start_stat_next != 0
            && feever_up_start_next <= time_limit)
        {

            dataContainer.CommonStoryInfo.feever_start_stat = dataContainer.CommonStoryInfo.feever_start_stat_next;
            dataContainer.CommonStoryInfo.feever_up_limit = dataContainer.CommonStoryInfo.feever_up_limit_next;

            // リフレッシュ
            XUIUtil.loadXml("UI/event_banner/EventBanner.xml");
            return;

        }

        if (dataContainer.CommonStoryInfo.feever_start_stat == 0)
        {
            return;
        }

        GameObject go = GameObject.Find("story_feever_up_time");
        if (go == null)
        {
            return;
        }


        // Clearing both status fields ends the countdown and also cancels any queued next period,
        // so it cannot be promoted later.
        if (feever_up_limit < time_limit)
        {

            dataContainer.CommonStoryInfo.feever_start_stat = 0;
            dataContainer.CommonStoryInfo.feever_start_stat_next = 0;

            return;

        }

        UILabel lbl = go.GetComponent<UILabel>();
        if (lbl == null)
        {
            return;
        }

        // For example, a limit of 5000 and a current time of 1400 pass 3600 to createTimeStrHI.
        string limit_str = XUIUtil.createTimeStrHI(feever_up_limit - time_limit);

        lbl.text = limit_str;
    }


    public static string createDailyUrl(string src)
    {

        if (dataContainer.UserBase.is_daily_drop_up == 1)
        {

            // With src "banner_{0}" and week 3, the result is "banner_3_d".
            return string.Format(src, XUIUtil.getServerWeek() + "_d");
        }

        return string.Format(src, XUIUtil.getServerWeek());

    }

    public static string selectDailyUrl(string _nIndex, string src)
    {

        // _nIndex must be an integer string; int.Parse throws otherwise.
        int nIndex = int.Parse(_nIndex);

        if (dataContainer.UserBase.is_daily_drop_up == 1)
        {
            return string.Format(src, nIndex + "_d");
        }

        return string.Format(src, nIndex);

    }

    public static string isActiveDaily( string _week )
	{
        // The open-all flag makes every day active, whatever the server week.
        if (dataContainer.DailyInfo != null && dataContainer.DailyInfo.is_open_all == 1)
        {
            return "1";
        }

		if (XUIUtil.getServerWeek () == int.Parse (_week)) {
			return "1";
		}
		
		return "0";
	}

    public static void jumpToDaily()
    {
        // -1 instead of a chosen index is what tells this jump apart from jumpToSelectDaily, since
        // both open the same screen.
        dataContainer.DailySelectId = -1;
        XUIUtil.jumpTo("QuestDailyTop0");
    }

    public static void jumpToSelectDaily(string _nIndex)
    {

        int nIndex = int.Parse(_nIndex);

        dataContainer.DailySelectId = nIndex;
        XUIUtil.jumpTo("QuestDailyTop0");
    }

    
}
