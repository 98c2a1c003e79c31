/// <summary>
/// A game entity, known by its key, such as "GOCCard.Stark_1".
/// </summary>
public class CEntity : CDTOBase
{
	public string Key;
}
