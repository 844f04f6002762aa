/*
 * Drives the betting table's screen for a round-based number draw. It takes the server's responses
 * through the GameCentre methods (init, bet, double, clear, reset, lucky number, bet saved) and
 * updates the balance, timer, status text, history and buttons from them. When a number is drawn
 * it marks the winning single, double and triple seats and shows the win popups and dialog.
 * seatBetDict holds this round's stakes and is copied into previousBet for repeat when a new round
 * resets, and balance reads and writes GameController.Instance.balance. UpdateInitResponse and
 * UpdateResetResponse each start the StartCountdown coroutine, and UpdateLuckyResponse passes the
 * draw to the WaitForGameOver coroutine.
 */
using Galnevio;
using GameUtil;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public partial class Game : MonoBehaviour, GameCentre
{
    // scene references (inspector)
    public GameObject wheel, highlight, infoPanel, rightPanel;
    /// <summary>
    /// Wheel controllers; the spin scripts on the next line are the parts the init code sets
    /// directly.
    /// </summary>
    public GameObject spinWheelCtrl, spinWheelCtrl2, spinWheelCtrl3;
    /// <summary>
    /// In TC1 init these three wheels take the first, second and third digit of the first history
    /// number, with wheel ids 1, 2 and 3.
    /// </summary>
    public SpinWheelnew spinScriptCS, spinScriptCS2, spinScriptCS3;
    /// <summary>
    /// Single and double seats are found as children named by the number itself; the triple
    /// container's parent carries the tripleNumberPanelSwitch that picks the tab for a draw.
    /// </summary>
    public GameObject singleBetContainer, doubleBetContainer, tripleBetContainer;
    /// <summary>
    /// ButtonBlocker and ButtonBlocker2 are turned on while betting is closed to block input; a
    /// draw turns only ButtonBlocker2 off again.
    /// </summary>
    public GameObject ButtonBlocker, ButtonBlocker2, balAnimPanel, winDialog, windialog2X;
    public GameObject betSlotInfoUI, betSlotInfoRUI, totalPlayInfoUI, totalPlayInfoRUI, insuffBalanceBox, insuffBalanceBoxR;
    /// <summary>
    /// Popups moved next to a seat the player won on, showing the seat, the stake and the win.
    /// </summary>
    public GameObject winSingleBetSlotInfoUI, winDoubleBetSlotInfoUI, winTripleBetSlotInfoRUI;
    public GameObject[] selectedChip;
    public Text Result, winTxt, txtTimer, txtRoomID, txtInPlay, txtMsg, infoTextMsg, txtDrawTime;
    /// <summary>
    /// One label per history row, addressed by index in UpdateGamePlayHistory.
    /// </summary>
    public Text[] gamePlayHis;
    public Image leftTxt;
    /// <summary>
    /// May be shorter than gamePlayHis; rows past its length get no bonus image.
    /// </summary>
    public Image[] hisBonusImg;
    public Button clearBtn, doubleUpBtn, infoBtn, rebetBtn, betBtn;
    public Sprite clearBtnEnabled, doubleUpBtnEnabled, infoBtnEnabled, rebetBtnEnabled, betBtnEnabled;
    public Sprite redImg, greenImg, redSelectedImg, greenSelectedImg, myNumberWonImg, wonImg;
    public Animator infoAnimator, blinkAnimator, frameSparkle, highSparkle;
    public Toggle autoClaimToggle;
    // seat names per random-bet section (filled by InitSlotInfo: 1 = "0".."9", 2 = "00".."99", 3 = "000".."999")
    public List<string> section1Slots = new List<string>(), section2Slots = new List<string>(), section3Slots = new List<string>();
    /// <summary>
    /// Filled the same way as the three lists above for the sections UIManager sets up.
    /// </summary>
    public List<string> section4Slots = new List<string>(), section5Slots = new List<string>(), section6Slots = new List<string>();
    // random-bet buttons per section and how many seats each one picks (wired by UIManager.InitSlotInfo)
    public Button[] randBetBtns1, randBetBtns2, randBetBtns3;
    public int[] randBetChips1, randBetChips2, randBetChips3;

    // round state
    [HideInInspector]
    public bool playstatus, gameStarted;
    [HideInInspector]
    public int singleBetLimit, doubleBetLimit, tripleBetLimit;
    [HideInInspector]
    public int singleBetWinChips, doubleBetWinChips, tripleBetWinChips, totalBetWinChips;
    [HideInInspector]
    public Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
    /// <summary>
    /// Handles kept so a running countdown or game-over coroutine can be stopped before a new one
    /// starts.
    /// </summary>
    private IEnumerator countdownTimerCo, waitForGame;
    private object lock_ = new object();

    /// <summary>
    /// Writing this changes only the stored value in GameController; the label changes only through
    /// UpdateBalance, which is why each write below is followed by that call.
    /// </summary>
    private int balance
    {
        get { return GameController.Instance.balance; }
        set { GameController.Instance.balance = value; }
    }

    [HideInInspector]
    public int curChip { get; set; }
    /// <summary>
    /// Seconds left in the round, from init after the delay correction, or from the reset data.
    /// </summary>
    [HideInInspector]
    public int gameTime { get; set; }
    /// <summary>
    /// Zeroed at the start of each round, before the label is refreshed.
    /// </summary>
    public int inPlay { get; set; }
    public int tripleBetTabIndex { get; set; } // for triple bet part

    //Highlight Wining numbers
    public void HighlightWonNumber(string number, int totalWin, int singleWin, int doubleWin, int tripleWin)
    {
        // The multiplier is above 1 only in power-spin mode, and it decides which win dialog gets
        // the data below.
        int multiplier = 1;
        if (powerSpinMode)
        {
            multiplier = powerSpinValue;
        }
        // reset win values
        singleBetWinChips = 0;
        doubleBetWinChips = 0;
        tripleBetWinChips = 0;
        totalBetWinChips = 0;

        // The number is read as three characters, e.g. "572" gives double "72" and single "2"; a
        // shorter string makes Substring throw.
        string doubleNum = number.Substring(1, 2);
        string singleNum = number.Substring(2, 1);


        // Find looks up a direct child by name, so every possible single and double number needs a
        // child named exactly like it.
        GameObject doubleGameObject = doubleBetContainer.transform.Find(
            doubleNum).gameObject;  // for double number
        GameObject singleGameObject = singleBetContainer.transform.Find(
            singleNum).gameObject; // for single number

        // The server's win figures replace the zeroes set above; they are not worked out here.
        singleBetWinChips = singleWin;
        doubleBetWinChips = doubleWin;
        tripleBetWinChips = tripleWin;
        totalBetWinChips = totalWin;

        //show animation for winning string
        Vector3 pos = new Vector3(.5f, .7f, 0f);

        // A seat the player won on gets the "my number" sprite, a popup and particles; otherwise
        // the drawn seat only gets the plain won sprite.
        if (singleBetWinChips > 0)
        {
            string seat = singleGameObject.GetComponent<UISetup>().seat;
            // The stake is in seatBetDict until the ticket goes out or betting closes, then only
            // in previousBet.
            int playFor;
            if (!seatBetDict.TryGetValue(seat, out playFor)) previousBet.TryGetValue(seat, out playFor);

            singleGameObject.GetComponent<Image>().sprite = myNumberWonImg;

            // The popup is shown only when the price map has an entry for the seat's length, here
            // 1 for a single.
            if (GameController.Instance.betPriceMap.ContainsKey(seat.Length))
            {
                winSingleBetSlotInfoUI.SetActive(true);
                // The popup sits half a unit right of and 0.7 up from the seat.
                winSingleBetSlotInfoUI.transform.position = singleGameObject.transform.position + pos;
                winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = playFor.ToString();
                winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = singleBetWinChips.ToString();
            }

            // The last argument tells PlayWinPS which section won: 1 single, 2 double, 3 triple.
            UIManager.Instance.PlayWinPS(singleGameObject.transform, 1);
        }
        else
        {
            singleGameObject.GetComponent<Image>().sprite = wonImg;
        }

        if (doubleBetWinChips > 0)
        {
            string seat = doubleGameObject.GetComponent<UISetup>().seat;
            int playFor;
            if (!seatBetDict.TryGetValue(seat, out playFor)) previousBet.TryGetValue(seat, out playFor);

            doubleGameObject.GetComponent<Image>().sprite = myNumberWonImg;

            if (GameController.Instance.betPriceMap.ContainsKey(seat.Length))
            {
                winDoubleBetSlotInfoUI.SetActive(true);
                winDoubleBetSlotInfoUI.transform.position = doubleGameObject.transform.position + pos;
                winDoubleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                winDoubleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = playFor.ToString();
                winDoubleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = doubleBetWinChips.ToString();
            }

            UIManager.Instance.PlayWinPS(doubleGameObject.transform, 2);

        }
        else
        {
            doubleGameObject.GetComponent<Image>().sprite = wonImg;
        }

        string tripleNum = "" +
            Convert.ToString(Math.Floor(Convert.ToInt32(number) / 100f) * 100); // logic for number selection

        // The tab is the first digit, e.g. "572" selects tab 5, where the seat named "572" sits.
        int tabId = Convert.ToInt32(number.Substring(0, 1));
        tripleNumberPanelSwitch tripleBetTabScript =
            tripleBetContainer.transform.parent.GetComponent<tripleNumberPanelSwitch>();
        Debug.Log("panel index " + tabId);
        // The panel is switched to the drawn tab before the seat is looked for in it.
        tripleBetTabScript.Switch(tabId);
        GameObject tripleTab = tripleBetTabScript.GetTabById(tabId); // triple Tab Object
        // The triple seat is marked half a second later in ShowTripleSeatWin, inside the tab just
        // switched to.
        StartCoroutine(ShowTripleSeatWin(tripleTab, number, tripleBetWinChips > 0));

        // Only a positive total starts the balance animation, the win message, the blink and the
        // dialog.
        if (totalBetWinChips > 0)
        {

            ShowStartAnimPanel();
            UpdateStatusMsg(Constants.YOU_WIN);
            // The WIN sound plays here only for totals under 900.
            if (totalBetWinChips < 900)
            {
                AudioManager.Instance.PlayEffects(Effects.WIN);
            }

            Blink();
            ShowWinDialog();

            // UpdateLuckyResponse sets powerSpinMode exactly when powerSpinValue is above 1, so
            // after a draw this picks the same dialog as ShowWinDialog; the 2X dialog gets the
            // total and multiplier, the plain one the per-type breakdown.
            if (multiplier > 1)
            {
                Windialog2X win = windialog2X.GetComponent<Windialog2X>();
                win.SetWinData(totalBetWinChips.ToString(), multiplier);
            }
            else
            {
                WinDialog win = winDialog.GetComponent<WinDialog>();
                win.SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(), tripleBetWinChips.ToString());
            }
           
        }
        // After the draw the second blocker, the close-game button and the info button are
        // released; ButtonBlocker stays as it was.
        ButtonBlocker2.SetActive(false);
        UIManager.Instance.header.EnableCloseGameBtn(true);
        EnablePlayButton(ButtonType.INFO, true);
    }

    /// <summary>
    /// Plays the balance animation on the panel's first child and hides the panel again after 1.25
    /// s.
    /// </summary>
    void ShowStartAnimPanel()
    {
        balAnimPanel.SetActive(true);
        balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
        Invoke(nameof(DisableStartAnimPanel), 1.25f);
    }

    void DisableStartAnimPanel()
    {
        balAnimPanel.SetActive(false);
    }

    /// <summary>
    /// Marks the drawn triple seat on the given tab, the same way the single and double seats are
    /// marked in HighlightWonNumber.
    /// </summary>
    private IEnumerator ShowTripleSeatWin(GameObject panelTab, string number, bool tripleBetWon)
    {
        // The wait lets the tab switch started by the caller take effect before the seat is looked
        // up.
        yield return new WaitForSeconds(.5f);

        // The seat is the child of the tab's InnerFrame named by the full three-digit number.
        GameObject seatObj = panelTab.transform.Find("InnerFrame").Find(number).gameObject;

        GameController model = GameController.Instance;

        // The win amount is read from tripleBetWinChips after the wait, so it is whatever the
        // field holds half a second after the draw.
        if (tripleBetWon)
        {
            string seat = seatObj.GetComponent<UISetup>().seat;
            int playFor;
            if (!seatBetDict.TryGetValue(seat, out playFor)) previousBet.TryGetValue(seat, out playFor);

            seatObj.GetComponent<Image>().sprite = myNumberWonImg;

            if (model.betPriceMap.ContainsKey(seat.Length))
            {
                winTripleBetSlotInfoRUI.SetActive(true);
                // The triple popup goes half a unit left of the seat, where the single and double
                // popups go right.
                winTripleBetSlotInfoRUI.transform.position = seatObj.transform.position + new Vector3(-.5f, .7f, 0f);
                winTripleBetSlotInfoRUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                winTripleBetSlotInfoRUI.transform.Find("PlayForTxt").GetComponent<Text>().text = playFor.ToString();
                winTripleBetSlotInfoRUI.transform.Find("WinTxt").GetComponent<Text>().text = tripleBetWinChips.ToString();
            }

            UIManager.Instance.PlayWinPS(seatObj.transform, 3);
        }
        else
        {
            seatObj.GetComponent<Image>().sprite = wonImg;
        }
    }

    public void ShowWinDialog()
    {
        // The power-spin dialog is timed here; the plain dialog stays until the next round's reset
        // closes it.
        if (powerSpinValue > 1)
        {
            windialog2X.GetComponent<Windialog2X>().EnableDialog(true);
            // Invoke by name calls CloseWinDialog after 4 seconds.
            Invoke("CloseWinDialog", 4);
        }
        else
        {
            winDialog.GetComponent<WinDialog>().EnableDialog(true);
        }
    }

    /// <summary>
    /// Chooses the dialog by the powerSpinValue at call time, not by the value when it was opened.
    /// </summary>
    public void CloseWinDialog()
    {
        if (powerSpinValue > 1)
        {
            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
        }
        else
        {
            winDialog.GetComponent<WinDialog>().EnableDialog(false);
        }
    }

    public void UpdateResult(string data)
    {
        Result.text = data;
    }

    /// <summary>
    /// Enabling swaps in the enabled sprite; disabling only turns interactable off and leaves the
    /// sprite as it is.
    /// </summary>
    public void EnablePlayButton(ButtonType bttonType, bool enable)
    {
        switch (bttonType)
        {
            case ButtonType.CLEAR:
                if (enable)
                {
                    clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
                }
                clearBtn.interactable = enable;
                break;

            case ButtonType.DOUBLE:
                if (enable)
                {
                    doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
                }
                doubleUpBtn.interactable = enable;
                break;

            case ButtonType.INFO:
                if (enable)
                {
                    infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
                }
                infoBtn.interactable = enable;
                break;

            case ButtonType.REPEAT:
                if (enable)
                {
                    rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                }
                rebetBtn.interactable = enable;
                break;

            case ButtonType.BET:
                if (enable)
                {
                    betBtn.GetComponent<Image>().sprite = betBtnEnabled;
                }
                betBtn.interactable = enable;
                break;
        }
    }

    /// <summary>
    /// A zero-length CrossFade switches the animation at once.
    /// </summary>
    public void EnableInfoAnimation(bool enable)
    {
        if (enable)
            infoAnimator.CrossFade("InfoBtnAnimation", 0f);
        else
            infoAnimator.CrossFade("InfoIdleAnimation", 0f);
    }

    public void EnableWinLabel(bool enable)
    {
        winTxt.gameObject.SetActive(enable);
    }

    /// <summary>
    /// The index must be valid for gamePlayHis; only the bonus image is range-checked.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus, string drawTime)
    {
            gamePlayHis[index].text = data;
 
        if (index < hisBonusImg.Length)
        {
            // A bonus of 2 or more shows powerValSprite at bonus − 1, e.g. bonus 3 uses sprite 2;
            // 0 or 1 hides the image.
            if (bonus > 1)
            {
                hisBonusImg[index].gameObject.SetActive(true);
                hisBonusImg[index].sprite = wheel.GetComponent<Wheel>().powerValSprite[bonus == 0 ? 0 : (bonus - 1)];
            }
            else
                hisBonusImg[index].gameObject.SetActive(false);
        }
    }

    public void UpdatePlayForChips(int chips)
    {
        txtInPlay.text = chips.ToString();
    }

    public void UpdateWonChips(string chips)
    {
        winTxt.text = chips;
    }

    /// <summary>
    /// Asks the server to clear; the table is cleared when UpdateClearResponse comes back.
    /// </summary>
    public void ClearBtnPressed()
    {
        SendClearRequest(false);
    }

    public void RepeatBtnPressed()
    {
        SendRebetRequest(OnError);
    }

    public void InfoBtnPressed()
    {
        OnInfoPressed();
    }

    /// <summary>
    /// Sends every pending bet and then a clear request with true.
    /// </summary>
    public void BetBtnPressed()
    {
        SendAllBetRequest();
        SendClearRequest(true);
    }

    public void DoubleBtnPressed()
    {
        SendDoubleRequest(OnError);
    }

    public void OnHistoryPressed(bool useDate = false)
    {
        infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(useDate);
    }

    public void OnInfoPressed()
    {
        infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
    }

    public void OnCloseInfoDialog()
    {
        infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
    }

    // WheelScript methods

    public void CancelTweens()
    {
        wheel.GetComponent<Wheel>().CancelTweens();
    }

    public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<Wheel>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
    }
    public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<Wheel>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
    }

    public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<Wheel>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
    }

    public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<Wheel>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
    }

    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
        // An older pending hide is cancelled, so each message stays its full 3 s.
        // infoTextMsg keeps the message because only txtMsg is cleared.
        CancelInvoke("hideMsg");
        Invoke("hideMsg", 3.0f);

        infoTextMsg.text = msg;
        Blink();
    }

    void hideMsg()
    {
        txtMsg.text = string.Empty;
    }


    /// <summary>
    /// Destroys the dialog and seat popups together with the Game.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(winDialog);
        Destroy(betSlotInfoUI);
        Destroy(winSingleBetSlotInfoUI);
        Destroy(winDoubleBetSlotInfoUI);
        Destroy(winTripleBetSlotInfoRUI);
        Destroy(totalPlayInfoUI);
        Destroy(betSlotInfoRUI);
        Destroy(totalPlayInfoRUI);
    }

    public void UpdateBalance(int data)
    {
        // TC1 has no balance label of its own; the header shows it.
        UIManager.Instance.UpdateBalance(data);
    }

    /// <summary>
    /// The room ID gets "TC" in its middle, e.g. "12345" has mid 2 and becomes "12TC345".
    /// </summary>
    public void UpdateRoomID(string roomid)
    {
        if (roomid.Length >= 2)
        {
            int mid = roomid.Length / 2;
            string first = roomid.Substring(0, mid);
            string second = roomid.Substring(mid, roomid.Length - mid);
            roomid = first + "TC" + second;
        }
        else
        {
            // Covers lengths 0 and 1: "7" becomes "7TC" and an empty ID becomes "TC".
            roomid = roomid + "TC";
        }
        txtRoomID.text = roomid;
    }

    // timer
    public void UpdateTimer(int sec)
    {
        // The label shows the raw second count, padded to two digits, e.g. 7 gives "07" and 125
        // gives "125".

        txtTimer.text = sec.ToString("D2");

        // From 6 to 15 seconds the timer is yellow, at 5 or less red, from 16 to 90 yellow; above
        // 90 it keeps its previous colour.
        if (sec <= 15 && sec > 5)
        {
            txtTimer.color = new Color32(244, 208, 16, 255);
        }
        else if (sec <= 5)
        {
            txtTimer.color = new Color32(255, 0, 0, 255);
        }
        else if (sec <= 90)
        {
            txtTimer.color = new Color32(244, 208, 16, 255);
        }
    }
    // to update message if bet play is disabled
    public void UpdateMsg(bool bettingOpen)
    {
        // Open betting plays the place-bets sound, makes the timer yellow and lifts both blockers;
        // closed betting makes the timer red and sets both blockers.
        Debug.Log("UpdateMsg: " + bettingOpen);
        UpdateStatusMsg(bettingOpen ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
        if (!bettingOpen)
        {
            txtTimer.color = Color.red;
            ButtonBlocker.SetActive(true);
            ButtonBlocker2.SetActive(true);
        }
        else
        {
            AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
            txtTimer.color = new Color32(244, 208, 16, 255);
            ButtonBlocker.SetActive(false);
            ButtonBlocker2.SetActive(false);
        }
    }


    /// <summary>
    /// The blink object is activated first so that its Animator can play.
    /// </summary>
    public void Blink()
    {
        blinkAnimator.gameObject.SetActive(true);
        blinkAnimator.Play("blinkanim");
    }

    public void EnableBlocker(bool enabled)
    {
        if (enabled)
        {
            ButtonBlocker.SetActive(true);
            // ButtonBlocker2 is tested with Unity's object check, which is also false for a
            // destroyed object; ButtonBlocker is used without that test.
            if (ButtonBlocker2)
            {
                ButtonBlocker2.SetActive(true);
            }
        }
        else
        {
            if (ButtonBlocker2)
            {
                ButtonBlocker2.SetActive(false);
            }
            ButtonBlocker.SetActive(false);
        }
    }

    /// <summary>
    /// Seat name to chips staked this round; it is never created here and has to be assigned before
    /// the init, double and reset handlers run.
    /// </summary>
    public Dictionary<string, int> seatBetDict { get; set; }
    public Dictionary<string, int> groupBetDict { get; set; }
    /// <summary>
    /// previousBet is this round's seat stakes, copied at reset and used for repeat and for win
    /// popups once seatBetDict is empty; the group dictionaries are emptied only by RT1 init.
    /// </summary>
    public Dictionary<string, int> previousBet { get; set; }
    public Dictionary<string, int> previousGroupBet { get; set; }
    /// <summary>
    /// powerSpinMode and powerSpinValue are set from the init data, and after each draw from the
    /// value alone.
    /// </summary>
    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }

    /// <summary>
    /// Sets up the table from the join data: game time with a delay correction, history and wheels
    /// for the current game type, betting state, labels, limits, power spin, and then the
    /// countdown.
    /// </summary>
    public void UpdateInitResponse(int bal, int inplay, string roomID, int gTime, string rules,
        int singleBetL, int doubleBetL, int tripleBetL,
        bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, string spinID,
        string nextSpin, bool aClaim)
    {
        autoClaimToggle.enabled = false;
        autoClaimToggle.isOn = aClaim;
        autoClaimToggle.enabled = true;
        gameTime = gTime;
        GameController.Instance.responceTime = DateTime.Now;
        // The delay is the time between request and response, and only its Seconds part (0–59) is
        // taken off, e.g. 60 s with a 2.4 s delay leaves 58.
        TimeSpan dif = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
        // The reduced time also goes to gameTime, which sets play status and the timer.
        if (gTime > 0)
            gameTime = gTime -= dif.Seconds;

        Debug.Log(gTime + " game Timer init");

        string luckyNo = string.Empty;
        int bonus = 0;
        int indx = 0;
        // Each case rebuilds spinHistoryDict from the list and sets the wheels from the first
        // entry without animation; a game type not listed leaves the history and wheels untouched.
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                spinHistoryDict.Clear();
                // show lucky nubmer history in the marquee
                indx = 0;
                // Keys are list positions 0, 1, 2…, so Add cannot meet a duplicate after the
                // Clear.
                foreach (SpinHistory data in spinHistory)
                {
                    luckyNo = data.luckyNo;
                    spinHistoryDict.Add(indx, data);
                    if (indx == 0)
                    {
                        SpinWheelnew spinScriptCS = UIManager.Instance.game.GetComponent<Game>().spinScriptCS;
                        SpinWheelnew spinScriptCS2 = UIManager.Instance.game.GetComponent<Game>().spinScriptCS2;
                        SpinWheelnew spinScriptCS3 = UIManager.Instance.game.GetComponent<Game>().spinScriptCS3;

                        // Each digit goes to its own wheel, e.g. "572" sets the wheels to 5, 7 and
                        // 2.
                        int result = Convert.ToInt32(luckyNo.Substring(0, 1));
                        int result2 = Convert.ToInt32(luckyNo.Substring(1, 1));
                        int result3 = Convert.ToInt32(luckyNo.Substring(2, 1));
                        spinScriptCS.temp = result;
                        spinScriptCS2.temp = result2;
                        spinScriptCS3.temp = result3;

                        spinScriptCS.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                        spinScriptCS2.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                        spinScriptCS3.startRotationImmediate(luckyNo.Substring(2, 1), 3);
                    }
                    indx++;
                }
                ShowSpinHistory();
                break;
            // Both S2W games put the whole number on the single wheel with id 3, so it must parse
            // as an integer.
            case GameType.GameS2W1:
                spinHistoryDict.Clear();
                // show lucky nubmer history in the marquee
                indx = 0;
                foreach (SpinHistory data in spinHistory)
                {
                    luckyNo = data.luckyNo;
                    bonus = data.bonusSpin;
                    spinHistoryDict.Add(indx, data);
                    if (indx == 0)
                    {
                        SpinWheelnew spinScriptCS3 = UIManager.Instance.game.GetComponent<STW1.GameSpin>().spinScriptCS3;
                        int result3 = Convert.ToInt32(luckyNo);
                        spinScriptCS3.temp = result3;
                        spinScriptCS3.startRotationImmediate(luckyNo, 3);
                    }
                    indx++;
                }
                ShowSpinHistory();
                break;
            case GameType.GameS2W2:
                spinHistoryDict.Clear();
                // show lucky nubmer history in the marquee
                indx = 0;
                foreach (SpinHistory data in spinHistory)
                {
                    luckyNo = data.luckyNo;
                    bonus = data.bonusSpin;
                    spinHistoryDict.Add(indx, data);
                    if (indx == 0)
                    {
                        SpinWheelnew spinScriptCS3 = UIManager.Instance.game.GetComponent<STW2.GameSpin>().spinScriptCS3;
                        int result3 = Convert.ToInt32(luckyNo);
                        spinScriptCS3.temp = result3;
                        spinScriptCS3.startRotationImmediate(luckyNo, 3);
                    }
                    indx++;
                }
                ShowSpinHistory();
                break;
            // Double chance uses two digits, e.g. "47" sets wheel id 2 to 4 and wheel id 3 to 7.
            case GameType.DOUBLE_CHANCE:
                spinHistoryDict.Clear();
                // show lucky nubmer history in the marquee
                indx = 0;
                foreach (SpinHistory data in spinHistory)
                {
                    luckyNo = data.luckyNo;
                    bonus = data.bonusSpin;
                    spinHistoryDict.Add(indx, data);
                    if (indx == 0)
                    {
                        // Here spinScriptCS2 and spinScriptCS3 of GameDC stand in for the first
                        // and second wheel.
                        SpinWheelnew spinScriptCS = UIManager.Instance.game.GetComponent<GameDC>().spinScriptCS2;
                        SpinWheelnew spinScriptCS2 = UIManager.Instance.game.GetComponent<GameDC>().spinScriptCS3;

                        int result = Convert.ToInt32(luckyNo.Substring(0, 1));
                        int result2 = Convert.ToInt32(luckyNo.Substring(1, 1));
                        spinScriptCS.temp = result;
                        spinScriptCS2.temp = result2;
                        spinScriptCS.startRotationImmediate(luckyNo.Substring(0, 1), 2);
                        spinScriptCS2.startRotationImmediate(luckyNo.Substring(1, 1), 3);
                    }
                    indx++;
                }
                ShowSpinHistory();
                break;
            // JJ1 and 16C put the first digit on wheel 0 (id 1) and the second on wheel 1 (id 2).
            case GameType.GameJJ1:
                spinHistoryDict.Clear();
                // show lucky nubmer history in the marquee
                indx = 0;
                foreach (SpinHistory data in spinHistory)
                {
                    luckyNo = data.luckyNo;
                    bonus = data.bonusSpin;
                    Debug.Log(bonus + " JJ BB");
                    spinHistoryDict.Add(indx, data);
                    if (indx == 0)
                    {
                        SpinWheelnew spinScriptCS = UIManager.Instance.game.GetComponent<GameJoker>().spinScriptCS0;
                        SpinWheelnew spinScriptCS2 = UIManager.Instance.game.GetComponent<GameJoker>().spinScriptCS1;
                        Debug.Log(luckyNo +" lucky");
                        int result = Convert.ToInt32(luckyNo.Substring(0, 1));
                        int result2 = Convert.ToInt32(luckyNo.Substring(1, 1));
                        // result3 repeats the first digit and is only logged.
                        int result3 = Convert.ToInt32(luckyNo.Substring(0, 1));
                        Debug.Log(result + " " + result2 + " " +result3);
                        spinScriptCS.temp = result;
                        spinScriptCS2.temp = result2;
                        spinScriptCS.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                        spinScriptCS2.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                    }
                    indx++;
                }
                ShowSpinHistory();
                break;
            case GameType.Game16C:
                spinHistoryDict.Clear();
                // show lucky nubmer history in the marquee
                indx = 0;
                foreach (SpinHistory data in spinHistory)
                {
                    luckyNo = data.luckyNo;
                    bonus = data.bonusSpin;
                    Debug.Log(bonus + " JJ BB");
                    spinHistoryDict.Add(indx, data);
                    if (indx == 0)
                    {
                        SpinWheelnew spinScriptCS = UIManager.Instance.game.GetComponent<GameJoker16C>().spinScriptCS0;
                        SpinWheelnew spinScriptCS2 = UIManager.Instance.game.GetComponent<GameJoker16C>().spinScriptCS1;
                        Debug.Log(luckyNo + " lucky");
                        int result = Convert.ToInt32(luckyNo.Substring(0, 1));
                        int result2 = Convert.ToInt32(luckyNo.Substring(1, 1));
                        int result3 = Convert.ToInt32(luckyNo.Substring(0, 1));
                        Debug.Log(result + " " + result2 + " " + result3);
                        spinScriptCS.temp = result;
                        spinScriptCS2.temp = result2;
                        spinScriptCS.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                        spinScriptCS2.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                    }
                    indx++;
                }
                ShowSpinHistory();
                break;
            // 52C reads the number the other way round: the first character goes to the second
            // wheel and the rest to the first.
            case GameType.Game52C:
                spinHistoryDict.Clear();
                // show lucky nubmer history in the marquee
                indx = 0;
                foreach (SpinHistory data in spinHistory)
                {
                    luckyNo = data.luckyNo;
                    bonus = data.bonusSpin;
                    Debug.Log(bonus + " JJ BB");
                    spinHistoryDict.Add(indx, data);
                    if (indx == 0)
                    {
                        SpinWheelnew spinScriptCS = UIManager.Instance.game.GetComponent<Game52C>().spinScriptCS0;
                        SpinWheelnew spinScriptCS2 = UIManager.Instance.game.GetComponent<Game52C>().spinScriptCS1;
                        Debug.Log(luckyNo + " lucky");
                        // For "27" wheel 0 gets 7 and wheel 1 gets 2; for three characters, e.g.
                        // "312", wheel 0 gets 12 and wheel 1 gets 3.
                        int result = Convert.ToInt32(luckyNo.Substring(1, 1));
                        int result2 = Convert.ToInt32(luckyNo.Substring(0, 1));
                        // Leading zeros vanish because the parsed ints are passed, e.g. "305"
                        // gives wheel 0 the value 5.
                        if (luckyNo.Length == 3)
                        {
                            result = Convert.ToInt32(luckyNo.Substring(1, 2));
                        }
                        Debug.Log(result + " " + result2);
                        spinScriptCS.temp = result;
                        spinScriptCS2.temp = result2;
                        spinScriptCS.startRotationImmediate(result.ToString(), 1);
                        spinScriptCS2.startRotationImmediate(result2.ToString(), 2);
                    }
                    indx++;
                }
                ShowSpinHistory();
                break;
            // RT1 also empties all current and previous bet dictionaries and sets no wheel.
            case GameType.RT1:
                seatBetDict.Clear();
                groupBetDict.Clear();
                spinHistoryDict.Clear();
                previousBet.Clear();
                previousGroupBet.Clear();
                indx = 0;
                foreach (SpinHistory data in spinHistory)
                {
                    luckyNo = data.luckyNo;
                    bonus = data.bonusSpin;
                    spinHistoryDict.Add(indx, data);
                    indx++;
                }
                ShowSpinHistory();
                break;
        }

        // The 5-second cut-off matches the point where UpdateTimer turns red.
        if (gameTime <= 5)
        {
            playstatus = false;
            DisableUI(true);
        }
        else
        {
            EnableInfoAnimation(true);
            playstatus = true;
        }

        UpdateBalance(bal);
        UIManager.Instance.UpdateRoomID(roomID);
        UpdateTimer(gameTime);
        UpdatePlayForChips(inplay);
        UpdateMsg(playstatus);

        singleBetLimit = singleBetL;
        doubleBetLimit = doubleBetL;
        tripleBetLimit = tripleBetL;

        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;

        //later for History
        int mid = spinID.Length / 2;
        // The middle split works as in UpdateRoomID, e.g. TC1 turns "123456" into "123TC456"; a
        // type not listed keeps the ID unchanged.
        string first = spinID.Substring(0, mid);
        string second = spinID.Substring(mid, spinID.Length-mid);
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                spinID = first + "TC" + second;
                break;
            case GameType.GameS2W1:
                spinID = first + "SW" + second;
                break;
            case GameType.GameS2W2:
                spinID = first + "SW" + second;
                break;
            case GameType.DOUBLE_CHANCE:
                spinID = first + "DC" + second;
                break;
            case GameType.GameJJ1:
                spinID = first + "JJ" + second;
                break;
            case GameType.Game16C:
                spinID = first + "SC" + second;
                break;
            case GameType.Game52C:
                spinID = first + "FC" + second;
                break;
            case GameType.RT1:
                spinID = first + "RT" + second;
                break;
        }

        Debug.Log(spinID + " :spinID");

        UpdateDrawTime(nextSpin);

        Debug.Log("powerSpinMode: " + powerSpinMode);
        Debug.Log("powerSpinValue: " + powerSpinValue);
        ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
        balance = bal;
        UpdateBalance(bal);
        this.gameStarted = gameStarted;
        // With no balance left the password button is turned off.
        if (bal <= 0)
        {
            UIManager.Instance.EnablePasswordButton(false);
        }
        // The handle is kept so UpdateResetResponse can stop this countdown before it starts the
        // next.
        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
    }

    public void UpdateCurrentTimeResponse(int sec)
    {
        Debug.Log("current time");
    }

    public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
    {
        Debug.Log("round two");
    }
    //ON BALL DROP EVENT
    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        // Power-spin mode is derived from the value alone: 2 or more turns it on, 0 or 1 turns it
        // off.
        powerSpinValue = powerSpinV;
        Debug.Log(powerSpinValue + " psv");
        if (powerSpinValue > 1)
        {
            powerSpinMode = true;
        }
        else
        {
            powerSpinMode = false;
        }
        // History is refreshed at once, before the game-over coroutine runs.
        UpdateSpinHistory(spinHistory);
        // A WaitForGameOver still running from an earlier draw is stopped, so only the newest
        // draw's one runs.
        if (waitForGame != null)
        {
            StopCoroutine(waitForGame);
        }
        waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA, hasWin, bal);
        StartCoroutine(waitForGame);
    }

    /// <summary>
    /// UIUpdate applies the bet object first; then balance and in-play are read from the "balance"
    /// and "inplay" keys of the same object.
    /// </summary>
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        UIUpdate(dt);
        balance = dt.GetInt("balance");
        UpdateBalance(balance); // to update panel side balance also
        UpdatePlayForChips(dt.GetInt("inplay"));
    }

    /// <summary>
    /// Applies a doubled bet: seats in the array get their new totals, then balance and in-play are
    /// refreshed.
    /// </summary>
    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        // Double  seat Chips

        if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
        {
            // Each element holds a single key, the seat, with the seat's new total chips, e.g.
            // "07" → 40.
            foreach (SFSObject obj in seatsChipsDoubeArr)
            {
                // Only the first key of each object is read.
                string[] seatsKey = obj.GetKeys();
                string seat = seatsKey[0];
                int updatedBetChips = obj.GetInt(seat);

                UpdateChipsOnSeat(seat, updatedBetChips);

                // Remove before Add replaces the stake and avoids the exception Add throws on a
                // key that is already present.
                seatBetDict.Remove(seat);
                seatBetDict.Add(seat, updatedBetChips);
            }
        }
        // An empty or null array leaves the seats as they are, but balance and in-play are still
        // updated.
        UpdateBalance(bal);
        UpdatePlayForChips(betInplay);
    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
        UpdatePlayForChips(betInplay);
        balance = bal;
        UpdateBalance(balance);
        // The table is cleared only after the server's confirmation has set the new balance.
        Clear(false);
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
    }

    public void UpdateStopResponse()
    {
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        
    }

    /// <summary>
    /// Starts a new round: a fresh countdown, this round's bets kept as the previous bet for
    /// repeat, the table reset and betting opened again.
    /// </summary>
    public void UpdateResetResponse(ResetData rData)
    {
        // The old countdown is stopped first so that two countdowns never run at once.
        if (countdownTimerCo != null)
        {
            StopCoroutine(countdownTimerCo);
        }
        // Created now, but started only at the end, once gameTime and the timer label hold the new
        // round's values.
        countdownTimerCo = StartCountdown();
        // ResetData brings no balance, so the stored one is shown.
        UpdateBalance(balance);
        UIManager.Instance.header.EnableCloseGameBtn(true);
        inPlay = 0;
        // The previous bet is replaced only when a bet was placed; an empty round keeps the older
        // repeat data.
        if (seatBetDict.Count > 0)
        {
            // Repeat is enabled here because previousBet is about to hold the stakes just placed.
            EnablePlayButton(ButtonType.REPEAT, true);
            previousBet.Clear();
            foreach (KeyValuePair<string, int> kvp in seatBetDict)
            {
                previousBet.Add(kvp.Key, kvp.Value);
            }
        }

        // Betting reopens: the status message changes, the place-bets sound plays and both
        // blockers are lifted.
        playstatus = true;
        UpdateMsg(playstatus);
        ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
        frameSparkle.Play("IdleFrameSparkle");
        highSparkle.Play("HighSparkleIdle");
        // Clears the chips on the table; previousBet has already been copied above.
        clrAction(false, false);
        winSingleBetSlotInfoUI.SetActive(false);
        winDoubleBetSlotInfoUI.SetActive(false);
        winTripleBetSlotInfoRUI.SetActive(false);
        // The triple panel and the win popups drop back to their starting state.
        rightPanel.GetComponent<tripleNumberPanelSwitch>().Reset();
        UIManager.Instance.UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));
        UIManager.Instance.UpdateRoomID(rData.spinNo);
        UpdateDrawTime(rData.nextSpin);
        gameStarted = true;
        gameTime = rData.gameTime;

        UpdateTimer(gameTime);
        // GameController's lagProcessed flag is cleared at the start of each round.
        GameController.Instance.lagProcessed = false;
        EnableInfoAnimation(true);
        highlight.GetComponent<Highlight>().StopHighlightAnim();
        // Cleared only after being copied into previousBet; in the other order repeat would lose
        // the last round.
        seatBetDict.Clear();
        // The dialog is picked by the current powerSpinValue, the one from the last draw.
        CloseWinDialog();
        UpdatePlayForChips(inPlay);
        // The countdown created above starts last.
        StartCoroutine(countdownTimerCo);
    }

    /// <summary>
    /// Handles the server's answer to a ticket: enables repeat if any previous bet exists, shows
    /// the ticket ID or a failure, prints on success and updates the balance.
    /// </summary>
    public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
    {
        // Either the seat or the group previous bet is enough to enable repeat.
        if (previousBet.Count > 0 || previousGroupBet.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
        }
        Debug.Log(ticketID + " bet saved");
        // A ticket ID of "0" means the save failed: nothing is printed, but the balance is still
        // updated.
        if (ticketID == "0")
        {
            UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
        }
        else
        {
            UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
            if (UIManager.Instance.Print)
            {
                UIManager.Instance.printJob.CreateData(ticketData, PrinterComponents.PrintType.BETSAVED, 0);
            }
        }
        // The parameter hides the property of the same name, so this.balance is needed to store
        // it.
        this.balance = balance;
        UpdateBalance(balance);
    }
}
