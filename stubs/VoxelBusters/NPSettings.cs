// Stand-in for VoxelBusters Native Plugins' NPSettings: the billing settings the game reads.
public static class NPSettings
{
	public static readonly VoxelBusters.NativePlugins.BillingSettings Billing = new VoxelBusters.NativePlugins.BillingSettings();
}

namespace VoxelBusters.NativePlugins
{
	public class BillingSettings
	{
		public class AndroidSettings
		{
			public string PublicKey = "LICENSE_PUBLIC_KEY_PLACEHOLDER";
		}

		public AndroidSettings Android = new AndroidSettings();
	}
}
