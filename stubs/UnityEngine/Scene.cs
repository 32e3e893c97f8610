// Stands in for Unity's scene management: scenes are built from the host's table (Host.RegisterScene); loading one
// destroys the root objects not kept with DontDestroyOnLoad and creates the new scene's objects at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		public bool allowSceneActivation = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal SceneEntry entry;
		public string name { get { return entry?.name ?? ""; } }
	}

	internal class SceneEntry { internal string name; internal int index; internal Action build; }

	public static class SceneManager
	{
		internal static readonly List<SceneEntry> scenes = new List<SceneEntry>();
		static SceneEntry active, pending;
		static AsyncOperation pendingOp;

		public static Scene GetActiveScene() { return new Scene { entry = active }; }

		public static void LoadScene(string sceneName) { Queue(Entry(e => e.name == sceneName, sceneName), null); }
		public static void LoadScene(int sceneBuildIndex) { Queue(Entry(e => e.index == sceneBuildIndex, "#" + sceneBuildIndex), null); }
		public static AsyncOperation LoadSceneAsync(string sceneName) {
			var op = new AsyncOperation();
			var e = Entry(x => x.name == sceneName, sceneName);
			if (e == null) return null;
			Queue(e, op);
			return op;
		}

		static SceneEntry Entry(Predicate<SceneEntry> match, string what) {
			var e = scenes.Find(match);
			if (e == null) Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
			return e;
		}
		static void Queue(SceneEntry e, AsyncOperation op) {
			if (e == null) return;
			pending = e;
			pendingOp = op;
		}

		// Called by the loop at the end of each frame.
		internal static void EndOfFrame() {
			if (pending == null || pendingOp != null && !pendingOp.allowSceneActivation) return;
			var e = pending; var op = pendingOp;
			pending = null; pendingOp = null;
			foreach (var go in Loop.objects.ToArray())
				if (Object.Alive(go) && go.transform.m_parent is null && !go.keep) Loop.DestroyNow(go);
			active = e;
			Build(e.build);
			if (op != null) op.done = true;
		}

		// Builds objects and fills their serialized fields with their messages held, then wakes the active ones.
		internal static void Build(Action build) {
			int first = Loop.objects.Count;
			List<GameObject> made;
			Loop.hold++;
			try {
				try { build(); } catch (Exception ex) { Debug.LogException(ex); }
				made = Loop.objects.GetRange(first, Loop.objects.Count - first).FindAll(go => go.transform.m_parent is null);
				foreach (var go in made) Serial.Fill(go);
			} finally { Loop.hold--; }
			foreach (var go in made) if (Object.Alive(go) && go.activeInHierarchy) Loop.Awaken(go);
		}

		// The app ends: no scene, nothing pending.
		internal static void End() { active = pending = null; pendingOp = null; }
	}
}
