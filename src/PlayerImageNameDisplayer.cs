using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's slot in the players room: avatar, name, result and level. A random slot stands for
/// a player still being looked for.
/// </summary>
public class PlayerImageNameDisplayer : MonoBehaviour
{
	public Image PlayerAvatar;
	public Text TxtName;
	public PlayerEndLevelDisplayer PlayerEndLevelDisplayer;
	public XPBarDisplayer XPBarDisplayer;

	public GamePlayer Player { get; private set; }

	public bool IsRandom { get; private set; }

	public PlayerScoresColoursBase PlayerScoresColours
	{
		get { return Player != null ? Player.Color : null; }
	}

	public void SetPlayer(GamePlayer player)
	{
		Player = player;
		IsRandom = false;
		TxtName.text = player.Key;
		PlayerEndLevelDisplayer.Init(player.Key);
	}

	public void SetRandomPlayer()
	{
		Player = null;
		IsRandom = true;
		TxtName.text = "?";
	}
}
