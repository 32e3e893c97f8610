/*
 * Sends the compressed quest-list request and shows a wait icon while it runs. On result code 0 it
 * copies the story, drop and special lists into dataContainer, keeps the first raid info and the
 * first user base entry, refreshes the asset bundle hash table, clears the reload flag and then
 * calls the caller's callback. The resource and server update codes open a popup that leaves for
 * the MyPage or Title scene, and the callback is not called. Any other code goes to the shared
 * error popup. A communication failure restarts the whole request with the same callback.
 */
using UnityEngine;
using CalreTo.LordeNo;
using System;

namespace MyPageConnectAPI
{
	/// <summary>
	/// クエストリスト取得.
	/// </summary>
	public static class GetQuestList
	{
		public static void Request(System.Action<GetQuestListCompressResponse> res_success){
			
            WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetQuestListCompress(
				res => {
					// These run before the switch, so every result code releases the task set by
					// setTask and the wait icon started above.
					dataContainer.Cm.finish();
                    WaitIcon.Stop();
                    switch (res.Rescode) {
					case 0:
						//シナリオ一覧の作成
						dataContainer.Storylist = res.Storylist.ToArray();
						dataContainer.Droplist = res.Droplist.ToArray();
						dataContainer.Round1Quest = res.Splist.ToArray();
                        // Only the first raid entry is used. A null or empty list sets
                        // CommonRaidInfo to null, so raid info from an earlier fetch does not
                        // linger into the menus.
                        if (res.RaidInfo != null && res.RaidInfo.Count > 0)
                        {
                            dataContainer.CommonRaidInfo = res.RaidInfo[0];
                        }
                        else
                        {
                            dataContainer.CommonRaidInfo = null;
                        }
                        // Unlike raid info, the stored user base is left unchanged when the reply
                        // carries none.
                        if (res.UserBase != null && res.UserBase.Count > 0)
                        {
                            dataContainer.SetUserBase(res.UserBase[0]);
                        }  
                        AssetBundleData.CheckAndUpdateBundleHashTbl(res.UrlList);
                        // 最新情報が取得出来たフラグ。
                        dataContainer.IsReloadQuestList = false;
                        if (res_success != null)
                        {
                            res_success(res);
                        }
                        break;
                    // The player is sent back to MyPage to load the new data, so nothing in
                    // dataContainer is updated on this path.
                    case ResponseCode.RESOURCE_UPDATE:          // メンテナンス発生
                        {
                            new PopupMessage.Builder()
                               .setText("新しい配信データがあります。\nロードするためにホームに戻ります。")
                               .addButton(PopupButton.typeOk, x =>
                                {
                                    x.close();
                                    Action go_home = () =>
                                    {
                                        MainMenu.GetInstance().ChangeSceneFade("MyPage");
                                    };
                                    go_home();
                                })
                                .setErrorPop(true)
                                .open();
                        }
                        break;
                    // Same as the case above, but the destination is the Title scene.
                    case ResponseCode.SERVER_UPDATE:        // ホームかタイトルに戻って下さい。
                        {
                            new PopupMessage.Builder()
                                .setText("新しい配信データがあります。\nロードするためにタイトルに戻ります。")
                                .addButton(PopupButton.typeOk, x =>
                                {
                                    x.close();
                                    Action go_title = () =>
                                    {
                                        MainMenu.GetInstance().ChangeSceneFade("Title");
                                    };
                                    go_title();
                                })
                                .setErrorPop(true)
                                .open();

                        }
                        break;
                    default:
                        // Unknown codes open the generic error with empty texts and no retry
                        // action.
                        PopupError.GetHandler()(string.Empty, string.Empty, string.Empty, null);
                        break;
					}
					
				},
				PopupError.GetHandler(() => {
					// The retry calls Request again from the start, so the wait icon and task are
					// set up afresh for each attempt.
					GetQuestList.Request (res_success);
				})
			));
		}
	}
}
