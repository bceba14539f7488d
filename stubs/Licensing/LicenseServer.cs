// Stand-in for the Google Play licence server (LVL): it always refuses.
using System;

namespace Licensing
{
	public enum E_RESPONSE
	{
		Licensed,
		NotLicensed,
	}

	public static class LicenseServer
	{
		public static void Check(string publicKey, string jarPath, Action<E_RESPONSE> onAnswer)
		{
			UnityEngine.Debug.Log("LicenseServer: not licensed");
			if (null != onAnswer) { onAnswer(E_RESPONSE.NotLicensed); }
		}
	}
}
