/// <summary>
/// Kinds of special event: COLLECT and COLLECT_GROUPS, as named.
/// </summary>
public enum SpecialType
{
	COLLECT,
	COLLECT_GROUPS
}
