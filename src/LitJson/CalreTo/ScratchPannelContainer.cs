/*
 * Record for one scratch panel: panel id, scratched position and item name. ToJson passes it to
 * JsonMapper, so the JSON keys are these field names.
 */
namespace LitJson
{
    namespace CalreTo
    {

        public class ScratchPannelContainer
        {
            /// <summary>受賞できるアイテムID</summary>
            public int scratch_pannel_id;
            /// <summary>受賞場所</summary>
            public int scratched_pos;
            /// <summary>アイテム名</summary>
            public string item_name;


            /// <summary>
            /// JSON化
            /// </summary>
            public string ToJson()
            {
                return JsonMapper.ToJson(this);
            }
        }
    }
}
