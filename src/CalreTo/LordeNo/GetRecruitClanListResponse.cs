/*
 * Holds the recruiting-clan list returned by a search and converts it to and from JSON, in the
 * same way as the other response types: Parse goes through JsonMapper.ToObject and
 * JsonExtensions.Create, and ToString writes the list as a "clan_list" array.
 */
using System.Linq;
using System.Collections.Generic;

using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetRecruitClanListResponse
	{
		//----------------
		// resultの内容
		public List<LitJson.CalreTo.ClanListContainer> ClanList { get; set; }
		//----------------

		public override string ToString() {
			// ClanList must be non-null when this runs; an empty list gives {"clan_list":[]}.
			var	array	= new[] {
				"\"clan_list\":[" + string.Join( ",", ClanList.Select( i => i.ToJson() ).ToArray() ) + "]"
			};

			return "{" + string.Join( ",", array ) + "}";
		}

		//----------------

		public static GetRecruitClanListResponse Parse( string json ) {
			return Parse( LitJson.JsonMapper.ToObject( json ) );
		}
		public static GetRecruitClanListResponse Parse( LitJson.JsonData jsonData ) {
			return JsonExtensions.Create( jsonData, (GetRecruitClanListResponse)null );
		}
	}
}
