/*
 * Spawns effect objects from stored templates: OneShotUIParticle clones an entry of mParticleObj,
 * and TapParticle clones the tap template. Each clone is parented either under mTargetObj at the
 * given local coordinates or under the UI panel at a screen point converted through the UI camera,
 * with local depth forced to PROI_Z. Awake sizes the template array from eEfcMax before
 * LoadResourcesParticle loads the tap effect and deactivates the templates.
 */
using UnityEngine;

public class StoryEffectManager : MonoBehaviour 
{
    public GameObject mTargetObj;
    public GameObject mUIPanelObj;          // UIパネル参照
    public Camera mUICamera;                // UIカメラ参照
	
    private Vector3 mUIPos;                 // UIの座標
    private GameObject mTapObj;
    private GameObject[] mParticleObj;
    private readonly float PROI_Z = -10f;

    public enum eParticleList
    {
        eEfcMax = 0,
    }

    public GameObject GetParticle(int ID)
    {
        // The clone is returned at the world origin with no parent; placing it is left to the
        // caller.
        GameObject temp = Instantiate(mParticleObj[ID], new Vector3(0, 0, 0), Quaternion.identity);
        return temp;
    }

    // 3D（mTargetObj配下）にパーティクルを出す
    public void OneShotUIParticle(int ID, float posX, float posY, bool bTapPos = false)
    {
        mUIPos.x = posX;
        mUIPos.y = posY;
        mUIPos.z = 0f;
        GameObject obj = Instantiate(mParticleObj[ID], new Vector3(0, 0, 0), Quaternion.identity);

        if (bTapPos == false)
        {
            obj.transform.parent = mTargetObj.transform;
            mUIPos.z = PROI_Z;
            obj.transform.localPosition = mUIPos;
        }
        else
        {
            obj.transform.parent = mUIPanelObj.transform;
            // posX and posY are screen coordinates here; they become a world point on the UI
            // camera and then panel-local coordinates, whose z is then replaced.
            mUIPos = mUIPanelObj.transform.InverseTransformPoint(mUICamera.ScreenToWorldPoint(mUIPos));
            mUIPos.z = PROI_Z;
            obj.transform.localPosition = mUIPos;
        }

        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.SetActive(true);
    }

    public void TapParticle(float posX, float posY)
    {
        mUIPos.x = posX;
        mUIPos.y = posY;
        mUIPos.z = 0f;
        GameObject obj = Instantiate(mTapObj, new Vector3(0, 0, 0), Quaternion.identity);
        obj.transform.parent = mUIPanelObj.transform;
        mUIPos = mUIPanelObj.transform.InverseTransformPoint(mUICamera.ScreenToWorldPoint(mUIPos));
        mUIPos.z = PROI_Z;
        obj.transform.localPosition = mUIPos;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        // Clones of the deactivated template start inactive, so each one is switched on after
        // placement.
        obj.SetActive(true);
    }

    /**
    * 起動
    * @param   null
    * @return  null
    */
    private void Awake()
    {
        mUIPos = new Vector3();

        mParticleObj = new GameObject[(int)eParticleList.eEfcMax];

        LoadResourcesParticle();
    }

    /**
     * エフェクト読込み
     * @param   null
     * @return  null
     */
    private void LoadResourcesParticle()
    {
        mTapObj = Instantiate(Resources.Load("Prefabs/Battle/Effect/efc_button_tap") as GameObject);

        // 読み込み
        for (int i = 0; i < (int)eParticleList.eEfcMax; i++)
        {
            mParticleObj[i].SetActive(false);
        }
        mTapObj.SetActive(false);
    }
}
