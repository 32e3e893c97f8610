/*
 * Response to using an awake item: a result code plus the updated item and card lists. It can be
 * written back to JSON and read from a string or from an already parsed JsonData.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class UseAwakeItemResponse
    {
        public int Rescode { get; set; }
        public List<UserItemContainer> UserItemList { get; set; }
        public List<UserDetailCardContainer> UserCardList { get; set; }


        
        /// <summary>
        /// The JSON is built by hand in the fixed order rescode, user_item_list, user_card_list;
        /// each list item is written with its own ToJson, and a null list throws.
        /// </summary>
        public override string ToString()
        {
            string[] jsonArray = new string[] {
                "\"rescode\":" + Rescode.ToJson()
                ,"\"user_item_list\":[" + string.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
                ,"\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]"
        };
            return "{" + string.Join(",", jsonArray) + "}";
        }



        /// <summary>
        /// The string overload parses into JsonData first, then uses the JsonData overload below.
        /// </summary>
        public static UseAwakeItemResponse Parse( string json ) {
            return UseAwakeItemResponse.Parse(JsonMapper.ToObject( json ));
        }
        
        public static UseAwakeItemResponse Parse( JsonData jsonData ) {
            return JsonExtensions.Create( jsonData, (UseAwakeItemResponse)null );
        }


    }
}
