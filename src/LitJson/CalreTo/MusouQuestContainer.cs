namespace LitJson.CalreTo
{
    public class MusouQuestContainer
    {
        /// <summary>
        /// 名前
        /// </summary>
        public string name;
        /// <summary>
        /// 無双の種類
        /// 1は業火 2は涅槃 3は財 4は萬
        /// </summary>
        public int musou_type;
        /// <summary>
        /// 無双ステージ番号
        /// </summary>
        public int stage;
        /// <summary>
        /// 撃破数
        /// </summary>
        public int kill_count;
        /// <summary>
        /// 獲得できるEXPと魂玉のボーナス数
        /// 2 なら 2倍のボーナスが手に入る
        /// </summary>
        public int bonus_num;
        /// <summary>
        /// 会心の一撃
        /// </summary>
        public int sp_bonus_num;
        /// <summary>
        /// 自分の順位
        /// </summary>
        public int ranking;
        /// <summary>
        /// とどめさしたカードの配列
        /// </summary>
        public MusouKillerContainer[] killer_cards;

        public string ToJson ()
        {
            return JsonMapper.ToJson (this);
        }

        /// <summary>
        /// Returns false for a null or empty array, and otherwise does a linear search on card_id.
        /// </summary>
        public bool IsKillerUnit(int card_id)
        {
            if (killer_cards == null || killer_cards.Length == 0)
                return false;

            for(int i = 0; i < killer_cards.Length; ++i)
            {
                // Each entry must not be null, because the loop reads card_id directly.
                if (killer_cards[i].card_id == card_id)
                    return true;
            }

            return false;
        }
    }
}
