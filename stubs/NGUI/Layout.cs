// Stand-in for NGUI's layout containers (UIGrid, UITable): they place their active children in
// cells or rows when asked (Reposition, or repositionNow on the next update).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom
	}

	public Sorting sorting = Sorting.None;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells per row; 0 puts every child in one row.</summary>
	public int maxPerLine;
	/// <summary>Used with Sorting.Custom.</summary>
	public Comparison<Transform> onCustomSort;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>The active children in layout order.</summary>
	public BetterList<Transform> GetChildList()
	{
		IEnumerable<Transform> children = transform.Cast<Transform>().Where(t => t.gameObject.activeSelf);
		switch (sorting)
		{
			case Sorting.Alphabetic: children = children.OrderBy(t => t.name, StringComparer.Ordinal); break;
			case Sorting.Horizontal: children = children.OrderBy(t => t.localPosition.x); break;
			case Sorting.Vertical: children = children.OrderBy(t => -t.localPosition.y); break;
			case Sorting.Custom:
				if (onCustomSort != null) children = children.OrderBy(t => t, Comparer<Transform>.Create(onCustomSort));
				break;
		}
		var list = new BetterList<Transform>();
		foreach (Transform t in children.ToList()) list.Add(t);
		return list;
	}

	/// <summary>Puts the active children in cells, left to right, then row by row downwards.</summary>
	public void Reposition()
	{
		repositionNow = false;
		BetterList<Transform> list = GetChildList();
		for (int i = 0; i < list.size; i++)
		{
			int column = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = list[i];
			t.localPosition = new Vector3(column * cellWidth, -row * cellHeight, t.localPosition.z);
		}
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>Cells per row; 0 puts every child in one column.</summary>
	public int columns;
	public Vector2 padding;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>The active children, in sibling order.</summary>
	public virtual List<Transform> GetChildList()
	{
		return transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
	}

	/// <summary>Stacks the children downwards, each row as high as its tallest widget, with padding around each cell.</summary>
	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int perRow = columns > 0 ? columns : 1;
		float y = 0f;
		for (int start = 0; start < list.Count; start += perRow)
		{
			List<Transform> row = list.Skip(start).Take(perRow).ToList();
			float rowHeight = row.Max(t => Size(t).y) + padding.y * 2f;
			float x = 0f;
			foreach (Transform t in row)
			{
				Vector2 size = Size(t);
				t.localPosition = new Vector3(x + padding.x + size.x / 2f, y - rowHeight / 2f, t.localPosition.z);
				x += size.x + padding.x * 2f;
			}
			y -= rowHeight;
		}
	}

	static Vector2 Size(Transform t)
	{
		UIWidget w = t.GetComponent<UIWidget>();
		return w != null ? w.localSize : Vector2.zero;
	}
}
