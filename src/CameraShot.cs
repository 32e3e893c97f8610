/*
 * Captures the screen into a Texture2D after the frame ends, switching the target camera first
 * when one is passed. Create refuses to start while a capture is in progress, clears ShotTex and
 * runs CreateAsync, which stores the result. IsTexture reports when a capture has finished.
 */
using UnityEngine; 
using System.Collections;

public class CameraShot : MonoBehaviour {

	[SerializeField]
	private Camera m_Camera;
	public Camera TargetCam {
		get { return m_Camera; }
		private set { m_Camera = value; }
	}

	[SerializeField]
	private Texture m_Texture ;
	public Texture ShotTex {
		get { return m_Texture; }
		private set { m_Texture = value; }
	}


	//保持状態
	private bool is_hold ;


	IEnumerator CreateAsync( Camera cam = null ) {
		is_hold = true ;


		//引数ありか
		if( cam != null ) {
			//引数カメラを対象にする
			TargetCam = cam ;
		}


		// Waiting for the end of the frame lets ReadPixels copy the finished frame.
		yield return new WaitForEndOfFrame();

		//keepをとっておく
		RenderTexture currentRT = RenderTexture.active;

		//指定Camを取得
		RenderTexture.active = TargetCam.targetTexture;

		//再描画
		TargetCam.Render();

		//画像レンダリングキャプチャ
		Texture2D image = new Texture2D(Screen.width, Screen.height);
		// Reads a full-screen rectangle from whichever render target was just made active.
		image.ReadPixels(new Rect(0,0, Screen.width, Screen.height),0,0);
		image.Apply(); 

		//keepに戻す
		RenderTexture.active = currentRT;

		//保存用
		m_Texture = image;

		//保持状態
		is_hold = false;
	}

	public void Create( Camera camera = null ) {
		if( !is_hold ) {
			ShotTex = null ;
			// Starting the coroutine by name lets it take its one argument; a null camera keeps
			// the current TargetCam.
			StartCoroutine( "CreateAsync", camera ); 
		}
	}
	


	/// <summary>
	/// テクスチャを保持しているか
	/// </summary>
	public bool IsTexture() {
		return ( ShotTex != null );
	}
}
