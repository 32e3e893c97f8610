/*
 * When a UIRoot is present, sets it to fixed-size scaling with a 640 manual height, raised on
 * screens taller than 3:2 so 960 units of width still fit, then removes the component.
 */
using UnityEngine;

public class UIRootStoryAdjuster : MonoBehaviour {
    private UIRoot uiRoot_;
    private const int HEIGHT = 640;
    private const int WIDTH = 960;
    
    // Use this for initialization
    void Awake()
    {
        uiRoot_ = GetComponent<UIRoot>();
        if (!uiRoot_)
        {
            return;
        }
        
        int height = HEIGHT;

        // aspect is the 3:2 base over the screen ratio: on 1024x768 it is 1.125, giving a manual
        // height of 720.
        float aspect= (Screen.height * WIDTH)/(float)(Screen.width * HEIGHT);
        if (aspect > 1.0f)
        {
            height = (int)(height * aspect);
        }

        if (uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize)
        {
            uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
        }

        if (uiRoot_.manualHeight != height)
        {
            uiRoot_.manualHeight = height;
        }
        
        if (uiRoot_.minimumHeight > 1)
        {
            uiRoot_.minimumHeight = 1;
        }
        
        if (uiRoot_.maximumHeight < int.MaxValue)
        {
            uiRoot_.maximumHeight = int.MaxValue;
        }

        Destroy(this);
    }
}
