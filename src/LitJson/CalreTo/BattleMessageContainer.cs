/*
 * Battle chat message data; ToJson uses LitJson's JsonMapper to write each public field under a
 * key of the same name.
 */
namespace LitJson.CalreTo
{
  /// <summary>
  /// バトルメッセージ情報
  /// </summary>
  public class BattleMessageContainer
  {
    public string name;               //!< 送信者名
    public string message;            //!< メッセージ
    public string leader_card_id;     //!< 代表スゲモンID
    public int upgrade_level;         //!< 代表スゲモンの覚醒段階
    public string ToJson()
    {
      return JsonMapper.ToJson(this);
    }
  }
}
