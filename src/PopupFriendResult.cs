/*
 * Shows the result of a friend search and lets the player add the found user. SetUser does one of
 * two things. If no user came back, it shows a localised error naming the searched ID. Otherwise
 * it stores the user in the local user DB and shows their name, level, optional ranking and
 * avatar. The add button is enabled only for someone who is neither the player nor already a
 * friend. Clicking add subscribes to the friends manager's add signal, sends the request and
 * clears the stored key. The handler then unsubscribes and either shows an error or hides the
 * popup. Clear resets the view to the generic avatar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using ObvoVan.Gem;

public class PopupFriendResult : GamePopup
{
    /* MEMBERS */

    public Text TxtError;
    public Image FriendAvatar;
    public GameObject FriendGameObject;
    public Button BtnAdd;
    public Text TxtFriendName;
    public Text TxtFriendLevel;
    public PlayerRankingDisplayer PlayerRankingDisplayer;
    public GameObject IcnFb;

    private String m_currentFriendKey;

    /* CONSTRUCTOR */

    public PopupFriendResult() : base()
    {
    }

    public override void Awake()
    {
        base.Awake();

        m_canBeSkipped = false;

        // These views start hidden until SetUser or Clear decides what to show.
        TxtError.gameObject.SetActive(false);
        FriendGameObject.SetActive(false);
        PlayerRankingDisplayer.gameObject.SetActive(false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BtnAdd != null)
            BtnAdd.onClick.RemoveAllListeners();

        // The add handler is still subscribed if the popup is destroyed while a request is
        // pending, so it is removed here. The guards cover shutdown after Main or the player is
        // gone.
        if (Main.HasInstance && Main.instance.Player != null && Main.instance.Player.Friends != null)
            Main.instance.Player.Friends.SignalOnAddFriend -= _onCheckAddFriend;

        TxtError = null;
        FriendAvatar = null;
        FriendGameObject = null;
        BtnAdd = null;
        TxtFriendName = null;
        TxtFriendLevel = null;
        PlayerRankingDisplayer = null;
        IcnFb = null;
        m_currentFriendKey = null;
    }

    /* PUBLIC METHODS */

    public void SetUser(UserDTO userDTO, long golfUIDSearched)
    {
        if (userDTO == null)
        {
            string content = Localise.Get(LocaliseConstants.FRIENDS_ERROR_SEARCH_FRIEND);
            // The numeric ID is turned into text and replaces the tag, so a search for 12345 puts
            // "12345" where the tag stood.
            content = content.Replace(LocaliseConstants.FRIENDS_ERROR_SEARCH_FRIEND_TAG, golfUIDSearched + string.Empty);

            TxtError.text = content;
            FriendGameObject.SetActive(false);
            TxtError.gameObject.SetActive(true);
            return;
        }

        // Update local user info
        userDTO = Main.instance.UserDB.AddOrUpdateUser(userDTO);

        // From here on, the instance returned by AddOrUpdateUser is used, not the one passed in.
        IcnFb.SetActive(userDTO.IsFacebookUser);

        // Player ranking, only available for the enhanced version
        if (userDTO.PlayerRank != null)
        {
            PlayerRankingDisplayer.Player = userDTO;
            PlayerRankingDisplayer.gameObject.SetActive(true);
        }
        else
            PlayerRankingDisplayer.gameObject.SetActive(false);

        FriendGameObject.SetActive(true);

        m_currentFriendKey = userDTO.Key;
        TxtFriendLevel.text = userDTO.CurrLevel + string.Empty;
        // Non-Facebook users get the display form from PlayerNicknameUtil, while Facebook users
        // show GolfNickname as is.
        TxtFriendName.text = !userDTO.IsFacebookUser ? PlayerNicknameUtil.GetNicknameForDisplay(userDTO) : userDTO.GolfNickname;

        // The avatar arrives later through _onProfileImageLoaded, which checks whether the popup
        // still exists.
        userDTO.LoadImageTexture2D(_onProfileImageLoaded, true);

        // If it's our friend mark that the button is not enabled, if not allow the player to add this friend if he is not adding them already
        if (userDTO.GolfUID == Main.instance.Player.GolfUID || Main.instance.Player.Friends.HasFriend(userDTO.Key, userDTO.GolfUID, userDTO.FacebookID))
            BtnAdd.interactable = false;
        else
        {
            BtnAdd.interactable = true;
            // Old listeners are removed first so repeated SetUser calls do not stack several add
            // handlers on one button.
            BtnAdd.onClick.RemoveAllListeners();
            BtnAdd.onClick.AddListener(_onClickToAddPlayer);
        }
    }

    public void Clear()
    {
        FriendGameObject.SetActive(false);
        TxtError.gameObject.SetActive(false);
        PlayerRankingDisplayer.gameObject.SetActive(false);

        TxtError.text = string.Empty;

        Texture2DUtil.Load("Avatars/icn_avatarGeneric", _onProfileImageLoaded);
    }

    /* PROTECTED AND PRIVATE METHODS */

    private void _onProfileImageLoaded(Texture2D texture, string url)
    {
        if (texture == null)
        {
            Debug.LogError("[PopupFriendResult] Couldn't load the player's profile image");
            return;
        }

        // We may be already destroyed
        if (FriendAvatar == null)
            return;

        // The sprite is the bottom-left square of the texture, sized by the shorter edge. A
        // 200x120 texture gives a 120x120 sprite pivoted at its centre.
        float minSize = texture.width < texture.height ? texture.width : texture.height;

        FriendAvatar.sprite = Sprite.Create(texture, new Rect(0, 0, minSize, minSize), new Vector2(0.5f, 0.5f));
    }

    private void _onClickToAddPlayer()
    {
        // Removing the listener at once stops a second click from sending a duplicate request
        // while the first is pending.
        BtnAdd.onClick.RemoveAllListeners();

        Main.instance.Player.Friends.SignalOnAddFriend += _onCheckAddFriend;
        Main.instance.Player.Friends.AddFriend(m_currentFriendKey);
        // The key is no longer needed once the request is sent. A new SetUser call sets it again.
        m_currentFriendKey = null;

        Main.instance.Tracking.TrackInviteFriends(FSM.CurrState.Name, 1, false);
    }

    private void _onCheckAddFriend(UserDTO friend)
    {
        // Unsubscribing first makes this a one-shot reply to the request sent by
        // _onClickToAddPlayer.
        Main.instance.Player.Friends.SignalOnAddFriend -= _onCheckAddFriend;

        // A null friend means the add failed: the popup stays open with the error.
        if (friend == null)
        {
            TxtError.text = Localise.Get(LocaliseConstants.FRIENDS_ERROR_ADD_FRIEND);
            TxtError.gameObject.SetActive(true);
            return;
        }

        Hide(true, true);
    }
}
