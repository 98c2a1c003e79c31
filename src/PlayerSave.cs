/// <summary>
/// What the game keeps of the local player between runs, in one file of Gem.Save. Get returns
/// the one instance of the running game, read back from that file the first time.
/// </summary>
public class PlayerSave
{
	private const string M_FILE_NAME = "PlayerSave.dat";
	private static PlayerSave s_instance;
	private static Gem s_game;

	public string SessionToken;
	public string UserKey;
	public long UserGolfUID;
	public bool HasSeenCardsCollectOnce;
	public bool HasSeenLostNotchPerMatchMsg;
	public string FriendToAddKey;
	public string FriendToAddStateName;

	public static PlayerSave Get()
	{
		if (s_instance == null || s_game != Gem.instance)
		{
			s_game = Gem.instance;
			s_instance = Gem.Save.LoadObject<PlayerSave>(M_FILE_NAME) ?? new PlayerSave();
		}
		return s_instance;
	}

	public void Save()
	{
		Gem.Save.SaveObject(this, M_FILE_NAME);
	}

	/// <summary>Forgets the player: the file goes and the next Get starts blank.</summary>
	public void Clear()
	{
		Gem.Save.DeleteObject(M_FILE_NAME);
		s_instance = null;
	}

	/// <summary>Remembers a player to add as a friend, and the state the request was made in.</summary>
	public void SetFriendToAdd(string userKey, string stateName)
	{
		FriendToAddKey = userKey;
		FriendToAddStateName = stateName;
	}
}
