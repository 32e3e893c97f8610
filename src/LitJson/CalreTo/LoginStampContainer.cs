/*
 * Holds one login-stamp reward record whose lowercase field names become the JSON keys when
 * serialized.
 */
namespace LitJson.CalreTo
{
    public class LoginStampContainer
    {
        public int day;
        public int contents_type;
        public string name;
        public int amount;
        public int item_id;
        public int card_id;
        public int element_type;
        public int army_type;
        public int badge_id;
        public int badge_rarity;

        public string ToJson()
        {
            // LitJson's JsonMapper serializes the public fields under their own names.
            return JsonMapper.ToJson(this);
        }
    }
}
