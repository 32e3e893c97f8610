/*
 * Holds the server replies for four emblem calls as plain property bags. Each class has two Parse
 * overloads. The string overload turns the text into a LitJson.JsonData with JsonMapper.ToObject
 * and hands it to the JsonData overload, which leaves building the object to the Create extension.
 * ToString goes the other way, writing one "key":value piece per property, with snake_case keys,
 * joined by commas inside braces.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetUserEmblemListResponse
	{
		public int Rescode { get; set; }
		public List<UserEmblemContainer> UserNormalEmblemList { get; set; }
		public List<UserEmblemContainer> UserEventEmblemList { get; set; }
		/// <summary>
		/// The two counts come alongside the lists; nothing here ties them to the list lengths.
		/// </summary>
		public int UserNormalEmblemNewNum { get; set; }
		public int UserEventEmblemNewNum { get; set; }
		public List<EmblemEffectContainer> UserEmblemEffect { get; set; }

		public override string ToString ()
		{
			// Each entry is one JSON member, and list properties become arrays of their items'
			// ToJson text. All three lists must be set, since Select on a null list throws.
			var list = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_normal_emblem_list\":[" + string.Join (",", UserNormalEmblemList.Select (i => i.ToJson ()).ToArray ()) + "]",
				"\"user_event_emblem_list\":[" + string.Join (",", UserEventEmblemList.Select (i => i.ToJson ()).ToArray ()) + "]",
				"\"user_normal_emblem_new_num\":" + UserNormalEmblemNewNum.ToJson(),
				"\"user_event_emblem_new_num\":" + UserEventEmblemNewNum.ToJson(),
				"\"user_emblem_effect\":[" + string.Join (",", UserEmblemEffect.Select (i => i.ToJson ()).ToArray ()) + "]",
			};

			// Joining with commas and wrapping in braces gives a single JSON object; an empty list
			// yields "[]" for its member.
			return "{" + string.Join(",", list) + "}";
		}

		/// <summary>
		/// Parsing the text first means both overloads end in the same JsonData path.
		/// </summary>
		public static GetUserEmblemListResponse Parse (string json)
		{ return Parse (LitJson.JsonMapper.ToObject(json)); }
		
		public static GetUserEmblemListResponse Parse (LitJson.JsonData jsonData)
		{
			// Building and filling the object is left entirely to Create, with null passed through
			// as is; this class does no checking of its own.
			return jsonData.Create<GetUserEmblemListResponse> (null);
		}
	}

	/// <summary>
	/// Same shape as the own-list reply, but it carries one UserEmblemId in place of the two
	/// new-count fields.
	/// </summary>
	public class GetOtherUserEmblemListResponse
	{
		public int Rescode { get; set; }
		public List<UserEmblemContainer> UserNormalEmblemList { get; set; }
		public List<UserEmblemContainer> UserEventEmblemList { get; set; }
		public int UserEmblemId { get; set; }
		public List<EmblemEffectContainer> UserEmblemEffect { get; set; }

		public override string ToString ()
		{
			// Same serialization as above, with user_emblem_id in place of the two count members.
			var list = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_normal_emblem_list\":[" + string.Join (",", UserNormalEmblemList.Select (i => i.ToJson ()).ToArray ()) + "]",
				"\"user_event_emblem_list\":[" + string.Join (",", UserEventEmblemList.Select (i => i.ToJson ()).ToArray ()) + "]",
				"\"user_emblem_id\":" + UserEmblemId.ToJson(),
				"\"user_emblem_effect\":[" + string.Join (",", UserEmblemEffect.Select (i => i.ToJson ()).ToArray ()) + "]",
			};

			return "{" + string.Join(",", list) + "}";
		}

		public static GetOtherUserEmblemListResponse Parse (string json)
		{ return Parse (LitJson.JsonMapper.ToObject(json)); }
		
		public static GetOtherUserEmblemListResponse Parse (LitJson.JsonData jsonData)
		{
			return jsonData.Create<GetOtherUserEmblemListResponse> (null);
		}
	}

	/// <summary>
	/// Carries only the result code and an emblem id.
	/// </summary>
	public class SetUserEmblemResponse
	{
		public int Rescode { get; set; }
		public int UserEmblemId { get; set; }
		
		public override string ToString ()
		{
			var list = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_emblem_id\":" + UserEmblemId.ToJson(),
			};
			
			return "{" + string.Join(",", list) + "}";
		}
		
		public static SetUserEmblemResponse Parse (string json)
		{ return Parse (LitJson.JsonMapper.ToObject(json)); }
		
		public static SetUserEmblemResponse Parse (LitJson.JsonData jsonData)
		{
			return jsonData.Create<SetUserEmblemResponse> (null);
		}
	}

	/// <summary>
	/// Carries only the result code, so its ToString yields a one-member object.
	/// </summary>
	public class UpdateNewUserEmblemResponse
	{
		public int Rescode { get; set; }
		
		public override string ToString ()
		{
			var list = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
			};
			
			return "{" + string.Join(",", list) + "}";
		}
		
		public static UpdateNewUserEmblemResponse Parse (string json)
		{ return Parse (LitJson.JsonMapper.ToObject(json)); }
		
		public static UpdateNewUserEmblemResponse Parse (LitJson.JsonData jsonData)
		{
			return jsonData.Create<UpdateNewUserEmblemResponse> (null);
		}
	}
}
