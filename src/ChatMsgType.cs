/// <summary>
/// The quick messages players send each other in a match.
/// </summary>
public enum ChatMsgType
{
	HELLO,
	NICE_SHOT,
	WELL_PLAYED,
	OOPS,
	THANKS
}
