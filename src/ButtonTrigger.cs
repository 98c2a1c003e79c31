/*
 * Turns a held pointer into repeated trigger signals whose count grows with hold time.
 * OnPointerDown plays a click and signals 1 at once. Update then waits 0.5 s of holding, and after
 * that signals every 0.1 s with an eased count of up to 10. OnPointerUp calls Clear, which resets
 * every timer so the next press waits again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class ButtonTrigger : MonoBehaviour
{
    private static float M_TIME_TO_REACH_MAX = 5f;
    private static float M_UPDATE_TIME_S = 0.1f;                    // default 0.1s
    private static float M_MAX_ITEM_TO_ADD = 10f;
    private static float M_MIN_TIME_TO_UPDATE = 0.5f;
    public event SignalOnTriggeredHandler SignalOnTriggered;
    private bool m_isPointerDown;
    private float m_currPointerDownTime;
    private float m_lastTimeUpdate;
    private float m_checkFirstTimeToUpdate;
    public ObvoVan.Transitions.Type Transition = ObvoVan.Transitions.Type.EASE_IN;
    private Func<float, float> m_currentTransition = null;
    public void Update()
    {
        if (!m_isPointerDown) {
            return;
        }
        #region HACK: .5f before ramping (trick to still allow quick single clicks)
        // Presses shorter than M_MIN_TIME_TO_UPDATE only produce the single signal from
        // OnPointerDown.
        if (this.m_checkFirstTimeToUpdate < M_MIN_TIME_TO_UPDATE)
        {
            this.m_checkFirstTimeToUpdate += Time.deltaTime;
            return;
        }
        #endregion
        m_currPointerDownTime += Time.deltaTime;
        m_lastTimeUpdate += Time.deltaTime;
        if (m_lastTimeUpdate < M_UPDATE_TIME_S) return;
        // Subtracting rather than zeroing carries the leftover frame time, which keeps ticks near
        // 0.1 s apart.
        m_lastTimeUpdate -= M_UPDATE_TIME_S;
        #region [ease in/out implementation]
        if (m_currentTransition == null)
        { // lazy init
            m_currentTransition = ObvoVan.Transitions.GetEasingFunction(Transition);
        }
        // The ramp time leaves out the 0.5 s wait and reaches 1 after 5 s. For example, an easing
        // result of 0.43 gives ceil(4.3) = 5, and any positive result yields at least 1.
        float percentage = m_currentTransition(m_currPointerDownTime / M_TIME_TO_REACH_MAX);
        if (percentage > 1f) percentage = 1f;
        #endregion
        if (this.SignalOnTriggered != null)
        {
            this.SignalOnTriggered(Mathf.CeilToInt(percentage * M_MAX_ITEM_TO_ADD));
        }
    }
    public void OnDestroy()
    {
        // Drops all subscribers so none outlive the component.
        this.SignalOnTriggered = null;
    }
    public void OnPointerDown()
    {
        ObvoVan.Gem.SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);
        this.m_isPointerDown = true;
        if (this.SignalOnTriggered != null)
        {
            this.SignalOnTriggered(1);
        }
    }
    public void OnPointerUp()
    {
        this.Clear();
    }
    public void Clear()
    {
        this.m_isPointerDown = false;
        this.m_currPointerDownTime = 0f;
        this.m_lastTimeUpdate = 0f;
        this.m_checkFirstTimeToUpdate = 0f;
    }
    public delegate void SignalOnTriggeredHandler(int num);
}
