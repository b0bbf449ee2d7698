// Stand-in for NGUI (UIWidget, UILabel, UISprite, UITexture): the widgets keep what the code sets
// (alpha, depth, size, text, sprite name, texture) and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	/// <summary>
	/// One edge of the widget, placed at relative (0 = left/bottom, 1 = right/top) across the
	/// target's rectangle plus absolute pixels.
	/// </summary>
	public struct AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public float alpha = 1f;
	public int depth = 0;
	public int width = 100;
	public int height = 100;
	public AnchorPoint leftAnchor;
	public AnchorPoint rightAnchor;
	public AnchorPoint bottomAnchor;
	public AnchorPoint topAnchor;

	/// <summary>
	/// x and y are the bottom-left corner in local space; the widget is centred on its position.
	/// </summary>
	public void SetRect(float x, float y, float width, float height)
	{
		this.width = Mathf.RoundToInt(width);
		this.height = Mathf.RoundToInt(height);
		transform.localPosition = new Vector3(x + width * 0.5f, y + height * 0.5f, transform.localPosition.z);
	}

	/// <summary>
	/// All four edges follow t, keeping their current distance to t's edges.
	/// </summary>
	public void SetAnchor(Transform t)
	{
		Vector2 size = TargetSize(t);
		Vector3 pos = transform.localPosition;
		leftAnchor = Anchor(t, 0f, pos.x - width * 0.5f + size.x * 0.5f);
		rightAnchor = Anchor(t, 1f, pos.x + width * 0.5f - size.x * 0.5f);
		bottomAnchor = Anchor(t, 0f, pos.y - height * 0.5f + size.y * 0.5f);
		topAnchor = Anchor(t, 1f, pos.y + height * 0.5f - size.y * 0.5f);
	}

	static AnchorPoint Anchor(Transform t, float relative, float absolute)
	{
		AnchorPoint a = new AnchorPoint();
		a.target = t;
		a.relative = relative;
		a.absolute = Mathf.RoundToInt(absolute);
		return a;
	}

	// The target's rectangle is its widget's, or the screen for a panel; it is centred on the target.
	static Vector2 TargetSize(Transform t)
	{
		UIWidget w = t.GetComponent<UIWidget>();
		if(w != null)
			return new Vector2(w.width, w.height);
		return new Vector2(Screen.width, Screen.height);
	}

	// Anchored edges are applied every frame, so changed anchors (UIController.FlipWidget) take effect.
	protected virtual void Update()
	{
		if(leftAnchor.target == null)
			return;
		Vector2 size = TargetSize(leftAnchor.target);
		float left = (leftAnchor.relative - 0.5f) * size.x + leftAnchor.absolute;
		float right = (rightAnchor.relative - 0.5f) * size.x + rightAnchor.absolute;
		float bottom = (bottomAnchor.relative - 0.5f) * size.y + bottomAnchor.absolute;
		float top = (topAnchor.relative - 0.5f) * size.y + topAnchor.absolute;
		SetRect(left, bottom, right - left, top - bottom);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}
