/*
 * Connects to the server for the tutorial, then moves to MyPage. OPEN shows the loading icon and
 * starts ServerConnect with "Tutorial". WAIT polls IsFinished. END starts loading MyPage in the
 * background with activation off. TRANS then allows activation and hides the icon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialLogin : MonoBehaviour
{
    enum STATE{
        OPEN,
        WAIT,
        END,
        ASYNC,
        TRANS,
    }
    private STATE MyState = STATE.OPEN;

    [SerializeField]
    private UIRoot MyUIRoot;

    [SerializeField]
    private ServerConnect MyServerConnect;

    void Awake()
    {
        Application.targetFrameRate = Global.DefaultFPS;

        // LoadScene does not stop Awake, so MyState is still reset to OPEN below.
        if (dataContainer.Connecting == false)
        {
            //TITLE
            SceneManager.LoadScene("Title");
        }
        MyState = STATE.OPEN;
    }
    void Update()
    {
        switch (MyState)
        {
            case STATE.OPEN:
                LoadingIcon.Instance.ON();
                MyServerConnect.Initialize();
                MyServerConnect.ConnectStart("Tutorial");
                MyState = STATE.WAIT;
                break;
            case STATE.WAIT:
                if (MyServerConnect.IsFinished())
                {
                    MyState = STATE.END;
                }
                break;
            case STATE.END:
                SceneController.LoadSceneAsync("MyPage", false);
                MyState = STATE.TRANS;
                break;
            case STATE.ASYNC:
                break;
            // Repeats every frame until the new scene takes over.
            case STATE.TRANS:
                SceneController.SetActivation(true);
                LoadingIcon.Instance.OFF();
                break;
        }
    }
}
