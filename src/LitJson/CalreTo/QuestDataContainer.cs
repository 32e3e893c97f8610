namespace LitJson.CalreTo
{
	/// <summary>
	/// Quest data container.
	/// </summary>
	public class QuestDataContainer
	{
		/// <summary>
		/// Fields are public so JsonMapper can read and write them by name; renaming one changes
		/// the JSON key it maps to.
		/// </summary>
		public string name;
		public string info;
		public DbResQuest[] quest;
		public string[] reward;
		public string[] ext_bundle_url;
		public bool disp_new;
		public bool[] disp_clear;
		public bool[] disp_drop;

		public QuestDataContainer()
		{
			// Only name and info get defaults; the arrays stay null until filled, so isClear and
			// serialization see null arrays on a fresh instance.
			name = string.Empty;
			info = string.Empty;
		}

		/// <summary>
		/// クエストがクリアされているか.
		/// </summary>
		/// <returns>The clear.</returns>
		public bool isClear()
		{
			// Empty disp_clear counts as cleared and returns true; a null disp_clear throws here.
			for( var i = 0 ; i < disp_clear.Length ; ++i )
			{
				if( !disp_clear[ i ] ) {
					return false;
				}
			}

			return true;
		}

		public string ToJson()
		{
			// Serializes every public field, including null arrays, as they stand.
			return JsonMapper.ToJson( this );
		}

	}

    /// <summary>
    /// エリアが持つクエスト情報.
    /// </summary>
    public class QuestMapContainer
    {
        public DbResAreaCountry      country;
        public QuestAreaContainer[]  area;
        /// <summary>
        /// Initializes a new instance of the <see cref="LitJson.CalreTo.QuestMapContainer"/> class.
        /// </summary>
        public QuestMapContainer()
        {
        }

        /// <summary>
        /// To the json.
        /// </summary>
        /// <returns>The json.</returns>
        public string ToJson()
        {
            return JsonMapper.ToJson( this );
        }
    }

    /// <summary>
    /// リソース：エリア国テーブル.
    /// </summary>
    public class DbResAreaCountry
    {
        public int      id;
        public string   name;
        public string   summary;
        public string   icon_url;
        public string   bg_url;
        public float    icon_x;
        public float    icon_y;
        /// <summary>
        /// Initializes a new instance of the <see cref="LitJson.CalreTo.DbResAreaCountry"/> class.
        /// </summary>
        public DbResAreaCountry()
        {
        }

        /// <summary>
        /// To the json.
        /// </summary>
        /// <returns>The json.</returns>
        public string ToJson()
        {
            return JsonMapper.ToJson( this );
        }
    }

    /// <summary>
    /// リソース：エリア地域テーブル(マップ).
    /// </summary>
    public class DbResAreaCity
    {
        public int          id;         // id
        /// <summary>
        /// The comment says this number rolls over, so it need not be unique over time; use id as
        /// the key.
        /// </summary>
        public int          number;     // 地域番号(60日間でロールオーバーする番号)
        public int          country;    // 国 n_q_area_country.id
        public string       name;       // 地域名
        public string       summary;    // あらすじ
        public float        area_pos_x; // 地域位置x
        public float        area_pos_y; // 地域位置y
        public string       name_plate_url; // 地域タイトル画像ファイル名
        public string       reward;     // クリア報酬
        public int          element;    // エレメント
        public DbResAreaCity()
        {
            // not action
        }

        /// <summary>
        /// To the json.
        /// </summary>
        /// <returns>The json.</returns>
        public string ToJson()
        {
            return JsonMapper.ToJson( this );
        }
    }
}
