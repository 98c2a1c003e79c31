using UnityEngine;

/// <summary>
/// The "Login" state: connects to the server and logs in with the session kept in PlayerSave, or
/// as a new player, then makes the reply Main's player, keeps its session and asks for the store's
/// promotion and the player's card collection; after a dropped connection it goes on to
/// DisconnectedManager.RETURN_TO_STATE.
/// </summary>
public class StateLogin : State
{
	public StateLogin() : base("Login")
	{
	}

	public override void Begin(object arg)
	{
		Catapult.Open();
		LoginDTO dto = new LoginDTO();
		dto.SessionToken = PlayerSave.Get().SessionToken;
		Catapult.Publish(LoginDTO.EVENT, dto, _onLogin);
	}

	private void _onLogin(CEventDTO dto)
	{
		if (!dto.Validate<Player>(true, true))
		{
			FSM.ChangeState("Error", "[Login] the server refused the login");
			return;
		}
		Player player = (Player)dto.Attachment;
		dto.Attachment = null;
		Main.instance.Player = player;
		Catapult.SessionToken = player.SessionToken;
		if (Catapult.User == null)
		{
			Catapult.User = new UserCatapultConnection();
		}
		Catapult.Promotion.GetCommercialPromotion();
		Catapult.GameOfCrowns.GetPlayerGOCCards();

		PlayerSave playerSave = PlayerSave.Get();
		playerSave.SessionToken = player.SessionToken;
		playerSave.UserKey = player.Key;
		playerSave.UserGolfUID = player.GolfUID;
		playerSave.Save();
		PlayerTagsSave tagsSave = PlayerTagsSave.Get();
		tagsSave.TagsEndMS = player.Tags.TimedTags;
		tagsSave.Save();
		Debug.Log("[Login] logged in as " + player.Key + " (GolfUID " + player.GolfUID + ")");
		string returnToState = DisconnectedManager.RETURN_TO_STATE;
		DisconnectedManager.Clear();
		if (returnToState != null)
		{
			FSM.ChangeState(returnToState);
		}
	}
}
