/*
 * A popup that spends power-up items on one user badge. Open loads the prefab, and _Open spawns
 * the badge and miss effects once, stores the badge and close callback, and requests item data.
 * The reply to that request fills dataContainer, calls UpdateView and shows the window. The plus
 * and minus handlers change how many items will be sent, bounded by the owned count, ONE_TIME_MAX
 * and a 100% success total; SetLabels, SetWarning and UpdateButtonColl then redraw the labels and
 * set the buttons from that count. The confirm handler sends the count to CompositionBadge:
 * rescode 0 plays the level-up animation, rescode 2 plays the miss animation, and both lock the
 * buttons until Update sees the animation end and redraws. close runs the callback and destroys
 * the effect instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UltimateBadgePowerUpWindow : PopupStackable
{
    private const int TRUE_BADGE_ID = 5;

    /// <summary>
    /// Parent transform for both spawned effect instances, which sit at its origin with unit scale.
    /// </summary>
    [SerializeField] private UISprite m_Frame;

    /// <summary>
    /// SetWarning turns this on only when canComposition holds, and it is turned off while a
    /// level-up or miss effect plays.
    /// </summary>
    [SerializeField]
    private ButtonCollider m_Confine;
    /// <summary>
    /// Turned off with the other buttons while an effect plays, and back on in Update when the
    /// effect ends.
    /// </summary>
    [SerializeField]
    private ButtonCollider m_Return;
    /// <summary>
    /// Prefab for the badge effect; m_Effect is its single instance, made in the first _Open and
    /// destroyed in close.
    /// </summary>
    [SerializeField]
    private BadgeAnimManager m_PrefabEffect;
    private BadgeAnimManager m_Effect;
    /// <summary>
    /// Prefab for the miss effect used on rescode 2; m_MissEffect is its instance, hidden again
    /// once its animation reaches the end.
    /// </summary>
    [SerializeField]
    private Animator m_PrefabEffectMiss;
    /// <summary>
    /// Taken from m_Effect in _Open; it plays ani_badge_before and ani_badge_lvup, and Update
    /// watches it for ani_badge_after.
    /// </summary>
    private Animator m_EffectAnimator;
    private Animator m_MissEffect;

    /// <summary>
    /// Index 0 is hidden in UpdateView and index 2 shows the item icon, so the list needs at least
    /// three entries.
    /// </summary>
    [SerializeField]
    private List<UISprite> m_Sprites = new List<UISprite>();
    /// <summary>
    /// Index 0 sends CompositionBadge, 1 and 2 are single taps of plus and minus, and 3 closes;
    /// UpdateView assigns all four again each time it runs.
    /// </summary>
    [SerializeField]
    private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
    /// <summary>
    /// Index 0 is on while another item may be added and index 1 while one may be removed, as
    /// decided in UpdateButtonColl.
    /// </summary>
    [SerializeField]
    private List<ButtonCollider> m_ButtonColl = new List<ButtonCollider>();

    /// <summary>
    /// The badge being powered up; after each CompositionBadge reply it is replaced by the entry
    /// with the same user_badge_id in the server's list.
    /// </summary>
    private LitJson.CalreTo.UserBadgeContainer m_UserBadgeParam;
    /// <summary>
    /// Items added per plus press; with the value 1, m_UsedItemNum equals m_PowerUpCount.
    /// </summary>
    private int m_UseItemAmount = 1;
    /// <summary>
    /// Item count sent to CompositionBadge; the plus and minus handlers recompute it from
    /// m_PowerUpCount, and it resets to 0 after each reply.
    /// </summary>
    private int m_UsedItemNum;
    private int m_PowerUpCount;
    /// <summary>
    /// Upper bound on items in one CompositionBadge call, checked by SetPlusButton and
    /// UpdateButtonColl.
    /// </summary>
    private readonly int ONE_TIME_MAX = 10;

    /// <summary>
    /// Set when the level-up animation starts, and cleared by Update once the animator reaches
    /// ani_badge_after.
    /// </summary>
    private bool isEffectPlay;
    /// <summary>
    /// Set on a rescode 2 reply and cleared in Update when the miss animation ends; it is only
    /// checked while isEffectPlay is false.
    /// </summary>
    private bool isEffectPlayMiss;

    /// <summary>
    /// Callback passed to Open; close invokes it, if present, before destroying the effect.
    /// </summary>
    private Action m_ConfineAction;

    // ----------------------------------------------------------------------
    // CALL THIS METHOD TO OPEN WINDOW.
    // ----------------------------------------------------------------------
    public static void Open(LitJson.CalreTo.UserBadgeContainer badge, Action confine_act = null)
    {
        // The component returned by load is set up by _Open, which also starts the item request.
        PopupBase.load<UltimateBadgePowerUpWindow>("Prefabs/Frontmost/UltimateBadgePowerUpWindow")._Open(badge, confine_act);
    }

    private void _Open(LitJson.CalreTo.UserBadgeContainer badge, Action confine_act)
    {
        // With a null badge, nothing is spawned, stored or requested.
        if (badge == null)
        {
            return;
        }

        // Each effect is instantiated only when its field is still null, so a later _Open on the
        // same window reuses it.
        if (m_Effect == null)
        {
            m_Effect = Instantiate(m_PrefabEffect);
            m_Effect.transform.parent = m_Frame.transform;
            m_Effect.transform.localPosition = Vector3.zero;
            m_Effect.transform.localScale = Vector3.one;
        }
        if (m_MissEffect == null)
        {
            m_MissEffect = Instantiate(m_PrefabEffectMiss);
            m_MissEffect.transform.parent = m_Frame.transform;
            m_MissEffect.transform.localPosition = Vector3.zero;
            m_MissEffect.transform.localScale = Vector3.one;
        }

        m_UserBadgeParam = badge;
        m_ConfineAction = confine_act;

        // Both effects start hidden, and the window stays inactive until the item reply arrives
        // and UpdateView activates it.
        m_Effect.gameObject.SetActive(false);
        m_MissEffect.gameObject.SetActive(false);

        gameObject.SetActive(false);
        isEffectPlay = false;

        m_UsedItemNum = 0;
        m_UseItemAmount = 1;

        // 出現演出再生
        m_Effect.gameObject.SetActive(true);
        // Without an Animator the method stops here and the item list is never requested, so
        // UpdateView never runs.
        m_EffectAnimator = m_Effect.GetComponent<Animator>();
        if (m_EffectAnimator == null)
        {
            return;
        }
        m_EffectAnimator.Play("ani_badge_before");

        // The icon is looked up by badge_id and by rarity mapped through _ArtifactRarity, and the
        // same texture fills both slots before any level-up.
        string beforeBadgeTextureName = GameConst.ArtifactCollectionDictionary[(int)m_UserBadgeParam.badge_id].IconTextureNames[_ArtifactRarity(m_UserBadgeParam.rarity)];
        m_Effect.Set(beforeBadgeTextureName, beforeBadgeTextureName);

        GetPowerUpItemList();
    }

    private void GetPowerUpItemList()
    {
        Action badge_composition_item = null;
        // Declared as null first so that the lambda can pass itself to PopupError.GetHandler.
        badge_composition_item = () =>
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(
                dataContainer.Con.GetBadgeCompositionItem(
                    m_UserBadgeParam.user_badge_id,
                    new Action<CalreTo.LordeNo.GetBadgeCompositionItemResponse>((GetBadgeCompositionItemRes) =>
                    {
                        Debug.Log("GetBadgeCompositionItem Complete.\n");

                        // Only the first entry of BadgeItemList is kept, and an empty list would
                        // throw on this index.
                        dataContainer.BadgeCompositionItem = GetBadgeCompositionItemRes.BadgeItemList[0];
                        dataContainer.BadgeCompositionItemMaxNum = GetBadgeCompositionItemRes.MaxNum;

                        // The task is finished and the wait icon stopped before the view is built.
                        dataContainer.Cm.finish();
                        WaitIcon.Stop();

                        // UpdateView activates the window and fills it, and then SetScaleUpWindow
                        // runs appear.
                        UpdateView();

                        // 演出再生
                        SetScaleUpWindow();
                    }),
                    PopupError.GetHandler(badge_composition_item),
                    () => { }, WaitIcon.Progress));
        };
        badge_composition_item();
    }

    private void UpdateView()
    {
        gameObject.SetActive(true);

        // A badge at or above power_max shows its current power on both sides and no item.
        bool isMaxPower = m_UserBadgeParam.power >= m_UserBadgeParam.power_max;        

        // 各パラメータ
        m_Labels["BadgeName"].text = m_UserBadgeParam.badge_name;
        if (!isMaxPower)
        {
            m_Labels["BeforeParamLabel"].text = m_UserBadgeParam.power.ToString();
            var afterPower = GetAfterPower();
            m_Labels["AfterParamLabel"].text = afterPower.ToString();

            m_Labels["ItemNameLabel"].text = dataContainer.BadgeCompositionItem.item_name;
            m_Labels["PossNumLabel"].text = dataContainer.BadgeCompositionItem.count.ToString();

            m_Labels["ItemNameLabel"].text = "強化の秘宝";            
        }
        else
        {
            m_Labels["BeforeParamLabel"].text = m_UserBadgeParam.power.ToString();
            m_Labels["AfterParamLabel"].text = m_UserBadgeParam.power.ToString();

            m_Labels["ItemNameLabel"].text = string.Empty;
            m_Labels["PossNumLabel"].text = "0";
            m_Labels["ItemNameLabel"].text = string.Empty;
        }

        // SetLabels then rewrites AfterParamLabel and fills in the cost, probability and warning
        // for the current count.
        SetLabels();

        //アイコン
        int temp_num = m_UserBadgeParam.rarity - 1;
        if (temp_num < 1) temp_num = 1;
        m_Sprites[0].gameObject.SetActive(false);

        if (!isMaxPower)
        {
            int itemId = dataContainer.BadgeCompositionItem.item_id;
            m_Sprites[2].gameObject.SetActive(true);
            // The sprite name ends in the item id padded to three digits; for example, id 7 gives
            // tx_i_item007.
            m_Sprites[2].spriteName = "tx_i_item" + itemId.ToString("D3");
            m_Sprites[2].MakePixelPerfect();
            // After MakePixelPerfect sizes the sprite, the transform scale shrinks it to 0.7.
            m_Sprites[2].transform.localScale = Vector3.one * 0.7f;
        }
        else
        {
            m_Sprites[2].gameObject.SetActive(false);
        }

        //  ボタングローバルアクション登録
        m_Click[0].m_Action = () =>
        {
            // The handler reads m_UserBadgeParam and m_UsedItemNum when it is tapped, not when it
            // is registered.
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            Action composition_badge = null;
            // Refers to itself in the same way as badge_composition_item, so that the error
            // handler receives this same request.
            composition_badge = () =>
            {
                WaitIcon.Go(0.8f);
                dataContainer.Cm.setTask(
                    dataContainer.Con.CompositionBadge(
                        m_UserBadgeParam.user_badge_id,
                        m_UsedItemNum,
                        new Action<CalreTo.LordeNo.CompositionBadgeResponse>((CompositionBadgeRes) =>
                        {
                            // Rescode 0 is the success path with the level-up animation, 2
                            // refreshes the same data but plays the miss animation, and any other
                            // code only logs.
                            if (CompositionBadgeRes.Rescode == 0)
                            {
                                // The cached lists are replaced wholesale by the server's lists,
                                // and ToArray throws if any of them is null.
                                dataContainer.UserBadgeList = CompositionBadgeRes.UserBadgeList.ToArray();
                                dataContainer.UserCardList = CompositionBadgeRes.UserCardList.ToArray();
                                dataContainer.UserItemList = CompositionBadgeRes.UserItemList.ToArray();

                                dataContainer.BadgeCompositionItem = CompositionBadgeRes.BadgeItemList[0];
                                dataContainer.BadgeCompositionItemMaxNum = CompositionBadgeRes.MaxNum;

                                Debug.Log("CompositionBadge Complete.\n");

                                // Rarity is read before the badge is swapped for the server's
                                // entry, so that the effect can change from the old icon to the
                                // new one.
                                int beforeRarity = m_UserBadgeParam.rarity;
                                // A linear search by user_badge_id; if nothing matches,
                                // m_UserBadgeParam keeps the old object and afterRarity equals
                                // beforeRarity.
                                for (int j = 0; j < dataContainer.UserBadgeList.Length; j++)
                                {
                                    if (m_UserBadgeParam.user_badge_id == dataContainer.UserBadgeList[j].user_badge_id)
                                    {
                                        m_UserBadgeParam = dataContainer.UserBadgeList[j];
                                        break;
                                    }
                                }
                                int afterRarity = m_UserBadgeParam.rarity;

                                string beforeBadgeTextureName = GameConst.ArtifactCollectionDictionary[(int)m_UserBadgeParam.badge_id].IconTextureNames[_ArtifactRarity(beforeRarity)];
                                string afterBadgeTextureName = GameConst.ArtifactCollectionDictionary[(int)m_UserBadgeParam.badge_id].IconTextureNames[_ArtifactRarity(afterRarity)];
                                // For example, rarity going from 2 to 3 maps to icon slots 0 and
                                // 1.
                                m_Effect.Set(beforeBadgeTextureName, afterBadgeTextureName);

                                m_EffectAnimator.Play("ani_badge_lvup");
                                // Update sees this flag and waits for ani_badge_after before
                                // unlocking the buttons.
                                isEffectPlay = true;

                                m_UsedItemNum = 0;
                                m_PowerUpCount = 0;

                                // All four buttons stay locked until Update sees the animation
                                // end.
                                m_ButtonColl[0].Set(false);
                                m_ButtonColl[1].Set(false);
                                m_Confine.Set(false);
                                m_Return.Set(false);

                                CommonAudio.PlaySE(CommonAudio.SE.UNIT_LVUP);
                            }
                            else if (CompositionBadgeRes.Rescode == 2)
                            {
                                dataContainer.UserBadgeList = CompositionBadgeRes.UserBadgeList.ToArray();
                                dataContainer.UserCardList = CompositionBadgeRes.UserCardList.ToArray();
                                dataContainer.UserItemList = CompositionBadgeRes.UserItemList.ToArray();

                                dataContainer.BadgeCompositionItem = CompositionBadgeRes.BadgeItemList[0];
                                dataContainer.BadgeCompositionItemMaxNum = CompositionBadgeRes.MaxNum;

                                Debug.Log("CompositionBadge Complete.\n");

                                int beforeRarity = m_UserBadgeParam.rarity;
                                for (int j = 0; j < dataContainer.UserBadgeList.Length; j++)
                                {
                                    if (m_UserBadgeParam.user_badge_id == dataContainer.UserBadgeList[j].user_badge_id)
                                    {
                                        m_UserBadgeParam = dataContainer.UserBadgeList[j];
                                        break;
                                    }
                                }

                                // The miss path leaves the badge icon unchanged and only shows the
                                // miss effect, whose end Update detects by its normalized time.
                                m_MissEffect.gameObject.SetActive(true);
                                isEffectPlayMiss = true;

                                m_UsedItemNum = 0;
                                m_PowerUpCount = 0;

                                m_ButtonColl[0].Set(false);
                                m_ButtonColl[1].Set(false);
                                m_Confine.Set(false);
                                m_Return.Set(false);

                                CommonAudio.PlaySE(CommonAudio.SE.UNIT_LVUP_MISS);
                            }
                            else
                            {
                                // Other codes leave the badge, counts and buttons as they were.
                                Debug.Log("CompositionBadge Error");
                            }

                            // Runs for every rescode, including the logged error case.
                            dataContainer.Cm.finish();
                            WaitIcon.Stop();
                        }),
                        PopupError.GetHandler(composition_badge),
                        () => { },
                        WaitIcon.Progress));
            };
            composition_badge();
        };

        // A long press repeats through reAction with longPress true, which mutes the cancel sound;
        // a single tap goes through m_Click with false.
        m_LongPress["PlusButton"].reAction = () => SetPlusButton(true);
        m_Click[1].m_Action = () => SetPlusButton(false);

        m_LongPress["MinusButton"].reAction = () => SetMinusButton(true);
        m_Click[2].m_Action = () => SetMinusButton(false);

        m_Click[3].m_Action = () =>
        {
            close();
        };

        // Button states are set last, after the labels show the refreshed badge.
        UpdateButtonColl();
    }

    /// <summary>
    /// Both dictionaries are filled in Awake and read by string key; a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, OnLongPress> m_LongPress;
    private Dictionary<string, UILabel> m_Labels;

    private void SetPlusButton(bool longPress)
    {
        // The success total is checked before adding: with MaxNum 15 and 7 items, 105 is at least
        // 100, so no more items can be added.
        float powerTotal = m_UsedItemNum * (float)dataContainer.BadgeCompositionItemMaxNum;
        if (powerTotal >= 100)
        {
            // Only a single tap plays the cancel sound, so holding the button at the limit stays
            // silent.
            if (!longPress)
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
            return;
        }
        else
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        }

        // Adds first, then undoes the step if the count goes over the owned items or ONE_TIME_MAX;
        // for example, with 3 owned, count 4 rolls back to 3 after the tap sound has already
        // played.
        m_PowerUpCount++;
        m_UsedItemNum = m_UseItemAmount * m_PowerUpCount;

        if (m_UsedItemNum > dataContainer.BadgeCompositionItem.count ||
            m_UsedItemNum > ONE_TIME_MAX)
        {
            m_PowerUpCount--;
            m_UsedItemNum = m_UseItemAmount * m_PowerUpCount;
        }

        SetLabels();
        UpdateButtonColl();
    }

    private void SetMinusButton(bool longPress)
    {
        // The sound is chosen from the count before it changes.
        if (m_UsedItemNum <= 0 || dataContainer.BadgeCompositionItem.count <= 0)
        {
            if (!longPress)
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
        }
        else
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        }

        // The decrement always runs, and the check below clamps the result: count 0 becomes -1 and
        // then 0, and owning no items forces 0.
        m_PowerUpCount--;
        m_UsedItemNum = m_UseItemAmount * m_PowerUpCount;

        if (m_UsedItemNum <= 0 || dataContainer.BadgeCompositionItem.count <= 0)
        {
            m_PowerUpCount = 0;
            m_UsedItemNum = 0;
        }

        SetLabels();
        UpdateButtonColl();
    }

    private void SetLabels()
    {
        bool isMaxPower = m_UserBadgeParam.power >= m_UserBadgeParam.power_max;

        // [ffc660] and [-] are NGUI color markup that tint the count.
        m_Labels["CostNumLabel"].text = "[ffc660]" + m_UsedItemNum.ToString() + "[-]";
        if (!isMaxPower)
        {
            // GetAfterPower does not use the count, so this value changes only with the badge.
            m_Labels["AfterParamLabel"].text = GetAfterPower().ToString();
        }
        else
        {
            m_Labels["AfterParamLabel"].text = m_UserBadgeParam.power.ToString();
        }

        // Each item adds MaxNum percent, capped at 100: 7 items at 15 each give 105, shown as
        // 100%.
        int prob = m_UsedItemNum * dataContainer.BadgeCompositionItemMaxNum;
        if (prob >100) prob = 100;
        m_Labels["ProbabilityLabel"].text = prob.ToString() + "%";

        // SetWarning also sets m_Confine, so it has to follow every change to the count.
        SetWarning();
    }

    private void SetScaleUpWindow()
    {
        appear(null);
    }

    private void UpdateButtonColl()
    {
        // At max power, both plus and minus are off whatever the count is.
        bool isMaxPower = m_UserBadgeParam.power >= m_UserBadgeParam.power_max;

        if (isMaxPower)
        {
            m_ButtonColl[0].Set(false);
            m_ButtonColl[1].Set(false);
            return;
        }

        int powerTotal = m_UsedItemNum * dataContainer.BadgeCompositionItemMaxNum;

        // Plus turns off at ten items, at the owned count, or once the total reaches 100%; for
        // example, with MaxNum 25 it stops at 4 items.
        if (m_UsedItemNum >= ONE_TIME_MAX
            || m_UsedItemNum >= dataContainer.BadgeCompositionItem.count
            || powerTotal >= 100)
        {
            m_ButtonColl[0].Set(false);
        }
        else
        {
            m_ButtonColl[0].Set(true);
        }

        // Minus turns off when nothing is chosen or nothing is owned.
        if (m_UsedItemNum <= 0
            || dataContainer.BadgeCompositionItem.count <= 0)
        {
            m_ButtonColl[1].Set(false);
        }
        else
        {
            m_ButtonColl[1].Set(true);
        }
    }

    private float GetAfterPower()
    {
        // Always half a point above the current power (3 gives 3.5), whatever the item count.
        return m_UserBadgeParam.power + 0.5f;
    }

    private void SetWarning()
    {
        bool isMaxPower = m_UserBadgeParam.power >= m_UserBadgeParam.power_max;
        int powerTotal = m_UsedItemNum * dataContainer.BadgeCompositionItemMaxNum;
        float afterPower = GetAfterPower();
        bool canComposition = false;
        // Composition is allowed only below max power, with at least one item chosen and no more
        // than the number owned.
        if (!isMaxPower)
        {
            if (dataContainer.BadgeCompositionItem.count < m_UsedItemNum)
            {
                // The message says materials are insufficient; it is reached when the count is
                // more than the owned items.
                m_Labels["Warning"].text = "素材が不足しています。";
            }    
            else if (m_UsedItemNum == 0)
            {
                m_Labels["Warning"].text = string.Empty;
            }
            else
            {
                m_Labels["Warning"].text = string.Empty;
                canComposition = true;
            }
        }
        else
        {
            // The message says no further power-up is possible.
            m_Labels["Warning"].text = "これ以上の強化はできません。";
        }

        m_Confine.Set(canComposition);
    }

    // ----------------------------------------------------------------------

    private void Awake()
    {
        // Builds the long-press and label dictionaries, which every later lookup by key depends
        // on.
        m_LongPress = MyPageUtility.ListupComponent<OnLongPress>(this.gameObject, false);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);

        // Kept hidden until the item reply arrives and UpdateView shows it.
        gameObject.SetActive(false);
    }

    private int _ArtifactRarity(int rarity)
    {
        // Rarities 1 and 2 share slot 0, and higher ones shift down by two; for example, 5 maps to
        // 3.
        return (rarity <= 2) ? 0 : (rarity - 2);
    }

    private void EscapeKeyAction()
    {
        // Back-key handling runs only on Android and in the Windows and macOS editors.
        if (Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }

        // Ignored while the wait icon is moving, as it is during both server requests.
        if (WaitIcon.IsMoving())
        {
            return;
        }

        if (!Input.GetKeyUp(KeyCode.Escape))
        {
            return;
        }

        // Closing waits until the badge animation's normalized time reaches 1 and, if the miss
        // effect is visible, until that animation has ended too.
        var info = m_EffectAnimator.GetCurrentAnimatorStateInfo(0);
        var missInfo = m_MissEffect.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime < 1.0f || (m_MissEffect.gameObject.activeSelf && missInfo.normalizedTime < 1.0f))
        {
            return;
        }

        close();
    }

    private void Update()
    {
        // The back key is checked every frame, before the effect polling.
        EscapeKeyAction();

        if (isEffectPlay)
        {
            // The level-up is over once the animator's current state is ani_badge_after, compared
            // by full path hash.
            if (m_EffectAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.ani_badge_after"))
            {
                Debug.Log("effect end");

                // Both icon slots now take the new rarity, so the idle animation shows the
                // upgraded badge.
                string afterBadgeTextureName = GameConst.ArtifactCollectionDictionary[(int)m_UserBadgeParam.badge_id].IconTextureNames[_ArtifactRarity(m_UserBadgeParam.rarity)];
                m_Effect.Set(afterBadgeTextureName, afterBadgeTextureName);

                m_EffectAnimator.Play("ani_badge_before");
                isEffectPlay = false;

                // UpdateView below recomputes plus, minus and m_Confine from the count reset to
                // zero, so their final states come from that recompute rather than from these
                // calls.
                m_ButtonColl[0].Set(true);
                m_ButtonColl[1].Set(true);
                m_Confine.Set(true);
                m_Return.Set(true);

                UpdateView();
            }
        }
        else if (isEffectPlayMiss)
        {
            // The miss effect counts as finished once its normalized time reaches 1.
            if (m_MissEffect.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                Debug.Log("effect end");

                string afterBadgeTextureName = GameConst.ArtifactCollectionDictionary[(int)m_UserBadgeParam.badge_id].IconTextureNames[_ArtifactRarity(m_UserBadgeParam.rarity)];
                m_Effect.Set(afterBadgeTextureName, afterBadgeTextureName);

                m_EffectAnimator.Play("ani_badge_before");
                isEffectPlayMiss = false;

                // Hiding the miss effect means EscapeKeyAction no longer waits on its animation.
                m_MissEffect.SetTime(0);
                m_MissEffect.gameObject.SetActive(false);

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
        {
            m_ConfineAction();
        }
        // Destroys the effect instance made in _Open.
        Destroy(m_Effect.gameObject);
        base.close();
    }
}
