/*
 * Holds a card's user ID and HP, and serializes the whole object to JSON through LitJson's
 * JsonMapper.
 */
using UnityEngine;

namespace LitJson.CalreTo {
    public class TowerCardStatusContainer {
        public long user_card_id;
        public int hp;

        public TowerCardStatusContainer() {
        }
        
        public string ToJson() {
            string rtnString = JsonMapper.ToJson(this);
            return rtnString;
        }
    }
}
