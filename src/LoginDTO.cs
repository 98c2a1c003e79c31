/// <summary>
/// Login request: the session of a returning player, or null for a new player.
/// </summary>
public class LoginDTO : CDTOBase
{
	public const string EVENT = "com.obvovan.masters.server.event.user.Login";

	public string SessionToken;

	public LoginDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.user.dto.LoginDTO";
	}
}
