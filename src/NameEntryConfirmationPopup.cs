/*
 * Shows a yes/no popup that confirms an entered name. Opening fills the title and name labels,
 * stores the callbacks and pops the window up. PressCall_Click plays a sound and runs the stored
 * yes or no action. Opening must run before any click, because the click handler reads
 * MyInitialState.
 */
using UnityEngine;
using System;

public class NameEntryConfirmationPopup : PopupBase
{
    public class InitialState
    {
        public string MyName;
        public Action MyYesAction;
        public Action MyNoAction;
        /// <summary>
        /// Returns this, so the state can be built and passed inline, as in new
        /// InitialState().Set(...).
        /// </summary>
        public InitialState Set(string name, Action yesAction, Action noAction)
        {
            MyName = name;
            MyYesAction = yesAction;
            MyNoAction = noAction;
            return this;
        }
    }
    public InitialState MyInitialState;
    [SerializeField]
    private UILabel MyTitleLabel;
    [SerializeField]
    private UILabel MyNameLabel;
    [SerializeField]
    private GameObject MyPupupWindow;

    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "Button_Yes":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyInitialState.MyYesAction();
                break;
            case "Button_No":
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                MyInitialState.MyNoAction();
                break;
        }
    }

    /// <summary>
    /// Initial Action
    /// </summary>
    public void Opening(InitialState initState)
    {
        // The label's current text is used as the format template, so this works only while the
        // text still holds its placeholder; a second Opening call would find the placeholder
        // already replaced.
        MyTitleLabel.text = string.Format(MyTitleLabel.text, "確認");
        MyInitialState = initState;
        MyNameLabel.text = string.Format(MyNameLabel.text, MyInitialState.MyName);
        Global.PopUpObject(MyPupupWindow);
    }

    void Awake()
    {
        base.init();
    }
}
