/*
 * Shows a reward popup that is configured through an InitialState. Set fills in the InitialState
 * and returns it, so it can be chained. Opening fills the labels and the item frame, then displays
 * the window through Global.PopUpObject. Pressing OK plays the tap sound and runs the supplied
 * callback.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;

public class GuildButtleRemunerationPopup : PopupBase
{
    public class InitialState
    {
        public string MyTitle;
        public string MyDay;
        public LoginStampContainer MyItemContainer;
        public Action MyOKAction;
        /// <summary>
        /// Returns this instance, so a new InitialState can be built and filled in one expression.
        /// </summary>
        public InitialState Set(string a, string b, LoginStampContainer c, Action d)
        {
            MyTitle = a;
            MyDay = b;
            MyItemContainer = c;
            MyOKAction = d;
            return this;
        }
    }

    [SerializeField]
    private UILabel MyTitleLabel;

    [SerializeField]
    private UILabel MyMessageLabel;

    [SerializeField]
    private PresentItemFrameBase_v2 MyPresentItemFrameBase;

    [SerializeField]
    private UILabel MyItemLabel;


    [SerializeField]
    private GameObject MyPupupWindow;

    public InitialState MyInitialState;

    public void PressCall_Click(string code)
    {
        switch (code)
        {
            // Codes other than "Button_OK" are ignored, and MyOKAction must be non-null here.
            case "Button_OK":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyInitialState.MyOKAction();
                break;
        }
    }

    public void Opening(InitialState initState)
    {
        MyInitialState = initState;

        // Each label's current text is used as a format string, so the placeholder is gone after
        // the first Opening; calling it again keeps the already-formatted text.
        MyTitleLabel.text = string.Format(MyTitleLabel.text, MyInitialState.MyTitle);
        MyMessageLabel.text = string.Format(MyMessageLabel.text, MyInitialState.MyDay);
        MyPresentItemFrameBase.Set(MyInitialState.MyItemContainer);
        MyItemLabel.text = string.Format(MyItemLabel.text, MyInitialState.MyItemContainer.name);
        
        Global.PopUpObject(MyPupupWindow);
    }
    
    private void Awake()
    {
        init();  // PopUp初期化(PopUpBase)
    }
}
