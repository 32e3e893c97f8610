/*
 * Holds an event collaboration top response: a list of event quest groups plus StartDateUt and
 * EndDateUt. ToString builds the JSON object by hand, writing each group through its ToJson and
 * each long through a string ToJson extension. Parse turns a string into JsonData and hands it to
 * the Create extension.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;
namespace CalreTo.LordeNo
{
    public class GetEventCollaboTopResponse
    {
        public List<EventQuestGroupContainer> EventGroupList { get; set; }
        public long StartDateUt { get; set; }
        public long EndDateUt { get; set; }

        public override string ToString ()
        {
            var json_ary = new [] {
                "\"event_group_list\":[" + string.Join (",", EventGroupList.Select (i => i.ToJson ()).ToArray ()) + "]",
                "\"start_date_ut\":" + StartDateUt.ToString ().ToJson (),
                "\"end_date_ut\":" + EndDateUt.ToString ().ToJson ()
            };
            // EventGroupList must be non-null here, because Select is applied to it directly while
            // the array is built.
            return "{" + string.Join (",", json_ary) + "}";
        }

        public static GetEventCollaboTopResponse Parse (string json) { return Parse (JsonMapper.ToObject (json)); }

        public static GetEventCollaboTopResponse Parse (JsonData jsonData)
        {
            return jsonData.Create ((GetEventCollaboTopResponse)null);
        }
    }
}
