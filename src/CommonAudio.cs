/*
 * Gives the rest of the game static calls for background music, sound effects and voices, all
 * routed through one registered instance and its AudioManager. Awake stores the first instance in
 * a static field and destroys the component on any later one, and OnDestroy clears the field. Each
 * static method forwards to an underscore-prefixed instance method, which casts enum ids to int
 * and calls the matching AudioManager method. Start copies the three volume settings from
 * MyPageData into the AudioManager once.
 */
using UnityEngine;

/// <summary>
/// オーディオ管理するシングルトン
/// オーディオはすべて、シーンを跨いでも存在する
/// </summary>
public class CommonAudio : MonoBehaviour
{
	
	#region // BGM・SE・VOICEのID //
	// 各IDはAudioManager.csのオーディオ定義と同じになる様にする
	public enum BGM {
	/// <summary>
	/// Values count up from 0 in declaration order, so SAMPLE is 4; PlayBGM passes the value on as
	/// an int, so inserting or reordering entries changes which clip plays.
	/// </summary>
	OPENING = 0,            // アプリ起動時に使用するBGM
	COMMON_THEME,           // 共通BGM
	GUILD_THEME,            // ギルドBGM
	GACHA_THEME,            // ガチャBGM
	SAMPLE,                 // サンプル

	}
	public enum SE {
		NOMAL_TAP = 0,       // 通常ボタンタップ
		MAIN_MENU_TAP,       // メインメニュー

        CANCEL,             // キャンセル
        VAL_COUNTUP_ONCE,    // 数値カウント_1回
        VAL_COUNTUP_LOOP,    // 数値カウント_ループ
        LOGIN_BONUS,         // ログインボーナス
        UNIT_LVUP,           // ユニットレベルアップ
        UNIT_EVOLUTION,      // ユニット進化
        UNIT_AROUSAL,        // ユニット覚醒

        GACHA_PULL,          // ガチャ引き
        GACHA_THROW,         // ガチャ投下
        GACHA_DROP,          // ガチャ着地
        GACHA_CIRCLE,        // ガチャ円
        /// <summary>
        /// SE_13 holds value 13; removing it would shift CLEAR_SE and every later entry down by
        /// one.
        /// </summary>
        SE_13,              // 不使用
        CLEAR_SE,            // クリア
		NEWTROPHY_SE,		// 新戦績SE.

		UNIT_LVUP_MISS		// レベルアップ失敗.
	}
	public enum VOICE {
		TITLE_CALL = 0,      // タイトルコール
		LOGIN_BONUS_1,       // ログインボーナス
		LOGIN_BONUS_2,       // ログインボーナス
		LOGIN_BONUS_3,       // ログインボーナス
		INFO,                // お知らせ

		QUEST_MAP_1,         // クエスト：エリア
		QUEST_MAP_2,         // クエスト：エリア

		LOADING_TOUCH_1,     // ロード中のタッチ
		LOADING_TOUCH_2,     // ロード中のタッチ

		LOADING_TOUCH_3,     // ロード中のタッチ
		LOADING_TOUCH_4,     // ロード中のタッチ

		QUEST_WIN,           // クエストボイス序
		QUEST_LOSE,          // クエストボイス破
 
		DUEL_TOP_1,          // デュエルトップ
		DUEL_TOP_2,          // デュエルトップ
 
		UNIT_LIST_1,         // ユニット閲覧
		UNIT_LIST_2,         // ユニット閲覧
 
		GUILD_TOP_1,         // ギルドトップ
		GUILD_TOP_2,         // ギルドトップ
		GUILD_RANKING,       // ギルド順位
		GUILD_RANKING1,      // ギルド順位1位
		GUILD_RANKING12,     // ギルド順位2,3位
		GUILD_RANKING34_1,   // ギルド順位4,5位
		GUILD_RANKING34_2,   // ギルド順位4,5位
		GUILD_END,           // ギルド対戦終了
		GUILD_END1,          // ギルド対戦終了
		GUILD_END23_1,       // ギルド対戦終了
		GUILD_END23_2,       // ギルド対戦終了
		GUILD_END4,          // ギルド対戦終了
		GUILD_REST,          // ギルド休憩
 
		DOWN_LOAD_1,         // ダウンロードボイス序破急
		DOWN_LOAD_2,         // ダウンロードボイス序破急
		DOWN_LOAD_3,         // ダウンロードボイス序破急

