/*
 * Level, unlock condition and clear flag for one tower map. ToJson serialises these public fields
 * by name through JsonMapper.
 */
using LitJson;

namespace LitJson.CalreTo
{
    public class TowerMapContainer
    {
        // マップlevel
        public int map_level;

        // マップの解放条件
        public int map_condetion;

        // マップクリア判定
        public int is_clear;

        public TowerMapContainer ()
        {
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
