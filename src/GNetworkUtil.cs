/*
 * Reads the device's connectivity state from a static Java class through AndroidJavaClass. On any
 * other platform it makes no Java call and returns the default value, so getConnectivityStatus
 * gives None there.
 */
using UnityEngine;

public class GNetworkUtil
{
	const string SDK_JAVA_CLASS = "com.taltevik.unitysdk.NetworkUtil";

    /// <summary>
    /// The Java int maps by position: 0 None, 1 Wifi, 2 Mobile, 3 Total.
    /// </summary>
    public enum E_STATUS
    {
        None,

        Wifi,
        Mobile,
        Total,
    }

    public static E_STATUS getConnectivityStatus()
    {
        return (E_STATUS)callSdkApiT<int>("getConnectivityStatus");
    }


	static void callSdkApi(string apiName, params object[] args)
	{
		if (Application.platform != RuntimePlatform.Android){return;}

		// A Java class handle is created per call and disposed by using.
		using (AndroidJavaClass sdk = new AndroidJavaClass(SDK_JAVA_CLASS))
		{
			sdk.CallStatic (apiName, args);
		}
	}

	static T callSdkApiT<T>(string apiName, params object[] args)
	{
		if (Application.platform != RuntimePlatform.Android){return default(T);}

        using (AndroidJavaClass sdk = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            return sdk.CallStatic<T> (apiName, args);
		}
	}

}
