using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

/// <summary>
/// 図鑑の１ページ分の顔アイコン
/// Init sets the frames of the page's cards from dataContainer.ZukanCardList in the order of
/// dataContainer.CardParamIndexList; Load then fetches the face images a few per call.
/// </summary>
public class CardListLoader : MonoBehaviour
{
    [SerializeField]
    private UIGrid m_Grid = null;
    [SerializeField]
    private int m_Capacity = 18;                // １ページの枚数

    /// <summary>
    /// このページ先頭の CardParamIndexList の位置
    /// </summary>
    [NonSerialized]
    public int m_TopIndex = 0;

    /// <summary>
    /// 顔アイコンが押された（CardParamIndexList の位置を渡す）
    /// </summary>
    [NonSerialized]
    public Action<int> m_FaceClick = null;

    private List<FaceIcon> m_Faces = new List<FaceIcon>();
    private int m_Count = 0;                    // このページの枚数
    private int m_LoadIndex = 0;

    public int Capacity
    {
        get { return m_Capacity; }
    }

    public bool isLoadDone
    {
        get { return m_LoadIndex >= m_Count; }
    }

    /// <summary>
    /// 枠のみ設定（画像は Load で読み込む）
    /// </summary>
    public void Init()
    {
        Unload();

        // 最後のページは枚数が少ない
        m_Count = Math.Max(0, Math.Min(m_Capacity, dataContainer.CardParamIndexList.Length - m_TopIndex));
        for (int i = m_Faces.Count; i < m_Count; i++)
        {
            m_Faces.Add(FaceIcon.GetInstance(m_Grid.transform));
        }
        for (int i = m_Count; i < m_Faces.Count; i++)
        {
            m_Faces[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_Count; i++)
        {
            int param_index = m_TopIndex + i;
            ZukanDetailCardContainer card = dataContainer.ZukanCardList[dataContainer.CardParamIndexList[param_index]];

            m_Faces[i].gameObject.SetActive(true);
            // 未入手（card_id が -1）は顔を出さない
            if (card.card_id == -1)
            {
                m_Faces[i].SetFrame(0, card.elementType, card.army_type, 0);
            }
            else
            {
                m_Faces[i].SetFrame(card.cardno, card.elementType, card.army_type, card.upgrade_level);
            }
            m_Faces[i].Click = () => {
                if (m_FaceClick != null) m_FaceClick(param_index);
            };
        }
        m_Grid.Reposition();
    }

    /// <summary>
    /// 顔画像を count 枚ずつ読み込む
    /// </summary>
    public void Load(int count)
    {
        for (int n = 0; n < count && m_LoadIndex < m_Count; n++, m_LoadIndex++)
        {
            int param_index = m_TopIndex + m_LoadIndex;
            if (dataContainer.ZukanCardList[dataContainer.CardParamIndexList[param_index]].card_id != -1)
            {
                m_Faces[m_LoadIndex].Load();
            }
        }
    }

    /// <summary>
    /// 読み込んだ顔画像を解放
    /// </summary>
    public void Unload()
    {
        for (int i = 0; i < m_Faces.Count; i++)
        {
            m_Faces[i].Release();
        }
        m_LoadIndex = 0;
    }
}
