/*
 * Closes the backlog when a press is released over this button. It casts a ray from the UI camera
 * through BattleInput's first pointer position against this object's BoxCollider. On a hit, it
 * plays the tap sound and calls StoryManager.SetLogMode(false).
 */
using UnityEngine;

public class BtnClose : MonoBehaviour
{
    public StoryManager mStoryManager;
    public GameObject mUiCameraObj;

    private Camera mUiCamera;
    private BoxCollider mBoxCollider;
    private Ray mBoxRay;
    
    void Start ()
    {
        mUiCamera = mUiCameraObj.GetComponent<Camera>();
        mBoxCollider = this.GetComponent<BoxCollider>();
    }

    private bool CheckOnButton()
    {
        Vector3 InputPos = new Vector3( BattleInput.GetPositionX(0), BattleInput.GetPositionY(0), 0.0f );

        mBoxRay = mUiCamera.ScreenPointToRay( InputPos );
        RaycastHit hit;
        if ( mBoxCollider.Raycast( mBoxRay, out hit, Mathf.Infinity ) )
        {
                return true;
        }
        return false;
    }

    private void OnPress( bool pressed )
    {
        // Acting on release, and only when the pointer is still over the collider, lets a drag
        // that ends off the button cancel the close.
        if ( !pressed && CheckOnButton() )
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            mStoryManager.SetLogMode( false );
        }
    }
}
