// Stand-in for Unity's SceneManager: scene loads happen at the end of the frame, through the Host.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction {}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string	name;
		public int		buildIndex;
	}

	public static class SceneManager
	{
		public static void LoadScene( string sceneName ) { Host.s_pendingScene = sceneName; }

		public static AsyncOperation LoadSceneAsync( string sceneName )
		{
			Host.s_pendingScene = sceneName;
			return new AsyncOperation();
		}

		public static Scene GetActiveScene()
		{
			Scene s;
			s.name = Host.s_sceneName;
			s.buildIndex = Host.s_sceneIndex;
			return s;
		}
	}
}
