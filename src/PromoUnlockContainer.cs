using UnityEngine;

/// <summary>
/// What a league pack unlocks.
/// </summary>
public class PromoUnlockContainer : MonoBehaviour
{
}
