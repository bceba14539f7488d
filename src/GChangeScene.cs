using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes by name. The load happens at the end of the frame.
/// </summary>
public static class GChangeScene
{
	/// <summary>
	/// IsHideUI hides every panel GUIManager holds before the change (GUIManager.Show(false)); the
	/// intro passes false so the title panel stays up into the login scene.
	/// </summary>
	public static void Run(string strScene, bool IsHideUI = true)
	{
		_HideUI(IsHideUI);
		SceneManager.LoadScene(strScene);
	}

	public static void RunAsync(string strScene, bool IsHideUI = true)
	{
		_HideUI(IsHideUI);
		SceneManager.LoadSceneAsync(strScene);
	}

	static void _HideUI(bool IsHideUI)
	{
		if(IsHideUI)
		{
			GSingletonMono<GUIManager>.Inst.Show(false);
		}
	}
}
