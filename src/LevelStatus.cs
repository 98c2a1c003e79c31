/// <summary>
/// Level states; NOT_LOADED is minus one, DOESNT_EXIST is zero.
/// </summary>
public enum LevelStatus
{
    NOT_LOADED = -1,
    DOESNT_EXIST = 0,
    NOT_PUBLISHED,
    PLAYABLE,
    BANNED,
    CANT_PARSE
}
