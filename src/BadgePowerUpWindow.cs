/*
 * Runs a popup for powering up a badge by spending composition items. Open loads the window,
 * creates a badge effect under the frame and fetches item data from the server, after which
 * UpdateView fills the labels and binds the buttons. Plus and minus change the item count in steps
 * of m_UseItemAmount and refresh the preview power, quality and warning. Confirm sends the
 * composition request and plays the level-up effect with the buttons locked. Update restores the
 * view when the animator reaches the after state, and closing runs the optional callback and
 * destroys the effect.
 */
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BadgePowerUpWindow : PopupStackable
{
    #region SerializeField
    [SerializeField] private List<UISprite> m_Sprites = new List<UISprite>();
    [SerializeField] private UISprite m_Frame = null;
    [SerializeField] private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
    [SerializeField] private ButtonCollider m_Confine;
    [SerializeField] private ButtonCollider m_Return;
    [SerializeField] private List<ButtonCollider> m_ButtonColl = new List<ButtonCollider>();
    [SerializeField] private BadgeAnimManager m_PrefabEffect;
    #endregion
    /// <summary>
    /// Badges with an id at or above this spend five items per power-up step instead of one.
    /// </summary>
    private const int TRUE_BADGE_ID = 5;

    /// <summary>
    /// Items spent per step. m_UsedItemNum is normally this times m_PowerUpCount, unless it has
    /// been capped by the server maximum.
    /// </summary>
    private int m_UseItemAmount = 1;
    private BadgeAnimManager m_Effect;
    private Animator m_EffectAnimator;
    private UserBadgeContainer m_UserBadgeParam;
    private int m_UsedItemNum = 0;
    private int m_PowerUpCount = 0;
    /// <summary>
    /// Set while the level-up animation plays, and Update polls for its end.
    /// </summary>
    private bool isEffectPlay = false;
    private Action m_ConfineAction = null;

    /// <summary>
    /// Filled in Awake. UpdateView and the button handlers index these by fixed keys such as
    /// "PlusButton" and "CostNumLabel".
    /// </summary>
    private Dictionary<string, OnLongPress> m_LongPress;
    private Dictionary<string, UILabel> m_Labels;

    public static void Open(UserBadgeContainer badge, Action confine_act = null)
    {
        BadgePowerUpWindow instance = PopupBase.load<BadgePowerUpWindow>("Prefabs/Frontmost/BadgePowerUpWindow");
        instance._Open(badge, confine_act);
    }

    private void _Open(UserBadgeContainer badge, Action confine_act)
    {
        // A null badge returns before any state is set.
        if (badge == null)
            return;
        // The effect is created once per window and destroyed in close.
        if (m_Effect == null)
        {
            m_Effect = Instantiate(m_PrefabEffect);
            m_Effect.transform.parent = m_Frame.transform;
            m_Effect.transform.localPosition = Vector3.zero;
            m_Effect.transform.localScale = Vector3.one;
        }
        m_UserBadgeParam = badge;
        m_ConfineAction = confine_act;
        m_Effect.gameObject.SetActive(false);
        // The window stays hidden until the item request completes and UpdateView activates it.
        gameObject.SetActive(false);

        isEffectPlay = false;
        m_UsedItemNum = 0;

        if (m_UserBadgeParam.badge_id >= TRUE_BADGE_ID)
        {
            m_UseItemAmount = 5;
        }
        else
        {
            m_UseItemAmount = 1;
        }

        m_Effect.gameObject.SetActive(true);
        m_EffectAnimator = m_Effect.GetComponent<Animator>();
        if (m_EffectAnimator == null)
            return;

        m_EffectAnimator.Play("ani_badge_before");
        // The icon index comes from _ArtifactRarity. Both sides show the current badge until a
        // power-up succeeds.
        string beofreName = GameConst.ArtifactCollectionDictionary[(int)m_UserBadgeParam.badge_id].IconTextureNames[_ArtifactRarity(m_UserBadgeParam.rarity)];
        m_Effect.Set(beofreName, beofreName);

        GetPowerUpItemList();
    }

    private void GetPowerUpItemList()
    {
        Action badge_composition_item = null;
        // The lambda refers to itself so the error handler can rerun the same request.
        badge_composition_item = () =>
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetBadgeCompositionItem(m_UserBadgeParam.user_badge_id, (res) =>
            {
                Debug.Log("GetBadgeCompositionItem Complete.\n");
                // Only the first entry of the returned item list is used.
                dataContainer.BadgeCompositionItem = res.BadgeItemList[0];
                dataContainer.BadgeCompositionItemMaxNum = res.MaxNum;
                dataContainer.Cm.finish();
                WaitIcon.Stop();
                UpdateView();
                SetScaleUpWindow();
            }, PopupError.GetHandler(badge_composition_item),
            () => { },
            WaitIcon.Progress
            ));
        };
        badge_composition_item();
    }

    /// <summary>
    /// Rebuilds every label and rebinds every click action from the current state. It runs after
    /// the first fetch and again after each power-up effect ends, so each run replaces the handlers
    /// rather than adding to them.
    /// </summary>
    private void UpdateView()
    {
        gameObject.SetActive(true);
        m_Labels["BadgeName"].text = m_UserBadgeParam.badge_name;

        m_Labels["BeforeParamLabel"].text = m_UserBadgeParam.power.ToString();
        m_Labels["BeforeQuorityLabel"].text = MyPageData.GetBadgeRarityName(m_UserBadgeParam.rarity);

        float afterPower = GetAfterPower();
        m_Labels["AfterParamLabel"].text = afterPower.ToString();
        m_Labels["AfterQuorityLabel"].text = GetAfterQuority();

        // At rarity 5 the owned count shows zero, and the item name and icon are cleared.
        if (m_UserBadgeParam.rarity != 5)
        {
            m_Labels["PossNumLabel"].text = dataContainer.BadgeCompositionItem.count.ToString();
        }
        else
        {
            m_Labels["PossNumLabel"].text = "0";
        }

        m_Labels["CostNumLabel"].text = "[ffc660]" + m_UsedItemNum.ToString() + "[-]";
        if (m_UserBadgeParam.rarity != 5)
        {
            m_Labels["ItemNameLabel"].text = dataContainer.BadgeCompositionItem.item_name;
        }
        else
        {
            m_Labels["ItemNameLabel"].text = string.Empty;
        }
        SetWarning(m_UserBadgeParam.rarity);

        m_Sprites[0].gameObject.SetActive(false);

        if (m_UserBadgeParam.rarity != 5)
        {
            int itemId = dataContainer.BadgeCompositionItem.item_id;
            m_Sprites[2].gameObject.SetActive(true);
            // The item id is zero-padded to three digits, so 7 gives tx_i_item007.
            m_Sprites[2].spriteName = "tx_i_item" + itemId.ToString("D3");
            m_Sprites[2].MakePixelPerfect();
            m_Sprites[2].transform.localScale = Vector3.one * 0.7f;
        }
        else
        {
            m_Sprites[2].gameObject.SetActive(false);
        }
        // m_Click entries: 0 confirms, 1 and 2 are the plus and minus taps, and 3 closes.
        m_Click[0].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            Action composition_badge = null;
            composition_badge = () =>
            {
                WaitIcon.Go(0.8f);
                dataContainer.Cm.setTask(dataContainer.Con.CompositionBadge(m_UserBadgeParam.user_badge_id, m_UsedItemNum, (CompositionBadgeRes) =>
                {
                    if (CompositionBadgeRes.Rescode == 0)
                    {
                        dataContainer.UserBadgeList = CompositionBadgeRes.UserBadgeList.ToArray();
                        dataContainer.UserCardList = CompositionBadgeRes.UserCardList.ToArray();
                        dataContainer.UserItemList = CompositionBadgeRes.UserItemList.ToArray();
                        dataContainer.BadgeCompositionItem = CompositionBadgeRes.BadgeItemList[0];
                        dataContainer.BadgeCompositionItemMaxNum = CompositionBadgeRes.MaxNum;

                        Debug.Log("CompositionBadge Complete.\n");

                        // Read before the badge is replaced so the effect can show the old icon
                        // changing into the new one.
                        int beforeRarity = m_UserBadgeParam.rarity;

                        // バッジ情報更新
                        for (int i = 0; i < dataContainer.UserBadgeList.Length; i++)
                        {
                            // If no entry matches the id, the old badge data stays in use.
                            if (m_UserBadgeParam.user_badge_id == dataContainer.UserBadgeList[i].user_badge_id)
                            {
                                m_UserBadgeParam = dataContainer.UserBadgeList[i];
                                break;
                            }
                        }

                        int afterRarity = m_UserBadgeParam.rarity;

                        string beforeName = GameConst.ArtifactCollectionDictionary[(int)m_UserBadgeParam.badge_id].IconTextureNames[_ArtifactRarity(beforeRarity)];
                        string afterName = GameConst.ArtifactCollectionDictionary[(int)m_UserBadgeParam.badge_id].IconTextureNames[_ArtifactRarity(afterRarity)];
                        m_Effect.Set(beforeName, afterName);
                        m_EffectAnimator.Play("ani_badge_lvup");
                        isEffectPlay = true;
                        m_UsedItemNum = 0;
                        m_PowerUpCount = 0;
                        // All buttons stay disabled until Update sees the after state.
                        m_ButtonColl[0].Set(false);
                        m_ButtonColl[1].Set(false);
                        m_Confine.Set(false);
                        m_Return.Set(false);

                        // SE再生
                        CommonAudio.PlaySE(CommonAudio.SE.UNIT_LVUP);
                    }
                    else
                    {
                        Debug.Log("CompositionBadge Error");
                    }
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();
                },
                PopupError.GetHandler(composition_badge),
                () => { },
                WaitIcon.Progress));
            };
            composition_badge();
        };

        // Long presses pass true, so a step that cannot proceed plays no cancel sound.
        m_LongPress["PlusButton"].reAction = () => SetPlusButton(true);

        m_Click[1].m_Action = () => SetPlusButton(false);

        m_LongPress["MinusButton"].reAction = () => SetMinusButton(true);

        m_Click[2].m_Action = () => SetMinusButton(false);


        m_Click[3].m_Action = () =>
        {
            close();
        };

        UpdateButtonColl();

    }

    /// <summary>
    /// Adds one step, then undoes it if it exceeds the owned items, or caps it at the server
    /// maximum. With five per step, 12 owned and max 20, the third press gives 15, which is over
    /// 12, so it falls back to 10. With 50 owned and max 12, the third press gives 12 with the step
    /// count back at 2.
    /// </summary>
    private void SetPlusButton(bool longPress)
    {
        // The sound only reflects whether a step is possible; the count below changes either way.
        if (m_UsedItemNum < dataContainer.BadgeCompositionItemMaxNum && dataContainer.BadgeCompositionItemMaxNum != 0
                        && m_UsedItemNum < dataContainer.BadgeCompositionItem.count && dataContainer.BadgeCompositionItem.count != 0)
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        }
        else
        {
            if (!longPress)
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        }

        m_PowerUpCount++;
        m_UsedItemNum = m_UseItemAmount * m_PowerUpCount;

        if (m_UsedItemNum > dataContainer.BadgeCompositionItem.count)
        {
            m_PowerUpCount--;
            m_UsedItemNum = m_UseItemAmount * m_PowerUpCount;
        }
        else if (m_UsedItemNum > dataContainer.BadgeCompositionItemMaxNum)
        {
            m_PowerUpCount--;
            m_UsedItemNum = dataContainer.BadgeCompositionItemMaxNum;
        }
        m_Labels["CostNumLabel"].text = "[ffc660]" + m_UsedItemNum.ToString() + "[-]";

        m_Labels["AfterParamLabel"].text = GetAfterPower().ToString();
        m_Labels["AfterQuorityLabel"].text = GetAfterQuority();
        SetWarning(m_UserBadgeParam.rarity);

        UpdateButtonColl();
    }

    /// <summary>
    /// Removes one step, and reaching zero or owning no items resets both counts. From the capped
    /// case above (12 used, step count 2), one press gives 5.
    /// </summary>
    private void SetMinusButton(bool longPress)
    {
        if (m_UsedItemNum > 0 && dataContainer.BadgeCompositionItem.count > 0)
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        }
        else
        {
            if (!longPress)
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        }

        m_PowerUpCount--;
        m_UsedItemNum = m_UseItemAmount * m_PowerUpCount;

        if (m_UsedItemNum <= 0 || dataContainer.BadgeCompositionItem.count <= 0)
        {
            m_PowerUpCount = 0;
            m_UsedItemNum = 0;
        }
        m_Labels["CostNumLabel"].text = "[ffc660]" + m_UsedItemNum.ToString() + "[-]";

        m_Labels["AfterParamLabel"].text = GetAfterPower().ToString();
        m_Labels["AfterQuorityLabel"].text = GetAfterQuority();
        SetWarning(m_UserBadgeParam.rarity);

        UpdateButtonColl();
    }

    private void SetScaleUpWindow()
    {
        appear();
    }

    /// <summary>
    /// Plus needs room under both the maximum and the owned count, and minus needs items chosen.
    /// Both are off at rarity 5.
    /// </summary>
    void UpdateButtonColl()
    {
        if (m_UsedItemNum < dataContainer.BadgeCompositionItemMaxNum
                        && m_UsedItemNum < dataContainer.BadgeCompositionItem.count
                        && m_UserBadgeParam.rarity != 5)
        {
            m_ButtonColl[0].Set(true);
        }
        else
        {
            m_ButtonColl[0].Set(false);

        }

        if (m_UsedItemNum > 0 && dataContainer.BadgeCompositionItem.count > 0 && m_UserBadgeParam.rarity != 5)
        {
            m_ButtonColl[1].Set(true);
        }
        else
        {
            m_ButtonColl[1].Set(false);
        }
    }


    /// <summary>
    /// Each step adds 0.5 and the division is integer, so a capped remainder adds nothing. With
    /// power 5, 12 used and five per step, 12/5 is 2, giving 6.
    /// </summary>
    private float GetAfterPower()
    {
        return m_UserBadgeParam.power + 0.5f * (m_UsedItemNum / m_UseItemAmount);
    }

    /// <summary>
    /// Bands are 16 and up, 11 and up, 6 and up, and below 6. Power 6 falls in the third band.
    /// </summary>
    private string GetAfterQuority()
    {
        float afterPower = GetAfterPower();
        if (afterPower >= 16)
        {
            return "極良";
        }
        else if (afterPower >= 11)
        {
            return "特良";
        }
        else if (afterPower >= 6)
        {
            return "良";
        }
        else
        {
            return "並";
        }
    }

    /// <summary>
    /// Only rarities 2 to 4 can enable confirm, and only when at least one item is chosen and
    /// enough are owned; the power-cap warning still enables it. Rarity 5 shows a
    /// no-further-upgrade text, while lower rarities leave the warning text unchanged and confirm
    /// off.
    /// </summary>
    private void SetWarning(int rarity)
    {
        float afterPower = GetAfterPower();
        bool isActive = false;
        Debug.Log("rarity: " + rarity.ToString());
        if (rarity >= 2 && rarity <= 4)
        {

            if (dataContainer.BadgeCompositionItem.count < m_UsedItemNum)
            {
                m_Labels["Warning"].text = "素材が不足しています。";
            }
            else if (m_UsedItemNum < 1)
            {
                m_Labels["Warning"].text = string.Empty;
            }
            else if (afterPower >= ServerConst.BADGE_POWER[rarity + 1])
            {
                m_Labels["Warning"].text = "この素材ではこれ以上の強化はできません。";
                isActive = true;
            }
            else
            {
                m_Labels["Warning"].text = string.Empty;
                isActive = true;
            }
        }
        else if (rarity == 5)
        {
            m_Labels["Warning"].text = "これ以上の強化はできません。";
        }
        m_Confine.Set(isActive);
    }

    void Awake()
    {
        // These lookups must exist before UpdateView or any button handler runs.
        m_LongPress = MyPageUtility.ListupComponent<OnLongPress>(gameObject, false);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rarities 2 and below map to icon 0, 3 gives 1 and 5 gives 3.
    /// </summary>
    private int _ArtifactRarity(int rarity)
    {
        return ((rarity <= 2) ? 0 : (rarity - 2));
    }

    private void EscapeKeyAction()
    {
        // Escape closes the window only on Android or in the editor.
        if (Application.platform != RuntimePlatform.Android &&
           Application.platform != RuntimePlatform.WindowsEditor &&
           Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }

        if (WaitIcon.IsMoving())
        {
            return;
        }
        //Escキー
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Closing waits until the effect's current state has played through.
            if (m_EffectAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                return;
            close();
        }
    }

    void Update()
    {
        EscapeKeyAction();
        if (isEffectPlay)
        {
            // The level-up animation counts as done when the animator enters the after state. Both
            // icons then switch to the new rarity, the before clip restarts, and UpdateView resets
            // the labels and buttons from the counts.
            if (m_EffectAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.ani_badge_after"))
            {
                Debug.Log("effect end");
                string beforeTextureName = GameConst.ArtifactCollectionDictionary[(int)m_UserBadgeParam.badge_id].IconTextureNames[_ArtifactRarity(m_UserBadgeParam.rarity)];
                m_Effect.Set(beforeTextureName, beforeTextureName);
                m_EffectAnimator.Play("ani_badge_before");
                isEffectPlay = false;
                m_ButtonColl[0].Set(true);
                m_ButtonColl[1].Set(true);
                m_Confine.Set(true);
                m_Return.Set(true);
                UpdateView();
            }
        }
    }

    public override void close()
    {
        // The callback runs before the effect is destroyed and before the base close.
        if (m_ConfineAction != null)
            m_ConfineAction();
        Destroy(m_Effect.gameObject);
        base.close();
    }
}
