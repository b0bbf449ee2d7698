// Stand-in for UnityEngine (the player loop; not Unity API): the scene's roots, frames, lifecycle calls by reflection,
// messages, invokes, coroutines, triggers and end-of-frame destroys, for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<string> log = new List<string>();
		public static string resourcesPath = AppContext.BaseDirectory + "Resources";

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static HashSet<long> _touching = new HashSet<long>();
		static Dictionary<Type, Dictionary<string, MethodInfo[]>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static Dictionary<string, Type> _types = new Dictionary<string, Type>();

		// One frame: time, input, Start, Update, invokes, coroutines, LateUpdate, triggers, destroys.
		public static void Step(float seconds)
		{
			Destroys(float.NegativeInfinity);	// Destroy() called between frames ends the last frame
			Time.Advance(seconds);
			Input.down = Input.pressed;
			Input.pressed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in Scene(true))
				foreach (Component c in g.components)
					if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			foreach (MonoBehaviour mb in scripts)
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					// Call discards the return value, so a Start declared as IEnumerator never
					// runs its body here, while Unity runs it as a coroutine.
					Call(mb, "Start");
				}
			// Only Start, Update and LateUpdate are called each frame; FixedUpdate is never
			// called, unlike in Unity's player loop.
			foreach (MonoBehaviour mb in scripts)
				if (Runs(mb) && mb.started) Call(mb, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in scripts)
				if (Runs(mb) && mb.started) Call(mb, "LateUpdate");
			Triggers();
			Destroys(Time.time);
		}

		static void Destroys(float upTo)
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= upTo)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		// Drops the scene and every engine state (no OnDestroy calls).
		public static void Reset()
		{
			foreach (GameObject g in Scene(false))
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			roots.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			_touching.Clear();
			Time.Reset();
			Input.held.Clear();
			Input.down.Clear();
			Input.pressed.Clear();
			PlayerPrefs.Reset();
			Resources.cache.Clear();
			log.Clear();
		}

		public static void Press(string key)
		{
			if (Input.held.Add(key)) Input.pressed.Add(key);
		}
		public static void Release(string key) { Input.held.Remove(key); }

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb._enabled && mb.owner.activeInHierarchy; }

		internal static List<GameObject> Scene(bool activeOnly)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject g in roots.ToArray()) Walk(g, all, activeOnly);
			return all;
		}
		internal static void Walk(GameObject g, List<GameObject> into, bool activeOnly)
		{
			if (activeOnly && !g.activeInHierarchy) return;
			into.Add(g);
			foreach (Transform c in g.transform.children.ToArray())
				if (!activeOnly || c.owner.activeSelf) Walk(c.owner, into, activeOnly);
		}

		// after an activation change: Awake, OnEnable, OnDisable down the subtree
		internal static void Refresh(GameObject g)
		{
			List<GameObject> tree = new List<GameObject>();
			Walk(g, tree, false);
			foreach (GameObject x in tree)
				foreach (Component c in x.components.ToArray()) c.UpdateState();
		}

		// the most-derived method of that name (private too) with no parameter [0] or one [1]
		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!_methods.TryGetValue(type, out byName)) _methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				found = new MethodInfo[2];
				for (Type k = type; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
					foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						int n = m.GetParameters().Length;
						if (m.Name == name && n < 2 && !m.IsGenericMethodDefinition && found[n] == null) found[n] = m;
					}
				byName[name] = found;
			}
			return withArg ? found[1] ?? found[0] : found[0] ?? found[1];
		}

		internal static void Call(Component c, string name)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = Method(c.GetType(), name, false);
			if (m != null && m.GetParameters().Length == 0) Invoke(c, m, null);
		}

		// as in Unity, an exception in a script is logged and the frame goes on
		static void Invoke(Component c, MethodInfo m, object[] args)
		{
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
		}

		internal static void Send(List<GameObject> objects, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in objects)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					MethodInfo m = c is MonoBehaviour && !c.destroyed ? Method(c.GetType(), name, value != null) : null;
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) { Invoke(c, m, null); continue; }
					Type pt = ps[0].ParameterType;
					object arg = value;
					if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
					else if (!pt.IsInstanceOfType(arg))
					{
						try { arg = Convert.ChangeType(arg, pt); }
						catch (Exception)
						{
							Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": " + value.GetType().Name + " given, " + pt.Name + " needed");
							continue;
						}
					}
					Invoke(c, m, new object[] { arg });
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (Object.IsNull(inv.target)) { invokes.Remove(inv); continue; }
				if (Time.time < inv.due) continue;
				if (inv.rate > 0f) inv.due += inv.rate;
				else invokes.Remove(inv);
				MethodInfo m = Method(inv.target.GetType(), inv.method, false);
				if (m == null || m.GetParameters().Length != 0) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
				else Invoke(inv.target, m, null);
			}
		}

		// runs a coroutine on to its next yield
		internal static void Advance(Coroutine co)
		{
			while (co.stack.Count > 0 && !co.done)
			{
				IEnumerator it = co.stack.Peek();
				bool more;
				try { more = it.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					co.done = true;
					return;
				}
				if (!more) { co.stack.Pop(); continue; }
				object y = it.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				co.frame = Time.frameCount;
				if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			co.done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (Object.IsNull(co.owner) || !co.owner.owner.activeInHierarchy) { co.done = true; continue; }
				if (co.frame == Time.frameCount) continue;
				object w = co.wait;
				bool ready = w is WaitForSeconds ? Time.time >= co.until : w is WWW ? ((WWW)w).isDone : w is Coroutine ? ((Coroutine)w).done : true;
				if (ready) Advance(co);
			}
			coroutines.RemoveAll(delegate(Coroutine c) { return c.done; });
		}

		internal static void StopCoroutines(Component owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner) co.done = true;
		}

		// OnTriggerEnter on both objects when two boxes, one of them a trigger, start to overlap
		static void Triggers()
		{
			// Unlike Unity, no Rigidbody is needed on either collider, and only OnTriggerEnter is
			// sent; OnTriggerStay and OnTriggerExit never are.
			List<Collider> cols = new List<Collider>();
			foreach (GameObject g in Scene(true))
				foreach (Component c in g.components)
					if (c is Collider && ((Collider)c).enabled) cols.Add((Collider)c);
			HashSet<long> now = new HashSet<long>();
			List<Collider[]> enter = new List<Collider[]>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.owner == (object)b.owner || (!a.isTrigger && !b.isTrigger) || !Overlap(a, b)) continue;
					long key = ((long)Math.Min(a.GetInstanceID(), b.GetInstanceID()) << 32) | (uint)Math.Max(a.GetInstanceID(), b.GetInstanceID());
					now.Add(key);
					if (!_touching.Contains(key)) enter.Add(new Collider[] { a, b });
				}
			_touching = now;
			foreach (Collider[] p in enter)
			{
				TriggerEnter(p[0], p[1]);
				TriggerEnter(p[1], p[0]);
			}
		}
		static void TriggerEnter(Collider self, Collider other)
		{
			if (Object.IsNull(self) || Object.IsNull(other)) return;
			foreach (Component c in self.owner.components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? Method(c.GetType(), "OnTriggerEnter", true) : null;
				if (m != null && m.GetParameters().Length == 1) Invoke(c, m, new object[] { other });
			}
		}
		static bool Overlap(Collider a, Collider b)
		{
			Vector3 ca, sa, cb, sb;
			Box(a, out ca, out sa);
			Box(b, out cb, out sb);
			return Math.Abs(ca.x - cb.x) * 2f < sa.x + sb.x && Math.Abs(ca.y - cb.y) * 2f < sa.y + sb.y && Math.Abs(ca.z - cb.z) * 2f < sa.z + sb.z;
		}
		static void Box(Collider c, out Vector3 center, out Vector3 size)
		{
			BoxCollider box = c as BoxCollider;
			// Only position is used: rotation and scale don't change the box, while Unity's
			// colliders turn and scale with the transform; any collider that is not a BoxCollider
			// counts as a unit cube.
			center = c.owner.transform.position + (box != null ? box.center : Vector3.zero);
			size = box != null ? box.size : Vector3.one;
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Walk(g, tree, false);
				foreach (GameObject x in tree)
					foreach (Component k in x.components.ToArray()) Kill(k);
				foreach (GameObject x in tree) x.destroyed = true;
				Transform t = g.transform;
				if (t._parent != null) t._parent.children.Remove(t);
				else roots.Remove(g);
			}
			else if (c is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (c != null)
			{
				Kill(c);
				c.owner.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Kill(Component k)
		{
			if (k.destroyed) return;
			if (k.onEnabled)
			{
				k.onEnabled = false;
				Call(k, "OnDisable");
			}
			if (k.awoken) Call(k, "OnDestroy");
			k.destroyed = true;
		}

		// prefab component names: UnityEngine types, then global types in Stubs, then in the game's assembly
		internal static Type FindType(string name)
		{
			Type t;
			if (_types.TryGetValue(name, out t)) return t;
			t = typeof(Engine).Assembly.GetType("UnityEngine." + name) ?? typeof(Engine).Assembly.GetType(name);
			if (t == null)
			{
				try { Assembly.Load("Game"); }
				catch (Exception) { }
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					if ((t = a.GetType(name)) != null) break;
			}
			_types[name] = t;
			return t;
		}
	}
}
