using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes by name. The load happens at the end of the frame.
/// </summary>
public static class GChangeScene
{
	/// <summary>
	/// IsForce: passed as true by the menus and false by the intro; the callers do not show what it
	/// changed, and it has no effect here.
	/// </summary>
	public static void Run(string strScene, bool IsForce = false)
	{
		SceneManager.LoadScene(strScene);
	}

	public static void RunAsync(string strScene, bool IsForce = false)
	{
		SceneManager.LoadSceneAsync(strScene);
	}
}
