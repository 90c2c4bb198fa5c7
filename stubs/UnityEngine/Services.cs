// Stand-in for the Unity 4 engine: input fed by the start, time, screen, the browser page,
// PlayerPrefs kept in a text file, WWW answered by the stand-in servers, and yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Q, W, E, R, T, Z, End, LeftShift, RightShift, LeftControl, RightControl }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	// Fed by the start: what is down this frame, what is held, the axes and the mouse.
	public static class Input
	{
		internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 600; } }
		public static bool lockCursor;
	}

	// The Player runs the scripts as the editor or a development build does.
	public static class Debug
	{
		public static bool isDebugBuild = true;
	}

	// The hosting page and the browser are not here: what would go to them is printed.
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static string absoluteURL { get { return "http://localhost/party/index.html"; } }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return true; }
		public static float GetStreamProgressForLevel(string levelName) { return 1f; }
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
		public static void ExternalEval(string script) { Console.WriteLine("eval " + script); }

		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("external " + functionName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a)) + ")");
		}
	}

	// Kept in the file that PLAYERPREFS names, else playerprefs.txt in the working folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

		internal static void Load()
		{
			values = new Dictionary<string, int>();
			if (!File.Exists(Path)) return;
			foreach (string line in File.ReadAllLines(Path))
			{
				int eq = line.LastIndexOf('=');
				if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return values.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void Save() { File.WriteAllLines(Path, values.Select(kv => kv.Key + "=" + kv.Value)); }
	}

	// No network: a host that a stand-in serves answers, any other ends with an error.
	public class WWW
	{
		public readonly string text = "", error;

		public WWW(string url)
		{
			Uri uri = new Uri(url);
			if (uri.Host == SiteLockServer.host) text = SiteLockServer.Answer(uri);
			else error = "Couldn't resolve host '" + uri.Host + "'";
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal System.Collections.IEnumerator routine;
		internal float resumeAt;
		internal long steppedFrame;
		internal bool done;
	}
}
