/*
 * Pairs one event quest data entry with its reward array, and serializes the whole object through
 * JsonMapper.
 */
namespace LitJson.CalreTo
{
    public class EventQuestGroupContainer
    {
        public EventQuestContainer event_data_list;
        public PresentContainer[] reward_list;

        public string ToJson ()
        {
            return JsonMapper.ToJson (this);
        }
    }
}
