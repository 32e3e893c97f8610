/*
 * Draws one damage-ranking row: face icon, name, damage number, damage bar, MVP mark and side
 * styling. Two Set overloads fill the row, one from a live battle unit and one from response data,
 * with the same steps. SetFaceIconColor tints the icon, and the duel view uses it to grey out dead
 * units.
 */
using UnityEngine;
using LitJson.CalreTo;

public class BattleMVPUnitNode : MonoBehaviour {

    public enum UNIT_TYPE {
        PLAYER,
        FRIEND,
        ENEMY,
    }

    [SerializeField]
    FaceIconBase_v2 MyFaceIconBase;
    [SerializeField]
    UILabel MyNameLabel;
    [SerializeField]
    AtlasNumber MyAtlasNumber;
    [SerializeField]
    UISlider MySlider;
    [SerializeField]
    GameObject MyMVPObject;
    [SerializeField]
    GameObject MyFriendObject;
    [SerializeField]
    UISprite MyFrameSprite;
    [SerializeField]
    UISprite MyGageSprite;


    /// <summary>
    /// Takes the icon from the unit's army parameters, using the absolute value of the image ID,
    /// and shows mTotalDamage.
    /// </summary>
    public void Set(UnitBase unitBase, string name, int maxDamage, UNIT_TYPE type, bool mvp)
    {
        MyFaceIconBase.Set (Mathf.Abs(unitBase.GetArmyParam().paramImageID), (int)unitBase.GetArmyParam().paramElementType, (int)unitBase.GetArmyParam().paramArmyType, unitBase.GetArmyParam().upgradeLevel);
        MyNameLabel.text = name;
        MyAtlasNumber.m_Value = unitBase.mTotalDamage;
        // Bar fill is this unit's damage over the side maximum. For example, 150 of 300 fills half
        // the bar.
        MySlider.value = unitBase.mTotalDamage / (float)maxDamage;
        MyMVPObject.SetActive(mvp);
        // The frame is changed only for MVP rows, so other rows keep the template's frame.
        if (mvp) {
            MyFrameSprite.spriteName = "tx_c_frame12_2";
        }

        // FRIEND shows the friend marker. ENEMY hides it and switches the bar to the enemy gauge
        // sprite.
        switch(type) {
        case UNIT_TYPE.PLAYER:
        MyFriendObject.SetActive(false);
            break;
        case UNIT_TYPE.FRIEND:
            MyFriendObject.SetActive(true);
            break;
        case UNIT_TYPE.ENEMY:
            MyFriendObject.SetActive(false);
            MyGageSprite.spriteName = "tx_c_damage_gage_enemy";
            break;
        }
    }

    /// <summary>
    /// Same steps as the unit overload, but the icon, damage and bar come from the card and damage
    /// of a FriendBattleData row.
    /// </summary>
    public void Set(BattleMVPManager.FriendBattleData unitBase, string name, int maxDamage, UNIT_TYPE type, bool mvp)
    {
        MyFaceIconBase.Set (Mathf.Abs(unitBase.card.card_id), unitBase.card.elementType, unitBase.card.army_type, unitBase.card.upgrade_level);
        MyNameLabel.text = name;
        MyAtlasNumber.m_Value = unitBase.damage;
        MySlider.value = unitBase.damage / (float)maxDamage;
        MyMVPObject.SetActive(mvp);
        if (mvp) {
            MyFrameSprite.spriteName = "tx_c_frame12_2";
        }

        switch(type) {
        case UNIT_TYPE.PLAYER:
            MyFriendObject.SetActive(false);
            break;
        case UNIT_TYPE.FRIEND:
            MyFriendObject.SetActive(true);
            break;
        case UNIT_TYPE.ENEMY:
            MyFriendObject.SetActive(false);
            MyGageSprite.spriteName = "tx_c_damage_gage_enemy";
            break;
        }
    }

    public void SetFaceIconColor(Color _color)
    {
        MyFaceIconBase.SetTintColor(_color);
    }
}
