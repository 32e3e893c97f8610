/*
 * Loads the tower reward popup prefab and passes the two messages, the presents, the optional
 * callback and two fixed 0.8 values to the inherited _Open.
 */
using UnityEngine;
using CalreTo.LordeNo;

public class TowerRewardCheckWindow : RewardBaseWindow {
    public static void Open( string message1, string message2, LitJson.CalreTo.PresentContainer[] datalist, System.Action complete=null ){
        PopupBase.load<TowerRewardCheckWindow>("Prefabs/MyPage/Tower/TowerRewardCheckWindow")._Open( message1, message2, datalist, complete, 0.8f, 0.8f );
    }
}
