/// <summary>
/// A server error: its type (108: the prize was already claimed), its message and its data.
/// </summary>
public class CError
{
	public int Type;
	public string Message;
	public object Data;
}
