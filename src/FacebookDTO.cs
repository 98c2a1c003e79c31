/// <summary>
/// A Facebook account as the server links it: the Facebook user, and the game account it belongs
/// to (its key, golf id and session).
/// </summary>
public class FacebookDTO : CDTOBase
{
	public string AccessToken;
	public string FacebookID;
	public string SessionToken;
	public string Key;
	public long GolfUID;

	public FacebookDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.user.dto.FacebookDTO";
	}
}
