/*
 * Builds and runs a scrolling tournament leaderboard popup that mixes prize header rows, a closing
 * separator and ranked player rows. Init resets any earlier list and fills the texts, buttons and
 * timer. _initLeaderboard then turns the group's scores into a flat list of logical rows and fills
 * the first pooled displayers. After a half-second wait tween, which Update advances by hand,
 * _activeList measures the grid, sets the scroll limits and an optional auto-scroll to the main
 * player. From then on Update recycles a fixed set of displayers: when the grid moves past a row,
 * the displayer leaving one end moves to the other end and is refilled from the logical list at
 * m_currentIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using TMPro;

using ObvoVan.Gem;


/// <summary>
/// The Class PopupSpecialLeaderboard.
/// </summary>
public class PopupSpecialLeaderboard : GamePopup
{
    #region const

    /// <summary>
    /// Maximum of items that must have the list before allowing scroll
    /// </summary>
    private static int M_MAX_ITEMS_BEFORE_ACTIVE_LIST = 8;

    /// <summary>
    /// Maximum speed used to move the list to the player position
    /// </summary>
    private static float M_POS_TO_GO_SPEED_MAX = 100f;

    #endregion


    #region inspector    

    //---------
    // Default
    //---------
    [Header("Default")]
    public TextMeshProUGUI TxtPopupTitle;
    public TextMeshProUGUI TxtPlayerScore;
    public Button BtnClose;
    public Button BtnOK;
    public TextMeshProUGUI TxtBtnOK;
    public TimerDisplayer TimerDisplayer;
    //------------
    // Leaderboard
    //------------
    [Header("Leaderboard")]
    public ScrollRect ScrollContainer;
    public GridLayoutGroup GridLayout;
    /// <summary>
    /// Supplies the displayer objects; PooledAmount bounds how many are created and is compared
    /// with the logical row count when scrolling down.
    /// </summary>
    public StackPool StackPool;
    /// <summary>
    /// Its raycast blocking is turned off while the list auto-scrolls to the main player and turned
    /// back on when the scroll arrives.
    /// </summary>
    public CanvasGroup ScrollListCanvas;
    //---------

    #endregion


    #region members    

    private List<SpecialLeaderboardDisplayer> m_specialDisplayed;
    /// <summary>
    /// False from the start of Init until _activeList has measured the grid; while false, Update
    /// skips all scrolling logic.
    /// </summary>
    private bool m_listIsInited;
    /// <summary>
    /// Grid Y that triggers the next recycle; it moves by one row step each time a displayer is
    /// recycled.
    /// </summary>
    private float m_gridLayoutPositionY;
    /// <summary>
    /// Rounded grid Y when the list was activated, the lowest position allowed while the first
    /// logical row is at the top.
    /// </summary>
    private float m_initialGridLayoutPositionY;
    /// <summary>
    /// Highest grid Y allowed once the last logical row is in the window; computed in _activeList.
    /// </summary>
    private float m_gridLayoutMaxPositionY;
    /// <summary>
    /// Number of logical rows, counting prize rows and the separator.
    /// </summary>
    private int m_numTotalObject;
    private int m_numCorrectlyDisplayed;
    /// <summary>
    /// Index in m_allLogicalObjects of the row shown by the first displayer.
    /// </summary>
    private int m_currentIndex;
    /// <summary>
    /// Height of one row: cell height plus vertical spacing.
    /// </summary>
    private float m_sizeAndSpacingY;
    private ObvoVan.Tween m_tweenWait;
    private float m_gridBound;

    /// <summary>
    /// Last rounded grid position seen by Update; comparing the live position with it gives the
    /// scroll direction.
    /// </summary>
    private Vector3 m_vecGridLayoutPosition = Vector3.zero;
    private Vector3 m_displayerPosition = Vector3.zero;

    /// <summary>
    /// Every row in display order; the pooled displayers only show a window of it.
    /// </summary>
    private List<LogicalSpecialLeaderboardObject> m_allLogicalObjects;

    /// <summary>
    /// -1 means no auto-scroll. While _initLeaderboard runs it holds the main player's row index,
    /// which _initPosToGo turns into a target grid Y.
    /// </summary>
    private float m_posToGo = -1f;
    /// <summary>
    /// Grid Y added per frame during the auto-scroll, capped at M_POS_TO_GO_SPEED_MAX.
    /// </summary>
    private float m_posToGoSpeed;

    #endregion


    #region class methods        

    public override void Awake()
    {            
        m_sizeAndSpacingY = GridLayout.spacing.y + GridLayout.cellSize.y;
        
        m_canBeSkipped = false;

        base.Awake();
    }

    public override void OnDestroy()
    {            
        base.OnDestroy();

        if (BtnOK != null)
        {
            BtnOK.onClick.RemoveAllListeners();
        }

        // Close.
        if (BtnClose != null)
        {
            BtnClose.onClick.RemoveAllListeners();
        }

        // The wait tween may still be pending if the popup is destroyed within the half-second
        // delay, so it is unhooked and handed back through Tween.Return.
        if (m_tweenWait != null)
        {
            m_tweenWait.SignalOnFinished -= _activeList;
            ObvoVan.Tween.Return(m_tweenWait);
        }

        TxtPopupTitle = null;
        TxtPlayerScore = null;
        BtnClose = null;
        BtnOK = null;
        TxtBtnOK = null;
        TimerDisplayer = null;

        ScrollContainer = null;
        GridLayout = null;
        StackPool = null;
        ScrollListCanvas = null;
    }

    public override void Update()
    {            
        base.Update();

        // Nothing else here drives the wait tween, so it is advanced from this Update; _activeList
        // only fires through it.
        if (m_tweenWait != null)
        {
            m_tweenWait.Update();
        }

        if (!m_listIsInited)
        {            
            return;
        }

        // Auto-scroll to the main player. The grid moves up by a fixed amount per frame, so how
        // long it takes depends on frame rate. It stops at the target or the maximum position,
        // then input is unblocked and m_posToGo returns to -1.
        if (m_posToGo >= 0f)
        {            
            if (GridLayout.transform.localPosition.y >= m_posToGo || GridLayout.transform.localPosition.y >= m_gridLayoutMaxPositionY)
            {                
                ScrollListCanvas.blocksRaycasts = true;
                m_posToGo = -1f;
            }
            else
            {                
                GridLayout.transform.localPosition = new Vector3(GridLayout.transform.localPosition.x, GridLayout.transform.localPosition.y + m_posToGoSpeed);
            }            
        }        

        // With fewer than M_MAX_ITEMS_BEFORE_ACTIVE_LIST rows the scroll rect is disabled and
        // nothing needs recycling.
        if (ScrollContainer != null && !ScrollContainer.enabled)
        {
            return;
        }

        // The grid has not moved since the last frame, so there is nothing to recycle.
        if (GridLayout.transform.localPosition.y == m_vecGridLayoutPosition.y)
        {
            return;
        }

        // Below...
        if (GridLayout.transform.localPosition.y < m_vecGridLayoutPosition.y)
        {            
            // The grid is snapped to a whole Y, so an unmoved list compares equal on the next
            // frame.
            m_vecGridLayoutPosition.y = Mathf.Round(GridLayout.transform.localPosition.y);
            GridLayout.transform.localPosition = m_vecGridLayoutPosition;            

            // Moving down: once the grid is within one row of the recycle threshold, a row above
            // the window is needed. Example with a 100 step and a threshold of 300: at Y 400 or
            // less, the bottom displayer moves to the top and the threshold drops to 200.
            if (m_vecGridLayoutPosition.y <= m_gridLayoutPositionY + m_sizeAndSpacingY)
            {
                // At the first logical row there is nothing above, so the grid is held at its
                // initial Y. Mathf.Lerp clamps t to 1, so a t of 10 snaps straight to the target,
                // and clearing the velocity stops the drag.
                if (m_currentIndex == 0)
                {
                    if (m_vecGridLayoutPosition.y < m_initialGridLayoutPositionY)
                    {
                        ScrollContainer.velocity = Vector2.zero;

                        m_vecGridLayoutPosition.y = Mathf.Lerp(m_vecGridLayoutPosition.y, m_initialGridLayoutPositionY, 10f);
                        GridLayout.transform.localPosition = m_vecGridLayoutPosition;
                    }
                    return;
                }

                _updatePoolObjects(true);

                m_gridLayoutPositionY = m_gridLayoutPositionY - m_sizeAndSpacingY;
            }
        }
        // Upper...
        else if (GridLayout.transform.localPosition.y > m_vecGridLayoutPosition.y)
        {            
            m_vecGridLayoutPosition.y = Mathf.Round(GridLayout.transform.localPosition.y);
            GridLayout.transform.localPosition = m_vecGridLayoutPosition;

            // Moving up: once the grid is more than two rows past the threshold, the top displayer
            // is recycled to the bottom and the threshold rises by one row. Example with a 100
            // step and a threshold of 300: any Y above 500 triggers it.
            if (m_vecGridLayoutPosition.y > m_gridLayoutPositionY + m_sizeAndSpacingY * 2f)
            {                    
                // When the window already reaches the end of the logical list, the grid is clamped
                // at m_gridLayoutMaxPositionY instead, using the same Lerp snap as the top case.
                if (m_currentIndex + StackPool.PooledAmount >= m_numTotalObject)
                {                        
                    if (m_vecGridLayoutPosition.y > m_gridLayoutMaxPositionY)
                    {                            
                        ScrollContainer.velocity = Vector2.zero;

                        m_vecGridLayoutPosition.y = Mathf.Lerp(m_vecGridLayoutPosition.y, m_gridLayoutMaxPositionY, 10f);
                        GridLayout.transform.localPosition = m_vecGridLayoutPosition;
                    }
                    return;
                }

                _updatePoolObjects(false);

                m_gridLayoutPositionY = m_gridLayoutPositionY + m_sizeAndSpacingY;
            }
        }
        else
        {            
            m_vecGridLayoutPosition.y = Mathf.Round(GridLayout.transform.localPosition.y);
            GridLayout.transform.localPosition = m_vecGridLayoutPosition;
        }        
    }

    /// <summary>
    /// Init the specified dto.
    /// </summary>
    /// <param name="special">Special collect groups.</param>
    /// <param name="dto">Dto.</param>
    public void Init(SpecialCollectGroups special, SpecialCollectGroup dto)
    {                        
        // Without a group, nothing is reset or shown.
        if (dto == null)
        {            
            return;
        }
        
        // On a repeat Init, the pool and the created displayers are cleared and the grid goes back
        // to its initial Y before the list is rebuilt.
        if (m_listIsInited)
        {
            // Clear.
            StackPool.Clear();
            foreach (Transform obj in GridLayout.transform)
            {                            
                Destroy(obj.gameObject);
            }
            GridLayout.transform.localPosition = new Vector3(0f, m_initialGridLayoutPositionY);
        }

        // Stops Update's scrolling until _activeList runs again after the wait tween.
        m_listIsInited = false;

        // A normalized position of 1 is the top of a vertical ScrollRect.
        ScrollContainer.verticalNormalizedPosition = 1f;
        m_currentIndex = 0;

        // Init the pool.
        StackPool.Init();

        var player = Main.instance.Player;
        // The prize table shown is the one for the group that matches the player's rank.
        int groupID = special.GetGroupIDForRank(player.PlayerRank.RankID);

        TxtPopupTitle.text = Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_LEADERBOARD_TITLE).ToUpper();
        TxtBtnOK.text = Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_LEADERBOARD_BTN_OK).ToUpper();

		string playerScore = Localise.Get(LocaliseConstants.MASTERS_TOURNAMENT_LEADERBOARD_PLAYER_SCORE);
		// The score goes into the localized template by replacing its tag with the formatted
		// number.
		playerScore = playerScore.Replace(LocaliseConstants.MASTERS_TOURNAMENT_LEADERBOARD_PLAYER_SCORE_TAG, StringFormatUtil.FormatInteger(player.SpecialCollectGroupScore));	
		TxtPlayerScore.text = playerScore;

        // Listeners are cleared first so repeated Init calls don't stack handlers; both buttons
        // close the popup.
        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(_onClose);

        BtnOK.onClick.RemoveAllListeners();
        BtnOK.onClick.AddListener(_onClose);
        
        // Seconds left until the event ends, as the difference of the two timestamps.
        TimerDisplayer.Init((int)special.End.GetUTCTimestampS() - (int)DateTime.Now.GetUTCTimestampS());

        _initLeaderboard(dto, special.GetPrizesForGroup(groupID));
    }

    /// <summary>
    /// Raises the pointer click on screen bg event.
    /// </summary>
    public override void OnPointerClickOnScreenBg()
    {
    }

    /// <summary>
    /// Updates the pool objects.
    /// </summary>
    /// <param name="isTop">If set to <c>true</c> is top position.</param>
    private void _updatePoolObjects(bool isTop)
    {
        // This is going up.
        if (isTop)
        {
            // Scrolling back toward the start: the last displayer is moved one row above the first
            // and refilled with the row before the current one. The list is then rotated right by
            // one, so that displayer becomes element 0.
            if (m_currentIndex - 1 >= 0)
            {
                if (m_allLogicalObjects.Count > m_currentIndex)
                {                    
                    m_currentIndex--;

                    int numDisplayed = m_specialDisplayed.Count;
                    SpecialLeaderboardDisplayer oldDrop = m_specialDisplayed[0];
                    SpecialLeaderboardDisplayer downDisplayer = m_specialDisplayed[numDisplayed - 1];

                    m_displayerPosition.x = 0f;
                    m_displayerPosition.y = oldDrop.gameObject.transform.localPosition.y + m_sizeAndSpacingY;
                    downDisplayer.gameObject.transform.localPosition = m_displayerPosition;                    

                    LogicalSpecialLeaderboardObject logicalObject = m_allLogicalObjects[m_currentIndex];

                    // Logical separator.
                    if (logicalObject.IsSeparator)
                    {
                        downDisplayer.Init(logicalObject.Index);
                    }
                    // Logical prize.
                    else if (logicalObject.Prize != null)
                    {
                        downDisplayer.Init(logicalObject.Prize, logicalObject.Index);
                    }
                    // Logical player.
                    else if (logicalObject.UserSpecialGroupsDTO != null)
                    {
                        downDisplayer.Init(logicalObject.UserSpecialGroupsDTO, logicalObject.Index);
                    }

                    // this swap
                    for (int i = 1; i < numDisplayed; i++)
                    {
                        SpecialLeaderboardDisplayer temp = m_specialDisplayed[i];
                        m_specialDisplayed[i] = oldDrop;
                        oldDrop = temp;
                    }

                    m_specialDisplayed[0] = downDisplayer;
                }
            }            
        }
        // This is going down.
        else
        {                    
            // Scrolling toward the end needs a logical row beyond the last one shown and at least
            // one displayer. The first displayer is removed, placed one row below the last and
            // refilled. With m_currentIndex 0 and 8 displayers, m_currentIndex becomes 1 and the
            // new bottom row is logical index 1 + 7 = 8.
            if (m_allLogicalObjects.Count > m_currentIndex + m_specialDisplayed.Count && m_specialDisplayed.Count > 0)
            {              
                m_currentIndex++;

                SpecialLeaderboardDisplayer upDrop = m_specialDisplayed[0];                
                m_specialDisplayed.RemoveAt(0);
                upDrop.gameObject.transform.SetParent(ScrollContainer.content, false);

                int numDisplayed = m_specialDisplayed.Count;

                m_displayerPosition.x = 0f;
                // Rows run downward in local space, so the next row sits one row step below the
                // current last one.
                m_displayerPosition.y = m_specialDisplayed[numDisplayed - 1].gameObject.transform.localPosition.y - m_sizeAndSpacingY;
                upDrop.gameObject.transform.localPosition = m_displayerPosition;

                int logicalListIndex = m_currentIndex + numDisplayed;
                LogicalSpecialLeaderboardObject logicalObject = m_allLogicalObjects[logicalListIndex];

                // Logical separator.
                if (logicalObject.IsSeparator)
                {
                    upDrop.Init(logicalObject.Index);                    
                }
                // Logical prize.
                else if (logicalObject.Prize != null)
                {
                    upDrop.Init(logicalObject.Prize, logicalObject.Index);
                }
                // Logical player.
                else if (logicalObject.UserSpecialGroupsDTO != null)
                {
                    upDrop.Init(logicalObject.UserSpecialGroupsDTO, logicalObject.Index);
                }

                m_specialDisplayed.Add(upDrop);
            }            
        }
    }

    /// <summary>
    /// Raises the close event.
    /// </summary>
    private void _onClose()
    {            
        SoundManager.PlaySound(Main.instance.MainSounds.SOUND_CLICK, 1f);
        Hide();
    }

    /// <summary>
    /// Initializes the leaderboard.
    /// </summary>
    /// <param name="dto">Dto.</param>
    private void _initLeaderboard(SpecialCollectGroup dto, List<Prize> prizes)
    {            
        // Clean array.
        if (m_specialDisplayed != null)
        {
            // The lists are reused across Init calls, so they are emptied rather than reallocated.
            m_specialDisplayed.RemoveRange(0, m_specialDisplayed.Count);
        }
        else
        {        
            m_specialDisplayed = new List<SpecialLeaderboardDisplayer>();
        }

        // Clean logical list.
        if (m_allLogicalObjects != null)
        {
            m_allLogicalObjects.RemoveRange(0, m_allLogicalObjects.Count);
        }
        else
        {        
            m_allLogicalObjects = new List<LogicalSpecialLeaderboardObject>();
        }

        // Controlled data.                        
        string prizeKey = null;
        int index = 0;
        int numPrizes = prizes.Count;
        int numplayers = dto.Scores.Count;
        // Loops over whichever list is longer, but iterations past the last player add nothing.
        int maxLoop = (numPrizes > numplayers) ? numPrizes : numplayers;
        int previousRanking = -1;
        LogicalSpecialLeaderboardObject logicalObject = null;

        // Get the list of special players
        List<UserSpecialGroupsDTO> scores = new List<UserSpecialGroupsDTO>(dto.Scores.Values);

        // Order the list to display the sorted list.
        scores.Sort(_sortByScore);

        // Get the ranking
        int i = 0;
        // Dense ranking over the descending scores: equal scores share a rank and the next
        // different score gets the next number, so scores 500, 500 and 300 get ranks 1, 1 and 2.
        int overallRank = 0;
        int prevScore = -1;
        for (i = 0; i < numplayers; i++)
        {
            if (prevScore != scores[i].Score)
            {
                overallRank ++;
            }
            scores[i].OverallRanking = overallRank;                
            prevScore = scores[i].Score;
        }
        
        // A player iteration may first emit a header row and step i back, so the same player is
        // handled on the next pass. A prize row is emitted when the rank changes, i is within the
        // prize list and the key differs from the last one. A separator is emitted once, at the
        // first rank change past the prize list. Example: keys P1, P2, P2 with scores 900, 800,
        // 800, 100 give P1, rank 1, P2, rank 2, rank 2, separator, rank 3.
        for (i = 0; i < maxLoop; i++)
        {
            logicalObject = new LogicalSpecialLeaderboardObject();

            if (i < numplayers)
            {
                if (previousRanking != scores[i].OverallRanking)
                {                    
                    // Add prize data.
                    if (i < numPrizes)
                    {
                        if (prizeKey == null || prizeKey != prizes[i].Key)
                        {                            
                            prizeKey = prizes[i].Key;                            
                            logicalObject.Prize = prizes[i];
                            // Prize rows are numbered by their own counter, separate from player
                            // ranks.
                            logicalObject.Index = index;
                            index ++;
                            i--;
                        }
                    }
                    // Add separator.
                    else
                    {
                        if (prizeKey != null)
                        {
                            prizeKey = null;
                            logicalObject.IsSeparator = true;
                            // The separator's index is the loop counter at the first player past
                            // the prize list.
                            logicalObject.Index = i;
                            i--;
                        }
                    }
                }	

                // Any iteration that emitted no header becomes a player row carrying its overall
                // rank.
                if (logicalObject.Prize == null && !logicalObject.IsSeparator)
                {
                    logicalObject.UserSpecialGroupsDTO = scores[i];
                    logicalObject.Index = scores[i].OverallRanking;
                    previousRanking = scores[i].OverallRanking;
                }
            }
            else
            {
                continue;
            }

            // Add pooled object
            if (i < StackPool.PooledAmount)
            {                
                if (logicalObject.Prize != null || logicalObject.IsSeparator)
                {                                        
                    _addObject(logicalObject.Prize, logicalObject.Index);
                }
                else if (logicalObject.UserSpecialGroupsDTO != null)
                {
                    _addObject(logicalObject.UserSpecialGroupsDTO);
                }
                else
                {
                    continue;                    
                }
            }

            // Set the first position.
            if (logicalObject.UserSpecialGroupsDTO != null && logicalObject.UserSpecialGroupsDTO.IsMainPlayer)
            {                
                m_posToGo = m_allLogicalObjects.Count;                
            }
            
            // Add LogicalObject
            m_allLogicalObjects.Add(logicalObject);            
        }
        m_numTotalObject = m_allLogicalObjects.Count;

        // Wait time
        if (m_tweenWait == null)
        {        
            m_tweenWait = ObvoVan.Tween.Get(null);
        }

        m_tweenWait.SignalOnFinished -= _activeList;
        m_tweenWait.SignalOnFinished += _activeList;
        m_tweenWait.TweenWait(0.5f);        
    }
    
    /// <summary>
    /// Activates the list.
    /// </summary>
    /// <param name="tween">Tween.</param>
    private void _activeList(ObvoVan.Tween tween)
    {
        // The wait tween is one-shot: it is unhooked and released here, so Init gets a fresh one
        // next time.
        if (m_tweenWait != null)
        {            
            m_tweenWait.SignalOnFinished -= _activeList;
            ObvoVan.Tween.Return(m_tweenWait);
            m_tweenWait = null;
        }

        if (ScrollContainer == null)
        {                        
            return;
        }            
        
        RectTransform rect = GridLayout.GetComponent<RectTransform>();

        // Whole rows that fit in the grid's height.
        m_numCorrectlyDisplayed = (int)(rect.rect.size.y / m_sizeAndSpacingY);
        // Half the grid height, used by _initPosToGo to place the main player's row.
        m_gridBound = rect.rect.size.y * 0.5f;

        // The current grid Y becomes the first recycle threshold and, rounded, the lower scroll
        // limit.
        m_gridLayoutPositionY = GridLayout.transform.localPosition.y;
        m_initialGridLayoutPositionY = Mathf.Round(m_gridLayoutPositionY);

        m_displayerPosition.x = GridLayout.transform.localPosition.x;
        m_displayerPosition.y = GridLayout.transform.localPosition.y;
        m_vecGridLayoutPosition = m_displayerPosition;

        // Scrolling is enabled only with at least M_MAX_ITEMS_BEFORE_ACTIVE_LIST rows.
        ScrollContainer.enabled = M_MAX_ITEMS_BEFORE_ACTIVE_LIST <= m_numTotalObject;

        // Content height beyond the first M_MAX_ITEMS_BEFORE_ACTIVE_LIST rows. Example: a 100
        // step, 10 top and 10 bottom padding, 20 rows and an initial Y of 0 give 20 + 2000 - 800 =
        // 1220 as the maximum grid Y.
        float sizeY = (GridLayout.padding.top + GridLayout.padding.bottom + (m_numTotalObject * m_sizeAndSpacingY)) - (M_MAX_ITEMS_BEFORE_ACTIVE_LIST * m_sizeAndSpacingY);
        m_gridLayoutMaxPositionY = Mathf.Round(sizeY - m_initialGridLayoutPositionY);
        
        _initPosToGo();

        m_listIsInited = true;
    }

    /// <summary>
    /// Adds the object.
    /// </summary>
    private void _addObject(UserSpecialGroupsDTO special)
    {        
        GameObject go = StackPool.Pop();

        // An empty pool yields no displayer, and the row is simply not added.
        if (go == null)
        {                
            return;
        }

        // The pooled object is reset in local space under the scroll content before it is filled
        // and shown.
        go.transform.SetParent(ScrollContainer.content, false);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        SpecialLeaderboardDisplayer displayer = go.GetComponent<SpecialLeaderboardDisplayer>();
        displayer.Init(special, special.OverallRanking);

        go.SetActive(true);

        m_specialDisplayed.Add(displayer);
    }

    /// <summary>
    /// Adds the separator.
    /// </summary>
    private void _addObject(Prize prize, int prizeIndex)
    {        
        // Used for both prize and separator rows; a null prize gives the same display as
        // SpecialLeaderboardDisplayer.Init(int).
        GameObject go = StackPool.Pop();

        if (go == null)
        {                
            return;
        }

        go.transform.SetParent(ScrollContainer.content, false);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        SpecialLeaderboardDisplayer displayer = go.GetComponent<SpecialLeaderboardDisplayer>();
        displayer.Init(prize, prizeIndex);

        go.SetActive(true);

        m_specialDisplayed.Add(displayer);
    }

    /// <summary>
    /// Sorts by descending score: a positive result puts b first when b scored more.
    /// </summary>
    private int _sortByScore(UserSpecialGroupsDTO a, UserSpecialGroupsDTO b)
    {
        return b.Score - a.Score;
    }

    /// <summary>
    /// Turns the main player's row index into a target grid Y. Rows within the first
    /// M_MAX_ITEMS_BEFORE_ACTIVE_LIST, or no main player (-1), need no scroll.
    /// </summary>
    private void _initPosToGo()
    {
        if (m_posToGo >= M_MAX_ITEMS_BEFORE_ACTIVE_LIST)
        {            
			// Input on the list is blocked until Update reaches the target.
			ScrollListCanvas.blocksRaycasts = false;

			// Example: row 12, a 100 step, a grid height of 800 (bound 400), top padding 10 and
			// spacing 10 give 1200 - 400 + 10 - 20 = 790, then minus an initial Y of 0.
			m_posToGo = m_posToGo * m_sizeAndSpacingY - m_gridBound + GridLayout.padding.top - GridLayout.spacing.y * 2f;
            m_posToGo -= m_initialGridLayoutPositionY;
            // A tenth of the distance per frame, so about ten frames; from Y 0 to 790 that is 79
            // per frame, under the cap of 100.
            m_posToGoSpeed = (m_posToGo - GridLayout.transform.localPosition.y) / 10f;

            if (m_posToGoSpeed > M_POS_TO_GO_SPEED_MAX)
            {                
                m_posToGoSpeed = M_POS_TO_GO_SPEED_MAX;
            }
        }
        else
        {
            m_posToGo = -1f;
        }
    }

    #endregion
}
