using UnityEngine;

/// <summary>
/// The Game scene's play objects, reached as BMUI.PlayGameObjs while the scene is up.
/// </summary>
public class PlayGameObjs : MonoBehaviour
{
	public CameraController MainCamera;

	public void Awake()
	{
		BMUI.PlayGameObjs = this;
	}

	public void OnDestroy()
	{
		if (BMUI.PlayGameObjs == this)
		{
			BMUI.PlayGameObjs = null;
		}
	}
}
