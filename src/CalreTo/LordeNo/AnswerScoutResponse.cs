/*
 * Wraps a server reply that carries only a result code. Parse turns JSON text into a JsonData tree
 * and hands it to the tree overload, and ToString writes the code back as a one-field JSON object.
 */
using System.Linq;
using LitJson;

namespace CalreTo.LordeNo {
    public class AnswerScoutResponse {
      public int Rescode { get; set; }
      public override string ToString() {
        string[] list = new string[] {
          "\"rescode\":" + Rescode.ToJson()
        };
        return "{" + string.Join(",", list) + "}";
      }
      public static AnswerScoutResponse Parse (string json) {
        var jsonData = JsonMapper.ToObject (json);
        return Parse (jsonData);
      }
      public static AnswerScoutResponse Parse (JsonData jsonData) {
        return jsonData.Create ((AnswerScoutResponse)null);
      }
    }
}
