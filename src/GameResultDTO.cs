/// <summary>
/// What the local player won in a finished game, as the server reckons it.
/// </summary>
public class GameResultDTO : CDTOBase
{
	public int XPWon;
	public int MoneyPrimaryWon;

	public GameResultDTO()
	{
		ServerClassName = "com.obvovan.masters.server.event.game.dto.GameResultDTO";
	}
}
