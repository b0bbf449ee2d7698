// Stand-in for UnityEngine (GameObject): active flags, layers, components, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool asset;
		bool _active = true;
		Transform _transform;
		/// <summary>
		/// Any int is kept here, while Unity rejects layers outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted, while Unity throws when a tag that is not defined is set.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			_transform = new Transform();
			_transform.Init(this);
			components.Add(_transform);
			if (inScene) Engine.roots.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && !asset && !destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}
		internal void SetActiveRaw(bool value) { _active = value; }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			Engine.Refresh(this);
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			if (name.StartsWith("/"))
			{
				foreach (GameObject g in Engine.roots.ToArray())
					if (g.activeSelf && g.name == parts[1])
					{
						GameObject r = Walk(g, parts, 2);
						if (r != null) return r;
					}
				return null;
			}
			foreach (GameObject g in Engine.Scene(true))
				if (g.name == parts[0])
				{
					GameObject r = Walk(g, parts, 1);
					if (r != null) return r;
				}
			return null;
		}

		static GameObject Walk(GameObject g, string[] parts, int i)
		{
			if (i == parts.Length) return g;
			foreach (Transform c in g.transform.children)
				if (c.gameObject.activeSelf && c.name == parts[i])
				{
					GameObject r = Walk(c.gameObject, parts, i + 1);
					if (r != null) return r;
				}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.Init(this);
			components.Add(c);
			c.UpdateState();
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return Collect(type, new GameObject[] { this }).ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), new GameObject[] { this })); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] found = GetComponentsInChildren(type, false);
			return found.Length > 0 ? found[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<GameObject> tree = new List<GameObject>();
			Engine.Walk(this, tree, !includeInactive);
			return Collect(type, tree).ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Cast<T>(new List<Component>(GetComponentsInChildren(typeof(T), includeInactive))); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				Component c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(type) : null;
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		static List<Component> Collect(Type type, IEnumerable<GameObject> objects)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) list.Add(c);
			return list;
		}
		static T[] Cast<T>(List<Component> list)
		{
			T[] a = new T[list.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)list[i];
			return a;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(new List<GameObject> { this }, methodName, value, options);
		}

		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			List<GameObject> up = new List<GameObject>();
			for (Transform t = _transform; t != null; t = t._parent) up.Add(t.gameObject);
			Engine.Send(up, methodName, value, options);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			List<GameObject> tree = new List<GameObject>();
			Engine.Walk(this, tree, true);
			Engine.Send(tree, methodName, parameter, options);
		}
	}
}
