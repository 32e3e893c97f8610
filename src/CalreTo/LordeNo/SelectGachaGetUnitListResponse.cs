/*
 * Models the server reply for a select-gacha unit list as a result code plus a list of card
 * containers. Instances are built from JSON text or an already parsed LitJson tree, and ToString
 * writes the same two keys back out in JSON form.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
  /// <summary>
  /// @SelectGachaGetUnitListResponse
  /// </summary>
  public class SelectGachaGetUnitListResponse
  {
    /// <summary>
    /// rescode
    /// </summary>
    public int Rescode { get; set; }

    /// <summary>
    /// select_card_list
    /// </summary>
    public List<MasterCardContainer> SelectCardList { get; set; }

    /// <summary>
    /// Each card is written through its own ToJson and joined with commas inside brackets, so an
    /// empty list gives "select_card_list":[].
    /// </summary>
    public override string ToString()
    {
      var strs = new string[]
      {
        "\"rescode\":" + Rescode.ToJson(),
        "\"select_card_list\":[" + string.Join(",", this.SelectCardList.Select(i => i.ToJson()).ToArray()) + "]",
      };
      return "{" + string.Join(",", strs) + "}";
    }

    public static SelectGachaGetUnitListResponse Parse(string json) {
      return Parse(LitJson.JsonMapper.ToObject(json));
    }

    public static SelectGachaGetUnitListResponse Parse(LitJson.JsonData jsonData) {
      // The null cast to this type tells the Create extension which result type to build from the
      // parsed tree.
      return jsonData.Create((SelectGachaGetUnitListResponse)null);
    }

  }
}
