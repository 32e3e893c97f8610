/*
 * Answers questions about the current user from static data in dataContainer and
 * UserTimeLimitList. Ints come back as 0 or 1 flags or as counts, and field values come back as
 * strings. The string getters read a public field by name through reflection from the user base,
 * raid info or story info container, and the rank and raid badge text are built on them. Most
 * queries return 0 or an empty string when their source data is null.
 */
using System.Reflection;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;

public static class UserInfo
{
    public static UserLimitContainer[] UserTimeLimitList = null;

    //ユーザー　ランク
    public static int getUserRank()
    {
        // With no user base loaded, getUserBase returns an empty string, and int.Parse throws a
        // FormatException on it.
        return int.Parse(getUserBase("rank"));
    }

    /// <summary>
    /// タイムリミット切れ
    /// </summary>
    /// <param name="_limit_id"></param>
    /// <returns></returns>
    public static int isTimeLimitOver(string _limit_id)
    {
        // UserTimeLimitList is a static field that callers fill; until then every limit counts as
        // not over.
        if (UserTimeLimitList == null)
        {
            //リミット情報が取得できてないので切れてないと判定
            return 0;
        }

        var limit_id = int.Parse(_limit_id);
        var serverTime = XUIUtil.getServerTime();
        // limit_time is compared with the server time's Ticks, and a limit counts as over from the
        // tick it equals.
        var currentTicks = serverTime.Ticks;
        // A single matching entry past its time returns 1; entries for other ids are skipped.
        for (int i = 0; i < UserInfo.UserTimeLimitList.Length; i++)
        {
            //終了時間よりも未来
            if (UserInfo.UserTimeLimitList[i].limit_id == limit_id && currentTicks >= UserInfo.UserTimeLimitList[i].limit_time)
            {
                return 1;
            }
        }

        return 0;
    }

    //特定アイテムの購入回数
    public static int getBuyCount(string product_id)
    {
	    if (dataContainer.UserBase == null)
	    {
	        return 0;
	    }

        int count = 0;
        // Every matching entry is counted, so three entries for the same product return 3.
        for (int i = 0; i < dataContainer.UserBase.limited_pay_list.Length; ++i)
        {
            if (dataContainer.UserBase.limited_pay_list[i] == product_id)
            {
                ++count;
            }
        }

        return count;
    }

//ニュースを読んでいるかどうか 0:未読 1:既読
    public static int isReadBanner(string _banner_id)
    {
        if (dataContainer.UserBase == null)
        {
            return 0;
        }

        // A non-numeric id throws here, before the list is read.
        var banner_id = int.Parse(_banner_id);
        for (int i = 0; i < dataContainer.UserBase.read_banner_list.Length; i++)
        {
            if (dataContainer.UserBase.read_banner_list[i] == banner_id)
            {
                return 1;
            }
        }

        return 0;
    }

    public static int isMissionGroupComp(string mission_group_id)
    {
        if (dataContainer.UserBase == null)
        {
            return 0;
        }

        for (int i = 0; i < dataContainer.UserBase.comp_mission_group_ids.Length; ++i)
        {
            // The id is parsed on each pass, so an empty list returns 0 without parsing it at all.
            if (dataContainer.UserBase.comp_mission_group_ids[i] == int.Parse(mission_group_id))
            {
                return 1;
            }
        }

        return 0;
    }

    public static string getRaidBadgeNum(string src)
    {
        // src must contain {0}; it receives appeared_boss, or an empty string when no raid info is
        // loaded.
        return string.Format(src, UserInfo.getRaidInfo("appeared_boss"));
    }

    public static string getUserBase(string filed_name)
    {
        if (dataContainer.UserBase == null)
        {
            return string.Empty;
        }

        // filed_name must be the exact name of a public field. Only int, string and long fields
        // come back as text, and any other field type gives an empty string.
        FieldInfo _field = typeof (UserBaseContainer).GetField(filed_name);
        if (_field.FieldType == typeof (int) ||
            _field.FieldType == typeof (string) ||
            _field.FieldType == typeof (long))
        {
            // Adding the boxed value to an empty string turns it into text, so a rank of 12
            // becomes "12".
            return string.Empty + _field.GetValue(dataContainer.UserBase);
        }

        return string.Empty;
    }

    public static string getRaidInfo(string filed_name)
    {
        if (dataContainer.CommonRaidInfo == null)
        {
            return string.Empty;
        }

        // This is the same reflection lookup as getUserBase, done on the shared raid info.
        FieldInfo _field = typeof (RaidInfoContainer).GetField(filed_name);
        if (_field.FieldType == typeof (int) ||
            _field.FieldType == typeof (string) ||
            _field.FieldType == typeof (long))
        {
            return string.Empty + _field.GetValue(dataContainer.CommonRaidInfo);
        }

        return string.Empty;
    }

    public static string getStoryInfo(string filed_name)
    {
        if (dataContainer.CommonStoryInfo == null)
        {
            return string.Empty;
        }

        // This is the same reflection lookup as getUserBase, done on the shared story event info.
        FieldInfo _field = typeof(StoryEventInfoContainer).GetField(filed_name);
        if (_field.FieldType == typeof(int) ||
            _field.FieldType == typeof(string) ||
            _field.FieldType == typeof(long))
        {
            return string.Empty + _field.GetValue(dataContainer.CommonStoryInfo);
        }

        return string.Empty;
    }

    public static string getPlatform()
    {
        // Returns the fixed string android whatever the device is.
        return "android";
    }
}
