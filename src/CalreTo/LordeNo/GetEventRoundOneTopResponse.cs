/*
 * Holds the event-quest top response as three lists. ToString writes them back out as one JSON
 * object, and the Parse overloads build an instance from a JSON string or from already parsed
 * JsonData.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LitJson.CalreTo;

namespace CalreTo.LordeNo {
public class GetEventRoundOneTopResponse {
    public List<EventQuestContainer> EventQuestList { get; set; }
    public List<SupportUserListContainer> SupportUserList { get; set; }
    public List<UserDetailCardContainer> SpCardList { get; set; }

    /// <summary>
    /// Each element is serialised through its own ToJson and joined with commas inside brackets, so
    /// two quests give "event_quest_list":[a,b]. All three lists must be non-null, because LINQ
    /// Select throws on a null source.
    /// </summary>
    public override string ToString() {
        string[] ret = new string[] {
            "\"event_quest_list\":[" + String.Join(",", this.EventQuestList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"support_user_list\":[" + String.Join(",", this.SupportUserList.Select(i => i.ToJson()).ToArray()) + "]",
            "\"sp_card_list\":[" + String.Join(",", this.SpCardList.Select(i => i.ToJson()).ToArray()) + "]"
        };
        return "{" + String.Join(",", ret) + "}";
    }

    /// <summary>
    /// Only turns the text into JsonData with LitJson's JsonMapper, then defers to the JsonData
    /// overload.
    /// </summary>
    public static GetEventRoundOneTopResponse Parse(string json) {
        return Parse(LitJson.JsonMapper.ToObject(json));
    }

    public static GetEventRoundOneTopResponse Parse(LitJson.JsonData jsonData) {
        return JsonExtensions.Create(jsonData, default(GetEventRoundOneTopResponse));
    }
}
}
