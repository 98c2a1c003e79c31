using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's overlay on the Game scene: the coach, the title and instructions, the demo hand,
/// the confetti, the first card and the start button, which raises SignalOnStart.
/// </summary>
public class TutoUIController : MonoBehaviour
{
	public TutoCoach Coach;
	public Text TxtTitle;
	public RectTransform BGInstructions;
	public Text TxtInstructions;
	public Text TxtSubInstruction;
	public TutoHand TutoHand;
	public Transform Confettis1;
	public Transform Confettis2;
	public Transform Confettis3;
	public Transform Confettis4;
	public Transform Confettis5;
	public CardGiftDisplayer CardGiftDisplayer;
	public Button BtnStartButton;
	public Text TxtBtnStart;

	public event Action SignalOnStart;

	public GameObject BtnStart
	{
		get { return BtnStartButton.gameObject; }
	}

	/// <summary>The instructions slide in and the tap hint blinks, as the scene holds them.</summary>
	public void Awake()
	{
		BGInstructions.gameObject.AddComponent<LoadAnimation>();
		TxtSubInstruction.gameObject.AddComponent<CanvasGroup>();
		BtnStartButton.onClick.AddListener(() =>
		{
			if (SignalOnStart != null)
			{
				SignalOnStart();
			}
		});
	}

	public void OnDestroy()
	{
		SignalOnStart = null;
	}
}
