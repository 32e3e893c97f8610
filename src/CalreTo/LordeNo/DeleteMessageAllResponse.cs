/*
 * Models a reply holding a status code and a list of message containers. The string Parse overload
 * builds a JsonData tree, then hands it to the tree overload, which fills both properties.
 * ToString rebuilds the same JSON shape.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class DeleteMessageAllResponse
{
	public int Rescode { get; set; }

	/// <summary>
	/// 更新されたプレゼントBOXリスト
	/// </summary>
	/// <seealso cref="MessageContainer"/>
	public List<MessageContainer> Messagelist { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"messagelist\":[" + string.Join(",", Messagelist.Select(i => { return i.ToJson(); }).ToArray()) + "]"
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static DeleteMessageAllResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DeleteMessageAllResponse Parse(JsonData jsonData) {
		return jsonData.Create<DeleteMessageAllResponse>((JsonData data, DeleteMessageAllResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			// CreateList is given MessageContainer.Parse as the converter for the entries under
			// "messagelist".
			result.Messagelist = data.CreateList ("messagelist", MessageContainer.Parse);
		});
	}
}

}
