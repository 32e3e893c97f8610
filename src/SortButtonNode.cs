/*
 * Sets a button's label and the action its click runs; a null name keeps the current label text.
 */
using UnityEngine;
using System;

using LitJson.CalreTo;

public class SortButtonNode : MonoBehaviour {
    [SerializeField]
    private OnClickCallAction m_Click;
    [SerializeField]
    private UILabel m_ButtonName;

    public void Set(string name, Action click) {
        if (name != null) {
            m_ButtonName.text = name;
        }
        m_Click.m_Action = click;
    }
}
