/// <summary>
/// Plain process-wide singleton: the instance is made with new T() on first use.
/// </summary>
public class GSingleton<T> where T : class, new()
{
	static T g_Instance = null;

	public static T Inst
	{
		get
		{
			if(null == g_Instance)
			{
				g_Instance = new T();
			}
			return g_Instance;
		}
	}
}
