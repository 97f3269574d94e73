// Stand-in for the Unity engine: time, input, application and levels, preferences, screen, log,
// yield instructions and WWW.
using System;
using System.Web;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Scaled time: nothing that counts on it moves while timeScale is 0.</summary>
		public static float time, deltaTime, timeScale = 1;
	}

	public enum KeyCode { UpArrow, DownArrow, Escape, Menu, E, O, P, R }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		internal static bool clicked;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public class AsyncOperation
	{
		internal int level;
		public float progress;
		public bool isDone;
	}

	public static class Application
	{
		public static RuntimePlatform platform;
		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		/// <summary>Progress grows each frame; the level loads once it reaches 1.</summary>
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.async = new AsyncOperation { level = index }; }
		// A browser and the program's end are the host's: both are only recorded.
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Debug.Log("Quit"); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log.Add("" + message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }

	/// <summary>A real HTTP GET, through the standard proxy setting.</summary>
	public class WWW
	{
		readonly Task<string> task;

		public WWW(string url)
		{
			task = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetStringAsync(url);
		}

		/// <summary>The frame waits for the answer, so a run does not hang on the network's speed.</summary>
		public bool isDone { get { ((IAsyncResult)task).AsyncWaitHandle.WaitOne(); return true; } }
		public string error { get { return isDone && task.IsCompletedSuccessfully ? null : task.Exception?.InnerException?.Message ?? "timed out"; } }
		public string text { get { return isDone && task.IsCompletedSuccessfully ? task.Result : ""; } }

		/// <summary>Escapes as a form does, with lowercase hex.</summary>
		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return HttpUtility.UrlDecode(s); }
	}
}
