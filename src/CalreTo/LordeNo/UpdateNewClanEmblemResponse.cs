/*
 * Wraps the single result code returned after updating new clan emblems. Parse reads it from JSON
 * through LitJson, and ToString writes it as a one-key JSON object.
 */
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
  public class UpdateNewClanEmblemResponse
  {
    public int Rescode {get; set;}

    public override string ToString()
    {
      var elements = new string[]
      {
        "\"rescode\":" + Rescode.ToJson(),
      };

      return "{" + string.Join(",", elements) + "}";
    }

    public static UpdateNewClanEmblemResponse Parse(string json)
    {
      return UpdateNewClanEmblemResponse.Parse(JsonMapper.ToObject(json));
    }

    public static UpdateNewClanEmblemResponse Parse(JsonData jsonData)
    {
      return jsonData.Create<UpdateNewClanEmblemResponse>();
    }
  }
}
