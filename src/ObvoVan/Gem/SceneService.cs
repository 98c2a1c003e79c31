using UnityEngine.SceneManagement;

namespace ObvoVan.Gem
{
	/// <summary>
	/// The scene service held as Gem.Scene: it loads scenes by name and tells when a scene is
	/// ready, once its UI controller is bound.
	/// </summary>
	public class SceneService
	{
		public event SignalOnSceneLoadedHandler SignalOnSceneLoaded;

		public string CurrSceneName { get; private set; }

		public void LoadScene(string sceneName)
		{
			SceneManager.LoadScene(sceneName);
			CurrSceneName = sceneName;
		}

		public void DispatchSceneLoaded()
		{
			if (SignalOnSceneLoaded != null)
			{
				SignalOnSceneLoaded(CurrSceneName);
			}
		}

		public delegate void SignalOnSceneLoadedHandler(string sceneName);
	}
}
