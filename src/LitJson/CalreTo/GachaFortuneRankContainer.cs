/*
 * Holds one fortune rank entry. The constructor starts fortune_id at -1 and every other field at
 * zero or an empty name. ToJson writes the public fields through JsonMapper.
 */
namespace LitJson.CalreTo
{
    public class GachaFortuneRankContainer
    {
        public int fortune_id;
        public int   rank;
        public string name;
        /// <summary>
        /// すべて引かれた数
        /// </summary>
        public int      all_count;
        /// <summary>
        /// 今回引かれた数
        /// </summary>
        public int      run_count;
		//所有数
		public int      count;

        public GachaFortuneRankContainer()
        {
            fortune_id = -1;
            rank = 0;
            name = string.Empty;
            all_count = 0;
            run_count = 0;
			count = 0;
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
