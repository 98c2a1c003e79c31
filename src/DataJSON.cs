/// <summary>
/// The base of a list of entities read from a data file; OnDeserialise runs once it is read.
/// </summary>
public class DataJSON
{
	public virtual void OnDeserialise()
	{
	}
}
