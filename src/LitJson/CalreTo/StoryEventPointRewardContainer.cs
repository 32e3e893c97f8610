/*
 * A reward entry pairing a point value with a present, serialized through JsonMapper using its
 * public fields.
 */
namespace LitJson.CalreTo
{
    public class StoryEventPointRewardContainer
    {
        public int point;
        public int contents_id;
        public int feever_stat;
        public PresentContainer present;
        
        public string ToJson()
        {
 
            return JsonMapper.ToJson(this);
        }
    }
}
