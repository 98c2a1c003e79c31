/// <summary>
/// The game's money: PRIMARY is gold, SECONDARY diamonds (gems); prices carry these codes.
/// </summary>
public enum MoneyType
{
	PRIMARY = 0,
	SECONDARY = 1
}
