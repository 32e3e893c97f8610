/*
 * Holds the card list reply: the user's cards, decks and card limit. Parse turns JSON text into a
 * LitJson JsonData tree and hands it to JsonExtensions.Create, and ToString writes the three
 * values back out as a JSON object with snake_case keys.
 */
namespace CalreTo.LordeNo {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	using LitJson.CalreTo;
	
	public class GetUserCardListResponse {
		
		public List<global::LitJson.CalreTo.UserDetailCardContainer> UserCardList { get; set; }
		
		public List<global::LitJson.CalreTo.UserDeckContainer> UserDeckList { get; set; }
		
		public int UserCardLimit { get; set; }
		
		public override string ToString() {
			// Each entry is one key:value pair. Both lists must be non-null, since Select throws
			// on null, and an empty list gives [].
			string[] args = new string[] {
				String.Format(@"""user_card_list"":[{0}]", string.Join(",", UserCardList.Select(i => i.ToJson()).Select(i=>(i)).ToArray())),
				String.Format(@"""user_deck_list"":[{0}]", string.Join(",", UserDeckList.Select(i => i.ToJson()).Select(i=>(i)).ToArray())),
				String.Format(@"""user_card_limit"":{0}", JsonExtensions.ToJson(UserCardLimit))
			};
			return String.Format(@"{{{0}}}", string.Join(",", args));
		}
		
		/// <summary>
		/// Conv Json to This Instance.
		/// </summary>
		/// <param name="json">json</param>
		/// <returns>p</returns>
		public static GetUserCardListResponse Parse(string json) {
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		/// <summary>
		/// Conv Json Object to This Instance.
		/// </summary>
		/// <param name="jsonData">json object</param>
		/// <returns>p</returns>
		public static GetUserCardListResponse Parse(LitJson.JsonData jsonData) {
			return JsonExtensions.Create(jsonData, (GetUserCardListResponse)null);
		}
		
	}
}
