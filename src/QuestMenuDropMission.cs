/*
 * Menu screen for the drop event quest. Initialize starts loading the background map, and
 * IsInitializeEnd holds the transition until that texture exists and the current event has quests.
 * Begin creates the DropEventNode panel once and gives it callbacks that move to the friend menu
 * or the shop; End destroys the panel and frees unused assets. A small state machine blocks back
 * navigation while an app review window is open, and Prev closes an open web view before leaving.
 */
using UnityEngine;
using System;


public class QuestMenuDropMission : MenuBaseSingleton<QuestMenuDropMission> {

  [SerializeField]
  private DropEventNode m_PrefabViewObject = null;

  private DropEventNode m_ViewObject = null;

  /// <summary>
  /// Non before Begin, Run while the menu is usable and AppReview while a review window is shown;
  /// Prev acts only in Run.
  /// </summary>
  enum MenuState {

    Non,
    Run,
    AppReview
  };
  MenuState m_MenuState = MenuState.Non;


  [SerializeField]
  private UITexture m_LocalMap;

  private AssetBundleObjects m_AssetBundleObjects = null;



  public static QuestMenuDropMission GetInstance() {
    return MenuBaseSingleton<QuestMenuDropMission>.GetInstance("Prefabs/MyPage/Quest/SelectDropMissionMenu");
  }


	/// <summary>
	/// Stays hidden until Begin activates it.
	/// </summary>
	protected override void Awake() {
    base.Awake();

    gameObject.SetActive(false);
    m_ViewObject = null;
  }


  public override void Initialize() {
    
    LoadMapImage();

    m_MenuState = MenuState.Non;
  }


  public override bool IsInitializeEnd() {

    if (IsInitializeCancel() == true) {
      return false;
    }

    if (m_LocalMap.mainTexture == null) {
      return false;
    }

    if (dataContainer.getCurrentEventQuest().quest.Length > 0) {
      return true;
    }

    return false;
  }

  private void LoadMapImage()
  {
    WaitIcon.Go(0.8f);

    AssetBundleLoadAuto auto = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));

    Action<UnityEngine.Object> on_loaded = (UnityEngine.Object asset) => {

      // Skips the result if this menu was destroyed while the bundle loaded.
      if ((this != null) && (gameObject != null)) {

        m_AssetBundleObjects = null;

        GameObject image = (GameObject)asset;

        UITexture texture = image.GetComponent<UITexture>();

        if (texture != null)
        {
          m_LocalMap.mainTexture = texture.mainTexture;
        }

        WaitIcon.Stop();
      }

    };

    Action on_error = () => {
      
      if ((gameObject != null)) {
        
        WaitIcon.Stop();
        
        // The retry calls LoadMapImage again, which starts a fresh loader.
        PopupError.Open(m_AssetBundleObjects, () => {
          // エラー発生時のみ
          LoadMapImage();
        });
        
        m_AssetBundleObjects = null;
      }
    };

    m_LocalMap.mainTexture = null;

    // With no event or no first quest the load never starts, so the map stays null and
    // IsInitializeEnd keeps returning false.
    LitJson.CalreTo.EventQuestContainer event0 = dataContainer.getCurrentEventQuest();
    
    // エラーハンドリング
    if(event0 == null){ WaitIcon.Stop(); return; }
    if(event0.quest == null       ||
       event0.quest.Length == 0){ WaitIcon.Stop(); return; }
    if(event0.quest[0].quest == null  ||
       event0.quest[0].quest.Length == 0){ WaitIcon.Stop(); return; }

    string asset_path = "Event/Bg/";
    // Uses the same banner_url as DropEventNode's images, so "05" gives "Event/Bg/tx_q_bg_drop05".
    string asset_file_name = "tx_q_bg_drop" + event0.quest[0].quest[0].banner_url;
    m_AssetBundleObjects = auto.LoadStart(asset_path + asset_file_name, on_loaded, on_error, false);
  }

  public override void Begin() {

    gameObject.SetActive(true);

    m_MenuState = MenuState.Run;

    if (m_ViewObject == null) {
      m_ViewObject = Instantiate(m_PrefabViewObject);
      m_ViewObject.transform.parent = transform;
      m_ViewObject.transform.localPosition = Vector3.zero;
      m_ViewObject.transform.localScale = Vector3.one;
      m_ViewObject.gameObject.SetActive(true);
    }

    // Marks the quest type as Drop before moving on to the friend menu.
    Action confine_action = () => {
      dataContainer.QuestTypeID = dataContainer.QuestType.Drop;
      MyPageTransControl.Instance.Trans("QuestFriendMenu");
    };

    Action change_shop = () => {
      MyPageTransControl.Instance.Trans("ShopMenu");
    };

    LitJson.CalreTo.EventQuestContainer EventData;
    EventData = dataContainer.getCurrentEventQuest();

    m_ViewObject.Initialize(EventData, confine_action, change_shop);

    MenuStatusBar.GetInstance().SetHpExpBar_Return(() => {
      MyPageTransControl.Instance.Back();
    });

    MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Mission);
  }


  public override void End() {

    Destroy(m_ViewObject.gameObject);
    m_ViewObject = null;
    
    m_LocalMap.mainTexture = null;
    m_AssetBundleObjects = null;

    gameObject.SetActive(false);

    // Releases assets no longer referenced now that the map and panel are cleared.
    Resources.UnloadUnusedAssets();
  }


  public override bool Prev() {

    if (QuestMenu.GetInstance().IsOpenAlretMessageWindow() == true) {
      return false;
    }
    if (m_MenuState != MenuState.Run) {
      return false;
    }

    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
    // Back first closes an open web view and stays on this menu.
    if(m_ViewObject.IsOpenWebView()){
      m_ViewObject.WebViewClose();
      return true;
    }

		MyPageTransControl.Instance.Back();

    return true;
  }


  private void Update() {

    switch (m_MenuState) {
    case MenuState.Non:
      break;

    case MenuState.Run:
      // A pending review request is consumed once; AppReview makes Prev return false until the
      // review window's close action sets Run again.
      if (dataContainer.IsPopupReviewWindow == true) {
        dataContainer.IsPopupReviewWindow = false;

        m_MenuState = MenuState.AppReview;

        Action close_action = () => {
          m_MenuState = MenuState.Run;
        };

        OpenReviewWindow review = new OpenReviewWindow();
        review.Open(close_action);
      }
      break;

    case MenuState.AppReview:
      break;
    }
  }
}
