/// ////////////////////////////////////////
/// Created from client.h
/// 
/// ※このコードは自動生成ツールcsharp_generatorにより自動生成されています。
/// ＊仕様変更などによる修正は必ず設計書、要求変更書を更新して下さい。
/// 
/// ＊このコードは通信用に暫定で作成されています。
/// ＊正式サーバー、及び結合試験用サーバーに接続する際には必ず自動生成ツールを使用して作成してください。
/// 
/// ＊通信内容に関する質問はサーバー開発者へお願いします。
/// 
/// ＊JSONのインポートにはJsonMapperを使用して下さい。
/// JSONのエクスポートにはObjectToJsonを使用して下さい。
/// 
/// ＊int16_t型はshort型で表現されます。
/// 
/// 
/// @file client.h
/// @brief クライアント用header
/// 
/// @date 2014/03/20
/// //////////////////////////////////////////
using System.Linq;

using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// 2452:スロット情報更新応答データ
	/// MINI_SLOT_MESSAGE::MINI_SLOT_REQ_SCRATCH
	/// </summary>
	public class SetScratchedPosResponse
	{
		/// <summary>
		/// The response carries only a status code.
		/// </summary>
		public int Rescode { get; set; }				//!< [num] ステータスコード
		
		/// <summary>
		/// Writes a single-key object such as {"rescode":0}.
		/// </summary>
		public override string ToString() {
			var properties = new string[] {
				"\"rescode\":" + this.Rescode.ToJson()		//!< [num] ステータスコード
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static SetScratchedPosResponse Parse(string json) {
			// Invalid JSON throws here before any mapping is done.
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		public static SetScratchedPosResponse Parse(LitJson.JsonData jsonData) {
			// Only rescode is filled, through the LitJson extension with a null parent argument.
			return jsonData.Create<SetScratchedPosResponse>(null);
		}
	}
}
