/// <summary>
/// Seven card collection families indexed from zero; NONE is minus one.
/// </summary>
public enum CardsCollectFamilyEnum
{
    NONE = -1,
    FAMILY_1,
    FAMILY_2,
    FAMILY_3,
    FAMILY_4,
    FAMILY_5,
    FAMILY_6,
    FAMILY_7,
}
