using UnityEngine;

/// <summary>
/// The UI controller of a scene, bound to BMUI.CurrController when its state begins.
/// </summary>
public class UIControllerBase : MonoBehaviour
{
	public virtual void Init()
	{
	}

	public virtual void OnDestroy()
	{
	}
}
