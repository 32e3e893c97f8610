/*
 * Holds the reply that lists another clan's emblems and converts it to and from JSON with LitJson.
 * Parse turns a string into JsonData and maps it onto the properties. ToString builds a JSON
 * object by hand, with snake_case keys.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
  public class GetOtherClanEmblemListResponse
  {
    public int Rescode {get; set;}
    public List<ClanEmblemContainer> ClanNormalEmblemList {get; set;}
    public List<ClanEmblemContainer> ClanEventEmblemList {get; set;}
    public List<EmblemEffectContainer> ClanEmblemEffect {get; set;}
    public int ClanEmblemId {get; set;}
    public int IsEvent {get; set;}

    public override string ToString()
    {
      // Each list is written by joining its items' ToJson strings inside brackets, so an empty
      // list gives [] and is not left out.
      var elements = new string[]
      {
        "\"rescode\":" + Rescode.ToJson(),
        "\"clan_normal_emblem_list\":[" + string.Join(",", ClanNormalEmblemList.Select(i => i.ToJson()).ToArray()) + "]",
        "\"clan_event_emblem_list\":[" + string.Join(",", ClanEventEmblemList.Select(i => i.ToJson()).ToArray()) + "]",
        "\"clan_emblem_effect\":[" + string.Join(",", ClanEmblemEffect.Select(i => i.ToJson()).ToArray()) + "]",
        "\"clan_emblem_id\":" + ClanEmblemId.ToJson(),
        "\"is_event\":" + IsEvent.ToJson(),
      };

      return "{" + string.Join(",", elements) + "}";
    }

    public static GetOtherClanEmblemListResponse Parse(string json)
    {
      return GetOtherClanEmblemListResponse.Parse(JsonMapper.ToObject(json));
    }

    public static GetOtherClanEmblemListResponse Parse(JsonData jsonData)
    {
      return jsonData.Create<GetOtherClanEmblemListResponse>();
    }
  }
}
