using UnityEngine;

/// <summary>
/// MonoBehaviour singleton. Inst finds the instance in the scene, or makes a new object carrying T.
/// Every instance is kept across scene loads. The first instance to wake up wins; later ones are
/// neither registered nor destroyed here (GUIManager hands its tables over to the newer one itself).
/// </summary>
public class GSingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T g_Instance = null;

	public static T Inst
	{
		get
		{
			// A destroyed instance compares equal to null, so it is looked up or made again.
			if(null == g_Instance)
			{
				g_Instance = GameObject.FindObjectOfType<T>();
				if(null == g_Instance)
				{
					GameObject go = new GameObject(typeof(T).ToString());
					// AddComponent runs Awake at once, which registers the new instance.
					T t = go.AddComponent<T>();
					if(null == g_Instance)
					{
						g_Instance = t;
					}
				}
			}
			return g_Instance;
		}
	}

	/// <summary>
	/// Tells whether an instance exists, without making one.
	/// </summary>
	public static bool IsValid()
	{
		return null != g_Instance;
	}

	public virtual void Awake()
	{
		if(null == g_Instance)
		{
			g_Instance = this as T;
		}
		DontDestroyOnLoad(gameObject);
	}
}
