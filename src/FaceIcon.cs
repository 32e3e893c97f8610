/*
 * Shows a card's face icon and loads the face picture through the global asset bundle manager.
 * Set, or SetFrame followed by Load, fixes frames and icons from the card numbers and starts
 * LoadImage, which stores a load handle in obj_load_no and m_Objects. Update then polls that
 * handle each frame. Once the load is done, it copies the texture into m_FaceImage or, for the
 * game master number, instantiates a separate icon object. m_IsFaceImageDone and
 * m_FaceImage.enabled keep a result from being applied twice. Release, OnDestroy and a new
 * LoadImage unload the held handle.
 */
using System;

using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// 顔アイコンのScript
/// 頻繁にPrefab化することが発生することと、
///　クリック時等を制御する親コンポーネントとして責務を明らかにするために、
/// FaceFrame/FaceButton/FaceImageを１つにまとめました
/// </summary>
public class FaceIcon : MonoBehaviour
{
    public const string PrefabPath = "OnRom/MyPage/FaceIcon";
    /// <summary>
    /// Card number -2 marks the game master: LoadImage fetches a fixed common icon for it, and
    /// Update instantiates that icon as a child object instead of copying a texture.
    /// </summary>
    private const int GAMEMASTER = -2;
	
    [SerializeField]
    UITexture m_FaceImage; //!< 顔画像
    [SerializeField]
    UISprite m_FaceFrame; //!< 枠
    [SerializeField]
    UISprite m_NonElementFrame; //!< 枠
    [SerializeField]
    UISprite m_BG;
    [SerializeField]
    UISprite m_ArmyIcon;
    [SerializeField]
    UISprite m_AbilityIcon;
    [SerializeField]
    GameObject m_AbilityFrame; //!< 枠
    [SerializeField]
    UIButtonScale m_ButtonScale;
    [SerializeField]
    BoxCollider m_Collider;
    [SerializeField]
    OnClickCallAction m_Click;
    [SerializeField]
    UIWidget m_Widget;

	/// <summary>
	/// Upgrade stars: the object is shown only through ShowSublimation, and the number widget holds
	/// the star count.
	/// </summary>
	[SerializeField] private GameObject MySublimationObject = null;
    [SerializeField] private AtlasNumber MySublimationAtlasNumber = null;

    //!< 読み込みんだ時に生成してくるやつ
    GameObject m_MasterIcon;
	
	/**
	* @brief 画像ファイルの読み込み終了フラグ。
	*/
    bool m_IsFaceImageDone;
    
    /// <summary>
    /// Remembered so Load and the error retry in Update can repeat the same request.
    /// </summary>
    int m_CardNo;
    
    int m_UpgradeLevel;
    
	//!< 枠などに使用するDepth
    int _depth;
    
	//!< 読み込みんだ時に生成してくるやつ
    AssetBundleObjects m_Objects;

    /// <summary>
    /// Handle returned by the asset bundle manager for the current load, used for every Unload
    /// call; starts at Global.LoadInitialValue.
    /// </summary>
    int obj_load_no = Global.LoadInitialValue;

    /// <summary>
    /// Set by Set when the card has an upgrade level above 0, and read by ShowSublimation.
    /// </summary>
    private bool MySublimationFlg = false;

    /// <summary>
    /// Loads the prefab from PrefabPath under Resources and instantiates it at the origin;
    /// SetParent with false keeps the prefab's local position, rotation and scale under the new
    /// parent, and a null parent leaves the instance at the scene root.
    /// </summary>
    public static FaceIcon GetInstance(Transform parent)
    {
        var prefab = Resources.Load<FaceIcon>(PrefabPath);
        var instance = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        if (parent != null)
        {
            instance.transform.SetParent(parent, false);
        }
        return instance;
    }

    //! 枠などに使用するDepth
    public int m_Depth
    {
        get { return _depth; }
        set
        {
            // Only a changed value restacks the widgets, background lowest: for value 10 the
            // background gets 10, the face image 11, both frames 12 and the army icon 13.
            // Assigning the current value again re-applies nothing.
            if (_depth != value)
            {
                _depth = value;
                m_BG.depth = _depth;
                m_FaceImage.depth = _depth + 1;
                m_FaceFrame.depth = _depth + 2;
                if (m_NonElementFrame != null)
                {
                    m_NonElementFrame.depth = _depth + 2;
                }
                m_ArmyIcon.depth = _depth + 3;
            }
        }
    }

