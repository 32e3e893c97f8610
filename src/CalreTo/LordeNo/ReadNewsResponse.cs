/*
 * Empty response for the news read call: it has no fields, prints as "{}", and Parse builds it
 * from JSON text or from a parsed LitJson tree.
 */
using CalreTo.LordeNo;

namespace CalreTo.LordeNo {
    public class ReadNewsResponse{
        public ReadNewsResponse() { }
        
        public override string ToString() {
            return "{}";
        }
        
        public static ReadNewsResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static ReadNewsResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<ReadNewsResponse>(null);
        }
    }
}
