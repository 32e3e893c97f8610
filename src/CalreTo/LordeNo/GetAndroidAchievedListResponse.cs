namespace CalreTo.LordeNo {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	using LitJson.CalreTo;
	
	public class GetAndroidAchievedListResponse {
		
		public List<global::LitJson.CalreTo.AchievedContainer> AchievedList { get; set; }
		
		/// <summary>
		/// AchievedList must be non-null. Each entry is written by LitJson and joined into
		/// "achieved_list":[...].
		/// </summary>
		public override string ToString() {
			string[] args = new string[] {
				String.Format(@"""achieved_list"":[{0}]", string.Join(",", AchievedList.Select(i => i.ToJson()).Select(i=>(i)).ToArray()))
			};
			return String.Format(@"{{{0}}}", string.Join(",", args));
		}
		
		/// <summary>
		/// Conv Json to This Instance.
		/// </summary>
		/// <param name="json">json</param>
		/// <returns>p</returns>
		public static GetAndroidAchievedListResponse Parse(string json) {
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		/// <summary>
		/// Conv Json Object to This Instance.
		/// </summary>
		/// <param name="jsonData">json object</param>
		/// <returns>p</returns>
		public static GetAndroidAchievedListResponse Parse(LitJson.JsonData jsonData) {
			// The typed null only selects the target type for JsonExtensions.Create.
			return JsonExtensions.Create(jsonData, (GetAndroidAchievedListResponse)null);
		}
		
	}
}
