using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effect pool keyed by Resources path. Effects that have finished playing are taken back every
/// frame, so effects that were added and left alone (or detached) need no Remove.
/// </summary>
public class GParticleManager : GSingletonMono<GParticleManager>
{
	public class S_Data
	{
		public GameObject go;
		internal string strPath;
		internal ParticleSystem[] arParticle;
		internal bool IsRemoved = false;

		/// <summary>
		/// True while any particle system of the effect is still playing.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				if(null == go)
				{
					return false;
				}
				for(int i = 0; i < arParticle.Length; ++i)
				{
					if(null != arParticle[i] && arParticle[i].isPlaying)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Advances the effect by hand, for when game time is stopped.
		/// </summary>
		public void Update(float fDeltaTime)
		{
			for(int i = 0; i < arParticle.Length; ++i)
			{
				if(null != arParticle[i])
				{
					arParticle[i].Simulate(fDeltaTime, true, false);
				}
			}
		}
	}

	Dictionary<string, Object> m_hashPrefab = new Dictionary<string, Object>();
	Dictionary<string, List<GameObject>> m_hashPool = new Dictionary<string, List<GameObject>>();
	List<S_Data> m_listPlay = new List<S_Data>();
	Transform m_tmCache = null;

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

	/// <summary>
	/// Plays the effect at strPath under tmParent. With no prefab at that path, an empty object
	/// named after the path stands in for it (it has nothing to play, so it is taken back at once).
	/// </summary>
	public S_Data Add(string strPath, Transform tmParent)
	{
		GameObject go = null;

		List<GameObject> listPool = null;
		if(m_hashPool.TryGetValue(strPath, out listPool))
		{
			while(0 < listPool.Count && null == go)
			{
				go = listPool[listPool.Count - 1];
				listPool.RemoveAt(listPool.Count - 1);
			}
		}

		if(null == go)
		{
			Object objPrefab = null;
			if(!m_hashPrefab.TryGetValue(strPath, out objPrefab))
			{
				objPrefab = Resources.Load(strPath);
				m_hashPrefab.Add(strPath, objPrefab);
			}

			if(null != objPrefab)
			{
				go = Instantiate(objPrefab) as GameObject;
			}
			else
			{
				go = new GameObject(strPath);
			}
			if(null == go)
			{
				return null;
			}
		}

		Transform tm = go.transform;
		tm.parent = tmParent;
		tm.localPosition = Vector3.zero;
		tm.localRotation = Quaternion.identity;
		go.SetActive(true);

		S_Data data = new S_Data();
		data.go = go;
		data.strPath = strPath;
		data.arParticle = go.GetComponentsInChildren<ParticleSystem>(true);
		for(int i = 0; i < data.arParticle.Length; ++i)
		{
			data.arParticle[i].Play();
		}
		m_listPlay.Add(data);

		return data;
	}

	/// <summary>
	/// Stops the effect and takes it back into the pool. Removing the same data twice does nothing.
	/// </summary>
	public void Remove(S_Data data)
	{
		if(null == data || data.IsRemoved)
		{
			return;
		}
		data.IsRemoved = true;
		m_listPlay.Remove(data);

		// An effect destroyed along with its parent is simply forgotten.
		if(null == data.go)
		{
			return;
		}

		data.go.SetActive(false);
		data.go.transform.parent = tmCache;

		List<GameObject> listPool = null;
		if(!m_hashPool.TryGetValue(data.strPath, out listPool))
		{
			listPool = new List<GameObject>();
			m_hashPool.Add(data.strPath, listPool);
		}
		listPool.Add(data.go);
	}

	/// <summary>
	/// Destroys every effect, playing or pooled.
	/// </summary>
	public void Release()
	{
		for(int i = 0; i < m_listPlay.Count; ++i)
		{
			m_listPlay[i].IsRemoved = true;
			if(null != m_listPlay[i].go)
			{
				Destroy(m_listPlay[i].go);
			}
		}
		m_listPlay.Clear();

		foreach(KeyValuePair<string, List<GameObject>> it in m_hashPool)
		{
			for(int i = 0; i < it.Value.Count; ++i)
			{
				if(null != it.Value[i])
				{
					Destroy(it.Value[i]);
				}
			}
		}
		m_hashPool.Clear();
	}

	void Update()
	{
		int nCnt = m_listPlay.Count;
		while(0 < nCnt)
		{
			S_Data data = m_listPlay[--nCnt];
			if(null == data.go || false == data.isPlaying)
			{
				Remove(data);
			}
		}
	}
}
