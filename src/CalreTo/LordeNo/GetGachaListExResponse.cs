/*
 * Holds the result of a gacha list request: a result code, three lists of LitJson container
 * objects, point and jewel counters and a long limit date. ToString writes the object back out as
 * JSON text by hand, one "key":value pair per property, with each list rendered as a bracketed,
 * comma-joined run of its items' ToJson output. Parse accepts either raw text, which
 * JsonMapper.ToObject turns into JsonData, or JsonData directly, and both paths end in the same
 * Create call.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Ionic.Zlib;


namespace CalreTo.LordeNo
{
	public class GetGachaListExResponse
	{
		public int Rescode { get; set; }

		public List<LitJson.CalreTo.GachaListContainer> GachaList { get; set; }

		public List<LitJson.CalreTo.GachaPartsContainer> GachaParts { get; set; }

		public int FriendPoint { get; set; }

		public List<LitJson.CalreTo.UrlContainer> UrlList { get; set; }

		public int ShopSaleMode { get; set; }

		public int JuelFragmentsCount { get; set; }

		public int JuelConvertCount { get; set; }

		public int JuelCountBefor { get; set; }

		public int JuelCountAfter { get; set; }

		public int GachaPoint { get; set; }

		public int ResetPoint { get; set; }

		public long GpLimitDate { get; set; }

		/// <summary>
		/// Every list property must be non-null here, because Select is called on each one; an
		/// empty list comes out as "[]".
		/// </summary>
		public override string ToString()
		{
			var properties = new string[] {
				 "\"rescode\":" + Rescode.ToJson(),
		      "\"gacha_list\":[" + string.Join(",", GachaList.Select(i => i.ToJson()).ToArray()) + "]",
		      "\"gacha_parts\":[" + string.Join(",", GachaParts.Select(i => i.ToJson()).ToArray()) + "]",
		      "\"friend_point\":" + FriendPoint.ToJson(),
		      "\"url_list\":[" + string.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + "]",
		      "\"shop_sale_mode\":" + ShopSaleMode.ToJson(),
		      "\"juel_fragments_count\":" + JuelFragmentsCount.ToJson(),
		      "\"juel_convert_count\":" + JuelConvertCount.ToJson(),
		      "\"juel_count_befor\":" + JuelCountBefor.ToJson(),
		      "\"juel_count_after\":" + JuelCountAfter.ToJson(),
		      "\"gacha_point\":" + GachaPoint.ToJson(),
		      "\"reset_point\":" + ResetPoint.ToJson(),
		      "\"gp_limit_date\":" + GpLimitDate.ToString().ToJson()
		    };
			return "{" + string.Join(",", properties) + "}";
		}
		public static GetGachaListExResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}
		public static GetGachaListExResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GetGachaListExResponse)null);
		}
	}

}
