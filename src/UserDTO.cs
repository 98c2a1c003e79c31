/// <summary>
/// A player as the server describes one.
/// </summary>
public class UserDTO : CDTOBase
{
	public string Key;
	public long GolfUID;
	public string FacebookID;
	public string GolfNickname;
	public PlayerRank PlayerRank;

	public UserDTO()
	{
		ServerClassName = "com.obvovan.masters.server.model.user.UserDTO";
	}

	public bool IsFacebookUser
	{
		get { return FacebookID != null; }
	}
}
