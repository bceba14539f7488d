// Replacement for NGUI's UICenterOnChild, UICenterOnClick and SpringPanel: the scroll-centering helpers the game holds.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
}

public class UICenterOnClick : MonoBehaviour
{
	// Sent by the game with SendMessage("OnClick"), or a tap: moves the clipped UIPanel holding this object so that the
	// object sits at the panel's centre (NGUI springs it there; here it lands at once), shifting the clip offset back.
	void OnClick()
	{
		Transform tm = transform.parent;
		while (null != tm && null == tm.GetComponent<UIPanel>())
			tm = tm.parent;
		if (null == tm)
			return;
		Vector3 before = tm.localPosition;
		Vector3 offset = -tm.InverseTransformPoint(transform.position);
		offset.z = before.z;
		tm.localPosition = offset;
		tm.GetComponent<UIPanel>().clipOffset -= new Vector2(offset.x - before.x, offset.y - before.y);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
}
