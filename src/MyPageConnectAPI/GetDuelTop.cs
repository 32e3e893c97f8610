/*
 * Requests the duel top data while a wait icon is shown. On success it stores the first self and
 * matching entries, the support deck list and the event info in dataContainer, records
 * DPLastGetTime, resets FromMainmenu, and then calls the caller's callback. On error, the
 * PopupError handler repeats the request with the same callback.
 */
using System;
using LitJson.CalreTo;
using CalreTo.LordeNo;

namespace MyPageConnectAPI
{
    /**
     * デュエルのトップ情報を取得
     */
	public static class GetDuelTop
	{
		public static void Request(Action<DuelGetTopResponse> res_success)
		{
		    //通信開始
            WaitIcon.Go( 0.8f );
            dataContainer.Cm.setTask( dataContainer.Con.DuelGetTop( dataContainer.FromMainmenu ,( DuelGetTopResponse res ) => {
            //通信終了
            dataContainer.Cm.finish();
            WaitIcon.Stop();
            dataContainer.FromMainmenu = 0;
            dataContainer.DuelTopSelf = res.Self[0];
            dataContainer.DuelTopMatching = res.Matching[0];
            dataContainer.DPLastGetTime = UnityEngine.Time.realtimeSinceStartup;
            dataContainer.SupportDeckList = res.UserDeckList;
            // With no event info, a new container with is_event false is stored; DuelEventTopMenu
            // checks this flag to move to DuelMenu.
            if(res.EventInfo != null)
            {
                dataContainer.DuelEvent = res.EventInfo[0];
            }
            else
            {
                dataContainer.DuelEvent = new DuelEventContainer();
                dataContainer.DuelEvent.is_event = false;
            }

            if (res_success != null){res_success(res);}
			}, PopupError.GetHandler(
			() =>{ Request(res_success); }), null));
		}
	}
}
