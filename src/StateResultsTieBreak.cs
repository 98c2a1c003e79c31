/// <summary>
/// The "ResultsTieBreak" state: the tie-break is settled, so the finished game goes to the server.
/// </summary>
public class StateResultsTieBreak : State
{
	public StateResultsTieBreak() : base("ResultsTieBreak")
	{
	}

	public override void Begin(object arg)
	{
		FSM.ChangeState("WaitForServerMsg");
	}
}
