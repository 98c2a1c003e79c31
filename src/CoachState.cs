/// <summary>
/// The tutorial coach's poses.
/// </summary>
public enum CoachState
{
	IDLE,
	HELLO,
	IDLE_USE_POINTER,
	IDLE_POINTING_PLAYER,
	WARNING,
	WARNING_USE_POINTER,
	WINNING,
	HAPPY,
	HAPPY_POINTING_PLAYER
}
