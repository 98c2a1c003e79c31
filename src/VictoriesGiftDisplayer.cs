using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The victories towards the next victory card, and its gift.
/// </summary>
public class VictoriesGiftDisplayer : MonoBehaviour
{
	public Text TxtVictories;
	public GameObject GiftGO;

	private int m_numVictories;

	public int NumVictories
	{
		set
		{
			m_numVictories = value;
			TxtVictories.text = value.ToString();
		}
	}

	public void AddVictory()
	{
		NumVictories = m_numVictories + 1;
	}
}
