/*
 * Draws the musou BP widget: a countdown to the next BP, up to six BP lamps and the free recovery
 * state. Awake collects child sprites, labels and click components into dictionaries and creates a
 * MusouBPManager. Set hands the server data to that manager. Update then calls UpdateView every
 * frame; UpdateView asks the manager to count down elapsed seconds and redraws from the result. A
 * lamp that turns on plays a punch tween, and that tween's start callback, BPIconActive, changes
 * the sprite. m_BPUpdateAction runs after every BP redraw.
 */
using LitJson.CalreTo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusouBPButton : MonoBehaviour
{
    /// <summary>
    /// Reads straight through to the manager's container. The setter ignores any value assigned to
    /// it.
    /// </summary>
    public LitJson.CalreTo.MusouInfoContainer Param
    {
        get { return m_BPManager.Param; }
        private set { } // do nothing.
    }

    public const string PrefabPath = "Prefabs/MyPage/Quest/MusouBPButton";
    private Dictionary<string, OnClickCallAction> m_Clicks;
    private Dictionary<string, UISprite> m_Sprites;
    private Dictionary<string, UILabel> m_Labels;
    /// <summary>
    /// Filled by each UpdateView with the container the manager returns, which is the same object
    /// as m_BPManager.Param.
    /// </summary>
    private LitJson.CalreTo.MusouInfoContainer m_NowParam;

    private MusouBPManager m_BPManager;
    /// <summary>
    /// BP表示が更新されたときに呼ばれるアクション
    /// </summary>
    public Action m_BPUpdateAction;

    public static MusouBPButton GetInstance(Transform parent = null)
    {
        var prefab = Resources.Load<MusouBPButton>(PrefabPath);
        var instance = Instantiate(prefab);

        if (parent != null)
        {
            // The instance sits at the parent's origin at unit scale, whatever its world placement
            // was before.
            instance.transform.parent = parent;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
        }

        return instance;
    }

    public void Set(LitJson.CalreTo.MusouInfoContainer info_param, UIAtlas atlas, float last_get_time)
    {
        // Needs Awake to have run first, because the manager is created there.
        m_BPManager.SetParam(info_param, last_get_time);

        SetAtlas(atlas);
    }

    /// <summary>
    /// 無料回復表示の設定
    /// </summary>
    /// <param name="pos">位置</param>
    /// <param name="scale">大きさ</param>
    public void BPFreeRestPosScale(Vector3 pos, Vector3 scale)
    {
        m_Sprites["BPFreeRest"].transform.localPosition = pos;
        m_Sprites["BPFreeRest"].transform.localScale = scale;
    }

    /// <summary>
    /// 次回無料回復までのフレーム
    /// </summary>
    /// <param name="pos">位置</param>
    public void NextFreeFramePosScale(Vector3 pos)
    {
        m_Sprites["NextFreeFrame"].transform.localPosition = pos;
    }

    /// <summary>
    /// BP回復フレームの位置
    /// </summary>
    /// <param name="pos">位置</param>
    public void InfoFramePos(Vector3 pos)
    {
        m_Sprites["BPInfoFrame"].transform.localPosition = pos;
    }

    /// <summary>
    /// アトラスの設定
    /// </summary>
    /// <param name="atlas">アトラス</param>
    public void SetAtlas(UIAtlas atlas)
    {
        if (atlas == null) { return; }
        foreach (var sprite in m_Sprites.Values)
        {
            // Only sprites that have no atlas yet get this one. Sprites that already have an atlas
            // keep it.
            if (sprite.atlas != null) { continue; }
            sprite.atlas = atlas;
        }
    }

    public void SetClick(Action click)
    {
        if (click == null) { return; }
        OnClickCallAction action = null;
        // The click component is looked up under this GameObject's own name. If no entry has that
        // key, the action is dropped silently.
        if (m_Clicks.TryGetValue(gameObject.name, out action))
        {
            action.m_Action = click;
        }
    }

    /// <summary>
    /// 表示の更新
    /// </summary>
    public void UpdateView(bool update_check = true)
    {
        // With update_check true, as Update passes, the view is redrawn every frame whatever ret
        // is. The early return happens only when update_check is false and no whole second has
        // passed.
        var ret = m_BPManager.UpdateMusouInfo(out m_NowParam, update_check);

        if (!ret && !update_check) { return; }

        UpdateBP();
        UpdateFreeRest();
    }

    /// <summary>
    /// BPの情報更新
    /// </summary>
    private void UpdateBP()
    {
        // At full BP the countdown frame and label are hidden, and below max they are shown
        // again.
        if (m_BPManager.Param.bp != m_BPManager.Param.max_bp)
        {
            m_Sprites["BPInfoFrame"].enabled = true;
            m_Labels["BPLabel"].enabled = true;
            // Remaining seconds until the next single BP, formatted by GetLimitStr.
            var rest_time = m_BPManager.GetBPRestTime();
            m_Labels["BPLabel"].text = GetLimitStr(rest_time);
        }
        else
        {
            m_Sprites["BPInfoFrame"].enabled = false;
            m_Labels["BPLabel"].enabled = false;
        }

        float delay = 0; // 演出ディレイ

        // BPのランプ
        for (int i = 0; i < 5; ++i)
        {
            // Lamps BPIcon0 to BPIcon4. Lamp i should be on when i is below bp. A lamp that is not
            // yet on gets a punch whose start callback switches its sprite, and each extra lamp
            // starts 0.2 s later. For example, bp rising from 2 to 4 animates BPIcon2 at 0 s and
            // BPIcon3 at 0.2 s. Lamps at or above bp switch off at once, with no animation.
            // Missing names are skipped.
            var name = "BPIcon" + i;
            UISprite sprite = null;
            if (!m_Sprites.TryGetValue(name, out sprite)) { continue; }

            // The tween check stops a lamp that is still animating from being punched again every
            // frame.
            if (i < m_BPManager.Param.bp)
            {
                if (sprite.spriteName != "tx_e_challenge_bp_on") // 違う時は変更
                {
                    var tween = sprite.GetComponent<iTween>();
                    if (tween == null || !tween.enabled) // Tween中は操作しない
                    {
                        PunchAnim(sprite.gameObject, delay); // 演出
                        delay += 0.2f;
                    }
                }
            }
            else
            {
                sprite.spriteName = "tx_e_challenge_bp_off";
            }
        }

        // BPの6個目
        UISprite bp_gage6 = null;
        // The sixth lamp is shown by enabling the sprite, not by changing its name. It lights only
        // when bp is exactly 6, and it carries on the delay chain from the first five lamps.
        if (m_Sprites.TryGetValue("BPIcon5", out bp_gage6))
        {
            if (m_BPManager.Param.bp == 6)
            {
                if (!bp_gage6.enabled)
                {
                    var tween = bp_gage6.GetComponent<iTween>();
                    if (tween == null || !tween.enabled) // Tween中は操作しない
                    {
                        PunchAnim(bp_gage6.gameObject, delay);  // 演出
                        delay += 0.2f;
                    }
                }
            }
            else
            {
                bp_gage6.enabled = false;
            }
        }

        if (m_BPUpdateAction != null)
        {
            m_BPUpdateAction();
        }
    }

    private void BPIconActive(string obj_name)
    {
        UISprite sprite = null;
        if (!m_Sprites.TryGetValue(obj_name, out sprite)) { return; }
        // BPIcon5 is switched on by enabling it; every other lamp gets the on sprite.
        if (("BPIcon5" == obj_name)) // 未開封
        {
            sprite.enabled = true;
        }
        else
        {
            sprite.spriteName = "tx_e_challenge_bp_on";
        }
    }

    /// <summary>
    /// 差し替え時のアニメーション
    /// </summary>
    /// <param name="obj">演出を使用するオブジェクト</param>
    private void PunchAnim(GameObject obj, float delay)
    {
        // Punches the scale by 1.2 for 0.4 s. onstart calls BPIconActive on this widget with the
        // lamp's object name, so the lamp changes look when its delayed punch begins.
        var sprite_ht = new Hashtable();
        sprite_ht.Add("amount", Vector3.one * 1.2f);
        sprite_ht.Add("time", 0.4f);
        sprite_ht.Add("delay", delay);
        sprite_ht.Add("onstart", "BPIconActive");
        sprite_ht.Add("onstarttarget", gameObject);
        sprite_ht.Add("onstartparams", obj.name);
        iTween.PunchScale(obj, sprite_ht);
    }

    /// <summary>
    /// 無料回復の情報更新
    /// </summary>
    private void UpdateFreeRest()
    {
        // While free recoveries remain, the badge shows and the countdown is hidden. Otherwise the
        // countdown shows and its text is refreshed.
        if (m_BPManager.Param.num_free_rest > 0)
        {
            m_Sprites["BPFreeRest"].enabled = true;
            m_Sprites["NextFreeFrame"].enabled = false;
            m_Labels["NextFreeRestTime"].enabled = false;
        }
        else
        {
            m_Sprites["BPFreeRest"].enabled = false;
            m_Sprites["NextFreeFrame"].enabled = true;
            m_Labels["NextFreeRestTime"].enabled = true;
            UpdateNextFreeRestTime();
        }
    }

    /// <summary>
    /// 次回無料回復時間の更新
    /// </summary>
    private void UpdateNextFreeRestTime()
    {
        var time_span = m_BPManager.GetFreeRestTime();
        m_Labels["NextFreeRestTime"].text = "次の無料回復まで" + GetLimitStr(time_span);
    }

    private string GetLimitStr(long second)
    {
        // Shows only the two largest units. For example, 90061 s gives 1日1時間, 3725 s gives 1時間2分,
        // 59 s gives 59秒 and 0 gives 0秒.
        var time_span = new System.TimeSpan(0, 0, (int)second);
        string str = string.Empty;

        //時間が24を超えてたら00時間とかでなく、日表記させる
        if (time_span.Days > 0)
        {
            str += time_span.Days.ToString() + "日";
            str += time_span.Hours.ToString() + "時間";
        }
        else if (time_span.Hours > 0)
        {
            str += time_span.Hours.ToString() + "時間";
            str += time_span.Minutes.ToString() + "分";
        }
        else if (time_span.Minutes > 0)
        {
            str += time_span.Minutes.ToString() + "分";
            str += time_span.Seconds.ToString() + "秒";
        }
        else
        {
            str += time_span.Seconds.ToString() + "秒";
        }

        return str;
    }

    private void Awake()
    {
        // The dictionaries are built once here. The indexer lookups elsewhere throw if a named
        // child such as BPFreeRest or BPLabel is missing.
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);

        m_BPManager = new MusouBPManager();
    }

    private void Update()
    {
        // Redraws every frame, while the manager itself changes values only when a whole second
        // has passed.
        UpdateView(true);
    }
}
