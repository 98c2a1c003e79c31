using UnityEngine;
using ObvoVan;
using ObvoVan.Gem;

/// <summary>
/// Logs out of Facebook and the server, clears the save, and restarts at Login as a guest.
/// </summary>
public class StateLogoutFacebook : State
{
    /* CONSTRUCTOR */
	public StateLogoutFacebook() : base("LogoutFacebook")
	{

	}

    public override void Begin(object arg = null)
    {
        // Disconnect from the server and clear, PlayerSave is cleared as well, next time we try to connect with the server we'll connect as a guess
        if (Main.HasInstance && Main.instance.Catapult != null && Main.instance.Catapult.Connect != null)
            Main.instance.Catapult.Disconnect(CDisconnectReason.RECONNECTING);

        if (Main.HasInstance && Main.instance.Social.IsInited && Main.instance.Social.IsLoggedIn)
            Main.instance.Social.Logout();

        // Clear the player save
        PlayerSave playerSave = PlayerSave.Get();
        // The save must be cleared before Login or the next connect would reuse the old session.
        playerSave.Clear();

        // Clear and destroy the user object
        Player player = Main.HasInstance ? Main.instance.Player : null;
        if (player != null)
        {
            // Clear the user object
            player.Destroy();

            if (Main.HasInstance)
                Main.instance.Player = null;

            if (HasInstance && Catapult != null)
                Catapult.User = null;
        }

        ObvoVan.Gem.FSM.ChangeState("Login");
    }
}
