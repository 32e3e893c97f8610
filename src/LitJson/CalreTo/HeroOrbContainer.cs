/*
 * Plain data holder for one orb item; JsonMapper maps its public fields, so the field names become
 * the JSON keys.
 */
namespace LitJson.CalreTo
{
    public class HeroOrbContainer
    {
        public string ToJson()
        {
            // Serialises the public fields to a JSON string.
            return JsonMapper.ToJson(this);
        }

        public int item_id;
        public string item_name;
        public short item_type;
        public string item_text;
        public int get_id;
        public short rarity;
        public int elementType;
        public int count;
    }
}