    //! クリック時に行いたいaction
    public Action Click
    {
        // The getter is private, so outside code can assign a click action but not read it back.
        private get { return m_Click.m_Action; }
        set
        {
            // After storing the action, the press-scale effect is enabled only if an action
            // exists, so an icon without a handler does not animate when pressed.
            m_Click.m_Action = value;
            SetButtonScaleEnabled();
        }
    }

    public bool IsFaceImageDone
    {
        get { return m_IsFaceImageDone; }
    }

    /// <summary>
    /// Sets up frames without starting a download: card and upgrade level are only remembered, and
    /// Load must be called later to fetch the face. The ability sprite is chosen but left hidden,
    /// as is the ability frame.
    /// </summary>
    public void SetFrame(int card_no,
        int element_type,
        int army_type,
        int upgrade_level,
        int ablity_level = -1)
    {
        m_CardNo = card_no;
        m_UpgradeLevel = upgrade_level;

        //--------------------------
        //画像を完備しておくはずなのでケアしない
        //--------------------------
        if (card_no == -1 || card_no == 0)
        {
            //顔NULLの表示も写っていない場合専用
            m_BG.enabled = true;
            // Card numbers -1 and 0 mean no card: only the background stays visible and the
            // texture reference is dropped so no earlier face lingers.
            m_FaceImage.mainTexture = null;
            m_FaceFrame.enabled = false;
            m_ArmyIcon.enabled = false;
            m_AbilityIcon.enabled = false;
            m_FaceImage.enabled = false;
            m_IsFaceImageDone = false;
            m_Widget.enabled = false;
            m_NonElementFrame.enabled = false;
            m_AbilityFrame.SetActive(false);

			MySublimationObject.SetActive(false);
			MySublimationFlg = false;
        }
        else
        {
            // For a real card the face image stays hidden with m_IsFaceImageDone false until Load
            // and Update supply the texture.
            m_BG.enabled = true;
            //顔枠

            m_FaceFrame.spriteName = MyPageData.GetElementFaceFrameName(element_type);

            m_FaceFrame.enabled = true;
            //軍
            m_ArmyIcon.spriteName = MyPageData.GetArmyIconName(army_type);

            m_ArmyIcon.enabled = true;
            //Ability
            m_AbilityIcon.spriteName = MyPageData.GetAbilityLvName(ablity_level);

            //一旦BGも色付けるなどケア
            m_AbilityIcon.enabled = false;
            m_FaceImage.enabled = false;
            m_IsFaceImageDone = false;
            m_Widget.enabled = true;
            m_NonElementFrame.enabled = false;
            m_AbilityFrame.SetActive(false);

			MySublimationObject.SetActive(false);
			MySublimationFlg = false;
        }
        // Hides any game master icon created for an earlier card so it does not cover this one.
        if (m_MasterIcon != null)
        {
            m_MasterIcon.gameObject.SetActive(false);
        }

        SetButtonScaleEnabled();
    }

    /// <summary>
    /// Starts the download for the card last passed to SetFrame or Set; if the face image is
    /// already shown the call returns without reloading.
    /// </summary>
    public void Load()
    {
        if (m_FaceImage.enabled)
        {
            return;
        }
        LoadImage(m_CardNo, m_UpgradeLevel);
    }

