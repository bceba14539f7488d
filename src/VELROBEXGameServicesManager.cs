/*
 * Wraps the NPBinding.GameServices calls for sign-in, achievements, scores and their native
 * screens in one MonoBehaviour singleton. Most methods forward a request and relay its answer to
 * an optional callback, skipping a null one. Login is the stateful path: it keeps one pending
 * callback and may start a timer. OnLoginFinished then delivers either the real answer or the
 * timeout, whichever comes first, exactly once.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;

public class VELROBEXGameServicesManager : GSingletonMono<VELROBEXGameServicesManager>
{
	public delegate void funcLogin(bool success, string error);
	/// <summary>
	/// Note the sense: funcLoad gets true when the service returned an error message, while
	/// funcLogin and funcReport get true on success.
	/// </summary>
	public delegate void funcLoad(bool error);
	public delegate void funcUI(string error);
	public delegate void funcReport(bool success, string error);

	/// <summary>
	/// Only one sign-in callback is held, so a second Login before the first answers replaces it
	/// and the first caller hears nothing.
	/// </summary>
	funcLogin m_onCallbackLogin;

	/// <summary>
	/// Starts empty, so FindAchievement returns null until LoadAchievements has stored a result.
	/// </summary>
	Achievement[] m_arrAchievement = new Achievement[0];

	public bool authenticated { get { return NPBinding.GameServices.LocalUser.IsAuthenticated; } }
	public bool available { get { return NPBinding.GameServices.IsAvailable(); } }

	/// <summary>
	/// With a positive _timeout the callback gets (false, "timeout") if sign-in has not answered
	/// by then; 0 waits for the answer.
	/// </summary>
	public void Login(funcLogin _callback, float _timeout)
	{
		m_onCallbackLogin = _callback;
		if(0.0f < _timeout)
		{
			// The string must match the OnLoginTimeout method name, or no timeout fires.
			Invoke("OnLoginTimeout", _timeout);
		}

		NPBinding.GameServices.LocalUser.Authenticate(OnLoginFinished);
	}

	public void Logout(funcLogin _callback)
	{
		NPBinding.GameServices.LocalUser.SignOut((bool _success, string _error) =>
		{
			if(null!=_callback){ _callback(_success, _error); }
		});
	}

	public void LoadAchievements(funcLoad _callback)
	{
		NPBinding.GameServices.LoadAchievements((Achievement[] _achievements, string _error) =>
		{
			// A null array leaves the earlier list in place.
			if(null!=_achievements){ m_arrAchievement = _achievements; }
			if(null!=_callback){ _callback(false == string.IsNullOrEmpty(_error)); }
		});
	}

	public void LoadAchievementDescriptions(funcLoad _callback)
	{
		NPBinding.GameServices.LoadAchievementDescriptions((string _error) =>
		{
			if(null!=_callback){ _callback(false == string.IsNullOrEmpty(_error)); }
		});
	}

	/// <summary>
	/// Looks in the achievements loaded by LoadAchievements; null if it is not there.
	/// </summary>
	public Achievement FindAchievement(string _globalID)
	{
		for(int i=0; i<m_arrAchievement.Length; ++i)
		{
			if(m_arrAchievement[i].GlobalIdentifier == _globalID)
			{
				return m_arrAchievement[i];
			}
		}
		return null;
	}

	/// <summary>
	/// _progress runs from 0 to 1 (1 is complete); the service keeps it as a percentage.
	/// </summary>
	public void ReportProgressWithGlobalID(string _globalID, double _progress, funcReport _callback)
	{
		// For example, 0.5 is sent as 50.
		NPBinding.GameServices.ReportProgressWithGlobalID(_globalID, _progress * 100.0, (bool _success, string _error) =>
		{
			if(null!=_callback){ _callback(_success, _error); }
		});
	}

	public void ReportScoreWithGlobalID(string _globalID, int _score, funcReport _callback)
	{
		NPBinding.GameServices.ReportScoreWithGlobalID(_globalID, _score, (bool _success, string _error) =>
		{
			if(null!=_callback){ _callback(_success, _error); }
		});
	}

	public void ShowAchievementsUI(funcUI _callback)
	{
		NPBinding.GameServices.ShowAchievementsUI((string _error) =>
		{
			if(null!=_callback){ _callback(_error); }
		});
	}

	public void ShowLeaderboardUIWithGlobalID(string _globalID, eLeaderboardTimeScope _timeScope, funcUI _callback)
	{
		NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(_globalID, _timeScope, (string _error) =>
		{
			if(null!=_callback){ _callback(_error); }
		});
	}

	void OnLoginFinished(bool _success, string _error)
	{
		// Cancelling the timer, and clearing the field before the call, stops a late timeout or
		// answer from calling back a second time.
		CancelInvoke("OnLoginTimeout");

		if(null!=m_onCallbackLogin)
		{
			funcLogin callback = m_onCallbackLogin;
			m_onCallbackLogin = null;
			callback(_success, _error);
		}
	}

	void OnLoginTimeout()
	{
		OnLoginFinished(false, "timeout");
	}
}
