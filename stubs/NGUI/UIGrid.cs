// Stand-in for NGUI (UIGrid, UIScrollView, UIScrollBar): the grid places its active children in
// cells; the scroll position is the scroll bar's value (0 = start, 1 = end).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>
	/// Cells in a row (or column when vertical) before the next one starts; 0 means one line.
	/// </summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>
	/// Set to lay out on the next Update.
	/// </summary>
	public bool repositionNow = false;

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if(repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Lays out the active children in their order, row by row from the grid's origin.
	/// </summary>
	public void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach(Transform t in transform)
		{
			if(!t.gameObject.activeSelf)
				continue;
			float z = t.localPosition.z;
			if(arrangement == Arrangement.Horizontal)
				t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, z);
			else
				t.localPosition = new Vector3(y * cellWidth, -x * cellHeight, z);
			if(++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public UIScrollBar horizontalScrollBar;

	/// <summary>
	/// Back to the start of the content.
	/// </summary>
	public void ResetPosition()
	{
		if(horizontalScrollBar != null)
			horizontalScrollBar.value = 0f;
	}
}

public class UIScrollBar : MonoBehaviour
{
	public float value = 0f;
}
