/*
 * Drives one small card tile: a View method or Hide fills the tile from a card parameter record,
 * and the engine's per-frame and enable callbacks keep the image and stat effects running. The
 * ViewUnit, ViewParty, ViewPartyDummy and ViewSupport methods feed a record into _Set, which keeps
 * it in m_Param, sets frames, element and army icons, killer badges, stars and evolution marks,
 * resets the status panel and wires the zoom, click and long-press callbacks; ViewIcon then stacks
 * the corner icons downward. Nothing here loads the card image directly: Update calls LoadImage
 * every frame, which takes the texture from a static cache or starts an asset bundle load, and a
 * static list shared by every tile caps concurrent loads at LoadingBandleMax. OnEnable starts
 * coroutines that, after one second, fade the HP, ATK and DEF values in and out and alternate each
 * one with its "+seed" bonus. Awake must run before any load, because it creates the shared
 * loading list.
 */
#pragma warning disable 3021, 0108

#region Using Statements
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson.CalreTo;

#endregion

/// <summary>
/// カードの小型の表示を司るクラス
/// </summary>
public class CardSmall : MonoBehaviour
{
	#region Constants

	/// <summary>
	/// prefab
	/// </summary>
	public const string PrefabPath = "Prefabs/MyPage/Common/CardSmall";

	/// <summary>
	/// 同時にいくつまでロードするか
	/// </summary>
	protected const int LoadingBandleMax = 5;

	#endregion

	#region Protected Variables

	/// <summary>
	/// ロード中のオブジェクトをいれるリスト
	/// </summary>
	protected static List<GameObject> m_LoadingList;

	/// <summary>
	/// ロード済みイメージキャッシュ
	/// </summary>
	protected static ResourceCacheManager m_CacheManager = null;

	/// <summary>
	/// 固有のID（変わるものではない）
	/// </summary>
	protected long UnitStatsuID;

	/// <summary>
	/// リストから渡されてくるパラメータ
	/// </summary>
	protected UserDetailCardContainer m_Param;


	#region SerializedField

	/// <summary>
	/// カードイメージ
	/// </summary>
	[SerializeField]
	protected UITexture m_CardImage;

	/// <summary>
	/// ズームボタンのアクション反映
	/// </summary>
	[SerializeField]
	private OnClickCallAction m_ZoomButton;

	/// <summary>
	/// ステータス１
	/// </summary>
	[SerializeField]
	private GameObject m_Status1;

	/// <summary>
	/// ステータス２
	/// </summary>
	[SerializeField]
	private GameObject m_Status2;

	/// <summary>
	/// 長押し判定
	/// </summary>
	[SerializeField]
	protected OnLongPress m_LongPress;


	/// <summary>
	/// 拒否
	/// </summary>
	[SerializeField]
	private UISprite m_RejectSprite;

	/// <summary>
	/// 拒否
	/// </summary>
	[SerializeField]
	private UISprite m_BlackCurtainSprite;

	/// <summary>
	/// カードフレーム
	/// </summary>
	[SerializeField]
	protected UISprite m_EmptyFrameSprite;

	/// <summary>
	/// リーダーアイコン
	/// </summary>
	[SerializeField]
	protected UISprite m_LeaderIconSprite;

	/// <summary>
	/// 編成アイコン
	/// </summary>
	[SerializeField]
	private UISprite m_PartyIconSprite;

	/// <summary>
	/// サーヴァントアイコン
	/// </summary>
	[SerializeField]
	private UISprite m_ServantIconSprite;

	/// <summary>
	/// ロックアイコン
	/// </summary>
	[SerializeField]
	private UISprite m_LockIconSprite;

	/// <summary>
	/// サポートアイコン
	/// </summary>
	[SerializeField]
	private UISprite m_SupportIconSprite;

	/// <summary>
	/// ギルドサポートアイコン
	/// </summary>
	[SerializeField]
	private UISprite m_GuildSupportIconSprite;

	//パートナーアイコン
	[SerializeField]
	private UISprite m_PartnerIconSprite;

	/// <summary>
	/// カードフレーム
	/// </summary>
	[SerializeField]
	private UISprite m_FrameSprite;

	/// <summary>
	/// ステータスフレーム
	/// </summary>
	[SerializeField]
	private UISprite m_StatusFrameSprite;

	/// <summary>
	/// ジョブ
	/// </summary>
	[SerializeField]
	protected UISprite m_JobSprite;

	/// <summary>
	/// タイプアイコン
	/// </summary>
	[SerializeField]
	protected UISprite m_TypeIconSprite;

	/// <summary>
	/// ズームボタン
	/// </summary>
	[SerializeField]
	private UISprite m_ZoomButtonSprite;

	/// <summary>
	/// レイドキラーカード
	/// </summary>
	[SerializeField]
	private UISprite m_RaidKillerUnitSprite;

	/// <summary>
	/// ストーリー進出
	/// </summary>
	[SerializeField]
	private UISprite m_StoryKillerUnitSprite;

	/// <summary>
	/// 星
	/// </summary>
	[SerializeField]
	protected UISprite[] m_StarSprites;

	/// <summary>
	/// 進化フレーム
	/// </summary>
	[SerializeField]
	protected UISprite m_EvoFrameSprite;


	/// <summary>
	/// 進化アイコン
	/// </summary>
	[SerializeField]
	protected UISprite[] m_EvoIconSprites;


	/// <summary>
	/// 未選択
	/// </summary>
	[SerializeField]
	private UILabel m_NotSelectLabel;

	/// <summary>
	/// ステータス値
	/// room1 上
	/// </summary>
	[SerializeField]
	private UILabel m_Status1Line1ValueLabel;

	/// <summary>
	/// ステータス値
	/// room1 体力
	/// </summary>
	[SerializeField]
	private UILabel m_Status1Line2ValueLabel;

	/// <summary>
	/// ステータス値
	/// room1 攻撃
	/// </summary>
	[SerializeField]
	private UILabel m_Status1Line3ValueLabel;

	/// <summary>
	/// ステータス値
	/// room1 防御
	/// </summary>
	[SerializeField]
	private UILabel m_Status1Line4ValueLabel;

	/// <summary>
	/// ステータス値
	/// room2 ﾚｵ
	/// </summary>
	[SerializeField]
	private UILabel m_Status1Line1Label;

	/// <summary>
	/// ステータス値
	/// room2 体力
	/// </summary>
	[SerializeField]
	private UILabel m_Status1Line2Label;

	/// <summary>
	/// ステータス値
	/// room2 攻撃
	/// </summary>
	[SerializeField]
	private UILabel m_Status1Line3Label;

	/// <summary>
	/// ステータス値
	/// room2 防御
	/// </summary>
	[SerializeField]
	private UILabel m_Status1Line4Label;


	/// <summary>
	/// ステータス値
	/// room1 クリ
	/// </summary>
	[SerializeField]
	private UILabel m_Status2Line1ValueLabel;

	/// <summary>
	/// ステータス値
	/// room1 霊
	/// </summary>
	[SerializeField]
	private UILabel m_Status2Line2ValueLabel;

	/// <summary>
	/// ステータス値
	/// room1 天界
	/// </summary>
	[SerializeField]
	private UILabel m_Status2Line3ValueLabel;

	/// <summary>
	/// ステータス値
	/// room1 速度
	/// </summary>
	[SerializeField]
	private UILabel m_Status2Line4ValueLabel;


	/// <summary>
	/// 昇華オブジェクト
	/// </summary>
	[SerializeField]
	protected GameObject MySublimationObject;

	/// <summary>
	/// 昇華レベル
	/// </summary>
	[SerializeField]
	private AtlasNumber MySublimationAtlasNumber;

	/// <summary>
	/// サポートcard数カウント
	/// </summary>
	[SerializeField]
	private AtlasNumber_v2 supportNum;

	/// <summary>
	/// 星
	/// </summary>
	[SerializeField]
	private Transform starTransform;

	/// <summary>
	/// ジョブ
	/// </summary>
	[SerializeField]
	private Transform jobTransform;

	/// <summary>
	/// ズーム
	/// </summary>
	[SerializeField]
	private Transform zoomTransforn;

	/// <summary>
	/// サポートに登録しないときに押すやつ
	/// </summary>
	[SerializeField]
	private OnClickCallAction supportButton;

	#endregion

	#region private variable

	/// <summary>
	/// 長押しinstance
	/// </summary>
	private Action<long> _LongPressAction;

	/// <summary>
	/// 上昇下降アイコン
	/// </summary>
	protected GameObject[] m_UpDownIcon;

