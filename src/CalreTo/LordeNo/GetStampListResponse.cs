/*
 * Carries the stamp list returned by the stamp-list request. Parse(string) turns JSON text into a
 * LitJson JsonData tree and passes it to Parse(JsonData), which builds the object through the
 * Create extension. ToString goes the other way: it emits a JSON object whose stamp_list array
 * joins each UserStampContainer.ToJson result with commas.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	// スタンプ一覧取得APIのレスポンスデータを保持するクラス
	public class GetStampListResponse
	{
		public List<UserStampContainer> StampList {
			get;
			set;
		}
		
		public override string ToString ()
		{
			var sections = new string[] {
				@"""stamp_list"":[" + string.Join (",", StampList.Select ((i) => i.ToJson ()).ToArray ()) + @"]",
			};
			
			return "{" + string.Join (",", sections) + "}";
		}
		
		public static GetStampListResponse Parse (string json)
		{
			return Parse (JsonMapper.ToObject (json));
		}
		
		public static GetStampListResponse Parse (JsonData jsonData)
		{
			return jsonData.Create<GetStampListResponse> (null); 
		}
	}
}
