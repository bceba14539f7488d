using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of objects made from Resources prefabs, kept per path. Remove hides an object and keeps it
/// for the next Add of the same path; Destroy drops everything.
/// </summary>
public class GGameObjectPoolManager
{
	Dictionary<string, List<GameObject>>	m_hashFree	= new Dictionary<string, List<GameObject>>();
	Dictionary<GameObject, string>			m_hashUsed	= new Dictionary<GameObject, string>();

	/// <summary>
	/// Gives a kept object of that path, or a new copy of the prefab, under tmParent and active or
	/// not as asked. Null when the path has no prefab.
	/// </summary>
	public GameObject Add(string strPath, bool IsActive, Transform tmParent)
	{
		if(string.IsNullOrEmpty(strPath))
		{
			return null;
		}

		GameObject go = null;
		List<GameObject> listFree = null;
		if(m_hashFree.TryGetValue(strPath, out listFree))
		{
			// Kept objects destroyed along with a scene compare equal to null and are skipped.
			while(null == go && 0 < listFree.Count)
			{
				go = listFree[listFree.Count - 1];
				listFree.RemoveAt(listFree.Count - 1);
			}
		}

		if(null == go)
		{
			Object prefab = Resources.Load(strPath);
			if(null == prefab)
			{
				return null;
			}
			go = Object.Instantiate(prefab) as GameObject;
		}

		go.transform.parent = tmParent;
		go.SetActive(IsActive);
		m_hashUsed[go] = strPath;

		return go;
	}

	/// <summary>
	/// Hides the object and parks it under tmParent (where it is, when null) until the next Add.
	/// </summary>
	public void Remove(GameObject go, Transform tmParent = null)
	{
		if(null == go)
		{
			return;
		}

		go.SetActive(false);
		if(null != tmParent)
		{
			go.transform.parent = tmParent;
		}

		// Only objects this pool gave out are kept, each once.
		string strPath = null;
		if(false == m_hashUsed.TryGetValue(go, out strPath))
		{
			return;
		}
		m_hashUsed.Remove(go);

		List<GameObject> listFree = null;
		if(false == m_hashFree.TryGetValue(strPath, out listFree))
		{
			listFree = new List<GameObject>();
			m_hashFree.Add(strPath, listFree);
		}
		listFree.Add(go);
	}

	/// <summary>
	/// Destroys every object of the pool, kept or given out.
	/// </summary>
	public void Destroy()
	{
		foreach(KeyValuePair<string, List<GameObject>> it in m_hashFree)
		{
			for(int i = 0; i < it.Value.Count; ++i)
			{
				if(null != it.Value[i])
				{
					Object.Destroy(it.Value[i]);
				}
			}
		}
		foreach(KeyValuePair<GameObject, string> it in m_hashUsed)
		{
			if(null != it.Key)
			{
				Object.Destroy(it.Key);
			}
		}

		m_hashFree.Clear();
		m_hashUsed.Clear();
	}
}
