using System.Collections.Generic;

/// <summary>
/// The player's friends; adding one is answered by the server through SignalOnAddFriend, with the
/// friend, or null when it failed.
/// </summary>
public class PlayerFriends
{
	public const string EVENT_ADD_FRIEND = "com.obvovan.masters.server.event.user.AddFriend";

	public List<UserDTO> Friends = new List<UserDTO>();

	public event SignalOnAddFriendHandler SignalOnAddFriend;

	public bool HasFriend(string key, long golfUID, string facebookID)
	{
		return Friends.Exists(friend => friend.Key == key || friend.GolfUID == golfUID || (facebookID != null && friend.FacebookID == facebookID));
	}

	public void AddFriend(string key)
	{
		UserDTO dto = new UserDTO();
		dto.Key = key;
		Gem.Catapult.Publish(EVENT_ADD_FRIEND, dto, reply =>
		{
			UserDTO friend = reply.Validate<UserDTO>(true, true) ? (UserDTO)reply.Attachment : null;
			reply.Attachment = null;
			if (friend != null)
			{
				Friends.Add(friend);
			}
			if (SignalOnAddFriend != null)
			{
				SignalOnAddFriend(friend);
			}
		});
	}

	public delegate void SignalOnAddFriendHandler(UserDTO friend);
}
