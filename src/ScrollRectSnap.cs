using System.Collections.Generic;
using ObvoVan;
using UnityEngine;

/// <summary>
/// A paged scroll view: its pages side by side, one page wide each; scrolling to a page slides
/// the content there, then raises SignalOnScrollAnimationFinished.
/// </summary>
public class ScrollRectSnap : MonoBehaviour
{
	private const float M_SCROLL_TIME_S = 0.3f;

	public RectTransform Content;
	public float PageWidth = 1000f;

	private List<Transform> m_pages;
	private Tween m_tween;
	private bool m_isScrolling;

	public event SignalOnScrollAnimationFinishedHandler SignalOnScrollAnimationFinished;

	public bool IsScrolling
	{
		get { return m_isScrolling; }
	}

	/// <summary>The page nearest to the content's position, so swipes count as well as scrolls.</summary>
	public int GetClosestIndex
	{
		get
		{
			int index = Mathf.RoundToInt(-Content.localPosition.x / PageWidth);
			return index < 0 ? 0 : (index >= m_pages.Count ? m_pages.Count - 1 : index);
		}
	}

	/// <summary>Lays the pages out and shows startIndex at once; isHorizontal is the only layout.</summary>
	public void Init(List<Transform> pages, int startIndex, RectTransform content = null, bool isHorizontal = true)
	{
		m_pages = pages;
		if (content != null)
		{
			Content = content;
		}
		for (int i = 0; i < pages.Count; i++)
		{
			pages[i].SetParent(Content, false);
			pages[i].localPosition = new Vector3(i * PageWidth, 0f, 0f);
		}
		Content.localPosition = new Vector3(-startIndex * PageWidth, 0f, 0f);
		m_tween = new Tween(Content.gameObject);
		m_tween.SignalOnFinished += _onScrollFinished;
	}

	public void AnimateScrollTo(int pageIndex)
	{
		m_isScrolling = true;
		pageIndex = pageIndex < 0 ? 0 : (pageIndex >= m_pages.Count ? m_pages.Count - 1 : pageIndex);
		m_tween.TweenPos(new Vector3(-pageIndex * PageWidth, 0f, 0f), "easeOut", M_SCROLL_TIME_S);
	}

	public void Update()
	{
		if (m_tween != null)
		{
			m_tween.Update();
		}
	}

	public void OnDestroy()
	{
		SignalOnScrollAnimationFinished = null;
	}

	private void _onScrollFinished(Tween tween)
	{
		m_isScrolling = false;
		if (SignalOnScrollAnimationFinished != null)
		{
			SignalOnScrollAnimationFinished();
		}
	}

	public delegate void SignalOnScrollAnimationFinishedHandler();
}
