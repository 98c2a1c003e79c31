/// <summary>
/// Another player's invitation to a game.
/// </summary>
public class NotifyInvitedGameDTO : CDTOBase
{
	public string GameKey;
	public string FromKey;

	public NotifyInvitedGameDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.game.dto.NotifyInvitedGameDTO";
	}
}
