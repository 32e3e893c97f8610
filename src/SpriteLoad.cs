/*
 * Loads a texture through the global asset bundle manager and shows it as a sprite on this
 * object's UI2DSprite, driven by a state machine in Update. Init, or Start with a serialized path,
 * clears the result flags and sets START. START waits for Caching.ready, requests the bundle and
 * jumps straight to END. END polls until the load is done, builds the sprite, sets m_IsSuccess or
 * m_Error, unloads the handle and returns to IDLE.
 */
using UnityEngine;
using System.Collections;

// 通过URL，读取图卡

public class SpriteLoad : MonoBehaviour
{
    public bool m_IsSuccess { get; private set; }
    public bool m_Timeout   { get; private set; }
    public bool m_Error     { get; private set; }

    public enum STATE
    {
        IDLE = 0,
        START,
        GET_PACKAGES,
        END,
        NUM
    };
    private const int m_RetryLimit = 20;
    private int m_RetryCounter;

    [SerializeField]
	private string m_SpritePath = string.Empty;
    [SerializeField]
    private int m_Depth = 1;
    private STATE m_State = STATE.START;
    private int m_AssetLoadNo;
    private AssetBundleObjects m_AssetLoad;
    private bool m_IsAsyncLoad;

    public void Init(string sprite_name) {
        // An empty name leaves the state and flags untouched, so such a call does nothing.
        if( sprite_name != string.Empty ) {
            m_SpritePath    = sprite_name;
            m_RetryCounter  = 0;
            m_IsSuccess     = false;
            m_Timeout       = false;
            m_Error         = false;
            m_State         = STATE.START;
        }
    }

    private void Start() {
        if( m_SpritePath != string.Empty ) {
            Init( m_SpritePath );
        }
        else {
            // With no path set, the component idles until Init is called.
            m_State = STATE.IDLE;
        }
    }

	// Update is called once per frame
	private void Update () {
        switch( m_State ) {
        case STATE.IDLE:
            break;
        case STATE.START:
            if( Caching.ready ) {
                m_AssetLoadNo   = Global.assetBundleManager.Load( m_SpritePath );
                m_AssetLoad     = Global.assetBundleManager.Get( m_AssetLoadNo );
                m_State         = STATE.END;
            }
            break;
        case STATE.GET_PACKAGES:
            break;
        case STATE.END:
            if( m_AssetLoad.isDone ) {
                // 贴图
                Texture2D tex = (Texture2D)m_AssetLoad.Object[0].asset;
                if( tex != null ) {
                    UI2DSprite sp = gameObject.SafeGetComponent< UI2DSprite >();
                    // The sprite covers the whole texture, with its pivot at the bottom-left
                    // corner (Vector2.zero).
                    sp.nextSprite = Sprite.Create(
                        tex,
                        new Rect(0, 0, tex.width, tex.height),
                        Vector2.zero
                    );
                    m_IsSuccess = true;
                }
                else {
                    m_Error     = true;
                }
                Global.assetBundleManager.Unload( m_AssetLoadNo );
                m_State = STATE.IDLE;
            }
            break;
        }
	} // Update

    private IEnumerator TimeOutCount() {
        yield return new WaitForSeconds(1.0f);
        m_RetryCounter++;
    }
}
