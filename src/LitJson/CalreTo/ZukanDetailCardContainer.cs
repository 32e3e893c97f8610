/*
 * Card detail record that extends the master card data with level, awakening, upgrade, element,
 * favourite and ability fields. BattleMVPManager builds one from each duel history card and reads
 * card_id, card_name, elementType, army_type and upgrade_level to draw a row.
 */
namespace LitJson.CalreTo {
    public class ZukanDetailCardContainer : MasterCardContainer {
        public int level;
        public int awake;
        public int upgrade_level;
        public int max_upgrade_level;
        public int bundle_id;
        public UpgradeSkillContainer[] upgrade_skill;
        public int elementRed;
        public int elementBlue;
        public int elementGreen;
        public int elementYellow;
        public int elementPurple;
        public int favorite_exp;
        public int favorite_lv;
        public int favorite_exp_max;
        public int favorite_lv_max;
        public int card_ability_id;
        public string card_ability_name;
        public string card_ability_summary;
        /// <summary>
        /// Defaults: no upgrade levels, and bundle_id -1.
        /// </summary>
        public ZukanDetailCardContainer() {
            upgrade_level = 0;
            max_upgrade_level = 0;
            bundle_id = -1;
        }
        public string ToJson() {
            return base.ToJson();
        }
        /// <summary>
        /// The copy is shallow, so upgrade_skill is shared with the source object.
        /// </summary>
        public object Clone() {
            return MemberwiseClone();
        }
    }
}
