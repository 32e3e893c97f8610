/*
 * Carries a gacha run's result code, drawn cards and user decks, and converts it to and from JSON.
 * Parse reads text with LitJson's JsonMapper and passes the JsonData to a Create extension.
 * ToString builds the JSON text by hand.
 */
using System.Linq;
using System.Collections.Generic;
using LitJson;
using System;

namespace CalreTo.LordeNo
{
	public class RunFirstGachaResponse
	{
		public int Rescode{ set; get;}
		
		public List<LitJson.CalreTo.UserDetailCardContainer> GachaCardList{ set; get;}
		
		public List<LitJson.CalreTo.UserDeckContainer> UserDeckList{ set; get;}
		
		public override string ToString() {
			// Each list element becomes its own ToJson text, joined with commas inside brackets,
			// so an empty list gives "[]". A null list throws, because Select is called on it.
			string[] array = new String[]{"\"rescode\":" + Rescode.ToJson(), "\"gacha_card_list\":[" + string.Join(",", GachaCardList.Select(delegate(LitJson.CalreTo.UserDetailCardContainer i)
			{
				return i.ToJson();
			}).ToArray<string>()) + "]", "\"user_deck_list\":[" + string.Join(",", UserDeckList.Select(delegate(LitJson.CalreTo.UserDeckContainer i)
			{
				return i.ToJson();
			}).ToArray<string>()) + "]"};
			return "{" + string.Join(",", array) + "}";
		}
		
		public static RunFirstGachaResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}
		
		public static RunFirstGachaResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((RunFirstGachaResponse)null);
		}
	}
}
