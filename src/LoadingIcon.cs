/*
 * Singleton overlay that shows a loading icon and a tinted backdrop sprite. Callers pass an
 * ONState or OFFState, built with chained setters, to ON and OFF. A non-null parent object is
 * registered in a list, and OFF hides the overlay only when that list is empty afterwards. So
 * while any registered parent remains, an OFF without a parent leaves it shown. ON and Clear also
 * call Global.FrameRate when the state's MyFPS flag is set.
 */
using UnityEngine;
using System.Collections.Generic;
//ローディングアイコン表示

public class LoadingIcon : MonoBehaviour 
{
    public class ONState
    {
        public object MyParent = null;
        public bool MyIcon = false;
        public bool MyFPS = true;
        public bool MyBlack = true;

        public ONState SetParent(object obj)
        {
            MyParent = obj;
            return this;
        }
        public ONState SetFPS(bool flg)
        {
            MyFPS = flg;
            return this;
        }
        public ONState SetIcon(bool flg)
        {
            MyIcon = flg;
            return this;
        }
        public ONState SetBlack(bool flg)
        {
            MyBlack = flg;
            return this;
        }
    }

    public class OFFState
    {
        public object MyParent = null;
        public bool MyFPS = true;

        public OFFState SetParent(object obj)
        {
            MyParent = obj;
            return this;
        }
        public OFFState SetFPS(bool flg)
        {
            MyFPS = flg;
            return this;
        }
    }

    [SerializeField]
    private GameObject MyParentObject;
    [SerializeField]
    private GameObject MyLoadingObject;
    [SerializeField]
    private UI2DSprite MyColliderSprite;

    public ONState MyONState = null;
    public OFFState MyOFFState = null;

    /// <summary>
    /// Black at 64/255 alpha dims the screen; CLEAR_COLOR keeps 1/255 alpha, nearly invisible.
    /// </summary>
    readonly Color DEFAULT_COLOR = new Color(0f, 0f, 0f, 1.0f / 255.0f * 64.0f);
    readonly Color CLEAR_COLOR = new Color(0f, 0f, 0f, 1.0f / 255.0f);

    /// <summary>
    /// Parents currently holding the overlay open. Checked with Contains, so registering the same
    /// object twice has no extra effect.
    /// </summary>
    private List<System.Object> MyParentList = new List<System.Object>();

    public static LoadingIcon Instance { get {return MyInstance;} }
    public bool isActive { get{ return gameObject.activeSelf; } }

	public void Clear()
    {
        // Uses the FPS flag of the latest OFF call. Awake sets MyOFFState by calling OFF before
        // anything else.
        if (MyOFFState.MyFPS) Global.FrameRate(0, dataContainer.DefaultFPS);
        gameObject.SetActive(false);
        MyParentList.Clear();
    }

    private static LoadingIcon MyInstance = null;

    public void ON( ONState state = null )
    {
        if (state != null) MyONState = state;
        else MyONState = new ONState();

        // The Battle scene, and states with MyBlack false, get the near-transparent tint.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Battle" || MyONState.MyBlack == false)
        {
            MyColliderSprite.color = CLEAR_COLOR;
        }
        else
        {
            MyColliderSprite.color = DEFAULT_COLOR;
        }

        if (MyONState.MyParent != null)
        {
            // Only a parent added here can keep the overlay open against later OFF calls.
            if (!MyParentList.Contains(MyONState.MyParent)) MyParentList.Add(MyONState.MyParent);
        }

        if (MyONState.MyFPS) Global.FrameRate(0, -1);
        gameObject.SetActive(true);
    }
    public void OFF( OFFState state = null )
    {
        if (state != null) MyOFFState = state;
        else MyOFFState = new OFFState();

        if (MyOFFState.MyParent != null)
        {
            if (MyParentList.Contains(MyOFFState.MyParent)) MyParentList.Remove(MyOFFState.MyParent);
        }
        if (MyParentList.Count == 0) { Clear(); }
    }

	// Use this for initialization
    void Awake()
    {
        // A second instance destroys itself, keeping the first as Instance.
        if (MyInstance != null)
        {
            Destroy(gameObject);
            return;
        }

        MyInstance = this;
		// Starts hidden and initializes MyOFFState for Clear.
		OFF (null);
    }

    void OnDestroy()
    {
        if (MyInstance == this)
        {
            MyInstance = null;
        }
    }
	
}
