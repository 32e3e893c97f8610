/*
 * Result of user registration, holding a result code, an account id and an info text. ToString
 * writes them back as a JSON object with the keys rescode, account_id and info. Parse reads JSON
 * text or a parsed LitJson tree through the Create extension.
 */
using CalreTo.LordeNo;
using System;

namespace CalreTo.LordeNo {
    public class RegistUserResponse{
		public RegistUserResponse() { }
		
		public Int32 Rescode { get; set; }
		public String AccountId { get; set; }
		public String Info { get; set; }
		
		public override string ToString() {
			string[] _vals = { 
				"\"rescode\":" + Rescode.ToJson(),
				"\"account_id\":" + AccountId.ToJson(),
				"\"info\":" + Info.ToJson()
                };
            return "{" + String.Join("," ,_vals ) + "}";
		}
		
		public static RegistUserResponse Parse(string json) {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static RegistUserResponse Parse(LitJson.JsonData jsonData) {
            return jsonData.Create<RegistUserResponse>(null);
        }
	}
}
