namespace CalreTo.LordeNo {
	using System;
	using System.Linq;
	
	using LitJson.CalreTo;
	
	
	public class SetDeviceTokenResponse {
		
		public int Rescode { get; set; }
		
		public override string ToString() {
			string[] args = new string[] {
				String.Format(@"""rescode"":{0}", JsonExtensions.ToJson(Rescode))
			};
			// The doubled braces give literal { and }, so the output is {"rescode":N}.
			return String.Format(@"{{{0}}}", string.Join(",", args));
		}
		
		/// <summary>
		/// Conv Json to This Instance.
		/// </summary>
		/// <param name="json">json</param>
		/// <returns>p</returns>
		public static SetDeviceTokenResponse Parse(string json) {
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		/// <summary>
		/// Conv Json Object to This Instance.
		/// </summary>
		/// <param name="jsonData">json object</param>
		/// <returns>p</returns>
		public static SetDeviceTokenResponse Parse(LitJson.JsonData jsonData) {
			// The cast null only fixes the target type for JsonExtensions.Create.
			return JsonExtensions.Create(jsonData, (SetDeviceTokenResponse)null);
		}
		
	}
}
