/*
 * Holds the result code returned for a clan creation request. It can be parsed from JSON text or
 * from already parsed JsonData, and written back as a one-key JSON object.
 */
using System.Linq;
using LitJson;
namespace CalreTo.LordeNo
{
    public class CreateClanResponse
    {
        public int Rescode {get; set;}

        public override string ToString()
        {
            var builder = new string[]  
            {
                @"""rescode"":" + Rescode.ToJson(),
            };
            return @"{" + string.Join(",", builder) + @"}";
        }
        
        public static CreateClanResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static CreateClanResponse Parse(JsonData jsonData)
        {
            return jsonData.Create(default(CreateClanResponse));
        }
    }
}
