/*
 * Models a reply that carries only a list of support user containers under "support_user_list",
 * with no rescode key. Parsing maps that one key through SupportUserListContainer.Parse, and
 * ToString emits a one-key object.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class DifficultGetQuestSupporterListResponse
{
	/// <summary>
	/// サポートユーザ情報のリスト
	/// 自分や取得に制限のあるユーザは含まれない
	/// </summary>
	/// <value>The support user list.</value>
	/// <seealso cref="SupportUserListContainer"/>
	public List<SupportUserListContainer> SupportUserList { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"support_user_list\":[" + string.Join(",", SupportUserList.Select(i => { return i.ToJson(); }).ToArray()) + "]"
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static DifficultGetQuestSupporterListResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DifficultGetQuestSupporterListResponse Parse(JsonData jsonData) {
		return jsonData.Create<DifficultGetQuestSupporterListResponse>((JsonData data, DifficultGetQuestSupporterListResponse result) => {
			result.SupportUserList = data.CreateList ("support_user_list", SupportUserListContainer.Parse);
		});
	}
}

}
