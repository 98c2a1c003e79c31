/*
 * Cycles through home buttons one at a time. Start keeps the clickable ones and shows the first
 * with the load animation. When that ends and more than one button is kept, Update counts seconds
 * and, after the delay, plays the unload animation. When the unload ends, the current button is
 * hidden, the next one is shown (wrapping back to the first), and the load animation plays again,
 * so the cycle repeats. Each animation handler unsubscribes itself after firing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotatedContainer : MonoBehaviour
{
    /// <summary>
    /// Seconds each button stays on screen before the switch starts.
    /// </summary>
    private static float M_DELAY_DISPLAY_S = 5f;

    public UnloadAnimation UnloadAnimation;

    public LoadAnimation LoadAnimation;

    public List<BtnHomeDisplayer> AllBtns;

    private List<BtnHomeDisplayer> m_allRotatedButtons;

    private bool m_startRotate;

    private float m_currentSec;

    private int m_currentIndex;

    public void Awake()
    {
        if (this.LoadAnimation != null)
        {
            this.LoadAnimation.ShouldPlayOnActivate = false;
        }
    }

    public void Start()
    {
        this.m_allRotatedButtons = new List<BtnHomeDisplayer>();

        int countBtns = (this.AllBtns != null ? this.AllBtns.Count : 0);

        for (int i = 0; i < countBtns; i++)
        {
            // Buttons that cannot be clicked are left out of the rotation.
            if (this.AllBtns[i].CanClick)
            {
                this.m_allRotatedButtons.Add(this.AllBtns[i]);
            }
        }

        if (this.m_allRotatedButtons.Count > 0)
        {
            this.m_currentIndex = 0;
            this.m_allRotatedButtons[this.m_currentIndex].gameObject.SetActive(true);
            this.LoadAnimation.OnFinish -= _onLoadAnimFinished;
            this.LoadAnimation.OnFinish += _onLoadAnimFinished;
            this.LoadAnimation.Play();
        }
    }

    public void OnDestroy()
    {
        if (this.UnloadAnimation != null)
        {
            this.UnloadAnimation.OnFinish -= _onUnloadAnimFinished;
        }

        if (this.LoadAnimation != null)
        {
            this.LoadAnimation.OnFinish -= _onLoadAnimFinished;
        }

        this.UnloadAnimation = null;
        this.LoadAnimation = null;

        this.AllBtns = null;
        this.m_allRotatedButtons = null;
    }

    public void Update()
    {
        if (!(this.m_startRotate))
        {
            return;
        }

        this.m_currentSec += Time.deltaTime;

        // The timer is not reset here; _showNext clears m_startRotate, so Update stops counting
        // until the next load animation ends and resets it.
        if (this.m_currentSec >= M_DELAY_DISPLAY_S)
        {
            _showNext();
        }
    }

    private void _onUnloadAnimFinished(UnloadAnimation ua)
    {
        if (this.UnloadAnimation != null)
        {
            this.UnloadAnimation.OnFinish -= _onUnloadAnimFinished;
        }

        int countRotatedBtns = (this.m_allRotatedButtons != null ? this.m_allRotatedButtons.Count : 0);

        if (countRotatedBtns > this.m_currentIndex)
        {
            this.m_allRotatedButtons[this.m_currentIndex].gameObject.SetActive(false);
        }

        this.m_currentIndex++;

        // Wraps around: with three buttons, index 2 becomes 3 and resets to 0.
        if (countRotatedBtns <= this.m_currentIndex)
        {
            this.m_currentIndex = 0;
        }

        if (countRotatedBtns > this.m_currentIndex)
        {
            this.m_allRotatedButtons[this.m_currentIndex].gameObject.SetActive(true);
        }

        if (this.LoadAnimation != null)
        {
            this.LoadAnimation.OnFinish -= _onLoadAnimFinished;
            this.LoadAnimation.OnFinish += _onLoadAnimFinished;
            this.LoadAnimation.Play();
        }
    }

    private void _onLoadAnimFinished()
    {
        if (this.LoadAnimation != null)
        {
            this.LoadAnimation.OnFinish -= _onLoadAnimFinished;
        }

        // With a single button nothing rotates, and that button stays shown.
        if (this.m_allRotatedButtons.Count > 1)
        {
            this.m_currentSec = 0;
            this.m_startRotate = true;
        }
    }

    private void _showNext()
    {
        this.m_startRotate = false;

        if (this.UnloadAnimation != null)
        {
            this.UnloadAnimation.OnFinish -= _onUnloadAnimFinished;
            this.UnloadAnimation.OnFinish += _onUnloadAnimFinished;
            this.UnloadAnimation.Play();
        }
    }
}
