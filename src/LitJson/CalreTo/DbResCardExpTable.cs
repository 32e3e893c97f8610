/*
 * Two-int data record, lv and total, that JsonMapper serializes to JSON.
 */
namespace LitJson.CalreTo
{
	public class DbResCardExpTable
    {
        public int lv;
        public int total;

        public DbResCardExpTable() { }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
