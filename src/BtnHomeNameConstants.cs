/// <summary>
/// Groups ten public static string fields, each holding one plain English word such as "Game",
/// "Solo" or "Profile". The fields are not readonly, so any code can reassign them at runtime.
/// </summary>
public class BtnHomeNameConstants
{
    public static string GAME           = "Game";
    public static string TOURNAMENT     = "Tournament";
    public static string RANKING        = "Ranking";
    public static string SETTINGS       = "Settings";
    public static string FRIENDS        = "Friends";
    public static string BALLS          = "Balls";
    public static string ACHIEVEMENTS   = "Achievements";
    public static string SOLO           = "Solo";
    public static string PROFILE        = "Profile";
    public static string PERFORMANCES   = "Performances";
}
