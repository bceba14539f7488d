using UnityEngine;
using System.Collections;

/// <summary>
/// Google Play licence check (LVL). Create keeps the public key and the checker's jar path; Process
/// asks the licence server and reports the answer.
/// </summary>
public class GLVLCheckManager : GSingletonMono<GLVLCheckManager>
{
	public delegate void funcCheck(bool error);

	string m_strPublicKey = string.Empty;
	string m_strJarPath = string.Empty;

	funcCheck m_onCallbackCheck;

	private bool m_IsEnabled = false ;
	/// <summary>
	/// True once the server has answered that the app is licensed.
	/// </summary>
	public bool isEnabled { get { return m_IsEnabled; } }

	public static GLVLCheckManager Create(string _publicKey, string _jarPath)
	{
		GLVLCheckManager inst = Inst;
		inst.m_strPublicKey = _publicKey;
		inst.m_strJarPath = _jarPath;
		return inst;
	}

	/// <summary>
	/// error is true unless the server answered licensed.
	/// </summary>
	public void Process(funcCheck _callback)
	{
		m_onCallbackCheck = _callback;

		Licensing.LicenseServer.Check(m_strPublicKey, m_strJarPath, OnCheckResponse);
	}

	void OnCheckResponse(Licensing.E_RESPONSE _response)
	{
		m_IsEnabled = (Licensing.E_RESPONSE.Licensed == _response);

		if(null!=m_onCallbackCheck)
		{
			funcCheck callback = m_onCallbackCheck;
			m_onCallbackCheck = null;
			callback(false == m_IsEnabled);
		}
	}
}
