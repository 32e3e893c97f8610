/*
 * Holds the reply to setting a clan emblem: the result code, the chosen emblem id and a list of
 * clan records. Parse maps JSON onto it through LitJson, and ToString writes the same fields back
 * as JSON.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
  public class SetClanEmblemResponse
  {
    public int Rescode {get; set;}
    public int ClanEmblemId {get; set;}
    public List<ClanContainer> Clan {get; set;}

    public override string ToString()
    {
      var elements = new string[]
      {
        "\"rescode\":" + Rescode.ToJson(),
        "\"clan_emblem_id\":" + ClanEmblemId.ToJson(),
        "\"clan\":[" + string.Join(",", Clan.Select(i => i.ToJson()).ToArray()) + "]",
      };

      return "{" + string.Join(",", elements) + "}";
    }

    public static SetClanEmblemResponse Parse(string json)
    {
      return SetClanEmblemResponse.Parse(JsonMapper.ToObject(json));
    }

    public static SetClanEmblemResponse Parse(JsonData jsonData)
    {
      return jsonData.Create<SetClanEmblemResponse>();
    }
  }
}
