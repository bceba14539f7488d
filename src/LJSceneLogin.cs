/*
 * Runs the login scene by counting async tasks: each task started raises m_nMaxComplete and each
 * callback raises m_nCompleteCount. Update moves to SceneLobby once at least one task has started,
 * all have finished, delay seconds have passed, and LJStorage is no longer waiting. OnInitSDK runs
 * 0.02 s after Start and starts the game-service login, plus billing init when the license check
 * was enabled at Start. The login callback loads storage, queues the achievement loads on success,
 * and when the check was off at Start, runs it and then initializes billing.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class LJSceneLogin : MonoBehaviour
{
	public float delay;

	private float m_fTime;

	/// <summary>
	/// Pending-task counters. Every increment of the maximum is matched by a callback that raises
	/// the completed count.
	/// </summary>
	private int m_nCompleteCount;
	private int m_nMaxComplete;

	bool m_IsLVLEnable;

	void Start()
	{
		GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";
		GSingletonMono<GUIManager>.Inst.Get<LJUITitle>().Show(true, GUIBase.E_SHOW_TYPE.Destroy);
		GSingletonMono<LJUserManager>.Inst.Release();

		GSingletonMono<LJStorage>.Inst.isEnabled = false;
		GSingletonMono<LJStorage>.Inst.wait = true;

		// A snapshot taken at Start; it decides whether billing starts at once or only after the
		// license check.
		m_IsLVLEnable = GLVLCheckManager.Inst.isEnabled;

        Invoke("OnInitSDK", 0.02f);

        if (GSingletonMono<LJUserManager>.Inst.bFirstTimeLogin == false)
        {
            GSingletonMono<GIgawManager>.Inst.firstTimeExperience("Login");
            GSingletonMono<LJUserManager>.Inst.bFirstTimeLogin = true;
        }
	}

	public void Update()
	{
		m_fTime += Time.deltaTime;
        // The 0 < max check prevents a move while nothing has started yet. Example with a
        // successful login and the check off: max = 1 + 2 + 1 + 1 = 5, matched by completions from
        // login, two achievement loads, the check and billing.
        if (0 < m_nMaxComplete && m_nMaxComplete <= m_nCompleteCount)
        {
            if (delay <= m_fTime)
            {
                if (false == GSingletonMono<LJStorage>.Inst.wait)
                {
                    // Disabled first so the scene change is requested only once.
                    enabled = false;

                    GChangeScene.Run("SceneLobby");
                }
            }
        }
	}

	private void OnInitSDK()
	{
		++m_nMaxComplete;

		if (false == GSingletonMono<VELROBEXGameServicesManager>.Inst.authenticated)
		{
			GSingletonMono<VELROBEXGameServicesManager>.Inst.Login(OnGameServiceLoginCB, 10.0f);
		}
		else
		{
			// Already signed in (back in this scene in the same session): the login's own steps
			// still run, so storage loads and this task counts as done.
			OnGameServiceLoginCB(true, null);
		}

		// With the license check already enabled, billing starts here with a 3 s timeout.
		if (true == m_IsLVLEnable)
		{
			++m_nMaxComplete;
			GSingletonMono<VELROBEXBillingManager>.Inst.Init(OnBillingInitCB, 3.0f);
		}

        // Profile and friend loads run with null callbacks and are not counted as pending tasks.
        if (GSingletonMono<GFaceBookManager>.Inst.connected)
        {
            GSingletonMono<GFaceBookManager>.Inst.GetMyInfo(null);
            GSingletonMono<GFaceBookManager>.Inst.LoadFriend(null);
        }
	}

	public void OnBillingInitCB(bool success)
	{
		++m_nCompleteCount;
	}

	public void OnGameServiceLoginCB(bool success, string error)
	{
		if (string.IsNullOrEmpty(error) == false)
		{
			Debug.LogError("OnGameServiceLoginCB: " + error);
		}

		// Storage loads whether or not the login succeeded.
		GSingletonMono<LJStorage>.Inst.Load();

		if (success)
		{
			++m_nMaxComplete;
			GSingletonMono<VELROBEXGameServicesManager>.Inst.LoadAchievements(OnGameServiceCB);

			++m_nMaxComplete;
			GSingletonMono<VELROBEXGameServicesManager>.Inst.LoadAchievementDescriptions(OnGameServiceCB);

            if (GSingletonMono<LJUserManager>.Inst.bFirstTimeGameServiceLogin == false)
            {
                GSingletonMono<GIgawManager>.Inst.firstTimeExperience("GameServiceLogin");
                GSingletonMono<LJUserManager>.Inst.bFirstTimeGameServiceLogin = true;
            }
		}

		// When the check was off at Start, it is counted here. It is handled right away if it has
		// become enabled since; otherwise Process calls back.
		if (false == m_IsLVLEnable)
		{
			++m_nMaxComplete;

			if (GLVLCheckManager.Inst.isEnabled)
			{
				OnLVLCheckCB(false);
			}
			else
			{
				GLVLCheckManager.Inst.Process(OnLVLCheckCB);
			}
		}

		++m_nCompleteCount;
	}

	public void OnGameServiceCB(bool error)
	{
		++m_nCompleteCount;
	}

	/// <summary>
	/// Counts billing init as a new task before marking the license check done, so the totals never
	/// match too early.
	/// </summary>
	private void OnLVLCheckCB(bool error)
	{
		++m_nMaxComplete;
		GSingletonMono<VELROBEXBillingManager>.Inst.Reset();
		GSingletonMono<VELROBEXBillingManager>.Inst.Init(OnBillingInitCB, 3.0f);

		++m_nCompleteCount;
	}

	/// <summary>
	/// Logs in again with a 0.0 timeout and goes through the same callback path.
	/// </summary>
	private void OnMessageBoxGPGSYes()
	{
		GSingletonMono<VELROBEXGameServicesManager>.Inst.Login(OnGameServiceLoginCB, 0.0f);
	}

	/// <summary>
	/// Declining login still loads storage and counts the login task as done.
	/// </summary>
	private void OnMessageBoxGPGSNo()
	{
		GSingletonMono<LJStorage>.Inst.Load();

		++m_nCompleteCount;
	}
}
