// Replacement for NGUI's UIGrid: lays its children out in cells on Reposition.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	// Children in transform order, one cell each, rows going down (-y) as in NGUI.
	public void Reposition()
	{
		Transform tm = transform;
		int x = 0;
		int y = 0;
		for (int i = 0; i < tm.childCount; ++i)
		{
			Transform child = tm.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf)
				continue;

			Vector3 pos = child.localPosition;
			if (Arrangement.Horizontal == arrangement)
				child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, pos.z);
			else
				child.localPosition = new Vector3(cellWidth * y, -cellHeight * x, pos.z);

			if (0 < maxPerLine && maxPerLine <= ++x)
			{
				x = 0;
				++y;
			}
		}
	}
}
