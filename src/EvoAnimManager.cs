/*
 * Plays a card evolution animation. Set fills the before and after sprites, points two
 * per-instance materials at the after sprite's texture, tints a particle effect by element and
 * fires an animator trigger. Update waits for MecanimEvent to report an SE id and then runs the
 * voice callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EvoAnimManager : MonoBehaviour
{
    [SerializeField] private Animator m_Anim;
    [SerializeField] private List< SpriteRenderer > m_BeforeCardImage;
    [SerializeField] private List< SpriteRenderer > m_AfterCardImage;
    [SerializeField] private ParticleSystem			m_Light2;
    [SerializeField] private Material				m_Mtch1;
    [SerializeField] private Material				m_Mtch2;
    [SerializeField] private SpriteRenderer			m_Mat1;
    [SerializeField] private SpriteRenderer			m_Mat2;
    [SerializeField] private MecanimEvent			m_MecanimEvent;
    
    private Action m_Action;
    
    public bool isEnd
    {
        get {
            // Reads layer 0 only; normalizedTime reaches 1 when the current state has played
            // through once.
            if ( m_Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f ) {
                return false;
            }
            return true;
        }
    }
    
    public void Set( Sprite before, Sprite after, int element_type, Action voice, string trigger )
    {
        gameObject.SetActive( true );
        m_Action = voice;

        // Keeps the particle's existing alpha and replaces only the RGB; an element_type outside 0
        // to 4 leaves the color unchanged.
        byte alpha = (byte)( m_Light2.startColor.a * 255 );
		if( element_type == 0 ) {
			m_Light2.startColor = new Color32( 255, 25 , 0  , alpha );
		}
		else if( element_type == 1 ) {
			m_Light2.startColor = new Color32(   0, 122, 255, alpha );
		}
		else if( element_type == 2 ) {
			m_Light2.startColor = new Color32( 128, 255, 128, alpha );
		}
		else if( element_type == 3 ) {
			m_Light2.startColor = new Color32( 255, 255, 98, alpha );
		}
		else if( element_type == 4 ) {
			m_Light2.startColor = new Color32( 195, 0, 210, alpha );
		}
        for ( int i=0; i<m_BeforeCardImage.Count; ++i ) {
            m_BeforeCardImage[i].sprite = before;
        }
        for ( int i=0; i<m_AfterCardImage.Count; ++i ) {
            m_AfterCardImage[i].sprite = after;
        }
        // Both materials take the after sprite's texture, so a null after throws here.
        var texture = after.texture;
        m_Mtch1.SetTexture("_MainTex", texture );
        m_Mtch2.SetTexture("_MainTex", texture );
        m_Mat1.material = m_Mtch1;
        m_Mat2.material = m_Mtch2;

        if ( trigger != string.Empty ) {
            m_Anim.SetTrigger( trigger );
        }
    }
    
    void Awake()
    {
        // Copies the assigned materials so that SetTexture changes these copies and not the shared
        // assets.
        m_Mtch1 = Instantiate( m_Mtch1 );
        m_Mtch2 = Instantiate( m_Mtch2 );
    }

    void Update()
    {
	    if ( m_MecanimEvent.GetEventSe() != -1 )
	    {
	    	// The voice runs at most once per Set because it is cleared after the call; the SE id
	    	// is cleared either way.
	    	if ( m_Action != null ) {
		        m_Action();
		        m_Action = null;
	    	}
            m_MecanimEvent.OffEventSe();
	    }
    }
}
