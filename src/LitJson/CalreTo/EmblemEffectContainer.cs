/*
 * Carries the emblem effect values and limits for each type, which LitJson's JsonMapper serializes
 * whole.
 */
namespace LitJson.CalreTo
{
  public class EmblemEffectContainer
  {
    public float[] emblem_effect_all_type;
    public float[] emblem_effect_limited_type;

    public string ToJson()
    {
      return JsonMapper.ToJson(this);
    }
  }
}
