/*
 * Shows a skill name label over a unit inside one of two frames. FirstInit stores the main camera,
 * the UI camera and the main panel, and hides the object. SetPosition offsets the input by the
 * panel, projects it through the main camera's viewport rect into UI camera world space, and
 * stores the result, which FixedUpdate keeps writing to the transform.
 */
using UnityEngine;

public class UnitSkillName : MonoBehaviour {

	public GameObject mFrameObj;
	public GameObject mFrameObj2;
	public UILabel mSkillNameLabel;

	Camera mMainCamera;
	Camera mUICamera;

    Transform tPanelMain;
	Vector3 mPosition;

	//!< フォント設定
	public void SetFont( Font cFont )
	{
		mSkillNameLabel.trueTypeFont = cFont;
	}

	//!< SetActive
	public void SetActive( bool set )
	{
		// The stored position is applied whenever the object is currently inactive, whether it is
		// being turned on or off.
		if( this.gameObject.activeSelf == false )
		{
			this.transform.localPosition = mPosition;
		}
		
		this.gameObject.SetActive(set);
	}

	//!< 位置設定
	public void SetPosition( float pos_x,float pos_y ) {
        //!< 入力情報からの位置調整
        mPosition.x = pos_x + tPanelMain.localPosition.x;
        mPosition.y = pos_y + tPanelMain.localPosition.y;

		// ワールド座標スクリーン座標変換
	    Vector3 ViewportPos = mMainCamera.WorldToViewportPoint( mPosition );
	    // The viewport point is remapped into the camera's on-screen rect; x 0.25 with rect x 0.1
	    // and width 0.8 gives 0.3.
	    ViewportPos.x = (ViewportPos.x * mMainCamera.rect.width) + mMainCamera.rect.x;
	    ViewportPos.y = (ViewportPos.y * mMainCamera.rect.height) + mMainCamera.rect.y;
		var WorldPos = mUICamera.ViewportToWorldPoint(ViewportPos);
	    WorldPos.z = 0;

		// When the rect starts at the left or bottom edge, the world coordinate is divided by the
		// rect's width or height.
		if( mMainCamera.rect.x < 0.01f )
		{
			float scale = 1 / mMainCamera.rect.width;
			WorldPos.x *= scale;
		}
		
		if( mMainCamera.rect.y < 0.01f )
		{
			float scale = 1 / mMainCamera.rect.height;
			WorldPos.y *= scale;
		}
		
		mPosition = WorldPos;

        this.transform.position = mPosition;
		
	}

	//!< スキル名設定
	public void SetName( string sName )
	{
		mSkillNameLabel.text = sName;
		mSkillNameLabel.gameObject.SetActive(true);
		
		// Any newline or carriage return picks the second frame and anything else picks the first;
		// neither frame is turned off here.
		if( (sName.IndexOf("\n") >= 0) || (sName.IndexOf("\r") >= 0) )
		{
			mFrameObj2.SetActive(true);
		}
		else
		{
			mFrameObj.SetActive(true);
		}
	}

	//!< 初期化
	public void FirstInit(Camera cMain, Camera cUI, Transform cTrans)
	{
		mPosition = new Vector3(0,0,0);
		mMainCamera = cMain;
		mUICamera = cUI;
		tPanelMain = cTrans;
		this.gameObject.SetActive(false);
	}

	//!< FixedUpdate
    private void FixedUpdate()
	{
        this.transform.position = mPosition;
	}
}
