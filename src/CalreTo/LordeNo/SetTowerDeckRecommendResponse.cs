/*
 * Holds the reply to a recommended tower deck request: a result code and the deck list. ToString
 * writes them as a JSON object, and the two Parse overloads read one back through LitJson and
 * JsonExtensions.Create.
 */
namespace CalreTo.LordeNo {
    
    public class SetTowerDeckRecommendResponse
{
    public int Rescode { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.TowerDeckContainer> DeckList { get; set; }
    
    public override string ToString()
    {
        string[] list = {
            "\"rescode\":" + JsonExtensions.ToJson(Rescode),            "\"deck_list\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(DeckList, i => i.ToJson()))) + "]",
        };
        return "{" + string.Join(",", list) + "}";
    }
    
    
    public static SetTowerDeckRecommendResponse Parse(string json)
    {
        return Parse(LitJson.JsonMapper.ToObject(json));
    }
    
    public static SetTowerDeckRecommendResponse Parse(LitJson.JsonData jsonData)
    {
        return JsonExtensions.Create<SetTowerDeckRecommendResponse>(jsonData, null);
    }
}

}
