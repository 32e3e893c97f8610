// Stands in for Unity's audio: no sound; a source "plays" for its clip's length on the frame clock.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, playOnAwake = true;
		[NonSerialized] float end = float.MinValue;
		public bool isPlaying { get { return clip != null && (Time.time < end || loop && end > float.MinValue); } }
		public void Play() { end = clip == null ? float.MinValue : Time.time + clip.length; }
		public void Stop() { end = float.MinValue; }
		public void Pause() { end = float.MinValue; }
	}
}
