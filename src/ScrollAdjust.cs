/// <summary>
/// スクロールシステム:スクロール調整
/// ドラッグした位置により次の位置を調整する.
/// </summary>

using UnityEngine;

public class ScrollAdjust : MonoBehaviour
{
    [SerializeField]
    private UIPanel panel = null;
    /// <summary>
    /// Holds the panel's x after the last snap. Each drag is measured from this value.
    /// </summary>
    private float beforeX = 0f;

    void Update()
    {
        float vec = beforeX - panel.transform.localPosition.x;
        // The panel snaps only once the drag reaches 30% of the panel width. For example, with
        // width 1000, beforeX 0 and x -350, vec is 350, which passes.
        if (Mathf.Abs(vec) >= panel.width * 0.3f)
        {
            // Continuing that example, numStage is floor(350/1000)+1 = 1. The panel moves to -1000
            // and clipOffset to 1000, so the clip area follows the panel. The y and z positions
            // are reset to 0.
            float numStage = Mathf.Floor(Mathf.Abs(vec) / panel.width) + 1f;
            if (vec > 0f)
            {
                panel.transform.localPosition = new Vector3(beforeX - (numStage * panel.width), 0, 0);
                panel.clipOffset = new Vector3((numStage * panel.width) - beforeX, 0, 0);
            }
            else
            {
                panel.transform.localPosition = new Vector3(beforeX + (numStage * panel.width), 0, 0);
                panel.clipOffset = new Vector3(-(beforeX + (numStage * panel.width)), 0, 0);
            }
            beforeX = panel.transform.localPosition.x;
        }
        else
        {
            
        }
    }
}
