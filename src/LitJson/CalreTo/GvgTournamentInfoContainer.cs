/*
 * Holds a clan's GvG tournament status, ranking and info page URLs, with defaults for a clan that
 * has not yet entered, and serializes itself to JSON through LitJson's JsonMapper.
 */
using System;
using LitJson;

namespace LitJson.CalreTo
{
    public class GvgTournamentInfoContainer
    {

        /// <summary>
        /// 参加申請しているかどうか(サーバーに保存されている)
        /// </summary>
        public int is_join;

        /// <summary>
        /// 初期化:参加申請してない
        /// </summary>
        public GvgTournamentInfoContainer()
        {
            // rank -1 marks that there is no ranking yet, and the URL and date strings start empty
            // rather than null. is_join is not set here, so it stays 0.
            this.rank = -1;
            this.state = 0;

            this.eff_state = 0;
            this.url_info = System.String.Empty;
            this.url_ranking = System.String.Empty;
            this.url_tournamen = System.String.Empty;
            this.date_info = System.String.Empty;
        }

        //: (int) ランキング
        public int rank;

        //: (int) ステータス 
        public int state;

        //: (int) エフェクトアニメステータス 
        public int eff_state;

        //: (string) 大会情報のURL
        public string url_info;

        //: (string) ランキングのURL
        public string url_ranking;

        //: (string) トーナメント対戦表のURL
        public string url_tournamen;

        //: (string) 大会情報が公開されるタイミング
        public string date_info;

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }

    }
}
