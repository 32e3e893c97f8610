/*
 * Shows one musou quest entry. GetInstantiate loads and instantiates the prefab, returns null if
 * either step fails, and places the instance at its parent's origin at unit scale. Awake collects
 * child sprites and labels into name-keyed dictionaries and takes the click component from the
 * root. Set picks the frame by musou_type, shows or hides the bonus icon, fills the stage, ranking
 * and defeat labels, and wires the click. SetDLLL does the same, but also resizes the frame to its
 * native size, fits the collider to it and moves children for types 1 and 2.
 */
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 無双のノード
/// </summary>
public class MusouNode : MonoBehaviour
{
    public const string PrefabPath = "Prefabs/MyPage/Quest/MusouNode";
    UIAtlas m_Atlas;
    Dictionary<string, UISprite> m_Sprites;
    Dictionary<string, UILabel> m_Labels;
    OnClickCallAction m_Click;

    public static MusouNode GetInstantiate(Transform parent = null)
    {
        var original = Resources.Load<MusouNode>(PrefabPath);
        if (original == null)
        {
            return null;
        }

        var instance = Instantiate(original);
        if (instance == null)
        {
            return null;
        }

        if (parent != null)
        {
            instance.transform.parent = parent;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
        }

        return instance;
    }

    /// <summary>
    /// 設定
    /// </summary>
    /// <param name="atlas">アトラス</param>
    /// <param name="musou_quest">無双クエストの情報</param>
    public void Set(UIAtlas atlas, MusouQuestContainer musou_quest, Action click = null)
    {
        m_Atlas = atlas;

        // A null quest only stores the atlas and leaves labels and the click action as they were.
        if (musou_quest == null)
        {
            return;
        }

        // フレームの表示
        var frame_name = "tx_e_challenge_board" + musou_quest.musou_type;
        MyPageUtility.SetDictionarySprite(m_Sprites, "Frame", m_Atlas, frame_name);

        // 報酬アイコン
        UISprite bouns_sprite = null;
        if (m_Sprites.TryGetValue("BonusIcon", out bouns_sprite))
        {
            bouns_sprite.atlas = m_Atlas;
            // The icon gets the atlas even when hidden, and shows only when bonus_num is positive.
            bouns_sprite.enabled = (musou_quest.bonus_num > 0);
        }

        // ステージ名
        var stage_name = "ステージ" + musou_quest.stage;
        // For example, stage 4, ranking 12 and kill_count 30 produce ステージ4, 12位 and 30体.
        MyPageUtility.SetDictionaryLabel(m_Labels, "StageName", stage_name);

        // ランキング
        var ranking_str = musou_quest.ranking + "位";
        MyPageUtility.SetDictionaryLabel(m_Labels, "RankingValue", ranking_str);

        // 武将の討ち取り数
        var killerstr = musou_quest.kill_count + "体";
        MyPageUtility.SetDictionaryLabel(m_Labels, "DefetedValue", killerstr);

        // クリックイベントの設定
        m_Click.m_Action = click;
    }

    public void SetDLLL(UIAtlas atlas, MusouQuestContainer musou_quest, Action click = null)
    {
        m_Atlas = atlas;

        if (musou_quest == null)
        {
            return;
        }

        // フレームの表示
        var frame_name = "tx_e_challenge_board" + musou_quest.musou_type;
        MyPageUtility.SetDictionarySprite(m_Sprites, "Frame", m_Atlas, frame_name);
        // The frame is made pixel perfect before its localSize is read, so the collider copies the
        // resized frame and the click area matches it. A direct child named Frame must exist, or
        // these lines throw.
        transform.FindChild("Frame").gameObject.GetComponent<UISprite>().MakePixelPerfect();
        transform.gameObject.GetComponent<BoxCollider>().size = transform.FindChild("Frame").gameObject.GetComponent<UISprite>().localSize;

        // 報酬アイコン
        UISprite bouns_sprite = null;
        if (m_Sprites.TryGetValue("BonusIcon", out bouns_sprite))
        {
            bouns_sprite.atlas = m_Atlas;
            bouns_sprite.enabled = (musou_quest.bonus_num > 0);
        }

        // Only types 1 and 2 move children. Type 1 moves the bonus icon and the three labels, type
        // 2 moves only the bonus icon, and other types keep the prefab's positions.
        if (musou_quest.musou_type == 1)
        {
            transform.FindChild("Frame/BonusIcon").localPosition = new Vector3(149, 70, 0);
            transform.FindChild("Frame/StageName").localPosition = new Vector3(130, -95, 0);
            transform.FindChild("Frame/RankingValue").localPosition = new Vector3(-85, -60, 0);
            transform.FindChild("Frame/DefetedValue").localPosition = new Vector3(-85, -84, 0);
        }
        else if (musou_quest.musou_type == 2)
        {
            transform.FindChild("Frame/BonusIcon").localPosition = new Vector3(149, 34, 0);
        }

        // ステージ名
        var stage_name = "ステージ" + musou_quest.stage;
        MyPageUtility.SetDictionaryLabel(m_Labels, "StageName", stage_name);

        // ランキング
        var ranking_str = musou_quest.ranking + "位";
        MyPageUtility.SetDictionaryLabel(m_Labels, "RankingValue", ranking_str);

        // 武将の討ち取り数
        var killerstr = musou_quest.kill_count + "体";
        MyPageUtility.SetDictionaryLabel(m_Labels, "DefetedValue", killerstr);

        // クリックイベントの設定
        m_Click.m_Action = click;
    }

    void Awake()
    {
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
        // The click component must be on the root object, because both setters assign to m_Click
        // whenever the quest is non-null.
        m_Click = GetComponent<OnClickCallAction>();
    }

}
