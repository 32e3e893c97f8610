// The host's part of the start, which Unity does on the device: before scene 0 it points the client's server addresses
// at the game server stand-in and puts Application's folders under a run directory, registers the scene table
// (Scenes.cs), then runs the frame loop and delivers the player's input typed on standard input.
//
//   dotnet run --project example [-- --server http://127.0.0.1:PORT] [--run DIR] [--frames N | --script FILE]
//
// Settings (option or environment): --server / GAME_SERVER, the address of a running game server stand-in (without it the
// stand-in is started here, on a free loopback port, with a new state); --run / GAME_RUN_DIR, the run directory that holds
// the device's data (a new one in the temp folder: a new install, as the started server knows no player); --frames N runs N
// frames and prints the screen; --script FILE runs the commands of the file in turn (for tests and CI).
// Commands: tap NAME (an object's name, PARENT/NAME, NAME#N the Nth, or a text or sprite it shows), touch NAME | touch X
// Y (a touch of the screen at an object's place or a point), drag FROM TO [FRAMES] (a touch moved from one to the other),
// back (the back key), type NAME TEXT, screen, wait FRAMES, quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = Setting(args, "--server", "GAME_SERVER") ?? StartServer();
		Start(server, Setting(args, "--run", "GAME_RUN_DIR") ?? Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N")));
		string frames = Setting(args, "--frames", "GAME_FRAMES");
		string script = Setting(args, "--script", "GAME_SCRIPT");
		if (frames != null) {
			Host.Frames(int.Parse(frames));
			Command("screen");
		} else if (script != null) {
			foreach (string line in File.ReadAllLines(script)) {
				if (!Command(line)) break;
			}
		} else {
			Interactive();
		}
		// The app quit itself (Application.Quit): it ends as quitting it does.
		if (Host.QuitRequested) Host.End();
		return 0;
	}

	static string Setting(string[] args, string option, string env)
	{
		int i = Array.IndexOf(args, option);
		return i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(env);
	}

	// The game server stand-in in this process, on a free loopback port; its address.
	static string serverAddress;
	public static string StartServer()
	{
		if (serverAddress != null) return serverAddress;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		new Thread(() => GameServer.Program.Main(new[] { "--port", port.ToString() })) { IsBackground = true }.Start();
		// Until its listener has started (a connection made while the start is still at work can crash .NET's listener).
		while (GameServer.Program.Address == null) Thread.Sleep(10);
		return serverAddress = GameServer.Program.Address;
	}

	// Before scene 0: the client's addresses on the server stand-in (the host names the code writes as literals go there
	// too), Application's folders under the run directory, the game's Resources, the scene table; then scene 0 is loaded
	// at the end of the next frame. Frames keep real time: the game times its network waits in real seconds.
	public static void Start(string server, string runDir)
	{
		// A start in a process that ran the game before begins as on a new process: the earlier run's answers are dropped.
		DropAnswers();
		// Nor are its flags and data (the game's statics) left for this one.
		if (statics == null) ReadStatics();
		else foreach (var (field, value) in statics) field.SetValue(null, Copy(value));
		server = server.TrimEnd('/');
		Host.SetRunDirectory(runDir);
		Host.RealTime = true;
		Host.SetServer(server);
		// The game's src/Resources, copied beside the assembly.
		Host.AddResourcesFolder(Path.Combine(AppContext.BaseDirectory, "Resources"));
		dataContainer.BaseURL = server;
		dataContainer.serverUrl = server + dataContainer.ASSETBUNDLE_ANDROID;
		dataContainer.layoutUrl = server + dataContainer.LAYOUT_ANDROID;
		dataContainer.InfoURL = server + "/";
		dataContainer.XUIResourceURL = server;
		Scenes.Register();
		SceneManager.LoadScene(0);
	}

	// The answers of an earlier run that its worker threads handed to the main thread (ThreadUtil's queues) after its last
	// frame: not run in a later one, where their objects are gone and one that throws would lose the rest of its frame's.
	public static void DropAnswers()
	{
		FieldInfo queue(string name) => typeof(ThreadUtil).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
		lock (queue("m_Lock").GetValue(null)) {
			foreach (string name in new[] { "m_QueueWaiting", "m_QueueRunning" }) ((List<Action>)queue(name).GetValue(null)).Clear();
		}
	}

	// The game's static fields (of src/'s classes, but ThreadUtil's, whose queues a start empties) as a new process has them:
	// read at the first start (the tests read them before their first test), put back at each later start.
	static List<(FieldInfo field, object value)> statics;
	public static void ReadStatics()
	{
		if (statics != null) return;
		statics = new List<(FieldInfo, object)>();
		foreach (Type type in typeof(dataContainer).Assembly.GetTypes()) {
			if (type.ContainsGenericParameters || type == typeof(ThreadUtil) || type.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!field.IsLiteral && !field.IsInitOnly) statics.Add((field, Copy(field.GetValue(null))));
			}
		}
	}

	// A static's value as its own: a copy of what the game may change in place (an array, its objects of the game's copied
	// too, a collection with its items, a weak reference, now empty, an object of the game's made anew as its initializer
	// made it).
	static object Copy(object value)
	{
		switch (value) {
		case null: case string: case Delegate: case UnityEngine.Object: return value;
		case Array array:
			Array copy = (Array)array.Clone();
			for (int i = 0; copy.Rank == 1 && i < copy.Length; i++) {
				if (copy.GetValue(i) is object item and not UnityEngine.Object && item.GetType().Assembly == typeof(dataContainer).Assembly)
					copy.SetValue(typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, null), i);
			}
			return copy;
		case WeakReference: return new WeakReference(null);
		case System.Collections.ICollection: return Activator.CreateInstance(value.GetType(), value);
		default: return !value.GetType().IsValueType && value.GetType().Assembly == typeof(dataContainer).Assembly ? Activator.CreateInstance(value.GetType(), true) : value;
		}
	}

	// The frame loop; the lines typed on standard input are read by a thread and run between frames.
	static void Interactive()
	{
		var typed = new ConcurrentQueue<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) typed.Enqueue(line);
			typed.Enqueue("quit");
		}) { IsBackground = true }.Start();
		while (!Host.QuitRequested) {
			while (typed.TryDequeue(out string line)) {
				if (!Command(line)) return;
			}
			Host.Frame();
		}
	}

	// One command; false ends the run.
	public static bool Command(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
		case "quit":
			// The app ends as quitting it does (its objects gone, its preferences saved).
			Host.End();
			return false;
		case "screen":
			Console.Write(Screen());
			break;
		case "wait":
			Host.Frames(int.Parse(rest));
			break;
		case "tap":
			if (!UICamera.Tap(Find(rest))) Console.WriteLine("no active object " + rest);
			break;
		case "touch":
			// Down in one frame, up in the next.
			string[] place = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int used = 0;
			UICamera.aim = null;
			if (!At(place.Length == 2 && float.TryParse(place[1], out _) ? place : new[] { rest }, ref used, out Vector2 point)) break;
			Host.TouchDown(point);
			Host.Frame();
			Host.TouchUp();
			Host.Frame();
			break;
		case "drag":
			// Down in one frame, moved a step each frame, up in the frame after the last step.
			string[] ends = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int next = 0;
			UICamera.aim = null;
			if (!At(ends, ref next, out Vector2 from)) break;
			GameObject aim = UICamera.aim;
			if (!At(ends, ref next, out Vector2 to)) break;
			UICamera.aim = aim;
			int steps = next < ends.Length ? int.Parse(ends[next]) : 10;
			Host.TouchDown(from);
			Host.Frame();
			for (int i = 1; i <= steps; i++) {
				Host.TouchMove(from + (to - from) * ((float)i / steps));
				Host.Frame();
			}
			Host.TouchUp();
			Host.Frame();
			break;
		case "back":
			// Android's back key, released in the next frame.
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			break;
		case "type":
			string[] nameText = rest.Split(' ', 2);
			UIInput input = Host.FindActive(nameText[0])?.GetComponentInChildren<UIInput>();
			if (input == null) {
				Console.WriteLine("no active input " + nameText[0]);
				break;
			}
			// Typing changes the value (onChange), the return key hands it on (onSubmit).
			input.value = nameText.Length > 1 ? nameText[1] : "";
			input.Submit();
			break;
		default:
			Console.WriteLine("commands: tap NAME, touch NAME | touch X Y, drag FROM TO [FRAMES] (each NAME or X Y), back, type NAME TEXT, screen, wait FRAMES, quit");
			break;
		}
		return !Host.QuitRequested;
	}

	// A place on the screen from words[next] on: a point (X Y, in pixels from the bottom left), or the place of an active
	// object (its name), at which the touch is aimed (UICamera.aim); next moves past it.
	static bool At(string[] words, ref int next, out Vector2 point)
	{
		point = Vector2.zero;
		if (next + 1 < words.Length && float.TryParse(words[next], out float x) && float.TryParse(words[next + 1], out float y)) {
			point = new Vector2(x, y);
			next += 2;
			return true;
		}
		GameObject go = next < words.Length ? Find(words[next]) : null;
		if (go == null) {
			Console.WriteLine("no active object " + (next < words.Length ? words[next] : ""));
			return false;
		}
		next++;
		UICamera.aim = go;
		point = UICamera.ScreenPoint(go);
		return true;
	}

	// The active object that NAME stands for: of that name, PARENT/NAME with the names of its parents above it, NAME#N the
	// Nth of them (from 1) in the order they were made; or else the first one showing that text or sprite, itself or on a
	// child (a popup's button shows its label as a sprite of a child).
	public static GameObject Find(string name)
	{
		string path = name;
		int index = 1, hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int n)) {
			path = name.Substring(0, hash);
			index = n;
		}
		string[] names = path.Split('/');
		foreach (GameObject go in Host.ActiveObjects()) {
			if (Under(go.transform, names, names.Length - 1) && --index == 0) return go;
		}
		foreach (GameObject go in Host.ActiveObjects()) {
			if (Shows(go, name)) return go;
			foreach (Transform child in go.transform) {
				if (child.gameObject.activeSelf && Shows(child.gameObject, name)) return go;
			}
		}
		return null;
	}

	static bool Under(Transform t, string[] names, int last)
	{
		return last < 0 || t != null && t.name == names[last] && Under(t.parent, names, last - 1);
	}

	static bool Shows(GameObject go, string text)
	{
		return go.GetComponent<UILabel>()?.text == text || go.GetComponent<UISprite>()?.spriteName == text;
	}

	// What the player sees: the scene, and the active objects by hierarchy with their labels' text and sprites' names.
	public static string Screen()
	{
		var text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
		List<GameObject> active = Host.ActiveObjects();
		var shown = new HashSet<GameObject>(active);
		foreach (GameObject go in active) {
			if (go.transform.parent == null) Print(go.transform, 1, text, shown);
		}
		return text.ToString();
	}

	// A prefab's template beside its owner (the blank of a prefab field) is not shown.
	static void Print(Transform t, int depth, StringBuilder text, HashSet<GameObject> shown)
	{
		text.Append(' ', depth * 2).Append(t.name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null && label.text != "") text.Append("  \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) text.Append("  [").Append(sprite.spriteName).Append(']');
		text.Append('\n');
		foreach (Transform child in t) {
			if (shown.Contains(child.gameObject)) Print(child, depth + 1, text, shown);
		}
	}
}
