/*
 * Prepares a stage before switching scenes, based on the static state set before this scene
 * starts. In the Temp branch it releases the in-game managers and changes to the target scene on
 * the next frame. In the Loading branch it shows a loading UI and runs a coroutine that creates
 * instances of every background, wall, ground, ground mark, obstacle, bullet, item and effect
 * prefab named in the CSV tables. Each new object is muted and collected, then passed to LJMap's
 * pool or to GParticleManager for removal. Work is spread over frames with yield return null, and
 * the scene change waits until at least loadingTime seconds have passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

public class LJSceneLoading : MonoBehaviour
{
	/// <summary>
	/// Target scene name, read by both OnRun and OnLoading; it and state must be set before this
	/// scene's Start runs.
	/// </summary>
	public static string scene;
	public enum E_STATE { Loading, Temp, Total }
	/// <summary>
	/// Chooses Start's branch. Total matches no case, so Start then only destroys the character UI
	/// pool and starts no coroutine.
	/// </summary>
	public static E_STATE state;

	/// <summary>
	/// Minimum seconds from the start of OnLoading to the scene change. For example, 1.0 with 0.3 s
	/// of loading work adds a 0.7 s wait; if the work takes longer, there is no extra wait.
	/// </summary>
	public float loadingTime = 1.0f;

	/// <summary>
	/// m_listBG and the m_hash* dictionaries remove duplicate prefab names read from the CSV
	/// tables; each is cleared once its stage is done.
	/// </summary>
	List<string> m_listBG = new List<string>();
	Dictionary<string, LJCSVWall.S_Data> m_hashWall = new Dictionary<string, LJCSVWall.S_Data>();
	Dictionary<string, LJCSVGround.S_Data> m_hashGround = new Dictionary<string, LJCSVGround.S_Data>();
	Dictionary<string, LJCSVItemObject.S_Data> m_hashItem = new Dictionary<string, LJCSVItemObject.S_Data>();
	Dictionary<string, LJCSVObstacle.S_Data> m_hashObstacle = new Dictionary<string, LJCSVObstacle.S_Data>();
	Dictionary<string, LJCSVBullet.S_Data> m_hashBullet = new Dictionary<string, LJCSVBullet.S_Data>();
	List<GParticleManager.S_Data> m_listParticle = new List<GParticleManager.S_Data>();
	/// <summary>
	/// Every GameObject created for the map, passed to pool.Remove near the end of OnLoading.
	/// </summary>
	List<GameObject> m_listLoad = new List<GameObject>();
	void Start()
	{
		// Runs before either branch, so the character UI pool is gone whichever path is taken.
		LJObjCharacterUI.pool.Destroy();

		switch (state)
		{
			case E_STATE.Loading: GSingletonMono<GUIManager>.Inst.Get<LJUILoading>().Show(); StartCoroutine(OnLoading()); break;
			// Temp skips all prefab creation: it only releases these managers, shows a blank UI
			// and changes scene.
			case E_STATE.Temp: GSingletonMono<LJBuffManager>.Inst.Release(); GSingletonMono<LJStageManager>.Inst.Release(); GSingletonMono<LJMap>.Inst.Release();
                               GSingletonMono<GParticleManager>.Inst.Release();
                               GSingletonMono<GUIManager>.Inst.Get<LJUIBlank>().Show();
                               StartCoroutine(OnRun()); break;
		}
	}

    /// <summary>
    /// Stops every AudioSource on the object and its children, so sounds started when an instance
    /// is created do not play during loading.
    /// </summary>
    void _StopSound(GameObject go)
    {
        AudioSource[] aComponents = go.GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < aComponents.Length; ++i)
        {
            aComponents[i].Stop();
        }
    }

	/// <summary>
	/// Delays the scene change by one frame, so it runs after Start has returned rather than inside
	/// it.
	/// </summary>
	IEnumerator OnRun()
	{
		yield return null;
		GChangeScene.Run(scene);
	}

	IEnumerator OnLoading()
	{
		float fOldTime = Time.time;

		// Hides all in-game and result UIs before any objects are created.
		GSingletonMono<GUIManager>.Inst.Get<LJUITextBalloon>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextCoins>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextFever>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextFly>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextGhost>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextMagnet>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextMegaJump>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextReady>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextRevival>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextShield>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextSpeedUp>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUITextSuperJump>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIIngameRank>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIPauseCount>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIRelay>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIResult>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIResultNewRecord>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIResultRandomBox>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIResultRankChange>().Show(false, GUIBase.E_SHOW_TYPE.Hide);
		GSingletonMono<GUIManager>.Inst.Get<LJUIRival>().Show(false, GUIBase.E_SHOW_TYPE.Hide);

		//----------------------------------------------------------------------------------------
		// 인게임
		//----------------------------------------------------------------------------------------
		yield return null;
		// Turns off LJMap's per-frame updates; nothing in this class turns them back on.
		GSingletonMono<LJMap>.Inst.enabled = false;
		// Collects each distinct, non-empty background name across all map rows. The list lookup
		// is linear, which keeps the first-seen order.
		foreach (KeyValuePair<int, List<LJCSVMap.S_Data>> it in GSingleton<LJCSVManager>.Inst.map.hashData)
		{
			int i = 0;
			int iMax = it.Value.Count;
			for (; i < iMax; ++i)
			{
				if (string.IsNullOrEmpty(it.Value[i].strBG)) continue;
				if (!m_listBG.Contains(it.Value[i].strBG))
				{
					m_listBG.Add(it.Value[i].strBG);
				}
			}
		}

		{
			int i = 0, iMax = m_listBG.Count;
			while (i < iMax)
			{
				// Each background is created for variant indices 0 and 1; a null result is skipped
				// and not counted.
				for (int j = 0; j < 2; ++j)
				{
					LJMapBG obj = LJMapBG.Create(m_listBG[i], j);
					if (null != obj)
					{
						obj.enabled = false;
                        _StopSound(obj.gameObject);
						m_listLoad.Add(obj.gameObject);
					}
				}

				++i;
			}
		}

		m_listBG.Clear();

		yield return null;

		// Keys by strPrefab, so when several rows share a prefab, only the first row seen is kept.
		foreach (KeyValuePair<int, LJCSVWall.S_Data> it in GSingleton<LJCSVManager>.Inst.wall.hashData)
		{
			if (!m_hashWall.ContainsKey(it.Value.strPrefab))
			{
				m_hashWall.Add(it.Value.strPrefab, it.Value);
			}
		}

		foreach (KeyValuePair<string, LJCSVWall.S_Data> it in m_hashWall)
		{
			// Themed prefabs are created for variants 0 and 1, plain ones for 0 only, five copies
			// each: a themed wall yields 10 objects and a plain wall yields 5.
			int nLoop = it.Value.IsTheme ? 2 : 1;
			for (int j = 0; j < nLoop; ++j)
			{
				int nCount = 0;
				while (nCount < 5)
				{
					LJObjMapWall obj = LJObjMapWall.Create(it.Value.strPrefab, it.Value.IsTheme, j, true);
					if (null != obj)
					{
						obj.enabled = false;
                        _StopSound(obj.gameObject);
						m_listLoad.Add(obj.gameObject);
					}

					++nCount;
				}
			}
		}

		m_hashWall.Clear();

		yield return null;

		foreach (KeyValuePair<int, LJCSVGround.S_Data> it in GSingleton<LJCSVManager>.Inst.ground.hashData)
		{
			if (!m_hashGround.ContainsKey(it.Value.strPrefab))
			{
				m_hashGround.Add(it.Value.strPrefab, it.Value);
			}
		}

		foreach (KeyValuePair<string, LJCSVGround.S_Data> it in m_hashGround)
		{
			// Same scheme as walls but with eight copies: 16 objects for a themed ground and 8 for
			// a plain one.
			int nLoop = it.Value.IsTheme ? 2 : 1;
			for (int j = 0; j < nLoop; ++j)
			{
				int nCount = 0;
				while (nCount < 8)
				{
					LJObjMapGround obj = LJObjMapGround.Create(it.Value.strPrefab, it.Value.IsTheme, j, true);
					if (null != obj)
					{
						obj.enabled = false;
                        _StopSound(obj.gameObject);
						m_listLoad.Add(obj.gameObject);
					}

					++nCount;
				}
			}
		}

		m_hashGround.Clear();

		{
			// Five ground marks are created with LJMap's tmCache and added without a null check.
			int nCount = 0;
			while (nCount < 5)
			{
				m_listLoad.Add(LJMapGroundMark.Create(GSingletonMono<LJMap>.Inst.tmCache).gameObject);

				++nCount;
			}
		}

		yield return null;

		foreach (KeyValuePair<int, LJCSVObstacle.S_Data> it in GSingleton<LJCSVManager>.Inst.obstacle.hashData)
		{
			if (!m_hashObstacle.ContainsKey(it.Value.strPrefab))
			{
				m_hashObstacle.Add(it.Value.strPrefab, it.Value);
			}
		}

		foreach (KeyValuePair<string, LJCSVObstacle.S_Data> it in m_hashObstacle)
		{
			int nCount = 0;
			while (nCount < 5)
			{
				// Five copies per obstacle prefab. Destroy(obj) removes only the LJObjObstacle
				// component, so the GameObject kept in m_listLoad survives without it.
				LJObjObstacle obj = LJObjObstacle.Create(it.Value, true);
				if (null != obj)
				{
                    _StopSound(obj.gameObject);
					m_listLoad.Add(obj.gameObject);

					Destroy(obj);
				}

				++nCount;
			}
		}

		m_hashObstacle.Clear();

		yield return null;

		foreach (KeyValuePair<int, LJCSVBullet.S_Data> it in GSingleton<LJCSVManager>.Inst.bullet.hashData)
		{
			if (!m_hashBullet.ContainsKey(it.Value.strPrefab))
			{
				m_hashBullet.Add(it.Value.strPrefab, it.Value);
			}
		}

        // An empty obstacle record, passed to every bullet Create call as a required argument.
        LJCSVObstacle.S_Data stCSVObstacle = new LJCSVObstacle.S_Data();

		foreach (KeyValuePair<string, LJCSVBullet.S_Data> it in m_hashBullet)
		{
			int nCount = 0;
			// Four copies per bullet prefab; the bullet component is removed the same way as for
			// obstacles.
			while (nCount < 4)
			{
                LJObjObstacleBullet obj = LJObjObstacleBullet.Create(it.Value, Vector3.zero, Vector3.forward, stCSVObstacle, 0);
				if (null != obj)
				{
                    _StopSound(obj.gameObject);
					m_listLoad.Add(obj.gameObject);

					Destroy(obj);
				}

				++nCount;
			}
		}

		m_hashBullet.Clear();

		yield return null;

		foreach (KeyValuePair<int, LJCSVItemObject.S_Data> it in GSingleton<LJCSVManager>.Inst.itemObject.hashData)
		{
			if (!m_hashItem.ContainsKey(it.Value.strPrefab))
			{
				m_hashItem.Add(it.Value.strPrefab, it.Value);
			}
		}

		foreach (KeyValuePair<string, LJCSVItemObject.S_Data> it in m_hashItem)
		{
			// Copies per item type: 1 for RandomBox, 2 for Fruit and 10 for any other type. Items
			// are created by the nID of the first row seen with that prefab.
			int nLoop = 0;
			switch (it.Value.eType)
			{
				case LJCSVItemObject.E_TYPE.RandomBox: nLoop = 1; break;
				case LJCSVItemObject.E_TYPE.Fruit: nLoop = 2; break;
				default: nLoop = 10; break;
			}
			int nCount = 0;
			while (nCount < nLoop)
			{
				LJObjItem obj = LJObjItem.Create(it.Value.nID, 0, Vector3.zero, Vector3.zero);
				if (null != obj)
				{
					obj.enabled = false;
                    _StopSound(obj.gameObject);
					m_listLoad.Add(obj.gameObject);
				}
				++nCount;
			}
		}
		m_hashItem.Clear();

		//----------------------------------------------------------------------------------
		// 이펙트
		//----------------------------------------------------------------------------------
		yield return null;
		// Loads every asset under Resources/Prefabs/Effect and registers each one with the
		// particle manager by its path, using tmCache.
		Object[] effect = Resources.LoadAll("Prefabs/Effect");
		for (int i = 0; i < effect.Length; ++i)
		{
			GParticleManager.S_Data stParticle = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/" + effect[i].name, GSingletonMono<LJMap>.Inst.tmCache);
            _StopSound(stParticle.go);
			m_listParticle.Add(stParticle);
		}

		//----------------------------------------------------------------------------------
		// 씬 데이터 삭제
		//----------------------------------------------------------------------------------
		yield return null;
		{
			int i = 0;
			int iMax = m_listLoad.Count;
			while (i < iMax)
			{
				// Every collected object is handed to LJMap's pool with tmCache, in creation
				// order.
				GSingletonMono<LJMap>.Inst.pool.Remove(m_listLoad[i], GSingletonMono<LJMap>.Inst.tmCache);

				++i;
			}
		}

		yield return null;
		{
			int i = 0;
			int iMax = m_listParticle.Count;
			while (i < iMax)
			{
				// Effect entries are removed only after all map objects have gone through the
				// pool, one frame later.
				GSingletonMono<GParticleManager>.Inst.Remove(m_listParticle[i]);

				++i;
			}
		}

		m_listParticle.Clear();

		yield return null;

		// These run after all creation and removal, followed by GGC.gc.
		GSingletonMono<LJStageManager>.Inst.MakeRandomBoxTable();
		GSingletonMono<LJUserManager>.Inst.SetRank();
        GGC.gc();

		yield return null;

		// Time already spent is measured from fOldTime. For example, loadingTime 1.0 and 1.4 s
		// elapsed gives -0.4, so no wait is added.
		float fLeftTime = loadingTime - (Time.time - fOldTime);
		if (0 < fLeftTime)
		{
			yield return new WaitForSeconds(fLeftTime);
		}

		// The final scene change is asynchronous, unlike the direct Run used in OnRun.
		GChangeScene.RunAsync(scene);
		yield return null;
	}
}
