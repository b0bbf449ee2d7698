using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// State machine base. Each state's handlers are methods on the derived class named
/// <State>_Start(), <State>_Update() and <State>_End(); any of them may be missing.
/// </summary>
public abstract class FiniteStateMachine<T> : MonoBehaviour where T : struct
{
	private T _currentState;
	// true once a state's _Start has been called, so its _End is due
	private bool _stateStarted;
	// counts assignments, so an assignment made inside an _End can be seen
	private int _transition;

	protected T currentState {
		get { return _currentState; }
		set {
			int transition = ++_transition;
			T previous = _currentState;
			bool endPrevious = _stateStarted;

			// the new value is stored first: an _End that assigns again must see it
			_currentState = value;
			_stateStarted = false;

			if(endPrevious) {
				CallStateMethod(previous, "_End");
			}

			// an assignment made inside _End has already started its own state
			if(transition != _transition) {
				return;
			}

			_stateStarted = true;
			CallStateMethod(value, "_Start");
		}
	}

	protected virtual void Start() {
		// a new machine has no state yet: the first assignment ends nothing
		_stateStarted = false;
	}

	protected virtual void Update() {
		if(_stateStarted) {
			CallStateMethod(_currentState, "_Update");
		}
	}

	private void CallStateMethod(T state, string suffix) {
		MethodInfo method = GetType().GetMethod(state.ToString() + suffix, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
		if(method != null) {
			Action handler = (Action)Delegate.CreateDelegate(typeof(Action), this, method);
			handler();
		}
	}
}
