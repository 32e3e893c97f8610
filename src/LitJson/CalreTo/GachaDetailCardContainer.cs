/*
 * Adds gacha display fields to the master card data: five element values, skill upgrade arrays
 * with matching count fields, a second last_-prefixed set of card stats and texts, upgrade levels,
 * and an ability. ToJson turns the whole object into JSON through LitJson's JsonMapper. Clone
 * returns a shallow copy.
 */
using CalreTo.LordeNo;

namespace LitJson.CalreTo
{
    /// <summary>
    /// Deriving from MasterCardContainer lets an instance go wherever ProductNode.Set expects the
    /// base type. Set reads only inherited fields such as card_id, base_hp and gacha_rarity.
    /// </summary>
    public class GachaDetailCardContainer : MasterCardContainer
    {
        public int level;
        /// <summary>赤属性</summary>
        public int elementRed;
        /// <summary>青属性</summary>
        public int elementBlue;
        /// <summary>緑属性</summary>
        public int elementGreen;
        /// <summary>黄属性</summary>
        public int elementYellow;
        /// <summary>紫属性</summary>
        public int elementPurple;
        /// <summary>アップするスキルレベルの一覧</summary>
        public UpgradeSkillContainer[] upgrade_skill;
        /// <summary>
        /// This count is a plain field and is not computed from upgrade_skill anywhere in this
        /// class, so whoever fills the object sets the two separately.
        /// </summary>
        public int _upgrade_skill_count;
        /// <summary> level</summary>
        public int last_lv = 0;
        /// <summary> hp</summary>
        public int last_hp = 0;
        /// <summary> attack</summary>
        public int last_atk = 0;
        /// <summary> defense</summary>
        public int last_def = 0;
        /// <summary> card_id</summary>
        public int last_card_id;
        /// <summary> cardno</summary>
        public int last_cardno;
        /// <summary> card_summary</summary>
        public string last_card_summary;
        /// <summary> voice_id</summary>
        public int last_voice_id;
        /// <summary> rarity</summary>
        public short last_rarity;
        /// <summary> gacha_rarity</summary>
        public short last_gacha_rarity;
        /// <summary> critical</summary>
        public int last_critical;
        /// <summary> base_hp</summary>
        public int last_base_hp;
        /// <summary> base_attack</summary>
        public int last_base_attack;
        /// <summary> base_defense</summary>
        public int last_base_defense;
        /// <summary> growth_type</summary>
        public short last_growth_type;
        /// <summary> leader_skill_id</summary>
        public int last_leader_skill_id;
        /// <summary> skill_id</summary>
        public int last_skill_id;
        /// <summary> elementType</summary>
        public int last_elementType;
        /// <summary>赤属性</summary>
        public int last_elementRed;
        /// <summary>青属性</summary>
        public int last_elementBlue;
        /// <summary>緑属性</summary>
        public int last_elementGreen;
        /// <summary>黄属性</summary>
        public int last_elementYellow;
        /// <summary>紫属性</summary>
        public int last_elementPurple;
        /// <summary>攻撃速度</summary>
        public float last_attackSpeed;
        /// <summary>進化X方向オフセット</summary>
        public float last_evoOffsetX;
        /// <summary>進化Y方向オフセット</summary>
        public float last_evoOffsetY;
        /// <summary>スキル名</summary>
        public string last_skill_name;
        /// <summary>スキル内容</summary>
        public string last_skill_summary;
        /// <summary>スキルコスト</summary>
        public int last_skill_cost;
        /// <summary>リーダー特性名</summary>
        public string last_leader_skill_name;
        /// <summary>リーダー内容</summary>
        public string last_leader_skill_summary;
        /// <summary>レアリティ名</summary>
        public string last_rarity_name;
        /// <summary>売却価格</summary>
        public int last_sell_price;
        /// <summary>コスト</summary>
        public int last_cost;
        /// <summary>初期SP</summary>
        public int last_sp;
        /// <summary>最大Lv</summary>
        public int last_max_level;
        /// <summary>最大解放枠数</summary>
        public int last_awake_max;
        /// <summary>
        /// Field initializers give 0 here, and give -1 to max_bundle_id and card_ability_id,
        /// whenever nothing else assigns a value.
        /// </summary>
        public int upgrade_level = 0;
        public int max_upgrade_level = 0;
        public int max_bundle_id = -1;
        /// <summary>赤属性</summary>
        public int upgrade_elementRed;
        /// <summary>青属性</summary>
        public int upgrade_elementBlue;
        /// <summary>緑属性</summary>
        public int upgrade_elementGreen;
        /// <summary>黄属性</summary>
        public int upgrade_elementYellow;
        /// <summary>紫属性</summary>
        public int upgrade_elementPurple;
        /// <summary>アップするスキルレベルの一覧</summary>
        public UpgradeSkillContainer[] max_upgrade_skill;
        /// <summary>
        /// Like _upgrade_skill_count, this is set apart from the max_upgrade_skill array it sits
        /// beside.
        /// </summary>
        public int _max_upgrade_skill_count;
        /// <summary>アビリティID</summary>
        public int card_ability_id = -1;
        /// <summary>アビリティ名</summary>
        public string card_ability_name;
        /// <summary>アビリティ内容</summary>
        public string card_ability_summary;
        /// <summary>
        /// JsonMapper.ToJson writes the public fields, including those inherited from
        /// MasterCardContainer. GetGachaLineupResponse.ToString places each result inside its
        /// gacha_list array.
        /// </summary>
        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
        /// <summary>
        /// MemberwiseClone copies each field by value. The clone therefore shares the upgrade_skill
        /// and max_upgrade_skill arrays with the original: editing an element shows in both, but
        /// assigning a new array to one does not.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
