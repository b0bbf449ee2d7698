// Stand-in for UnityEngine (MonoBehaviour, coroutines, WWW): Invoke by name and coroutines on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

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

	// A real HTTP GET, done in the background; a coroutine that yields it resumes once it is done.
	public class WWW
	{
		static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> _task;
		readonly string _url;

		public WWW(string url)
		{
			_url = url;
			try { _task = _client.GetStringAsync(url); }
			catch (Exception e) { _task = Task.FromException<string>(e); }
		}

		public string url { get { return _url; } }
		public bool isDone { get { return _task.IsCompleted; } }
		public string error
		{
			get
			{
				if (!_task.IsCompleted) return null;
				if (_task.IsCanceled) return "Request timed out";
				return _task.IsFaulted ? _task.Exception.GetBaseException().Message : null;
			}
		}
		public string text { get { return _task.IsCompleted && !_task.IsFaulted && !_task.IsCanceled ? _task.Result : ""; } }
	}
}
