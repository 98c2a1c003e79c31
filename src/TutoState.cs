/// <summary>
/// The tutorial's steps, in the order it goes through them.
/// </summary>
public enum TutoState
{
	NONE = 0,
	START_1,
	PLACE_BALL_1,
	WE_GONNA_SHOOT,
	SHOOT_BALL_1_DEMO,
	SHOOT_BALL_TARGET,
	PUTT_BALL_1,
	FINISHED_1,
	PLACE_BALL_2,
	WATCH_FOR_SAND_2,
	WATCH_FOR_WATER_2,
	PUTT_BALL_2,
	FINISHED_2,
	SHOW_CARD,
	GET_CARD,
	PLAY_AI_GAME,
	CLEAN_UP
}
