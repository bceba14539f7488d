// Replacement for NGUI's UIGrid: lays its children out in cells on Reposition.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	const float k_cellWidth = 200f;

	// NGUI lays the grid out once as it starts.
	void Start()
	{
		Reposition();
	}

	// Active children in transform order, one cell each, in a row.
	public void Reposition()
	{
		Transform tm = transform;
		int x = 0;
		for (int i = 0; i < tm.childCount; ++i)
		{
			Transform child = tm.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3(k_cellWidth * x++, 0f, child.localPosition.z);
		}
	}
}
