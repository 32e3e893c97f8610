/*
 * Step-up gacha state model, holding meter maxima, meter value, stage and step. It comes with a
 * response type that carries a result code and a list of these states. GetStepUpResponse parses
 * JSON through JsonExtensions.Create, and its ToString serialises each entry with JsonMapper.
 */
using LitJson;
using System.Linq;
using System.Collections.Generic;

namespace LitJson.CalreTo {
	public class StepUpGachaContainer {
		public StepUpGachaContainer() {
		}
		
		public int[] meter_max;
		public int meter_value;
		public int stage;
		public int step;
		
		
		/// <summary>
		/// Copy constructor; meter_max is shared by reference, so changing an element through the
		/// copy also changes the original.
		/// </summary>
		public StepUpGachaContainer(StepUpGachaContainer original) {
			this.meter_max = original.meter_max;
			this.meter_value = original.meter_value;
			this.stage = original.stage;
			this.step = original.step;
		}
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
		
}
namespace CalreTo.LordeNo {
	public class GetStepUpResponse {
		public GetStepUpResponse() {}
		
		public int Rescode { get; set; }
		public List<LitJson.CalreTo.StepUpGachaContainer> StepupInfo {get; set; }

		
		public override string ToString() {
			List<string> itemList = new List<string>();
			itemList.Add("\"rescode\":" + JsonExtensions.ToJson(this.Rescode));
			itemList.Add("\"stepup_info\":[" + string.Join(",", StepupInfo.Select(i => i.ToJson()).ToArray()) + "]");
			return "{" + string.Join(",", itemList.ToArray()) + "}";
		}
		
		public static GetStepUpResponse Parse(string json) {
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetStepUpResponse Parse(JsonData jsonData) {
			return JsonExtensions.Create<GetStepUpResponse>(jsonData, null);
		}
	}

	
}
