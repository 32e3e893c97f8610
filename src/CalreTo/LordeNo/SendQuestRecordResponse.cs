/*
 * Holds a response carrying only a result code. Parse turns JSON text into a LitJson tree and
 * hands it to the JsonData overload, and ToString writes the code back as a one-key JSON object.
 */
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// クエスト成果送信 ExAction用 Response
	/// </summary>
	public class SendQuestRecordResponse {
		/// <summary>
		/// レスコード
		/// </summary>
		public int Rescode { get; set; }
		
		public override string ToString() {
			var param = new[]{
				"\"rescode\":" + this.Rescode.ToJson(),
			};

			return "{" + string.Join(",",param) + "}";
		}

		public static SendQuestRecordResponse Parse(string json) {
			return SendQuestRecordResponse.Parse( LitJson.JsonMapper.ToObject(json) );
		}

		public static SendQuestRecordResponse Parse(LitJson.JsonData jsonData) {
			return jsonData.Create( (SendQuestRecordResponse)null );
		}
	}
}
