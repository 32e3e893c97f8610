/*
 * Runs the scratch card screen as a state machine advanced from Update. Initiliaze queues four
 * animation asset bundles and loads them one after another. Each loaded Animator is parented under
 * the camera and appended to m_Anim in load order, so index 0 is the bonus notice, 1 the entry
 * sheet, 2 the scratch sheet and 3 the completion fanfare. Open plays the entry animation; tapping
 * a cell twice sends a scratch request, and after the scratch animation a tap leads to another
 * scratch, the fanfare, the bonus notice, or Close. Close calls the completion callback and
 * destroys the object. Scratch data is read from and added to dataContainer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class PlayScratch : MonoBehaviour
{
  public const string PrefabPath = "Prefabs/MyPage/Loto/PlayScratch";

  /// <summary>
  /// EntryCardAnim, ScratchCellAnim, NextScratchNoticeAnim and WaitNoticeEndAnim advance on their
  /// own in UpdateAnim; the other states change only through tap or animation callbacks.
  /// </summary>
  private enum State
  {
    Non = 0,
    Init,
    EndInit,

    EntryCardAnim,

    SelectCell,
    ScratchCellAnim,
    WaitScratchCellTap,

    CompleteAnim,

    NextScratchNoticeAnim,
    WaitNextScratchNoticeTap,
    WaitNoticeEndAnim,
  }

  private State m_State = State.Non;

  [SerializeField] private UIFont m_Font = null;

  /// <summary>
  /// Queue of bundle paths. The front entry is the one being loaded, and it is removed only after
  /// its load succeeds.
  /// </summary>
  private List<string> m_LoadAssetbundles;
  private Camera m_Camera = null;

  /// <summary>
  /// Code indexes this list by position, so it depends on every bundle yielding an Animator in load
  /// order.
  /// </summary>
  private List<Animator> m_Anim = new List<Animator>();

  private Action m_OnComplete = null;

  private Dictionary<string,OnClickCallAction> m_Clicks = null;

  private void Awake()
  {
    m_State = State.Non;

    m_Camera = GetComponentInChildren<Camera>();

    m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);

    // If a click component named "Coll" exists, its action is set to do nothing.
    if ( m_Clicks.ContainsKey("Coll") ) { m_Clicks["Coll"].m_Action = ()=>{ }; }

    // Stays hidden until Open.
    gameObject.SetActive(false);
  }

  public void Initiliaze(Action OnComplete)
  {
      m_OnComplete = OnComplete;

      m_LoadAssetbundles = new List<string>();
      m_LoadAssetbundles.Add("LotoImage/scratch_anim/loto_scratch_bonus_anim");
      m_LoadAssetbundles.Add("LotoImage/scratch_anim/loto_scratch_chance_anim");
      m_LoadAssetbundles.Add("LotoImage/scratch_anim/loto_sheet_kezuri_anim");
      m_LoadAssetbundles.Add("LotoImage/scratch_anim/loto_sheet_complete_anim");
      LoadAssetBundles();

      // Set at once, although the bundles are still loading, which is why IsInitiliaze also checks
      // the queue.
      m_State = State.EndInit;
  }

  public bool IsInitiliaze()
  {
    if( IsEndAssetBundleLoad() == false) { return false; }

    return m_State == State.EndInit;
  }


  /// <summary>
  /// Loads only the front path with a fresh loader. A success removes that path and calls this
  /// method again for the next one, so the loads run in sequence. An error removes nothing, so the
  /// retry from the popup loads the same path again.
  /// </summary>
  private void LoadAssetBundles()
  {
    WaitIcon.Go();

    AssetBundleObjects m_AssetBundle = null;
    AssetBundleLoadAuto loader = GameObject.Instantiate(
      Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto")
    );

    Action<UnityEngine.Object> on_success = (UnityEngine.Object asset) =>
    {
      WaitIcon.Stop();

      // An asset that is not a GameObject, or that has no Animator, is still dropped from the
      // queue, which would shift later m_Anim indices.
      var LoadObj = GameObject.Instantiate(asset) as GameObject;
      if ( LoadObj != null )
      {
        var anim = LoadObj.GetComponent<Animator>();
        if ( anim != null )
        {
          anim.transform.parent        = m_Camera.transform;
          anim.transform.localScale    = Vector3.one;
          anim.transform.localPosition = Vector3.zero;
          anim.gameObject.SetActive(false);
          m_Anim.Add(anim);
        }
      }

      m_LoadAssetbundles.RemoveAt(0);

      if ( m_LoadAssetbundles.Count == 0 ) { return; }

      LoadAssetBundles();
    };

    Action on_error = ()=>
    {
      WaitIcon.Stop();
      PopupError.Open (m_AssetBundle, ()=>
      {
        //失敗したらやる
        LoadAssetBundles();
      });
      m_AssetBundle=null;
    };

    m_AssetBundle = loader.LoadStart(m_LoadAssetbundles[0], on_success, on_error, false);
  }

  private bool IsEndAssetBundleLoad()
  {
    return  m_LoadAssetbundles.Count == 0;
  }

  /// <summary>
  /// Call this only after IsInitiliaze returns true, because StartEntryAnim indexes m_Anim[1].
  /// </summary>
  public void Open()
  {
    gameObject.SetActive(true);


    StartEntryAnim();
  }

  private void Close()
  {
    DeleteWindow();
  }

  /// <summary>
  /// このWindow（ゲームオブジェクト）を破棄する
  /// </summary>
  private void DeleteWindow()
  {
    // The callback runs before the object is deactivated and destroyed.
    if ( m_OnComplete != null) { m_OnComplete(); }

    gameObject.SetActive(false);
    GameObject.Destroy(gameObject);
  }

  //この節にあるボタン削り済みか？
  private bool IsScratchedCell(int index)
  {
    // Linear search: a position is scratched if any recorded panel has that scratched_pos.
    foreach( LitJson.CalreTo.ScratchPannelContainer container in dataContainer.ScratchPannelList )
    {
      if( container.scratched_pos == index ) { return true; }
    }

    return false;
  }

  private void StartEntryAnim()
  {
      m_State = State.EntryCardAnim;

      m_Anim[1].gameObject.SetActive(true);


      ScratchEntryAnim entry_anim = m_Anim[1].GetComponent<ScratchEntryAnim>();

      // Captured by the tap closure and starting at -1, so no cell is selected at first. Tapping
      // unscratched cell 4 moves the cursor there; tapping 4 again requests the scratch, while
      // tapping 7 instead moves the cursor to 7.
      int select_cell_index = -1;

      entry_anim.SetCursol( select_cell_index );

      Action<int> on_click_scratch_cell = ( int index ) =>
      {
        //選んだマス番目が削られているマスか確認
        if( IsScratchedCell(index) == true )
        {
          CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        }
        else
        {
          CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

          //カーソルがあってる位置であれば、スクラッチ処理
          if( select_cell_index == index ) { RequestScratch(index); }
          else
          {
            select_cell_index = index;
            entry_anim.SetCursol( select_cell_index );
          }
        }
      };

      //背景アトラスを取得
      UIAtlas bg_atlas = LotoMenuScratch.GetInstance().GetScratchAtlas();

      //２連チャンスか確認
      if( dataContainer.ScratchNum == 2 ) { m_Anim[1].Play("ani_sc_all2"); }
      else                                { m_Anim[1].Play("ani_sc_all");  }

      string message = string.Empty;

      // The bracketed hex codes colour the text through NGUI label markup, and [-] ends each
      // colour.
      if( dataContainer.ScratchNum == 2 ) { message = "[FE005A]ラッキーボーナス！！\n2回削れるよ！[-]\n[200703]好きな場所をタップしてね！[-]"; }
      else                                { message = "[200703]スクラッチが削れるよ！\n好きな場所をタップしてね！[-]"; }

      entry_anim.Initialize(bg_atlas, m_Font, message, on_click_scratch_cell);

      //スクラッチ起動
      entry_anim.Open();
  }

  /// <summary>
  /// Uses the gacha id of the last list entry with gacha_type 14 and does nothing if none exists.
  /// The item id comes from the front of ScratchedPannel.
  /// </summary>
  private void RequestScratch(int index)
  {
    int gacha_id = -1;

    LitJson.CalreTo.GachaListContainer[] gacha_list = dataContainer.GachaList;

    //送る　スクラッチガチャを引く
    foreach( LitJson.CalreTo.GachaListContainer container in gacha_list )
    {
      if    ( container.gacha_type == 14 ) { gacha_id = container.gacha_id; }
    }

    if( gacha_id == -1 ) { return; }

    int item_id = dataContainer.ScratchedPannel[0].scratch_pannel_id;

    Action set_scratched_pos=null;
    // Declared before it is assigned so the lambda can pass itself to PopupError.GetHandler and be
    // re-run after an error.
    set_scratched_pos = new Action(()=>
    {
      WaitIcon.Go();

      var req = dataContainer.Con.SetScratchedPos(gacha_id, item_id, index,
        setScratchedPosRes => {
          WaitIcon.Stop();

          StartScratchAnim(index);

          m_Anim[1].Play("ani_sc_balloon_face_off");

          //このカードを引いた事を保存
          LitJson.CalreTo.ScratchPannelContainer container = new LitJson.CalreTo.ScratchPannelContainer();
          container.scratch_pannel_id = item_id;
          container.scratched_pos     = index;
          container.item_name         = string.Empty;
          dataContainer.ScratchPannelList.Add(container);

          dataContainer.Cm.finish ();
        }
        ,PopupError.GetHandler(set_scratched_pos)
        ,()=>{ }
        ,WaitIcon.Progress
      );
      dataContainer.Cm.setTask ( req );
    });

    set_scratched_pos();
  }

  private void StartScratchAnim(int index)
  {
    Action callback = ()=>
    {
      CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);

      // Taps are ignored until UpdateAnim has moved the state to WaitScratchCellTap when the sheet
      // animation ends.
      if( m_State == State.WaitScratchCellTap)
      {
        ScratchEntryAnim entry_anim = m_Anim[1].GetComponent<ScratchEntryAnim>();

        string message = string.Empty;
        string ani_name = string.Empty;

        // Message by recorded count: 12 or more gives the completion line; 10 or 11 gives a
        // remaining count of 12 minus the count (10 gives 2); 7 to 9 gives encouragement;
        // otherwise a message appears only if panels are still pending. Below 7 with nothing
        // pending, the balloon stays as it is.
        if   (dataContainer.ScratchPannelList.Count >= 12) {
          message = "[200703]コンプリートおめでとうね！[-]";
          ani_name = "ani_sc_balloon_face_on";
        }
        else if(dataContainer.ScratchPannelList.Count >= 10) {
          int num = 12 - dataContainer.ScratchPannelList.Count;
          message = "[200703]あと" + num.ToString() + "枚で\nコンプリートだよ！！[-]";
          ani_name = "ani_sc_balloon_face_on_2";
        }
        else if   (dataContainer.ScratchPannelList.Count >=  7) {
          message = "[200703]コンプリートまで\nもうちょっとだよ！！[-]";
          ani_name = "ani_sc_balloon_face_on_2";
        }
        else if(dataContainer.ScratchedPannel.Count > 0) {
          message = "[200703]もう1枚削れるよ！[-]";
          ani_name = "ani_sc_balloon_face_on_2";
        }

        if( message != string.Empty )
        {
          entry_anim.SetMessage(message);
          m_Anim[1].Play(ani_name);
        }


        entry_anim.SetCursol( -1 );

        
        //もう１枚削れるか確認
        if( dataContainer.ScratchedPannel.Count > 0 )
        {
          // Checked in order: a pending panel returns to cell selection, exactly 12 recorded
          // starts the fanfare, a NextScratchNum of 2 starts the bonus notice, and anything else
          // closes the screen.
          m_State = State.SelectCell;

          m_Anim[2].gameObject.SetActive(false);
        }
        //　コンプリートチェック
        else if( dataContainer.ScratchPannelList.Count == 12 ) { StartCompleteAnim();  }
        //　次のスクラッチが２回削れるか確認
        else if( dataContainer.NextScratchNum == 2 ) { StartNoticeAnim(); }
        else { Close(); }
      }
    };

    // Read before RemoveAt, so the panel shown is the one just taken off the pending list.
    LitJson.CalreTo.ScratchPannelContainer scratch_data = dataContainer.ScratchedPannel[0];

    m_State = State.ScratchCellAnim;

    m_Anim[2].gameObject.SetActive(true);
    dataContainer.ScratchedPannel.RemoveAt(0);


    //選んだマスを削る機能
    Action activate_scratch_cell = ()=>
    {
      ScratchEntryAnim entry_anim = m_Anim[1].GetComponent<ScratchEntryAnim>();
      entry_anim.SetCellActive(index, true,scratch_data.scratch_pannel_id);
    };


    //削るスクラッチシートアニメを起動
    ScratchSheetAnim anim_scrip = m_Anim[2].GetComponent<ScratchSheetAnim>();

    UIAtlas atlas = LotoMenuScratch.GetInstance().GetScratchAtlas();

    anim_scrip.Initialize(atlas, m_Font, scratch_data, callback, activate_scratch_cell);
    anim_scrip.Open();
  }

  /// <summary>
  /// The notice responds to a tap only in WaitNextScratchNoticeTap, which UpdateAnim sets once the
  /// first bonus clip ends. Taps before that get the cancel sound.
  /// </summary>
  private void StartNoticeAnim()
  {
      m_State = State.NextScratchNoticeAnim;

      m_Anim[2].gameObject.SetActive(false);

      ScratchBonusAnim bonus_anim = m_Anim[0].GetComponent<ScratchBonusAnim>();
      bonus_anim.Initialize(()=>
        {
          if( m_State == State.WaitNextScratchNoticeTap ) 
          { 
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            m_State = State.WaitNoticeEndAnim;

            m_Anim[0].Play("ani_sc_bonus2");
          }
          else { CommonAudio.PlaySE(CommonAudio.SE.CANCEL); }
      });

      m_Anim[0].gameObject.SetActive(true);
      m_Anim[0].Play("ani_sc_bonus1_1");
  }

  /// <summary>
  /// Shows the first completion item with the completion message. The fanfare's tap then leads to
  /// the bonus notice when the next scratch allows two, or else to Close.
  /// </summary>
  private void StartCompleteAnim()
  {
      m_State = State.CompleteAnim;

      m_Anim[2].gameObject.SetActive(false);


      UIAtlas atlas = LotoMenuScratch.GetInstance().GetScratchAtlas();

      Action fanfare_callback = ()=>
      {
        CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);

        if ( dataContainer.NextScratchNum == 2 ) { StartNoticeAnim(); }
        else { Close(); }
      };


      ScratchCompleteAnim fanfare_anim= m_Anim[3].GetComponent<ScratchCompleteAnim>();

      LitJson.CalreTo.ScratchPannelContainer container = dataContainer.ScratchCompItem[0];
      string msg = dataContainer.ScratchCompMessage;

      fanfare_anim.Initialize(atlas, m_Font, container, msg, fanfare_callback);

      fanfare_anim.Open();

      m_Anim[3].gameObject.SetActive(true);

  }


  /// <summary>
  /// A normalizedTime of 1 or more means the current clip on layer 0 has played through once.
  /// </summary>
  private void UpdateAnim()
  {
    switch( m_State )
    {
    	case State.EntryCardAnim:
        {
            if( m_Anim[1].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f )
            {
              m_State = State.SelectCell;
            }
        }
        break;

      case State.ScratchCellAnim:
        {
          //スクラッチ起動演出が終わったら
          if( m_Anim[2].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f )
          {
            //タップ待ち状態へ移行
            m_State = State.WaitScratchCellTap;
          }
        }
        break;

      case State.NextScratchNoticeAnim:
        {
          if( m_Anim[0].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f ) 
          { 
            m_State = State.WaitNextScratchNoticeTap;
          }
        }
        break;

      case State.WaitNoticeEndAnim:
        {
          //最終的な終了
          var statusInfo = m_Anim[0].GetCurrentAnimatorStateInfo(0);
            // The name check ensures that only the end of ani_sc_bonus2, started by the notice
            // tap, closes the screen.
            if ( statusInfo.IsName("ani_sc_bonus2") &&  statusInfo.normalizedTime >= 1f )
            {
              Close();
            }
        }
        break;
    }
  }

  private void Update()
  {
    UpdateAnim();
  }




}
