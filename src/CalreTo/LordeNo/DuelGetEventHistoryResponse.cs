/*
 * Holds a result code and a list of event duel history entries. Parse builds it from JSON text, or
 * from an already parsed JsonData tree, through JsonExtensions.Create.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
  public class DuelGetEventHistoryResponse
  {
    public int Rescode { get; set; }

    public List<EventDuelHistoryContainer> DuelHistoryList { get; set; }

    public override string ToString()
    {
      // Builds the JSON by hand: each entry gives its own ToJson text and the entries are joined
      // with commas. A null DuelHistoryList makes Select throw.
      string[] objArray = new string[2]
      {
        "\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
        "\"duel_history_list\":[" + string.Join(",",  this.DuelHistoryList.Select<EventDuelHistoryContainer, string>( i => i.ToJson()).ToArray<string>()) + "]"
      };
      return "{" + string.Join(",", objArray) + "}";
    }

    public static DuelGetEventHistoryResponse Parse(string json)
    {
      JsonData jsonData = JsonMapper.ToObject(json);
      return JsonExtensions.Create<DuelGetEventHistoryResponse>(jsonData, null);
    }

    public static DuelGetEventHistoryResponse Parse(JsonData jsonData)
    {
      return JsonExtensions.Create<DuelGetEventHistoryResponse>(jsonData, null);
    }
  }
}
