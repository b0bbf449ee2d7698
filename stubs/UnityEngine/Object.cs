// Stand-in for UnityEngine (Object): names, "destroyed is null" comparison, Destroy, Instantiate, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		int _id;
		static int _nextId;

		public Object() { NewId(); }
		internal void NewId() { _id = ++_nextId; }

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return _id; }

		// A component made with `new` (no GameObject) is null to Unity too.
		internal virtual bool IsAlive { get { return !destroyed; } }
		internal static bool IsNull(Object o) { return (object)o == null || !o.IsAlive; }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null) return IsNull(b);
			if ((object)b == null) return IsNull(a);
			return (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o)
		{
			if (o != null && !(o is Object)) return false;
			return this == (Object)o;
		}
		public override int GetHashCode() { return _id; }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.destroys.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.NegativeInfinity));
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			// The one scene is never unloaded; Unity only warns about non-root objects here.
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null && go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Engine.Scene(true))
			{
				Component c = g.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject go = comp != null ? comp.gameObject : original as GameObject;
			if (go == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.NewId();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(go, null, map);
			copy.name = go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			copy.transform.localPosition = place ? position : go.transform.position;
			copy.transform.localRotation = place ? rotation : go.transform.rotation;
			Engine.roots.Add(copy);
			Engine.Refresh(copy);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name, false);
			g.SetActiveRaw(src.activeSelf);
			g.layer = src.layer;
			g.tag = src.tag;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) g.transform.AttachRaw(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				// Constructors and field initializers of the copied component never run here,
				// unlike Unity, which constructs each new component before the copied values are
				// written into it.
				Component n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				n.Init(g);
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		// every instance field but delegates (Unity never copies those), from the most-derived class down to the engine's bookkeeping
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			// Private fields are copied here whether serialized or not, unlike Unity, which copies
			// only serialized fields and leaves the others at their initial values.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, MapValue(f.GetValue(from), map));
			if (from is Behaviour) ((Behaviour)to)._enabled = ((Behaviour)from)._enabled;
		}

		static object MapOne(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object m;
			return o != null && map.TryGetValue(o, out m) ? m : v;
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object) return MapOne(v, map);
			Array a = v as Array;
			if (a != null)
			{
				Array b = (Array)a.Clone();
				if (b.Rank == 1)
					for (int i = 0; i < b.Length; i++) b.SetValue(MapOne(b.GetValue(i), map), i);
				return b;
			}
			if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) n.Add(MapOne(e, map));
				return n;
			}
			// Any other reference, such as an instance of a plain serializable class, is handed
			// over as is, so clone and original share it, unlike Unity, which gives the clone its
			// own copy.
			return v;
		}
	}
}
