// Stand-in for VoxelBusters Native Plugins' NPBinding: the services the game reaches, all local and in memory.
public static class NPBinding
{
	public static VoxelBusters.NativePlugins.CloudServices CloudServices { get; private set; }
	public static VoxelBusters.NativePlugins.Billing Billing { get; private set; }
	public static VoxelBusters.NativePlugins.GameServices.GameService GameServices { get; private set; }
	public static VoxelBusters.NativePlugins.NotificationService NotificationService { get; private set; }

	static NPBinding() { Reset(); }

	/// <summary>Host.Reset: the services start over as in a new process (signed out, nothing stored or paid, no listeners).</summary>
	public static void Reset()
	{
		VoxelBusters.NativePlugins.CloudServices.ForgetListeners();
		CloudServices = new VoxelBusters.NativePlugins.CloudServices();
		Billing = new VoxelBusters.NativePlugins.Billing();
		GameServices = new VoxelBusters.NativePlugins.GameServices.GameService();
		NotificationService = new VoxelBusters.NativePlugins.NotificationService();
	}
}
