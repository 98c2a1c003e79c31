/// <summary>
/// The "ChooseStartingPoint" state: the player picks where the shot starts, when allowed.
/// </summary>
public class StateChooseStartingPoint : State
{
	public bool CanChooseStartingPos = true;

	public StateChooseStartingPoint() : base("ChooseStartingPoint")
	{
	}
}
