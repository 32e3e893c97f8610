/*
 * One cell of a tower grid: coordinates, image, number, type, treasure kind and rewards. ToJson
 * passes the whole object to JsonMapper, so the public field names become the JSON keys.
 */
using LitJson;

namespace LitJson.CalreTo
{
    public class TowerGridListContainer
    {
        // グリッド座標x
        public int x;

        // グリッド座標y
        public int y;

        // 画像名
        public string img;

        // グリッド番号
		public int grid_num;

        // グリッドタイプ
		public int grid_type;
		
        // 宝箱の種類
		public int treasure_type;

		//　報酬リスト
		public PresentContainer[] reward_list;

        public TowerGridListContainer ()
        {
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
