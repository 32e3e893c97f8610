/*
 * Holds the server's reply to a gacha draw and converts it between JSON and typed properties.
 * Parse goes from text to a LitJson data tree and then hands that tree to JsonExtensions.Create to
 * fill the properties. ToString goes the other way by hand: it writes a JSON object with
 * snake_case keys. Scalars are written through JsonExtensions.ToJson, and each list is rendered as
 * its elements' ToJson output joined by commas inside brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using CalreTo.LordeNo;

namespace CalreTo.LordeNo
{
    public class RunGachaResponse
    {
        public int Rescode { get; set; }


        public List<UserDetailCardContainer> GachaCardList { get; set; }


        public List<UserBaseContainer> UserBase { get; set; }


        public int FriendPoint { get; set; }


        public int GachaLimit { get; set; }


        public List<ScratchPannelContainer> ScratchPannelList { get; set; }


        public List<ScratchPannelContainer> ScratchedPannel { get; set; }


        public List<ScratchPannelContainer> ScratchCompItem { get; set; }


        public string ScratchCompMessage { get; set; }


        public int NextScratchNum { get; set; }


        public List<PresentContainer> PresentList { get; set; }


        public int AddGachaPoint { get; set; }


        public override string ToString()
        {
            // Each list property is dereferenced through Select, so every list must be non-null
            // before calling ToString. An empty list still gives a valid empty array "[]".
            string[] properties = {
            	"\"rescode\":" + JsonExtensions.ToJson(Rescode),
            	"\"gacha_card_list\":[" + string.Join(",",Array.ConvertAll(GachaCardList.Select(i => i.ToJson()).ToArray() ,item =>  item )) + "]",
            	"\"user_base\":[" + string.Join(",",Array.ConvertAll(UserBase.Select(i => i.ToJson()).ToArray() ,item =>  item )) + "]",
            	"\"friend_point\":" + JsonExtensions.ToJson(FriendPoint),
            	"\"gacha_limit\":" + JsonExtensions.ToJson(GachaLimit),
            	"\"scratch_pannel_list\":[" + string.Join(",",Array.ConvertAll(ScratchPannelList.Select(i => i.ToJson()).ToArray() ,item =>  item )) + "]",
            	"\"scratched_pannel\":[" + string.Join(",",Array.ConvertAll(ScratchedPannel.Select(i => i.ToJson()).ToArray() ,item =>  item )) + "]",
            	"\"scratch_comp_item\":[" + string.Join(",",Array.ConvertAll(ScratchCompItem.Select(i => i.ToJson()).ToArray() ,item =>  item )) + "]",
            	"\"scratch_comp_message\":" + JsonExtensions.ToJson(ScratchCompMessage),
            	"\"next_scratch_num\":" + JsonExtensions.ToJson(NextScratchNum),
            	"\"present_list\":[" + string.Join(",",Array.ConvertAll(PresentList.Select(i => i.ToJson()).ToArray() ,item =>  item )) + "]",
            	"\"add_gacha_point\":" + JsonExtensions.ToJson(AddGachaPoint)
            };

            // The fields are joined in a fixed order, giving text such as
            // {"rescode":0,"gacha_card_list":[...],...,"add_gacha_point":5}.
            return "{" + string.Join(",", properties) + "}";
        }


        /// <summary>
        /// The string overload only parses the text into a JsonData tree and delegates to the
        /// JsonData overload, so both build the object the same way.
        /// </summary>
        public static RunGachaResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }


        public static RunGachaResponse Parse(LitJson.JsonData jsonData)
        {
            return JsonExtensions.Create<RunGachaResponse>(jsonData, null);
        }
    }
}
