// Stand-in for NGUI (UITweener, TweenAlpha, TweenScale, TweenPosition, TweenRotation): a tween moves
// its value from `from` to `to` over `duration` seconds while enabled, then disables itself and
// sends `callWhenFinished` to `eventReceiver` (the old NGUI fields).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;
	/// <summary>
	/// Real (unscaled) time by default, so fades run while the game's time is stopped.
	/// </summary>
	public bool ignoreTimeScale = true;
	public int tweenGroup = 0;
	/// <summary>
	/// A property, so a prefab that leaves it out does not get a blank child for it.
	/// </summary>
	public GameObject eventReceiver { get; set; }
	public string callWhenFinished;

	float _factor = 0f;
	float _direction = 1f;
	float _delayLeft = 0f;
	bool _started = false;

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if(!_started)
		{
			_started = true;
			_delayLeft = delay;
		}
		if(_delayLeft > 0f)
		{
			_delayLeft -= delta;
			return;
		}

		_factor += (duration > 0f) ? _direction * delta / duration : _direction;
		bool finished = (_direction > 0f) ? _factor >= 1f : _factor <= 0f;
		_factor = Mathf.Clamp01(_factor);
		Sample(_factor);

		if(finished)
		{
			enabled = false;
			if(eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Play(bool forward)
	{
		_direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	/// <summary>
	/// Back to the start of the current direction, with the value set there and the delay rearmed.
	/// </summary>
	public void ResetToBeginning()
	{
		_started = false;
		_factor = (_direction < 0f) ? 1f : 0f;
		Sample(_factor);
	}

	/// <summary>
	/// Sets the value at factor (0 = from, 1 = to).
	/// </summary>
	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if(widget != null)
			widget.alpha = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localEulerAngles = from + (to - from) * factor;
	}
}
