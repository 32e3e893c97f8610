/*
 * Base class for popups that show a row of buttons under m_PivotButtons. addButton appends a
 * button and re-centers the whole row; when no action is given, the button closes the popup.
 * BuilderBase applies a builder's list of button definitions to a popup, adding a single OK button
 * when the list is empty, and returns the row width. Every frame, Update checks the Escape key on
 * editors and Android and fires the dismiss-type buttons of the top-most popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PopupButtons : PopupStackable
{
    [SerializeField]
    protected UIWidget m_PivotButtons;
    [NonSerialized]
    List<PopupButton> m_Buttons = new List<PopupButton>();
    protected void addButton(PopupButton.Type type, System.Action action = null)
    {
        // Examples: the first button goes at x = 0. Adding a second uses width 260, so the first
        // moves to -130 and the new one goes to 130. Adding a third uses 225, giving -225, 0 and
        // 225.
        float	width	= (m_Buttons.Count == 1) ? 260.0f : 225.0f;
        float	right = m_Buttons.Count * width * -0.5f;
        foreach(PopupButton b in m_Buttons) {
            b.transform.localPosition = new Vector3(right, 0.0f);
            right += width;
        }
        PopupButton	button = PopupButton.load();
        button.type = type;
        // With no action the button just closes the popup.
        button.onClick = (action != null) ? action : () => close();
        button.transform.parent = m_PivotButtons.transform;
        button.transform.localPosition = new Vector3(right, 0.0f);
        button.transform.localRotation = Quaternion.identity;
        button.transform.localScale = Vector3.one;
        button.gameObject.SetActive(true);
        m_Buttons.Add(button);
    }
    protected int getButtonsWidth()
    {
        if(m_Buttons.Count == 0) {
            return 0;
        }
        UISprite	last = m_Buttons[m_Buttons.Count - 1].GetComponent<UISprite>();
        // The span from the first button's x to the right edge of the last sprite; for two buttons
        // at -130 and 130, this is 260 plus the last sprite's width.
        return (int)last.transform.localPosition.x + last.width - (int)m_Buttons[0].transform.localPosition.x;
    }
    protected void clearButtons()
    {
        for(int i=0; i<m_Buttons.Count; ++i) {
            UnityEngine.Object.Destroy(m_Buttons[i].gameObject);
        }
        m_Buttons.Clear();
    }
    public void setButtonEnabled(PopupButton.Type type, bool enabled)
    {
        foreach(PopupButton button in m_Buttons) {
            if(button.type.Equals(type)) {
                button.enabled = enabled;
                ButtonCollider buttonCollider = button.gameObject.GetComponent<ButtonCollider>();
                if(buttonCollider != null) {
                    buttonCollider.Set(enabled);
                }
            }
        }
    }
    public void setButtonEnabled(int index, bool enabled)
    {
        // An index out of range is ignored; unlike the type overload, this one does not touch the
        // ButtonCollider.
        if(0 <= index && index < m_Buttons.Count) {
            m_Buttons[index].enabled = enabled;
        }
    }
    /// <summary>
    /// Walks the tree depth-first, refreshing anchors and resizing box colliders to their widget's
    /// size where autoResizeBoxCollider is set.
    /// </summary>
    public static void UpdateAnchorsRecursive(Transform transform)
    {
        UIRect uiRect = transform.gameObject.GetComponent<UIRect> ();

        if (uiRect != null) {
            uiRect.ResetAnchors ();
            uiRect.UpdateAnchors ();
        }

        UIWidget uiWidget = transform.gameObject.GetComponent<UIWidget> ();

        if (uiWidget != null && uiWidget.autoResizeBoxCollider) {
            BoxCollider boxCollider = transform.gameObject.GetComponent<BoxCollider> ();

            if (boxCollider != null) {
                boxCollider.size = new Vector3 (uiWidget.width, uiWidget.height);
            }
        }

        foreach (Transform childTransform in transform) {
            UpdateAnchorsRecursive(childTransform);
        }
    }
    void EscapeKeyAction()
    {
        // The Escape handling only runs in the Windows and macOS editors and on Android.
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.Android) {
            return;
        }

        if (WaitIcon.IsMoving ()) {
            return;
        }

        if (Input.GetKeyUp (KeyCode.Escape) == false) {
            return;
        }

        // Only the popup on top of the stack reacts, so one key press does not dismiss popups
        // underneath.
        if (isMostStackIndex () == false) {
            return;
        }

        foreach (var button in m_Buttons) {
            // Every matching button fires, so a popup with both No and Close buttons runs both
            // handlers; OK counts only when it is the only button.
            if ((m_Buttons.Count == 1 && button.type == PopupButton.typeOk)
                || (button.type == PopupButton.typeNo || button.type == PopupButton.typeCancel)
                || button.type == PopupButton.typeClose
                || button.type == PopupButton.typeBack
                || button.type == PopupButton.typeUnder) {
                if (button.onClick == null) {
                    continue;
                }

                button.onClick ();
            }
        }
    }
    void Update()
    {
        EscapeKeyAction ();
    }
    public class BuilderBase<TYPE> where TYPE : PopupButtons
    {
        public List<Button> buttons = new List<Button>();
        public int applyButtons(TYPE popup)
        {
            // With no definitions the popup gets a single OK button that closes it.
            if(buttons.Count == 0) {
                popup.addButton(PopupButton.typeOk);
            } else {
                foreach(Button def in buttons) {
                    // Copied to a local each time round the loop, so each wrapper calls its own
                    // definition's handler with the popup.
                    System.Action<TYPE>	onClick = def.onClick;
                    popup.addButton(def.type, (onClick != null) ? () => onClick(popup) : (System.Action)null);
                }
            }
            return popup.getButtonsWidth();
        }
        public class Button
        {
            public PopupButton.Type type;
            public System.Action<TYPE>	onClick;
            public Button(PopupButton.Type type_, System.Action<TYPE> onClick_) {
                type = type_;
                onClick = onClick_;
            }
        }
    }
}
