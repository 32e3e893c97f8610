/*
 * Three purchase replies with the same shape: a result code and a list of user base records.
 * ToString writes each one as JSON, for example {"rescode":0,"user_base":[...]}, with every record
 * serialized by its own ToJson. Both Parse overloads route through the JsonData one, which builds
 * the instance with the Create extension.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class BuyShopItemResponse
	{
		public int Rescode { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }

		public override string ToString()
		{
			// UserBase must be non-null here; an empty list gives "user_base":[].
			var nameValues = new string[]{
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", nameValues) + "}";
		}

		public static BuyShopItemResponse Parse(string json)
		{
			// Parses the text into a JsonData tree first, then reuses the tree overload.
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static BuyShopItemResponse Parse(LitJson.JsonData jsonData)
		{
			// The typed null tells Create which type to build.
			return jsonData.Create((BuyShopItemResponse)null);
		}
	}

	/// <summary>
	/// Same layout, serialization and parsing as BuyShopItemResponse, as a separate type.
	/// </summary>
	public class BuyDuelShopItemResponse
	{
		public int Rescode { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }

		public override string ToString()
		{
			var nameValues = new string[]{
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", nameValues) + "}";
		}

		public static BuyDuelShopItemResponse Parse(string json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static BuyDuelShopItemResponse Parse(LitJson.JsonData jsonData)
		{
			return jsonData.Create((BuyDuelShopItemResponse)null);
		}
	}

	/// <summary>
	/// Same layout, serialization and parsing as BuyShopItemResponse, as a separate type.
	/// </summary>
	public class BuyTowerShopItemResponse
	{
		public int Rescode { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }

		public override string ToString()
		{
			var nameValues = new string[]{
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", nameValues) + "}";
		}

		public static BuyTowerShopItemResponse Parse(string json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static BuyTowerShopItemResponse Parse(LitJson.JsonData jsonData)
		{
			return jsonData.Create((BuyTowerShopItemResponse)null);
		}
	}
}
