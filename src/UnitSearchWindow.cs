/*
 * Collects a text string from the user and returns it to a caller through a callback. Open loads
 * the popup prefab and wires its two buttons: the first button reports the input, the second
 * cancels. Every frame, Update handles the Escape key, refreshes the input-length label, and
 * toggles the collider and sprites depending on whether the input is empty.
 */
using System;
using UnityEngine;

public class UnitSearchWindow : PopupStackable
{
  [SerializeField] private OnClickCallAction[] m_Buttons;
  [SerializeField] private UILabel             m_Label;
  [SerializeField] private UIInput             m_Input;
  [SerializeField] private UISprite[]          m_Sprite;
  [SerializeField] private UnityEngine.Collider m_Collider;

  public static void Open(Action<string> _action )
  {
    PopupBase.load<UnitSearchWindow>( "Prefabs/Frontmost/UnitNameSearchWindow" )._Open( _action );
  }	

  protected void _Open( Action<string> _action )
  {
    // Button 0 passes the current input text to the callback before closing.
    m_Buttons[ 0 ].m_Action = ( ()=>
	{
	  _action( m_Input.value );
	  close();
	} );
    m_Buttons[ 1 ].m_Action = ( ()=>
	{
	  CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
	  close();			
	} );
    appear( null );
    gameObject.SetActive( true );
  }

  private void EscapeKeyAction()
  {
    // Escape closes the popup only on Android or in the Windows editor, and not while WaitIcon
    // reports movement.
    if ((UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.WindowsEditor)) {
        return;
    }
    if (WaitIcon.IsMoving()) {
        return;
    }
    if (!UnityEngine.Input.GetKeyUp(KeyCode.Escape)) {
        return;
    }
    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
    close();
  }

  private void Awake()
  {
    // Starts inactive, so the popup stays hidden until _Open activates it.
    gameObject.SetActive( false );
  }

  void Update()
  {
    EscapeKeyAction();
    m_Label.text = "（" + m_Input.value.Length + "文字/最大10文字）";
    // With empty input, the collider is disabled and the off sprites are shown; typing any
    // character enables it again.
    if(m_Input.value.Length == 0)
    {
      m_Collider.enabled = false;
      m_Sprite[0].spriteName = "tx_c_btn_m1_bla";
      m_Sprite[1].spriteName = "tx_c_btn_decide_off";
    }
    else
    {
      m_Collider.enabled = true;
      m_Sprite[0].spriteName = "tx_c_btn_m1_re";
      m_Sprite[1].spriteName = "tx_c_btn_decide_on";
    }
  }

  public override void close()
  {
    base.close();
  }

}
