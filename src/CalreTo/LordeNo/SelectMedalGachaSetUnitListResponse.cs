/*
 * Four response types, each holding at least one list of MasterCardContainer entries, and three of
 * them also an int Rescode. Each type pairs a hand-built JSON ToString with two static Parse
 * overloads. Parse(string) turns the text into a LitJson JsonData tree with JsonMapper.ToObject
 * and passes it to Parse(JsonData), which leaves the key-to-property mapping to
 * JsonExtensions.Create. ToString goes the other way: it writes the properties under snake_case
 * keys such as rescode and select_card_list, and serializes each list element with its own ToJson.
 */
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class SelectMedalGachaSetUnitListResponse
    {
        public int Rescode { get; set; }
        public List<MasterCardContainer> SelectCardList { get; set; }
        /// <summary>
        /// Builds the JSON text by hand: each entry is a quoted key and its value, the entries are
        /// joined by commas, and the result is wrapped in braces. An empty list gives
        /// select_card_list:[] with nothing between the brackets. SelectCardList must be set first,
        /// because Enumerable.Select throws on a null source.
        /// </summary>
        public override string ToString()
        {
            var contents = new string[]
            {
                "\"rescode\":"  + JsonExtensions.ToJson(Rescode),
                "\"select_card_list\":["  + String.Join(",", SelectCardList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + String.Join(",", contents) + "}";
        }

        /// <summary>
        /// The string overload only builds the JsonData tree, so malformed text fails inside
        /// JsonMapper.ToObject before any response object exists.
        /// </summary>
        public static SelectMedalGachaSetUnitListResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static SelectMedalGachaSetUnitListResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create<SelectMedalGachaSetUnitListResponse>(jsonData, null);
        }
    }
    /// <summary>
    /// Writes two arrays, base_info and evo_info, so both BaseInfo and EvoInfo must be non-null
    /// before ToString is called.
    /// </summary>
    public class GetCardEvoInfoResponse
    {
        public int Rescode { get; set; }
        public List<MasterCardContainer> BaseInfo { get; set; }
        public List<MasterCardContainer> EvoInfo { get; set; }
        public override string ToString()
        {
            var contents = new string[]
            {
                "\"rescode\":"  + JsonExtensions.ToJson(Rescode),
                "\"base_info\":["  + String.Join(",", BaseInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"evo_info\":["  + String.Join(",", EvoInfo.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + String.Join(",", contents) + "}";
        }

        public static GetCardEvoInfoResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static GetCardEvoInfoResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create<GetCardEvoInfoResponse>(jsonData, null);
        }
    }
    /// <summary>
    /// The only response here without a rescode entry; its JSON holds just the gacha_list array.
    /// </summary>
    public class GetSelectMedalGachaLineupResponse
    {
        public List<MasterCardContainer> GachaList { get; set; }
        public override string ToString()
        {
            var contents = new string[]
            {
                "\"gacha_list\":["  + String.Join(",", GachaList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + String.Join(",", contents) + "}";
        }

        public static GetSelectMedalGachaLineupResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static GetSelectMedalGachaLineupResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create<GetSelectMedalGachaLineupResponse>(jsonData, null);
        }
    }
    /// <summary>
    /// Same properties and keys as SelectMedalGachaSetUnitListResponse, so for the same data both
    /// classes write identical JSON.
    /// </summary>
    public class SelectGachaSetUnitListResponse
    {
        public int Rescode { get; set; }
        public List<MasterCardContainer> SelectCardList { get; set; }
        public override string ToString()
        {
            var contents = new string[]
            {
                "\"rescode\":"  + JsonExtensions.ToJson(Rescode),
                "\"select_card_list\":["  + String.Join(",", SelectCardList.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + String.Join(",", contents) + "}";
        }

        public static SelectGachaSetUnitListResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static SelectGachaSetUnitListResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create<SelectGachaSetUnitListResponse>(jsonData, null);
        }
    }
}