		// 以下、フォリアとココロ起動ボイス
		TITLE_CALL_COCORO,   // タイトルコール_ココロ
		TITLE_CALL_LEAFIA,   // タイトルコール_フォリア

		/// <summary>
		/// VOICE_COUNT takes the next implicit value, 35, the number of voices above it; every
		/// entry after it has an explicit value, so the aliases neither change it nor add to it.
		/// </summary>
		VOICE_COUNT,

		// 以下、画面側で使う別名（値は上のボイス）
		NONE = -1,           // ボイス無し
		/// <summary>
		/// Each alias shares the value of an existing voice, so playing an alias plays that voice,
		/// and more than one name can stand for one value.
		/// </summary>
		QUEST_ENTRY1 = QUEST_MAP_1,
		QUEST_ENTRY2 = QUEST_MAP_2,
		SUMMARY1 = UNIT_LIST_1,
		SUMMARY2 = UNIT_LIST_2,
		DUEL_TOP_NAVI_1 = DUEL_TOP_1,
		GUILD_BATTLE_WIN_1 = GUILD_RANKING,
		GUILD_BATTLE_WIN_2 = GUILD_RANKING1,
		GUILD_BATTLE_WIN_3 = GUILD_RANKING12,
		GUILD_BATTLE_LOSE_1 = GUILD_RANKING34_1,
		GUILD_BATTLE_LOSE_2 = GUILD_RANKING34_2,
		GUILD_BATTLE_EVE_WIN_1 = GUILD_END,
		GUILD_BATTLE_EVE_WIN_2 = GUILD_END1,
		GUILD_BATTLE_EVE_LOSE_1 = GUILD_END23_1,
		GUILD_BATTLE_EVE_LOSE_2 = GUILD_END23_2,
		GUILD_BATTLE_EVE_LOSE_3 = GUILD_END4,
	}
	#endregion
	
	#region // クラス定義 //
	// インスタンス
	private static CommonAudio _implemented; 
	
	/// <summary>
	/// Set in the Inspector; every instance method dereferences it, and the Manager property hands
	/// it out.
	/// </summary>
	[SerializeField]
	private AudioManager classAudio;
    #endregion
    

    #region //MonoBehaviour void //
    /// <summary>
    /// Returns the registered instance's AudioManager for callers that need more than these
    /// wrappers; it needs an instance that has run Awake.
    /// </summary>
    public static AudioManager Manager
    {
        get{ return _implemented.classAudio; }
    }
    
    /// <summary>
    /// 生成
    /// </summary>
    void Awake()
    {
		// Destroy(this) removes only this duplicate component, not its GameObject, so the first
		// registered instance stays the one every static call reaches.
		if( _implemented != null ){
            Destroy(this);
            return;
        }
        _implemented = this;
    }//* End Awake
    
    /// <summary>
    /// 開始
    /// </summary>
    void Start()
    {
		// Runs once, after Awake; later changes to the MyPageData volume fields reach the
		// AudioManager only through the Set*Volume methods here.
		SetBGMVoluem(MyPageData.m_BGMVolume);
		SetSeVolume(MyPageData.m_SEVolume);
		SetVoiceVolume(MyPageData.m_VoiceVolume);
    }//* End Start
    
    /// <summary>
    /// 終了
    /// </summary>
    void OnDestroy()
    {
        // Clears the reference only if this object is the live singleton. A duplicate is
        // destroyed by its own Awake and leaves the live singleton in place.
        if( _implemented == this ){
            _implemented = null;
        }
    }
    #endregion
    


	#region // BGM //
	
	#region // Play //
	/// <summary>
	/// The static wrappers read _implemented directly and so need a registered instance; StopBGM is
	/// the one that returns silently when none exists.
	/// </summary>
	public static void PlayBGM(BGM no, bool loop = true)
	{  
		_implemented._PlayBGM(no, loop);
	}
	public void _PlayBGM(BGM no, bool loop)
	{
		// The clip starts before the loop flag is set; the static overload defaults loop to true.
		classAudio.PlayBgm((int)no);
		classAudio.SetLoopBgm(loop);
	}
	#endregion
	
	#region // Stop //
	public static void StopBGM()
	{ 
        if (_implemented == null) {
            return;
        }

        _implemented._StopBGM();
	}
	public void _StopBGM()
	{
		classAudio.StopBgm();
	}
	#endregion
	
