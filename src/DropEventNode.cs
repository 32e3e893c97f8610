/*
 * Runs the event quest difficulty panel: Initialize takes the event data and two callbacks, shows
 * each difficulty's cost, restores the last chosen level and wires the buttons, and Update polls
 * the two banner image loads it starts. The selected level, 0 to 2, indexes both the buttons the
 * cursor sits on and the quest list, and it is saved to dataContainer when the player proceeds.
 * Proceeding runs the confine callback, or RestWindow when the cost exceeds hp, which may then run
 * the shop callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;


public class DropEventNode : MonoBehaviour {

  [SerializeField]
  private GameObject m_PrefabCursor = null;

  private GameObject m_Cursor = null;

  [SerializeField]
  private List<AtlasNumber> m_LP = new List<AtlasNumber>();

  [SerializeField]
  private UITexture m_EventImage = null;

  [SerializeField]
  private UITexture m_TitleImage = null;

  [SerializeField]
  private List<Transform> m_LPDecoPivots = new List<Transform>();
  private List<GameObject> m_LpDeco = null;

  [SerializeField]
  private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();

  private AssetBundleObjects m_EventImageAssetBundle = null;

  private AssetBundleObjects m_TitleImageAssetBundle = null;

  private int m_SelectGameLevel = 0;

  private System.Action m_ConfineAction = null;

  private System.Action m_ChangeShop = null;

  /// <summary>
  /// Handles returned by assetBundleManager.Load, kept so the Update polls can Unload the bundle
  /// once its asset is read.
  /// </summary>
  private int event_load_no = Global.LoadInitialValue;
  private int title_load_no = Global.LoadInitialValue;

  /// <summary>
  /// Set while a web view is open and nulled by its close callback; IsOpenWebView reads it.
  /// </summary>
  private GameObject MyWebViewObject;


	/// <summary>
	/// Costs and decoration URLs come from event_data.quest[0], while LoadEventImage and
	/// LoadTitleImage read banner_url from dataContainer.getCurrentEventQuest() instead of from
	/// event_data.
	/// </summary>
	public void Initialize(EventQuestContainer event_data, System.Action confine_action, System.Action change_shop) {

    QuestDataContainer quest_data = event_data.quest[0];

    m_ConfineAction = confine_action;
    m_ChangeShop = change_shop;

    if (m_Cursor == null) {

      m_Cursor = Instantiate(m_PrefabCursor);
      m_Cursor.transform.parent        = transform;
      m_Cursor.transform.localScale    = Vector3.one;
      m_Cursor.transform.localPosition = Vector3.zero;
    }

    m_LP[0].m_Value = quest_data.quest[0].cost;
    m_LP[1].m_Value = quest_data.quest[1].cost;
    m_LP[2].m_Value = quest_data.quest[2].cost;

    // Destroying first keeps a repeat Initialize from stacking a second set of decorations on the
    // pivots.
    DestroyLPDeco();
    CreateLPDeco(quest_data.ext_bundle_url, m_LPDecoPivots.ToArray());

    // Restores the level saved by GoSelectSupporter, so the same difficulty is highlighted when
    // the panel is initialized again.
    m_SelectGameLevel = dataContainer.EventQuestRankSelectId;
    UpdateCursolPos();

    m_Click[0].m_Action = () => {

      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

      m_SelectGameLevel = 0;
      UpdateCursolPos();
    };

    m_Click[1].m_Action = () => {

      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

      m_SelectGameLevel = 1;
      UpdateCursolPos();
    };

    m_Click[2].m_Action = () => {

      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

      m_SelectGameLevel = 2;
      UpdateCursolPos();
    };

    // Reads m_SelectGameLevel at tap time, not when wired, so it proceeds with whichever level the
    // cursor last moved to.
    m_Click[3].m_Action = () => {

      DbResQuest mission_data = quest_data.quest[m_SelectGameLevel];
      GoSelectSupporter(mission_data);
    };

    m_Click[4].m_Action = () => {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

      if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode)) {
        HelpPagePopup tInstance = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
        tInstance.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), MyPageTransControl.Instance.GetNowCode);
      } else {
				
        MyWebViewObject = Global.CreateWebViewObject();
        // Tapped links go to MainMenu.ChangeMenu, and the view closes only when that returns true.
        // The close button sits at 90 percent of screen width, for example x 972 on a 1080-wide
        // screen. Full mode hides the main menu root and restores it afterwards.
        MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set("イベント詳細", dataContainer.InfoURL+"webview_html/event/extra.php", delegate { MyWebViewObject = null; }).SetReceiver(delegate(string link){
          CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
          
          // メニュー遷移
          if(MainMenu.GetInstance().ChangeMenu(link, QuestMenuDropMission.GetInstance().Manager)){
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
          }
        }).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(UnityEngine.Screen.width * 0.90f), 60, 0)).SetFullModeAction(new WebViewPopup.InitialState.FullModeAction( delegate { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false); }, delegate { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true); })));
        
			}
    };
     
    LoadEventImage();
    LoadTitleImage();

  }

  public bool IsOpenWebView() {
    return MyWebViewObject != null;
  }


  /// <summary>
  /// Clearing the texture re-arms ImageUpdate, whose first guard skips all work while a texture is
  /// present. The file name appends the banner code to a fixed prefix, so banner_url "05" gives
  /// "Event/Image/tx_q_image_drop05".
  /// </summary>
  private void LoadEventImage() {
    m_EventImage.mainTexture = null;
    string banner_code = dataContainer.getCurrentEventQuest().quest[0].quest[0].banner_url;
    string asset_path = "Event/Image/";
    string asset_file_name = "tx_q_image_drop" + banner_code;
    event_load_no = Global.assetBundleManager.Load(asset_path + asset_file_name , null, false, false);
    m_EventImageAssetBundle = Global.assetBundleManager.Get(event_load_no);
  }


  private void LoadTitleImage() {
    m_TitleImage.mainTexture = null;
    string banner_code = dataContainer.getCurrentEventQuest().quest[0].quest[0].banner_url;
    string asset_path = "Event/Title/";
    string asset_file_name = "tx_q_title_drop" + banner_code;
    title_load_no = Global.assetBundleManager.Load(asset_path + asset_file_name , null, false, false);
    m_TitleImageAssetBundle = Global.assetBundleManager.Get(title_load_no);
  }

  /// <summary>
  /// Always reports ready; the images keep arriving through the Update polls after this.
  /// </summary>
  public bool IsInitializeEnd() {

    return true;
  }


  /// <summary>
  /// Within hp the selection is stored and the confine callback runs. For example, cost 10 with hp
  /// 8 opens RestWindow instead, and its callback stores only the level before running the shop
  /// callback.
  /// </summary>
  private void GoSelectSupporter(DbResQuest mission_data) {

    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

    if (mission_data.cost <= dataContainer.UserBase.hp) {

      dataContainer.EventQuestDataSelectId = 0;
      dataContainer.EventQuestRankSelectId = m_SelectGameLevel;

      if (m_ConfineAction != null) {
        m_ConfineAction();
      }

    } else {

      RestWindow lp_check_window = new RestWindow();
      lp_check_window.Open(() => {

        dataContainer.EventQuestRankSelectId = m_SelectGameLevel;

        if (m_ChangeShop != null) {
          m_ChangeShop();
        }
      });
    }
  }


  private void UpdateCursolPos() {

    m_Cursor.transform.localPosition = m_Click[m_SelectGameLevel].transform.localPosition;
  }


  private void Awake() {

    m_LpDeco = new List<GameObject>();
  }


  /// <summary>
  /// Polled every frame: it does nothing once a texture is set or with no bundle pending, shows a
  /// retry popup on error, waits while loading, and copies the texture when the load is done.
  /// </summary>
  private void ImageUpdate() {

    if (m_EventImage.mainTexture != null) {
      return;
    }

    if (m_EventImageAssetBundle == null) {
      return;
    }

    if (m_EventImageAssetBundle.isError) {

      PopupError.Open(m_EventImageAssetBundle, () => {
        LoadEventImage();
      });

      // Dropping the bundle stops the popup from reopening every frame; only the popup's retry,
      // which calls LoadEventImage, starts a new request.
      m_EventImageAssetBundle = null;
      return;
    }

    if (m_EventImageAssetBundle.isDone == false) {
      return;
    }

    // Only the first loaded object is used, and the handle is unloaded as soon as the GameObject
    // reference is taken. The texture then comes from the first of UITexture, UISprite or
    // SpriteRenderer found on it, in that order.
    GameObject asset = (GameObject)m_EventImageAssetBundle.Object[0].asset;
    Global.assetBundleManager.Unload(event_load_no);

    UITexture texture = asset.GetComponent<UITexture>();
    if (texture != null) {
      m_EventImage.mainTexture = texture.mainTexture;
      return;
    }

    UISprite sprite = asset.GetComponent<UISprite>();
    if (sprite != null) {
      m_EventImage.mainTexture = sprite.mainTexture;
      return;
    }

    SpriteRenderer renderer = asset.GetComponent<SpriteRenderer>();
    if (renderer != null) {
      m_EventImage.mainTexture = renderer.sprite.texture;
      return;
    }
  }


  /// <summary>
  /// Mirrors ImageUpdate for the title texture and title bundle.
  /// </summary>
  private void TitleUpdate() {

    if (m_TitleImage.mainTexture != null) {
      return;
    }

    if (m_TitleImageAssetBundle == null) {
      return;
    }

    if (m_TitleImageAssetBundle.isError) {
      
      PopupError.Open(m_TitleImageAssetBundle, () => {
        LoadTitleImage();
      });
      
      m_TitleImageAssetBundle = null;
      return;
    }

    if (m_TitleImageAssetBundle.isDone == false) {
      return;
    }

    GameObject asset = (GameObject)m_TitleImageAssetBundle.Object[0].asset;
    Global.assetBundleManager.Unload(title_load_no);

    UITexture texture = asset.GetComponent<UITexture>();
    if (texture != null) {
      m_TitleImage.mainTexture = texture.mainTexture;
      return;
    }

    UISprite sprite = asset.GetComponent<UISprite>();
    if (sprite != null) {
      m_TitleImage.mainTexture = sprite.mainTexture;
      return;
    }

    SpriteRenderer renderer = asset.GetComponent<SpriteRenderer>();
    if (renderer != null) {
      m_TitleImage.mainTexture = renderer.sprite.texture;
      return;
    }
  }


  /// <summary>
  /// Does nothing unless both arrays are non-null and of equal length. For example, three URLs and
  /// three pivots where the second URL is empty load only pairs 0 and 2.
  /// </summary>
  private void CreateLPDeco(string[] deco_urls, Transform[] pivots) {

    if (deco_urls == null) {
      return;
    }

    if (pivots == null) {
      return;
    }

    if (deco_urls.Length != pivots.Length) {
      return;
    }

    // Declared before it is assigned so the error path can call load again with the same URL and
    // pivot.
    Action<string, Transform> load = null;
    load = (url, pivot) => {
      
      AssetBundleObjects obj = null;

      AssetBundleLoadAuto auto = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
      obj = auto.LoadStart(url, (UnityEngine.Object asset) => {
        
        // The panel may be destroyed during the load, and a destroyed Unity object compares equal
        // to null, so the asset is instantiated only while the panel still exists.
        if ((this != null) && (gameObject != null)) {

          GameObject add_deco = (GameObject)Instantiate(asset);
          add_deco.transform.parent = pivot;
          add_deco.transform.localScale = Vector3.one;
          add_deco.transform.localPosition = Vector3.zero;

          m_LpDeco.Add(add_deco);
        }
      }, () => {
        
        if (gameObject != null) {

          WaitIcon.Stop();

          PopupError.Open(obj, () => {
            // エラー発生時のみ
            load(url, pivot);
          });
        }
      }, false);
    };


    for (int i = 0; i < deco_urls.Length; i++) {

      if (deco_urls[i] == null) {
        continue;
      }

      if (deco_urls[i] == string.Empty) {
        continue;
      }

      if (pivots[i] == null) {
        continue;
      }

      load(deco_urls[i], pivots[i]);
    }
  }


  private void DestroyLPDeco() {

    for (int i = 0; i < m_LpDeco.Count; i++) {
      Destroy(m_LpDeco[i]);
    }

    m_LpDeco = new List<GameObject>();
  }

  private void Update() {
    ImageUpdate();
    TitleUpdate();
  }

  /// <summary>
  /// Needs an open web view; QuestMenuDropMission.Prev checks IsOpenWebView before calling this.
  /// </summary>
  public void WebViewClose() {
    MyWebViewObject.GetComponent<WebViewPopup>().Close();
  }

}
