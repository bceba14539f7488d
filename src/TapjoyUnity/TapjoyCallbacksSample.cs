/*
 * Runtime callback that always returns an empty string as the user ID.
 */
using UnityEngine;
using TapjoyUnity;

namespace TapjoyUnity {
	public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
	{
		public override string GetFyberUserId()
		{
			return string.Empty;
		}
	}
}
