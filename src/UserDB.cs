using System.Collections.Generic;

/// <summary>
/// The users the game has met, held as Main.instance.UserDB, one instance a user key: a user sent
/// again updates the one kept, keeping the nickname, level and rank that it does not carry.
/// </summary>
public class UserDB
{
	private readonly Dictionary<string, UserDTO> m_users = new Dictionary<string, UserDTO>();

	public UserDTO AddOrUpdateUser(UserDTO user)
	{
		UserDTO stored;
		if (!m_users.TryGetValue(user.Key, out stored))
		{
			m_users[user.Key] = user;
			return user;
		}
		stored.GolfNickname = user.GolfNickname ?? stored.GolfNickname;
		stored.FacebookID = user.FacebookID;
		stored.CurrLevel = user.CurrLevel != 0 ? user.CurrLevel : stored.CurrLevel;
		stored.PlayerRank = user.PlayerRank ?? stored.PlayerRank;
		return stored;
	}
}
