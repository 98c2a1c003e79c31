/// <summary>
/// The daily player challenge's flow: the statuses a played day ends with.
/// </summary>
public class PlayerChallengeController
{
	public enum PlayerChallengeStatus
	{
		Won,
		Lost
	}
}
