/*
 * Fills one badge list entry and decides whether it can be tapped in the active mode. Set stores
 * the badge and its Param, fills the icon and labels, sets the frame and lock sprites, and shows
 * either the equipped card's face icon or a not-equipped state. It wires the key icon to a protect
 * toggle unless sale mode is on. The power-up, sale and remove checks then run in that order, and
 * each may set an alert. Any alert shows a shadow with the message and disables the collider and
 * tap; otherwise a tap plays a sound and reports Param.m_UserBadgeId. The toggle asks in a popup,
 * sends UpdateBadgeLock and, on reply, updates protect and the icons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class BadgeNode : MonoBehaviour
{
    [SerializeField]
    private ItemIconBase_v2 MyBadge;

    private FaceIcon m_FaceIcon;

    private Dictionary<string, UISprite> m_Sprites;
    private Dictionary<string, UILabel> m_Labels;
    private Dictionary<string, OnClickCallAction> m_Clicks;

    /// <summary>
    /// Holds the mode flags and the id the tap reports; SetAction reads m_UserBadgeId from here,
    /// not the badge's user_badge_id.
    /// </summary>
    private BadgeNode.Param m_Param;
    /// <summary>
    /// Kept after Set returns because the key tap and the lock request read and change its protect
    /// value.
    /// </summary>
    private UserBadgeContainer m_BadgeData;

    void Awake()
    {
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
    }

    /// <summary>
    /// バッジ情報のインスタンス化
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static BadgeNode GetInstance(Transform parent)
    {
        // バッジフレームのインスタンス化
        string path = "Prefabs/MyPage/Other/BadgeNode";
        BadgeNode prefab = Resources.Load<BadgeNode>(path);
        BadgeNode instance = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);

        // 親変更
        if (parent != null)
        {
            instance.transform.SetParent(parent, false);
        }

        return instance;
    }

    /// <summary>
    /// セット
    /// </summary>
    public void Set(UserBadgeContainer badge, BadgeNode.Param param, System.Action<long> click = null)
    {
        m_BadgeData = badge;
        m_Param = param;

        // バッジ情報
        MyBadge.Set(m_BadgeData);

        // バッジ名
        m_Labels["BadgeName"].text = m_BadgeData.badge_name;

        // バッジ情報
        m_Labels["BadgeInfo"].text = m_BadgeData.badge_text;

        // バッジ強化数値
        m_Labels["BadgePower"].text = m_BadgeData.power.ToString();

        // バッジ種類
        m_Labels["BadgeRarity"].text = MyPageData.GetBadgeRarityName(m_BadgeData.rarity);

        // 保護
        SetSaleReserve(m_Param.m_IsSaleReserve);

        UpdateLockIcon();

        // カードフレームの作成
        if (m_FaceIcon == null)
        {
            // Parented under Frame and given CardFrame's local position and scale, so it sits
            // where the placeholder frame does. Created only on the first Set.
            m_FaceIcon = FaceIcon.GetInstance(m_Sprites["Frame"].transform);
            m_FaceIcon.transform.localPosition = m_Sprites["CardFrame"].transform.localPosition;
            m_FaceIcon.transform.localScale = m_Sprites["CardFrame"].transform.localScale;
        }

        // A user_card_id of -1 means the badge is not equipped.
        if (m_BadgeData.user_card_id == -1)
        {// 未装備
            m_Sprites["CardFrame"].gameObject.SetActive(true);
            m_FaceIcon.gameObject.SetActive(false);
            m_Labels["NoneEquipLabel"].text = "未装備";
        }
        else
        {
            m_Sprites["CardFrame"].gameObject.SetActive(false);
            // When no card is found for the id, the face icon is hidden and the label stays empty,
            // so neither a card nor "未装備" is shown.
            UserDetailCardContainer container = dataContainer.getUserCardContainer(m_BadgeData.user_card_id);
            m_Labels["NoneEquipLabel"].text = string.Empty;

            if (container != null)
            {
                m_FaceIcon.gameObject.SetActive(true);
                m_FaceIcon.m_Depth = 2;
                m_FaceIcon.Set(container);
                m_FaceIcon.SetCollider(false);
            }
            else
            {// 不明なカード（カード情報が取得できなかった場合）
                m_FaceIcon.gameObject.SetActive(false);
            }
        }

        // 鍵アイコン（キー）
        if (m_Param.m_SaleMode)
        {// 売却モード時（保護状態の変更が出来ない）
            // An empty action rather than null, so the key does nothing while selling.
            m_Clicks["KeyIcon"].m_Action = () => {};
        }
        else
        {
            m_Clicks["KeyIcon"].m_Action = () =>
            {
                // The new state is the opposite of protect. Protect 0 plays the tap sound and asks
                // to lock; any other value plays the cancel sound and asks to unlock.
                if (m_BadgeData.protect == 0)
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                else
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

                BadgeLock((m_BadgeData.protect == 0));
            };
        }

        // バッジ毎のタップ動作設定
        string alert = string.Empty;

        // 強化モード
        if (m_Param.m_PowerUpMode)
        {
            // タップ不可バッジ
            if (m_BadgeData.badge_id >= 10 && m_BadgeData.badge_id <= 14)
            {// 部位固有バッジ

                // 強化MAX　タップ不可
                if (m_BadgeData.power >= m_BadgeData.power_max)
                {
                    // Badge ids 10 to 14 are blocked when power has reached power_max. Every other
                    // badge is blocked at rarity 5 or above.
                    alert = "MAXのため強化できません。";
                }
            }
            else
            {// ランク固有・固有

                // 強化MAX　タップ不可
                if (m_BadgeData.rarity >= 5)
                {
                    alert = "MAXのため強化できません。";
                }
            }
        }

        // 売却モード
        if (m_Param.m_SaleMode)
        {
            // 装備中
            if (m_BadgeData.user_card_id != -1)
            {
                // Sale mode is checked after power-up mode, so its message replaces an earlier one
                // when both are set, and remove mode can replace it in turn. Equipped is tested
                // before protected, so an equipped, protected badge shows the equipped message.
                alert = "装備中のため売却できません。";
            }
            else if (m_BadgeData.protect == 1)
            {// 保護中はタップ不可
                alert = "保護中のため売却できません。";
            }
        }

        // 装備解除
        if (m_Param.m_RemoveMode)
        {
            // 装備中
            if (m_BadgeData.user_card_id == -1)
            {
                alert = "装備されていません。";
            }
        }

        // タップ動作設定
        ButtonCollider bc = m_Sprites["Frame"].gameObject.GetComponent<ButtonCollider>();
        // An empty alert means no mode blocked the entry, so it keeps its collider and the
        // caller's tap.
        if (string.IsNullOrEmpty(alert))
        {
            // 通常
            m_Sprites["Shadow"].gameObject.SetActive(false);
            bc.Set(true);
            SetAction(click);
        }
        else
        {
            // タップ不可
            m_Sprites["Shadow"].gameObject.SetActive(true);
            bc.Set(false);
            m_Labels["ShadowMessage"].text = alert;
            // An empty lambda rather than null, so tapping a blocked entry does nothing.
            SetAction((long id) => { });
        }
    }

    public void SetSaleReserve(bool is_reserve)
    {
        // is_reserve picks one of two frame sprites; it is also public, so callers can change the
        // frame later without calling Set again.
        m_Sprites["Frame"].spriteName = (is_reserve ? "tx_c_frame4" : "tx_c_frame3");
    }


    // バッジ保護
    private void BadgeLock(bool is_lock)
    {
        // 再使用可能
        System.Action func = null;
        // func is declared before it is assigned, so the lambda can pass itself to
        // PopupError.GetHandler for the failure case.
        func = () =>
        {
            WaitIcon.Go(0.8f);

            dataContainer.Cm.setTask
                (
                    dataContainer.Con.UpdateBadgeLock(is_lock ? 1 : 0, m_BadgeData.user_badge_id, (UpdateBadgeLockResponse res) =>
                    {
                        // 通信画面停止
                        WaitIcon.Stop();

                        dataContainer.Cm.finish();

                        Debug.Log("UpdateBadgeLock Complete.\n");

                        // 変更情報反映
                        m_BadgeData.protect = is_lock ? 1 : 0;
                        // protect and the icons change only here, after the server has replied, so
                        // a failed request leaves the entry as it was.
                        UpdateLockIcon();

                        new PopupMessage.Builder()
                        .setTitle("完了")
                        .setText("[ff0000]" + m_BadgeData.badge_name + (is_lock ? "\n[000000]を保護しました。" : "\n[000000]の保護を解除しました。"))
                        .addButton(PopupButton.typeClose).open();
                    }
                    , PopupError.GetHandler(func) // 失敗
                    , () => { } // 成功
                    , WaitIcon.Progress
                    )
                );
        };

        PopupMessage.Builder builder = new PopupMessage.Builder();

        // バッジ情報
        builder.setText("[ff0000]" + m_BadgeData.badge_name
        + (is_lock ? "\n[000000]を保護しますか？" : "\n[000000]の保護を解除しますか？"));

        builder.addButton(PopupButton.typeNo)
               .addButton(PopupButton.typeYes, (PopupMessage x) =>
               {
                   // Only the Yes button is given an action, and it sends the request through
                   // func.
                   x.delayClose();
                   func();
               });

        builder.open();
    }

    // 保護アイコン更新
    private void UpdateLockIcon()
    {
        // protect 0 selects the unlocked sprites; any other value selects the locked ones.
        // MakePixelPerfect follows because the two message sprites are swapped in place.
        m_Sprites["KeyIcon"].spriteName = (m_BadgeData.protect == 0 ? "tx_c_unlock" : "tx_c_lock");
        m_Sprites["KeyMessage"].spriteName = (m_BadgeData.protect == 0 ? "tx_m_badge_block_no" : "tx_m_badge_block");
        m_Sprites["KeyMessage"].MakePixelPerfect();
    }

    // タップ動作設定
    private void SetAction(System.Action<long> click)
    {
        // With a null click the tap plays no sound and does nothing.
        System.Action tap_action = () =>
        {
            if (click != null)
            {
                // 通常タップ音
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                click(m_Param.m_UserBadgeId);
            }
        };

        m_Clicks["Frame"].m_Action = tap_action;
    }

    // バッジ情報を設定するパラメータ
    public class Param
    {
        public bool m_RemoveMode;// 解除モード
        public bool m_PowerUpMode;// 強化モード
        public bool m_SaleMode;// 売却モード

        /// <summary>
        /// Starts at -1 unless the caller sets it; this is the id passed to the tap callback.
        /// </summary>
        public long m_UserBadgeId;

        /// <summary>
        /// The constructor does not set this, so it keeps the bool default of false.
        /// </summary>
        public bool m_IsSaleReserve;

        public Param()
        {
            m_RemoveMode = false;
            m_PowerUpMode = false;
            m_SaleMode = false;
            m_UserBadgeId = -1;
        }
    }
}

/// バッジロック解除
namespace CalreTo.LordeNo
{
    public class UpdateBadgeLockResponse
    {
        public int Rescode
        {
            get;
            set;
        }
        
        public int IsLock
        {
            get;
            set;
        }
        
        public override string ToString ()
        {
            // Produces text of the form {"rescode":…,"is_lock":…} by joining the two property
            // strings with commas.
            string[] propertyStrings = new string[]{
                "\"rescode\":" + this.Rescode.ToJson(),
                "\"is_lock\":" + this.IsLock.ToJson()
            };
            
            return "{" + string.Join(",", propertyStrings) + "}";
        }
        
        public static UpdateBadgeLockResponse Parse (string json)
        {
            // Converts the text to JsonData with LitJson, then hands it to the JsonData overload.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        
        public static UpdateBadgeLockResponse Parse (LitJson.JsonData jsonData)
        {
            return jsonData.Create((UpdateBadgeLockResponse)null);
        }
    }
}
