/*
 * Each frame after updates, sets the sorting order of every renderer found under this object at
 * Start to 1 for FRONT or -1 for BACK.
 */
using UnityEngine;

public class GUIParticleRenderQueue : MonoBehaviour 
{
	Renderer[] m_renderers = null;
	int m_lastQueue = 0;
	
	public enum RenderType : int
	{
		FRONT = 0,						// Last Up
		BACK,							// First Down
	}
	
	public RenderType type = RenderType.FRONT;

	void Start()
	{
		m_renderers = GetComponentsInChildren<Renderer>();
	}
	void LateUpdate()
	{
		m_lastQueue = type == RenderType.BACK ? -1 : 1;
		foreach(Renderer each in m_renderers)
		{
			each.sortingOrder = m_lastQueue;	
		}
	}
}
