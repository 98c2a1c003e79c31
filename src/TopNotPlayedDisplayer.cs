/*
 * Holds one title text. Clean empties it while it is still assigned, and after OnDestroy releases
 * the reference, Clean does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ObvoVan.Gem;

public class TopNotPlayedDisplayer : MonoBehaviour {

    public Text         TxtTitle;


    public void Awake()
    {
    }

    public void OnDestroy()
    {
        TxtTitle        = null;
    }

    public void Clean()
    {
        if (TxtTitle != null)
        {
            TxtTitle.text   = string.Empty;
        }
    }

}
