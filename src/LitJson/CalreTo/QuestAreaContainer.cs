/*
 * Groups an area with its quests; ToJson serializes the public fields through LitJson.
 */
namespace LitJson.CalreTo
{
    public class QuestAreaContainer {

        public DbResAreaCity		area;

        public QuestDataContainer[]		quest;

        public bool isClear()
        {
            // Returns false at the first quest that is not clear, so an empty quest array counts
            // as clear.
            for (int index = 0; index < quest.Length; ++index) {
                if (quest[index].isClear() == false) {
                    return false;
                }
            }
            return true;
        }
        public string ToJson()
        {
            return global::LitJson.JsonMapper.ToJson(this);
        }
    }
}
