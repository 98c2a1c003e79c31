using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of the home screen's buttons: whether the button can show (CanClick), and its click,
/// which raises SignalOnClicked with the button's name (see BtnHomeNameConstants).
/// </summary>
public class BtnHomeDisplayer : MonoBehaviour
{
	public string BtnName;
	public Button Button;
	public Image BG;
	public TextMeshProUGUI BtnText;

	private bool m_canClick = true;

	public static event SignalOnClickedHandler SignalOnClicked;

	public virtual bool CanClick
	{
		get { return m_canClick; }
		set { m_canClick = value; }
	}

	public virtual void Start()
	{
		Button.onClick.RemoveAllListeners();
		Button.onClick.AddListener(_onClicked);
	}

	public virtual void Update()
	{
	}

	public virtual void OnDestroy()
	{
		if (Button != null)
		{
			Button.onClick.RemoveAllListeners();
		}
	}

	protected void _onClicked()
	{
		if (SignalOnClicked != null)
		{
			SignalOnClicked(BtnName);
		}
	}

	public delegate void SignalOnClickedHandler(string btnName);
}
