using UnityEngine;

public static class GCommon
{
	/// <summary>
	/// Sets the layer on the object and all of its children.
	/// </summary>
	public static void SetLayer(GameObject go, int nLayer)
	{
		go.layer = nLayer;

		Transform tm = go.transform;
		for(int i = 0, nMax = tm.childCount; i < nMax; ++i)
		{
			SetLayer(tm.GetChild(i).gameObject, nLayer);
		}
	}
}
