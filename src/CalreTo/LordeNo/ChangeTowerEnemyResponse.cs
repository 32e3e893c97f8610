/*
 * Holds the server's reply to a request to change the tower opponent: a result code, the player's
 * money and a list of enemy details. ToString builds the JSON object by hand, and both Parse
 * overloads end in JsonExtensions.Create, with the string form first parsed through LitJson.
 */
namespace CalreTo.LordeNo {
    
    public class ChangeTowerEnemyResponse
{
    public int Rescode { get; set; }
    public int UserMoney { get; set; }
    public System.Collections.Generic.List<LitJson.CalreTo.TowerEnemyContainer> EnemyDetail { get; set; }
    
    public override string ToString()
    {
        string[] list = {
            "\"rescode\":" + JsonExtensions.ToJson(Rescode),            "\"user_money\":" + JsonExtensions.ToJson(UserMoney),            "\"enemy_detail\":[" + string.Join(",", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(EnemyDetail, i => i.ToJson()))) + "]",
        };
        return "{" + string.Join(",", list) + "}";
    }
    
    
    public static ChangeTowerEnemyResponse Parse(string json)
    {
        return Parse(LitJson.JsonMapper.ToObject(json));
    }
    
    public static ChangeTowerEnemyResponse Parse(LitJson.JsonData jsonData)
    {
        return JsonExtensions.Create<ChangeTowerEnemyResponse>(jsonData, null);
    }
}

}
