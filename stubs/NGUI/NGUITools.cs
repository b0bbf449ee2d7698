// Stand-in for NGUI (NGUITools): adding prefab copies under a parent, widget depth and UI sounds.
using UnityEngine;

public static class NGUITools
{
	static AudioSource _audio;

	/// <summary>
	/// A copy of prefab (named prefab.name + "(Clone)") under parent, at the parent's origin and layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = GameObject.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>
	/// Raises the depth of the panels under go, or of its widgets when it has no panel, so it draws
	/// above the rest. Returns how many were raised.
	/// </summary>
	public static int AdjustDepth(GameObject go, int adjustment)
	{
		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
		for(int i = 0; i < panels.Length; ++i)
			panels[i].depth += adjustment;
		if(panels.Length > 0)
			return panels.Length;

		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		for(int i = 0; i < widgets.Length; ++i)
			widgets[i].depth += adjustment;
		return widgets.Length;
	}

	/// <summary>
	/// Plays clip once on the UI's own audio source.
	/// </summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if(_audio == null)
			_audio = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		_audio.pitch = pitch;
		_audio.PlayOneShot(clip, volume);
		return _audio;
	}
}
