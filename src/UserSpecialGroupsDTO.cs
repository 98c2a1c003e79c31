/// <summary>
/// One player's score in a special event's group.
/// </summary>
public class UserSpecialGroupsDTO : CDTOBase
{
	public int Score;
}
