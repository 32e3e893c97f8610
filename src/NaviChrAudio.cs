using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Voices of the navigator characters (MyPageData.m_Navi). Each navigator has its own
/// AudioManager, made on first use and kept across scenes, whose voice slots are the
/// CommonAudio.VOICE ids; LoadVoice fills a slot from the navigator's voice bundle
/// (GameConst.GetNaviVoicePath) before PlayVOICE plays it.
/// </summary>
public static class NaviChrAudio
{
	/// <summary>
	/// Values of MyPageData.m_Navi: 0 is no navigator.
	/// </summary>
	public static class NavigatorCharacters
	{
		public const int None = 0;
	}

	private static readonly Dictionary<int, AudioManager> mManager = new Dictionary<int, AudioManager>();
	private static readonly Dictionary<int, int> mLastPlayID = new Dictionary<int, int>();

	private static AudioManager GetManager( int navi )
	{
		AudioManager manager;
		if( mManager.TryGetValue( navi, out manager ) && manager != null )
		{
			return manager;
		}
		GameObject obj = new GameObject( "NaviChrAudio" + navi );
		UnityEngine.Object.DontDestroyOnLoad( obj );
		manager = obj.AddComponent<AudioManager>();
		manager.mVoiceClip = new AudioClip[(int)CommonAudio.VOICE.VOICE_COUNT];
		manager.SetVoiceVolume( MyPageData.m_VoiceVolume );
		mManager[navi] = manager;
		return manager;
	}

	public static void LoadVoice( int slot, int navi, CommonAudio.VOICE voice, Action complete )
	{
		AudioManager manager = GetManager( navi );
		manager.StartCoroutine( LoadVoiceBundle( manager, slot, GameConst.GetNaviVoicePath( navi, voice ), complete ) );
	}

	private static IEnumerator LoadVoiceBundle( AudioManager manager, int slot, string path, Action complete )
	{
		int bundleID = Global.assetBundleManager.Load( path );
		AssetBundleObjects bundle = Global.assetBundleManager.Get( bundleID );
		while( !bundle.isDone && !bundle.isError )
		{
			yield return null;
		}
		// A failed bundle leaves the slot as it was; the caller goes on either way.
		if( bundle.isDone )
		{
			GameObject voice = (GameObject)bundle.Object[0].asset;
			manager.mVoiceClip[slot] = voice.GetComponent<AudioSource>().clip;
		}
		Global.assetBundleManager.Unload( bundleID );
		if( complete != null )
		{
			complete();
		}
	}

	public static int PlayVOICE( int navi, CommonAudio.VOICE voice )
	{
		int id = GetManager( navi ).PlayVoice( (int)voice );
		mLastPlayID[navi] = id;
		return id;
	}

	public static bool isPlayVOICE( int navi, int id )
	{
		return GetManager( navi ).IsPlayVoice( id );
	}

	// 最後に再生したボイスを止める
	public static void StopVOICE( int navi )
	{
		int id;
		if( mLastPlayID.TryGetValue( navi, out id ) )
		{
			GetManager( navi ).StopVoice( id );
		}
	}

	public static void SetVoiceVolume( int navi, float volume )
	{
		GetManager( navi ).SetVoiceVolume( volume );
	}
}
