/*
 * Holds the server's reply to a tutorial user-name request (a result code and a name) and converts
 * it to and from JSON, built by hand on output and parsed through LitJson on input.
 */
using LitJson;
using Ionic.Zip;
 
 
namespace CalreTo.LordeNo
{
	public class TutorialSetUserNameResponse {
	 	
		public int Rescode { get; set; }
		public string UserName { get; set; }
		
		public override string ToString() {
			
			string[] args = new string[]{
			    "\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
			    "\"user_name\":" + JsonExtensions.ToJson(this.UserName)
			};
			// Wraps the comma-joined key/value pairs in braces to form a single JSON object.
			return "{" + string.Join(",", args) + "}";
		}
		
		public static TutorialSetUserNameResponse Parse(string json) {
			return TutorialSetUserNameResponse.Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		public static TutorialSetUserNameResponse Parse(LitJson.JsonData jsonData) {
			return JsonExtensions.Create<TutorialSetUserNameResponse>(jsonData, null);
		}
	}
	
}
