/// <summary>
/// Which menu is meant: the home menu or the in-game one.
/// </summary>
public enum MenuType
{
	HOME,
	GAME
}
