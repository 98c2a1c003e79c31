using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the course of the game.
/// </summary>
public class CourseDisplayer : MonoBehaviour
{
	public Text TxtCourse;

	public Course Course
	{
		set { TxtCourse.text = value != null ? value.Key : string.Empty; }
	}
}
