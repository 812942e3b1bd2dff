// Stand-in for the Unity engine: renderers, sprites, colliders, camera, animator, audio, particles, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Draws something; keeps what is set on it (no drawing happens).</summary>
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	/// <summary>An image; the host makes blank placeholders of a given size.</summary>
	public sealed class Sprite : Object
	{
		internal Sprite(string name, float width, float height)
		{
			this.name = name;
			rect = new Rect(width, height);
		}

		public Rect rect { get; }
	}

	public class Material : Object
	{
		public Material() { name = "Material"; }

		public Vector2 mainTextureOffset { get; set; }
	}

	/// <summary>A 2D shape for hit tests in world space through the object's transform.</summary>
	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		/// <summary>False for disabled colliders and objects that are inactive or outside the scene.</summary>
		public bool OverlapPoint(Vector2 point)
		{
			if (!enabled || !owner.activeInHierarchy || Engine.IsPrefab(owner))
			{
				return false;
			}
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Vector3 d = Quaternion.Inverse(Quaternion.Euler(0, 0, t.eulerAngles.z)) * ((Vector3)point - t.position);
			return Contains(new Vector2(d.x, d.y), new Vector2(s.x, s.y));
		}

		/// <summary>delta: the point relative to the object's position, unrotated; scale: the lossy scale.</summary>
		internal abstract bool Contains(Vector2 delta, Vector2 scale);
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);

		internal override bool Contains(Vector2 d, Vector2 s)
		{
			if (s.x == 0 || s.y == 0)
			{
				return false;
			}
			return Math.Abs(d.x / s.x - offset.x) <= size.x / 2 && Math.Abs(d.y / s.y - offset.y) <= size.y / 2;
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override bool Contains(Vector2 d, Vector2 s)
		{
			float dx = d.x - offset.x * s.x, dy = d.y - offset.y * s.y;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			return dx * dx + dy * dy <= r * r;
		}
	}

	/// <summary>An orthographic camera looking down -z; its rotation is ignored.</summary>
	public sealed class Camera : Behaviour
	{
		/// <summary>Half the height of the view in world units.</summary>
		public float orthographicSize { get; set; } = 5;

		/// <summary>The first enabled camera on an active object of the scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.FindAll<Camera>())
				{
					if (c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>Screen pixels (origin bottom left) to world; z of the result is camera z + input z.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float unit = orthographicSize / (Screen.height / 2f);
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}

		/// <summary>World to screen pixels; z of the result is the distance from the camera along z.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float pixels = (Screen.height / 2f) / orthographicSize;
			return new Vector3((position.x - c.x) * pixels + Screen.width / 2f, (position.y - c.y) * pixels + Screen.height / 2f, position.z - c.z);
		}
	}

	/// <summary>Records the state Play asks for; runs no clips, so the other calls change nothing.</summary>
	public sealed class Animator : Behaviour
	{
		/// <summary>The last state passed to Play, or null.</summary>
		public string playedState { get; private set; }
		public int playCount { get; private set; }

		public void Play(string stateName)
		{
			playedState = stateName;
			playCount++;
		}

		public void SetInteger(string name, int value) { }

		public void StopPlayback() { }
	}

	/// <summary>Records plays; makes no sound.</summary>
	public sealed class AudioSource : Behaviour
	{
		public float pitch { get; set; } = 1;
		public float volume { get; set; } = 1;
		public int playCount { get; private set; }

		public void Play() { playCount++; }
	}

	/// <summary>Counts plays; emits nothing.</summary>
	public sealed class ParticleSystem : Component
	{
		public int playCount { get; private set; }

		public void Play() { playCount++; }
	}

	public class YieldInstruction { }

	/// <summary>A running routine; yielding it waits until it finishes.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int wait;             // 0 next frame, 1 seconds, 2 end of frame, 3 another coroutine
		internal double resumeTime;
		internal long yieldFrame;
		internal long yieldSeq;
		internal Coroutine waitingOn;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		public WaitForEndOfFrame() { }
	}
}
