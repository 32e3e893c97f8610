/*
 * Carries a single integer field, is_open_all, which ToJson serializes with LitJson's JsonMapper.
 */
namespace LitJson.CalreTo
{
    public class DailyInfoContainer
    {
        public int is_open_all;

        public DailyInfoContainer()
        {
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
