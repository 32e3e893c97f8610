/*
 * Plays the effect shown when a raid boss appears. After a short delay it shows a supplied
 * Animator and starts a voice callback; once the animation has run through, it reveals a boss info
 * node and waits for a screen tap to close. Initiliaze must come before Open, which does nothing
 * without an atlas and animator. A state machine in Update drives each frame, and callers learn of
 * the end through OnComplete and of the tap through OnClick.
 */
using UnityEngine;

/// <summary>
/// レイド降臨時の演出
/// </summary>
public class RaidNewModelEffect : MonoBehaviour {

  private UnityEngine.Animator m_Anim;
  private UIAtlas m_RaidAtlas;
  LitJson.CalreTo.RaidBossContainer m_RaidBossData;
  private RaidVersusSimpleNode m_RaidVersusSimpleNode;

  [SerializeField]
  private Transform m_CameraPivot;

  [SerializeField]
  private OnClickCallAction m_ScreenClick;

  /// <summary>
  /// 演出の許可.
  /// 目標は適当に決めた.
  /// </summary>
  private float m_WaitTime;

  /// <summary>
  /// 動画再生開始時にコールバック.
  /// 音声の再生用
  /// </summary>
  private System.Action m_PlayVoice;

  /// <summary>
  /// 動画停止時にコールバック
  /// 音声再生まで全てを止める用
  /// </summary>
  private System.Action m_StopVoice;

  /// <summary>
  /// アニメーション本体をセットしてオブジェクトを動かす
  /// </summary>
  public void Initiliaze( LitJson.CalreTo.RaidBossContainer raid_boss, UnityEngine.Animator netry_anim, UIAtlas raid_atlas, System.Action play_voice, System.Action stop_voice )
  {
    m_RaidAtlas = raid_atlas;
    m_RaidBossData = raid_boss;
    m_PlayVoice = play_voice;
    m_StopVoice = stop_voice;

    // Only the first animator passed in is adopted and parented under the camera pivot; later
    // calls keep it unless _Close destroyed it, since Unity compares destroyed objects equal to
    // null.
    if (m_Anim == null)
    {
      m_Anim = netry_anim;
      m_Anim.transform.parent = m_CameraPivot;
      m_Anim.transform.localScale = Vector3.one;
      m_Anim.transform.localPosition = Vector3.zero;
      
    }
    if (m_Anim != null)
    {
      m_Anim.gameObject.SetActive (false);
    }
  }

  public bool Isinitiliazed()
  {
    if (m_RaidAtlas == null )
    {
      return false;
    }
    if (m_Anim == null )
    {
      return false;
    }
    return true;
  }

  /// <summary>
  /// 開始せずに終了
  /// </summary>
  private void Close()
  {
    _Close();
  }

  /// <summary>
  /// 降臨した時のアクション開始
  /// </summary>
  public void Open() 
  {
    // 初期化されていない時は開始しない
    if (!Isinitiliazed())
    {
      return;
    }
    _Open();
  }

  /// <summary>
  /// 実際に開始
  /// </summary>
  private void _Open()
  {
    this.gameObject.SetActive( true );

    RaidVersusSimpleNode obje = UnityEngine.Resources.Load<RaidVersusSimpleNode>("Prefabs/MyPage/Raid/RaidVersusSimpleNode");
    m_RaidVersusSimpleNode = UnityEngine.Object.Instantiate(obje);
    m_RaidVersusSimpleNode.transform.parent = m_CameraPivot;
    m_RaidVersusSimpleNode.transform.localScale = Vector3.one;
    // The node sits under the same pivot and a zero-length alpha tween makes it fully transparent,
    // hiding it until the animation ends.
    m_RaidVersusSimpleNode.transform.localPosition = new Vector3( 0.0f, -145.0f, 0.0f );

    // 敵の情報
    m_RaidVersusSimpleNode.Initialize(m_RaidAtlas);
    m_RaidVersusSimpleNode.SetData( m_RaidBossData );

    TweenAlpha.Begin( m_RaidVersusSimpleNode.gameObject, 0.0f, 0.0f );

    m_State = State.Init;
  }
  private void _Close()
  {
    // Destroys the animator object, so Isinitiliazed returns false until Initiliaze supplies a new
    // one.
    Destroy(m_Anim.gameObject);
    this.gameObject.SetActive( false );
  }

  private void Awake()
  {
    this.gameObject.SetActive( false );
    m_State = State.Non;
  }

  private void Update()
  {
    switch ( m_State )
    {
      case State.Non:
        break;

      case State.Init:
      {
        // Init lasts one frame before the timer starts.
        m_State = State.Wait;
      }
        break;

      case State.Wait:
      {
        m_WaitTime += Time.deltaTime;

        // 演出を出す最低時間
        if ( m_WaitTime > 0.4f )
        {
          m_State = State.Anim;
          m_Anim.gameObject.SetActive( true );
          
          // 音声再生
          if (m_PlayVoice != null)
          {
            m_PlayVoice.Invoke();
            
            // Cleared after the first call so the voice starts only once.
            m_PlayVoice = null;
          }
        }
      }
        break;

      case State.Anim:
      {
        // アニメーション終了したら
        if( m_Anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f )
        {
          m_State = State.ClickWait;
          TweenAlpha.Begin( m_RaidVersusSimpleNode.gameObject, 0.0f, 1.0f );

          // Set on the screen click only after the animation ends; a tap closes the effect, stops
          // the voice, then raises OnClick.
          System.Action onClick = () =>
          {
            _Close();

            // 音声まで全て停止
            if (m_StopVoice != null)
            {
              m_StopVoice.Invoke();
            }
            // タップ
            if (OnClick != null)
            {
              OnClick.Invoke();
            }
          };
          m_ScreenClick.m_Action = onClick;

          // OnComplete fires at animation end, before any tap.
          if (OnComplete != null)
          {
            OnComplete();
          }
        }
      }
        break;

      case State.ClickWait:
        break;
    }
  }

  private State m_State = State.Non;
    
  /// <summary>
  /// 演出終了通知
  /// </summary>
  public System.Action OnComplete;
  /// <summary>
  /// クリック通知
  /// </summary>
  public System.Action OnClick;
  
  // ステート
  private enum State : int
  {
    Non,	// 何もしていない時
    Init,
    Wait,
    Anim,	// 演出中
    ClickWait,
  }

}
