/*
 * Holds a result code plus an XML name and XML body as strings, turned into a three-key JSON
 * object by ToString and read back through Parse.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class GetLayoutXmlResponse
	{
		public int Rescode { get; set; }
		public string XmlName { get; set; }
		public string XmlData { get; set; }

		public override string ToString()
		{
			// No quotes are added here; whatever JsonExtensions.ToJson returns for XmlName and
			// XmlData is inserted as is.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"xml_name\":" + JsonExtensions.ToJson(XmlName),
				"\"xml_data\":" + JsonExtensions.ToJson(XmlData)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetLayoutXmlResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetLayoutXmlResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetLayoutXmlResponse)null);
		}
	}
}
