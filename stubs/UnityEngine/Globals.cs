// Stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs, Debug and their enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static float delta;
		internal static bool inFixed;

		/// <summary>Seconds since the last frame (the fixed step inside FixedUpdate).</summary>
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float fixedDeltaTime { get { return 0.02f; } }

		/// <summary>Game time in seconds at the start of this frame.</summary>
		public static float time { get { return (float)now; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>One finger on the screen, as the host feeds it.</summary>
	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
		}

		public int fingerId { get; }
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }
	}

	public enum KeyCode
	{
		None = 0, Escape = 27,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	}

	/// <summary>What the host fed for the current frame; Down/Up and keys last one frame.</summary>
	public static class Input
	{
		internal static Vector3 mouse;
		internal static readonly bool[] held = new bool[3];
		internal static readonly bool[] down = new bool[3];
		internal static readonly bool[] up = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Touch[] touchList = new Touch[0];
		internal static float scroll;

		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && down[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && up[button]; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		/// <summary>Only "Mouse ScrollWheel" has a value; other axes are 0.</summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0; }

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static float dpi { get; internal set; } = 96;

		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, LinuxPlayer, LinuxEditor,
		WebGLPlayer, IPhonePlayer, Android, WP8Player,
	}

	public static class Application
	{
		internal static bool quit;

		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }

		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }

		/// <summary>Ends the host's run (sets Host.QuitRequested).</summary>
		public static void Quit() { quit = true; }

		/// <summary>Writes the address to the host's output.</summary>
		public static void OpenURL(string url) { Host.Out.WriteLine("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Out.WriteLine(message); }
	}

	/// <summary>
	/// Saved settings, ints and floats, written through to the file the host names (one
	/// "type TAB key TAB value" line per entry); memory only without a file.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> entries = new Dictionary<string, object>();
		internal static string path;

		public static bool HasKey(string key) { return entries.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return entries.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return entries.TryGetValue(key, out v) && v is float f ? f : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }

		public static void DeleteAll()
		{
			entries.Clear();
			Save();
		}

		/// <summary>Writes every entry to the host's file (changes are written at once anyway).</summary>
		public static void Save()
		{
			if (string.IsNullOrEmpty(path))
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> e in entries)
			{
				string text = e.Value is float f ? "float\t" + e.Key + "\t" + f.ToString("R", CultureInfo.InvariantCulture) : "int\t" + e.Key + "\t" + e.Value;
				sb.Append(text).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, sb.ToString());
		}

		/// <summary>Replaces the entries with the file's (none when the file is missing or no path is set).</summary>
		internal static void Load()
		{
			entries.Clear();
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts[0] == "int")
				{
					entries[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				}
				else
				{
					entries[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
				}
			}
		}

		static void Set(string key, object value)
		{
			entries[key] = value;
			Save();
		}
	}
}
