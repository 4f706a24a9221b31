// Stand-in for NGUI: UIGrid, lays its active children out in cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	// Cells per line before wrapping to the next; 0 keeps one line.
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		var t = transform;
		int i = 0;
		for (int c = 0; c < t.childCount; c++)
		{
			var child = t.GetChild(c);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int cell = maxPerLine > 0 ? i % maxPerLine : i;
			if (arrangement == Arrangement.Vertical)
			{
				int s = line;
				line = cell;
				cell = s;
			}
			child.localPosition = new Vector3(cell * cellWidth, -line * cellHeight, child.localPosition.z);
			i++;
		}
	}
}
