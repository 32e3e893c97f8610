/*
 * Holds a result code and a list of normal duel history entries. Both Parse overloads map through
 * JsonExtensions.Create; the string form parses with JsonMapper first.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
  public class DuelGetHistoryResponse
  {
    public int Rescode { get; set; }

    public List<DuelHistoryContainer> DuelHistoryList { get; set; }

    public override string ToString()
    {
      // Each entry is serialised by its ToJson and wrapped in brackets. An empty list yields
      // "duel_history_list":[].
      string[] objArray = new string[2]
      {
        "\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
        "\"duel_history_list\":[" + string.Join(",",  this.DuelHistoryList.Select<DuelHistoryContainer, string>( i => i.ToJson()).ToArray<string>()) + "]"
      };
      return "{" + string.Join(",", objArray) + "}";
    }

    public static DuelGetHistoryResponse Parse(string json)
    {
      JsonData jsonData = JsonMapper.ToObject(json);
      return JsonExtensions.Create<DuelGetHistoryResponse>(jsonData, null);
    }

    public static DuelGetHistoryResponse Parse(JsonData jsonData)
    {
      return JsonExtensions.Create<DuelGetHistoryResponse>(jsonData, null);
    }
  }
}
