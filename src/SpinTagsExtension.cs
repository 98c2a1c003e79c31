/// <summary>
/// Maps SpinTags values to tag strings. Five named values each get a fixed string. NONE and any
/// other value return null, so callers must handle a null tag.
/// </summary>
public static class SpinTagsExtension
{
    public static string ToTag(this SpinTags type)
    {
        if(type == SpinTags.NONE)
        {
            return null;
        }
        if(type == SpinTags.SAINT_PATRICK)
        {
            return "spin_saint_patrick";
        }
        if(type == SpinTags.CHINESE)
        {
            return "spin_chinese";
        }
        if(type == SpinTags.EASTER)
        {
            return "spin_easter";
        }
        if(type == SpinTags.MARVEL)
        {
            return "spin_marvel";
        }
        if(type == SpinTags.GAME_OF_CROWN)
        {
            return "spin_gameOfCrown";
        }

        return null;
    }
}
