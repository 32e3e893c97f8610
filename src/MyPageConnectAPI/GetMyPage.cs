/*
 * Fetches the my-page data and copies it into the shared dataContainer, UserInfo and PlayerPrefs
 * before calling the caller's callback. Request starts the wait icon and registers the connection
 * task. The success handler finishes that task first, then stores user, event, URL and limit data
 * in a fixed order, and only at the end invokes res_success. On a connection error, the handler
 * from PopupError.GetHandler calls Request again with the same callback, so a retry repeats the
 * whole exchange.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CalreTo.LordeNo;

namespace MyPageConnectAPI
{
	public static class GetMyPage
	{
		// マイページ情報をサーバへ投げる
		public static void Request(Action<GetMyPageResponse> res_success)
		{
			WaitIcon.Go(0.8f);

			// Sends the device type held in dataContainer; the lambda below runs only for a
			// successful response.
			dataContainer.Cm.setTask(dataContainer.Con.GetMyPage(dataContainer.Devicetype,
			                                           (res) => 
			                                           {
				                                           dataContainer.Cm.finish();

															// ユーザー基本情報取得
				                                           dataContainer.SetUserBase(res.UserBase[0]);
				
				                                           // SetUserBase above reads UserBase[0], so that list
				                                           // must be non-empty. Here the local Username is
				                                           // replaced by the server's name whenever the two
				                                           // differ.
				                                           if(dataContainer.Username != dataContainer.UserBase.name)
				                                           {
					                                           dataContainer.Username = dataContainer.UserBase.name;
				                                           }

				                                           // UserID is overwritten from the stored user base on
				                                           // every success.
				                                           dataContainer.UserID = dataContainer.UserBase.user_id;

				                                           // 初回ログインかどうか判定し、格納しておく
				                                           if(res.FirstLoginData[0].is_first_login == 1)
				                                           {
					                                           // Stored only when is_first_login is 1; otherwise
					                                           // the earlier FirstLoginData is kept.
					                                           // FirstLoginData[0] is read without a check, so that
					                                           // list must be non-empty as well.
					                                           dataContainer.FirstLoginData = res.FirstLoginData[0];
				                                           }

															// プレゼント・フレンド情報格納処理
				                                           dataContainer.NumPresent = res.NumPresent;

				                                           // Counts are copied as they arrive. Further down,
				                                           // GvgInfo[0] is read with neither a null check nor a
				                                           // count check, so the response must carry at least
				                                           // one GVG entry.
				                                           dataContainer.NumFriendRequest = res.NumFriendRequest;

				                                           // スキルレア度獲得情報格納処理
				                                           dataContainer.NumTrophy = res.NumTrophy;
				
				                                           // ユニットの相性リストを生成する
				                                           dataContainer.UnitAffinityXml = res.UnitAffinityXml;
				
				                                           // GVGのイベント情報を格納する
				                                           dataContainer.SetGvgInfo(res.GvgInfo[0]);
				
				                                           // コモンレイド情報格納処理
				                                           if(res.RaidInfo != null && res.RaidInfo.Count > 0)
				                                           {
					                                           // コモンレイド情報格納
					                                           dataContainer.CommonRaidInfo = res.RaidInfo[0];
				                                           }
				                                           else
				                                           {
					                                           // コモンレイド情報を紛失
					                                           dataContainer.CommonRaidInfo = null;
				                                           }
				
				                                           // コモンストーリー情報格納処理
				                                           if(res.StoryEventInfo != null && res.StoryEventInfo.Count > 0)
				                                           {
					                                           // コモンストーリー情報格納
					                                           dataContainer.CommonStoryInfo = res.StoryEventInfo[0];

															   // Records when story info was last fetched, in
															   // seconds of real time since startup. It is set only
															   // when an entry arrives, so a missing entry leaves
															   // the old stamp. Raid, story and daily info are set
															   // to null when their list is missing or empty, but
															   // Musou info below keeps its previous value in that
															   // case.
															   dataContainer.LastGetCommonStoryInfo = Time.realtimeSinceStartup;
				                                           }
				                                           else
				                                           {
					                                           // コモンストーリー情報を紛失
					                                           dataContainer.CommonStoryInfo = null;
				                                           }
				
				                                           // ムソウ情報格納処理
				                                           if(res.MusouInfo != null && res.MusouInfo.Count > 0)
				                                           {
					                                           // ムソウ情報格納
					                                           dataContainer.MusouInfo = res.MusouInfo[0];
				                                           }

				                                           // デイリー情報格納処理
				                                           if(res.DailyInfo != null && res.DailyInfo.Count > 0)
				                                           {
					                                           // デイリー情報格納
					                                           dataContainer.DailyInfo = res.DailyInfo[0];
				                                           }
				                                           else
				                                           {
					                                           // デイリー情報を紛失
					                                           dataContainer.DailyInfo = null;
				                                           }
				                                           
				                                           // バンドルハッシュ更新
				                                           AssetBundleData.CheckAndUpdateBundleHashTbl(res.UrlList);
				
				                                           // ユーザー制限情報格納
				                                           if(res.LimitList != null)
				                                           {
					                                           // ユーザー制限情報のインスタンス
					                                           dataContainer.UserLimitList = new List<UserLimitData>();
					
					                                           // A fresh list is built on each success, so entries
					                                           // never accumulate across calls, and each container
					                                           // becomes its own UserLimitData. If LimitList is
					                                           // null, the previous UserLimitList stays.
					                                           for(int i=0; i<res.LimitList.Count; i++)
					                                           {
						                                           UserLimitData userLimitData = new UserLimitData();
						
						                                           // レスポンスからデータを格納
						                                           userLimitData.SetUserLimitContainer(res.LimitList[i]);
						
						                                           // インスタンスにに格納したデータをリストに詰める
						                                           dataContainer.UserLimitList.Add(userLimitData);
					                                           }
				                                           }

				                                           if(res.LimitList != null)
				                                           {
					                                           // ToArray gives UserInfo its own array of the raw
					                                           // containers, separate from the wrapped list above.
					                                           UserInfo.UserTimeLimitList = res.LimitList.ToArray();
				                                           }

				                                           // 売れ残り商品発生
				                                           dataContainer.ShopSaleMode = res.ShopSaleMode;

				                                           // Tracks whether the stored name changed, because
				                                           // only that case leads to PlayerPrefs.Save below.
				                                           bool isNameSaveCall = false;
				                                           // GetString returns an empty string for a missing
				                                           // key, so on the first run any non-empty name is
				                                           // written.
				                                           if(!PlayerPrefs.GetString("userName").Equals(dataContainer.UserBase.name))
				                                           {
					                                           PlayerPrefs.SetString("userName", dataContainer.UserBase.name);
					                                           isNameSaveCall = true;
				                                           }
				
				                                           // disp_id is compared as text; a changed value is
				                                           // set, but it does not trigger a save on its own.
				                                           string dispIDStr = dataContainer.UserBase.disp_id.ToString();
				                                           if(!PlayerPrefs.GetString("dispID").Equals(dispIDStr))
				                                           {
					                                           PlayerPrefs.SetString("dispID", dispIDStr);
				                                           }
				                                           if(isNameSaveCall)
				                                           {
					                                           PlayerPrefs.Save();
				                                           }
				
				                                           // Only null is checked, so a non-null DuelEventInfo
				                                           // must hold at least one entry. When it is null, the
				                                           // earlier DuelEvent is kept.
				                                           if (res.DuelEventInfo != null)
				                                           {
					                                           // 決闘情報を格納
					                                           dataContainer.DuelEvent = res.DuelEventInfo[0];
				                                           }


				                                           // NewTrophy takes the server count only while the
				                                           // local value is 0, so a non-zero local count
				                                           // survives later refreshes.
				                                           if (dataContainer.NewTrophy == 0)
				                                           {
					                                           dataContainer.NewTrophy = res.NumNewTrophy;
				                                           }

				                                           // 渡されたメソッドを実行
				                                           if(res_success != null)	res_success(res);
			                                           },
			                                           PopupError.GetHandler(() => 
			                                           { 
				                                           // Retries with the same callback, which restarts the
				                                           // wait icon and the task registration.
				                                           Request(res_success);
			                                           })
			));
		}
	}
}
