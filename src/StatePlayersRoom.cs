/*
 * FSM state for the players room, which here shows the end-of-game results. Begin sends the FSM to
 * Error when PlayersRoomParams is missing. Otherwise it wires the back and new-game buttons and
 * subscribes to game chat. It fills the end-level view for an end-game room and replays the
 * player's living chat messages. Unless the AI end popup is showing, both buttons and Escape leave
 * through CleanUpGame, and BackToHome records which one was used. End unwires everything, destroys
 * the params and resets the fields, so PlayersRoomParams must be set again before the next Begin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ObvoVan;
using ObvoVan.Gem;

public class StatePlayersRoom : StateUIBase<PlayersRoomUIController>
{
    /* MEMBERS */

    public PlayersRoomParams PlayersRoomParams;
    /// <summary>
    /// This is true when the player left with back or Escape, and false after choosing a new game.
    /// </summary>
    public bool BackToHome = false;

    private Coroutine m_aiChatCallLater;
    private bool m_isFromAIGame = false;

    /* CONSTRUCTOR */

    public StatePlayersRoom() : base("PlayersRoom", "PlayersRoom")
	{
	}

    public override void Destroy()
    {
        base.Destroy();
        // Calling End here releases listeners, params and the coroutine if the state is destroyed
        // while active. End checks UI and params for null.
        End();
    }

    /* FSM METHODS */

    public override void Begin(object arg)
    {
        if (PlayersRoomParams == null)
        {
            FSM.ChangeState("Error", "[StatePlayersRoom] Params are not set");
            return;
        }

        SoundManager.StopMusic();

        UI.Init();

        if (Main.HasInstance && Main.instance.Catapult != null && Main.instance.Catapult.Game != null)
            Main.instance.Catapult.Game.SignalOnChat += _onReceivedChatMsg;

        if (UI.BtnBack != null)
        {
            UI.BtnBack.onClick.AddListener(_onClickBtnBack);
            UI.BtnBack.interactable = true;
        }

        if (UI.BtnNewGame != null)
        {
            UI.BtnNewGame.onClick.AddListener(_onClickBtnNewGame);
            UI.BtnNewGame.interactable = true;
        }

        if (UI.TxtNewGame != null)
            UI.TxtNewGame.text = Localise.Get(LocaliseConstants.END_LEVEL_NEW_GAME);

        // Only an end-game room fills in results. The buttons, chat and messages are set up in
        // every case.
        if (PlayersRoomParams.PlayersRoomState == PlayersRoomState.END_GAME_ROOM)
            _onEndGame();

        // Messages that are still live are shown again so the room starts with the current chat.
        List<ChatMessage> livingMsgs = Main.instance.Player.Chat.GetLivingMessages();
        for (int i = 0; i < livingMsgs.Count; ++i)
            UI.AddChatMsg(livingMsgs[i].msgType, livingMsgs[i].fromKey);
    }
   
    public override void End()
    {
        if (UI != null)
        {
            if (UI.BtnBack != null)
                UI.BtnBack.onClick.RemoveAllListeners();

            if (UI.BtnNewGame != null)
                UI.BtnNewGame.onClick.RemoveAllListeners();

            if (UI.FireworkSystem != null)
                UI.FireworkSystem.Stop();

            UI.StopAnimations();
        }

        base.End();

        // The params are destroyed and then cleared, so a later Begin without new params goes to
        // Error.
        if (PlayersRoomParams != null)
            PlayersRoomParams.Destroy();

        if (Main.HasInstance && Main.instance.Catapult != null && Main.instance.Catapult.Game != null)
            Main.instance.Catapult.Game.SignalOnChat -= _onReceivedChatMsg;

        // A running chat coroutine is stopped on the state's instance before the reference is
        // dropped.
        if (HasInstance && m_aiChatCallLater != null)
            instance.StopCoroutine(m_aiChatCallLater);

        PlayersRoomParams = null;
        m_aiChatCallLater = null;
        m_isFromAIGame = false;       
    }

    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            _onClickBtnBack();
    }

    /* PRIVATE AND PROTECTED METHODS */

    private void _onEndGame()
    {
        UI.Game = PlayersRoomParams.Game;

        int i = 0;
        if (PlayersRoomParams.Game != null && PlayersRoomParams.Game.Players != null)
        {
            foreach (GamePlayer player in PlayersRoomParams.Game.Players)
            {
                // Each player's index is their order in the game's list. The third argument is
                // true where FinalPosition is 0.
                UI.AddPlayerToEndLevel(player, i, player.FinalPosition == 0);
                ++i;
            }
        }

        if (PlayersRoomParams.Game != null)
            m_isFromAIGame = GameTypeExtension.IsAI(PlayersRoomParams.Game.TypeAsGameType);

        Player mainPlayer = Main.instance.Player;
        float xpPercentPrev;
        // The previous level is computed from the XP before this game. With CurrXP 1200 and XPWon
        // 200, GetLevel gets 1000 and also writes the progress value into xpPercentPrev.
        int levelPrev = PlayerXPLevelUtil.GetLevel(mainPlayer.CurrXP - PlayersRoomParams.XPWon, out xpPercentPrev);

        GamePlayer mainGamePlayer = Main.instance.Player.CurrGame != null ? Main.instance.Player.CurrGame.GetMainGamePlayer() : null;
        // InitEndLevel runs only when the player's current game has a main game player. The final
        // position is looked up in the params' game by the player's key.
        if (mainGamePlayer != null) UI.InitEndLevel(levelPrev, PlayersRoomParams.XPWon, PlayersRoomParams.Game.GetPlayerByKey(mainPlayer.Key).FinalPosition, PlayersRoomParams.MoneyPrimaryWon, PlayersRoomParams.CardsWonKeys, mainPlayer.Stats.NumMastersCardVictories, mainGamePlayer.PlayerRank, Main.instance.Player.PlayerRank);
    }

    private void _onClickBtnBack()
    {
        if (HasInstance && SoundManager != null && Main.HasInstance && Main.instance.MainSounds != null)
            SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);

        // While the AI end popup is showing, back only moves it to its next state and the room
        // stays open.
        if (UI != null && UI.AIEndPopup != null && UI.AIEndPopup.IsShowing)
        {
            UI.AIEndPopup.ForceNextState();
            return;
        }

        // The flag is set before the state change, so it already holds the choice when CleanUpGame
        // begins.
        BackToHome = true;
        if (UI != null)
        {
            if (UI.FlagBackground != null)
                UI.FlagBackground.SetActive(true);
        }

        if (m_isFromAIGame && Main.HasInstance && Main.instance.Tracking != null)
            Main.instance.Tracking.TrackAIBtnBack();

        if (FSM != null)
            FSM.ChangeState("CleanUpGame");
    }

    private void _onClickBtnNewGame()
    {
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK);

        // This works like back: a showing AI popup is advanced and the new game is not started.
        if (UI.AIEndPopup != null && UI.AIEndPopup.IsShowing)
        {
            UI.AIEndPopup.ForceNextState();
            return;
        }

        BackToHome = false;

        if (m_isFromAIGame && Main.HasInstance && Main.instance.Tracking != null)
            Main.instance.Tracking.TrackAIBtnNewGame();

        FSM.ChangeState("CleanUpGame");
    }

    private void _onReceivedChatMsg(string playerKey, ChatMsgType chatMsgType)
    {
        UI.AddChatMsg(chatMsgType, playerKey);
    }
}
