// Stand-in for VoxelBusters Native Plugins' NPBinding: the services the game reaches, all local and in memory.
public static class NPBinding
{
	public static readonly VoxelBusters.NativePlugins.CloudServices CloudServices = new VoxelBusters.NativePlugins.CloudServices();
	public static readonly VoxelBusters.NativePlugins.Billing Billing = new VoxelBusters.NativePlugins.Billing();
	public static readonly VoxelBusters.NativePlugins.GameServices.GameService GameServices = new VoxelBusters.NativePlugins.GameServices.GameService();
	public static readonly VoxelBusters.NativePlugins.NotificationService NotificationService = new VoxelBusters.NativePlugins.NotificationService();
}
