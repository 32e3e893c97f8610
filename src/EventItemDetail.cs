/*
 * Fills a popup with a name, a second name and another widget's texture, and on each enable grows
 * the window from a fifth of its size while fading it in.
 */
using UnityEngine;
using System.Collections;

public class EventItemDetail : MonoBehaviour {
	public UILabel mNameLabel;
	public UILabel mNameFLabel;
	public UITexture mTexture;

	public GameObject mWindow;

	const float OpenTime = 0.3f;

	public void SetParam( UITexture tex,  string name, string name_f )
	{
		mNameLabel.text = name;
		mNameFLabel.text = name_f;
		mTexture.mainTexture = tex.mainTexture;
		mTexture.MakePixelPerfect();
	}

	void OnEnable()
	{
		mWindow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		Hashtable hash;
		// A zero duration sets alpha to 0.1 at once, so the fade below always starts from nearly
		// invisible.
		TweenAlpha.Begin(mWindow.gameObject, 0f, 0.1f);

		hash = iTween.Hash("scale", Vector3.one, "time", OpenTime, "easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo(mWindow.gameObject, hash);

		TweenAlpha.Begin(mWindow.gameObject, OpenTime, 1f);
	}
}
