using UnityEngine;

/// <summary>
/// Stage background, taken from the map pool. It scrolls a little behind the camera, fades out
/// (PlayForward) or in (PlayReverse) on a stage change, and switches itself off once faded out.
/// </summary>
public class LJMapBG : MonoBehaviour
{
	/// <summary>
	/// Share of the camera's move the background takes, so it appears to scroll slowly far behind.
	/// </summary>
	const float SCROLL_RATE = 0.9f;
	const float FADE_TIME = 1.0f;

	/// <summary>
	/// Alpha of the background's material. Forward fades it out to 0, reverse fades it in to 1.
	/// </summary>
	public class AniAlpha
	{
		float m_fAlpha = 1f;
		float m_fDir = 0f;

		public float alpha { get { return m_fAlpha; } set { m_fAlpha = value; } }

		public void PlayForward()
		{
			m_fDir = -1f;
		}
		public void PlayReverse()
		{
			m_fDir = 1f;
		}
		public void Stop()
		{
			m_fDir = 0f;
		}

		/// <summary>
		/// Steps the fade; true once a fade-out has reached 0.
		/// </summary>
		public bool Update(float fDeltaTime)
		{
			if(Mathf.Approximately(m_fDir, 0f))
			{
				return false;
			}

			m_fAlpha = Mathf.Clamp01(m_fAlpha + m_fDir * fDeltaTime / FADE_TIME);
			if(0f < m_fDir && 1f <= m_fAlpha)
			{
				m_fDir = 0f;
			}
			else if(0f > m_fDir && 0f >= m_fAlpha)
			{
				m_fDir = 0f;
				return true;
			}
			return false;
		}
	}

	AniAlpha m_materialAniAlpha = new AniAlpha();
	Transform m_tmCache = null;

	public AniAlpha materialAniAlpha { get { return m_materialAniAlpha; } }
	public Transform tmCache { get { if(null == m_tmCache) { m_tmCache = transform; } return m_tmCache; } }

	/// <summary>
	/// Takes the background strBG for theme nThemeObjID from the map pool, active and fully shown.
	/// Null when there is no such prefab.
	/// </summary>
	public static LJMapBG Create(string strBG, int nThemeObjID)
	{
		GameObject go = GSingletonMono<LJMap>.Inst.pool.Add(GetResID(strBG, nThemeObjID), true, GSingletonMono<LJMap>.Inst.tmCache);
		if(null == go)
		{
			return null;
		}

		LJMapBG mapBG = go.GetComponent<LJMapBG>();
		if(null == mapBG)
		{
			mapBG = go.AddComponent<LJMapBG>();
		}
		mapBG.enabled = true;
		mapBG.materialAniAlpha.Stop();
		mapBG.materialAniAlpha.alpha = 1f;

		return mapBG;
	}

	/// <summary>
	/// Resource path of a theme piece: the prefab path, "_", then the theme index
	/// ("Prefabs/Ground/Ground_01" with theme 1 gives "Prefabs/Ground/Ground_01_1").
	/// </summary>
	public static string GetResID(string strPrefab, int nSelTheme)
	{
		return strPrefab + "_" + nSelTheme.ToString();
	}

	/// <summary>
	/// Moves the background by its share of this frame's camera move.
	/// </summary>
	public void UpdateBG(Vector3 vScrollDelta)
	{
		tmCache.localPosition += vScrollDelta * SCROLL_RATE;
	}

	void Update()
	{
		if(m_materialAniAlpha.Update(Time.deltaTime))
		{
			gameObject.SetActive(false);
		}
	}
}
