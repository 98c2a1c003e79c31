/// <summary>
/// The "Friends" state: adds the friend kept in PlayerSave, tracked as an invite from the state the
/// request came from (the players room), then leaves the finished game as the room's Back does,
/// since the room can't be entered again.
/// </summary>
public class StateFriends : State
{
	public StateFriends() : base("Friends")
	{
	}

	public override void Begin(object arg)
	{
		PlayerSave playerSave = PlayerSave.Get();
		if (playerSave.FriendToAddKey != null)
		{
			Main.instance.Player.Friends.AddFriend(playerSave.FriendToAddKey);
			Main.instance.Tracking.TrackInviteFriends(playerSave.FriendToAddStateName, 1, false);
			playerSave.FriendToAddKey = null;
			playerSave.FriendToAddStateName = null;
			playerSave.Save();
		}
		FSM.GetState<StatePlayersRoom>().BackToHome = true;
		FSM.ChangeState("CleanUpGame");
	}
}
