using UnityEngine;
using System;
using LitJson.CalreTo;

/// <summary>
/// Shows the login bonus thanks popup, configured through an InitialState. Opening uses each
/// label's current text as a format string for the title, day and item name. It also fills the item
/// frame, positions the window, displays it and enters WAIT. While in WAIT, Update treats Escape as
/// a press of OK. PressCall_Click then runs the callback and moves to END, which stops further
/// Escape handling.
/// </summary>
public class LoginBonusThanksPopup : PopupBase
{
	public class InitialState
	{
		public string MyTitle;
		public string MyDay;
		public PresentContainer MyItemContainer;
		public Action MyOKAction;
		public bool My25Day;

		/// <summary>
		/// Returns this instance so that construction and setup can be chained.
		/// </summary>
		public InitialState Set(string a, string b, PresentContainer c, Action d, bool flg)
		{
			MyTitle = a;
			MyDay = b;
			MyItemContainer = c;
			MyOKAction = d;
			My25Day = flg;
			return this;
		}
	}

    /// <summary>
    /// INIT and END do nothing in Update; only WAIT responds to input.
    /// </summary>
    private enum STATE
    {
        INIT,
        WAIT,
        END
    }

    [SerializeField]
    private UIWidget MyFrame;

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

    private STATE MyState;

    public InitialState MyInitialState;

    public static GameObject Instance
    {
        get
        {
            // Loads the popup prefab from this resource path and returns its GameObject.
            return load<PopupBase>("Prefabs/MyPage/Login/LoginBonusThanksPopup").gameObject;
        }
    }

    #region コールバック
    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "Button_OK":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyInitialState.MyOKAction();
                // Moving to END after the callback keeps a held or repeated Escape from firing OK
                // again.
                MyState = STATE.END;
                break;
        }
    }
    #endregion

    public void Opening(InitialState initState)
    {
        MyInitialState = initState;

        MyTitleLabel.text = string.Format(MyTitleLabel.text, MyInitialState.MyTitle);
        MyMessageLabel.text = string.Format(MyMessageLabel.text, MyInitialState.MyDay);
        MyPresentItemFrameBase.Set(MyInitialState.MyItemContainer);
        MyItemLabel.text = string.Format(MyItemLabel.text, MyInitialState.MyItemContainer.name);

		// The 25-day case centers the window; otherwise it is offset to (-165, 45).
		if ( MyInitialState.My25Day == true )
		{
			MyPupupWindow.transform.localPosition = Vector3.zero;
		}
		else
		{
			MyPupupWindow.transform.localPosition = new Vector3(-165.0f, 45.0f, 0.0f);
		}
		
        Global.PopUpObject(MyPupupWindow);
        // WAIT is entered only after the window is shown, so Escape is ignored until Opening
        // finishes.
        MyState = STATE.WAIT;
    }
    
    private void Awake()
    {
        init();  // PopUp初期化(PopUpBase)
    }

    private void Update()
    {
        switch (MyState)
        {
            case STATE.INIT:
                break;

            case STATE.WAIT:
                // GetKeyUp fires once on release, which routes Escape through the same OK path as
                // the button.
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    PressCall_Click("Button_OK");
                }
                break;

            case STATE.END:
                break;
        }
    }
}
