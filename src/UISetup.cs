/*
 * Drives one numbered betting slot on the board. It reacts to clicks and hover, asks the shared
 * UIManager to place or remove bets, and redraws itself when valueUpdates reports the slot's new
 * total. The slot's name is its seat key in UIManager.seatBetDict, and the name's length keys the
 * game controller's betPriceMap. Each reported total is turned into a step in betHistory, so a
 * right click can request removal of the newest step and OnUndo can pop it. clear resets the
 * slot's look, drops its seatBetDict entry and turns the play buttons off once no seat holds a
 * bet.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Linq;

using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class UISetup : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Chooses between the red and green sprite pairs in changeBtnBG and clear.
    /// </summary>
    public bool redBtn = false;
    /// <summary>
    /// Hover animation found on the third child in TC1 and DOUBLE_CHANCE; it stays null in
    /// GameS2W1. The enable and disable handlers check it for null, while the pointer handlers only
    /// touch it in the two game types that set it.
    /// </summary>
    Animator animator = null;
    [HideInInspector]
    public string seat;

    private Galnevio.GameController gameController = null;
    	
	/// <summary>
	/// Set by the pointer enter and exit handlers; RefreshSuggestionBox only reveals the info popup
	/// while this is true.
	/// </summary>
	private bool onMouseOver = false;    
    
    /// <summary>
    /// Total last recorded into betHistory; a new total minus this value gives the next step.
    /// Example: totals 10 then 30 record steps 10 and 20.
    /// </summary>
    int lastBet = 0;

    /// <summary>
    /// Parent for the chip images drawn in GameS2W1.
    /// </summary>
    public GameObject ChipContainer;
    public GameObject chipImage;

    /// <summary>
    /// Scratch value for BetButtonChipUpdate; after it runs, this holds the part of the total that
    /// no shown chip covers.
    /// </summary>
    private int remainingValue;

    /// <summary>
    /// One entry per increase of the slot's total, oldest first. valueUpdates, OnUndo and clear all
    /// keep the sum of the entries equal to lastBet.
    /// </summary>
    public LinkedList<int> betHistory { get; set; }

    [HideInInspector]
    public int chipValue { get; set; }

	/// <summary>
	/// betHistory is created here, so valueUpdates, OnUndo, clear and the right-click handler
	/// assume Start has already run.
	/// </summary>
	void Start ()
    {
        gameController = Galnevio.GameController.Instance;

        // Registers the slot in the shared GameManager.clearbtn list; OnDestroy removes it again.
        GameManager.clearbtn.Add (this);
        seat = this.name;
        betHistory = new LinkedList<int> ();

        // Only TC1 and DOUBLE_CHANCE slots have the hover animator at child index 2.
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                animator = transform.GetChild (2).GetComponent<Animator> ();
                break;
            case GameUtil.GameType.GameS2W1:

                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                animator = transform.GetChild (2).GetComponent<Animator> ();
                break;
        }
    }

    /// <summary>
    /// Hides the hover animation object when the slot is enabled and again when it is disabled, so
    /// a toggled slot starts with it hidden.
    /// </summary>
    void OnEnable ()
    {
        if (animator != null)
        {
            animator.gameObject.SetActive (false);
        }
    }

    void OnDisable ()
    {
        if (animator != null)
        {
            animator.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Unregisters from GameManager.clearbtn, so the shared list keeps no destroyed slot.
    /// </summary>
    void OnDestroy ()
    {
        if (betHistory != null)
        {
            betHistory.Clear ();
        }      

        GameManager.clearbtn.Remove (this);
    }

    //========================================================
    //Number Selection Function
    //========================================================
    public void numberSelection ()
    {
        // Runs when the slot is clicked to bet. It plays the button sound, which TC1 skips when
        // the header reports mute, and sends a bet request named by the slot with OnError as the
        // failure callback. GameS2W1 first disables the repeat button. Any other game type does
        // nothing.
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                if (!UIManager.Instance.header.GetComponent<Header> ().muteB)
                {
                    AudioManager.Instance.PlayMusic (Music.BUTTON);
                }

                UIManager.Instance.SendBetRequest (gameObject.name, OnError);
                break;

            case GameUtil.GameType.GameS2W1:
                AudioManager.Instance.PlayMusic (Music.BUTTON);
                UIManager.Instance.game.GetComponent<STW1.GameSpin> ().EnablePlayButton (GameUtil.ButtonType.REPEAT, false);

                UIManager.Instance.SendBetRequest (gameObject.name, OnError);
                break;

            case GameUtil.GameType.DOUBLE_CHANCE:
                AudioManager.Instance.PlayMusic (Music.BUTTON);
                UIManager.Instance.SendBetRequest (gameObject.name, OnError);
                break;
        }
    }

    /// <summary>
    /// Sets a title and status message for the two known exception types; any other exception
    /// leaves the title empty and sets no status. Only TC1 then shows the insufficient balance box.
    /// </summary>
    public void OnError (Exception e)
    {
        string msgTitle = string.Empty;
        GameObject gameObj = UIManager.Instance.game;

        // With no game object loaded, nothing is shown.
        if (gameObj != null)
        {
            if (e is NotEnoughCoinsException)
            {
                msgTitle = "INSUFFICIENT BALANCE";
                UIManager.Instance.UpdateStatusMsg (Constants.NOT_ENOUGH_POINTS);
            }
            else if (e is MaxLimitReachedException)
            {
                msgTitle = "LIMIT EXCEEDED";
                UIManager.Instance.UpdateStatusMsg (Constants.MAX_LIMIT_REACHED);
            }

            switch (UIManager.Instance.gameType)
            {
                case GameUtil.GameType.TC1:
                    GameObject infoSlot = UIManager.Instance.betSlotInfoUI;
                    GameObject insuffBalanceBox = UIManager.Instance.insuffBalanceBox;
                    Vector3 offset = new Vector3 (0.5f, 0.7f, 0.0f);
                    // Three-digit seats use the right-hand box and popup and a mirrored offset, x
                    // -0.5 instead of 0.5, so the box sits left of the slot.
                    if (seat.Length == Constants.THREE_DIGITS)
                    {
                        offset = new Vector3 (-0.5f, 0.7f, 0.0f);
                        insuffBalanceBox = UIManager.Instance.insuffBalanceBoxR;
                        infoSlot = UIManager.Instance.betSlotInfoRUI;
                    }
                    insuffBalanceBox.transform.position = this.transform.position + offset;
                    insuffBalanceBox.SetActive (true);
                    insuffBalanceBox.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = msgTitle;
                    // The info popup is hidden while the box shows; OnPointerEnter checks the box
                    // for the same reason.
                    infoSlot.SetActive (false);
                    break;
            }
        }
    }

    /// <summary>
    /// chip is the slot's new total, not a step. undo is true only when OnUndo calls this after it
    /// has already popped the step, so no new step is recorded. In every game type, a total of zero
    /// or less goes to clear.
    /// </summary>
    public void valueUpdates (int chip, bool undo = false)
    {
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                {
                    // Defaults of 25 and 18 stay for seat lengths the three checks do not match;
                    // two- and three-digit seats get 16 and 15, single digits 20 and 18.
                    int fontSize = 25;
                    int secFontSize = 18;

                    if (seat.Length == Constants.THREE_DIGITS)
                    {
                        fontSize = 16;
                        secFontSize = 15;
                    }
                    else if (seat.Length == Constants.TWO_DIGITS)
                    {
                        fontSize = 16;
                        secFontSize = 15;
                    }
                    else if (seat.Length == Constants.SINGLE_DIGITS)
                    {
                        fontSize = 20;
                        secFontSize = 18;

                    }

                    // text displaying entered bet amount in slot
                    gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().fontSize = fontSize;
                    gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().alignment = TextAnchor.LowerCenter;
                    string convertedBet = chip.ToString ();
                    gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().color = new Color32 (114, 62, 8, 255);
                    gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = convertedBet;

                    // text displaying slot number
                    gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().text = this.name;
                    gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().fontSize = secFontSize;
                    gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().fontStyle = FontStyle.Bold;
                    gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().color = Color.white;

                    // A positive total marks the slot as bet on and enables double, clear and bet.
                    if (chip > 0)
                    {
                        if (this.name.Length == Constants.THREE_DIGITS)
                        {
                            // Tab index is the hundreds digit, so seat "347" marks tab 3 as
                            // holding a bet, both in its state and in its sprite.
                            int tabIndex = System.Convert.ToInt32 (this.name) / 100;
                            tripleNumberPanelSwitch tripleMode = UIManager.Instance.game.GetComponent<Game> ().tripleBetContainer.transform.parent.GetComponent<tripleNumberPanelSwitch> ();
                            Tab tab = tripleMode.tripleBetTabHeader[tabIndex].GetComponent<Tab> ();
                            tab.tabState = tripleNumberPanelSwitch.TabState.BET;
                            tripleMode.ChangeTabSprite (tabIndex, tripleNumberPanelSwitch.TabState.BET);
                        }
                        changeBtnBG ();
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.DOUBLE, true);
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.CLEAR, true);
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.BET, true);
                        UIManager.Instance.SwitchDouble (true);

                        // Example: lastBet 10 and chip 30 append a step of 20 and set lastBet to
                        // 30. After an undo has lowered lastBet, the next increase is measured
                        // from the lowered value.
                        if (!undo)
                        {
                            int lastListChip = chip - lastBet;
                            betHistory.AddLast (lastListChip);
                            lastBet = chip;
                        }
                    }
                    else
                    {
                        // clear also removes the seat from seatBetDict and may disable the shared
                        // play buttons.
                        clear ();
                    }
                    // Re-reads seatBetDict so a popup shown while hovering reflects the new total.
                    RefreshSuggestionBox ();
                    break;
                }

            case GameUtil.GameType.GameS2W1:
                {
                    // GameS2W1 keeps its texts one level deeper, under child 0 for the seat name
                    // and child 1 for the total.
                    gameObject.transform.GetChild (0).GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = (this.name);
                    string convertedBet = chip.ToString ();
                    gameObject.transform.GetChild (1).GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = (convertedBet);
                    // Set before BetButtonChipUpdate, which draws chips from this value.
                    chipValue = chip;

                    BetButtonChipUpdate ();

                    // if there is a bet made, enable buttons
                    if (chip > 0)
                    {
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.DOUBLE, true);
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.CLEAR, true);
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.REMOVE, true);
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.BET, true);

                        if (!undo)
                        {
                            int lastListChip = chip - lastBet;
                            betHistory.AddLast (lastListChip);
                            lastBet = chip;
                        }
                    }
                    else
                    {
                        clear ();
                    }

                    RefreshSuggestionBox ();
                    break;
                }

            // Same flow as TC1, with two differences: single-digit seats override both texts to
            // size 35, and the tab switcher is read from tripleBetContainer itself rather than its
            // parent.
            case GameUtil.GameType.DOUBLE_CHANCE:
                {
                    int fontSize = 25;
                    int secFontSize = 18;

                    if (seat.Length == Constants.THREE_DIGITS)
                    {
                        fontSize = 16;
                        secFontSize = 15;
                    }
                    else if (seat.Length == Constants.TWO_DIGITS)
                    {
                        fontSize = 16;
                        secFontSize = 15;
                    }
                    else if (seat.Length == Constants.SINGLE_DIGITS)
                    {
                        fontSize = 20;
                        secFontSize = 18;
                    }

                    // text displaying entered bet amount in slot
                    gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().fontSize = fontSize;
                    // The single-digit override replaces the size set just above.
                    if (seat.Length == Constants.SINGLE_DIGITS) { gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().fontSize = 35; }                    gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().alignment = TextAnchor.LowerCenter;
                    string convertedBet = chip.ToString ();
                    gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().color = new Color32 (114, 62, 8, 255);
                    gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = convertedBet;

                    // text displaying slot number
                    gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().text = this.name;
                    gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().fontSize = secFontSize;
                    if (seat.Length == Constants.SINGLE_DIGITS) { gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().fontSize = 35; }
                    gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().fontStyle = FontStyle.Bold;
                    gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().color = Color.white;

                    // if there is a bet made, enable buttons
                    if (chip > 0)
                    {
                        if (this.name.Length == Constants.THREE_DIGITS)
                        {
                            int tabIndex = System.Convert.ToInt32 (this.name) / 100;
                            tripleNumberPanelSwitch tripleMode = UIManager.Instance.game.GetComponent<Game> ().tripleBetContainer.GetComponent<tripleNumberPanelSwitch> ();
                            Tab tab = tripleMode.tripleBetTabHeader[tabIndex].GetComponent<Tab> ();
                            tab.tabState = tripleNumberPanelSwitch.TabState.BET;
                            tripleMode.ChangeTabSprite (tabIndex, tripleNumberPanelSwitch.TabState.BET);
                        }
                        changeBtnBG ();
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.DOUBLE, true);
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.BET, true);
                        UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.CLEAR, true);

                        if (!undo)
                        {
                            int lastListChip = chip - lastBet;
                            betHistory.AddLast (lastListChip);
                            lastBet = chip;
                        }
                    }
                    else
                    {
                        clear ();
                    }

                    RefreshSuggestionBox ();
                    break;
                }
        }
    }

    /// <summary>
    /// Greedy split of chipValue over the selected chip denominations, walked from the last entry
    /// to the first. It takes at most one chip of each denomination, because it tests with if, not
    /// a loop. Example: denominations 1, 5, 10, 50 in that order and a total of 67 take one 50, one
    /// 10, one 5 and one 1, leaving 1 in remainingValue.
    /// </summary>
    void BetButtonChipUpdate ()
    {
        remainingValue = chipValue;
        int[] chipsScore = new int[UIManager.Instance.selectedChip.Length];

        for (int i = UIManager.Instance.selectedChip.Length - 1; i > -1; i--)
        {
            if (remainingValue >= UIManager.Instance.selectedChip[i].GetComponent<HoverButton> ().chips)
            {
                chipsScore[i]++;
                remainingValue -= UIManager.Instance.selectedChip[i].GetComponent<HoverButton> ().chips;
            }
        }

        // Destroy takes effect at the end of the frame, so childCount and the indexes stay stable
        // while the loop runs.
        for (int i = 0; i < ChipContainer.transform.childCount; i++)
        {
            Destroy (ChipContainer.transform.GetChild (i).gameObject);
        }

        for (int i = 0; i < chipsScore.Length; i++)
        {
            for (int j = 0; j < chipsScore[i]; j++)
            {
                // The position given to Instantiate is replaced right after by local position
                // (-40, -40, 0), so every chip image is stacked at the same spot.
                GameObject ChipImg = Instantiate (chipImage, new Vector3 (-50, -40, 0), Quaternion.identity, ChipContainer.transform);

                ChipImg.GetComponent<Image> ().sprite = UIManager.Instance.selectedChip[i].GetComponent<Image> ().sprite;
                ChipImg.transform.localPosition = new Vector3 (-40, -40, 0);
            }
        }
    }

    /// <summary>
    /// Shows the selected sprite in the colour that redBtn picks.
    /// </summary>
    public void changeBtnBG ()
    {
        UIManager mgr = UIManager.Instance;
        if (!redBtn)
        {
            this.GetComponent<UnityEngine.UI.Image> ().sprite = mgr.greenSelectedImg;
        }
        else
        {
            this.GetComponent<UnityEngine.UI.Image> ().sprite = mgr.redSelectedImg;
        }
    }

    /// <summary>
    /// Resets the slot to its unbet look: the seat name is centered in the main text and the second
    /// text is emptied. dontChangeBg keeps the current background in TC1 and DOUBLE_CHANCE;
    /// GameS2W1 never changes it. In every game type it also removes the seat from seatBetDict and
    /// empties betHistory.
    /// </summary>
    public void clear (bool dontChangeBg = false)
    {
        UIManager mgr = UIManager.Instance;
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                // Example: a two-digit seat such as "42" gets size 18, a single digit 25.
                int fontSize = 25;
                if (this.gameObject.name.Length == Constants.THREE_DIGITS)
                {
                    fontSize = 18;
                }
                else if (this.gameObject.name.Length == Constants.TWO_DIGITS)
                {
                    fontSize = 18;
                }
                else if (this.gameObject.name.Length == Constants.SINGLE_DIGITS)
                {
                    fontSize = 25;

                }

                // text displaying entered bet amount in slot
                gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().fontSize = fontSize;
                gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().alignment = TextAnchor.MiddleCenter;
                gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = this.name;
                gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().color = new Color32 (0, 0, 0, 255);
                // text displaying slot number
                gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().text = string.Empty;

                if (!dontChangeBg)
                {
                    if (redBtn)
                    {
                        this.GetComponent<UnityEngine.UI.Image> ().sprite = mgr.redImg;
                    }
                    else
                    {
                        this.GetComponent<UnityEngine.UI.Image> ().sprite = mgr.greenImg;
                    }
                }

                // Removed before the refresh, so a visible popup falls back to a bet of 0.
                UIManager.Instance.seatBetDict.Remove (seat);

                RefreshSuggestionBox ();

                betHistory.Clear ();
                lastBet = 0;
                // Buttons are shared, so they are switched off only when no seat holds a bet.
                if (UIManager.Instance.seatBetDict.Count <= 0)
                {
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.BET, false);
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.CLEAR, false);
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.DOUBLE, false);

                    UIManager.Instance.SwitchDouble (false);
                }
                break;

            case GameUtil.GameType.GameS2W1:

                if (this.gameObject.name.Length == Constants.THREE_DIGITS)
                {
                    fontSize = 18;
                }
                else if (this.gameObject.name.Length == Constants.TWO_DIGITS)
                {
                    fontSize = 18;
                }
                else if (this.gameObject.name.Length == Constants.SINGLE_DIGITS)
                {
                    fontSize = 25;
                }

                // The offsetMax reset stretches the name text back to the full rect of its parent.
                gameObject.transform.GetChild (0).GetChild (0).GetComponent<UnityEngine.UI.Text> ().alignment = TextAnchor.MiddleCenter;
                gameObject.transform.GetChild (0).GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = (this.name);
                gameObject.transform.GetChild (0).GetChild (0).GetComponent<UnityEngine.UI.Text> ().color = new Color32 (255, 255, 255, 255);
                gameObject.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().offsetMax = new Vector2 (0.0f, 0.0f);
                gameObject.transform.GetChild (1).GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = string.Empty;

                // Removes the chip images that BetButtonChipUpdate drew.
                for (int i = 0; i < ChipContainer.transform.childCount; i++)
                {
                    Destroy (ChipContainer.transform.GetChild (i).gameObject);
                }

                chipValue = 0;
                UIManager.Instance.seatBetDict.Remove (seat);

                RefreshSuggestionBox ();

                betHistory.Clear ();
                lastBet = 0;
                if (UIManager.Instance.seatBetDict.Count <= 0)
                {
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.BET, false);
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.REMOVE, false);
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.CLEAR, false);
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.DOUBLE, false);
                }
                break;

            // DOUBLE_CHANCE uses a fixed size of 20, and 40 for single-digit seats.
            case GameUtil.GameType.DOUBLE_CHANCE:

                // font size
                gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().fontSize = 20;
                if (seat.Length == Constants.SINGLE_DIGITS) { gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().fontSize = 40; }                // text displaying entered bet amount in slot
                gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().alignment = TextAnchor.MiddleCenter;
                gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text = this.name;
                gameObject.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().color = new Color32 (0, 0, 0, 255);
                // text displaying slot number
                gameObject.transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().text = string.Empty;

                if (!dontChangeBg)
                {
                    if (!redBtn)
                    {
                        this.GetComponent<UnityEngine.UI.Image> ().sprite = mgr.greenImg;
                    }
                    else
                    {
                        this.GetComponent<UnityEngine.UI.Image> ().sprite = mgr.redImg;
                    }
                }

                UIManager.Instance.seatBetDict.Remove (seat);

                RefreshSuggestionBox ();

                betHistory.Clear ();
                lastBet = 0;
                if (UIManager.Instance.seatBetDict.Count <= 0)
                {
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.BET, false);
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.CLEAR, false);
                    UIManager.Instance.EnablePlayButton (GameUtil.ButtonType.DOUBLE, false);
                }
                break;
        }
    }

    /// <summary>
    /// chip is the slot's total after the undo. The newest step is popped, lastBet is lowered by
    /// it, and the slot is redrawn with undo set so the popped step is not recorded again. Example:
    /// steps 10 and 20 with lastBet 30, then OnUndo(10), leave step 10 and lastBet 10. Once the
    /// history is empty the slot is cleared.
    /// </summary>
    public void OnUndo (int chip)
    {
        int curBet = betHistory.LastOrDefault ();
        betHistory.RemoveLast ();

        Debug.Log ("OnUndo curBet: " + curBet);

        lastBet = lastBet - curBet;

        valueUpdates (chip, true);

        if (betHistory.Count <= 0)
        {
            clear ();
            UIManager.Instance.seatBetDict.Remove (seat);
        }
    }

    /// <summary>
    /// Right click asks the manager to remove the newest step for this seat; the undo sound plays
    /// even when there is nothing to remove. This handler leaves betHistory as it is. Other buttons
    /// are ignored here.
    /// </summary>
    public void OnPointerClick (PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            AudioManager.Instance.PlayMusic (Music.UNDO);
            int chip = 0;
            if (betHistory.Count > 0)
            {
                chip = betHistory.LastOrDefault ();
                UIManager.Instance.SendClearSingleBetRequest (chip, seat, false);
            }
        }
    }

    public void OnPointerEnter (PointerEventData eventData)
    {
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
            case GameUtil.GameType.DOUBLE_CHANCE:
                {
                    // Recorded so that a later RefreshSuggestionBox may open the popup while the
                    // pointer stays over the slot.
                    onMouseOver = true;
                    animator.gameObject.SetActive (true);
                    animator.Play ("betslot_in_anim");

                    // Three-digit seats use the right-hand popup placed to the left of the slot;
                    // the rest use the left-hand one.
                    Vector3 offset = new Vector3 (0.5f, 0.7f, 0.0f);
                    GameObject infoSlot = UIManager.Instance.betSlotInfoUI;
                    if (seat.Length == Constants.THREE_DIGITS)
                    {
                        infoSlot = UIManager.Instance.betSlotInfoRUI;
                        offset = new Vector3 (-0.5f, 0.7f, 0.0f);
                    }

                    // While the insufficient balance box on the popup's side is showing, the info
                    // popup stays hidden so the two do not overlap.
                    if ((seat.Length == Constants.THREE_DIGITS ? UIManager.Instance.insuffBalanceBoxR : UIManager.Instance.insuffBalanceBox).activeSelf)
                    {
                        infoSlot.SetActive (false);
                        return;
                    }

                    // Price per seat length; the win text is bet times price, so a bet of 10 at a
                    // price of 9 shows 90. Seat lengths missing from the map show no popup.
                    if (gameController.betPriceMap.ContainsKey (seat.Length))
                    {
                        var price = gameController.betPriceMap[seat.Length];

                        if (infoSlot == null)
                        {
                            return;
                        }

                        var bet = 0;
                        var active = false;
                        if (UIManager.Instance.seatBetDict.ContainsKey (seat))
                        {
                            bet = UIManager.Instance.seatBetDict[seat];
                            active = true;
                        }

                        infoSlot.transform.Find ("NumberTxt").GetComponent<Text> ().text = seat;
                        infoSlot.transform.Find ("PlayForTxt").GetComponent<Text> ().text = bet.ToString ();
                        infoSlot.transform.Find ("WinTxt").GetComponent<Text> ().text = (bet * price).ToString ();

                        // The popup opens only when the seat has an entry in seatBetDict;
                        // otherwise the texts are filled but its visibility is left unchanged.
                        if (active)
                        { infoSlot.SetActive (true); }

                        infoSlot.transform.position = transform.position + offset;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Fills the popup like OnPointerEnter, but opens it only for a positive bet while the pointer
    /// is over the slot. It never hides the popup, so a cleared seat's popup stays open showing 0.
    /// </summary>
    void RefreshSuggestionBox ()
    {
        Vector3 offset = new Vector3 (0.5f, 0.7f, 0.0f);
        GameObject infoSlot = UIManager.Instance.betSlotInfoUI;
        if (seat.Length == Constants.THREE_DIGITS)
        {
            offset = new Vector3 (-0.5f, 0.7f, 0.0f);
            infoSlot = UIManager.Instance.betSlotInfoRUI;
        }

        if (infoSlot != null)
        {
            var bet = 0;
            var active = false;
            if (UIManager.Instance.seatBetDict.ContainsKey (seat))
            {
                active = true;
                bet = UIManager.Instance.seatBetDict[seat];
            }

            if (gameController.betPriceMap.ContainsKey (seat.Length))
            {
                var price = gameController.betPriceMap[seat.Length];

                infoSlot.transform.Find ("NumberTxt").GetComponent<Text> ().text = seat;
                infoSlot.transform.Find ("PlayForTxt").GetComponent<Text> ().text = bet.ToString ();
                infoSlot.transform.Find ("WinTxt").GetComponent<Text> ().text = (bet * price).ToString ();

                if (bet > 0 && active && onMouseOver)
                {
                    infoSlot.SetActive (true);
                }

                infoSlot.transform.position = transform.position + offset;
            }
        }
    }

    /// <summary>
    /// Stops the hover animation, hides the info popup and the insufficient balance box on the
    /// seat's side, and moves the box back onto the slot.
    /// </summary>
    public void OnPointerExit (PointerEventData eventData)
    {
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
            case GameUtil.GameType.DOUBLE_CHANCE:
                onMouseOver = false;
                animator.Play ("betslot_out_anim");

                GameObject infoSlot = null;

                // Two-digit and all other non-three-digit seats share the left-hand popup.
                if (seat.Length == Constants.TWO_DIGITS)
                {
                    infoSlot = UIManager.Instance.betSlotInfoUI;
                }
                else if (seat.Length == Constants.THREE_DIGITS)
                {
                    infoSlot = UIManager.Instance.betSlotInfoRUI;
                }
                else
                {
                    infoSlot = UIManager.Instance.betSlotInfoUI;
                }

                // Without a popup object, the method returns before the insufficient balance box
                // is hidden.
                if (infoSlot == null)
                {
                    return;
                }
                infoSlot.SetActive (false);

                GameObject insuffBalBox = UIManager.Instance.insuffBalanceBox;
                if (seat.Length == Constants.THREE_DIGITS)
                {
                    insuffBalBox = UIManager.Instance.insuffBalanceBoxR;
                }

                insuffBalBox.transform.position = this.transform.position;
                insuffBalBox.SetActive (false);

                break;
        }
    }
}
