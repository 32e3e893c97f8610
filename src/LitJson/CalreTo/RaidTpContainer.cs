/*
 * Raid TP snapshot with normal and jewel TP as doubles and recovery times as longs, serialized
 * from its public fields by JsonMapper.ToJson.
 */
namespace LitJson.CalreTo
{
    /// <summary>
    /// 共通レイドTP情報
    /// </summary>
    public class RaidTpContainer
    {
        public double tp;
        public double juel_tp;
        public long recovery_time_one;
        public long recovery_time;
        public long recovery_time_ut;

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
