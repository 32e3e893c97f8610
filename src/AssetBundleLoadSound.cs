/*
 * Plays an audio clip taken from an asset bundle through an AudioSource that this component builds
 * on its own GameObject once the bundle has loaded. Create copies the clip out of the bundle's
 * first asset into a fresh AudioSource. Play and Stop do nothing until isDone is true. Before
 * starting, Play sets the volume from the shared audio settings that match MyType.
 */
using System;
using UnityEngine;
using CalreTo.LordeNo;

public class AssetBundleLoadSound : AssetBundleLoadBase
{
	// -----------------------------------------------
	// inner class

	[Serializable]
	enum TYPE
	{
		BG,
		SE,
		VOICE,
	}

	// -----------------------------------------------
	// serialize variables
	
	[SerializeField] AudioSource	MyAudio;

	[SerializeField] TYPE			MyType = TYPE.SE;

	// -----------------------------------------------
	// property

	public bool	isPlaying {
		get {
			if ( !isDone || MyAudio == null ) {
				return false;
			}
				
			return MyAudio.isPlaying;
		}
	}

	// -----------------------------------------------
	// public functions

	public bool	Play()
	{
		// If MyAudio is still null, Create has not run yet, so there is nothing to play.
		if ( MyAudio == null ) {
			return false;
		}
			
		if ( isDone && MyAudio.gameObject.activeInHierarchy ) {
			switch ( MyType ) {
			case TYPE.BG:
				MyAudio.volume = CommonAudio.GetBGMVoluem();
				break;
			case TYPE.SE:
				MyAudio.volume = CommonAudio.GetSeVolume();
				break;
			case TYPE.VOICE:
				MyAudio.volume = CommonAudio.GetVoiceVolume();
				break;
			}
                
			try {
				MyAudio.Play();
			} catch {
				Debug.LogError("Audio Error");
			}
			// Returns true even when MyAudio.Play throws, because the exception is caught and only
			// logged.
			return true;
		}

		return false;
	}
    
    public void Stop()
	{
		if ( MyAudio == null ) {
			return;
		}
		if ( isDone ) {
			MyAudio.Stop();
		}
	}
    
	// -----------------------------------------------
	// base functions

	protected override void	Create()
	{
		// The first asset of the bundle must be a GameObject that carries an AudioSource; only its
		// clip is copied.
		GameObject		prefab = (GameObject)Global.assetBundleManager.Get( MyAssetBundleNo ).Object[ 0 ].asset;

		//--
		if ( MyAudio != null ) Destroy( MyAudio );
		
		//--
		MyAudio = gameObject.AddComponent< AudioSource >();
		MyAudio.clip         = prefab.GetComponent< AudioSource >().clip;
		// With playOnAwake off, the clip starts only through Play, after the volume has been set.
		MyAudio.playOnAwake  = false;
	}

}
