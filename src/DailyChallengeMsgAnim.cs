/*
 * Shows an upper-cased title and optional description, plays the load animation, then plays the
 * unload animation when that finishes, and when that finishes raises SignalOnHide and deactivates
 * the object. If either animation is absent, the chain stops at that step and the message stays
 * visible.
 */
using UnityEngine;
using TMPro;

public class DailyChallengeMsgAnim : MonoBehaviour
{
    public TextMeshProUGUI TxtTitle;

    public TextMeshProUGUI TxtDesc;

    public LoadAnimation LoadAnimation;

    public UnloadAnimation UnloadAnimation;

    public event SignalOnHiddenHandler SignalOnHide;

    public void OnDestroy()
    {
        if (this.LoadAnimation != null)
        {
            this.LoadAnimation.OnFinish -= _onLoadAnimationFinished;
        }
        if (this.UnloadAnimation != null)
        {
            this.UnloadAnimation.OnFinish -= _onUnloadAnimationFinished;
        }

        this.SignalOnHide = null;
        this.TxtDesc = null;
        this.LoadAnimation = null;
        this.UnloadAnimation = null;
    }

    public void Show(string textTitle, string txtDesc)
    {
        this.TxtTitle.text = textTitle.ToUpper();
        // A null description hides the description text, while an empty string still shows it as
        // blank.
        if (txtDesc != null)
        {
            this.TxtDesc.text = txtDesc.ToUpper();
            this.TxtDesc.gameObject.SetActive(true);
        }
        else
        {
            this.TxtDesc.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(true);
        if (this.LoadAnimation != null)
        {
            // Removing before adding keeps exactly one handler attached, even if Show is called
            // again before the animation finishes.
            this.LoadAnimation.OnFinish -= _onLoadAnimationFinished;
            this.LoadAnimation.OnFinish += _onLoadAnimationFinished;
            this.LoadAnimation.Play();
        }
    }

    private void _onLoadAnimationFinished()
    {
        if (this.LoadAnimation != null)
        {
            // The handler detaches itself, so each Show drives the load-to-unload chain only once.
            this.LoadAnimation.OnFinish -= _onLoadAnimationFinished;
        }
        if (this.UnloadAnimation != null)
        {
            this.UnloadAnimation.OnFinish -= _onUnloadAnimationFinished;
            this.UnloadAnimation.OnFinish += _onUnloadAnimationFinished;
            this.UnloadAnimation.Play();
        }
    }

    private void _onUnloadAnimationFinished(UnloadAnimation ua)
    {
        if (this.UnloadAnimation != null)
        {
            this.UnloadAnimation.OnFinish -= _onUnloadAnimationFinished;
        }
        // Listeners are signalled while the object is still active, before it is deactivated.
        if (this.SignalOnHide != null)
        {
            this.SignalOnHide();
        }
        this.gameObject.SetActive(false);
    }

    public delegate void SignalOnHiddenHandler();
}
