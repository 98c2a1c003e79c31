using ObvoVan.Gem;

/// <summary>
/// The "ConnectFacebook" state: links the current player to the signed-in Facebook user on the
/// server, then returns to the state it was given.
/// </summary>
public class StateConnectFacebook : State
{
	public const string EVENT_LINK_FB_ACCOUNT = "com.obvovan.masters.server.event.user.LinkFBAccount";

	private string m_nextState;

	public StateConnectFacebook() : base("ConnectFacebook")
	{
	}

	public override void Begin(object arg)
	{
		m_nextState = (string)arg;
		FacebookDTO dto = new FacebookDTO();
		dto.FacebookID = Main.instance.Social.UserID;
		dto.AccessToken = Main.instance.Social.AccessToken;
		Catapult.Publish(EVENT_LINK_FB_ACCOUNT, dto, _onLinked);
	}

	private void _onLinked(CEventDTO dto)
	{
		if (!dto.Validate<FacebookDTO>(true, true))
		{
			FSM.ChangeState("Error", "[StateConnectFacebook] the server refused to link the Facebook account");
			return;
		}
		Main.instance.Player.FacebookID = ((FacebookDTO)dto.Attachment).FacebookID;
		FSM.ChangeState(m_nextState);
	}
}
