/*
 * Closes a full-screen banner. It destroys the object named full_banner_ plus the id, queues a
 * ReadFullBanner server call with an empty callback, and appends the id to the local
 * read_banner_list so the client shows it as read right away. jumpTo closes the banner before it
 * navigates.
 */
using System;
using CalreTo.LordeNo;
using UnityEngine;

public static class FullBanner
{
    public static  void jumpTo(string link, string banner_id) {
        _close(banner_id);
        XUIUtil.jumpTo(link);
    }

    public static void close(string banner_id)
    {
        _close(banner_id);
    }

    public static void _close(string banner_id)
    {
        GameObject go = GameObject.Find("full_banner_" + banner_id);
        if (go)
        {
            NGUITools.Destroy(go);
        }

        dataContainer.Cm.setTask(dataContainer.Con.ReadFullBanner(int.Parse(banner_id), (ReadFullBannerResponse ReadNewsRes) => { }, null, null, null));

        // クライアント側にも反映
        int len = dataContainer.UserBase.read_banner_list.Length;
        // Grows the array by one each call; ids are not checked for duplicates, so closing an id
        // twice stores it twice.
        Array.Resize(ref dataContainer.UserBase.read_banner_list, len + 1);
        dataContainer.UserBase.read_banner_list[len] = int.Parse(banner_id);
    }
}
