// Stand-in for UnityEngine (Camera, Renderer, Material, ParticleSystem, AudioSource, Animator, colliders, assets):
// they keep the state the code sets; nothing is drawn, played or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float aspect = (float)Screen.width / Screen.height;

		// the first active camera tagged MainCamera (or named "Main Camera")
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Scene(true))
					if (g.tag == "MainCamera" || g.name == "Main Camera")
					{
						Camera c = g.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		// screen and world share x and y here
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class Material : Object
	{
		Dictionary<string, float> _floats = new Dictionary<string, float>();
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			_floats = new Dictionary<string, float>(source._floats);
			_colors = new Dictionary<string, Color>(source._colors);
		}
		public void SetFloat(string propertyName, float value) { _floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return _floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetColor(string propertyName, Color color) { _colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return _colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	}

	public class Renderer : Component
	{
		Material _shared, _own;
		public bool enabled = true;
		public Material sharedMaterial
		{
			get { if (_shared == null) _shared = new Material(); return _shared; }
			set { _shared = value; _own = null; }
		}
		// like Unity, the first read of material gives this renderer its own copy
		public Material material
		{
			get { if (_own == null) _shared = _own = new Material(sharedMaterial); return _own; }
			set { sharedMaterial = value; }
		}
	}

	public class ParticleSystem : Component
	{
		bool _playing;
		public bool isPlaying { get { return _playing; } }
		public bool isStopped { get { return !_playing; } }
		public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p._playing = true; }
		public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p._playing = false; }
		public void Clear() { /* no particles are simulated, so there are none to remove */ }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0 in this stub, while Unity gives the clip's duration in seconds.
		/// </summary>
		public float length { get { return 0f; } }
	}

	public class AudioSource : Behaviour
	{
		bool _playing;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool isPlaying { get { return _playing; } }

		/// <summary>
		/// Nothing advances playback here, so once a clip is set isPlaying stays true until Stop,
		/// while in Unity it turns false when a non-looping clip ends.
		/// </summary>
		public void Play() { _playing = clip != null; }
		/// <summary>
		/// The delay is ignored and playback starts at once, while Unity waits that many seconds.
		/// </summary>
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { _playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) _playing = true; }
	}

	public class Animator : Behaviour
	{
		// not Unity API: the trigger set last, for the host and tests to see
		public string lastTrigger;
		public void SetTrigger(string name) { lastTrigger = name; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; internal set; } = "";
	}

	public class Texture : Object
	{
		/// <summary>
		/// Both sizes are always 0 in this stub, while Unity gives the texture's size in pixels.
		/// </summary>
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture { }
}
