/*
 * Holds the parsed result of a clan-top server response and converts it to and from JSON.
 * Parse(string) turns the text into LitJson data with JsonMapper.ToObject and passes it to the
 * JsonData overload, where JsonExtensions.Create builds the instance. ToString goes the other way
 * and writes each property under its snake_case key. Lists become JSON arrays by joining each
 * element's ToJson with commas.
 */
using System.Linq;
using System.Collections.Generic;

using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetClanResponse
	{
		//----------------
		// resultの内容
		public int Rescode { get; set; }
		/// <summary>
		/// GetClan.Request reads only element 0 of Clan, GvgInfo, GvgResult and LayoutClan.
		/// </summary>
		public List<LitJson.CalreTo.ClanContainer> Clan { get; set; }
		public List<LitJson.CalreTo.ClanEquipContainer> EquipList { get; set; }
		public List<LitJson.CalreTo.ClanMemberContainer> MemberList { get; set; }
		public int GjAmount { get; set; }
		public List<LitJson.CalreTo.GvgInfoContainer> GvgInfo { get; set; }
		public List<LitJson.CalreTo.GvgEventInfoContainer> GvgEventInfo { get; set; }
		public List<LitJson.CalreTo.GvgTournamentInfoContainer> GvgTournamentInfo { get; set; }
		public List<LitJson.CalreTo.GvgResultContainer> GvgResult { get; set; }
		public List<LitJson.CalreTo.LayoutClanTopContainer> LayoutClan { get; set; }
		public int NumNewClanEmblem { get; set; }
		public List<LitJson.CalreTo.GvgStateInfoContainer> GvgStateInfo { get; set; }
		//----------------

		public override string ToString() {
			// Every list property must be non-null here, since Select on a null list throws; an
			// empty list yields an empty array, e.g. "clan":[].
			var	array	= new[] {
				"\"rescode\":" + JsonExtensions.ToJson( Rescode ),
				"\"clan\":[" + string.Join( ",", Clan.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"equip_list\":[" + string.Join( ",", EquipList.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"member_list\":[" + string.Join( ",", MemberList.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"gj_amount\":" + JsonExtensions.ToJson( GjAmount ),
				"\"gvg_info\":[" + string.Join( ",", GvgInfo.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"gvg_event_info\":[" + string.Join( ",", GvgEventInfo.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"gvg_tournament_info\":[" + string.Join( ",", GvgTournamentInfo.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"gvg_result\":[" + string.Join( ",", GvgResult.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"layout_clan\":[" + string.Join( ",", LayoutClan.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"num_new_clan_emblem\":" + JsonExtensions.ToJson( NumNewClanEmblem ),
				"\"gvg_state_info\":[" + string.Join( ",", GvgStateInfo.Select( i => i.ToJson() ).ToArray() ) + "]"
			};

			// The twelve key/value fragments are joined with commas inside braces to form one JSON
			// object.
			return "{" + string.Join( ",", array ) + "}";
		}

		//----------------

		public static GetClanResponse Parse( string json ) {
			return Parse( LitJson.JsonMapper.ToObject( json ) );
		}
		public static GetClanResponse Parse( LitJson.JsonData jsonData ) {
			// The null cast carries no data; it only fixes the result type for Create.
			return JsonExtensions.Create( jsonData, (GetClanResponse)null );
		}
	}
}
