// Stand-in for NGUI (UIRoot, UIPanel, UICamera, UIButton): the UI root, its panels, the UI camera
// that runs the custom input hook each frame, and a button that can be switched off.
using UnityEngine;
using System.Collections.Generic;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	protected virtual void OnEnable()
	{
		list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>
	/// Sends funcName to every object under every enabled UI root; objects without it are skipped.
	/// </summary>
	public static void Broadcast(string funcName)
	{
		for(int i = 0; i < list.Count; ++i)
		{
			if(list[i] != null)
				list[i].BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIPanel : MonoBehaviour
{
	public int depth = 0;
}

public class UICamera : MonoBehaviour
{
	public delegate void OnCustomInput();

	/// <summary>
	/// Called every frame by the UI camera.
	/// </summary>
	public static OnCustomInput onCustomInput;

	public bool allowMultiTouch = true;

	protected virtual void Update()
	{
		if(onCustomInput != null)
			onCustomInput();
	}
}

public class UIButton : MonoBehaviour
{
	/// <summary>
	/// A switched-off button takes no clicks: its collider is off (or, without one, the button itself).
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if(col != null)
				col.enabled = value;
			else
				enabled = value;
		}
	}
}
