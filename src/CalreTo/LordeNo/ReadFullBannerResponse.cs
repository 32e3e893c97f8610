/*
 * Empty response for the full-banner read call: it has no fields, prints as "{}", and Parse builds
 * it from JSON text or from an already parsed LitJson tree.
 */
using CalreTo.LordeNo;

namespace CalreTo.LordeNo {
    public class ReadFullBannerResponse{
        public ReadFullBannerResponse() { }
        
        public override string ToString() {
            return "{}";
        }
        
        public static ReadFullBannerResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static ReadFullBannerResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<ReadFullBannerResponse>(null);
        }
    }
}
