/*
 * Carries a result code, a money amount, a card list and a deck list from a JSON reply. The string
 * Parse parses into JsonData and defers to the JsonData Parse, and ToString rebuilds a JSON object
 * by hand.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class CompositionCardResponse
	{
		public int Rescode { get; set; }

		public int Money { get; set; }

		public List<UserDetailCardContainer> UserCardList { get; set; }

		public List<UserDeckContainer> UserDeckList { get; set; }

		/// <summary>
		/// Each list becomes "[...]" holding its items' ToJson output joined by commas. An empty
		/// list gives [], and a null list makes Select throw.
		/// </summary>
		public override String ToString()
		{
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"money\":" + Money.ToJson(),
				                    "\"user_card_list\":" + '[' + String.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"user_deck_list\":" + '[' + String.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static CompositionCardResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static CompositionCardResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as CompositionCardResponse);
		}
	}
}
