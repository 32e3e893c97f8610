/*
 * Holds a response with a result code and a list of GVG quest results. Parse builds it from JSON
 * text or a parsed LitJson tree, and ToString writes it back as a JSON object with rescode and
 * gvg_quest_result keys.
 */
using LitJson.CalreTo;
using System.Linq;
using System.Collections.Generic;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// クリアGVG ExAction用 Response
	/// </summary>
	public class ClearGvgQuestExResponse {
		/// <summary>
		/// レスコード
		/// </summary>
		public int Rescode { get; set; }
		public List<GvgQuestResultContainer> GvgQuestResult { get; set; }

		public override string ToString() {
			var param = new[]{
				"\"rescode\":" + this.Rescode.ToJson(),
				"\"gvg_quest_result\":[" + string.Join( "," , GvgQuestResult.Select( i => i.ToJson()).ToArray() ) + "]",
			};

			return "{" + string.Join(",",param) + "}";
		}

		public static ClearGvgQuestExResponse Parse(string json) {
			return ClearGvgQuestExResponse.Parse( LitJson.JsonMapper.ToObject(json) );
		}

		public static ClearGvgQuestExResponse Parse(LitJson.JsonData jsonData) {
			// The null cast only selects the Create overload by type, and the returned object
			// comes from Create.
			return jsonData.Create( (ClearGvgQuestExResponse)null );
		}
	}
}
