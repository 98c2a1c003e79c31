using UnityEngine;

/// <summary>
/// A state shown in a scene: before it begins, its scene is loaded if it is not the current one,
/// and the scene's UI controller is bound as UI and BMUI.CurrController.
/// </summary>
public class StateUIBase<T> : State where T : UIControllerBase
{
	private readonly string m_sceneName;

	public StateUIBase(string stateName, string sceneName) : base(stateName)
	{
		m_sceneName = sceneName;
	}

	public T UI
	{
		get { return BMUI.CurrController as T; }
	}

	public override void Prepare()
	{
		if (Gem.Scene.CurrSceneName != m_sceneName)
		{
			Gem.Scene.LoadScene(m_sceneName);
		}
		else if (UI != null)
		{
			return;
		}
		// Scenes are not written: the scene's UI controller is created as the scene would hold it.
		T controller = Object.FindObjectOfType<T>();
		if (controller == null)
		{
			controller = new GameObject(typeof(T).Name).AddComponent<T>();
		}
		BMUI.CurrController = controller;
		controller.Init();
		Gem.Scene.DispatchSceneLoaded();
	}
}
