/*
 * Holds the server responses for fetching another user's profile and for adding a user to the
 * favorite list or the blacklist. Each class pairs typed properties with two static Parse
 * overloads: the string overload reads the text with LitJson's JsonMapper.ToObject and hands the
 * resulting JsonData to the other, which fills a new instance through JsonExtensions.Create.
 * ToString goes the other way and writes the properties back out as one JSON object. The
 * snake_case keys it writes, such as "is_friend_requested", are the names each property is
 * serialized under.
 */
using System; // For Object.
using JsonMapper = LitJson.JsonMapper;
using System.Linq;
using System.Collections.Generic;

namespace CalreTo.LordeNo {
    public class GetProfileResponse {
        public GetProfileResponse() {
        }

        public int Rescode { get; set; }

        /// <summary>
        /// The profile screen reads only element 0 of Profile, Clan and Ability, so a usable
        /// response carries at least one entry in each list.
        /// </summary>
        public List<global::LitJson.CalreTo.UserProfileContainer> Profile { get; set; }

        public List<global::LitJson.CalreTo.ClanListContainer> Clan { get; set; }

        public int IsBlocked { get; set; }

        public int IsFavorite { get; set; }

        public int IsFriend { get; set; }

        public int IsFriendRequested { get; set; }

        public List<global::LitJson.CalreTo.AbilityContainer> Ability { get; set; }

        /// <summary>
        /// Builds the JSON by hand in a fixed key order, with each list turned into an array of its
        /// items' ToJson output. Every list must be non-null, because Enumerable.Select throws on a
        /// null source; an empty list is written as "[]".
        /// </summary>
        public override string ToString() {
            var Fields = new[] {
                "\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
                "\"profile\":[" + string.Join(",", this.Profile.Select(i => i.ToJson()).ToArray()) + "]",
                "\"clan\":[" + string.Join(",", this.Clan.Select(i => i.ToJson()).ToArray()) + "]",
                "\"is_blocked\":" + JsonExtensions.ToJson(this.IsBlocked),
                "\"is_favorite\":" + JsonExtensions.ToJson(this.IsFavorite),
                "\"is_friend\":" + JsonExtensions.ToJson(this.IsFriend),
                "\"is_friend_requested\":" + JsonExtensions.ToJson(this.IsFriendRequested),
                "\"ability\":[" + string.Join(",", this.Ability.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", Fields) + "}";
        }

        public static GetProfileResponse Parse(string json) {
            return Parse(JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Passes default(GetProfileResponse), which is null for a class, as the second argument to
        /// JsonExtensions.Create.
        /// </summary>
        public static GetProfileResponse Parse(LitJson.JsonData jsonData) {
            return JsonExtensions.Create(jsonData, default(GetProfileResponse));
        }
    }

    public class AddFavoriteUserResponse {
        public AddFavoriteUserResponse() {
        }

        public int Rescode { get; set; }

        public List<global::LitJson.CalreTo.UserListContainer> UserList { get; set; }

        /// <summary>
        /// Produces an object with exactly two keys, for example {"rescode":0,"user_list":[...]}.
        /// UserList must not be null.
        /// </summary>
        public override string ToString() {
            var Fields = new[] {
                "\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
                "\"user_list\":[" + string.Join(",", this.UserList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", Fields) + "}";
        }

        public static AddFavoriteUserResponse Parse(string json) {
            return Parse(JsonMapper.ToObject(json));
        }

        public static AddFavoriteUserResponse Parse(LitJson.JsonData jsonData) {
            return JsonExtensions.Create(jsonData, default(AddFavoriteUserResponse));
        }
    }

    public class AddBlacklistUserResponse {
        public AddBlacklistUserResponse() {
        }

        public int Rescode { get; set; }

        public List<global::LitJson.CalreTo.UserListContainer> UserList { get; set; }

        public override string ToString() {
            var Fields = new[] {
                "\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
                "\"user_list\":[" + string.Join(",", this.UserList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", Fields) + "}";
        }

        public static AddBlacklistUserResponse Parse(string json) {
            return Parse(JsonMapper.ToObject(json));
        }

        public static AddBlacklistUserResponse Parse(LitJson.JsonData jsonData) {
            return JsonExtensions.Create(jsonData, default(AddBlacklistUserResponse));
        }
    }
}
