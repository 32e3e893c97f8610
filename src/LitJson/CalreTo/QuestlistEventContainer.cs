namespace LitJson.CalreTo
{
    /// <summary>
    /// Field names match the JSON keys one to one, because JsonMapper maps by name.
    /// </summary>
    public class QuestlistEventContainer
    {
        /// <summary>
        /// イベントクエストID
        /// </summary>
        public int questlist_event_id;
        /// <summary>
        /// イベントのカテゴリ ID
        /// </summary>
        public int category;
        /// <summary>
        /// イベント名
        /// </summary>
        public string name;
        /// <summary>
        /// 期間限定
        /// </summary>
        public string title;
        /// <summary>
        /// 簡易説明文
        /// </summary>
        public string summary;
        /// <summary>
        /// 開始日時
        /// </summary>
        public long start_date;
        /// <summary>
        /// 終了日時
        /// </summary>
        public long end_date;
        /// <summary>
        /// タイトル表示用url
        /// </summary>
        public string title_url;
        /// <summary>
        /// 報酬額
        /// </summary>
        public string reward;
        /// <summary>
        /// 詳細画面の背景のURL
        /// </summary>
        public string bd_url;
        /// <summary>
        /// エリアの属性ID
        /// </summary>
        public int element;
        /// <summary>
        /// 空だったらそのままで 再生時間mp4, すなみmp4
        /// </summary>
        public int option;
        /// <summary>
        /// 次の報酬
        /// </summary>
        public PresentContainer next_reward;
        /// <summary>
        /// Kept alongside next_point, which the existing note ties to event_type 3.
        /// </summary>
        public int quest_point;
        /// <summary>
        /// 次の報酬に必要なポイント
        /// event_typeが3のときのみ
        /// </summary>
        public int next_point;
        /// <summary>
        /// 公式サイトのurl
        /// </summary>
        public string webview_url;
        /// <summary>
        /// 公式サイトのバナーのurl
        /// </summary>
        public string banner_url;
        /// <summary>
        /// 装飾のパスが入っている配列
        /// </summary>
        public string[] deco_url;
        /// <summary>
        /// アトラスのurl
        /// </summary>
        public string atlas_url;
        public string text_1;
        public string text_2;

        /// <summary>
        /// Serializes every public field as it stands, so the output keys are these field names.
        /// </summary>
        public string ToJson ()
        {
            return JsonMapper.ToJson (this);
        }
    }
}