    /// <summary>
    /// 顔、枠をまとめて設定する
    /// </summary>
    public void Set(int card_no,
        int element_type,
        int army_type,
        int upgrade_level,
        int ability_level = -1,
        Boolean isAbility = false,
        int ability_type = 0)
    {
        // Cleared first so each branch below starts from a hidden master icon and hidden
        // non-element frame; only the branches that need them turn them back on.
        if (m_MasterIcon != null)
        {
            m_MasterIcon.gameObject.SetActive(false);
        }
        SetButtonScaleEnabled();

        if (m_NonElementFrame != null)
        {
            m_NonElementFrame.enabled = false;
        }

        //--------------------------
        //画像を完備しておくはずなのでケアしない
        //--------------------------
        if (card_no == -1 || card_no == 0)
        {
            //顔NULLの表示も写っていない場合専用
            m_BG.enabled = true;
            m_FaceImage.mainTexture = null;
            m_FaceImage.enabled = false;
            m_FaceFrame.enabled = false;
            m_ArmyIcon.enabled = false;
            m_AbilityIcon.enabled = false;
            m_IsFaceImageDone = false;
            m_Widget.enabled = false;
            m_AbilityFrame.SetActive(false);

			MySublimationObject.SetActive(false);
			MySublimationFlg = false;
        }
        else if (card_no == GAMEMASTER)
        {
            // The master icon is built once: the first call loads it, and later calls reactivate
            // the object kept in m_MasterIcon instead of loading again.
            if (m_MasterIcon == null)
            {
                m_BG.enabled = true;
                m_FaceImage.enabled = false;
                m_FaceFrame.enabled = false;
                m_ArmyIcon.enabled = false;
                m_AbilityIcon.enabled = false;
                m_IsFaceImageDone = false;
                m_Widget.enabled = false;
                m_AbilityFrame.SetActive(true);
                LoadImage(card_no, upgrade_level);
            }
            else
            {
                m_MasterIcon.gameObject.SetActive(true);
            }

			MySublimationObject.SetActive(false);
			MySublimationFlg = false;
        }
        else
        {
            // Element type -1 swaps the element frame for the non-element frame and hides the
            // ability frame.
            if (element_type == -1)
            {
                if (m_NonElementFrame != null)
                {
                    m_NonElementFrame.enabled = true;
                }
                m_FaceFrame.enabled = false;
                m_AbilityFrame.SetActive(false);
            }
            else
            {
                //顔枠
                m_FaceFrame.enabled = true;
                m_AbilityFrame.SetActive(true);
                m_FaceFrame.spriteName = MyPageData.GetElementFaceFrameName(element_type);
            }
            
            // Army type -1 hides the army icon and replaces the face frame sprite with a fixed
            // frame name, overriding the element frame chosen just above.
            if (army_type == -1)
            {
                m_ArmyIcon.enabled = false;
                m_FaceFrame.spriteName = "tx_c_chrframe";
            }
            else
            {
                m_ArmyIcon.enabled = true;
                m_ArmyIcon.spriteName = MyPageData.GetArmyIconName(army_type);
            }
            
            // When isAbility is false the ability frame is hidden and the icon left as it was.
            // Otherwise ability_type 0 shows the sprite for the given level, 1 shows the level -1
            // sprite, and any other type enables the icon with its previous sprite.
            if (isAbility)
            {
                if (ability_level == -1)
                {
                    m_AbilityIcon.enabled = false;
                }
                else
                {
                    m_AbilityIcon.enabled = true;
                    if (ability_type == 0)
                    {
                        m_AbilityIcon.spriteName = MyPageData.GetAbilityLvName(ability_level);    
                    }
                    else if(ability_type == 1)
                    {
                        m_AbilityIcon.spriteName = MyPageData.GetAbilityLvName(-1);    
                    }
                    
                }
            }
            else
            {
                m_AbilityFrame.SetActive(false);
            }

			// 昇華のお星様をセットしてます.
			if (upgrade_level <= 0)
			{
				// 昇華してないので表示しない.
				MySublimationObject.SetActive(false);
				// Upgrade level 0 or below means no stars.
				MySublimationFlg = false;
			}
			else
			{
				// 昇華してるので表示する.
				MySublimationObject.SetActive(false);
				// The star object stays hidden here too; only the flag and star count are set, and
				// ShowSublimation shows it later. For upgrade_level 3 the number widget gets 3.
				MySublimationFlg = true;
				MySublimationAtlasNumber.m_Value = upgrade_level;	// お星様を何個表示するか決める数値.
			}
            
            //一旦BGも色付けるなどケア
            m_BG.enabled = true;
            // These run after all branches above, so the face frame ends up enabled for every real
            // card, and the background stays visible until Update hides it when the face texture
            // arrives.
            m_FaceImage.enabled = false;
            m_FaceFrame.enabled = true;
            m_IsFaceImageDone = false;
            m_Widget.enabled = false;
            LoadImage(card_no, upgrade_level);
        }
    }

	// 昇華お星様を表示する.
	public void ShowSublimation()
	{
		// 表示する場合は表示処理をする.
		if (MySublimationFlg)
		{
			// Has an effect only after a Set call with upgrade_level above 0; otherwise the flag
			// is false and the stars stay hidden.
			MySublimationObject.SetActive(true);
		}
	}

    public void Set(UserDetailCardContainer param)
    {
        // Uses the defaults for the remaining arguments: ability level -1 and no ability frame.
        this.Set(param.cardno,
            param.elementType,
            param.army_type,
            param.upgrade_level);
       
    }
    
    public void Set(SupportUserListContainer param)
    {
        // isAbility keeps its default of false, so Set hides the ability frame.
        this.Set(param.leader_card_id,
            param.elementType,
            param.army_type,
            param.upgrade_level,
            param.ability_level);
    }

