// Stand-in for UnityEngine (Component, Behaviour): the owning GameObject, lookups and messages, enable state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject _go;
		internal bool awoken, started, onEnabled;

		internal void Init(GameObject go) { _go = go; NewId(); }
		internal GameObject owner { get { return _go; } }
		internal override bool IsAlive { get { return !destroyed && _go != null; } }
		internal virtual bool IsOn { get { return true; } }

		public GameObject gameObject { get { Check(); return _go; } }
		public Transform transform { get { Check(); return _go.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		void Check()
		{
			// A destroyed component throws NullReferenceException here, whereas Unity throws
			// MissingReferenceException with this message.
			if (destroyed) throw new NullReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		// Awake when first active, then OnEnable/OnDisable as the active-and-enabled state changes.
		internal void UpdateState()
		{
			if (destroyed || _go == null || _go.asset) return;
			bool act = _go.activeInHierarchy;
			if (act && !awoken)
			{
				awoken = true;
				Engine.Call(this, "Awake");
				if (destroyed) return;
				act = _go.activeInHierarchy;
			}
			bool want = act && IsOn && awoken;
			if (want != onEnabled)
			{
				onEnabled = want;
				Engine.Call(this, want ? "OnEnable" : "OnDisable");
			}
			if (!act) Engine.StopCoroutines(this);
		}

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component GetComponentInParent(Type type) { return gameObject.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { gameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { gameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { gameObject.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { gameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal override bool IsOn { get { return _enabled; } }

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				UpdateState();
			}
		}
		public bool isActiveAndEnabled { get { return onEnabled; } }
	}
}
