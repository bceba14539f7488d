/// <summary>
/// Forces a garbage collection.
/// </summary>
public static class GGC
{
	public static void gc()
	{
		System.GC.Collect();
	}
}
