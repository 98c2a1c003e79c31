/*
 * Awake wires the button to _onClick, and Init supplies the booster. A click then passes that
 * booster's Key to SignalOnSelectBoost. OnDestroy drops the button's listeners and the subscriber.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A booster tile: its picture, and the button whose click selects it (SignalOnSelectBoost).
/// </summary>
public class BoostDisplayer : MonoBehaviour
{
	public Image ImgBooster;
	public Button BtnSelect;

	public SignalOnSelectBoostHandler SignalOnSelectBoost;

	private Booster m_booster;

	public BoostDisplayer()
	{
	}

	public virtual void Awake()
	{
		BtnSelect.onClick.AddListener(_onClick);
	}

	public virtual void OnDestroy()
	{
		BtnSelect.onClick.RemoveAllListeners();
		SignalOnSelectBoost = null;
	}

	public void Init(Booster booster)
	{
		m_booster = booster;
		ImgBooster.sprite = booster != null ? booster.Sprite : null;
	}

	/// <summary>
	/// Does nothing before Init, after Init(null) or with no subscriber; Init(null) also clears the
	/// picture.
	/// </summary>
	protected virtual void _onClick()
	{
		if (SignalOnSelectBoost != null && m_booster != null)
		{
			SignalOnSelectBoost(m_booster.Key);
		}
	}

	public delegate void SignalOnSelectBoostHandler(string key);
}
