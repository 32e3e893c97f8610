/*
 * Loads the area list of the selected world map and rebuilds the cached normal and hard quest area
 * data for it. Request reads the selected world and map indices from dataContainer, looks up the
 * map's area id, shows the wait icon and queues a GetWorldArea call on Cm. On success it closes
 * the task, stops the icon, copies every returned area into both QuestList and QuestListEx, clears
 * IsReloadQuestList and calls the optional callback. On error the PopupError handler calls Request
 * again with the same callback.
 */
using CalreTo.LordeNo;
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;

namespace MyPageConnectAPI
{
    public static class GetWorldAreaList
    {
        public static void Request(Action<GetWorldAreaResponse> res_success)
        {
            /// クエストマップデータ取得.
            int quest_map_idx = dataContainer.QuestMapSelectId < 0 ? 0 : dataContainer.QuestMapSelectId;

            /// ワールドマップデータ取得.
            int world_id = dataContainer.WorldMapData[dataContainer.QuestWorldSelectId].Area[quest_map_idx].Id;

            // wait icon.
            WaitIcon.Go(0.8f);

            /// 表示エリアとマップidを指定してエリアリスト取得.
            dataContainer.Cm.setTask(dataContainer.Con.GetWorldArea(dataContainer.QuestWorldSelectId, world_id, 
                (res)=> {

                // Closes the task queued by setTask and hides the wait icon started before the
                // call, before any cached data is rebuilt.
                dataContainer.Cm.finish();
                WaitIcon.Stop();

                /// APIレスポンスデータ取得
                var area = res.WorldAreaList.ToArray();

                ///エリア数
                var number = area.Length;

                // Same index that chose world_id, so a negative QuestMapSelectId such as -1 writes
                // into map 0.
                int map_idx = quest_map_idx;

                // Both arrays are replaced by fresh ones sized to the response, so areas from an
                // earlier load are dropped. An empty response leaves zero-length arrays.
                dataContainer.QuestList[dataContainer.QuestWorldSelectId][map_idx].area = new QuestAreaContainer[number];
                dataContainer.QuestListEx[dataContainer.QuestWorldSelectId][map_idx].area = new QuestAreaContainer[number];

                for (int j = 0; j < number; j++)
                {
                    dataContainer.QuestList[dataContainer.QuestWorldSelectId][map_idx].area[j] = new QuestAreaContainer();
                    dataContainer.QuestListEx[dataContainer.QuestWorldSelectId][map_idx].area[j] = new QuestAreaContainer();

                    DbResAreaCity _area;

                    // Normal and hard entries get separate DbResAreaCity objects that share id,
                    // country, number, name, summary and element.
                    dataContainer.QuestList[dataContainer.QuestWorldSelectId][map_idx].area[j].area = _area = new DbResAreaCity();
                    DbResAreaCity _area_ex = (dataContainer.QuestListEx[dataContainer.QuestWorldSelectId][map_idx].area[j].area = new DbResAreaCity());

                    _area.id = _area_ex.id = area[j].world_area_id;
                    _area.country = _area_ex.country = area[j].world_city_id;
                    _area.number = _area_ex.number = area[j].number;
                    _area.name = _area_ex.name = area[j].name;
                    _area.summary = _area_ex.summary = area[j].summary;
                    // Reward is the only field that differs: normal areas take reward, while hard
                    // areas take reward_hard.
                    _area.reward = area[j].reward;
                    _area_ex.reward = area[j].reward_hard;
                    _area.element = _area_ex.element = area[j].element;

                    // 各エリアの各クエスト情報初期化.
                    if (area[j].normal_list != null)
                    {
                        // The normal list is copied whenever it is non-null, even if it is empty.
                        dataContainer.QuestList[dataContainer.QuestWorldSelectId][map_idx].area[j].quest = new QuestDataContainer[area[j].normal_list.Length];
                        area[j].normal_list.CopyTo(dataContainer.QuestList[dataContainer.QuestWorldSelectId][map_idx].area[j].quest, 0);
                    }
                    // The hard list is copied only when it has entries. So an empty or null
                    // hard_list leaves the Ex quest array as the new container set it.
                    if (area[j].hard_list != null && area[j].hard_list.Length > 0)
                    {
                        dataContainer.QuestListEx[dataContainer.QuestWorldSelectId][map_idx].area[j].quest = new QuestDataContainer[area[j].hard_list.Length];
                        area[j].hard_list.CopyTo(dataContainer.QuestListEx[dataContainer.QuestWorldSelectId][map_idx].area[j].quest, 0);
                    }
                }

                // リロード済みにする.
                dataContainer.IsReloadQuestList = false;

                // The callback is optional, and it runs only after the cache and the reload flag
                // are updated.
                if (res_success != null)
                {
                    res_success(res);
                }
            },
            // エラーの時は再リクエストする.
            PopupError.GetHandler(()=> { Request(res_success); })));
        }
    }
}
