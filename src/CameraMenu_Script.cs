using UnityEngine;

public class CameraMenu_Script : MonoBehaviour {
	
	Transform cameraMain;
	
	// Use this for initialization
	void Start () {

		cameraMain = GameObject.FindWithTag("CameraMain").transform;

	}
	
	// Update is called once per frame
	void Update () {
	
		// Copied every frame so this camera always matches the main camera's size.
		transform.GetComponent<Camera>().orthographicSize = cameraMain.GetComponent<Camera>().orthographicSize;
	}
}
