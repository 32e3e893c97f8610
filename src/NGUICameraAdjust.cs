/*
 * Keeps a camera's viewport in step with MyRect, measured in GameData.MyScreenSize units. The
 * viewport is rebuilt at start and whenever the screen size or MyRect's x or width changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NGUICameraAdjust : MonoBehaviour 
{
	[SerializeField]
	UnityEngine.Camera MyCamera;
	[SerializeField]
	UnityEngine.Rect MyRect;

	int checkH;
	int checkW;
	UnityEngine.Rect checkRect;

	void _Renew()
	{
		checkH = UnityEngine.Screen.height;
		checkW = UnityEngine.Screen.width;
		checkRect = MyRect;

		// Example: a screen width of 1000 and MyRect.x of 200 give x 300 and a viewport starting
		// at 0.3. A zero width uses full width.
		float x = GameData.MyScreenSize.x / 2 - MyRect.x;
		MyCamera.rect = new UnityEngine.Rect(
			x != 0 ? x / GameData.MyScreenSize.x : 0,
			0,
			MyRect.width > 0 ? MyRect.width / GameData.MyScreenSize.x : 1,
			1);
	}

	// Use this for initialization
	void Start () 
	{
		_Renew();
	}

	// Update is called once per frame
	void Update () 
	{
		if (checkH != UnityEngine.Screen.height || checkW != UnityEngine.Screen.width || checkRect.x != MyRect.x || checkRect.width != MyRect.width)
		{
			_Renew();
		}
	}
}
