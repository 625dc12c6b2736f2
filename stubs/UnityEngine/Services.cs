// Stand-in for the Unity engine (not Unity itself): time, input, screen, saved settings, levels and
// logging. The host feeds the input and names the settings file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width { get { return 320; } }
		public static int height { get { return 480; } }
		public static float sleepTimeout;
	}

	public enum KeyCode { Escape = 27, Space = 32 }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>A mouse, a keyboard and a Horizontal axis that the host feeds; no touch screen, no tilt.</summary>
	public static class Input
	{
		static Vector3 mouse;
		static bool mouseDown, mouseUp;
		static float horizontal;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "no touches on this machine"); }

		/// <summary>Host-facing: moves the mouse to a point in pixels.</summary>
		public static void SetMousePosition(Vector3 pixels) { mouse = pixels; }
		/// <summary>Host-facing: the left button goes down (true) or up (false) for the next frame.</summary>
		public static void SetMouseButton(bool down) { if (down) mouseDown = true; else mouseUp = true; }
		/// <summary>Host-facing: the key is down for the next frame.</summary>
		public static void SetKeyDown(KeyCode key) { keysDown.Add(key); }
		/// <summary>Host-facing: holds the axis at a value until set again.</summary>
		public static void SetAxis(string axisName, float value) { if (axisName == "Horizontal") horizontal = value; }

		internal static void EndFrame() { mouseDown = mouseUp = false; keysDown.Clear(); }

		internal static void Reset() { EndFrame(); mouse = Vector3.zero; horizontal = 0; }
	}

	/// <summary>Typed keys; a missing key gives 0, 0f or "". Kept in a file when the host names one.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		static void Set(string key, object value)
		{
			values[key] = value;
			if (file == null) return;
			var lines = new List<string>();
			foreach (var pair in values)
				lines.Add((pair.Value is int ? "int" : pair.Value is float ? "float" : "string") + "\t" + pair.Key + "\t"
					+ Convert.ToString(pair.Value, CultureInfo.InvariantCulture).Replace("\n", "\\n"));
			File.WriteAllLines(file, lines);
		}

		/// <summary>Host-facing: loads the settings from this file, if it exists, and saves every change to it.</summary>
		public static void UseFile(string path)
		{
			file = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string text = parts[2].Replace("\\n", "\n");
				if (parts[0] == "int") values[parts[1]] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "float") values[parts[1]] = float.Parse(text, CultureInfo.InvariantCulture);
				else values[parts[1]] = text;
			}
		}

		internal static void Reset() { values.Clear(); file = null; }
	}

	public static class Application
	{
		internal static string pendingLevel;

		/// <summary>The level shown now.</summary>
		public static string loadedLevelName { get; internal set; }

		/// <summary>Loads at the end of the frame, through the builder the host registered under that name.</summary>
		public static void LoadLevel(string name) { pendingLevel = name; }

		public static void OpenURL(string url) { Console.WriteLine("Opening URL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public enum SendMessageOptions { DontRequireReceiver }
}
