/*
 * Loads city lists one world at a time, starting with world 0. It moves on to the next world only
 * while the reply reports chapter 2 unlocked, and stops at WORLD_MAX worlds. Each reply becomes
 * two parallel lists of QuestMapContainer, a normal one and an Ex one, which carry the city id and
 * name. After the last request the empty lists become null, the user base is updated, the reload
 * flag is cleared and the callback receives only the final reply.
 */
using UnityEngine;
using CalreTo.LordeNo;
using System.Collections.Generic;
using System;
using LitJson.CalreTo;

namespace MyPageConnectAPI
{
	public static class GetWorldCityList
	{
		/// <summary>
		/// This value sizes both quest-list arrays and caps how far the chained requests go.
		/// </summary>
		static readonly int WORLD_MAX = 2;

		/// <summary>
		/// 全世界の都市情報を取得.
		/// </summary>
		public static void Request(System.Action<GetWorldCityResponse> res_success)
		{
            // クエストデータの初期化
            if (dataContainer.QuestList == null)
            {
                // The arrays are allocated only on the first call. Later calls overwrite entries
                // by world index, so the entry for a world that is not fetched this time keeps its
                // earlier content.
                dataContainer.QuestList = new List<QuestMapContainer>[WORLD_MAX];
                dataContainer.QuestListEx = new List<QuestMapContainer>[WORLD_MAX];
            }

            int world_id = 0;
            GetData(world_id, res_success);

        }

        static void GetData(int _id,System.Action<GetWorldCityResponse> res_success)
        {
            float stTime = 0;
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetWorldCity(_id,
            res => {
                act(_id,res, stTime, res_success);
            },
            PopupError.GetHandler(() =>
            {
                // A failed request retries only the current world id, keeping the progress already
                // made on earlier worlds.
                GetData(_id, res_success);
            })
            ));
        }
        /// <summary>
        /// Runs once for each reply. It either chains the request for the next world and returns at
        /// once, or finishes the whole sequence.
        /// </summary>
        static System.Action<int,GetWorldCityResponse, float, System.Action<GetWorldCityResponse>> act = (id,res, stTime, res_success) => {
            int _id = id;
            dataContainer.Cm.finish();
            WaitIcon.Stop();

            // WorldCityList must not be null, because ToArray is called on it directly.
            WorldCityContainer[] cities = res.WorldCityList.ToArray();
            int count = cities.Length;
            // With zero cities, the world's lists are not replaced and no further world is
            // requested.
            if (count > 0)
            {
                dataContainer.QuestList[id] = new List<QuestMapContainer>();
            dataContainer.QuestListEx[id] = new List<QuestMapContainer>();

                for (int i = 0; i < count; i++)
                {
                    QuestMapContainer map = new QuestMapContainer();
                    QuestMapContainer map_ex = new QuestMapContainer();

                    map.country = new DbResAreaCountry();
                    map_ex.country = new DbResAreaCountry();
                    // Both containers get the same id and name, but each gets its own
                    // DbResAreaCountry instance. A later change to one country object therefore
                    // does not reach the other.
                    map.country.id = map_ex.country.id = cities[i].world_city_id;
                    map.country.name = map_ex.country.name = cities[i].name;

                    dataContainer.QuestList[id].Add(map);
                    dataContainer.QuestListEx[id].Add(map_ex);
                }

                // Trace: the world 0 reply has the flag at 1, so _id becomes 1, which is below 2,
                // and world 1 is fetched. If the world 1 reply also has the flag at 1, _id becomes
                // 2, the chain stops and control falls through to the finishing steps.
                if (res.IsUnlockChapter2 == 1)
                {
                    _id++;
                    if (_id < WORLD_MAX)
                    {
                        GetData(_id, res_success);
                        return;
                    }
                }
            }

            // Entries that exist but hold no cities are set to null in both arrays together, so
            // readers only need to test for null.
            for (int ii = 0; ii < WORLD_MAX; ii++)
            {
                if (dataContainer.QuestList[ii] != null && dataContainer.QuestList[ii].Count == 0)
                {
                    dataContainer.QuestList[ii] = null;
                    dataContainer.QuestListEx[ii] = null;
                }

            }

            // The user base comes from the last reply in the chain.
            if (res.UserBase != null && res.UserBase.Count > 0)
            {
                dataContainer.SetUserBase(res.UserBase[0]);
            }

            // 最新情報が取得出来たフラグ。
            dataContainer.IsReloadQuestList = false;

            if (res_success != null)
            {
                res_success(res);
            }
        };
	}
}
