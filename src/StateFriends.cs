/// <summary>
/// The "Friends" state: adds the friend kept in PlayerSave, then goes back to the state the
/// request came from.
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
			playerSave.FriendToAddKey = null;
			playerSave.Save();
		}
		FSM.ReturnToPreviousState();
	}
}
