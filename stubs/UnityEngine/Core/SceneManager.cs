// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (the engine can't be had here): loads the scenes that the host registered.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Application.LoadLevel(sceneName);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			Application.LoadLevel(sceneBuildIndex);
		}
	}
}
