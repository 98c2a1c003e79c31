using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A repair slot a pack gives, by its repair time.
/// </summary>
public class RepairSlotProduct : MonoBehaviour
{
	public Text TxtHours;

	public void Init(int repairSlotHours)
	{
		TxtHours.text = repairSlotHours + "h";
	}
}
