/// <summary>
/// A player as the server describes one.
/// </summary>
public class UserDTO : CDTOBase
{
	public string Key;
	public long GolfUID;
	public string FacebookID;
}
