/*
 * Plain data for one normal duel history entry; its field names match the JSON keys, and ToJson
 * serialises every field through JsonMapper.
 */
namespace LitJson.CalreTo
{
    public class DuelHistoryContainer
    {
        public long duel_history_id;
        public int is_win;
        public int is_defence;
        public int rank_up;
        public string dueled_time;
        public DuelTopEnemyContainer enemy_user;

        public string ToJson() => JsonMapper.ToJson(this);
    }
}
