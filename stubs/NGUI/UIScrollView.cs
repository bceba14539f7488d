// Replacement for NGUI's UIScrollView: scrolled content inside a UIPanel; ResetPosition scrolls back to the start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	UIPanel m_panel;
	bool m_IsStartPos = false;
	Vector3 m_vStartPos;

	// NGUI keeps the scroll view and its panel on one object.
	public UIPanel panel
	{
		get
		{
			if (null == m_panel)
			{
				m_panel = GetComponent<UIPanel>();
				if (null == m_panel)
					m_panel = gameObject.AddComponent<UIPanel>();
			}
			return m_panel;
		}
	}

	protected void Awake()
	{
		KeepStartPos();
	}

	void KeepStartPos()
	{
		if (m_IsStartPos)
			return;
		m_IsStartPos = true;
		m_vStartPos = transform.localPosition;
	}

	public void ResetPosition()
	{
		KeepStartPos();
		transform.localPosition = m_vStartPos;
		panel.clipOffset = Vector2.zero;
	}
}
