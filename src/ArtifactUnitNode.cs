/*
 * Shows one unit card as a small tile. ViewUnit fills the class and type icons, the rarity stars
 * and the awakening marks from a card record, and Update then asks LoadImage for the card art
 * every frame. Hide turns all those visuals off and stores the action that a tap runs. The image
 * cache is a static field of CardSmall, so the first _Set creates one instance that every tile
 * shares.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson.CalreTo;
using CalreTo.LordeNo;

public class ArtifactUnitNode : CardSmall {
    /// <summary>
    /// Action run by OnClick. It is set only through Hide, so a tile shown with ViewUnit alone
    /// keeps whatever Hide last stored.
    /// </summary>
    Action m_Click;
    private string[] m_StatusBase = new string[8];
    private string[] m_StatusUp = new string[8];

    /// <summary>
    /// Passing null leaves OnClick with nothing to run, so a tap then plays no sound either.
    /// </summary>
    public void Hide(Action click = null) {
        m_Click = click;

        //非表示にする
        m_CardImage.gameObject.SetActive(false);
        m_JobSprite.gameObject.SetActive(false);
        m_TypeIconSprite.gameObject.SetActive(false);
        for (int i = 0; i < m_StarSprites.Length; i++) {
            m_StarSprites[i].gameObject.SetActive(false);
        }
        m_EvoFrameSprite.gameObject.SetActive(false);
        for (int i = 0; i < m_EvoIconSprites.Length; i++) {
            m_EvoIconSprites[i].gameObject.SetActive(false);
        }
        MySublimationObject.SetActive(false);
    }

    public void ViewUnit(UserDetailCardContainer param) {
        if (param == null) return;

        _Set(param);
    }

    /// <summary>
    /// The cache is created only once across all CardSmall tiles because the field is static. Later
    /// calls reuse that instance and its capacity of 100.
    /// </summary>
    private void _Set(UserDetailCardContainer param) {
        if (param == null) return;
        if (m_CacheManager == null) {
            //名前は固定
            ResourceCacheManager orig = Resources.Load<ResourceCacheManager>("Prefabs/MyPage/Utility/ResourceCacheManager");
            CardSmall.m_CacheManager = Instantiate(orig);
            CardSmall.m_CacheManager.CacheCapacity = 100;
        }

        m_Param = param;

        m_CardImage.gameObject.SetActive(true);
        UnitStatsuID = m_Param.user_card_id;

        Debug.Log("card user id " + m_Param.user_id);


        // When the card number changes, resetting m_LastLoadImageID to -1 and clearing the texture
        // drops the previous card's art. The load itself is left to LoadImage, which Update calls
        // each frame.
        if (m_LastLoadImageID != m_Param.cardno) {
            //ユニット画像はキャッシュにまかせて常にロード処理をおこなう
            m_LastLoadImageID = -1;
            m_CardImage.mainTexture = null;
        }

        //クラス アイコン
        m_JobSprite.gameObject.SetActive(true);
        m_JobSprite.spriteName = MyPageData.GetElementIconName(m_Param.elementType);

        m_TypeIconSprite.gameObject.SetActive(true);
        m_TypeIconSprite.spriteName = MyPageData.GetArmyIconName(m_Param.army_type);

        Debug.Log(" mypagedata last page " + dataContainer.QuestTypeID);
        Debug.Log(" data container isStory " + dataContainer.IsStoryQuest);

        //レアリティ
        SetStarIcon(m_Param.rarity);
        //覚醒状態
        SetEvoIcon(m_Param.evo_lv, m_Param.evo_max);
    }
    
    /// <summary>
    /// Shows rarity+1 stars, hides the rest, and right-aligns the shown ones in 15-unit steps
    /// ending at x = 0. For rarity 2, stars 0, 1 and 2 go to x = -30, -15 and 0, and their y and z
    /// stay as they were.
    /// </summary>
    private void SetStarIcon(int rarity) {
        for (int i = 0; i < m_StarSprites.Length; i++) {
            var star_sprite = m_StarSprites[i];
            if (i < rarity + 1) {
                star_sprite.gameObject.SetActive(true);
                var lpos = star_sprite.transform.localPosition;
                var dis = (rarity - i) * 15f;
                star_sprite.transform.localPosition = new Vector3(-dis, lpos.y, lpos.z);
            } else {
                star_sprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs the base load, then shrinks the card image to 90 percent on x and y. Because Update
    /// calls this every frame, the scale is reapplied each frame.
    /// </summary>
    protected override void LoadImage(int card_no, int upgrade_level) {
        base.LoadImage(card_no, upgrade_level);
        //大きさ変更
        m_CardImage.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
    }

    private void OnClick() {
        if (m_Click != null) {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_Click();
        }
    }

    private void Awake() {
        if (m_LoadingList == null) {
            m_LoadingList = new List<GameObject>();
        }

        m_LongPress = gameObject.SafeGetComponent<OnLongPress>();
    }

    /// <summary>
    /// Has no effect until a record has been set through ViewUnit.
    /// </summary>
    void Update() {
        if (m_Param != null) {
            LoadImage(m_Param.cardno, m_Param.upgrade_level);
        }
    }
}
