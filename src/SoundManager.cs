/*
 * Plays one-shot effects and looping music through two AudioSources, each created on first use and
 * kept across scene loads. An effect plays at the call's volume times the saved SfxVolume. Music
 * takes MusicVolume when a track starts, and SetMusicVolume also updates a playing source.
 */
using UnityEngine;

/// <summary>
/// Plays sound effects and music from Resources. Volumes (0..1) are kept in PlayerPrefs.
/// </summary>
public static class SoundManager
{
	public enum Music {
		MENU,
		START_GAME
	}

	private static AudioSource _sfxSource;
	private static AudioSource _musicSource;

	public static void PlaySfx(string path, float volume = 1f) {
		AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		GetSfxSource().PlayOneShot(clip, volume * GetSfxVolume());
	}

	public static void PlayMusic(Music music) {
		string path = "UI/Music/Menu";
		// Any value other than START_GAME plays the menu track.
		if(music == Music.START_GAME) {
			path = "UI/Music/Game";
		}

		AudioSource source = GetMusicSource();
		source.clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		source.loop = true;
		source.volume = GetMusicVolume();
		source.Play();
	}

	public static float GetSfxVolume() {
		return PlayerPrefs.GetFloat("SfxVolume", 1f);
	}

	public static void SetSfxVolume(float volume) {
		PlayerPrefs.SetFloat("SfxVolume", volume);
		PlayerPrefs.Save();
	}

	public static float GetMusicVolume() {
		return PlayerPrefs.GetFloat("MusicVolume", 1f);
	}

	public static void SetMusicVolume(float volume) {
		PlayerPrefs.SetFloat("MusicVolume", volume);
		PlayerPrefs.Save();
		// Before any music has played, this only saves the pref and creates no source.
		if(_musicSource != null) {
			_musicSource.volume = volume;
		}
	}

	private static AudioSource GetSfxSource() {
		if(_sfxSource == null) {
			_sfxSource = CreateSource("SoundManager SFX");
		}
		return _sfxSource;
	}

	private static AudioSource GetMusicSource() {
		if(_musicSource == null) {
			_musicSource = CreateSource("SoundManager Music");
		}
		return _musicSource;
	}

	private static AudioSource CreateSource(string name) {
		GameObject go = new GameObject(name);
		// The object survives scene loads, so the cached static source stays usable.
		Object.DontDestroyOnLoad(go);
		AudioSource source = go.AddComponent<AudioSource>();
		// A source plays only when told to.
		source.playOnAwake = false;
		return source;
	}
}
