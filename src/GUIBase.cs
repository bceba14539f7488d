using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of every screen panel. A panel registers itself with GUIManager when it wakes up, and is
/// shown or hidden only through Show.
/// </summary>
public class GUIBase : MonoBehaviour
{
	/// <summary>
	/// Default and Hide only show or hide the panel. Destroy also registers it to be destroyed by
	/// GUIManager at the next level load other than the current one.
	/// </summary>
	public enum E_SHOW_TYPE
	{
		Default,
		Hide,
		Destroy,
	}

	public UIGrid uiGrid;
	public UIScrollView uiScrollView;
	public TweenPosition m_tweenPosition;

	bool m_IsShow = false;
	bool m_IsUsed = false;
	int m_nLoadLevel = 0;
	Transform m_tmCache = null;

	public bool isShow { get { return m_IsShow; } }
	/// <summary>
	/// Pool flag: true while the panel is shown, false once hidden, so GUIManager.GetPool can reuse it.
	/// </summary>
	public bool isUsed { get { return m_IsUsed; } set { m_IsUsed = value; } }
	/// <summary>
	/// The key GUIManager files the panel under: the type name.
	/// </summary>
	public string resID { get { return GetType().ToString(); } }
	/// <summary>
	/// The level index the panel was shown in with E_SHOW_TYPE.Destroy.
	/// </summary>
	public int loadLevel { get { return m_nLoadLevel; } }
	public Transform tmCache
	{
		get
		{
			if(null == m_tmCache)
			{
				m_tmCache = this.transform;
			}
			return m_tmCache;
		}
	}

	public virtual void Awake()
	{
		// A panel made inside another panel's prefab (a menu's slot) goes with that panel, which GUIManager
		// holds, hides and hands on; Get still finds it while it is shown.
		for(Transform tm = transform.parent; null != tm; tm = tm.parent)
		{
			if(null != tm.GetComponent<GUIBase>())
			{
				return;
			}
		}
		// A pooled copy (GetPool files its type before making it) stays in the list that holds it.
		if(null != typeof(GUIManager).GetMethod("GetPoolList").MakeGenericMethod(GetType()).Invoke(GSingletonMono<GUIManager>.Inst, null))
		{
			return;
		}
		GSingletonMono<GUIManager>.Inst.Add(this);
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}

	public virtual void OnLocalize()
	{
	}

	public void Show()
	{
		Show(true, E_SHOW_TYPE.Hide);
	}

	/// <summary>
	/// Shows (activates) or hides (deactivates) the panel. isShow and isUsed follow IsShow.
	/// </summary>
	public virtual void Show(bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide)
	{
		m_IsShow = IsShow;
		m_IsUsed = IsShow;

		if(E_SHOW_TYPE.Destroy == eType)
		{
			m_nLoadLevel = SceneManager.GetActiveScene().buildIndex;
			GSingletonMono<GUIManager>.Inst.AddDestroyUI(this);
		}

		gameObject.SetActive(IsShow);
	}
}
