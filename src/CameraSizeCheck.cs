/*
 * Sets this camera's orthographic size once to 640 divided by the UI root's manual height (1 at a
 * height of 640), then removes this component.
 */
using UnityEngine;

public class CameraSizeCheck : MonoBehaviour
{
    void Start()
    {
        GameObject uiRoot = GameObject.Find("UI Root (2D)");
        int setHeight = uiRoot.GetComponent<UIRoot>().manualHeight;
        float ratio = 640.0f/setHeight;

        this.transform.GetComponent<Camera>().orthographicSize = ratio;		
        Destroy(this);
    }
}
