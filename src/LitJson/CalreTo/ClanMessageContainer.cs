/*
 * Holds a clan message's image id and text, and serializes itself to JSON through LitJson's
 * JsonMapper.
 */
namespace LitJson.CalreTo
{
    public class ClanMessageContainer
    {
        //: (int) 画像ID
        public int image_id;

        //: (string) メッセージ
        public string message;

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }

    }
}
