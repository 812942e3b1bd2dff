// Stand-in for the Unity engine: the runtime part (objects, messages, frame loop, coroutines, cloning, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The world the host drives: every live GameObject, the scenes, and one frame at a time.</summary>
	internal static class Engine
	{
		/// <summary>Live objects in creation order: the scene, the kept ones and the prefabs.</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int holding;
		static int pendingLoad = -1;
		static long frame;
		static long yieldCount;
		static double fixedTime;
		static GameObject hovered;
		static GameObject pressed;

		// Input fed by the host, applied at the start of the next frame.
		internal static readonly bool[] pendingDown = new bool[3];
		internal static readonly bool[] pendingUp = new bool[3];
		internal static readonly bool[] pendingHeld = new bool[3];
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static Touch[] pendingTouches = new Touch[0];
		internal static float pendingScroll;

		internal static void Clear()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			objects.Clear();
			scenes.Clear();
			routines.Clear();
			pendingDestroy.Clear();
			holding = 0;
			pendingLoad = -1;
			frame = 0;
			fixedTime = 0;
			hovered = null;
			pressed = null;
			for (int b = 0; b < 3; b++)
			{
				pendingDown[b] = pendingUp[b] = pendingHeld[b] = false;
				Input.down[b] = Input.up[b] = Input.held[b] = false;
			}
			pendingKeys.Clear();
			Input.keys.Clear();
			pendingTouches = new Touch[0];
			Input.touchList = pendingTouches;
			pendingScroll = 0;
			Input.scroll = 0;
			Input.mouse = Vector3.zero;
			Time.now = 0;
			Time.delta = 0;
			Time.inFixed = false;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static bool IsPrefab(GameObject go)
		{
			Transform t = go.transform;
			while (!(t.parentField is null))
			{
				t = t.parentField;
			}
			return t.owner.prefab;
		}

		/// <summary>Scene and kept objects, each root (creation order) followed by its children depth first.</summary>
		internal static List<GameObject> SceneOrder()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
			{
				if (!go.destroyed && !go.prefab && go.transform.parentField is null)
				{
					AddTree(go, list);
				}
			}
			return list;
		}

		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children)
			{
				AddTree(child.owner, list);
			}
		}

		internal static List<T> FindAll<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in SceneOrder())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T g)
				{
					found.Add(g);
				}
				foreach (Component c in go.components)
				{
					if (c is T t && !c.destroyed)
					{
						found.Add(t);
					}
				}
			}
			return found;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneOrder())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						if (c is MonoBehaviour mb)
						{
							list.Add(mb);
						}
					}
				}
			}
			return list;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.isEnabled && mb.owner.activeInHierarchy && !IsPrefab(mb.owner);
		}

		// ---- messages ----

		/// <summary>Calls the most derived method of that name (any access, no parameters or one int), if any.</summary>
		internal static void Send(MonoBehaviour mb, string message, object arg = null)
		{
			Type type = mb.GetType();
			MethodInfo method;
			if (!messages.TryGetValue((type, message), out method))
			{
				Type[] parameters = arg == null ? Type.EmptyTypes : new Type[] { typeof(int) };
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				}
				messages[(type, message)] = method;
			}
			if (method != null)
			{
				method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new object[] { arg }, null);
			}
		}

		static void SendAll(GameObject go, string message)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.awoken && Runs(mb))
				{
					Send(mb, message);
				}
			}
		}

		static void Awake(MonoBehaviour mb)
		{
			if (!mb.awoken && !mb.destroyed)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
		}

		/// <summary>Awake for every script of this active tree that has not had it (unless a builder runs or it is a prefab).</summary>
		internal static void Wake(GameObject go)
		{
			if (holding > 0 || go.destroyed || IsPrefab(go) || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					Awake(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Wake(child.owner);
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform))
			{
				return go.transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			// A particle system comes with its renderer, as in the engine.
			if (c is ParticleSystem)
			{
				AddComponent(go, typeof(Renderer));
			}
			if (c is MonoBehaviour mb && holding == 0 && go.activeInHierarchy && !IsPrefab(go))
			{
				Awake(mb);
			}
			return c;
		}

		internal static void SetActive(GameObject go, bool value)
		{
			bool was = go.activeInHierarchy;
			go.activeField = value;
			if (!was && go.activeInHierarchy)
			{
				// No OnEnable or OnDisable is sent when an object is activated or deactivated, or
				// after Awake. Unity calls OnEnable after Awake and on each activation, and calls
				// OnDisable on deactivation.
				Wake(go);
			}
			else if (was && !go.activeInHierarchy)
			{
				StopCoroutines(go);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				throw new ArgumentNullException(nameof(routine));
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			routines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			if (!co.routine.MoveNext())
			{
				co.done = true;
				foreach (Coroutine waiting in routines.ToArray())
				{
					if (!waiting.done && waiting.wait == 3 && waiting.waitingOn == co && Alive(waiting))
					{
						Advance(waiting);
					}
				}
				return;
			}
			object y = co.routine.Current;
			co.yieldFrame = frame;
			co.yieldSeq = yieldCount++;
			co.waitingOn = null;
			co.wait = 0;
			if (y is WaitForSeconds w)
			{
				co.wait = 1;
				co.resumeTime = Time.now + w.seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				co.wait = 2;
			}
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine inner = y as Coroutine ?? StartCoroutine(co.owner, (IEnumerator)y);
				if (!inner.done)
				{
					co.wait = 3;
					co.waitingOn = inner;
				}
			}
		}

		static bool Alive(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.owner.activeInHierarchy)
			{
				co.done = true;
			}
			return !co.done;
		}

		/// <summary>Stops the coroutines of scripts in this tree (it was deactivated).</summary>
		internal static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine co in routines)
			{
				for (Transform t = co.owner.owner.transform; !(t is null); t = t.parentField)
				{
					if (ReferenceEquals(t.owner, go))
					{
						co.done = true;
					}
				}
			}
		}

		/// <summary>endOfFrame false: routines waiting on null or on seconds; true: those waiting for the end of the frame.</summary>
		static void ResumeRoutines(bool endOfFrame)
		{
			long mark = yieldCount;
			foreach (Coroutine co in routines.ToArray())
			{
				if (!Alive(co))
				{
					continue;
				}
				bool resume = endOfFrame
					? co.wait == 2 && co.yieldSeq < mark
					: (co.wait == 0 || (co.wait == 1 && Time.now >= co.resumeTime - 1e-9)) && co.yieldFrame < frame;
				if (resume)
				{
					Advance(co);
				}
			}
			routines.RemoveAll(c => c.done);
		}

		// ---- frame ----

		internal static void Step(float deltaTime)
		{
			frame++;
			Time.delta = deltaTime;
			Time.now += deltaTime;
			for (int b = 0; b < 3; b++)
			{
				Input.down[b] = pendingDown[b];
				Input.up[b] = pendingUp[b];
				Input.held[b] = pendingHeld[b];
				pendingDown[b] = pendingUp[b] = false;
			}
			Input.keys.Clear();
			Input.keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
			Input.touchList = pendingTouches;
			// Unity's Input.simulateMouseWithTouches (on by default): the first touch also drives the mouse and button 0.
			if (pendingTouches.Length > 0)
			{
				Touch first = pendingTouches[0];
				Input.mouse = first.position;
				Input.down[0] = first.phase == TouchPhase.Began;
				Input.up[0] = first.phase == TouchPhase.Ended || first.phase == TouchPhase.Canceled;
				Input.held[0] = !Input.up[0];
			}
			Input.scroll = pendingScroll;
			pendingScroll = 0;

			bool started = true;
			while (started)
			{
				started = false;
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (mb.awoken && !mb.started && Runs(mb))
					{
						mb.started = true;
						started = true;
						Send(mb, "Start");
					}
				}
			}
			while (fixedTime + Time.fixedDeltaTime <= Time.now + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				try
				{
					Call("FixedUpdate");
				}
				finally
				{
					Time.inFixed = false;
				}
			}
			MouseMessages();
			Call("Update");
			ResumeRoutines(false);
			Call("LateUpdate");
			ResumeRoutines(true);
			ProcessDestroys();
			if (pendingLoad >= 0)
			{
				LoadNow(pendingLoad);
			}
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && Runs(mb))
				{
					Send(mb, message);
				}
			}
		}

		/// <summary>Hit-tests the pointer through Camera.main; the hit with the lowest world z wins.</summary>
		static void MouseMessages()
		{
			GameObject hit = null;
			Camera cam = Camera.main;
			if (cam != null)
			{
				Vector2 p = cam.ScreenToWorldPoint(Input.mouse);
				float best = float.PositiveInfinity;
				foreach (Collider2D col in FindAll<Collider2D>())
				{
					float z = col.transform.position.z;
					if (z < best && col.OverlapPoint(p))
					{
						best = z;
						hit = col.owner;
					}
				}
			}
			// The pointer resting on the same hit sends no OnMouseOver, and a release sends no
			// OnMouseUpAsButton. Unity sends OnMouseOver every frame while the pointer stays over
			// a collider, and sends OnMouseUpAsButton when the button is released over the
			// collider it was pressed on.
			if (hit != hovered)
			{
				if (hovered != null)
				{
					SendAll(hovered, "OnMouseExit");
				}
				hovered = hit;
				if (hit != null)
				{
					SendAll(hit, "OnMouseEnter");
				}
			}
			if (Input.down[0])
			{
				pressed = hit;
				if (hit != null)
				{
					SendAll(hit, "OnMouseDown");
				}
			}
			else if (Input.held[0] && pressed != null)
			{
				SendAll(pressed, "OnMouseDrag");
			}
			if (Input.up[0] && pressed != null)
			{
				GameObject released = pressed;
				pressed = null;
				SendAll(released, "OnMouseUp");
			}
		}

		// ---- destroy ----

		internal static void Destroy(Object obj)
		{
			if (!(obj is null) && !obj.destroyed && !pendingDestroy.Contains(obj))
			{
				pendingDestroy.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch)
				{
					DestroyNow(o);
				}
			}
			objects.RemoveAll(g => g.destroyed);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			if (o is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				AddTree(go, tree);
				Transform parent = go.transform.parentField;
				if (!(parent is null))
				{
					parent.children.Remove(go.transform);
					go.transform.parentField = null;
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
						{
							Send(mb, "OnDestroy");
						}
					}
				}
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
					{
						c.destroyed = true;
					}
				}
			}
			else if (o is Component c && !(o is Transform))
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					Send(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.owner.components.Remove(c);
			}
			else if (!(o is Transform))
			{
				o.destroyed = true;
			}
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.owner;
			if (go is null)
			{
				return;
			}
			Transform t = go.transform;
			while (!(t.parentField is null))
			{
				t = t.parentField;
			}
			t.owner.kept = true;
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.owner;
			if (source == null)
			{
				throw new ArgumentException("Instantiate: the object to clone is null or destroyed.");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			if (position.HasValue)
			{
				clone.transform.position = position.Value;
				clone.transform.rotation = rotation.Value;
			}
			Wake(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.activeField = source.activeField;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform from = source.transform, to = go.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			if (!(parent is null))
			{
				to.parentField = parent;
				parent.children.Add(to);
			}
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.owner = go;
					go.components.Add(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in from.children)
			{
				CloneTree(child.owner, to, map);
			}
			return go;
		}

		/// <summary>Copies every instance field below the engine's base classes; references into the clone are re-pointed.</summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b)
			{
				((Behaviour)to).isEnabled = b.isEnabled;
			}
			if (from is Animator)
			{
				return;
			}
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field is copied here, private and non-serialized ones
					// included. Values other than engine objects, one-dimensional arrays and
					// List<> end up shared with the original, so a Dictionary or a plain class
					// instance is one object for both. Unity's Instantiate copies only serialized
					// fields and gives serializable class values their own copies in the clone.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Object o)
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Array array && array.Rank == 1)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}

		// ---- scenes ----

		internal static int SceneIndex(string name)
		{
			return scenes.FindIndex(s => s.Key == name);
		}

		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count)
			{
				Host.Out.WriteLine("LoadLevel: no scene with build index " + index + " is registered.");
				return;
			}
			pendingLoad = index;
		}

		/// <summary>Destroys all but the kept objects, runs the builder (Awake held until it returns), then OnLevelWasLoaded.</summary>
		internal static void LoadNow(int index)
		{
			pendingLoad = -1;
			foreach (GameObject go in SceneOrder())
			{
				if (go.transform.parentField is null && !go.kept)
				{
					DestroyNow(go);
				}
			}
			ProcessDestroys();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			holding++;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				holding--;
			}
			foreach (GameObject go in SceneOrder())
			{
				if (go.transform.parentField is null)
				{
					Wake(go);
				}
			}
			// Copies that destroyed themselves in Awake (a kept singleton's later copy) go before any Start, as in Unity.
			ProcessDestroys();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.awoken && !mb.destroyed)
				{
					Send(mb, "OnLevelWasLoaded", index);
				}
			}
		}
	}
}
