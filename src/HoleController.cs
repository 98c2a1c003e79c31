using UnityEngine;

/// <summary>
/// A hole of the course.
/// </summary>
public class HoleController : MonoBehaviour
{
}
