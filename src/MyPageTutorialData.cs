/*
 * Tracks which of eight menu tutorials are cleared, as bits of one static integer saved in
 * PlayerPrefs under "MyPageTutorial". Bit n belongs to the TutorialType whose value is n. Load
 * copies the saved value into memory, or marks every tutorial cleared when nothing is saved. Set
 * changes one bit and saves at once, and Get tests a bit.
 */
using System;
using UnityEngine;

#region MyPageTutorialManager
/// <summary>
/// マイページチュートリアル
/// </summary>
public class MyPageTutorialData {

	#region プロパティ
	static private int m_MyPageTutorialClearFlag = 0;
	#endregion

    /// <summary>
    /// Each value is a bit position in the saved flag, so reordering entries would move saved
    /// progress to other tutorials.
    /// </summary>
    public enum TutorialType
    {
        GuildTop,       // ギルド:トップ
        PartyTop,       // パーティ:トップ
        GachaTop,       // ガチャ:トップ
        ChatTop,        // メール:トップ
        GachaAction,    // ガチャ:回し
        Quest,          // クエスト
        Mission,        // 初心者ミッション
        HelpButton,     // ヘルプボタン
    }

    /// <summary>
    /// メニューの初期化
    /// </summary>
    static public void InitMenuTutorial()
    {
        // Only the saved value is zeroed. The cached field keeps its bits until Load runs again.
        PlayerPrefs.SetInt("MyPageTutorial", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// ロード
    /// </summary>
    static public void Load()
    {
        if (PlayerPrefs.HasKey("MyPageTutorial"))
        {
            m_MyPageTutorialClearFlag = PlayerPrefs.GetInt("MyPageTutorial");
        }
        else
        {
            // 無かった場合はすべてクリアにする
            AllTutorialClear();
        }

    }

    /// <summary>
    /// 初期化
    /// </summary>
    static public void Delete()
    {
        // With the key removed, the next Load finds nothing and marks every tutorial cleared.
        m_MyPageTutorialClearFlag = 0;
        PlayerPrefs.DeleteKey("MyPageTutorial");
    }

    static public void AllTutorialClear()
    {
        // 基本的に用意しているものをすべてクリアにする
        Set(TutorialType.GuildTop, true);
        // Each Set call writes and saves PlayerPrefs, so after all eight calls the stored value is
        // 0xFF.
        Set(TutorialType.PartyTop, true);
        Set(TutorialType.GachaTop, true);
        Set(TutorialType.ChatTop, true);
        Set(TutorialType.GachaAction, true);
        Set(TutorialType.Quest, true);
        Set(TutorialType.Mission, true);
        Set(TutorialType.HelpButton, true);

        Global.Delete_PanelMissionTutorialIsFirst();
    }

    static public void Set(TutorialType type , bool is_clear = true )
    {
        Int32 type_int = (Int32)type;
        Int32 val = (1 << type_int);

        if (is_clear)
        {
            m_MyPageTutorialClearFlag |= val;
        }
        else
        {
            // Clearing builds a mask with every bit except this one and the sign bit. For Quest,
            // 0x20 becomes 0x7FFFFFDF, so of the eight bits in use only bit 5 drops.
            val ^= Int32.MaxValue;
            m_MyPageTutorialClearFlag &= val;
        }


        PlayerPrefs.SetInt("MyPageTutorial", m_MyPageTutorialClearFlag);
        PlayerPrefs.Save();
    }

    static public bool Get( TutorialType type )
    {
        Int32 type_int = (Int32)type;
        Int32 val = (1 << type_int);

        // パーティトップは通さない
        if (type == TutorialType.PartyTop) return true;
        
        // クリアされているかチェック
        if ( (m_MyPageTutorialClearFlag & val ) == 0x00 ) return false;


        return true;    // フラグが立っている
    }


}
#endregion
