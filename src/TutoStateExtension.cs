/*
 * Maps each tutorial state to the string sent for tracking. Most values are lower snake case, but
 * SHOW_CARD, GET_CARD and PLAY_AI_GAME map to camel case.
 */
using ObvoVan;
using UnityEngine;

public static class TutoStateExtension
{
	public static string ToTrackingString(this TutoState state)
	{
		switch (state)
		{
		case TutoState.NONE:
			return "none";
		case TutoState.START_1:
			return "start_1";
		case TutoState.PLACE_BALL_1:
			return "place_ball_1";
		case TutoState.WE_GONNA_SHOOT:
			return "we_gonna_shoot";
		case TutoState.SHOOT_BALL_1_DEMO:
			return "shoot_ball_1_demo";
		case TutoState.SHOOT_BALL_TARGET:
			return "shoot_ball_target";
		case TutoState.PUTT_BALL_1:
			return "putt_ball_1";
		case TutoState.FINISHED_1:
			return "finished_1";
		case TutoState.PLACE_BALL_2:
			return "place_ball_2";
		case TutoState.WATCH_FOR_SAND_2:
			return "watch_for_sand_2";
		case TutoState.WATCH_FOR_WATER_2:
			return "watch_for_water_2";
		case TutoState.PUTT_BALL_2:
			return "putt_ball_2";
		case TutoState.FINISHED_2:
			return "finished_2";
		case TutoState.SHOW_CARD:
			return "showCard";
		case TutoState.GET_CARD:
			return "getCard";
		case TutoState.PLAY_AI_GAME:
			return "playAIGame";
		case TutoState.CLEAN_UP:
			return "clean_up";
		default:
			// Values not listed, such as an integer cast to TutoState, give "unknown " followed by
			// the enum's name or number, so tracking always gets some text.
			return "unknown " + state;
		}
	}
}
