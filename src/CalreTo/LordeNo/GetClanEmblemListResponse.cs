/*
 * Holds the reply that lists a clan's emblems and converts it both ways with LitJson. The Parse
 * overloads read a JSON string into JsonData and map it onto the properties. ToString writes the
 * properties back out as a JSON object with snake_case keys. Each list is written by joining its
 * items' own ToJson output inside brackets, so an empty list becomes [] and is not left out.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
  public class GetClanEmblemListResponse
  {
    public int Rescode {get; set;}
    public List<ClanEmblemContainer> ClanNormalEmblemList {get; set;}
    public List<ClanEmblemContainer> ClanEventEmblemList {get; set;}
    public List<EmblemEffectContainer> ClanEmblemEffect {get; set;}
    public int ClanEmblemId {get; set;}
    public int IsEdit {get; set;}
    public int ClanNormalEmblemNewNum {get; set;}
    public int ClanEventEmblemNewNum {get; set;}
    public int IsEvent {get; set;}

    public override string ToString()
    {
      // Entries follow declaration order, and each is already a complete key:value pair. The
      // closing step joins them with commas and wraps them in braces.
      var elements = new string[]
      {
        "\"rescode\":" + Rescode.ToJson(),
        "\"clan_normal_emblem_list\":[" + string.Join(",", ClanNormalEmblemList.Select(i => i.ToJson()).ToArray()) + "]",
        "\"clan_event_emblem_list\":[" + string.Join(",", ClanEventEmblemList.Select(i => i.ToJson()).ToArray()) + "]",
        "\"clan_emblem_effect\":[" + string.Join(",", ClanEmblemEffect.Select(i => i.ToJson()).ToArray()) + "]",
        "\"clan_emblem_id\":" + ClanEmblemId.ToJson(),
        "\"is_edit\":" + IsEdit.ToJson(),
        "\"clan_normal_emblem_new_num\":" + ClanNormalEmblemNewNum.ToJson(),
        "\"clan_event_emblem_new_num\":" + ClanEventEmblemNewNum.ToJson(),
        "\"is_event\":" + IsEvent.ToJson(),
      };

      return "{" + string.Join(",", elements) + "}";
    }

    public static GetClanEmblemListResponse Parse(string json)
    {
      return GetClanEmblemListResponse.Parse(JsonMapper.ToObject(json));
    }

    public static GetClanEmblemListResponse Parse(JsonData jsonData)
    {
      return jsonData.Create<GetClanEmblemListResponse>();
    }
  }
}
