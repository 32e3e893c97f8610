// The stand-in's host hook (not Unity's): the program that hosts the game (the start example, tests) sets the run
// directory, registers the scenes and prefabs that Unity would have loaded from its data, points the network at a
// loopback server, runs frames, delivers input and looks at the objects of the scene.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		// Application's folders (persistentDataPath, temporaryCachePath, dataPath) are made under this directory.
		public static void SetRunDirectory(string dir) { Application.root = System.IO.Path.GetFullPath(dir); PlayerPrefs.Reset(); }

		// A scene: its builder creates the root objects and their components; the stand-in then fills their serialized
		// fields and wakes them (Awake, OnEnable) as Unity's loader does.
		public static void RegisterScene(string name, int buildIndex, Action build) {
			SceneManager.scenes.RemoveAll(e => e.name == name || e.index == buildIndex);
			SceneManager.scenes.Add(new SceneEntry { name = name, index = buildIndex, build = build });
		}

		// A prefab for Resources.Load(path): built once (anew after another registration of its path), outside the scene, as a
		// template that Instantiate copies.
		public static void RegisterPrefab(string path, Func<GameObject> build) { Resources.prefabs[path] = build; Resources.built.Remove(path); }

		// A folder that holds the game's Resources files (TextAssets: path + .txt/.xml/.json/.bytes ...).
		public static void AddResourcesFolder(string dir) { Resources.folders.Add(dir); }

		// Base address (e.g. http://127.0.0.1:5000) that receives every http(s) request for a host other than this machine.
		public static void SetServer(string baseAddress) { WWW.server = baseAddress; }

		// An exit of the animator controllers (their asset isn't here): a state that has played once goes on to the next.
		public static void AnimatorExit(string from, string to) { Animator.exits[Animator.StringToHash("Base Layer." + from)] = Animator.StringToHash("Base Layer." + to); }

		// Fills the serialized fields of an object tree made by hand, as for scenes and prefabs.
		public static void FillSerializedFields(GameObject go) { Serial.Fill(go); }

		// Frames: the clock advances by 1/targetFrameRate (30 when unset) each frame; in real-time mode, or while a
		// request is in flight (so that the game's network timeouts stay real), a frame also waits until that much real
		// time has passed.
		public static bool RealTime;
		public static float FrameStep { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }
		static readonly Stopwatch pace = Stopwatch.StartNew();
		public static void Frame() {
			float step = FrameStep;
			if (RealTime || WWW.inFlight > 0) {
				double wait = step - pace.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
				pace.Restart();
			}
			Loop.Frame(step);
		}
		public static void Frames(int n) { for (int i = 0; i < n && !Application.quitRequested; i++) Frame(); }
		// A request of the game's is waiting for its answer.
		public static bool RequestInFlight { get { return WWW.inFlight > 0; } }
		public static bool QuitRequested { get { return Application.quitRequested; } }

		// The app ends as quitting it would (every object destroyed, preferences saved, its memory freed so that no weak
		// reference still finds its objects); the next scene 0 starts afresh, its clocks and frame rate as a new process has
		// them (a battle's slowed or paused time scale, a start's frame count). Its requests still in flight are answered first
		// (or given up after the game's 30 seconds), so that none is still at work on either side in the next start.
		public static void End() {
			Loop.End(); PlayerPrefs.Save(); Application.quitRequested = false;
			for (var waited = Stopwatch.StartNew(); WWW.inFlight > 0 && waited.Elapsed.TotalSeconds < 30; ) Thread.Sleep(1);
			Time.Reset(); Application.targetFrameRate = -1;
			GC.Collect(); GC.WaitForPendingFinalizers(); GC.Collect();
		}

		// Input for the next frame: a key press (GetKeyUp) or a tap at a screen position (a touch that begins, then ends).
		public static void PressKey(KeyCode key) { Input.pressed.Add(key); }
		public static void Tap(Vector2 screenPosition) { Input.taps.Add(screenPosition); }

		// A touch held over frames (touch 0): put down at a screen position, moved to others, lifted; each frame sees where
		// it is then.
		public static void TouchDown(Vector2 screenPosition) { Input.holding = true; Input.holdAt = screenPosition; }
		public static void TouchMove(Vector2 screenPosition) { Input.holdAt = screenPosition; }
		public static void TouchUp() { Input.holding = false; }

		// The device pauses or resumes the app: OnApplicationPause(paused) to the active behaviours.
		public static void Pause(bool paused) { Loop.Broadcast("OnApplicationPause", paused); }

		// The active objects of the scene, and one of them by name.
		public static List<GameObject> ActiveObjects() { return Loop.objects.FindAll(go => Object.Alive(go) && go.activeInHierarchy); }
		public static GameObject FindActive(string name) { return Loop.objects.Find(go => Object.Alive(go) && go.activeInHierarchy && go.m_name == name); }
	}
}
