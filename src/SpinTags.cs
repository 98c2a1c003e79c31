/// <summary>
/// Spin event tags with explicit values from zero to five.
/// </summary>
public enum SpinTags
{
    NONE = 0,
    SAINT_PATRICK = 1,
    CHINESE = 2,
    EASTER = 3,
    MARVEL = 4,
    GAME_OF_CROWN = 5
}
