/*
 * Decides, shortly after a drag begins, whether the grid's children may take the drag. OnBeginDrag
 * turns off their raycast blocking and records the pointer position, Update compares the pointer's
 * movement a few frames later, and OnEndDrag turns blocking off again.
 */
using UnityEngine;

public class ManageDraggableElements : MonoBehaviour 
{
	public Transform GridLayoutGroup;

	private Vector3 m_startPosition;

	private static int M_HOW_UPDATE_CHECK = 10;

	private int m_numToCheck;

	private bool m_isChecking;

	public void Update()
	{
		if(!m_isChecking)
		{
			return;
		}

		// Reached on the eleventh Update after OnBeginDrag. Blocking is switched back on only when
		// the pointer has moved more vertically than horizontally.
		if(m_numToCheck == M_HOW_UPDATE_CHECK)
		{
			m_isChecking = false;

			if( Mathf.Abs(Mathf.Abs(Input.mousePosition.x) - Mathf.Abs(m_startPosition.x)) < Mathf.Abs(Mathf.Abs(Input.mousePosition.y) - Mathf.Abs(m_startPosition.y)))
			{
				_activeAllDragHandler(true);
			}
		}
		m_numToCheck ++;
	}

	public void OnBeginDrag()
	{
		_activeAllDragHandler(false);

		m_numToCheck = 0;
		m_startPosition = Input.mousePosition;
		m_isChecking = true;
	}

	public void OnEndDrag()
	{
		_activeAllDragHandler(false);
		m_isChecking = false;
	}

	/// <summary>
	/// Lets each child of the grid, through its CanvasGroup, take the drag or not.
	/// </summary>
	private void _activeAllDragHandler(bool active)
	{
		int size = GridLayoutGroup.childCount;
		CanvasGroup element = null;
		for(int cpt = 0; cpt < size; cpt++)
		{
			element = GridLayoutGroup.GetChild(cpt).GetComponent<CanvasGroup>();
			element.blocksRaycasts = active;
		}
	}
}
