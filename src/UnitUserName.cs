/*
 * Places a name and timer tag over a unit by mapping a main-camera position into UI-camera world
 * space. FirstInit must run first: it stores both cameras and the panel transform, then hides the
 * object, and SetPosition uses all three. SetName chooses which child objects show for each unit
 * type. SetActiveTime fills the timer label only for guild units, and FixedUpdate keeps reapplying
 * the last position that was computed.
 */
using UnityEngine;

public class UnitUserName : MonoBehaviour
{
    /// <summary>
    /// ユニットタイプ
    /// </summary>
    public enum eUNIT_USER_TYPE
    {
        eTYPE_FRIEND,       // フレンド
        eTYPE_GUILD,        // ギルド中
        eTYPE_ENEMY,        // 敵
        eTYPE_NUM,
    }
    public GameObject mPartnerObj;          // パートナーのオブジェクト
    public UILabel mTimeLabel;              // 復活中タイム
    public UILabel mUserNameLabel;          // ユーザーネーム
    Camera mMainCamera;                     // メインカメラ
    Camera mUICamera;                       // UIカメラ
    Transform tPanelMain;                   // メインのパネル
    private eUNIT_USER_TYPE mUserType;      // ユニットタイプ
    /// <summary>
    /// Inside SetPosition this briefly holds the main-camera input, and afterwards the UI world
    /// position that FixedUpdate reads.
    /// </summary>
    private Vector3 mPosition;              // 座標
    public void SetFont( Font cFont ) 
    {
        mTimeLabel.trueTypeFont = cFont;
        mUserNameLabel.trueTypeFont = cFont;
    }
    public void SetActive( bool set ) 
    {
        // While the object is inactive, mPosition is written to localPosition before the active
        // state changes.
        if ( this.gameObject.activeSelf == false ) 
        {
            transform.localPosition = mPosition;
        }
        this.gameObject.SetActive( set );
    }
    public void SetPosition( float pos_x, float pos_y ) 
    {

        // Offsets the input by the main panel's local position. z keeps its previous value, which
        // FirstInit and every earlier SetPosition call leave at 0.
        mPosition.x = pos_x + tPanelMain.localPosition.x;
        mPosition.y = pos_y + tPanelMain.localPosition.y;

        // Fits the viewport point into the main camera's screen rect; for example, x 0.5 with rect
        // x 0.5 and width 0.5 becomes 0.75.
        Vector3 vec = mMainCamera.WorldToViewportPoint(mPosition);
        vec.x *= mMainCamera.rect.width;
        vec.x += mMainCamera.rect.x;
        vec.y *= mMainCamera.rect.height;
        vec.y += mMainCamera.rect.y;

        // Converts that screen fraction through the UI camera, then flattens z to 0.
        Vector3 setPosition = mUICamera.ViewportToWorldPoint(vec);
        setPosition.z = 0;

        // メインカメラのビューポートが変更された時座標も変更される
        // そのための座標補正補正
        if (mMainCamera.rect.x < 0.01f)
        {
            // Scales by the inverse width; for example, a width of 0.8 multiplies x by 1.25.
            float rectW = 1f / mMainCamera.rect.width;
            setPosition.x *= rectW;
        }
        if (mMainCamera.rect.y < 0.01f)
        {
            float rectH = 1f / mMainCamera.rect.height;
            setPosition.y *= rectH;
        }

        mPosition = setPosition;
        transform.position = mPosition;
    }
    
    /// <summary>
    /// 名前の登録
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="sName"></param>
    public void SetName( eUNIT_USER_TYPE eType , string sName , string sSubName = "" ) 
    {
        mUserType = eType;
        switch( mUserType )
        {
        case eUNIT_USER_TYPE.eTYPE_FRIEND:
            mUserNameLabel.text = string.Empty;                                             // ユーザーネーム
            mUserNameLabel.gameObject.SetActive( false );                                   // ユーザーネームOFF
            mTimeLabel.gameObject.SetActive( false );                                       // 復活タイムOFF
            mPartnerObj.SetActive( true );                                                  // パートナーはON
            break;
        case eUNIT_USER_TYPE.eTYPE_GUILD:
            // NGUI color markup wraps the name, so only guild names are tinted.
            mUserNameLabel.text = "[FFFF44]" + sName + "[-]";            // ユーザーネーム
            mUserNameLabel.gameObject.SetActive( true );                                    // ユーザーネームON
            mTimeLabel.gameObject.SetActive( true );                                        // 復活タイムON
            mPartnerObj.SetActive( false );                                                 // パートナーはoFF
            break;
        case eUNIT_USER_TYPE.eTYPE_ENEMY:
            mUserNameLabel.text = sName;            // ユーザーネーム
            mUserNameLabel.gameObject.SetActive( true );                                    // ユーザーネームON
            // For enemies, the timer label shows the sub-name text instead of a time.
            mTimeLabel.text = sSubName;
            mTimeLabel.gameObject.SetActive(true);                                        // 復活タイムON
            mPartnerObj.SetActive(false);                                                 // パートナーはoFF
            break;
        default:
            break;
        }

    }
    /// <summary>
    /// 復活時間の登録
    /// </summary>
    /// <param name="fTime"></param>
    public void SetActiveTime( float fTime ) 
    {
        if ( mUserType == eUNIT_USER_TYPE.eTYPE_GUILD ) 
        {
            // The cast truncates toward zero, so 12.9 shows as 12 and -0.5 shows as 0.
            int intTime = (int)fTime;
            mTimeLabel.text = intTime.ToString();
        }
        else
        {
            // Other types clear the label, which also wipes an enemy's sub-name set earlier by
            // SetName.
            mTimeLabel.text = string.Empty;
        }
    }
    /// <summary>
    /// 初回初期化
    /// </summary>
    /// <param name="cMain"></param>
    /// <param name="cUI"></param>
    /// <param name="cTrans"></param>
    public void FirstInit( Camera cMain , Camera cUI , Transform cTrans ) 
    {
        mPosition = new Vector3();
        mUserType = eUNIT_USER_TYPE.eTYPE_FRIEND;
        mMainCamera = cMain;
        mUICamera = cUI;
        tPanelMain = cTrans;
        // Starts hidden until SetActive turns it on.
        this.gameObject.SetActive( false );
    }
    
    private void FixedUpdate()
    {
        // Reapplies the world position on every physics step, which overrides other position
        // changes between steps.
        transform.position = mPosition;
    }
}
