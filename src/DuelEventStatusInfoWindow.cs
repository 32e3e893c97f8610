/*
 * Opens the duel-event opponent popup: Open loads the prefab and calls _Open, which forces Duel
 * mode, adds a fence, applies the atlas passed in to the listed sprites and fills the window
 * through SetEventOpponentInfo.
 */
using UnityEngine;
using CalreTo.LordeNo;
using LitJson;

/// <summary>
/// デュエルイベント敵編成情報ウィンドウ
/// RankingStatusInfoWindowを移植
/// Prefab, Atlas, Texture　が外部とは異なるため、作成
/// </summary>
public class DuelEventStatusInfoWindow : BaseOpponentStatusWindow
{
    /// <summary>
    /// アトラス
    /// </summary>
    UIAtlas m_DuelAtlas;

    /// <summary>
    /// アトラスを使用する画像
    /// </summary>
    [SerializeField]
    private UISprite[] m_DuelSprite;

    public static void Open(BaseEnemyStatus _enemy, UIAtlas _duel, int _defence = 0)
    {
        PopupBase.load<DuelEventStatusInfoWindow>("Prefabs/MyPage/Duel/DuelEventStatusInfoWindow")._Open(_enemy, _duel,_defence);
    }

    private void _Open(BaseEnemyStatus _enemy, UIAtlas _duel, int _defence = 0)
    {
        //強制的にデュエルに設定
        m_Type = eType.Duel;

        // Alpha 0 is raised to the fence's floor of 0.0015, so the fence is nearly invisible but
        // keeps its box collider.
        PopupFence.create().setParent(transform).setAlpha(0.0f);
        m_Defence = _defence;
        // The atlas is taken on the first open only; a later _Open on the same instance ignores
        // _duel.
        if(m_DuelAtlas == null)
        {
            //マイページからアトラスを引き継ぐ
            m_DuelAtlas = _duel;
        }
        SetAtlas();
        // m_Type must already be Duel here, since the fill picks card_param or deck_list from it.
        SetEventOpponentInfo(_enemy);

        // Set after the fill so no card index matches before the first tap.
        m_UnitWindowIdx = -1;

        m_UnitNameWindow.GetComponent<UIPanel>().depth = 3;
        appear(null);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// アトラスを引き継ぐ
    /// </summary>
    void SetAtlas()
    {
        for(int i = 0;i < m_DuelSprite.Length; i++)
        {
            m_DuelSprite[i].atlas = m_DuelAtlas;
        }
    }
}
