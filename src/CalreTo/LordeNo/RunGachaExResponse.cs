/*
 * Gathers a result code, gacha cards, user base data, friend and gacha points, a gacha limit,
 * presents, scratch and step-up info into one object that ToString serialises and Parse builds.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class RunGachaExResponse
	{
		public int Rescode { get; set; }
		public List<UserDetailCardContainer> GachaCardList { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }
		public int FriendPoint { get; set; }
		public int GachaLimit { get; set; }
		public List<PresentContainer> PresentList { get; set; }
		/// <summary>
		/// The element type is written with its full LitJson.CalreTo namespace, so the name binds
		/// to that type.
		/// </summary>
		public List<LitJson.CalreTo.ScratchGachaContainer> ScratchInfo { get; set; }
		public List<StepUpGachaContainer> StepupInfo { get; set; }
		public int AddGachaPoint { get; set; }

		public override string ToString()
		{
			// Five list fields are each bracketed; a null in any of them, ScratchInfo and
			// StepupInfo included, throws before text is returned.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"gacha_card_list\":[" + string.Join(",", GachaCardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"friend_point\":" + JsonExtensions.ToJson(FriendPoint),
				"\"gacha_limit\":" + JsonExtensions.ToJson(GachaLimit),
				"\"present_list\":[" + string.Join(",", PresentList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"scratch_info\":[" + string.Join(",", ScratchInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"stepup_info\":[" + string.Join(",", StepupInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"add_gacha_point\":" + JsonExtensions.ToJson(AddGachaPoint)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static RunGachaExResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static RunGachaExResponse Parse(JsonData jsonData)
		{
			// Create receives a typed null only so the call resolves for this class.
			return JsonExtensions.Create(jsonData, (RunGachaExResponse)null);
		}
	}
}
