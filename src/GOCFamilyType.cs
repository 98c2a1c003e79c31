/// <summary>
/// Seven families indexed zero to six; NONE is minus one.
/// </summary>
public enum GOCFamilyType
{
    NONE = -1,
    ARRYN = 0,
    GREYJOY,
    BARATHEON,
    TYRELL,
    STARK,
    LANNISTER,
    TARGARYEN,
    TOTAL
};
