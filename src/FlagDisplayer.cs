/*
 * Shows one selectable flag tile. Init stores a key, sets the sprite and the upper-cased label,
 * and wires the button so a click plays a click sound and raises SignalOnChoose with that key.
 * Check or IsSelected toggles the selection marker.
 */
using TMPro;
using ObvoVan.Gem;
using UnityEngine;
using UnityEngine.UI;

public class FlagDisplayer : MonoBehaviour
{
    public Image ImgFlag;

    public GameObject SelectedGO;

    public Button BtnChoose;

    public TextMeshProUGUI TxtCountryCode;

    private string m_key;

    public event FlagDisplayer.SignalOnChooseHandler SignalOnChoose;

    public bool IsSelected
    {
        set
        {
            this.SelectedGO.SetActive(value);
        }
    }

    /// <summary>
    /// Removes button listeners and drops subscribers so no callback reaches this destroyed tile.
    /// </summary>
    public void OnDestroy()
    {
        if (this.BtnChoose != null)
        {
            this.BtnChoose.onClick.RemoveAllListeners();
        }

        this.SignalOnChoose = null;
        this.ImgFlag = null;
        this.SelectedGO = null;
        this.BtnChoose = null;
        this.TxtCountryCode = null;
        this.m_key = null;
    }

    public void Init(string key, Sprite sprite)
    {
        this.m_key = key;
        this.ImgFlag.sprite = sprite;
        // For example, key "fr" displays "FR", while m_key keeps its original case for the exact
        // comparison in Check.
        this.TxtCountryCode.text = this.m_key.ToUpper();

        if (this.BtnChoose != null)
        {
            // Removing listeners first keeps repeated Init calls from stacking them, so one click
            // raises one signal.
            this.BtnChoose.onClick.RemoveAllListeners();
            this.BtnChoose.onClick.AddListener(_onSelect);
        }
    }

    public void Check(string playerFlagKey)
    {
        this.SelectedGO.SetActive(this.m_key == playerFlagKey);
    }

    private void _onSelect()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1f);

        if (this.SignalOnChoose != null)
        {
            this.SignalOnChoose(this.m_key);
        }
    }

    public delegate void SignalOnChooseHandler(string key);
}
