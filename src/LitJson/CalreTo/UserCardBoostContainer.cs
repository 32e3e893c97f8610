/*
 * Boost values for one user card, keyed by user_card_id and card_id, written to JSON with
 * JsonMapper.
 */
namespace LitJson.CalreTo
{
  public class UserCardBoostContainer
  {
    public long user_card_id;
    public int card_id;
    public float boost_atk;
    public float boost_def;
    public float boost_hp;
    public float killer_boost;

    public string ToJson()
    {
      return JsonMapper.ToJson(this);
    }
  }
}
