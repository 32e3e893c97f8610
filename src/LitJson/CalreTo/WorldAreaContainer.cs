/*
 * Defines two LitJson data holders. One is a world area with its number, city id, texts, element,
 * reward strings for normal and hard, and separate normal and hard quest arrays. The other is a
 * world city with an id and a name. ToJson serializes the public fields of each with JsonMapper.
 */
namespace LitJson.CalreTo
{
    public class WorldAreaContainer
    {
        public int world_area_id;
        public int number;
        public int world_city_id;
        public string name;
        public string summary;
        public int element;
        public string reward;
        public string reward_hard;
        /// <summary>
        /// Normal and hard quests are kept in separate arrays and have separate reward strings.
        /// </summary>
        public QuestDataContainer[] normal_list;
        public QuestDataContainer[] hard_list;

        public WorldAreaContainer()
        {
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }

    public class WorldCityContainer
    {
        public int world_city_id;
        public string name;

        public WorldCityContainer()
        {
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
