// Stand-in for UnityEngine (MonoBehaviour, coroutines, WWW): Invoke by name and coroutines on scaled time; WWW has no network.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(delegate(Engine.Invocation i) { return i.target == (object)this; }); }
		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(delegate(Engine.Invocation i) { return i.target == (object)this && i.method == methodName; });
		}
		public bool IsInvoking() { return Engine.invokes.Exists(delegate(Engine.Invocation i) { return i.target == (object)this; }); }
		public bool IsInvoking(string methodName)
		{
			return Engine.invokes.Exists(delegate(Engine.Invocation i) { return i.target == (object)this && i.method == methodName; });
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = this;
			co.stack.Push(routine);
			Engine.Advance(co);
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	// The game's server can't be had here: a request makes no connection and is done at once with an error.
	public class WWW
	{
		readonly string _url;

		public WWW(string url) { _url = url; }

		public string url { get { return _url; } }
		public bool isDone { get { return true; } }
		public string error { get { return "no network"; } }
		public string text { get { return ""; } }
	}
}
