/*
 * Fills one backlog row, writing the name, top and bottom strings into their labels.
 */
using UnityEngine;

public class LogMessage : MonoBehaviour
{
    public UILabel mName;
    public UILabel mTop;
    public UILabel mBottom;

    public void SetLog( string Name,  string Top, string Bottom )
    {
        mName.text = Name;
        mTop.text = Top;
        mBottom.text = Bottom;
    }
}
