// Stands in for Unity's animation: Animator and Animation record the state the game plays and the triggers it sets;
// with no clips here, each state runs one second of the frame clock (scaled by speed), so waits for its end go on, and
// then moves on where the host gave it an exit (Host.AnimatorExit). A controller's clips (the art's, given by the host)
// name its states that play once (the others loop); the events of the playing state's clip are sent to the animator's
// object as its time passes them, after the frame's Update (a key of its active flag sets it).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public class AnimationClip : Object
	{
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] int state;
		[NonSerialized] float start;
		[NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
		internal static readonly Dictionary<int, int> exits = new Dictionary<int, int>();

		// A CRC-32 of the name, as a stable hash; "Base Layer." is put before plain state names for the full path.
		public static int StringToHash(string name) {
			uint crc = 0xffffffff;
			foreach (byte b in Encoding.UTF8.GetBytes(name)) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xedb88320 & (uint)-(int)(crc & 1));
			}
			return (int)~crc;
		}
		static int FullHash(string stateName) { return StringToHash(stateName.Contains(".") ? stateName : "Base Layer." + stateName); }

		public void Play(string stateName) { Play(FullHash(stateName), -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(FullHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer, float normalizedTime) {
			state = stateNameHash; start = Time.time - normalizedTime; passed = normalizedTime; plays++;
			if (!playing.Contains(this)) playing.Add(this);
		}
		public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
		// A trigger leads to the state of its name where the controller has that state's clip.
		public void SetTrigger(string name) {
			triggers.Add(name);
			if (runtimeAnimatorController != null && Array.Exists(runtimeAnimatorController.animationClips, clip => clip.name == name)) Play(name);
		}
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetTime(double time) { start = Time.time - (float)time; }
		public void Rebind() { state = 0; start = Time.time; triggers.Clear(); }
		// The events of the state's clip between the time last passed and now, for the animators that play.
		[NonSerialized] float passed;
		[NonSerialized] int plays;
		static readonly List<Animator> playing = new List<Animator>();
		internal static void Advance() {
			playing.RemoveAll(a => !Alive(a));
			foreach (var a in playing.ToArray()) {
				if (!a.m_enabled || !a.m_go.activeInHierarchy || a.runtimeAnimatorController == null) continue;
				float now = (Time.time - a.start) * a.speed;
				int play = a.plays;
				foreach (var clip in a.runtimeAnimatorController.animationClips) {
					if (FullHash(clip.name) != a.state) continue;
					foreach (var e in clip.events)
						if (a.plays == play && e.time >= a.passed && e.time < now) {
							// A clip's key of the object's active flag (m_IsActive) sets it; the other events are messages.
							if (e.functionName == "m_IsActive") a.m_go.SetActive(e.intParameter != 0);
							else a.m_go.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
						}
				}
				if (a.plays == play && now > a.passed) a.passed = now;
			}
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			while (speed > 0 && (Time.time - start) * speed >= 1f && exits.TryGetValue(state, out int next)) { state = next; start += 1f / speed; passed = 0f; plays++; }
			// The states a controller has no clip for are its loops (the clips given are those that play once).
			bool loop = runtimeAnimatorController != null && Array.TrueForAll(runtimeAnimatorController.animationClips, clip => FullHash(clip.name) != state);
			return new AnimatorStateInfo { fullPathHash = state, normalizedTime = (Time.time - start) * speed, length = 1f, loop = loop };
		}
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool loop { get; internal set; }
		public bool IsName(string name) { return fullPathHash == Animator.StringToHash(name) || fullPathHash == Animator.StringToHash("Base Layer." + name); }
	}

	public class Animation : Behaviour
	{
		[NonSerialized] float end = float.MinValue;
		public bool isPlaying { get { return Time.time < end; } }
		public bool Play() { end = Time.time + 1f; return true; }
		public bool Play(string animation) { return Play(); }
		public void Stop() { end = float.MinValue; }
		public void Stop(string name) { Stop(); }
	}
}
