/*
 * Holds one musou event's state in public fields serialized with JsonMapper, with a shallow copy
 * and a check of whether a card id is among killer_cards.
 */
using LitJson;

namespace LitJson.CalreTo
{
    public class MusouInfoContainer
    {
        public int musou_id;
        public long start_date;
        public long end_date;
		
		public int bp;
		public int max_bp;
        public long bp_recovery_time;
		
		public long max_bp_recovery_time;
        public int num_free_rest;
        public long free_rest_reset_time;
        public MusouKillerContainer[] killer_cards;

		public string ToJson ()
		{
			return JsonMapper.ToJson (this);
		}

        /// <summary>
        /// クローンを返す
        /// </summary>
        public MusouInfoContainer Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone shares the same killer_cards
            // array.
            return (MusouInfoContainer)this.MemberwiseClone();
        }

        public bool IsKillerUnit(int card_id)
        {
            // Null or empty killer_cards gives false; otherwise the first entry with a matching
            // card_id gives true.
            if (killer_cards == null
                || killer_cards.Length == 0)
            {
                return false;
            }

            for (int i = 0; i < killer_cards.Length; i++)
            {
                if (killer_cards[i].card_id == card_id)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
