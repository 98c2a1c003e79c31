/// <summary>
/// The "Disconnect" state: disconnects from the server for DisconnectReason, then changes to the
/// state it is given.
/// </summary>
public class StateDisconnect : State
{
	public CDisconnectReason DisconnectReason;

	public StateDisconnect() : base("Disconnect")
	{
	}

	public override void Begin(object arg)
	{
		Catapult.Disconnect(DisconnectReason);
		FSM.ChangeState((string)arg);
	}
}
