/// <summary>
/// The base of the objects exchanged with the game server; ServerClassName names the server's
/// class of the object.
/// </summary>
public class CDTOBase
{
	public string ServerClassName;

	public virtual void Destroy()
	{
	}
}
