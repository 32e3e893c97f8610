/*
 * Loads a card image through an asset bundle loader and shows it on a UITexture. Reload starts a
 * load whose success callback copies the texture from the loaded prefab's UITexture into
 * m_Texture. Its failure callback opens an error popup that calls Reload again with the same URL.
 * m_Objects holds the loader's handle between LoadStart and the callbacks.
 */
using UnityEngine;

public class LeaderCardImage : MonoBehaviour
{
	[SerializeField]
	private UITexture m_Texture;
	[SerializeField]
	private Texture2D m_Card, m_Mask;
	private string m_LoadUrl = string.Empty;
	private Texture2D m_View;
	
	private AssetBundleObjects m_Objects;

	public void Reload( string url = "" )
	{
		// An empty URL, the default, does nothing and keeps the current image.
		if( url == string.Empty )
		{ return; }
		
		// Only a new URL hides the old image; reloading the same URL keeps it shown until the load
		// lands.
		if( url != m_LoadUrl )
		{
			m_Card = null;
			m_LoadUrl = url;
			m_Texture.enabled = false;
		}
		
		var loadAuto = Instantiate( Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto") );

		var success = new System.Action<Object>(
			( asset ) => {

				// Unity's == turns false once the component is destroyed, so a late callback does
				// not touch a dead object.
				if( this != null && gameObject != null )
				{
					var go = asset as GameObject;
					var tex = go.GetComponent<UITexture>();
					if( tex != null )
					{
						m_Card = tex.mainTexture as Texture2D;
						m_Texture.transform.localPosition = new Vector3( -250.0f, 0.0f, 0.0f );
						m_Texture.mainTexture = m_Card;	// 画像をセット
						m_Texture.MakePixelPerfect();
						m_Texture.enabled = true;
						m_Texture.SetDirty();
					}

					m_Objects = null;
				}
			}
		);

		var failure = new System.Action(
			() => {
				
				if( this != null && gameObject != null )
				{
					WaitIcon.Stop();
					// Retrying reruns Reload with the same url, which creates a fresh loader and
					// handle.
					PopupError.Open( m_Objects, () => { Reload(url); } );
				}
			}
		);

		m_Objects = loadAuto.LoadStart( url, success, failure, false );
	}
	

	
	// Update is called once per frame
	void Update () {
		
	}
}
