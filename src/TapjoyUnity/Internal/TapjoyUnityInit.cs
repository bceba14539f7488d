using UnityEngine;
using TapjoyUnity.Internal;

namespace TapjoyUnity.Internal {
	/// <summary>
	/// Tapjoy unity initialize.
	/// </summary>
	public sealed class TapjoyUnityInit : MonoBehaviour {
		/// <summary>
		/// Installs the Android API binding in Awake, before any Start methods run.
		/// </summary>
		void Awake()
		{
			ApiBindingAndroid.Install ();
		}
	}
}
