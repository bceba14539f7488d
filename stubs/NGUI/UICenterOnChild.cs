// Replacement for NGUI's UICenterOnChild, UICenterOnClick and SpringPanel: the scroll-centering helpers the game holds.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	// Once the list is laid out (after the UIGrid before it on this object), centres its active child nearest the panel's centre.
	void Start()
	{
		Transform panel = PanelAbove(transform);
		if (null == panel)
			return;
		Vector3 centre = panel.TransformPoint(panel.GetComponent<UIPanel>().clipOffset);
		Transform nearest = null;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf && (null == nearest || (child.position - centre).sqrMagnitude < (nearest.position - centre).sqrMagnitude))
				nearest = child;
		}
		if (null != nearest)
			CenterOn(nearest);
	}

	static Transform PanelAbove(Transform tm)
	{
		tm = tm.parent;
		while (null != tm && null == tm.GetComponent<UIPanel>())
			tm = tm.parent;
		return tm;
	}

	// Moves the clipped UIPanel holding the item so that the item sits at the panel's centre (NGUI springs it there; here
	// it lands at once), shifting the clip offset back, and makes that position the target of the panel's SpringPanel.
	internal static void CenterOn(Transform item)
	{
		Transform tm = PanelAbove(item);
		if (null == tm)
			return;
		UIPanel panel = tm.GetComponent<UIPanel>();
		Vector3 before = tm.localPosition;
		Vector3 target = before - tm.InverseTransformPoint(item.position) + (Vector3)panel.clipOffset;
		target.z = before.z;
		tm.localPosition = target;
		panel.clipOffset -= new Vector2(target.x - before.x, target.y - before.y);
		SpringPanel spring = tm.GetComponent<SpringPanel>();
		if (null != spring)
			spring.target = target;
	}
}

public class UICenterOnClick : MonoBehaviour
{
	// Sent by the game with SendMessage("OnClick"), or a tap: centres this object in the clipped panel holding it.
	void OnClick()
	{
		UICenterOnChild.CenterOn(transform);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
}
