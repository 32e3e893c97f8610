/*
 * Plays a one-shot level-up animation as a popup, then runs a completion callback. Open loads the
 * window, and _Open creates the animator instance on first use, places it and plays the level-up
 * sound. Each frame, Update checks whether the animation has passed its end; once it has, it hides
 * the animation, calls the callback and closes, and closing destroys the instance.
 */
using UnityEngine;
using System;

public class PowerUpWindow : PopupBase {

    enum State {
        Non,
        Init,
        Anim1,
    }

    [SerializeField]
    Animator m_PrefabAnim1;

    Animator m_Anim1;
	static public Animator	Anim1;

    State m_State;

    public System.Action m_complete;

    public static void Open( int card_no, System.Action complete ) {
		load<PowerUpWindow>("Prefabs/Frontmost/PowerUpWindow")._Open(card_no,complete);
	}

    void _Open(int card_no, System.Action complete) {

        PopupFence.create().setParent(this.transform).setAlpha(0);
        gameObject.SetActive( true );
        m_complete = complete;

        // The instance is destroyed on close, and Unity's == treats a destroyed object as null, so
        // a later open creates a fresh one.
        if ( m_Anim1 == null ) {
			m_Anim1 = GameObject.Instantiate<Animator>( m_PrefabAnim1 );
			m_Anim1.transform.parent = transform;
            m_Anim1.transform.localScale = Vector3.one;
			m_Anim1.transform.localPosition = new Vector3( -237, 0, -0.9f );
        }

        m_Anim1.gameObject.SetActive( true );

        CommonAudio.PlaySE( CommonAudio.SE.UNIT_LVUP );
        m_State = State.Init;
    }

    void Awake() {
		gameObject.SetActive( false );
        m_State = State.Non;
    }

    void Update() {

        switch( m_State) {
        //非初期化
        case State.Non:
            break;

        //初期化
        case State.Init:
            m_State = State.Anim1;
            break;

        //競合アニメ1
        case State.Anim1:
            break;
        }

        if ( m_Anim1.GetCurrentAnimatorStateInfo( 0 ).normalizedTime > 1.0f ) {
			m_Anim1.gameObject.SetActive( false );
            if ( m_complete != null ) {
                m_complete();
            }
            close();
        }
    }

    public override void close()
    {
        Destroy(m_Anim1.gameObject);
        base.close();
    }
}
