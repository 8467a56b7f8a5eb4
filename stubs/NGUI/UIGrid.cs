// Stand-in for NGUI's UIGrid, lets the project's code run here.
// Reposition lays the active children out in cells, row by row, in child order or by name,
// placed around the grid's pivot.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic }

	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;		// 0: one line
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) list.Add(child);
		if (sorting == Sorting.Alphabetic)
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		// cell (column x, row y) of each child
		int x = 0, y = 0, maxX = 0, maxY = 0;
		Vector2[] cells = new Vector2[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			cells[i] = new Vector2(x, y);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}

		// the pivot moves the block: TopLeft keeps the first cell at the grid's origin
		Vector2 po = UIWidget.PivotOffset(pivot);
		float dx = po.x * maxX * cellWidth;
		float dy = (1f - po.y) * maxY * cellHeight;
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			float z = t.localPosition.z;
			t.localPosition = new Vector3(cells[i].x * cellWidth - dx, -cells[i].y * cellHeight + dy, z);
		}
	}
}
