namespace LitJson.CalreTo
{
    /// <summary>
    /// Item data holder whose public fields mirror JSON keys.
    /// </summary>
    public class HeroOrbContainer
    {
        public string ToJson()
        {
            // Calls itself with no exit, so any call overflows the stack.
            return this.ToJson();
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
