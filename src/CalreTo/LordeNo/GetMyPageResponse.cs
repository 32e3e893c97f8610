/*
 * Carries the my-page response: a result code, player, event, URL and limit records, and several
 * counters. The records arrive as lists; GetMyPage reads most of them by their first entry and
 * iterates LimitList. Parse turns JSON text into JsonData with JsonMapper and hands it to a Create
 * extension. ToString goes the other way, writing each property under a snake_case key.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;
namespace CalreTo.LordeNo
{
    public class GetMyPageResponse
    {
        public int Rescode { get; set; }

        // プレイヤー基本情報
        public List<UserBaseContainer> UserBase { get; set; }

        // 初回ログイン
        public List<LoginDataContainer> FirstLoginData { get; set; }

        // プレゼントの新着件数
        public int NumPresent { get; set; }

        // フレンド申請件数
        public int NumFriendRequest { get; set; }

        // スキルレア度の新着件数
        public int NumTrophy { get; set; }

        // スキルレア度の獲得件数
        public int NumNewTrophy { get; set; }

        // 運営お知らせの新着件数
        public int NumNews { get; set; }

        // エンブレムの新着件数
        public int NumEmblem { get; set; }

        // GvGのイベント情報
        public List<GvgInfoContainer> GvgInfo { get; set; }

        // レイドのイベント情報
        public List<RaidInfoContainer> RaidInfo { get; set; }

        // ストーリーイベントのイベント情報
        public List<StoryEventInfoContainer> StoryEventInfo { get; set; }

        //ムソウ
        public List<MusouInfoContainer> MusouInfo { get; set; }

        //デイリー
        public List<DailyInfoContainer> DailyInfo { get; set; }

        // 存在しているUrlリスト
        public List<UrlContainer> UrlList { get; set; }

        // ユーザー制限
        public List<UserLimitContainer> LimitList { get; set; }

        // 売れ残り商品発生中かどうか
        public int ShopSaleMode { get; set; }

        /// <summary>
        /// Carried as one string, which GetMyPage copies unchanged into
        /// dataContainer.UnitAffinityXml.
        /// </summary>
        public string UnitAffinityXml { get; set; }

        //決闘
        public List<DuelEventContainer> DuelEventInfo { get; set; }

        /// <summary>
        /// Builds the JSON by hand. Each entry is a key and its value, and a list becomes its
        /// items' ToJson output joined by commas inside brackets, so an empty list gives []. The
        /// entries are then joined inside braces. Every list property must be non-null here,
        /// because LINQ Select throws on a null source.
        /// </summary>
        public override string ToString()
        {
            var builder = new string[]  
            {
                @"""rescode"":" + Rescode.ToJson(),
                @"""user_base"":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + @"]",
                @"""first_login_data"":[" + string.Join(",", FirstLoginData.Select(i => i.ToJson()).ToArray()) + @"]",
                @"""num_present"":" + NumPresent.ToJson(),
                @"""num_friend_request"":" + NumFriendRequest.ToJson(),
                @"""num_trophy"":" + NumTrophy.ToJson(),
                @"""num_new_trophy"":" + NumNewTrophy.ToJson(),
                @"""num_news"":" + NumNews.ToJson(),
                @"""num_emblem"":" + NumEmblem.ToJson(),
                @"""gvg_info"":[" + string.Join(",", GvgInfo.Select(i => i.ToJson()).ToArray()) + @"]",
                @"""raid_info"":[" + string.Join(",", RaidInfo.Select(i => i.ToJson()).ToArray()) + @"]",
                @"""story_event_info"":[" + string.Join(",", StoryEventInfo.Select(i => i.ToJson()).ToArray()) + @"]",
                @"""musou_info"":[" + string.Join(",", MusouInfo.Select(i => i.ToJson()).ToArray()) + @"]",
                @"""daily_info"":[" + string.Join(",", DailyInfo.Select(i => i.ToJson()).ToArray()) + @"]",
                @"""url_list"":[" + string.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + @"]",
                @"""limit_list"":[" + string.Join(",", LimitList.Select(i => i.ToJson()).ToArray()) + @"]",
                @"""shop_sale_mode"":" + ShopSaleMode.ToJson(),
                @"""unit_affinity_xml"":" + UnitAffinityXml.ToJson(),
                @"""duel_event_info"":[" + string.Join(",", DuelEventInfo.Select(i => i.ToJson()).ToArray()) + @"]",
            };
            return @"{" + string.Join(",", builder) + @"}";
        }
        
        public static GetMyPageResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        /// <summary>
        /// Passes a null of this type to the Create extension on JsonData, which returns the built
        /// instance.
        /// </summary>
        public static GetMyPageResponse Parse(JsonData jsonData)
        {
            return jsonData.Create(default(GetMyPageResponse));
        }
    }
}