	/// <summary>
	/// 演出用カードの読み込み用
	/// </summary>
	protected AssetBundleLoadAuto AssetBundleLoader;

	/// <summary>
	/// デッキに編成されているかどうか
	/// </summary>
	protected bool m_InDeck;

	/// <summary>
	/// クリックアクション
	/// </summary>
	private Action<long> m_Click;

	/// <summary>
	/// インデックス付きクリックアクション
	/// </summary>
	private Action<int> m_Action;

	/// <summary>
	/// 編成位置
	/// </summary>
	private int m_CardPos;
    #endregion

    #endregion

    #region static method

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static CardSmall GetInstance(Transform parent)
    {
        // Each call loads the prefab at PrefabPath and clones it. Setting transform.parent keeps
        // the clone's world transform, so local position and scale are reset afterwards; without
        // this the tile would sit offset or scaled under its new parent.
        CardSmall prefab = Resources.Load<CardSmall>(PrefabPath);
        CardSmall instance = Instantiate<CardSmall>(prefab);
        instance.transform.parent = parent;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        return instance;
    }

    /// <summary>
    /// ロード中の数
    /// </summary>
    /// <returns></returns>
    protected static int LoadingCount()
    {
        // Unity's overloaded == treats destroyed objects as null. Pruning them here means a tile
        // destroyed in the middle of a load does not hold a loading slot forever. m_LoadingList is
        // created in Awake, so this must not run before any tile has woken.
        m_LoadingList.RemoveAll(obj => obj == null);
        return m_LoadingList.Count;
    }

    #endregion

