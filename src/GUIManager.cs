/*
 * Keeps one long-lived registry of UI screens (GUIBase components), each keyed by its type-name
 * string. AddObject registers a screen with a Resources folder, LoadObject loads one queued entry
 * per call, and Get or DuplicateUI returns the cached screen or builds one under this object's
 * transform; GetPool keeps reusable copies per type. Loaded screens are tracked so they can be
 * shown together or destroyed on a level change, and on a scene load the whole state is handed to
 * another GUIManager found in the scene, if any. The rest is static helpers for number and time
 * text, button state, label colour and localization file loading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;

[AddComponentMenu("Soltevo/UI/GUIManager")]
public class GUIManager : GSingletonMono<GUIManager>
{
	public string resPath{get;set;}
	
	/// <summary>
	/// Screens returned by Get, keyed by resID; Remove only destroys screens found here.
	/// </summary>
	Dictionary<string, GUIBase> m_hashList = new Dictionary<string, GUIBase>();
	/// <summary>
	/// Screens registered through Add, at most one per concrete type; Show and the scene handover
	/// walk this list.
	/// </summary>
	List<GUIBase> m_listLoaded = new List<GUIBase>();
	
	/// <summary>
	/// One registration: the Resources folder, the resID (file name and lookup key) and the loaded
	/// asset, which stays null until LoadObject reaches it or when loading finds nothing.
	/// </summary>
	public class UIObject
	{
		public string strPath;
		public string strResID;
		public UnityEngine.Object objectUI;
	}
	Dictionary<string, UIObject> m_hashObject = new Dictionary<string, UIObject>();
	// UI Duplicate Pool
	Dictionary<string, List<GUIBase>> m_hashDuplicate = new Dictionary<string, List<GUIBase>>();
	/// <summary>
	/// Registrations still waiting for LoadObject, consumed from the end.
	/// </summary>
	List<UIObject> m_listObject = new List<UIObject>();
	/// <summary>
	/// Screens waiting for OnPlayStep to show them, one per 0.1 s tick.
	/// </summary>
	List<GUIBase> m_listStep = new List<GUIBase>();
	/// <summary>
	/// Number of GetStepCount calls each target has had since the last reset.
	/// </summary>
	Dictionary<Transform, int> m_hashStep = new Dictionary<Transform, int>();
	/// <summary>
	/// Screens to destroy on the next scene load unless their loadLevel matches the new level.
	/// </summary>
	List<GUIBase> m_listDestroy = new List<GUIBase>();
	Dictionary<string, string> m_hashFontPath = new Dictionary<string, string>();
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
	
	void Start()
	{
	}
	//=====================================//
	// Font
	//=====================================//
	public void AddFont(string strKey, string strPath)
	{
		// Dictionary.Add throws on a key already present, so each font key can be registered only
		// once.
		m_hashFontPath.Add(strKey, strPath);
	}
	public Font GetFont(string strKey)
	{
		string strPath = string.Empty;
		// An unknown key and a path that Resources cannot load both give null.
		if(false == m_hashFontPath.TryGetValue(strKey, out strPath))
		{
			return null;
		}

		Font fnt = Resources.Load<Font>(strPath);
		if(null == fnt)
			return null;
		
		return fnt;
	}
	public int GetFontCount()
	{
		return m_hashFontPath.Count;
	}
	//=====================================//
	// Level Callback
	//=====================================//
	void OnLevelWasLoaded(int nLevel)
	{
		// Walks backwards so RemoveAt does not shift entries not yet visited; destroyed (null)
		// entries are dropped too, and Remove ignores null.
		int nCnt = m_listDestroy.Count;
		while(0 < nCnt)
		{
			GUIBase uiBase = m_listDestroy[--nCnt];
			if(null == uiBase || uiBase.loadLevel != nLevel)
			{
				this.Remove(uiBase);
				m_listDestroy.RemoveAt(nCnt);
			}
		}
		
		// Runs only on the current instance and at most once per frame: after the handover the new
		// instance is the singleton and gets the same callback, and the static frame stamp stops a
		// second handover.
		if(this == GSingletonMono<GUIManager>.g_Instance && g_nFrameCount != Time.frameCount)
		{
			// Another GUIManager here comes from the newly loaded scene; loaded screens are moved
			// under it and every collection is passed by reference, so it carries on with the same
			// state before this object is destroyed.
			GUIManager[] uiArray = GameObject.FindObjectsOfType<GUIManager>();
			for(int i=0; i<uiArray.Length; ++i)
			{
				if(uiArray[i] != this)
				{
					for(int j=0, nMax=m_listLoaded.Count; j<nMax; ++j)
					{
						m_listLoaded[j].tmCache.parent = uiArray[i].tmCache;
					}
					uiArray[i].resPath = this.resPath;
					uiArray[i].m_hashList = this.m_hashList;
					uiArray[i].m_listLoaded = this.m_listLoaded;
					uiArray[i].m_hashObject = this.m_hashObject;
					uiArray[i].m_hashDuplicate = this.m_hashDuplicate;
					uiArray[i].m_listObject = this.m_listObject;
					uiArray[i].m_listStep = this.m_listStep;
					uiArray[i].m_hashStep = this.m_hashStep;
					uiArray[i].m_listDestroy = this.m_listDestroy;
					uiArray[i].m_hashFontPath = this.m_hashFontPath;
					
					GameObject.Destroy(this.gameObject);
					g_Instance = uiArray[i];
					break;
				}
			}
			
			g_nFrameCount = Time.frameCount;
		}
	}
	/// <summary>
	/// Static so the guard holds across the old and the new instance.
	/// </summary>
	static int g_nFrameCount = 0;
	//=====================================//
	// Pool Step => List Story
	//=====================================//
	void OnPlayStep()
	{
		// Shows the oldest queued screen each tick and stops repeating once a tick finds the queue
		// empty.
		if(0 < m_listStep.Count)
		{
			m_listStep[0].Show(true, GUIBase.E_SHOW_TYPE.Hide);
			m_listStep.RemoveAt(0);
		}
		else
		{
			CancelInvoke("OnPlayStep");
		}		
	}
	void OnResetStep()
	{
		m_hashStep.Clear();
	}
	/// <summary>
	/// Counts calls per target within a burst: the first call sets 1 and each later one adds 1, and
	/// every call moves the reset one second further out, so three quick calls return 1, 2 and 3
	/// and a call more than 1 s after the previous one starts again at 1. Only repeat calls can
	/// queue the screen, and the repeating timer starts only when the queue is empty.
	/// </summary>
	public int GetStepCount(Transform tmTarget, GUIBase ui, bool IsAddList)
	{
		if(m_hashStep.ContainsKey(tmTarget))
		{
			++m_hashStep[tmTarget];
			
			if(IsAddList)
			{
				if(0 == m_listStep.Count)
				{
					InvokeRepeating("OnPlayStep", 0.1f, 0.1f);
				}
				m_listStep.Add(ui);
			}
		}
		else
		{
			m_hashStep[tmTarget] = 1;
		}
		
		CancelInvoke("OnResetStep");
		Invoke("OnResetStep",1.0f);
		
		return m_hashStep[tmTarget];
	}
	//=====================================//
	// Load & Add List
	//===================================== //
	public void AddObject(string strPath, string strResID)
	{
		UIObject uiObject = null;
		// The first registration of a resID wins; later calls, even with another path, are ignored
		// and queue nothing.
		if(m_hashObject.TryGetValue(strResID, out uiObject)) 
		{
			return;
		}
		
		uiObject = new UIObject();
		uiObject.strPath = strPath;
		uiObject.strResID = strResID;
		
		m_hashObject.Add(strResID, uiObject);
		m_listObject.Add(uiObject);
	}
	/// <summary>
	/// Loads only the most recently queued registration per call, from path/resID, and reports
	/// whether any are still pending, so a caller can repeat until false: with three pending it
	/// returns true, true, false. An empty queue gives false.
	/// </summary>
	public bool LoadObject()
	{
		int nCount = m_listObject.Count-1;
		if(0 <= nCount)
		{
			UIObject uiObject = m_listObject[nCount];
			string strPath = uiObject.strPath +"/"+ uiObject.strResID;
			uiObject.objectUI = Resources.Load(strPath);
			m_listObject.RemoveAt(nCount);
		}

		// true or false Load
		return 0 < m_listObject.Count;
	}

	public T GetLoad<T>() where T : GUIBase
	{
		// The key is the full type name, so the prefab in the folder must carry that name.
		string strResID = typeof(T).ToString();
		
		AddObject(resPath, strResID);
		LoadObject();
		
		return Get<T>(strResID);
	}
	public T GetLoad<T>(string strPath) where T : GUIBase
	{
		string strResID = typeof(T).ToString();
		
		AddObject(strPath, strResID);
		LoadObject();
		
		return Get<T>(strResID);
	}

	public T Get<T>() where T : GUIBase
	{
		string strResID = typeof(T).ToString();
		return Get<T>(strResID);
	}

	public T Get<T>(string strResID) where T : GUIBase
	{
		GUIBase uiBase = null;
		// Lookup order: cache, then any live instance of T, then a new copy; only a found or built
		// screen is cached, so a miss is retried on the next call.
		if(!m_hashList.TryGetValue(strResID, out uiBase))
		{
			uiBase = GameObject.FindObjectOfType<T>();
			
			if(null == uiBase) 
			{
				uiBase = DuplicateUI<T>(strResID);
			}
			if(null != uiBase)
			{
				m_hashList.Add(strResID, uiBase);
			}
		}
		return (T)uiBase;
	}
	//=====================================//
	// Duplicate
	//===================================== //
	public T DuplicateUI<T>(string strResID) where T : GUIBase
	{
		// Is Pre Defined.
		UIObject uiObject = null;
		if(m_hashObject.TryGetValue(strResID, out uiObject)) 
		{
			GameObject go = null;
			Transform tm = null;
			// With no asset (not loaded yet or not found), an empty GameObject carrying T is made
			// instead.
			if(null == uiObject.objectUI)
			{
				go = new GameObject(strResID);
				go.AddComponent<T>();
			}
			else
			{
				go = Instantiate(uiObject.objectUI) as GameObject;
				go.name = strResID;  
			}
			
			tm = go.transform;
			// Built screens sit under the manager with a reset local transform and its layer, and
			// start inactive, so callers must show them.
			tm.parent = this.tmCache;
			tm.localPosition = Vector3.zero;
			tm.localRotation = Quaternion.identity;
			tm.localScale = Vector3.one;
			
			go.layer = gameObject.layer;
			
			go.SetActive(false);
			
			// Null when the prefab has no T component.
			return go.GetComponent<T>();
		}
		else if(!string.IsNullOrEmpty(resPath))
		{
			// An unregistered resID is registered under resPath and loaded, so the recursive call
			// takes the first branch; without a resPath, null is returned.
			AddObject(resPath, strResID);
			LoadObject();
						
			return DuplicateUI<T>(strResID);
		}
		return null;
	}
	//=====================================//
	// Duplicate Pool
	//===================================== //
	public T GetPool<T>(bool IsShow = true, GUIBase.E_SHOW_TYPE eType =  GUIBase.E_SHOW_TYPE.Default) where T : GUIBase
	{
		string strResID = typeof(T).ToString();
		List<GUIBase> listPool = null;
		// Each screen type has its own pool list, created on first request.
		if(!m_hashDuplicate.TryGetValue(strResID, out listPool))
		{
			listPool = new List<GUIBase>();
			m_hashDuplicate.Add(strResID, listPool);
		}
		
		int nCnt = listPool.Count;
		// Scans from the end, dropping destroyed entries, and hands out the first copy not marked
		// in use.
		while(0 < nCnt)
		{
			GUIBase uiBase = listPool[--nCnt];
			if(null == uiBase)
			{
				listPool.RemoveAt(nCnt);
			}
			else if(false == uiBase.isUsed)
			{
				uiBase.isUsed = true;
				uiBase.Show(IsShow, eType);				
				return (T)uiBase;
			}
		}
		
		// No Unused uiBase, Duplicate new
		T t = DuplicateUI<T>(strResID);
		if(null != t)
		{
			listPool.Add(t);
			t.Show(IsShow, eType);
		}
		
		return t;
	}
	public List<GUIBase> GetPoolList<T>() where T : GUIBase
	{
		string strResID = typeof(T).ToString();
		
		List<GUIBase> listUI = null;
		// Null when GetPool has never been called for T.
		if(m_hashDuplicate.TryGetValue(strResID, out listUI))
		{
			return listUI;
		}
		return listUI;
	}
	//=====================================//
	// Add / Remove / ShowAll
	//===================================== //
	public void Add(GUIBase uiBase)
	{
		// Re-adding the same instance does nothing; another instance of a type already listed is
		// not added, and is destroyed unless its resID has a pool, since pooled copies share a
		// type.
		for(int i=0, nMax=m_listLoaded.Count; i<nMax; ++i)
		{
			if(m_listLoaded[i] == uiBase)
			{
				// Already Added
				return;
			}
			else if(m_listLoaded[i].GetType() == uiBase.GetType())
			{
				// Never Use
				if(false == m_hashDuplicate.ContainsKey(uiBase.resID))
					GameObject.Destroy(uiBase.gameObject);
				return;
			}
		}
		m_listLoaded.Add(uiBase);
	}
	public void Remove<T>() where T : GUIBase
	{
		string strResID = typeof(T).ToString();
		Remove(strResID);
	}
	public void Remove(GUIBase uiBase)
	{
		if(null == uiBase)
		{
			return;
		}
		Remove(uiBase.resID);
	}
	public void Remove(string strResID)
	{
		GUIBase uiBase = null;
		// Only screens cached by Get are removed; the GameObject is destroyed as well as dropped
		// from both collections.
		if(m_hashList.TryGetValue(strResID, out uiBase))
		{
			m_hashList.Remove(strResID);
			m_listLoaded.Remove(uiBase);
			GameObject.Destroy(uiBase.gameObject);
		}
	}
	public void Show(bool IsShow)
	{
		for(int i=0, nMax=m_listLoaded.Count; i<nMax; ++i)
		{
			m_listLoaded[i].Show(IsShow, GUIBase.E_SHOW_TYPE.Hide);
		}
	}
	//=====================================//
	// List Destroy => Level Change
	//===================================== //
	public void AddDestroyUI(GUIBase uiBase)
	{
		if(!m_listDestroy.Contains(uiBase))
		{
			m_listDestroy.Add(uiBase);
		}
	}
	public void RemoveDestroyUI(GUIBase uiBase)
	{
		m_listDestroy.Remove(uiBase);
	}
	
	//=====================================//
	// Static Function
	//===================================== //
	public static string NumberFormat(int value)
	{
		// N0 is culture-dependent with group separators and no decimals, so 1234567 gives
		// 1,234,567 in an English culture; N for floats uses the culture's default decimals, so
		// 1234.5 gives 1,234.50.
		return value.ToString("N0");
	}
	public static string NumberFormat(float value)
	{
		return value.ToString("N");
	}
	
	public static string TimeToString(float fTime)
	{
		// Floors first, so 59.9 seconds shows as 00:59.
		return TimeToString(Mathf.FloorToInt(fTime));
	}
	public static string TimeToString(int nTime)
	{
		// Minutes are not wrapped into hours: 125 gives 02:05 and 3725 gives 62:05.
		int nSec = nTime % 60;
		int nMin = nTime / 60;
		return string.Format("{0:D2}:{1:D2}", nMin, nSec);
	}
	
	public static void EnableButton(UIButton button, bool IsEnable)
	{
		// Acts only when the state changes, then sets the matching visual state.
		if(button.enabled != IsEnable)
		{
			button.enabled = IsEnable;
			button.SetState(IsEnable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
	}
	
	//=====================================//
	// Localization
	//===================================== //
	public static void SetLocalizationPath(string strPath)
	{
		g_strLocalizationPath = strPath; 
		// Installs LoadFunction as the localization loader so its files come from Resources under
		// this folder.
		Localization.loadFunction = new Localization.LoadFunction(LoadFunction);
	}
	static string g_strLocalizationPath = string.Empty;
	public static byte[] LoadFunction(string path)
	{
		// Returns the raw bytes of the text asset at folder/path, or null when none exists.
		TextAsset asset = Resources.Load<TextAsset>(g_strLocalizationPath +"/"+ path);
		if(null != asset)
			return asset.bytes;
		
		return null;
	}
	
	public static void TextColorRedGreen(UILabel lb, int value1, int value2)
	{
		// Red when value1 is below value2; equal values count as green.
		if(value1 < value2)
		{
			lb.color = Color.red;
		}
		else
		{
			lb.color = Color.green;
		}
	}
}
