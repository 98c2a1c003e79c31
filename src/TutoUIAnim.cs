/*
 * Holds one UI object in a tutorial animation, its path positions and the Tween that moves it.
 * CreateTween records the start, end and two optional middle positions, then builds a new Tween on
 * the object. DestroyTween and Destroy release it.
 */
using ObvoVan;
using UnityEngine;
using UnityEngine.EventSystems;

public class TutoUIAnim
{
	public GameObject GObj;

	public RectTransform RectTransform;

	public Vector3 StartPos;

	public Vector3 MiddlePos1;

	public Vector3 MiddlePos2;

	public Vector3 EndPos;

	public Tween Tween;

	public TutoUIAnim(UIBehaviour uiElement)
	{
		GObj = (uiElement != null ? uiElement.gameObject : null);
		// The cast requires a RectTransform, and a null element leaves both fields null.
		RectTransform = (uiElement != null ? (RectTransform)uiElement.transform : null);
	}

	public TutoUIAnim(GameObject gObj)
	{
		GObj = gObj;
		RectTransform = (gObj != null ? (RectTransform)gObj.transform : null);
	}

	public void Destroy()
	{
		DestroyTween();
		GObj = null;
		RectTransform = null;
		Tween = null;
	}

	public Tween CreateTween()
	{
		// This overload keeps whatever positions were stored before.
		Tween = new Tween(GObj);
		return Tween;
	}

	public Tween CreateTween(Vector3 start, Vector3 end)
	{
		// Without middle points, both middle positions are set to Vector3.zero.
		return CreateTween(start, end, Vector3.zero, Vector3.zero);
	}

	public Tween CreateTween(Vector3 start, Vector3 end, Vector3 middle1, Vector3 middle2)
	{
		StartPos = start;
		MiddlePos1 = middle1;
		MiddlePos2 = middle2;
		EndPos = end;
		Tween = new Tween(GObj);
		return Tween;
	}

	public void DestroyTween()
	{
		if (Tween != null)
		{
			Tween.Destroy();
		}
		Tween = null;
	}
}
