public static class PlayerNicknameUtil
{
	/// <summary>The player's nickname, or "Golfer" and the golf id when there is none.</summary>
	public static string GetNicknameForDisplay(UserDTO user)
	{
		return string.IsNullOrEmpty(user.GolfNickname) ? "Golfer " + user.GolfUID : user.GolfNickname;
	}
}
