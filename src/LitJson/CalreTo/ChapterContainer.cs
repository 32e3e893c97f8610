/*
 * Holds a chapter title with its novel numbers; ToJson serializes the public fields through
 * LitJson.
 */
namespace LitJson.CalreTo
{
    public class ChapterContainer {

        public string		chapter_title;

        public string[]		novel_no;

        public string ToJson()
        {
            return global::LitJson.JsonMapper.ToJson(this);
        }
    }
}