	#region // StopFadeBGM //
	public static void StopFadeBGM()
	{ 
		_implemented._StopFadeBgm();
	}
	public void _StopFadeBgm()
	{
		classAudio.StopFadeBgm();
	}
	#endregion
	
	#region // IsFadeBGM //
	public static bool IsFadeBGM()
	{
		return(  _implemented._IsFadeBGM() );
	}
	public bool _IsFadeBGM()
	{
		return( classAudio.IsFadeBgm() );
	}
	#endregion

	#region // GetVolume //
	public static float GetBGMVoluem()
	{
		return( _implemented._GetBgmVoluem() );
	}
	public float _GetBgmVoluem()
	{
		return( classAudio.GetBgmVolume() );
	}
	#endregion

	#region // SetVolume //
	public static void SetBGMVoluem(float volume)
	{
		_implemented._SetBgmVoluem(volume);
	}
	public void _SetBgmVoluem(float volume)
	{ 
		classAudio.SetBgmVolume(volume);			
	}
	#endregion
	
	#region // AddBGM //
	public static int AddBGM(AudioClip clip)
	{
		return( _implemented._AddBGM(clip) );
	}
	public int _AddBGM(AudioClip clip)
	{
		return( classAudio.AddBGM(clip) );
	}
	#endregion
	
	#region // DelBGM //
	public static bool DelBGM(int nID)
	{
		return( _implemented._DelBGM(nID) );
	}
	public bool _DelBGM(int nID)
	{
		return( classAudio.DelBGM(nID) );
	}
	#endregion


	#endregion

	
	#region // SE //
	
	#region // Play //
	/// <summary>
	/// Returns whatever int AudioManager.PlaySe gives; StopSE takes a plain int rather than an SE
	/// value and passes it through unchanged.
	/// </summary>
	public static int PlaySE(SE no)
	{ 
		return(  _implemented._PlaySE(no) );
	}
	public int _PlaySE(SE no)
	{
		return( classAudio.PlaySe((int)no) );
	}
	#endregion
	
	#region // Stop //
	public static void StopSE(int no)
	{
		 _implemented._StopSE(no);
	}
	public void _StopSE(int no)
	{
		classAudio.StopSe(no);
	}
	#endregion

	#region // GetVolume //
	public static float GetSeVolume()
	{
		return( _implemented._GetSeVolume() );
	}
	public float _GetSeVolume()
	{
		return( classAudio.GetSeVolume() );
	}
	#endregion

	#region // SetVolume //
	public static void SetSeVolume(float volume)
	{
		_implemented._SetSeVolume(volume);
	}
	public void _SetSeVolume(float volume)
	{
		classAudio.SetSeVolume(volume);
	}
	#endregion	
	
	#endregion



	#region // VOICE //
	
	#region // Play //
	/// <summary>
	/// The enum is cast straight to int, so an alias reaches AudioManager as the value of the voice
	/// it names, and NONE arrives as -1.
	/// </summary>
	public static int PlayVOICE(VOICE no)
	{
		return( _implemented._PlayVOICE(no));
	}
	public int _PlayVOICE(VOICE no)
	{
		return( classAudio.PlayVoice((int)no) );
	}
	#endregion
	
	#region // Stop //
	public static void StopVOICE(int no)
	{
		 _implemented._StopVOICE(no);
	}
	public void _StopVOICE(int no)
	{
		classAudio.StopVoice(no);
	}
	#endregion
	
	#region // IsPlay //
	public static bool isPlayVOICE(int no)
	{
		return(  _implemented._isPlayVOICE(no));
	}
	public bool _isPlayVOICE(int no)
	{
		return( classAudio.IsPlayVoice(no) );
	}
	#endregion
	#region // GetVolume //
	public static float GetVoiceVolume()
	{
		return( _implemented._GetVoiceVolume() );
	}
	public float _GetVoiceVolume()
	{
		return( classAudio.GetVoiceVolume() );
	}
	#endregion

	#region // SetVolume //
	public static void SetVoiceVolume(float volume)
	{
		_implemented._SetVoiceVolume(volume);
	}
	public void _SetVoiceVolume(float volume)
	{
		classAudio.SetVoiceVolume(volume);
	}
	#endregion
	#endregion	
}
