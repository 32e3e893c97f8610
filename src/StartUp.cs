/*
 * Startup scene. Awake enables two NCMB objects only when PlayerPrefs has the key "pkey", then
 * sets the frame rate and immersive mode. Start sets up push notifications, turns immersive mode
 * on again and, after 0.1 seconds, loads the next scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using SA.Common.Pattern;

public class StartUp : MonoBehaviour {
    [SerializeField]
    public GameObject NCMBManager;

    [SerializeField]
    public GameObject NCMBSettings;

    void Awake()
	{
        GetNCMB();

        Application.targetFrameRate = Global.DefaultFPS;

        Singleton<ImmersiveMode>.Instance.EnableImmersiveMode();
    }

    void Start()
    {
        Singleton<GoogleCloudMessageService>.Instance.InitPushNotifications();
        Singleton<ImmersiveMode>.Instance.EnableImmersiveMode();
        StartCoroutine("NextScene");
    }
    private IEnumerator NextScene()
    {
        yield return new WaitForSeconds( 0.1f );
		// Loads by build index, so this depends on the order of scenes in the build settings.
		SceneManager.LoadScene( 1 );
    }

    private void GetNCMB()
    {
        Debug.Log("hasKey " + PlayerPrefs.HasKey("pkey"));
        if (PlayerPrefs.HasKey("pkey"))
        {
            Debug.Log("hit");
            NCMBManager.SetActive(true);
            NCMBSettings.SetActive(true);
        }
    }
}
