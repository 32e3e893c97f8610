/*
 * Defines one entry of today's guild-battle schedule, which extends GvgScheduleContainer with a
 * status and three map fields, and the response that wraps a result code and a list of these
 * entries. ToString joins the ToJson output of each entry into a schedule array, and Parse goes
 * through a JsonData tree.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace LitJson
{
  namespace CalreTo {
    public class GvgTodayScheduleListContainer : GvgScheduleContainer {
      public int gvg_status;
      public GvgMapContainer gvg_map;
      public GvgMapContainer gvg_map_r2;
      public GvgMapContainer gvg_map_r3;
      /// <summary>
      /// Hides the base method with new and returns only the base output, so the four added fields
      /// are not written.
      /// </summary>
      new public string ToJson () {
        string o = base.ToJson();
        return o;
      }
    }
  }
}

namespace CalreTo.LordeNo {
    public class GetGvgTodayScheduleResponse {
      public int Rescode { get; set; }
      public List<LitJson.CalreTo.GvgTodayScheduleListContainer> Schedule { get; set; }
      public override string ToString() {
        string[] list = new string[] {
          "\"rescode\":" + Rescode.ToJson(),
          "\"schedule\":" + "["+string.Join(",", Schedule.Select((i) => { return i.ToJson(); }).ToArray())+"]"
        };
        return "{" + string.Join(",", list) + "}";
      }
      public static GetGvgTodayScheduleResponse Parse (string json) {
        var jsonData = JsonMapper.ToObject (json);
        return Parse (jsonData);
      }
      public static GetGvgTodayScheduleResponse Parse (JsonData jsonData) {
        return jsonData.Create ((GetGvgTodayScheduleResponse)null);
      }
    }
}
