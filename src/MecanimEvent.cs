/*
 * Holds an SE id and a BGM id for other components to poll, with -1 meaning none. It also shows,
 * hides or restarts named children. EvoAnimManager reads the SE id each frame and clears it once
 * it has acted on it.
 */
using UnityEngine;


public class MecanimEvent : MonoBehaviour
{
    int SeID;
    int BgmID;

    void Awake()
    {
        // Both ids start at -1, which pollers treat as no event.
        SeID  = -1;
        BgmID = -1;
    }
    
	// SE指定
    public void OnEventSe( int nSet )
    {
        SeID = nSet;
    }

	// SE指定解除
    public void OffEventSe()
    {
        SeID = -1;
    }

	// SE再生中か調べる
    public int GetEventSe()
    {
        return SeID;
    }

	// BGM指定
    public void OnEventBgm( int nSet )
    {
        BgmID = nSet;
    }

	// BGM指定解除
    public void OffEventBgm()
    {
        BgmID = -1;
    }

	// BGM再生中か調べる
    public int GetEventBgm()
    {
        return BgmID;
    }

	// 自分自身を非表示にする
    public void OffVisible()
    {
        gameObject.SetActive(false);
    }

	// 自分自身を表示する
    public void OnVisible()
    {
        gameObject.SetActive(true);
    }

	// 子供の非表示指定
    public void OffVisibleChildName( string name )
    {
        // Enumerating a transform visits direct children only, and every child with a matching
        // name is changed.
        foreach ( Transform child in transform ) {
            if ( child.name == name ) {
            	Animator animator = child.gameObject.GetComponent< Animator >();
                if( animator != null ) {
                    // 再生カーソルを先頭に戻す
                    int hashId = animator.GetCurrentAnimatorStateInfo( 0 ).fullPathHash;
                    animator.Play( hashId, -1, 0.0f );
                }
				child.gameObject.SetActive( false );
            }
        }
    }

	// 子供の表示指定
    public void OnVisibleChildName( string name )
    {
        // Activates every direct child with the name, leaving its animator untouched.
        foreach ( Transform child in transform ) {
            if ( child.name == name ) {
                child.gameObject.SetActive( true );
            }
        }
    }

	// 子供の表示トグル
    public void ForceOnVisibleChildName( string name )
    {
        foreach ( Transform child in transform ) {
            if ( child.name == name ) {
                // An active child is rewound and deactivated before being activated again, so its
                // animation starts over; an inactive child is only activated.
                if( child.gameObject.activeSelf ) {
                    Animator animator = child.gameObject.GetComponent< Animator >();
                    if( animator != null ) {
                        // 再生カーソルを先頭に戻す
                        int hashId = animator.GetCurrentAnimatorStateInfo( 0 ).fullPathHash;
                        animator.Play( hashId, -1, 0.0f );
                    }
		            child.gameObject.SetActive( false );
				}
		        child.gameObject.SetActive( true );
            }
        }
    }
}
