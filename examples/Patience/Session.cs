using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Buttons2D;
using UnityEngine;

namespace Patience
{
	/// <summary>
	/// Runs the scenes at 60 frames a second of game time and carries out the typed commands: click,
	/// dclick, drag, key, wait, show, quit. The same commands drive the tests.
	/// </summary>
	public class Session
	{
		public const float FrameTime = 1f / 60f;
		/// <summary>Frames run after each command so moves settle (tweens take 0.25 s).</summary>
		public const int SettleFrames = 20;
		const int DragFrames = 8;

		readonly TextWriter output;

		/// <summary>Set by quit; Application.Quit ends the run too.</summary>
		public bool Ended { get; private set; }

		public Session(TextWriter output)
		{
			this.output = output;
		}

		/// <summary>Registers the scenes, loads "game" (build index 0) and lets the deal settle.</summary>
		public void Begin()
		{
			Scenes.Register();
			Host.LoadScene("game");
			Frames(SettleFrames);
		}

		/// <summary>Carries out one command line; a wrong one prints a line saying so. False once the run ends.</summary>
		public bool Execute(string line)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0 && !Ended)
			{
				string error = Command(words);
				if (error != null)
					output.WriteLine(error);
			}
			if (Host.QuitRequested)
				Ended = true;
			return !Ended;
		}

		string Command(string[] w)
		{
			float[] n = new float[w.Length - 1];
			bool numbers = true;
			for (int i = 1; i < w.Length; i++)
				numbers &= float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]);
			switch (w[0])
			{
				case "click":
				case "dclick":
					if (n.Length != 2 || !numbers)
						return "usage: " + w[0] + " X Y (screen pixels)";
					Click(n[0], n[1]);
					if (w[0] == "dclick")
					{
						Frames(5);
						Click(n[0], n[1]);
					}
					break;
				case "drag":
					if (n.Length != 4 || !numbers)
						return "usage: drag X1 Y1 X2 Y2 (screen pixels)";
					Drag(n[0], n[1], n[2], n[3]);
					break;
				case "key":
					KeyCode key;
					if (w.Length != 2 || int.TryParse(w[1], out _) || !Enum.TryParse(w[1], true, out key))
						return "usage: key NAME (a KeyCode, e.g. key Escape)";
					Host.PressKey(key);
					Frames(1);
					break;
				case "wait":
					if (n.Length != 1 || !numbers || n[0] < 0)
						return "usage: wait SECONDS";
					Frames((int)Math.Ceiling(n[0] / FrameTime - 1e-4));
					return null;
				case "show":
					output.Write(Show());
					return null;
				case "quit":
					Ended = true;
					return null;
				default:
					return "unknown command: " + w[0] + " (commands: click X Y, dclick X Y, drag X1 Y1 X2 Y2, key NAME, wait SECONDS, show, quit)";
			}
			Frames(SettleFrames);
			return null;
		}

		/// <summary>Runs frames, stopping early once Application.Quit is asked for.</summary>
		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Host.QuitRequested; i++)
				Host.Step(FrameTime);
		}

		/// <summary>Moves the pointer there, presses, then releases, one frame each.</summary>
		public static void Click(float x, float y)
		{
			Pointer(x, y, null);
			Pointer(x, y, true);
			Pointer(x, y, false);
		}

		/// <summary>Presses at the start, moves to the end over several frames, releases there.</summary>
		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Pointer(x1, y1, null);
			Pointer(x1, y1, true);
			for (int i = 1; i <= DragFrames; i++)
				Pointer(x1 + (x2 - x1) * i / DragFrames, y1 + (y2 - y1) * i / DragFrames, null);
			Pointer(x2, y2, false);
		}

		static Vector2 lastTouch;
		static bool held;

		/// <summary>
		/// One frame with the pointer at x, y; press true or false changes the left button. On a
		/// phone the same finger is fed as a touch too (Unity also turns touches into mouse events).
		/// </summary>
		static void Pointer(float x, float y, bool? press)
		{
			Vector2 at = new Vector2(x, y);
			Host.SetMouse(x, y);
			if (press.HasValue)
				Host.SetMouseButton(0, held = press.Value);
			if (GameUtility.GetPlatform() == PlatformType.Mobile)
			{
				TouchPhase phase = press == true ? TouchPhase.Began : press == false ? TouchPhase.Ended : TouchPhase.Moved;
				if (press.HasValue || held)
					Host.SetTouches(new Touch(0, at, at - lastTouch, phase));
				else
					Host.SetTouches();
			}
			lastTouch = at;
			Host.Step(FrameTime);
			if (press == false)
				Host.SetTouches();
		}

		/// <summary>Where a world point falls on the screen, in whole pixels.</summary>
		public static Vector2 ScreenPoint(Vector3 world)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			return new Vector2((float)Math.Round(p.x), (float)Math.Round(p.y));
		}

		/// <summary>
		/// A screen point on the visible part of a box collider, where the pointer hits it (the
		/// collider nearest the camera under it); null when it is wholly covered or off.
		/// </summary>
		public static Vector2? VisiblePoint(BoxCollider2D box)
		{
			Collider2D[] all = UnityEngine.Object.FindObjectsOfType<Collider2D>();
			List<Vector2> hits = new List<Vector2>();
			Vector3 centre = box.transform.position + (Vector3)box.offset;
			for (int row = 0; row < 28; row++)
			{
				Vector2 p = ScreenPoint(centre + new Vector3(0, box.size.y * (13.5f - row) / 28f, 0));
				Vector2 world = Camera.main.ScreenToWorldPoint(p);
				Collider2D front = null;
				foreach (Collider2D c in all)
				{
					if (c.OverlapPoint(world) && (front == null || c.transform.position.z < front.transform.position.z))
						front = c;
				}
				if (front == box)
					hits.Add(p);
			}
			return hits.Count > 0 ? hits[hits.Count / 2] : (Vector2?)null;
		}

		static string Point(Vector2? p)
		{
			return p.HasValue ? p.Value.x + "," + p.Value.y : "-";
		}

		/// <summary>
		/// The text render: the scene, every pile with its click point and its cards bottom to top
		/// (sprite name, and where a click hits it; covered cards have none), the card shade while
		/// it is not white, other shown sprites, active texts, and the buttons.
		/// </summary>
		public static string Show()
		{
			StringBuilder s = new StringBuilder("scene " + Application.loadedLevelName + "\n");
			float shade = 1;
			foreach (DeckBehavior pile in UnityEngine.Object.FindObjectsOfType<DeckBehavior>())
			{
				s.Append("pile " + pile.name + " @" + Point(ScreenPoint(pile.transform.position)) + ":");
				List<string> tokens = new List<string>();
				if (pile.Deck != null)
				{
					foreach (Cards.Data.Card c in pile.Deck.Cards)
					{
						CardBehavior card = GameBehavior.Instance.GetCardBehavior(c);
						Vector2? p = VisiblePoint(card.GetComponent<BoxCollider2D>());
						tokens.Add(card.cardRenderer.sprite.name + (p.HasValue ? "@" + Point(p) : ""));
						shade = Math.Min(shade, card.cardRenderer.color.r);
					}
				}
				// Covered cards of one name in a row are counted: "back*5".
				for (int i = 0, run = 1; i < tokens.Count; i += run, run = 1)
				{
					while (i + run < tokens.Count && tokens[i + run] == tokens[i] && !tokens[i].Contains("@"))
						run++;
					s.Append(" " + tokens[i] + (run > 1 ? "*" + run : ""));
				}
				s.Append(tokens.Count == 0 ? " empty\n" : "\n");
			}
			if (shade < 1)
				s.Append("cards shaded " + shade.ToString("0.00", CultureInfo.InvariantCulture) + "\n");
			foreach (GameObject go in Host.SceneObjects)
			{
				SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
				SpriteText text = go.GetComponent<SpriteText>();
				Button2D button = go.GetComponent<Button2D>();
				if (!go.activeInHierarchy)
					continue;
				if (sprite != null && sprite.sprite != null && sprite.enabled && sprite.color.a > 0 && go.GetComponent<CardBehavior>() == null)
					s.Append("sprite " + go.name + ": " + sprite.sprite.name + (sprite.color.a < 1 ? " " + (int)Math.Round(sprite.color.a * 100) + "%" : "") + "\n");
				if (text != null)
					s.Append("text " + go.name + ": " + text.text + "\n");
				if (button != null)
					s.Append("button " + go.name + " @" + Point(ScreenPoint(go.transform.position)) + (button.locked ? " locked" : "") + "\n");
			}
			return s.ToString();
		}
	}
}