    #region protected propaty
    /// <summary>
    /// The setter wraps the callback in a parameterless action on m_LongPress. That action passes
    /// the current UnitStatsuID and then clears itself, so one long press fires once until the
    /// property is set again. Setting null still installs a wrapper, which then does nothing.
    /// </summary>
    public Action<long> LongPressAction
    {
        private get { return this._LongPressAction; }
        set
        {
            this._LongPressAction = value;
            Action reAction =
                () =>
                {
                    if (this._LongPressAction != null)
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                        this._LongPressAction.Invoke(this.UnitStatsuID);
                        // After this, further long presses do nothing until LongPressAction is
                        // assigned again, which _Set does on every View call.
                        this.m_LongPress.reAction = null;
                    }
                };
            this.m_LongPress.reAction = reAction;
        }
    }

    /// <summary>
    /// 拒否
    /// </summary>
    public bool Reject
    {
        get
        {
            return this.m_RejectSprite.gameObject.activeSelf;
        }
        set
        {
            // The setter only acts when the state changes, and it recomputes the black curtain so
            // the darkening always matches Reject and NotSelectStr together.
            if (value != this.m_RejectSprite.gameObject.activeSelf)
            {
                this.m_RejectSprite.gameObject.SetActive(value);
                this.SetBlackCurtain();
            }
        }
    }

    /// <summary>
    /// 未選択文字列
    /// </summary>
    public string NotSelectStr
    {
        get
        {
            return this.m_NotSelectLabel.text;
        }
        set
        {
            // A non-empty text both darkens the tile through SetBlackCurtain and makes CheckClick
            // refuse clicks, except in tower mode.
            if (value != this.m_NotSelectLabel.text)
            {
                this.m_NotSelectLabel.text = value;
                this.SetBlackCurtain();
            }
        }
    }

    /// <summary>
    /// レベル　hp　atk　def 切り替えグループ番号
    /// </summary>
    public int ViewParamLvHpAtkDef
    {
        get
        {
            return this.m_ViewParamLvHpAtkDef;
        }
        set
        {
            // Storing the group and redrawing it at once keeps the panel in step with the value.
            // _Set assigns 0 here, which also repaints the group-0 labels white.
            this.m_ViewParamLvHpAtkDef = value;
            this.SetViewParamGroup(this.m_ViewParamLvHpAtkDef);
        }
    }

    #endregion

    #region values

    /// <summary>
    /// 今のステータスを何にしているか値を保管しておくとこ
    /// </summary>
    protected int m_ViewParamLvHpAtkDef;

    /// <summary>
    /// An ID of -1 and an empty path mean no image is recorded. _Set resets both when the card
    /// changes, so the next LoadImage call starts a new load instead of returning early.
    /// </summary>
    protected int m_LastLoadImageID = -1;
    protected string m_LastLoadImagePath = string.Empty;

    /// <summary>
    /// ステータス表示切り替え
    /// </summary>
    /// <param name="group"></param>
    public virtual void SetViewParamGroup(int group)
    {
        // Without a card record, or with an empty slot (user_card_id -1), the labels stay as they
        // are. A group other than 0 or 1 also changes nothing. Example for group 0: level 12 and
        // max_level 40 show "12/40". The white colours undo any tint left by SetAddParam or
        // SetAddParams.
        if (this.m_Param == null) return;
        if (this.m_Param.user_card_id == -1) return;
        if (group == 0)
        {
            this.m_Status1.SetActive(true);
            this.m_Status2.SetActive(false);
            this.m_Status1Line1ValueLabel.text = string.Format("{0}/{1}", this.m_Param.level, this.m_Param.max_level);
            this.m_Status1Line2ValueLabel.text = this.m_Param.last_hp.ToString();
            this.m_Status1Line3ValueLabel.text = this.m_Param.last_atk.ToString();
            this.m_Status1Line4ValueLabel.text = this.m_Param.last_def.ToString();
            this.m_Status1Line2ValueLabel.color = Color.white;
            this.m_Status1Line3ValueLabel.color = Color.white;
            this.m_Status1Line4ValueLabel.color = Color.white;
            this.m_Status1Line2Label.color = Color.white;
            this.m_Status1Line3Label.color = Color.white;
            this.m_Status1Line4Label.color = Color.white;
        }
        else if (group == 1)
        {
            this.m_Status1.SetActive(false);
            this.m_Status2.SetActive(true);
            this.m_Status2Line1ValueLabel.text = this.m_Param.critical.ToString();
            this.m_Status2Line2ValueLabel.text = this.m_Param.sp.ToString();
            this.m_Status2Line3ValueLabel.text = this.m_Param.awake.ToString();
            // Attack speed is shown with a floor of 0.25, so a stored 0.1 displays as "0.25",
            // while 0.5 displays as "0.5".
            float attack = Mathf.Max(this.m_Param.attackSpeed, 0.25f);
            this.m_Status2Line4ValueLabel.text = attack.ToString();
        }
    }

    /// <summary>
    /// ステータスの表示位置をしていする
    /// </summary>
    /// <param name="y1"></param>
    /// <param name="y2"></param>
    /// <param name="y3"></param>
    /// <param name="y4"></param>
    public void SetStatusLayout(int y1, int y2, int y3, int y4)
    {
        // Only the four rows of the first status panel move. Each label and its value get the same
        // y (y1 for the first row through y4 for the fourth) and keep their own x and z, so the
        // label columns stay aligned. The second panel is not touched.
        Vector3 pos;
        pos = this.m_Status1Line1ValueLabel.gameObject.transform.localPosition;
        this.m_Status1Line1ValueLabel.gameObject.transform.localPosition = new Vector3(pos.x, y1, pos.z);
        pos = this.m_Status1Line1Label.gameObject.transform.localPosition;
        this.m_Status1Line1Label.gameObject.transform.localPosition = new Vector3(pos.x, y1, pos.z);
        pos = this.m_Status1Line2ValueLabel.gameObject.transform.localPosition;
        this.m_Status1Line2ValueLabel.gameObject.transform.localPosition = new Vector3(pos.x, y2, pos.z);
        pos = this.m_Status1Line2Label.gameObject.transform.localPosition;
        this.m_Status1Line2Label.gameObject.transform.localPosition = new Vector3(pos.x, y2, pos.z);
        pos = this.m_Status1Line3Label.gameObject.transform.localPosition;
        this.m_Status1Line3Label.gameObject.transform.localPosition = new Vector3(pos.x, y3, pos.z);
        pos = this.m_Status1Line3ValueLabel.gameObject.transform.localPosition;
        this.m_Status1Line3ValueLabel.gameObject.transform.localPosition = new Vector3(pos.x, y3, pos.z);
        pos = this.m_Status1Line4Label.gameObject.transform.localPosition;
        this.m_Status1Line4Label.gameObject.transform.localPosition = new Vector3(pos.x, y4, pos.z);
        pos = this.m_Status1Line4ValueLabel.gameObject.transform.localPosition;
        this.m_Status1Line4ValueLabel.gameObject.transform.localPosition = new Vector3(pos.x, y4, pos.z);
    }

    /// <summary>
    /// The support button's action is replaced. When pressed, it records m_CardPos in
    /// dataContainer.SupportEditIndex and switches to the "SupportUnitTop" screen. m_CardPos is
    /// read when the button is pressed, so it reflects the latest ViewParty or ViewPartyDummy call
    /// that took a SupportDeckContainer.
    /// </summary>
    public void ChangeSupportType()
    {
        this.supportButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            dataContainer.SupportEditIndex = m_CardPos;
            MyPageTransControl.Instance.Trans("SupportUnitTop", null);
        };
    }

    /// <summary>
    /// The is_blink_* flags let the blink coroutines run: _Set sets the HP and ATK flags from the
    /// seed values, and BlinkDef sets the DEF flag itself. The reduce flags hold each fade's
    /// direction and start as true, meaning fading out.
    /// </summary>
    private bool is_blink_hp = false;
    private bool is_blink_reduce_hp = true;
    private bool is_blink_atk = false;
    private bool is_blink_reduce_atk = true;
    private bool is_blink_def = false;
    private bool is_blink_reduce_def = true;

    #endregion
    #region protected member

    /// <summary>
    /// クリックされたときのアクション
    /// </summary>
    /// <param name="act"></param>
    /// <param name="idx"></param>
    /// <param name="mode"></param>
    public void SetAction(Action<int> act, int idx, QuestPartyManager.Mode mode)
    {
        // A stored indexed action takes priority over the ID click callback in OnClick. In tower
        // mode CheckClick ignores NotSelectStr, so the tile stays clickable even when it shows
        // not-selected text.
        this.m_Action = act;
        this.m_ActionIdx = idx;
        this.IsTower = mode == QuestPartyManager.Mode.Tower;
    }

    /// <summary>
    /// もう使わない時
    /// </summary>
    public void Dispose()
    {
        // This frees the tile's loading slot and destroys any loader still running. The texture
        // itself stays in the shared cache. m_Param is not cleared, so if the tile stays enabled,
        // Update will start a new load on a later frame.
        if (this.AssetBundleLoader != null)
        {
            m_LoadingList.Remove(this.gameObject);
            UnityEngine.Object.Destroy(this.AssetBundleLoader.gameObject);
            this.AssetBundleLoader = null;
        }
        this.m_CardImage.mainTexture = null;
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void Hide(Action<long> click = null)
    {
        // The click callback is kept so an empty slot can still be tapped through OnClick. m_Param
        // is not cleared, so Update keeps calling LoadImage for the previous card while its image
        // object stays hidden.
        this.m_Click = click;
        // Setting null installs a long-press wrapper that does nothing, which disarms any earlier
        // long-press callback.
        this.LongPressAction = null;
        this.m_CardImage.gameObject.SetActive(false);
        // These go through the setters so the curtain is recomputed. The lines below then force
        // both the reject sprite and the curtain off, whatever state the setters left.
        this.Reject = false;
        this.NotSelectStr = string.Empty;
        this.m_RejectSprite.gameObject.SetActive(false);
        this.m_BlackCurtainSprite.gameObject.SetActive(false);
        this.m_LeaderIconSprite.gameObject.SetActive(false);
        this.m_PartyIconSprite.gameObject.SetActive(false);
        this.m_ServantIconSprite.gameObject.SetActive(false);
        this.m_LockIconSprite.gameObject.SetActive(false);
        this.m_SupportIconSprite.gameObject.SetActive(false);
        this.m_GuildSupportIconSprite.gameObject.SetActive(false);
        this.m_PartnerIconSprite.gameObject.SetActive(false);
        this.m_FrameSprite.gameObject.SetActive(false);
        this.m_StatusFrameSprite.gameObject.SetActive(false);
        this.m_JobSprite.gameObject.SetActive(false);
        this.m_TypeIconSprite.gameObject.SetActive(false);
        this.m_ZoomButtonSprite.gameObject.SetActive(false);
        this.m_RaidKillerUnitSprite.gameObject.SetActive(false);
        this.m_StoryKillerUnitSprite.gameObject.SetActive(false);
        for (int i = 0; i < this.m_StarSprites.Length; i++) this.m_StarSprites[i].gameObject.SetActive(false);
        this.m_EvoFrameSprite.gameObject.SetActive(false);
        for (int i = 0; i < this.m_EvoIconSprites.Length; i++) this.m_EvoIconSprites[i].gameObject.SetActive(false);
        this.MySublimationObject.SetActive(false);
        this.supportButton.gameObject.SetActive(false);
        // The empty frame is the only element Hide turns on; _Set turns it off again when a card
        // is shown.
        this.m_EmptyFrameSprite.gameObject.SetActive(true);
    }


    /// <summary>
    /// カードパラメータ表示
    /// </summary>
    /// <param name="param"></param>
    /// <param name="zoom_click"></param>
    /// <param name="card_click"></param>
    /// <param name="card_press"></param>
    /// <param name="left_top_icon"></param>
    public void ViewUnit(
        UserDetailCardContainer param,
        Action<long> zoom_click = null,
        Action<long> card_click = null,
        Action<long> card_press = null,
        bool left_top_icon = true,
        bool is_raid_boss = false,
        bool is_story_killer = false)
    {

        // Empty or missing cards leave the tile as it was. left_top_icon picks icon layout 0 (own
        // collection: leader, party, servant, support, guild support and lock icons stacked) or
        // layout 1, which shows none of them.
        if (param == null) return;
        // カードがなければ起動しない
        if (param.user_card_id == -1) return;

        this._Set(param, zoom_click, card_click, card_press, is_raid_boss, is_story_killer);
        this.ViewIcon(left_top_icon ? 0 : 1);
    }

    /// <summary>
    /// カードパラメータ表示
    /// </summary>
    /// <param name="param"></param>
    /// <param name="deck_no"></param>
    /// <param name="zoom_click"></param>
    /// <param name="card_click"></param>
    /// <param name="card_press"></param>
    public void ViewPartyDummy(
        UserDetailCardContainer param,
        int deck_no,
        Action<long> zoom_click = null,
        Action<long> card_click = null,
        Action<long> card_press = null)
    {

        if (param == null) return;
        // カードがなければ起動しない
        if (param.user_card_id == -1) return;

        // Frame type 1 turns on the support button in _Set. Layout 4 then shows only the leader
        // icon for deck_no.
        this._Set(param, zoom_click, card_click, card_press, false, false, 1);
        this.ViewIcon(4, deck_no);
    }

    public void ViewPartyDummy(
            SupportDeckContainer param,
            int deck_no,
            Action<long> zoom_click = null,
            Action<long> card_click = null,
            Action<long> card_press = null)
    {
        if (param == null) return;

        // The deck position and support count are set before the empty-card check, so even an
        // empty slot gets them. Example: two cards in support_card_list and a support_num of 3
        // show "2/3".
        this.m_CardPos = param.card_param.deck_pos;
        this.supportNum.hasValue = param.support_card_list.Length + "/" + param.card_param.support_num;

        // カードがなければ起動しない
        if (param.card_param.user_card_id == -1) return;

        this._Set(param.card_param, zoom_click, card_click, card_press, false, false, 1);
        this.ViewIcon(4, deck_no);
    }


    /// <summary>
    /// カードパラメータ表示
    /// </summary>
    /// <param name="param"></param>
    /// <param name="deck_no"></param>
    /// <param name="zoom_click"></param>
    /// <param name="card_click"></param>
    /// <param name="card_press"></param>
    public void ViewParty(
        UserDetailCardContainer param,
        int deck_no,
        Action<long> zoom_click = null,
        Action<long> card_click = null,
        Action<long> card_press = null,
        bool is_raid_boss = false,
        bool is_story_killer = false,
        int frameNo = 0)
    {

        if (param == null) return;

        // The count uses a fixed denominator, so a support_num of 3 shows "3/5". It is set before
        // the empty-card check, so empty slots update it too.
        this.supportNum.hasValue = param.support_num + "/5";

        // カードがなければ起動しない
        if (param.user_card_id == -1) return;

        // frameNo becomes _Set's frameType, and only 1 shows the support button. Layout 2 stacks
        // the leader icon for deck_no, then the support and guild support icons.
        this._Set(param, zoom_click, card_click, card_press, is_raid_boss, is_story_killer, frameNo);
        this.ViewIcon(2, deck_no);
    }

    
    public void ViewParty(
            SupportDeckContainer param,
            int deck_no,
            Action<long> zoom_click = null,
            Action<long> card_click = null,
            Action<long> card_press = null,
            bool is_raid_boss = false,
            bool is_story_killer = false,
            int frameNo = 0)
    {
        if (param == null) return;

        this.m_CardPos = param.card_param.deck_pos;
        this.supportNum.hasValue = param.support_card_list.Length + "/" + param.card_param.support_num;

        // カードがなければ起動しない
        if (param.card_param.user_card_id == -1) return;

        this._Set(param.card_param, zoom_click, card_click, card_press, is_raid_boss, is_story_killer, frameNo);
        // Same as the UserDetailCardContainer overload, except that the deck position and support
        // count come from the container's card and support list.
        this.ViewIcon(2, deck_no);
    }

    /// <summary>
    /// カードパラメータ表示
    /// </summary>
    /// <param name="support_user_card"></param>
    /// <param name="zoom_click"></param>
    /// <param name="card_click"></param>
    /// <param name="card_press"></param>
    public void ViewSupport(
        SupportUserListContainer support_user_card,
        Action<long> zoom_click = null,
        Action<long> card_click = null,
        Action<long> card_press = null,
        bool is_raid_boss = false,
        bool is_story_killer = false)
    {
        if (support_user_card == null) return;

        if (support_user_card.leader_card_id == -1) return;

        // A new record is built from the support user's fields. leader_card_id is used as
        // user_card_id, card_id and cardno alike, and protect is 0 so the lock icon never appears.
        // Any field not copied here keeps whatever a new container holds, so the second status
        // group shows those values.
        this.m_Param = new UserDetailCardContainer();
        this.m_Param.user_id = support_user_card.user_id;
        this.m_Param.user_card_id = support_user_card.leader_card_id;
        this.m_Param.card_id = support_user_card.leader_card_id;
        this.m_Param.cardno = support_user_card.leader_card_id;
        this.m_Param.level = support_user_card.card_level;
        this.m_Param.max_level = support_user_card.card_max_level;
        this.m_Param.last_hp = support_user_card.card_hp;
        this.m_Param.last_atk = support_user_card.card_atk;
        this.m_Param.last_def = support_user_card.card_def;
        this.m_Param.protect = 0;

        // rarity is narrowed to short to fit the record's field.
        this.m_Param.rarity = (short)support_user_card.rarity;
        this.m_Param.elementType = support_user_card.elementType;
        this.m_Param.army_type = support_user_card.army_type;
        this.m_Param.evo_lv = support_user_card.evo_lv;
        this.m_Param.evo_max = support_user_card.evo_max;
        this.m_Param.seed_atk = support_user_card.seed_atk;
        this.m_Param.seed_def = support_user_card.seed_def;
        this.m_Param.seed_hp = support_user_card.seed_hp;
        this.m_Param.seed_max = support_user_card.seed_max;
        this.m_Param.upgrade_level = support_user_card.upgrade_level;
        this._Set(this.m_Param, zoom_click, card_click, card_press, is_raid_boss, is_story_killer);
        this.ViewIcon(3);

        // This must follow _Set, which assigns the card ID. Overwriting it with user_id means the
        // zoom, click and long-press callbacks, which read UnitStatsuID when they fire, receive
        // the support user's ID instead.
        this.UnitStatsuID = this.m_Param.user_id;

    }

    /// <summary>
    /// パラメーターを仮表示する sg対応
    /// </summary>
    /// <param name="atk"></param>
    /// <param name="def"></param>
    /// <param name="hp"></param>
    public void SetAddParam(int atk, int def, int hp)
    {

        // Both the label and its value are tinted green for a positive delta, red for a negative
        // one and white for zero. Example: last_hp 1200 with hp +150 shows "1350" in green.
        // m_Param is not checked here, so a View method must have run first.
        Action<UILabel, int> act = delegate (UILabel label, int _c)
        {
            if (_c > 0) label.color = Color.green;
            else if (_c < 0) label.color = Color.red;
            else label.color = Color.white;
        };

        int all_hp = this.m_Param.last_hp + hp;
        int all_atk = this.m_Param.last_atk + atk;
        int all_def = this.m_Param.last_def + def;
        this.m_Status1Line2ValueLabel.text = all_hp.ToString();
        this.m_Status1Line3ValueLabel.text = all_atk.ToString();
        this.m_Status1Line4ValueLabel.text = all_def.ToString();

        act(m_Status1Line2Label, hp);
        act(m_Status1Line3Label, atk);
        act(m_Status1Line4Label, def);

        act(m_Status1Line2ValueLabel, hp);
        act(m_Status1Line3ValueLabel, atk);
        act(m_Status1Line4ValueLabel, def);
    }


    /// <summary>
    /// パラメーターを仮表示する cw対応
    /// </summary>
    /// <param name="add_v"></param>
    public void SetAddParams(params int[] add_v)
    {
        // add_v is read in the order hp, atk, def and needs at least three entries. Positive
        // deltas tint both label and value (255,80,80), negative ones (0,192,255) and zero white.
        // Example: last_atk 800 with add_v[1] -50 shows "750" in the negative colour.
        UILabel[] labels = new UILabel[3];

        labels[0] = this.m_Status1Line2ValueLabel;
        labels[1] = this.m_Status1Line3ValueLabel;
        labels[2] = this.m_Status1Line4ValueLabel;

        Action<UILabel, UILabel, int> act = delegate (UILabel label1, UILabel label2, int c_)
        {
            if (c_ > 0)
            {
                label1.color = label2.color = new Color32(255, 80, 80, 255);
            }
            else if (c_ < 0)
            {
                label1.color = label2.color = new Color32(0, 192, 255, 255);
            }
            else
            {
                label1.color = label2.color = Color.white;
            }

        };
        act(labels[0], m_Status1Line2Label, add_v[0]);
        act(labels[1], m_Status1Line3Label, add_v[1]);
        act(labels[2], m_Status1Line4Label, add_v[2]);

        int all_hp = this.m_Param.last_hp + add_v[0];
        int all_atk = this.m_Param.last_atk + add_v[1];
        int all_def = this.m_Param.last_def + add_v[2];

        labels[0].text = all_hp.ToString();
        labels[1].text = all_atk.ToString();
        labels[2].text = all_def.ToString();



        // Icons from a previous call are destroyed first, so repeated previews do not pile up
        // arrows. Null slots left by zero deltas are skipped.
        if (this.m_UpDownIcon != null)
        {
            foreach (GameObject obj in this.m_UpDownIcon)
            {
                if (obj == null)
                {
                    continue;
                }
                Destroy(obj);
            }
        }
        // One slot per value label; slots whose delta is zero stay null.
        this.m_UpDownIcon = new GameObject[labels.Length];
        for (int i = 0; i < this.m_UpDownIcon.Length; ++i)
        {
            if (add_v[i] == 0)
            {
                continue;
            }
            string iconName = add_v[i] > 0 ? "Guild_StatesUp_icon" : "Guild_StatesDown_icon";
            // The up or down effect is chosen by the sign of the delta and loaded fresh from
            // Resources on each call.
            this.m_UpDownIcon[i] = Instantiate(Resources.Load("OnRom/Effect/Guild/GvG_battle/" + iconName)) as GameObject;

            // The icon is parented to its value label, then scale and position are reset because
            // parenting keeps the world transform. This places the icon at x -71, to the left of
            // the value.
            this.m_UpDownIcon[i].transform.parent = labels[i].transform;
            this.m_UpDownIcon[i].transform.localScale = Vector3.one;
            this.m_UpDownIcon[i].transform.localPosition = new Vector3(-71, 0, 0);
        }
    }

    #endregion
    #region PrivateMethod
    /// <summary>
    /// This calls m_Click directly and skips CheckClick and the indexed action. There is no null
    /// check, so m_Click must have been set by a View method or by Hide.
    /// </summary>
    public void TutorialClick()
    {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        this.m_Click(this.UnitStatsuID);
    }

    /// <summary>
    /// Both are set only by SetAction; IsTower is true when the mode passed there was Tower.
    /// </summary>
    private int m_ActionIdx;
    private bool IsTower = false;

    /// <summary>
    /// No.004 クリック条件
    /// </summary>
    /// <returns></returns>
    private bool CheckClick()
    {
        // Tower mode always allows the click. Otherwise any not-selected text blocks it, and an
        // empty string allows it.
        if (IsTower)
            return true;
        if (NotSelectStr != string.Empty)
            return false;

        return true;
    }

    /// <summary>
    /// 暗転切り替え
    /// </summary>
    private void SetBlackCurtain()
    {
        // The curtain is shown when the tile is rejected, when it has not-selected text, or both.
        this.m_BlackCurtainSprite.gameObject.SetActive(this.Reject || this.NotSelectStr != string.Empty);
    }

    /// <summary>
    /// 旗手のチェック
    /// </summary>
    /// <param name="user_card_id"></param>
    /// <param name="deck"></param>
    /// <returns></returns>
    private float SetLeaderIcon(long user_card_id, int deck)
    {
        // Deck numbers below 100 read slot 0 of a user deck. Decks 100, 101 and 102 read the
        // leader from other sources in dataContainer, and any higher number finds no leader. The
        // return value is the vertical space the icon uses, so ViewIcon can place the next icon
        // below it; 0 means hidden.
        UserDetailCardContainer leader = null;
        if (deck < 100)
        {
            leader = dataContainer.GetUserDeckCard(deck, 0);
        }
        else if (deck == 100)
        {
            // Deck 100 checks its first entry for null and deck 102 checks SparringDeck[0], but
            // deck 101 indexes deck_list[0] directly.
            if (dataContainer.DuelTopSelf.card_param[0] != null)
                leader = dataContainer.DuelTopSelf.card_param[0].card_param;
        }
        else if (deck == 101)
        {
            leader = dataContainer.TowerSelf.deck_list[0].card_param;
        }
        else if (deck == 102 && dataContainer.SparringDeck[0] != null)
        {
            leader = dataContainer.SparringDeck[0].card_param;
        }

        if (leader == null)
        {
            this.m_LeaderIconSprite.gameObject.SetActive(false);
            return 0f;
        }

        // The sprite's height is what gets returned as the space used, even though the variable is
        // named width.
        float width = this.m_LeaderIconSprite.height;
        if (leader.user_card_id != user_card_id)
        {
            this.m_LeaderIconSprite.gameObject.SetActive(false);
            return 0;
        }

        this.m_LeaderIconSprite.gameObject.SetActive(true);
        return width;
    }

    /// <summary>
    /// Decks 0 to 8 are scanned, and the search stops at the first one this card leads, leaving the
    /// icon shown. If no deck matches, the last probe hides the icon and 0 is returned.
    /// </summary>
    private float SetLeaderIcon(long user_card_id)
    {
        for (int deck = 0; deck < 9; deck++)
        {
            float size = this.SetLeaderIcon(user_card_id, deck);
            if (size > 0) return size;
        }
        return 0f;
    }

    private float SetPartyIcon(long user_card_id)
    {

        // Only positions 1 to 3 of decks 0 to 8 are searched, since position 0 is the leader and
        // is handled by SetLeaderIcon. The first match shows the party icon and returns its
        // height.
        this.m_PartyIconSprite.gameObject.SetActive(false);
        for (int deck = 0; deck < 9; deck++)
        {
            for (int pos = 1; pos < 4; pos++)
            {
                var param = dataContainer.GetUserDeckCard(deck, pos);
                if (param == null) continue;
                if (param.user_card_id == user_card_id)
                {
                    this.m_PartyIconSprite.gameObject.SetActive(true);
                    return this.m_PartyIconSprite.height;
                }
            }
        }

        return 0f;
    }

    /// <summary>
    /// アイコン類表示
    /// </summary>
    /// <param name="type"></param>
    /// <param name="deck_no"></param>
    private void ViewIcon(int type, int deck_no = 0)
    {
        // All seven corner icons are hidden first, so each layout only needs to turn on what
        // applies to it.
        this.m_ServantIconSprite.gameObject.SetActive(false);
        this.m_PartyIconSprite.gameObject.SetActive(false);
        this.m_LeaderIconSprite.gameObject.SetActive(false);
        this.m_LockIconSprite.gameObject.SetActive(false);
        this.m_SupportIconSprite.gameObject.SetActive(false);
        this.m_GuildSupportIconSprite.gameObject.SetActive(false);
        this.m_PartnerIconSprite.gameObject.SetActive(false);

        // Layout 0 stacks icons downward from the leader icon's y, and each shown icon lowers the
        // cursor by its height. Example: leader at y 40 with height 20 puts the party icon at 20;
        // if the party icon (height 20) also shows, the next icon goes at 0. Servant, support and
        // guild support match UserBase IDs against cardno.
        if (type == 0)
        {
            float y = this.m_LeaderIconSprite.transform.localPosition.y;
            y -= this.SetLeaderIcon(this.m_Param.user_card_id);

            Vector3 vec = this.m_PartyIconSprite.transform.localPosition;
            this.m_PartyIconSprite.transform.localPosition = new Vector3(vec.x, y, vec.z);
            y -= this.SetPartyIcon(this.m_Param.user_card_id);

            if (dataContainer.UserBase.leader_card_id == this.m_Param.cardno)
            {
                this.m_ServantIconSprite.gameObject.SetActive(true);
                vec = this.m_ServantIconSprite.transform.localPosition;
                this.m_ServantIconSprite.transform.localPosition = new Vector3(vec.x, y, vec.z);
                y -= this.m_ServantIconSprite.height;
            }
            if (dataContainer.UserBase.support_card_id == this.m_Param.cardno)
            {
                this.m_SupportIconSprite.gameObject.SetActive(true);
                vec = this.m_SupportIconSprite.transform.localPosition;
                this.m_SupportIconSprite.transform.localPosition = new Vector3(vec.x, y, vec.z);
                y -= this.m_SupportIconSprite.height;
            }
            if (dataContainer.UserBase.gvg_support_card_id == this.m_Param.cardno)
            {
                this.m_GuildSupportIconSprite.gameObject.SetActive(true);
                vec = this.m_GuildSupportIconSprite.transform.localPosition;
                this.m_GuildSupportIconSprite.transform.localPosition = new Vector3(vec.x, y, vec.z);
                y -= this.m_GuildSupportIconSprite.height;
            }

            // The lock icon is always moved to the cursor, but it is shown only when protect
            // equals 1.
            vec = this.m_LockIconSprite.transform.localPosition;
            this.m_LockIconSprite.transform.localPosition = new Vector3(vec.x, y, vec.z);
            y -= this.m_LockIconSprite.height;
            if (this.m_Param.protect == 1)
            {
                this.m_LockIconSprite.spriteName = "tx_c_lock";
                this.m_LockIconSprite.gameObject.SetActive(true);
            }
        }
        // 相手の情報
        //
        else if (type == 1)
        {

        }
        // 編成ユニットポップアップ
        //
        else if (type == 2)
        {
            // Layout 2 stacks only the leader icon for the given deck, then the support and guild
            // support icons; there is no party, servant or lock icon.
            float y = this.m_LeaderIconSprite.transform.localPosition.y;
            y -= this.SetLeaderIcon(this.m_Param.user_card_id, deck_no);

            if (dataContainer.UserBase.support_card_id == this.m_Param.cardno)
            {
                this.m_SupportIconSprite.gameObject.SetActive(true);
                Vector3 vec = this.m_SupportIconSprite.transform.localPosition;
                this.m_SupportIconSprite.transform.localPosition = new Vector3(vec.x, y, vec.z);
                y -= this.m_SupportIconSprite.height;
            }
            if (dataContainer.UserBase.gvg_support_card_id == this.m_Param.cardno)
            {
                this.m_GuildSupportIconSprite.gameObject.SetActive(true);
                Vector3 vec = this.m_GuildSupportIconSprite.transform.localPosition;
                this.m_GuildSupportIconSprite.transform.localPosition = new Vector3(vec.x, y, vec.z);
                y -= this.m_GuildSupportIconSprite.height;
            }
        }

        //サポート
        else if (type == 3)
        {
            //カードのサポート分を表示
            this.m_PartnerIconSprite.gameObject.SetActive(true);
        }
        else if (type == 4)
        {
            // Layout 4 shows only the leader icon for deck_no.
            float y = this.m_LeaderIconSprite.transform.localPosition.y;
            y -= this.SetLeaderIcon(this.m_Param.user_card_id, deck_no);
        }

    }

    /// <summary>
    /// カードパラメータセット
    /// </summary>
    /// <param name="param"></param>
    /// <param name="zoom_click"></param>
    /// <param name="card_click"></param>
    /// <param name="card_press"></param>
    private void _Set(
        UserDetailCardContainer param,
        Action<long> zoom_click = null,
        Action<long> card_click = null,
        Action<long> card_press = null,
        bool is_raid_boss = false,
        bool is_story_killer = false,
        int frameType = 0)
    {
        // This is the core setup shared by every View method. The guards repeat the callers'
        // checks, so a direct call with an empty slot also changes nothing.
        if (param == null) return;
        // カードがなければ起動しない
        if (param.user_card_id == -1) return;

        // The image cache is static and created on the first _Set of any tile, from a prefab, with
        // room for 100 textures. All later tiles share it.
        if (CardSmall.m_CacheManager == null)
        {
            ResourceCacheManager emptyCacheManager = Resources.Load<ResourceCacheManager>("Prefabs/MyPage/Utility/ResourceCacheManager");
            CardSmall.m_CacheManager = GameObject.Instantiate(emptyCacheManager);
            CardSmall.m_CacheManager.CacheCapacity = 100;
        }

        // 様々な表示切り替えに備え保存
        //
        this.m_Param = param;
        this.m_CardImage.gameObject.SetActive(true);
        this.UnitStatsuID = this.m_Param.user_card_id;
        

        // If the card number or its small-image path differs from the last load, the record and
        // texture are cleared so LoadImage starts a new load on the next Update. Setting the same
        // card again keeps its current texture.
        if (this.m_LastLoadImageID != this.m_Param.cardno || this.m_LastLoadImagePath != Global.GetSImageUrl(this.m_Param.cardno, m_Param.upgrade_level))
        {
            this.m_LastLoadImageID = -1;
            this.m_LastLoadImagePath = string.Empty;
            this.m_CardImage.mainTexture = null;
        }

        this.m_EmptyFrameSprite.gameObject.SetActive(false);

        this.m_FrameSprite.gameObject.SetActive(true);
        // The card frame follows the element type and the status frame follows the rarity.
        m_FrameSprite.spriteName = MyPageData.GetElementCardFrameName(m_Param.elementType);

        this.m_StatusFrameSprite.gameObject.SetActive(true);
        this.m_StatusFrameSprite.spriteName = MyPageData.GetRarityCardFrame(m_Param.rarity);

        // Only frame type 1 shows the support button; every other value hides it.
        if (frameType == 1)
        {
            supportButton.gameObject.SetActive(true);
        }
        else
        {
            supportButton.gameObject.SetActive(false);
        }

        this.m_JobSprite.gameObject.SetActive(true);
        this.m_JobSprite.spriteName = MyPageData.GetElementIconName(this.m_Param.elementType);

        this.m_TypeIconSprite.gameObject.SetActive(true);
        this.m_TypeIconSprite.spriteName = MyPageData.GetArmyIconName(this.m_Param.army_type);

        this.m_ZoomButtonSprite.gameObject.SetActive(true);

        // レイドキラー描画
        bool is_rk = false;
        // The raid check runs only when the caller asks for it and raid info exists. The musou
        // block below then overwrites the result when musou info exists, the musou type is not 2,
        // the quest type is Musou or 0, and it is not a story quest.
        if (is_raid_boss && (dataContainer.CommonRaidInfo != null))
        {
            is_rk = dataContainer.CommonRaidInfo.IsKillerUnit(this.m_Param.card_id);
        }
        //無双の表示を追加
        if (dataContainer.MusouInfo != null)
        {
            if (dataContainer.CurrentMusouType != 2)
            {
                if (dataContainer.QuestTypeID == dataContainer.QuestType.Musou || dataContainer.QuestTypeID == 0)
                {
                    if (dataContainer.IsStoryQuest == 0)
                    {
                        is_rk = dataContainer.MusouInfo.IsKillerUnit(this.m_Param.card_id);
                    }
                }
            }
        }

        // Only HP and ATK blink flags are set here; BlinkDef works out its own flag when it
        // starts. Once a blink coroutine has stopped, only re-enabling the object starts it again.
        if (this.m_Param.seed_hp > 0)
        {
            this.is_blink_hp = true;
        }
        else
        {
            this.is_blink_hp = false;
        }

        if (this.m_Param.seed_atk > 0)
        {
            this.is_blink_atk = true;
        }
        else
        {
            this.is_blink_atk = false;
        }

        // The raid killer badge reflects the final result of both checks above.
        this.m_RaidKillerUnitSprite.gameObject.SetActive(is_rk);
        // ストーリーキラー描画
        bool is_sk = false;
        // The story killer badge needs the caller's request, story info with a card list, and a
        // musou type of -1. A musou type of 2 in a Musou quest, for the player's own card, then
        // overwrites the result with the musou check.
        if (is_story_killer && (dataContainer.CommonStoryInfo != null) && (dataContainer.CommonStoryInfo.sp_card_ids != null))
        {
            if (dataContainer.CurrentMusouType == -1)
            {
                is_sk = Array.Exists(dataContainer.CommonStoryInfo.sp_card_ids, x => x == this.m_Param.card_id);
            }
        }
        //無双の表示を追加
        if (dataContainer.MusouInfo != null)
        {
            if (dataContainer.CurrentMusouType == 2)
            {
                if (dataContainer.QuestTypeID == dataContainer.QuestType.Musou)
                {
                    if (dataContainer.UserID == this.m_Param.user_id)
                    {
                        is_sk = dataContainer.MusouInfo.IsKillerUnit(this.m_Param.card_id);
                    }
                }
            }
        }
        this.m_StoryKillerUnitSprite.gameObject.SetActive(is_sk);
        Vector3 pos = this.m_StoryKillerUnitSprite.transform.localPosition;
        this.m_StoryKillerUnitSprite.transform.localPosition = pos;

        // Stars and evolution marks come from the record just stored; SetEvoIcon also reads
        // m_Param.upgrade_level.
        this.SetStarIcon(m_Param.rarity);
        this.SetEvoIcon(m_Param.evo_lv, m_Param.evo_max);

        // Going through the property resets to the level/HP/ATK/DEF view and redraws it in white.
        this.ViewParamLvHpAtkDef = 0;
        // The zoom action reads UnitStatsuID when it fires, so ViewSupport's later overwrite with
        // user_id reaches it too. With no zoom callback the button stays silent.
        this.m_ZoomButton.m_Action = () =>
        {
            if (zoom_click != null)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                zoom_click(this.UnitStatsuID);
            }
        };
        // With no card_click, a tap on the card falls back to the zoom callback.
        this.m_Click = card_click ?? zoom_click;

        // A long press prefers card_press and falls back to zoom_click. Assigning the property
        // here re-arms the long press, which clears itself after each use.
        if (card_press != null)
        {
            this.LongPressAction =
                (long card_id) =>
                {
                    card_press(card_id);
                };
        }
        else
        {
            this.LongPressAction = zoom_click;
        }

    }

    /// <summary>
    /// Deactivating the GameObject stops its coroutines, and OnEnable starts a fresh set each time
    /// it is activated again.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine("KickBlinks");
    }

    private IEnumerator KickBlinks()
    {
        // The one-second wait gives a View method time to set m_Param and the blink flags before
        // the coroutines check them.
        yield return new WaitForSeconds(1.0f);

        StartCoroutine("BlinkHp");
        StartCoroutine("BlinkAtk");
        StartCoroutine("BlinkDef");
    }

    /// <summary>
    /// 星の数を表示
    /// </summary>
    /// <param name="rarity"></param>
    private void SetStarIcon(int rarity)
    {
        // A rarity of r shows r+1 stars, placed at x = -(r - i) * 16, so the last shown star sits
        // at 0 and earlier ones step left. Example: rarity 2 puts stars 0, 1 and 2 at -32, -16 and
        // 0 and hides the rest. A rarity of -1 hides every star.
        for (int i = 0; i < this.m_StarSprites.Length; i++)
        {
            UISprite sprite = this.m_StarSprites[i];
            if (i < rarity + 1)
            {
                sprite.gameObject.SetActive(true);

                Vector3 vec = sprite.transform.localPosition;
                float dis = (rarity - i) * 16f;
                sprite.transform.localPosition = new Vector3(-dis, vec.y, vec.z);
            }
            else
            {
                sprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 進化の表示
    /// </summary>
    /// <param name="evo_lv"></param>
    /// <param name="evo_max"></param>
    protected void SetEvoIcon(int evo_lv, int evo_max)
    {
        // Evolution marks apply only when upgrade_level is 0 or below; otherwise the sublimation
        // number replaces the frame. The icon array must hold at least four sprites. A negative
        // evo_lv hides both the frame and the sublimation object.
        if (m_Param.upgrade_level <= 0)
        {
            UISprite none = this.m_EvoIconSprites[0];
            UISprite evo = this.m_EvoIconSprites[1];
            UISprite double_evo = this.m_EvoIconSprites[2];
            UISprite triple_evo = this.m_EvoIconSprites[3];

            // -1は未取得
            if (evo_lv >= 0)
            {
                // 進化段階フレーム その２
                if (evo_max == 4)
                {
                    // A max of 4 is folded into the smaller layouts. Levels 3 and 4 use the
                    // two-mark layout (max 1), where 4 becomes 1 and 3 becomes 0; levels 0 to 2
                    // keep their value in the four-mark layout (max 3). Example: lv 4, max 4
                    // becomes lv 1, max 1, which uses frame "tx_c_card_awake2" and shows the none
                    // and double_evo marks.
                    if (evo_lv >= 3)
                    {
                        evo_max = 1;
                        if (evo_lv == 4) evo_lv = 1;
                        else evo_lv = 0;
                    }
                    else
                    {
                        evo_max = 3;
                    }
                }

                //max値の導出を全部かえないと4以降は表示がおかしくなる
                int awake_frame_num = evo_max + 1;
                // The frame name is built from evo_max + 1, so a max of 3 selects
                // "tx_c_card_awake4". MakePixelPerfect resizes the sprite to match the new frame.
                string str = "tx_c_card_awake" + awake_frame_num;
                this.m_EvoFrameSprite.gameObject.SetActive(true);
                this.m_EvoFrameSprite.spriteName = str;
                this.m_EvoFrameSprite.MakePixelPerfect();
                this.MySublimationObject.SetActive(false);

                // Each mark is shown when evo_lv has reached its step, and the marks are placed in
                // a fixed column for this layout. For an evo_max outside 0 to 3 after folding, the
                // frame is still set but the marks keep their previous state.
                if (evo_max == 3)
                {
                    if (evo_lv >= 3)
                    {
                        triple_evo.gameObject.SetActive(true);
                    }
                    else
                    {
                        triple_evo.gameObject.SetActive(false);
                    }

                    if (evo_lv >= 2)
                    {
                        double_evo.gameObject.SetActive(true);
                    }
                    else
                    {
                        double_evo.gameObject.SetActive(false);
                    }

                    if (evo_lv >= 1)
                    {
                        evo.gameObject.SetActive(true);
                    }
                    else
                    {
                        evo.gameObject.SetActive(false);
                    }

                    if (evo_lv >= 0)
                    {
                        none.gameObject.SetActive(true);
                    }
                    else
                    {
                        none.gameObject.SetActive(false);
                    }
                    none.transform.localPosition = new Vector3(-14, -12, 0);
                    evo.transform.localPosition = new Vector3(-14, -30, 0);
                    double_evo.transform.localPosition = new Vector3(-13, -47, 0);
                    triple_evo.transform.localPosition = new Vector3(-13, -61, 0);

                }
                else if (evo_max == 2)
                {
                    // The two-step layout hides the third mark and shows the none, evo and
                    // double_evo marks up to evo_lv.
                    triple_evo.gameObject.SetActive(false);

                    if (evo_lv >= 2)
                    {
                        double_evo.gameObject.SetActive(true);
                    }
                    else
                    {
                        double_evo.gameObject.SetActive(false);
                    }

                    if (evo_lv >= 1)
                    {
                        evo.gameObject.SetActive(true);
                    }
                    else
                    {
                        evo.gameObject.SetActive(false);
                    }

                    if (evo_lv >= 0)
                    {
                        none.gameObject.SetActive(true);
                    }
                    else
                    {
                        none.gameObject.SetActive(false);
                    }
                    none.transform.localPosition = new Vector3(-14, -13, 0);
                    evo.transform.localPosition = new Vector3(-14, -30.5f, 0);
                    double_evo.transform.localPosition = new Vector3(-13, -47, 0);
                }
                else if (evo_max == 1)
                {
                    // The one-step layout uses the double_evo sprite as its second mark and hides
                    // the plain evo sprite.
                    triple_evo.gameObject.SetActive(false);
                    evo.gameObject.SetActive(false);

                    if (evo_lv >= 1)
                    {
                        double_evo.gameObject.SetActive(true);
                    }
                    else
                    {
                        double_evo.gameObject.SetActive(false);
                    }

                    if (evo_lv >= 0)
                    {
                        none.gameObject.SetActive(true);
                    }
                    else
                    {
                        none.gameObject.SetActive(false);
                    }
                    none.transform.localPosition = new Vector3(-14, -13, 0);
                    double_evo.transform.localPosition = new Vector3(-13, -30, 0);
                }
                else if (evo_max == 0)
                {
                    // The zero-step layout shows only the base mark.
                    triple_evo.gameObject.SetActive(false);
                    double_evo.gameObject.SetActive(false);
                    evo.gameObject.SetActive(false);

                    if (evo_lv >= 0)
                    {
                        none.gameObject.SetActive(true);
                    }
                    else
                    {
                        none.gameObject.SetActive(false);
                    }
                    none.transform.localPosition = new Vector3(-15, -13, 0);
                }

            }
            else
            {
                this.m_EvoFrameSprite.gameObject.SetActive(false);
                this.MySublimationObject.SetActive(false);
            }
        }
        else
        {
            // For upgraded cards the evolution frame is hidden and the upgrade level is shown as
            // an atlas number. The individual mark sprites are left as they were.
            this.m_EvoFrameSprite.gameObject.SetActive(false);
            this.MySublimationObject.SetActive(true);
            this.MySublimationAtlasNumber.m_Value = m_Param.upgrade_level;
        }
    }
    /// <summary>
    /// This runs every frame from Update. When the path already matches and a texture is present or
    /// a load is running, it returns at once. When five loads are already in progress it returns
    /// without recording anything, so a later frame retries once a slot frees up.
    /// </summary>
    protected virtual void LoadImage(int card_no, int upgrade_level)
    {
        string path = Global.GetSImageUrl(card_no, upgrade_level);

        if (this.m_LastLoadImagePath == path)
        {
            if ((m_CardImage.mainTexture != null) || (this.AssetBundleLoader != null))
            {
                //現状のカードと一致しており、読み込み中か画像がロード済みならなにもしない
                return;
            }
        }

        // This checks m_Param.cardno, not the card_no argument; Update passes the same value.
        if (m_Param.cardno == -1) return;
        int loading_count = LoadingCount();
        // Example: with five tiles already loading, a sixth returns here and retries each frame
        // until a slot is free.
        if (loading_count >= LoadingBandleMax) return;

        // The ID and path are recorded before the load starts, so later frames take the early
        // return while the load is in progress.
        this.m_LastLoadImageID = card_no;
        this.m_LastLoadImagePath = path;
        this.m_CardImage.mainTexture = null;

        // A loader still working on an earlier path is destroyed and its slot released, so its
        // callback cannot overwrite the new texture.
        if (this.AssetBundleLoader != null)
        {
            m_LoadingList.Remove(this.gameObject);
            Destroy(this.AssetBundleLoader.gameObject);
            this.AssetBundleLoader = null;
        }
        // The texture is drawn at depth 2, and MakePixelPerfect sizes the widget to the texture.
        Action<Texture> set_texture = (Texture tex) => {
            this.m_CardImage.mainTexture = tex;
            this.m_CardImage.depth = 2;
            this.m_CardImage.SetDirty();
            this.m_CardImage.MakePixelPerfect();
        };

        // The cache is keyed by path and shared by all tiles, so a card already loaded by any tile
        // is shown at once without a loader.
        if (m_CacheManager.ContainsKey(path))
        {
            set_texture((Texture)m_CacheManager.Get(path));
            return;
        }
        else
        {
            AssetBundleObjects assetbundle = null;
            this.AssetBundleLoader = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
            Action<UnityEngine.Object> action =
                (UnityEngine.Object asset) =>
                {
                    // Unity's overloaded null check skips the work if this tile was destroyed
                    // during the load. Freeing the slot before setting the texture lets other
                    // tiles start their loads.
                    if (this != null && this.gameObject != null)
                    {
                        GameObject card_obj = (GameObject)asset;
                        UITexture card = card_obj.GetComponent<UITexture>();
                        assetbundle = null;
                        m_LoadingList.Remove(this.gameObject);
                        if (card != null)
                        {
                            // Two tiles can load the same path at once, and this check keeps the
                            // second result from being added again.
                            if (!m_CacheManager.ContainsKey(path))
                            {
                                m_CacheManager.Add(path, card.mainTexture);
                            }
                            set_texture(card.mainTexture);
                        }
                    }
                };

            // On failure the wait indicator stops, the slot and loader are released, and an error
            // popup opens whose retry calls LoadImage again with the same arguments.
            Action action_error = delegate ()
            {
                WaitIcon.Stop();
                if (this.gameObject != null)
                {
                    m_LoadingList.Remove(this.gameObject);
                    if (this.AssetBundleLoader != null)
                    {
                        Destroy(this.AssetBundleLoader.gameObject);
                        this.AssetBundleLoader = null;
                    }
                    PopupError.Open(assetbundle, () => { this.LoadImage(card_no, upgrade_level); });
                }
                assetbundle = null;
            };
            // The returned handle is kept so the error popup can receive it. The tile joins the
            // loading list only after the load has started.
            assetbundle = this.AssetBundleLoader.LoadStart(path, action, action_error, false);
            m_LoadingList.Add(this.gameObject);
        }
    }

    /// <summary>
    /// クリックされたときに動作するスクリプト
    /// </summary>
    private void OnClick()
    {
        // Clicks are refused by CheckClick when the tile shows not-selected text outside tower
        // mode. Otherwise the indexed action wins over the ID callback, and with neither set the
        // click is silent.
        var click = CheckClick();
        if (click)
        {
            if (this.m_Action != null)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                this.m_Action(this.m_ActionIdx);
            }
            else if (this.m_Click != null)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                this.m_Click(this.UnitStatsuID);
            }
        }
    }

    /// <summary>
    /// The property setters compare against the current state, so this applies the initial curtain
    /// state. The loading list is static and created once, by the first tile to wake.
    /// </summary>
    void Awake()
    {
        this.Reject = false;
        this.NotSelectStr = string.Empty;

        if (m_LoadingList == null)
        {
            m_LoadingList = new List<GameObject>();
        }
        // The serialized long-press reference is replaced with the component obtained from this
        // object through SafeGetComponent.
        this.m_LongPress = gameObject.SafeGetComponent<OnLongPress>();
    }

    void Update()
    {
        // Polling every frame is what starts, retries and repeats image loads. LoadImage's early
        // return keeps later frames cheap once the texture is set.
        if (this.m_Param != null) this.LoadImage(this.m_Param.cardno, m_Param.upgrade_level);
    }



    /*****
     * E2 blink effect
     *
     * hp
     *****/
    private IEnumerator BlinkHp()
    {
        // A local switch decides what the next swap shows; it starts as true, so the first swap
        // shows the "+seed" bonus.
        bool is_blink_hp_switch = true;

        while (true)
        {

            if (this.is_blink_hp == true)
            {
                if (this.is_blink_reduce_hp == true)
                {
                    // Each frame step moves alpha by 0.1, so a full fade takes around ten steps.
                    this.m_Status1Line2ValueLabel.alpha -= 0.1f;
                }
                else if (this.is_blink_reduce_hp == false)
                {
                    this.m_Status1Line2ValueLabel.alpha += 0.1f;
                }

                // At the bottom of a fade the direction flips and the text swaps. One swap shows
                // "+seed_hp" in red when it equals seed_max and yellow otherwise; the next
                // restores last_hp in white. This overwrites any preview from SetAddParam or
                // SetAddParams.
                if (this.m_Status1Line2ValueLabel.alpha < 0.01)
                {
                    this.is_blink_reduce_hp = false;
                    if (is_blink_hp_switch == true)
                    {
                        this.m_Status1Line2ValueLabel.text = "+" + this.m_Param.seed_hp.ToString();
                        if(this.m_Param.seed_hp == this.m_Param.seed_max)
                        {
                            this.m_Status1Line2ValueLabel.color = Color.red;
                        }
                        else
                        {
                            this.m_Status1Line2ValueLabel.color = Color.yellow;
                        }
                        is_blink_hp_switch = false;
                    }
                    else
                    {
                        this.m_Status1Line2ValueLabel.text = this.m_Param.last_hp.ToString();
                        this.m_Status1Line2ValueLabel.color = Color.white;
                        is_blink_hp_switch = true;
                    }
                }
                else if (this.m_Status1Line2ValueLabel.alpha > 0.99)
                {
                    // At full opacity the value is held for one second before the next fade out
                    // starts.
                    yield return new WaitForSeconds(1.0f);
                    this.is_blink_reduce_hp = true;
                }
            }

            // The loop ends as soon as the flag is false, and nothing restarts it until OnEnable
            // runs again.
            if (this.is_blink_hp == false)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /*****
     * E2 blink effect
     *
     * atk
     *****/
    private IEnumerator BlinkAtk()
    {
        // The cycle is the same as BlinkHp, applied to the ATK value label with seed_atk and
        // last_atk.
        bool is_blink_atk_switch = true;

        while (true)
        {

            if (this.is_blink_atk == true)
            {
                if (this.is_blink_reduce_atk == true)
                {
                    this.m_Status1Line3ValueLabel.alpha -= 0.1f;
                }
                else if (this.is_blink_reduce_atk == false)
                {
                    this.m_Status1Line3ValueLabel.alpha += 0.1f;
                }

                if (this.m_Status1Line3ValueLabel.alpha < 0.01)
                {
                    this.is_blink_reduce_atk = false;
                    if (is_blink_atk_switch == true)
                    {
                        // The bonus is shown in red when it equals seed_max and in yellow
                        // otherwise.
                        this.m_Status1Line3ValueLabel.text = "+" + this.m_Param.seed_atk.ToString();
                        if (this.m_Param.seed_atk == this.m_Param.seed_max)
                        {
                            this.m_Status1Line3ValueLabel.color = Color.red;
                        }
                        else
                        {
                            this.m_Status1Line3ValueLabel.color = Color.yellow;
                        }

                        is_blink_atk_switch = false;
                    }
                    else
                    {
                        this.m_Status1Line3ValueLabel.text = this.m_Param.last_atk.ToString();
                        this.m_Status1Line3ValueLabel.color = Color.white;
                        is_blink_atk_switch = true;
                    }
                }
                else if (this.m_Status1Line3ValueLabel.alpha > 0.99)
                {
                    // After the one-second hold at full opacity, the next fade out begins.
                    yield return new WaitForSeconds(1.0f);
                    this.is_blink_reduce_atk = true;
                }
            }
            if (this.is_blink_atk == false)
            {
                break;
            }
            else
            { 
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /*****
     * E2 blink effect
     *
     * def
     *****/
    private IEnumerator BlinkDef()
    {
        // Unlike HP and ATK, this coroutine reads seed_def once when it starts, so a later _Set
        // does not change whether DEF blinks until the object is enabled again.
        bool is_blink_def_switch = true;

        // With no card record after the startup delay, DEF never blinks during this enable cycle.
        if (this.m_Param == null)
        {
            yield break;
        }
        if (this.m_Param.seed_def > 0)
        {
            this.is_blink_def = true;
        }
        else
        {
            this.is_blink_def = false;
        }

        while (true)
        {

            if (this.is_blink_def == true)
            {
                if (this.is_blink_reduce_def == true)
                {
                    this.m_Status1Line4ValueLabel.alpha -= 0.1f;
                }
                else if (this.is_blink_reduce_def == false)
                {
                    this.m_Status1Line4ValueLabel.alpha += 0.1f;
                }

                if (this.m_Status1Line4ValueLabel.alpha < 0.01)
                {
                    this.is_blink_reduce_def = false;
                    if (is_blink_def_switch == true)
                    {
                        // The bonus is shown in red when it equals seed_max and in yellow
                        // otherwise; the next swap restores last_def in white.
                        this.m_Status1Line4ValueLabel.text = "+" + this.m_Param.seed_def.ToString();
                        if (this.m_Param.seed_def == this.m_Param.seed_max)
                        {
                            this.m_Status1Line4ValueLabel.color = Color.red;
                        }
                        else
                        {
                            this.m_Status1Line4ValueLabel.color = Color.yellow;
                        }

                        is_blink_def_switch = false;
                    }
                    else
                    {
                        this.m_Status1Line4ValueLabel.text = this.m_Param.last_def.ToString();
                        this.m_Status1Line4ValueLabel.color = Color.white;
                        is_blink_def_switch = true;
                    }
                }
                else if (this.m_Status1Line4ValueLabel.alpha > 0.99)
                {
                    // The value holds at full opacity for one second, then fades out again.
                    yield return new WaitForSeconds(1.0f);
                    this.is_blink_reduce_def = true;
                }
            }
            if (this.is_blink_def == false)
            {
                break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    #endregion
}
