/*
 * Copies what the attached camera renders into a texture. createTexture must run first: it limits
 * the camera to RenderWidth by RenderHeight pixels and allocates the texture that OnPostRender
 * refills after each render.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CardEffectCamera : MonoBehaviour {
	private Texture2D mRenderedTexture;
	public float RenderWidth = 320;
	public float RenderHeight = 480;

	private bool mIsFirst = true;

	private Material mat;
	
	private Camera mCamera;

	void Awake() {
		mCamera = gameObject.GetComponent<Camera>();

		gameObject.GetComponent<Camera>().rect = (new Rect(0,0,(640.0f/Screen.width),(960.0f/Screen.height)));
	}

	void OnPostRender () {
		if(mRenderedTexture == null) {
			return;
		}

		// Reads the bottom-left region that createTexture's pixelRect draws into.
		mRenderedTexture.ReadPixels(new Rect(0, 0, RenderWidth, RenderHeight), 0, 0, false);
		mRenderedTexture.Apply();
		
		mIsFirst = false;
	}

	public Texture2D createTexture() {
		gameObject.GetComponent<Camera>().pixelRect = new Rect(
			0,0,RenderWidth,RenderHeight);

		mRenderedTexture = new Texture2D ((int)RenderWidth, (int)RenderHeight, TextureFormat.ARGB32, false);

		return mRenderedTexture;
	}
}
