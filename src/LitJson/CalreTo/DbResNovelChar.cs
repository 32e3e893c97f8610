/*
 * Plain data record of three int ids, a name, eight float values and an int opt, which JsonMapper
 * serializes to JSON.
 */
namespace LitJson.CalreTo
{
    public class DbResNovelChar
    {
        public int id;
        public string name;
        public int res_id;
        public int cardno;
        public float mBodyPx;
        public float mBodyPy;
        public float mBodySx;
        public float mBodySy;
        public float mClipOx;
        public float mClipOy;
        public float mClipSx;
        public float mClipSy;
        public int opt;

        public DbResNovelChar() { }

        /// <summary>
        /// JsonMapper writes each public field as a JSON key under its own field name.
        /// </summary>
        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
