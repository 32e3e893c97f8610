/*
 * Holds a raid's state in public fields serialized with JsonMapper, with a check of whether a card
 * id is listed in killer_card_ids.
 */
using System;
using LitJson;

namespace LitJson.CalreTo
{
    public class RaidInfoContainer
    {
        public int raid_id;
        public int num_boss_self;
        public int num_boss_help;
        public int num_boss_help_first;
        public int[] killer_card_ids;
        public int is_active;
        public string start_date;
        public string end_date;
        public int is_clear_pre_quest;
        public int appeared_boss;
        public int cost_type;
        public RaidTpContainer tp; // 現在の自分のTP

		public string ToJson ()
		{
			return JsonMapper.ToJson (this);
		}

        public bool IsKillerUnit(int card_id)
        {
            // Null or empty arrays give false; otherwise Array.Exists scans in order and stops at
            // the first match.
            if (killer_card_ids == null
            ||  killer_card_ids.Length == 0)
            {
                return false;
            }

            return Array.Exists<int>(killer_card_ids, (x) => {
                return x == card_id;
            });
        }
    }
}
