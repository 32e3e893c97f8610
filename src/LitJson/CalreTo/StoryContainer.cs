/*
 * Holds an event title with its chapters; ToJson serializes the public fields through LitJson.
 */
namespace LitJson.CalreTo
{
    public class StoryContainer {

        public string		event_title;

        public ChapterContainer[]		chapter;

        public string ToJson()
        {
            return global::LitJson.JsonMapper.ToJson(this);
        }
    }
}
