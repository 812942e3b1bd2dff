// Stand-in for the Unity engine: the host's side — scenes, prefabs, input feed and the frame loop.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// What runs the game in place of the Unity player. Input fed before a Step is what that Step's frame sees.
	/// </summary>
	public static class Host
	{
		static TextWriter output;

		/// <summary>Where Debug.Log and Application.OpenURL write (default, or when set to null: the current Console.Out).</summary>
		public static TextWriter Out
		{
			get { return output ?? Console.Out; }
			set { output = value; }
		}

		/// <summary>
		/// A fresh world: no scenes, no objects, no input, time 0, default platform and screen (1280x720, 96 dpi),
		/// Random seeded 0, quit flag cleared, PlayerPrefs reloaded from PrefsPath (emptied if none).
		/// </summary>
		public static void Reset()
		{
			Engine.Clear();
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.quit = false;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			SetScreen(1280, 720, 96);
			Screen.orientation = ScreenOrientation.Unknown;
			Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = false;
			UnityEngine.Random.Seed(0);
			PlayerPrefs.Load();
		}

		/// <summary>The PlayerPrefs file; setting it loads the file (a missing file gives no entries). Null = memory only.</summary>
		public static string PrefsPath
		{
			get { return PlayerPrefs.path; }
			set
			{
				PlayerPrefs.path = value;
				PlayerPrefs.Load();
			}
		}

		/// <summary>Adds a scene; its build index is the registration order.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			Engine.scenes.Add(new KeyValuePair<string, Action>(name, builder));
		}

		/// <summary>Loads the scene now, as Application.LoadLevel does at the end of a frame.</summary>
		public static void LoadScene(string name)
		{
			int index = Engine.SceneIndex(name);
			if (index < 0)
			{
				throw new ArgumentException("No scene named '" + name + "' is registered.");
			}
			Engine.LoadNow(index);
		}

		/// <summary>A GameObject outside the scene: no messages, never found or hit; Instantiate puts its clone in the scene.</summary>
		public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

		/// <summary>A blank placeholder sprite.</summary>
		public static Sprite CreateSprite(string name, float width = 100, float height = 100) { return new Sprite(name, width, height); }

		public static void Seed(int seed) { UnityEngine.Random.Seed(seed); }

		/// <summary>What Application.platform returns (default WindowsPlayer).</summary>
		public static RuntimePlatform Platform
		{
			get { return Application.platform; }
			set { Application.platform = value; }
		}

		public static void SetScreen(int width, int height, float dpi = 96)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		/// <summary>Pointer position in screen pixels, origin bottom left.</summary>
		public static void SetMouse(float x, float y) { Input.mouse = new Vector3(x, y, 0); }

		/// <summary>Press or release; the next frame sees Down or Up once.</summary>
		public static void SetMouseButton(int button, bool held)
		{
			if (held && !Engine.pendingHeld[button])
			{
				Engine.pendingDown[button] = true;
			}
			else if (!held && Engine.pendingHeld[button])
			{
				Engine.pendingUp[button] = true;
			}
			Engine.pendingHeld[button] = held;
		}

		/// <summary>GetKeyDown (and GetKey) is true for this key during the next frame only.</summary>
		public static void PressKey(KeyCode key) { Engine.pendingKeys.Add(key); }

		/// <summary>Touches seen from the next frame on, until changed.</summary>
		public static void SetTouches(params Touch[] touches) { Engine.pendingTouches = touches ?? new Touch[0]; }

		/// <summary>The "Mouse ScrollWheel" axis for the next frame.</summary>
		public static void SetScroll(float delta) { Engine.pendingScroll = delta; }

		/// <summary>Runs one frame.</summary>
		public static void Step(float deltaTime = 1f / 60f) { Engine.Step(deltaTime); }

		/// <summary>Runs frames until that much game time has passed (stops early once Quit is asked for).</summary>
		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Step(deltaTime);
			}
		}

		/// <summary>True once Application.Quit has been called.</summary>
		public static bool QuitRequested { get { return Application.quit; } }

		/// <summary>The live objects of the scene and the kept ones, each root (creation order) then its children depth first.</summary>
		public static IEnumerable<GameObject> SceneObjects { get { return Engine.SceneOrder(); } }
	}
}
