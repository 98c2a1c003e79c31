/// <summary>
/// A ball's state: ALIVE, MOVING while in motion, or PUTTED.
/// </summary>
public enum BallStatus
{
	ALIVE,
	MOVING,
	PUTTED
}
