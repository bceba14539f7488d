// Stand-in for Unity's SceneManager: scene loads happen at the end of the frame, through the Host.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;

		public bool isDone		{ get { return m_done; } }
		public float progress	{ get { return m_done ? 1f : 0.9f; } }
		public bool allowSceneActivation = true;
	}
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
		public static void LoadScene( string sceneName )
		{
			Host.s_pendingScene = sceneName;
			Host.s_pendingOperation = null;
		}

		public static AsyncOperation LoadSceneAsync( string sceneName )
		{
			AsyncOperation op = new AsyncOperation();
			Host.s_pendingScene = sceneName;
			Host.s_pendingOperation = op;
			return op;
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