    /// <summary>
    /// Returns the icon to its background-only look and unloads any handle still held; m_Objects
    /// becomes null, so Update stops polling.
    /// </summary>
    public void Release()
    {
        m_BG.enabled = true;
        m_FaceImage.enabled = false;
        m_FaceImage.mainTexture = null;
        if (m_Objects != null)
        {
            Global.assetBundleManager.Unload(obj_load_no);
        }
        m_Objects = null;
        m_IsFaceImageDone = false;
        m_Widget.enabled = false;
    }

    public void SetCollider(bool enabled)
    {
        m_Collider.enabled = enabled;
    }


    /// <summary>
    /// Shared by Click, SetFrame and Set so the press-scale effect matches whether a click action
    /// is present.
    /// </summary>
    void SetButtonScaleEnabled()
    {
        m_ButtonScale.enabled = (m_Click.m_Action != null);
    }
    
    /// <summary>
    /// 画像を読み込みに行く
    /// </summary>
    void LoadImage(int card_no, int upgrade_level)
    {
        m_CardNo = card_no;
        m_UpgradeLevel = upgrade_level;

        string url;
        if (card_no == GAMEMASTER)
        {
            url = "Common/tx_c_icon_master";
        }
        else
        {
            url = Global.GetSImageUrl(card_no, upgrade_level);
        }
        // A previous load that has not finished is unloaded before its handle in obj_load_no is
        // overwritten.
        if (m_Objects != null && !m_Objects.isDone)
        {
            Global.assetBundleManager.Unload(obj_load_no);
        }
        obj_load_no = Global.assetBundleManager.Load(url, null, true, false);
        m_Objects = Global.assetBundleManager.Get(obj_load_no);
		// Called right away so a load that is already complete is applied without waiting for the
		// next frame.
		Update();
    }

    void OnDestroy()
    {
        // Releases the held load handle when the icon object is destroyed.
        if (m_Objects != null)
        {
            Global.assetBundleManager.Unload(obj_load_no);
        }
    }
    
    void Awake()
    {
        // At wake-up the depth is still its default 0, so the face image, frames and army icon get
        // depths 0, 1 and 2 until m_Depth is assigned.
        m_FaceImage.depth = m_Depth;
        m_FaceFrame.depth = m_Depth + 1;
        if (m_NonElementFrame != null)
        {
            m_NonElementFrame.depth = m_Depth + 1;
        }
        m_ArmyIcon.depth = m_Depth + 2;
    }

    void Update()
    {
        // Nothing to poll before the first LoadImage or after Release, an error or a finished
        // normal load.
        if (m_Objects == null) return;

        if (m_Objects.isError)
        {
            // The error popup offers a retry that calls LoadImage with the remembered card and
            // upgrade level; clearing m_Objects keeps the popup from opening again every frame.
            PopupError.Open(m_Objects, delegate ()
            {
                LoadImage(m_CardNo, m_UpgradeLevel);
            });

            m_Objects = null;

            return;
        }

        //ダウンロード完了待ち
        if (!m_Objects.isDone) return;

        // Stops once a result is applied: the face image is enabled for a normal card, and
        // m_IsFaceImageDone is set for the master icon, whose handle is not cleared.
        if (m_FaceImage.enabled) return;
        
        if (m_IsFaceImageDone) return;
        if (m_CardNo == GAMEMASTER)
        {
            // The first loaded asset is taken as a prefab and the handle unloaded right after; the
            // instance is parented here with unit scale, zero local position and a fixed widget
            // depth of 5.
            GameObject prefab = (GameObject)m_Objects.Object[0].asset;

            Global.assetBundleManager.Unload(obj_load_no);
            m_MasterIcon = GameObject.Instantiate(prefab);
            m_MasterIcon.GetComponent<UITexture>().depth = 5;
            m_MasterIcon.transform.parent = this.transform; 
            m_MasterIcon.transform.localScale = Vector3.one;
            m_MasterIcon.transform.localPosition = Vector3.zero;
            m_MasterIcon.gameObject.SetActive(true);
            m_IsFaceImageDone = true;
        }
        else
        {
            GameObject prefab = (GameObject) m_Objects.Object[0].asset;
            Global.assetBundleManager.Unload(obj_load_no);
            										  UITexture ui_texture = prefab.GetComponent<UITexture>();
            									// A prefab without a UITexture component leaves the
            									// background showing and nothing applied.
            									if (ui_texture == null) return;
            m_FaceImage.mainTexture = ui_texture.mainTexture;
            m_FaceImage.enabled = true;
            // Clearing the handle stops polling; the background is hidden because the face texture
            // now covers it.
            m_Objects = null;            
            m_BG.enabled = false;
            m_IsFaceImageDone = true;
            m_Widget.enabled = true;
        }
    }
}
