/*
 * Carries a scratch list response and converts it to and from JSON: a result code, the scratch
 * panel entries and the next scratch count. ToString builds the JSON text by hand. Both Parse
 * overloads end by passing the parsed JsonData to JsonExtensions.Create.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo
{
  namespace LordeNo
  {
		//----------------------------------------------------------
		//	クラス定義
		//---
    public class GetScratchListResponse
    {
      public int Rescode { get; set; }
      public List<LitJson.CalreTo.ScratchPannelContainer> ScratchPannelList { get; set; }
      public int NextScratchNum { get; set; }

      // ------------------------------------------------------------
      // API で使えるように対応
      // ---
      public override string ToString()
      {
        var parms = new string[]
        {
          "\"rescode\":" + JsonExtensions.ToJson(Rescode)         ,
          "\"scratch_pannel_list\":[" + string.Join(",", ScratchPannelList.Select(i => i.ToJson()).ToArray()) + "]",
          "\"next_scratch_num\":" + JsonExtensions.ToJson(NextScratchNum),
        };

        return "{" + string.Join(",", parms) + "}";
      }

      // ------------------------------------------------------------
      // 文字列から検索用リクエストパラメータを生成
      // ---
      public static GetScratchListResponse Parse( string json )
      {
        return Parse( JsonMapper.ToObject(json) );
      }


      // ------------------------------------------------------------
      // JsonData から検索用リクエストパラメータを生成
      // ---
      public static GetScratchListResponse Parse( JsonData jsonData )
      {
        return JsonExtensions.Create( jsonData, default(GetScratchListResponse) );
      }
    }
  }
}
