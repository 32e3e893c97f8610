/*
 * Holds a tower-enemy reply: a result code and a list of enemy containers. Parse builds it from
 * JSON text or an already parsed JsonData tree, and ToString writes it back out as a JSON object
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetTowerEnemyResponse
    {
        public int Rescode { get; set; }
        public List<LitJson.CalreTo.TowerEnemyContainer> EnemyDetail { get; set; }

        public override string ToString ()
        {
            // Writes the keys by hand in a fixed order: rescode, then enemy_detail. EnemyDetail
            // must be non-null here, or Select throws; an empty list gives "enemy_detail":[].
            string[] result = new string[]{
                "\"rescode\":" + Rescode.ToJson(),
                "\"enemy_detail\":[" + string.Join(",", EnemyDetail.Select(i=>i.ToJson()).ToArray()) + "]"
            };

            return "{" + string.Join(",", result) + "}";
        }

        public static GetTowerEnemyResponse Parse (string json)
        {
            // Text is first parsed into a JsonData tree, then mapped by the JsonData overload
            // below.
            return Parse(JsonMapper.ToObject(json));
        }

        public static GetTowerEnemyResponse Parse (JsonData jsonData)
        {
            return jsonData.Create<GetTowerEnemyResponse>();
        }
    }
}
