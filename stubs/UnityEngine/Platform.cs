// Stand-in for UnityEngine (Application, Screen, Input, Debug, LayerMask, Android Java bridge): a Linux player with no Java.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer in this stub, unlike Unity, which reports the platform the player
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		/// <summary>
		/// Only prints the address to standard output, unlike Unity, which hands it to the system
		/// to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the current screen or
		/// window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public struct LayerMask
	{
		// the built-in layers and the project's "3D UI" layer (index 8)
		static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "3D UI" };
		public int value;
		public static int NameToLayer(string layerName) { return Array.IndexOf(_names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < _names.Length ? _names[layer] : ""; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
	}

	// Keys and buttons are names held by Engine.Press/Release; "Down" is true during the one frame after the press.
	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		internal static HashSet<string> down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		internal static HashSet<string> pressed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKey(KeyCode key) { return held.Contains(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(Name(key)); }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

		static string Name(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
			}
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return ((int)key - (int)KeyCode.Alpha0).ToString();
			return key.ToString().ToLowerInvariant();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: " + (message == null ? "Null" : message.ToString())); }
		public static void LogError(object message) { Write("Error: " + (message == null ? "Null" : message.ToString())); }
		public static void LogException(Exception exception) { Write("Error: " + exception); }
		static void Write(string line)
		{
			Engine.log.Add(line);
			Console.Error.WriteLine(line);
		}
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	// There is no Java VM off Android: creating a Java object fails as it does in a non-Android Unity player.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw NoJava(className); }
		internal static Exception NoJava(string what) { return new NotSupportedException("No Java VM on " + Application.platform + ": " + what); }
		public void Call(string methodName, params object[] args) { throw NoJava(methodName); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { throw NoJava(methodName); }
		public FieldType GetStatic<FieldType>(string fieldName) { throw NoJava(fieldName); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
