// Replacement for NGUI's UIProgressBar: keeps its value between 0 and 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float m_value = 1f;

	public float value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}
