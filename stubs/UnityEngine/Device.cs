// Stands in for Unity's device side: Application (folders under the host's run directory, platform Android), Screen
// (the game's 1136x640), SystemInfo, Input (what the host delivers), and the Android bridge of a device with nothing installed.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static class Application
	{
		internal static string root = Path.Combine(Path.GetTempPath(), "unity-standin");
		internal static bool quitRequested;
		static string Folder(string name) { var p = Path.Combine(root, name); Directory.CreateDirectory(p); return p; }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		public static string dataPath { get { return Folder("data"); } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); PlayerPrefs.Save(); quitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
		public static string deviceModel { get { return "Android device"; } }
		public static int systemMemorySize { get { return 2048; } }
	}

	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	// A key the host presses is released (GetKeyUp) in the next frame; a tap is a touch that begins in the next frame
	// and ends in the frame after. The host's held touch is touch 0: it begins where it is put down, then each frame moves
	// (Moved, by deltaPosition since the frame before) or stays (Stationary), and ends where it is lifted.
	public static class Input
	{
		internal static readonly List<KeyCode> pressed = new List<KeyCode>();
		internal static readonly List<Vector2> taps = new List<Vector2>();
		internal static bool holding;
		internal static Vector2 holdAt;
		static bool held;
		static Vector2 heldAt;
		static readonly List<KeyCode> up = new List<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>(), ending = new List<Touch>();

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static void ResetInputAxes() { up.Clear(); }

		internal static void BeginFrame() {
			up.Clear(); up.AddRange(pressed); pressed.Clear();
			touches.Clear(); touches.AddRange(ending); ending.Clear();
			if (holding || held) {
				var phase = !held ? TouchPhase.Began : !holding ? TouchPhase.Ended : holdAt != heldAt ? TouchPhase.Moved : TouchPhase.Stationary;
				touches.Insert(0, new Touch { position = holdAt, phase = phase, deltaPosition = held ? holdAt - heldAt : Vector2.zero });
				mousePosition = holdAt;
				held = holding;
				heldAt = holdAt;
			}
			foreach (var p in taps) {
				touches.Add(new Touch { position = p, phase = TouchPhase.Began });
				ending.Add(new Touch { position = p, phase = TouchPhase.Ended });
				mousePosition = p;
			}
			taps.Clear();
		}
	}

	// The Android bridge: no Java side here; calls answer default values, and objects that can be called further.
	public class AndroidJavaObject : IDisposable
	{
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(); }
		public void Dispose() { }
		static T Answer<T>() {
			if (typeof(T) == typeof(string)) return (T)(object)"";
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)Activator.CreateInstance(typeof(T), true);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
