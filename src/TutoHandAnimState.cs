/// <summary>
/// The tutorial hand's demo steps, in order; PUTT_HARDER is the last step, TOTAL.
/// </summary>
public enum TutoHandAnimState
{
	NONE = 0,
	FADE_IN,
	WAIT_1,
	PRESS,
	WAIT_2,
	MOVE_POWER,
	MOVE_AIM_1,
	MOVE_AIM_2,
	WAIT_3,
	RELEASE,
	WAIT_4,
	FADE_OUT,
	TOTAL,
	PUTT_HARDER = TOTAL
}
