/*
 * Two response types model the JSON answers for card evolution and card upgrade. Each Parse
 * overload turns a string into JsonData with LitJson's JsonMapper and then builds the typed object
 * from it. ToString goes the other way: it writes a JSON object by hand with snake_case keys in a
 * fixed order, and joins each list's element ToJson output inside brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;
namespace CalreTo.LordeNo
{
	public class EvolutionCardResponse
	{
		public Int32 Rescode {
			get;
			set;
		}

		public int State {
			get;
			set;
		}

		public int Money {
			get;
			set;
		}

		public List <UserDetailCardContainer> ResultCardList {
			get;
			set;
		}

		public List <UserDetailCardContainer> UserCardList {
			get;
			set;
		}

		public List <UserDeckContainer> UserDeckList {
			get;
			set;
		}

		public List <UserBadgeContainer> UserBadgeList {
			get;
			set;
		}

		public List <UserItemContainer> UserItemList {
			get;
			set;
		}

		public Int32 NumPaybackTicket {
			get;
			set;
		}

		public Int32 Ticket {
			get;
			set;
		}

		public List <AbilityContainer> GetAbility {
			get;
			set;
		}

		public int IsLvupAbility {
			get;
			set;
		}

		override public String ToString()
		{
			// Every list goes through Select, so a list left null throws here while an empty one
			// writes "[]". For example, a ResultCardList holding two cards writes
			// "result_card_list":[a,b], where a and b are each card's ToJson text.
			List <string> json =
				new List <string> { "\"rescode\":" + Rescode.ToJson(),
				        "\"state\":" + State.ToJson(),
				        "\"money\":" + Money.ToJson(),
				        "\"result_card_list\":[" + String.Join(",", ResultCardList.Select(i => i.ToJson()).ToArray()) + "]",
				        "\"user_card_list\":[" + String.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
				        "\"user_deck_list\":[" + String.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]",
				        "\"user_badge_list\":[" + String.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
				        "\"user_item_list\":[" + String.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]",
				        "\"num_payback_ticket\":" + NumPaybackTicket.ToJson(),
				        "\"ticket\":" + Ticket.ToJson(),
				        "\"get_ability\":[" + String.Join(",", GetAbility.Select(i => i.ToJson()).ToArray()) + "]",
				        "\"is_lvup_ability\":" + IsLvupAbility.ToJson() };
			// The pieces are joined with commas and wrapped in braces; nothing is escaped beyond
			// what each value's ToJson already produced.
			return "{" + String.Join(",", json.ToArray()) + "}";
		}

		static public EvolutionCardResponse Parse(string json)
		{
			// A malformed string fails inside JsonMapper.ToObject before any mapping to this type
			// happens.
			return Parse(JsonMapper.ToObject(json));
		}

		static public EvolutionCardResponse Parse(JsonData jsonData)
		{
			// The typed null carries no instance; it only tells Create which response type to
			// build.
			return jsonData.Create((EvolutionCardResponse)null);
		}

	}

	/// <summary>
	/// This is a smaller response for upgrades, and it follows the same parse and hand-written
	/// serialize pattern as EvolutionCardResponse.
	/// </summary>
	public class UpgradeCardResponse
	{

		public Int32 Rescode {
			get;
			set;
		}

		public List <UserDetailCardContainer> ResultCardList {
			get;
			set;
		}

		public List <UserDetailCardContainer> UserCardList {
			get;
			set;
		}

		public List <UserDeckContainer> UserDeckList {
			get;
			set;
		}

		public List <UserItemContainer> UserItemList {
			get;
			set;
		}

		override public String ToString()
		{
			// The same rule holds here: any of the four lists left null makes ToString throw.
			List <string> json =
				new List <string> { "\"rescode\":" + Rescode.ToJson(),
				        "\"result_card_list\":[" + String.Join(",", ResultCardList.Select(i => i.ToJson()).ToArray()) + "]",
				        "\"user_card_list\":[" + String.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
				        "\"user_deck_list\":[" + String.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]",
				        "\"user_item_list\":[" + String.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]" };
			return "{" + String.Join(",", json.ToArray()) + "}";
		}

		static public UpgradeCardResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		static public UpgradeCardResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((UpgradeCardResponse)null);
		}

	}
}
