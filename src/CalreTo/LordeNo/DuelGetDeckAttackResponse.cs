/*
 * Holds a result code and a list of card containers, writes them as JSON text by hand, and reads
 * them back by turning a JSON string into JsonData and passing it to JsonExtensions.Create.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using LitJson;
using CalreTo;

namespace CalreTo.LordeNo
{
    public class DuelGetDeckAttackResponse
    {
		public DuelGetDeckAttackResponse()
		{
		}

		public int Rescode { get; set; }
		public List<LitJson.CalreTo.UserDetailCardContainer> BattleCardList { get; set; }

		public override string ToString()
		{
			// Each card's own ToJson output is comma-joined inside brackets, so an empty list
			// gives "[]".
			string[] b = new string[] {
			    "\"rescode\":" + Rescode.ToJson(),
			    "\"battle_card_list\":[" + String.Join(",", BattleCardList.Select((i) => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", b) + "}";
		}

		public static DuelGetDeckAttackResponse Parse(string json)
		{
			// Converts the string to JsonData first, then defers to the JsonData overload.
			return Parse(JsonMapper.ToObject(json));
		}

		public static DuelGetDeckAttackResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create<DuelGetDeckAttackResponse>(jsonData, null);
		}
    }
}
