/*
 * A popup that lists every flag from a spritesheet and reports the chosen one. The first Init
 * builds one FlagDisplayer per sprite under the grid and subscribes to each, and every Init then
 * marks the player's current flag. Choosing a flag raises SignalOnChangeFlag with its key and
 * hides the popup, while the close button hides it without a signal.
 */
using System.Collections.Generic;
using TMPro;
using ObvoVan.Gem;
using UnityEngine;
using UnityEngine.UI;

public class PopupChangeFlag : GamePopup
{
    public TextMeshProUGUI TxtPopupTitle;

    public Button BtnClose;

    public Transform GridLayoutTransform;

    public GameObject FlagObject;

    private bool m_isInited;

    private List<FlagDisplayer> m_allFlagsDisplayer;

    public event PopupChangeFlag.SignalOnChangeFlagHandler SignalOnChangeFlag;

    public override void Awake()
    {
        this.m_canBeSkipped = false;

        base.Awake();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (this.BtnClose != null)
        {
            this.BtnClose.onClick.RemoveAllListeners();
        }

        if (this.m_allFlagsDisplayer != null)
        {
            int i = 0;

            int numFlags = this.m_allFlagsDisplayer.Count;

            for (i = 0; i < numFlags; i++)
            {
                // Unsubscribes from each tile's event so no tile keeps a handler pointing at the
                // destroyed popup.
                this.m_allFlagsDisplayer[i].SignalOnChoose -= _onChooseFlag;
            }
        }

        this.TxtPopupTitle = null;
        this.BtnClose = null;
        this.GridLayoutTransform = null;
        this.FlagObject = null;
        this.m_allFlagsDisplayer = null;
    }

    /// <summary>
    /// Overridden empty, so a click on the background does nothing here.
    /// </summary>
    public override void OnPointerClickOnScreenBg()
    {
    }

    public void Init()
    {
        // Tiles are built only once; later calls go straight to the highlight pass, so reopening
        // the popup does not duplicate flags.
        if (!this.m_isInited)
        {
            if (this.BtnClose != null)
            {
                this.BtnClose.onClick.RemoveAllListeners();
                this.BtnClose.onClick.AddListener(_onClose);
            }

            this.TxtPopupTitle.text = ObvoVan.Gem.Localise.Get(LocaliseConstants.PROFILE_CHANGE_FLAG);

            Dictionary<string, Sprite> allSprites = SpriteUtil.LoadSpritesheet(FlagConstants.FLAG_SPRITESHEET_PATH);

            if (this.m_allFlagsDisplayer == null)
            {
                this.m_allFlagsDisplayer = new List<FlagDisplayer>();
            }

            foreach (KeyValuePair<string, Sprite> sprite in allSprites)
            {
                _createFlag(sprite.Key, sprite.Value);
            }

            this.m_isInited = true;
        }

        int i = 0;

        int numFlags = (this.m_allFlagsDisplayer != null ? this.m_allFlagsDisplayer.Count : 0);

        // Falls back from the player's country to Main's country and lowercases the result before
        // the exact comparison in Check, so a tile matches only if its key is lowercase.
        string playerFlagKey = (Main.instance.Player.Country ?? Main.instance.Country ?? string.Empty).ToLower();

        for (i = 0; i < numFlags; i++)
        {
            this.m_allFlagsDisplayer[i].Check(playerFlagKey);
        }
    }

    private void _createFlag(string key, Sprite sprite)
    {
        GameObject instance = Instantiate(this.FlagObject, this.GridLayoutTransform);
        FlagDisplayer flagDisplayer = instance.GetComponent<FlagDisplayer>();

        // An instantiated prefab without a FlagDisplayer stays in the grid but is neither wired
        // nor tracked.
        if (flagDisplayer == null)
        {
            return;
        }

        // Removing then adding keeps exactly one subscription per tile.
        flagDisplayer.SignalOnChoose -= _onChooseFlag;
        flagDisplayer.SignalOnChoose += _onChooseFlag;
        flagDisplayer.Init(key, sprite);

        this.m_allFlagsDisplayer.Add(flagDisplayer);
    }

    private void _onChooseFlag(string key)
    {
        if (this.SignalOnChangeFlag != null)
        {
            this.SignalOnChangeFlag(key);
        }

        Hide(true, true);
    }

    private void _onClose()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1f);
        Hide(true, true);
    }

    public delegate void SignalOnChangeFlagHandler(string key);
}
