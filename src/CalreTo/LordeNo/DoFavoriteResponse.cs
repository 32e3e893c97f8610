/*
 * Models a reply with four integers: rescode, a level-up flag, the post-level-up value and its
 * cap. Parse reads each key with CreateInt, and ToString writes all four back in the same order.
 */
using System.Linq;
using LitJson;

namespace CalreTo.LordeNo
{
public class DoFavoriteResponse
{
	public int Rescode { get; set; }

	/// <summary>
	/// レベルが上昇したか
	/// 0:上昇していない
	/// 1:上昇している
	/// </summary>
	/// <value>The is lvup.</value>
	public int IsLvup { get; set; }

	/// <summary>
	/// レベルアップ後の熟練度
	/// </summary>
	/// <value>The exp.</value>
	public int Exp { get; set; }

	/// <summary>
	/// レベルアップ後の熟練度上限
	/// </summary>
	/// <value>The max exp.</value>
	public int MaxExp { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"is_lvup\":" + IsLvup.ToJson(),
		"\"exp\":" + Exp.ToJson(),
		"\"max_exp\":" + MaxExp.ToJson()
		};
		// The four pairs joined give {"rescode":…,"is_lvup":…,"exp":…,"max_exp":…}, in declaration
		// order.
		return "{" + string.Join(",", jsons) + "}";
	}

	public static DoFavoriteResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DoFavoriteResponse Parse(JsonData jsonData) {
		return jsonData.Create<DoFavoriteResponse>((JsonData data, DoFavoriteResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			result.IsLvup = data.CreateInt ("is_lvup");
			result.Exp = data.CreateInt ("exp");
			result.MaxExp = data.CreateInt ("max_exp");
		});
	}
}

}
