using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Input gate for the UI and the game. Back (Escape, Android's back key) raises backPressedEvent;
/// while a window has the focus, only the handlers inside it hear it.
/// </summary>
public static class InputCtrl
{
	private static bool _inputsEnabled = true;
	private static Action _backPressed;
	// button name -> frame it was consumed in
	private static Dictionary<string, int> _consumed = new Dictionary<string, int>();
	private static List<Transform> _windowFocus = new List<Transform>();
	private static Runner _runner;

	public static event Action backPressedEvent {
		add {
			StartRunner();
			_backPressed += value;
		}
		remove {
			_backPressed -= value;
		}
	}

	public static void EnableInputs() {
		StartRunner();
		_inputsEnabled = true;
	}

	public static void DisableInputs() {
		StartRunner();
		_inputsEnabled = false;
	}

	public static bool GetButtonDown(string buttonName) {
		StartRunner();
		if(!_inputsEnabled) {
			return false;
		}
		int frame;
		if(_consumed.TryGetValue(buttonName, out frame) && frame == Time.frameCount) {
			return false;
		}
		return Input.GetButtonDown(buttonName);
	}

	// held key, e.g. the arrow keys in the game
	public static bool GetKey(string key) {
		StartRunner();
		return _inputsEnabled && Input.GetKey(key);
	}

	// later GetButtonDown calls in this frame return false
	public static void Consume(string buttonName) {
		StartRunner();
		_consumed[buttonName] = Time.frameCount;
	}

	public static void PushWindowFocus(Transform window) {
		StartRunner();
		_windowFocus.Add(window);
	}

	public static void PopWindowFocus(Transform window) {
		StartRunner();
		_windowFocus.Remove(window);
	}

	// true if t is inside the window that has the focus (or no window has it)
	public static bool IsInFocusedWindow(Transform t) {
		StartRunner();
		_windowFocus.RemoveAll(delegate(Transform w) { return w == null; });
		if(_windowFocus.Count == 0) {
			return true;
		}
		return t.IsChildOf(_windowFocus[_windowFocus.Count - 1]);
	}

	private static void BackPressed() {
		if(_backPressed == null) {
			return;
		}
		Delegate[] handlers = _backPressed.GetInvocationList();
		for(int i = 0; i < handlers.Length; i++) {
			Component target = handlers[i].Target as Component;
			if(target == null || IsInFocusedWindow(target.transform)) {
				((Action)handlers[i])();
			}
		}
	}

	// the runner lives in the scene; a new one means a new scene
	private static void StartRunner() {
		if(_runner == null) {
			// a new scene: no handlers from the old one, nothing consumed, no window focus
			_backPressed = null;
			_inputsEnabled = true;
			_consumed.Clear();
			_windowFocus.Clear();
			GameObject go = new GameObject("InputCtrl");
			UnityEngine.Object.DontDestroyOnLoad(go);
			_runner = go.AddComponent<Runner>();
		}
	}

	// polls the back key each frame
	private class Runner : MonoBehaviour
	{
		void Update() {
			if(_inputsEnabled && Input.GetKeyDown(KeyCode.Escape)) {
				BackPressed();
			}
		}
	}
}
