using UnityEngine;

/// <summary>
/// The play camera's scroll, added to the main camera by LJStageManager. The camera's local
/// position is the scroll position, in the same space as the map's objects. Each frame it moves by
/// what the character asked for (scrollAmount) plus, while the character runs on a ground, an
/// automatic upward scroll; the move made is kept in scrollDelta and passed on to the stage
/// backgrounds.
/// </summary>
public class LJMapCamera : MonoBehaviour
{
	Transform m_tmCache = null;
	Transform m_tmCacheScreen = null;
	Vector3 m_vStartPos = Vector3.zero;

	Vector3 m_vScrollDir = Vector3.up;
	Vector3 m_vScrollAmount = Vector3.zero;
	Vector3 m_vScrollDelta = Vector3.zero;
	float m_fScrollValue = 0f;

	public Transform tmCache { get { if(null == m_tmCache) { m_tmCache = transform; } return m_tmCache; } }
	/// <summary>
	/// Root for effects placed on the screen: a child of the camera, made on first use.
	/// </summary>
	public Transform tmCacheScreen
	{
		get
		{
			if(null == m_tmCacheScreen)
			{
				m_tmCacheScreen = new GameObject("Screen").transform;
				m_tmCacheScreen.parent = tmCache;
				m_tmCacheScreen.localPosition = Vector3.zero;
				m_tmCacheScreen.localRotation = Quaternion.identity;
				m_tmCacheScreen.localScale = Vector3.one;
			}
			return m_tmCacheScreen;
		}
	}
	/// <summary>
	/// Direction of the automatic scroll and of the character's jumps.
	/// </summary>
	public Vector3 scrollDir { get { return m_vScrollDir; } set { m_vScrollDir = value; } }
	/// <summary>
	/// Move asked for by the character since the last frame; used up by the next Update.
	/// </summary>
	public Vector3 scrollAmount { get { return m_vScrollAmount; } set { m_vScrollAmount = value; } }
	/// <summary>
	/// The move made in the last Update.
	/// </summary>
	public Vector3 scrollDelta { get { return m_vScrollDelta; } set { m_vScrollDelta = value; } }
	/// <summary>
	/// Automatic scroll speed (units per second). A jump sets it to 0; while the character runs it
	/// climbs back at CAMERA_SCROLL_INC per second up to CAMERA_SCROLL_MAX_VALUE.
	/// </summary>
	public float scrollValue { get { return m_fScrollValue; } set { m_fScrollValue = value; } }

	void Awake()
	{
		m_vStartPos = tmCache.localPosition;
	}

	/// <summary>
	/// Back to the start position with no scroll, for a new round.
	/// </summary>
	public void Reset()
	{
		tmCache.localPosition = m_vStartPos;
		m_vScrollDir = Vector3.up;
		m_vScrollAmount = Vector3.zero;
		m_vScrollDelta = Vector3.zero;
		m_fScrollValue = 0f;
	}

	/// <summary>
	/// Height of a map-space y above the camera's position.
	/// </summary>
	public float GetWorldToLocalPos(float fWorldY)
	{
		return fWorldY - tmCache.localPosition.y;
	}

	void Update()
	{
		float fDeltaTime = Time.smoothDeltaTime * GSingletonMono<LJStageManager>.Inst.timeScale;

		Vector3 vDelta = m_vScrollAmount;
		m_vScrollAmount = Vector3.zero;

		LJObjChar objChar = GSingletonMono<LJStageManager>.Inst.objChar;
		if(null != objChar && LJObjChar.E_STATE.Moving == objChar.state)
		{
			m_fScrollValue = Mathf.Min(m_fScrollValue + LJConfig.CAMERA_SCROLL_INC * fDeltaTime, LJConfig.CAMERA_SCROLL_MAX_VALUE);
			vDelta += m_vScrollDir * (m_fScrollValue * fDeltaTime);
		}

		m_vScrollDelta = vDelta;
		tmCache.localPosition += vDelta;

		// The backgrounds follow this frame's move.
		GSingleton<LJCSVManager>.Inst.mapStage.UpdateBG(m_vScrollDelta);
	}
}
