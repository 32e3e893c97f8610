/*
 * Three response classes of the same shape each hold a result code and a list of support deck
 * containers, and each converts to and from JSON the same way. ToString joins hand-written
 * key/value pairs into one object, and Parse goes from text to JsonData to the typed object.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class UpdateSupportDeckResponse
	{
        public int Rescode { get; set; }
		public List<SupportDeckContainer> UserDeckList { get; set; }

		public override string ToString()
		{
            // Each container is written by its own ToJson. An empty list yields
            // "user_deck_list":[], and a null one makes Select throw.
            string[] pairs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"user_deck_list\":[" + string.Join(",",UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", pairs) + "}";
        }

        public static UpdateSupportDeckResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpdateSupportDeckResponse Parse(JsonData jsonData)
		{
			// The cast gives the null argument this class as its static type, which fixes the type
			// that Create is called for.
			return jsonData.Create((UpdateSupportDeckResponse)null);
		}
	}

	public class GvgUpdateSupportDeckResponse
	{
		public int Rescode { get; set; }
		public List<SupportDeckContainer> UserDeckList { get; set; }

		public override string ToString()
		{
			// Produces the same keys and layout as UpdateSupportDeckResponse.ToString.
			string[] pairs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"user_deck_list\":[" + string.Join(",",UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"
            };
			return "{" + string.Join(",", pairs) + "}";
		}

		public static GvgUpdateSupportDeckResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GvgUpdateSupportDeckResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((GvgUpdateSupportDeckResponse)null);
		}
	}

	public class DuelUpdateSupportDeckResponse
	{
		public int Rescode { get; set; }
		public List<SupportDeckContainer> UserDeckList { get; set; }

		public override string ToString()
		{
			string[] pairs = {
                "\"rescode\":" + Rescode.ToJson(),
                "\"user_deck_list\":[" + string.Join(",",UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"
            };
			return "{" + string.Join(",", pairs) + "}";
		}

		/// <summary>
		/// The text is parsed once into JsonData and passed to the JsonData overload below.
		/// </summary>
		public static DuelUpdateSupportDeckResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static DuelUpdateSupportDeckResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((DuelUpdateSupportDeckResponse)null);
		}
	}
}
