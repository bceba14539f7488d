using UnityEngine;

/// <summary>
/// Shows or hides every renderer of the object and its children.
/// </summary>
public class GMaterial : MonoBehaviour
{
	bool m_IsEnabledRenderer = true;

	public bool enabledRenderer
	{
		get { return m_IsEnabledRenderer; }
		set
		{
			m_IsEnabledRenderer = value;

			Renderer[] arRenderer = GetComponentsInChildren<Renderer>(true);
			for(int i = 0; i < arRenderer.Length; ++i)
			{
				arRenderer[i].enabled = value;
			}
		}
	}
}
