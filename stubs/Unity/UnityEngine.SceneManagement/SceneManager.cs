// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are not written, so loading one
// destroys the objects of the scene that was loaded (all but those kept by DontDestroyOnLoad) and
// leaves an empty scene of that name.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.DestroySceneObjects();
			Debug.Log("[SceneManager] loaded scene " + sceneName);
		}
	}
}
