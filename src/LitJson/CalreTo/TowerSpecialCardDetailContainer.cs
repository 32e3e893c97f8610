/*
 * View flag, gacha id and two special values for a tower special card. ToJson serialises the
 * public fields by name through JsonMapper.
 */
using LitJson;

namespace LitJson.CalreTo
{
    public class TowerSpecialCardDetailContainer
    {
        // カード閲覧フラグ
        public int is_view;

        // ガチャID
        public int gacha_id;

        // スペシャル要素1
        public int special_value1;

        // スペシャル要素2
        public int special_value2;


        public TowerSpecialCardDetailContainer ()
        {
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
