/*
 * Holds the result code of the scratch reset reply. ToString writes it as {"rescode":0}, and Parse
 * builds an instance from JSON text or an already parsed tree.
 */
using System.Linq;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class ResetScratchResponse
	{
		public int Rescode { get; set; }

		public override string ToString()
		{
			var nameValues = new string[]{
				"\"rescode\":" + Rescode.ToJson()
			};
			return "{" + string.Join(",", nameValues) + "}";
		}

		public static ResetScratchResponse Parse(string json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static ResetScratchResponse Parse(LitJson.JsonData jsonData)
		{
			return jsonData.Create((ResetScratchResponse)null);
		}
	}
}
