using UnityEngine;
using System;
using Facebook.Unity;
using ObvoVan;
using ObvoVan.Gem;

/// <summary>
/// Links the current account to Facebook, logging in first if needed, and merges into an existing
/// Facebook account when the player agrees.
/// </summary>
public class StateLinkToFacebook : State
{
    /* MEMBERS */

    private AndroidDialog m_androidDialog;

    /* CONSTRUCTOR */

    public StateLinkToFacebook() : base("LinkToFacebook")
	{
	}

    public override void Destroy()
    {
        base.Destroy();
        End();
    }

    /* FSM METHODS */

    public override void Begin(object arg = null)
    {
        if (Main.instance.Social.IsLoggedIn)
        {
            _checkFacebookAccount();
            return;
        }

        // If the connection drops during login, the disconnect handling returns to this state.
        DisconnectedManager.RETURN_TO_STATE = "LinkToFacebook";

        if (!Main.instance.Social.IsInited)
            Main.instance.Social.Init(_onSocialInited);
        else
            _onSocialInited();
    }

    public override void End()
    {
        if (Main.instance != null && Main.instance.Catapult != null && Main.instance.Catapult.User != null)
        {
            Main.instance.Catapult.User.SignalOnMergeFB -= _onMergeFacebook;
            Main.instance.Catapult.User.SignalOnCheckFBExist -= _onCheckFBExist;
        }

        if (m_androidDialog != null)
        {
            m_androidDialog.ActionComplete -= _onAndroidDialogLinkFacebookClose;
            m_androidDialog = null;
        }
    }

    /* PRIVATE AND PROTECTED METHODS */

    private void _onSocialInited()
    {
        if (!Main.instance.Social.IsLoggedIn)
            Main.instance.Social.Login(_onSocialLogin);
        else
            _onSocialLogin(true, false);
    }

    private void _onSocialLogin(bool success, bool didCancel)
    {
        // The login callback can arrive after the state has been left, so it is ignored then.
        if (FSM.CurrState != this)
            return;

        DisconnectedManager.Clear();

        if (!success)
        {
            FSM.ReturnToPreviousState();
            return;
        }

        _checkFacebookAccount();
    }

    private void _checkFacebookAccount()
    {
        Main.instance.Catapult.User.SignalOnCheckFBExist += _onCheckFBExist;
        Main.instance.Catapult.User.CheckFBExist(Main.instance.Social.UserID);
    }

    private void _onCheckFBExist(string facebookID, bool isExist)
    {
        Main.instance.Catapult.User.SignalOnCheckFBExist -= _onCheckFBExist;

        // The answer must match the current Facebook user; a different ID means a stale or
        // mismatched reply.
        if (facebookID != Main.instance.Social.UserID)
        {
            ObvoVan.Gem.FSM.ChangeState("Error", "[StateLinkToFacebook] Error when we try to check if the fb exist cause the fb returned by server is:" + facebookID + " and the actual facebook id is:" + Main.instance.Social.UserID);
            return;
        }

        // The user exists
        if (isExist)
        {
            // An existing account for this Facebook ID needs consent before merging, so a yes/no
            // dialog is shown.
            m_androidDialog = AndroidDialog.Create( Localise.Get(LocaliseConstants.SETTINGS_MERGE_FB_TITLE), Localise.Get(LocaliseConstants.SETTINGS_MERGE_FB_BODY), Localise.Get(LocaliseConstants.YES), Localise.Get(LocaliseConstants.NO) );
            m_androidDialog.ActionComplete += _onAndroidDialogLinkFacebookClose;
            return;
        }

        Main.instance.Tracking.TrackLinkFacebook();

        // No account exists, so the current one is linked directly, passing the state to return
        // to.
        ObvoVan.Gem.FSM.ChangeState("ConnectFacebook", FSM.PrevState.Name);
    }

    private void _onAndroidDialogLinkFacebookClose(AndroidDialogResult result)
    {
        if (m_androidDialog != null)
            m_androidDialog.ActionComplete -= _onAndroidDialogLinkFacebookClose;

        bool yesClicked = result.Equals(AndroidDialogResult.YES);
        if (yesClicked)
            _mergeToFacebook();
        else
        {
            if (ObvoVan.Gem.FSM.CurrState == this)
                ObvoVan.Gem.FSM.ReturnToPreviousState();
        }
    }

    private void _mergeToFacebook()
    {
        FacebookDTO facebookDTO = new FacebookDTO();
        facebookDTO.AccessToken = Main.instance.Social.AccessToken;
        facebookDTO.FacebookID = Main.instance.Social.UserID;

        Main.instance.Catapult.User.SignalOnMergeFB += _onMergeFacebook;
        Main.instance.Catapult.User.MergeFBAccount(facebookDTO);
    }

    private void _onMergeFacebook(FacebookDTO facebookDTO)
    {
        Main.instance.Catapult.User.SignalOnMergeFB -= _onMergeFacebook;

        if (facebookDTO == null)
        {
            ObvoVan.Gem.FSM.ChangeState("Error", "[StateLinkToFacebook] In _onMergeFacebook, but we don't have a facebookDTO");
            return;
        }

        // A merge changes the user key, so the player is saved under the new credentials and fully
        // reloaded through Disconnect and then Login.
        if (facebookDTO.FacebookID == Main.instance.Social.UserID)
        {
            /* When a player merges his account we need to reload everything, we can't update the user object cause the user key gonna be different and Player has alot
             * of references to this object. The easiest and safest way is to relead everything for this user.
             
             * Also important to mention is that the player already has a player logged in, we need to save the new user info and restart:
                - Save the new player Key, new session token and golf id and destroy everything related to player
                - Disconnect from the old player
                - State disconnected from the new player and go to the Login state again
             */

            Main.instance.Player.FacebookID = facebookDTO.FacebookID;

            // Save new data
            PlayerSave playerSave = PlayerSave.Get();
            playerSave.SessionToken = facebookDTO.SessionToken;
            playerSave.UserKey = facebookDTO.Key;
            playerSave.UserGolfUID = facebookDTO.GolfUID;
            // The new session must be saved before Player is destroyed, because Login reads it
            // from PlayerSave.
            playerSave.Save();

            Main.instance.Tracking.TrackLinkFacebook();

            // Since player is logged in, we can't do anything related to it, we need to destroy it and reload it from scratch
            Main.instance.Player.Destroy();
            Main.instance.Player = null;

            if (HasInstance && Catapult != null)
                Catapult.User = null;

            StateDisconnect stateDisconnect = ObvoVan.Gem.FSM.GetState<StateDisconnect>();
            stateDisconnect.DisconnectReason = CDisconnectReason.RECONNECTING;

            ObvoVan.Gem.FSM.ChangeState("Disconnect", "Login");
        }
        else
        {
            ObvoVan.Gem.FSM.ChangeState("Error", "[StateLinkToFacebook] Error when we received facebook id(" + facebookDTO.FacebookID + ") from com.obvovan.masters.server.event.user.MergeFBAccount, the actual facebook id is:" + Main.instance.Social.UserID);
            return;
        }
    }
}
