/*
 * Shows a message and the remaining item count from dataContainer.DuelTopSelf, applies a given
 * atlas to every listed sprite, and then reveals the popup. Open loads the prefab and hands off to
 * _Open. Yes closes the popup and then runs the stored callback. No and Escape only close it.
 */
using System;
using UnityEngine;

public class DpRecoveryWindow : PopupStackable {
    // 持っているdpかけら
    [SerializeField]
    private UILabel m_ItemNum;

    // 表示メッセージ
    [SerializeField]
    private UILabel m_MsgLabel;

    [SerializeField]
    private UISprite[] m_Sprites;
      
    private Action<PopupMessage> m_Action;
    
    /// <summary>
    /// The result is whatever _Open returns on the loaded instance, which is always true.
    /// </summary>
    public static bool Open( string _msg, UIAtlas _atlas, Action<PopupMessage> _act ) {
        return PopupBase.load<DpRecoveryWindow>( "Prefabs/Frontmost/DpRecoveryWindow" )._Open( _msg, _atlas, _act );
    }

    private bool _Open( string _msg, UIAtlas _atlas, Action<PopupMessage> _act ) { 
        // dpかけらの残り数セット
        m_ItemNum.text = dataContainer.DuelTopSelf.dp_rest_item_num + "個";

        m_MsgLabel.text = _msg;
        m_Action        = _act;

        this.SetAtlasData( _atlas );
        appear( null );

        this.gameObject.SetActive( true );

        return true;
    }

    // アトラスを個別にあてる
    private void SetAtlasData( UIAtlas _atlas ) { 
        for( int i = 0; i < m_Sprites.Length; i++ ) { 
            m_Sprites[ i ].atlas = _atlas;
        }
    }

    private void Awake() {
        // The popup starts hidden and becomes visible only when _Open activates it.
        this.gameObject.SetActive( false );
    }

    public void PressCall_Click(String code) {
        switch( code ) { 
            case "YesButton":
                // サウンドの再生
	            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
                close();

                // Only Yes runs the callback, passing null, after close has been called.
                m_Action( null );
                break;

            case "NoButton":
                // サウンドの再生
	            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
                close();
                break;
        }
    }

    // エスケープキー押下時の動作
    private void EscapeKeyAction() {
        // Escape is honoured only on Android and the Windows or macOS editors, and it is ignored
        // while the wait icon is moving.
        if( Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.OSXEditor ) return;

        if( WaitIcon.IsMoving() ) return;

        if( !Input.GetKeyUp( KeyCode.Escape ) ) return;

        this.close();
    }

    private void Update() {
        // Escape is checked every frame.
        this.EscapeKeyAction();
    }

    public override void close() {
        base.close();
    }
}
