/*
 * Opens Url in the system's handler when the Button on the same GameObject is clicked. Open can
 * also be called directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenLinkBehaviour : MonoBehaviour
{
    public string Url;

    private void Start()
    {
        // Needs a Button on this GameObject; without one, GetComponent returns null and this line
        // throws.
        GetComponent<Button>().onClick.AddListener(Open);
    }

    public void Open()
    {
        Application.OpenURL(Url);
    }
}
