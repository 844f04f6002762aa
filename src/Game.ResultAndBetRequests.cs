/*
 * Runs the end-of-round and betting side of the partial Game class. Coroutines reveal a spin
 * result on timed delays, tick the betting countdown, and then clear the table. Request methods
 * place, repeat, clear or undo stakes. They share the fields balance, inPlay, seatBetDict,
 * groupBetDict, previousBet, previousGroupBet and playstatus. Stakes move chips from balance into
 * inPlay, and refunds move them back. SendAllBetRequest records the stakes for SendRebetRequest to
 * restore in the next round, and StartCountdown turns playstatus off near the end so that later
 * bet, repeat and clear calls do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;
using GameUtil;
using System;
using Sfs2X.Entities.Data;

public partial class Game : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Reveals the spin result on a fixed timeline: about 5 seconds for the wheels, then the
    /// outer, mid and inner digits, the won seats, the power-spin display and the history.
    /// </summary>
    IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
    {
        // The wheels get 5 seconds before any digit shows, then 1 and 1.6 more seconds between
        // digits. The inner digit and all win handling therefore come 7.6 seconds (scaled game
        // time) after the coroutine starts.
        yield return new WaitForSeconds(5.0f);
        // Each highlight object keeps its digit in the Text component of its first child, so the
        // child order under the outer, mid and inner highlight objects must not change.
        highlight.GetComponent<Highlight>().outerHighlight.SetActive(true);
        highlight.GetComponent<Highlight>().outerHighlight.transform.GetChild(0).GetComponent<Text>().text = outer;
        yield return new WaitForSeconds(1.0f);

        highlight.GetComponent<Highlight>().midHighlight.SetActive(true);
        highlight.GetComponent<Highlight>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
        // Power-mode scaling starts here, while the inner digit is still hidden. Both calls read
        // the powerSpinMode and powerSpinValue fields at the moment they run, not as they were
        // when the coroutine started.
        ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);

        yield return new WaitForSeconds(1.6f);

        highlight.GetComponent<Highlight>().innerHighlight.SetActive(true);
        highlight.GetComponent<Highlight>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
        highlight.GetComponent<Highlight>().frame.SetActive(true);
        Galnevio.GameController.Instance.wheelSpinSound.Stop();
        // The three digit strings are joined in outer, mid, inner order. For example, "1", "2" and
        // "3" give "123", which is passed with the total and the single, double and triple win
        // counts.
        HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
        // Only the centre wheel is stopped here, and it switches to the idle animation named in
        // the call.
        wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
        EnableWinLabel(true);
        ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
        frameSparkle.Play("FrameWin");
        highSparkle.Play("HighSparkle");
        // The history is updated last, after the win label, power display and sparkles have been
        // set for this result.
        ShowSpinHistory();
    }

    /// <summary>
    /// Hides the result text and sets it, then starts RevealResult to reveal it and clear bets after a
    /// delay.
    /// </summary>
    void ShowResultTxt(string number, int totalWin)
    {
        UIManager.Instance.GetResultTxt().gameObject.SetActive(false);
        // The text is set while the object is inactive, so RevealResult only has to scale it in at
        // the end.
        UIManager.Instance.GetResultTxt().text = number;
        EnableWinLabel(false);
        StartCoroutine(RevealResult(number, totalWin));
    }

    /// <summary>
    /// Waits 8 real-time seconds, then clears the table through the active game's component. RT1
    /// also runs its marker, sound and power-spin steps first. Every type ends by popping in the
    /// result text and redrawing the balance and in-play amounts.
    /// </summary>
    IEnumerator RevealResult(string number,int totalWin)
    {
        
        // WaitForSecondsRealtime ignores Time.timeScale, unlike the WaitForSeconds delays in
        // Highlight and updateWin, so a slowed or paused game clock does not stretch this wait.
        yield return new WaitForSecondsRealtime(8f);

        // Each case fetches the component for that game type from UIManager.Instance.game and
        // calls its ClearBtnPressed. A game type with no case skips clearing and goes straight to
        // the shared ending.
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                UIManager.Instance.game.GetComponent<Game>().ClearBtnPressed();
                break;
            case GameUtil.GameType.GameS2W1:
                UIManager.Instance.game.GetComponent<STW1.GameSpin>().ClearBtnPressed();
                // The two spin games turn REPEAT off through their own component, whereas GameJJ1,
                // Game16C and Game52C call this class's EnablePlayButton.
                UIManager.Instance.game.GetComponent<STW1.GameSpin>().EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
                break;
            case GameUtil.GameType.GameS2W2:
                UIManager.Instance.game.GetComponent<STW2.GameSpin>().ClearBtnPressed();
                UIManager.Instance.game.GetComponent<STW2.GameSpin>().EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                UIManager.Instance.game.GetComponent<GameDC>().ClearBtnPressed();
                break;
            case GameUtil.GameType.GameJJ1:
                UIManager.Instance.game.GetComponent<GameJoker>().ClearBtnPressed();
                EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
                break;
            case GameUtil.GameType.Game16C:
                UIManager.Instance.game.GetComponent<GameJoker16C>().ClearBtnPressed();
                EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
                break;
            case GameUtil.GameType.Game52C:
                UIManager.Instance.game.GetComponent<Game52C>().ClearBtnPressed();
                EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
                break;

            case GameUtil.GameType.RT1:
                // RT1 waits one more second of game time, so its steps begin about 9 seconds after
                // the coroutine starts.
                yield return new WaitForSeconds(1.0f);

                // A round that won anything keeps its chips on the table at this point; only a
                // zero or negative total clears them.
                if (totalWin<=0)
                {
                    UIManager.Instance.game.GetComponent<GameR>().ClearBtnPressed();
                }

                // int.Parse("00") returns 0, the same as "0". Remapping "00" to "37" keeps the two
                // apart for the number sound and for the BetButtons index below.
                if (number == "00")
                {
                    number = "37";
                }

                // A value of number that is not numeric throws FormatException here, which ends
                // the coroutine before the result text is shown.
                AudioManager.Instance.PlayNumberSounds(int.Parse(number));
                // An alpha of 0 hides the power-spin image until the power-mode branch below shows
                // it again.
                UIManager.Instance.game.GetComponent<GameR>().powerspinImage.color = new Color(255f, 255f, 255f, 0f);

                // LeanTween slides the win tray to local Y -35 over 1 second. The coroutine does
                // not wait for it: the marker is placed in the completion callback while the code
                // below keeps running.
                LeanTween.moveLocalY(UIManager.Instance.GetWinImageTray, -35f, 1f)
                    .setOnComplete(() =>
                    {
                        UIManager.Instance.game.GetComponent<GameR>().winMarker.SetActive(true);
                        UIManager.Instance.game.GetComponent<GameR>().Result.transform.parent.gameObject.SetActive(true);
                        
                        if (number == "00")
                        {
                            number = "37";
                        }
                        // The marker is first parented to the winning bet button and set to local
                        // position zero, which puts it exactly on the button. Setting
                        // Transform.parent again keeps its world position, so it stays on that
                        // spot under the container's parent. For example, "00" uses
                        // BetButtons[37].
                        UIManager.Instance.winMarker.transform.parent = UIManager.Instance.game.GetComponent<GameR>().BetButtons[int.Parse(number)].transform;
                        UIManager.Instance.winMarker.transform.localPosition = new Vector3(0, 0, 0);
                        UIManager.Instance.winMarker.transform.parent = UIManager.Instance.game.GetComponent<GameR>().buttonContainer.parent;
                    });

                Galnevio.GameController.Instance.wheelSpinSound.Stop();
                yield return new WaitForSeconds(1.0f);

                // Matching compares strings, so the ID lists must hold the same text as number,
                // with "00" already turned into "37". A number that appears twice in a list plays
                // the sound twice.
                for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().blackButtonID.Length; i++)
                {
                    if (number == UIManager.Instance.game.GetComponent<GameR>().blackButtonID[i])
                    {
                        AudioManager.Instance.PlayEffects(Effects.BLACK);
                    }
                }

                for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().redButtonID.Length; i++)
                {
                    if (number == UIManager.Instance.game.GetComponent<GameR>().redButtonID[i])
                    {
                        AudioManager.Instance.PlayEffects(Effects.RED);
                    }
                }

                // Both green results, "0" and the remapped "00", play the GREEN effect.
                if (number == "0" || number == "37")
                {
                    AudioManager.Instance.PlayEffects(Effects.GREEN);
                }

                // When power spin is off, powerSpinValue goes back to 1. When it is on, a value of
                // N shows powerSpinImages[N - 1]; for example, 3 uses index 2, and 0 would index
                // -1 and throw.
                if (!powerSpinMode)
                {
                    powerSpinValue = 1;
                    UIManager.Instance.game.GetComponent<GameR>().powerspinImage.color = new Color(255f, 255f, 255f, 0f);
                }
                else
                {
                    UIManager.Instance.game.GetComponent<GameR>().powerspinImage.sprite = UIManager.Instance.game.GetComponent<GameR>().powerSpinImages[powerSpinValue - 1];
                    UIManager.Instance.game.GetComponent<GameR>().powerspinImage.color = new Color(255f, 255f, 255f, 255f);
                }
               break;
        }
        // Shared by every game type: the spin sound is stopped again, and the result text pops in.
        Galnevio.GameController.Instance.wheelSpinSound.Stop();
        // Any tween still running on the result text is cancelled before a 0-second tween snaps
        // its scale to zero. The completion callback then shows the text and grows it to full size
        // over 0.3 seconds.
        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
        LeanTween.scale(UIManager.Instance.GetResultTxt().gameObject, new Vector3(0f, 0f, 0f), 0.0f).setOnComplete(() =>
        {
            UIManager.Instance.GetResultTxt().gameObject.SetActive(true);
            LeanTween.scale(UIManager.Instance.GetResultTxt().gameObject, new Vector3(1f, 1f, 1f), 0.3f);
        });
        
        // The fields are redrawn after the per-type clear above, so the display shows whatever
        // ClearBtnPressed left in balance and inPlay.
        UpdateBalance(balance);
        UpdatePlayForChips(inPlay);

    }

    /// <summary>
    /// Blanks the win text at once and fills it in after 11 seconds of game time. That is later
    /// than both the 7.6-second digit reveal in Highlight and the 8-second wait in RevealResult.
    /// </summary>
    IEnumerator updateWin(int win)
    {
        Debug.Log(win+" win");
        winTxt.text = string.Empty;
        yield return new WaitForSeconds(11f);
        winTxt.text = win.ToString();

    }
    #region Countdown IEnumerator

    /// <summary>
    /// Each pass waits one second and then takes one second off gameTime. The RT1 cutoff runs on
    /// the tick that lands on 10, and the refund and cutoff for all types on the tick that lands on
    /// 5. For example, gameTime 12 gives ticks at 11, 10 (RT1 stops betting), then 9 down to 5
    /// (refund), and ends at 0.
    /// </summary>
    public IEnumerator StartCountdown()
    {
        // The condition is checked only between ticks, so if gameStarted is cleared during a wait,
        // that tick's body still runs once before the loop ends.
        while (gameTime > 0 && gameStarted)
        {
            yield return new WaitForSeconds(1f);
            // UpdateGameTimer clamps at zero, so gameTime never goes negative and the loop ends on
            // the tick that reaches 0.
            UpdateGameTimer(1);
            UpdateTimer(gameTime);
            if (gameTime <= 10)
            {
                // This fires only on the tick that lands exactly on 10. If gameTime starts at 10
                // or lower, the first tick already lands below 10, so RT1's wheel stop and message
                // are skipped.
                if (gameTime == 10 && UIManager.Instance.gameType == GameType.RT1)
                {
                    playstatus = false;

                    wheel.GetComponent<WheelR1>().StopWheelSpin();
                    AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                }
            }

            // From 5 seconds down, every tick sets playstatus to false, which makes the bet,
            // repeat and clear methods below do nothing for the rest of the round.
            if (gameTime <= 5)
            {
                playstatus = false;

                if (gameTime == 5)
                {
                    // At exactly 5 seconds, stakes not yet sent go back to the player. For
                    // example, balance 900 and inPlay 100 become balance 1000 and inPlay 0, and
                    // seatBetDict is emptied before Clear(true) runs.
                    balance += inPlay;
                    seatBetDict.Clear();
                    inPlay = 0;
                    UpdatePlayForChips(inPlay);
                    UpdateBalance(balance);
                    Clear(true);
                    // RT1 and Game16C skip the sound and message here; RT1 already played them at
                    // 10 seconds.
                    switch (UIManager.Instance.gameType)
                    {
                        case GameUtil.GameType.RT1:
                            break;
                        case GameUtil.GameType.Game16C:
                            break;
                        default:
                            AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                            UpdateStatusMsg(Constants.NO_MORE_PLAY);
                            break;
                    }

                }
            }
            
            // Reaching zero also sets gameStarted to false, so other code reading it sees the
            // round has stopped.
            if (gameTime <= 0)
            {
                gameStarted = false;
            }
        }
    }

    #endregion

    #region UpdateTime
    /// <summary>
    /// Subtracts under lock_ and clamps at zero. For example, gameTime 3 minus 5 gives -2, which is
    /// stored as 0.
    /// </summary>
    public void UpdateGameTimer(int seconds)
    {
        lock (lock_)
        {
            gameTime -= seconds;
            if (gameTime < 0)
            {
                gameTime = 0;
            }
        }
    }
    #endregion

    #region RequestMethods

    #region AllBet

    /// <summary>
    /// Copies the current stakes into previousBet and previousGroupBet before sending, so Repeat
    /// can restore them next round. When both dictionaries are empty, the previous bets are kept
    /// unchanged; otherwise both are replaced, so Repeat never mixes two rounds.
    /// </summary>
    public void SendAllBetRequest()
    {
        // One container collects every entry for this call, and each switch case wraps it as
        // "bets" in a "bet" command sent as the PRINTER_BET extension request.
        ISFSArray container = new SFSArray();
        if (seatBetDict.Count > 0 || groupBetDict.Count > 0)
        {
            // With any stake present, REPEAT is enabled and BET disabled. With none, the buttons
            // stay as they are, yet every game type except RT1 still sends a request with an empty
            // bets array.
            EnablePlayButton(ButtonType.REPEAT, true);
            EnablePlayButton(ButtonType.BET, false);
            previousBet.Clear();
            foreach (KeyValuePair<string, int> seat in seatBetDict)
            {
                previousBet.Add(seat.Key, seat.Value);
            }
        }
        if (seatBetDict.Count > 0 || groupBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            EnablePlayButton(ButtonType.BET, false);
            previousGroupBet.Clear();
            foreach (KeyValuePair<string, int> seat in groupBetDict)
            {
                previousGroupBet.Add(seat.Key, seat.Value);
            }
        }

        Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);

        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
            case GameType.GameS2W1:
            case GameType.GameS2W2:
            case GameType.DOUBLE_CHANCE:
            // The listed types share the default body, which sends only seatBetDict as flat {seat,
            // bet} entries; groupBetDict is not sent for these types.
            default:
                foreach (KeyValuePair<string, int> seat in seatBetDict)
                {
                    ISFSObject seats = new SFSObject();
                    seats.PutText("seat", seat.Key);
                    seats.PutInt("bet", seat.Value);
                    container.AddSFSObject(seats);
                }
                ISFSObject bet = new SFSObject();
                bet.PutSFSArray("bets", container);
                bet.PutUtfString("cmd", "bet");
                Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", bet);
                break;
            case GameType.GameJJ1:
                // Each single seat becomes a one-seat group with group_id "GRP1", so the server
                // gets the same {group_id, seats, bet} shape for singles and groups.
                foreach (KeyValuePair<string, int> seat in seatBetDict)
                {
                    ISFSObject singleSeat = new SFSObject();
                    ISFSObject seats = new SFSObject();
                    ISFSArray seatArray = new SFSArray();
                    seats.PutText("group_id", "GRP1");

                    singleSeat.PutText("seat", seat.Key);
                    seatArray.AddSFSObject(singleSeat);

                    seats.PutSFSArray("seats", seatArray);
                    seats.PutInt("bet", seat.Value);

                    container.AddSFSObject(seats);
                }
                if (groupBetDict.Count > 0)
                {
                    foreach (KeyValuePair<string, int> seat in groupBetDict)
                    {
                        // Group keys are GameObject names. GameObject.Find returns only active
                        // objects, so a key whose button is inactive or missing throws
                        // NullReferenceException here, and nothing is sent.
                        GroupButtonJJ gButton = GameObject.Find(seat.Key).GetComponent<GroupButtonJJ>();
                        ISFSObject gseats = new SFSObject();
                        ISFSArray gseatArray = new SFSArray();
                        // The group_id counts the seats the button covers. For example, a button
                        // with four ConnectButtons gives "GRP4", followed by four {seat} entries.
                        gseats.PutText("group_id", "GRP" + gButton.ConnectButtons.Length);

                        
                        foreach (var connecter in gButton.ConnectButtons)
                        {
                            ISFSObject gsingleSeat = new SFSObject();

                            gsingleSeat.PutText("seat", connecter);
                            gseatArray.AddSFSObject(gsingleSeat);
                        }
                        gseats.PutSFSArray("seats", gseatArray);



                       
                        gseats.PutInt("bet", seat.Value);

                        container.AddSFSObject(gseats);
                    }
                }
                bet = new SFSObject();
                bet.PutSFSArray("bets", container);
                bet.PutUtfString("cmd", "bet");
                Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", bet);
                break;

            case GameType.Game16C:
                // Same shape as GameJJ1, with the prefix "SC_GRP" in place of "GRP".
                foreach (KeyValuePair<string, int> seat in seatBetDict)
                {
                    ISFSObject singleSeat = new SFSObject();
                    ISFSObject seats = new SFSObject();
                    ISFSArray seatArray = new SFSArray();
                    seats.PutText("group_id", "SC_GRP1");

                    singleSeat.PutText("seat", seat.Key);
                    seatArray.AddSFSObject(singleSeat);

                    seats.PutSFSArray("seats", seatArray);
                    seats.PutInt("bet", seat.Value);

                    container.AddSFSObject(seats);
                }
                if (groupBetDict.Count > 0)
                {
                    foreach (KeyValuePair<string, int> seat in groupBetDict)
                    {
                        GroupButtonJJ gButton = GameObject.Find(seat.Key).GetComponent<GroupButtonJJ>();
                        ISFSObject gseats = new SFSObject();
                        ISFSArray gseatArray = new SFSArray();
                        gseats.PutText("group_id", "SC_GRP"+ gButton.ConnectButtons.Length);


                        foreach (var connecter in gButton.ConnectButtons)
                        {
                            ISFSObject gsingleSeat = new SFSObject();

                            gsingleSeat.PutText("seat", connecter);
                            gseatArray.AddSFSObject(gsingleSeat);
                        }
                        gseats.PutSFSArray("seats", gseatArray);




                        gseats.PutInt("bet", seat.Value);

                        container.AddSFSObject(gseats);
                    }
                }
                bet = new SFSObject();
                bet.PutSFSArray("bets", container);
                bet.PutUtfString("cmd", "bet");
                Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", bet);
                break;
            case GameType.Game52C:
                // Same shape as GameJJ1, with the prefix "FC_GRP".
                foreach (KeyValuePair<string, int> seat in seatBetDict)
                {
                    ISFSObject singleSeat = new SFSObject();
                    ISFSObject seats = new SFSObject();
                    ISFSArray seatArray = new SFSArray();
                    seats.PutText("group_id", "FC_GRP1");

                    singleSeat.PutText("seat", seat.Key);
                    seatArray.AddSFSObject(singleSeat);

                    seats.PutSFSArray("seats", seatArray);
                    seats.PutInt("bet", seat.Value);

                    container.AddSFSObject(seats);
                }
                if (groupBetDict.Count > 0)
                {
                    foreach (KeyValuePair<string, int> seat in groupBetDict)
                    {
                        GroupButtonJJ gButton = GameObject.Find(seat.Key).GetComponent<GroupButtonJJ>();
                        ISFSObject gseats = new SFSObject();
                        ISFSArray gseatArray = new SFSArray();
                        gseats.PutText("group_id", "FC_GRP"+ gButton.ConnectButtons.Length);


                        foreach (var connecter in gButton.ConnectButtons)
                        {
                            ISFSObject gsingleSeat = new SFSObject();

                            gsingleSeat.PutText("seat", connecter);
                            gseatArray.AddSFSObject(gsingleSeat);
                        }
                        gseats.PutSFSArray("seats", gseatArray);




                        gseats.PutInt("bet", seat.Value);

                        container.AddSFSObject(gseats);
                    }
                }
                bet = new SFSObject();
                bet.PutSFSArray("bets", container);
                bet.PutUtfString("cmd", "bet");
                Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", bet);
                break;

            case GameType.RT1:
                // Unlike the other types, RT1 sends nothing when both dictionaries are empty and
                // only logs.
                if (groupBetDict.Count > 0 || seatBetDict.Count > 0)
                {

                    foreach (KeyValuePair<string, int> seat in seatBetDict)
                    {
                        ISFSObject singleSeat = new SFSObject();
                        ISFSObject seats = new SFSObject();
                        ISFSArray seatArray = new SFSArray();
                        seats.PutText("group_id", "R_GRP1");

                        singleSeat.PutText("seat", seat.Key);
                        seatArray.AddSFSObject(singleSeat);

                        seats.PutSFSArray("seats", seatArray);
                        seats.PutInt("bet", seat.Value);

                        container.AddSFSObject(seats);
                    }
                    if (groupBetDict.Count > 0)
                    {
                        foreach (KeyValuePair<string, int> seat in groupBetDict)
                        {
                            // RT1 group buttons carry a ButtonConnecter component rather than
                            // GroupButtonJJ, and its _groupBetTypes selects the group_id below.
                            ButtonConnecter gButton = GameObject.Find(seat.Key).GetComponent<ButtonConnecter>();
                            ISFSObject gseats = new SFSObject();
                            ISFSArray gseatArray = new SFSArray();

                            // A 12-seat button maps C1 to C3 to "R_GRPC12" and R1 to R3 to
                            // "R_GRPR12". An 18-seat button maps FH, SH, RED, BLACK, ODD and EVEN
                            // to their own ids. Any other size uses the count, so a 2-seat button
                            // gives "R_GRP2". A 12- or 18-seat button of any other type writes no
                            // group_id.
                            if (gButton.ConnectButtons.Length == 12)
                            {
                                if (gButton._groupBetTypes == ButtonConnecter.GroupBetType.C1 ||
                                    gButton._groupBetTypes == ButtonConnecter.GroupBetType.C2 ||
                                    gButton._groupBetTypes == ButtonConnecter.GroupBetType.C3)
                                {
                                    gseats.PutText("group_id", "R_GRPC12");
                                }
                                else if (gButton._groupBetTypes == ButtonConnecter.GroupBetType.R1 ||
                                    gButton._groupBetTypes == ButtonConnecter.GroupBetType.R2 ||
                                    gButton._groupBetTypes == ButtonConnecter.GroupBetType.R3)
                                {
                                    gseats.PutText("group_id", "R_GRPR12");
                                }
                            }
                            else if (gButton.ConnectButtons.Length == 18)
                            {
                                if (gButton._groupBetTypes == ButtonConnecter.GroupBetType.FH)
                                {
                                    gseats.PutText("group_id", "R_GRP1-18");
                                }
                                else if(gButton._groupBetTypes == ButtonConnecter.GroupBetType.SH)
                                {
                                    gseats.PutText("group_id", "R_GRP19-36");
                                }
                                else if (gButton._groupBetTypes == ButtonConnecter.GroupBetType.RED)
                                {
                                    gseats.PutText("group_id", "R_GRPR");
                                }
                                else if (gButton._groupBetTypes == ButtonConnecter.GroupBetType.BLACK)
                                {
                                    gseats.PutText("group_id", "R_GRPB");
                                }
                                else if (gButton._groupBetTypes == ButtonConnecter.GroupBetType.ODD)
                                {
                                    gseats.PutText("group_id", "R_GRPO");
                                }
                                else if (gButton._groupBetTypes == ButtonConnecter.GroupBetType.EVEN)
                                {
                                    gseats.PutText("group_id", "R_GRPE");
                                }
                            }
                            else
                            {
                                gseats.PutText("group_id", "R_GRP" + gButton.ConnectButtons.Length);
                            }

                            foreach (var connecter in gButton.ConnectButtons)
                            {
                                ISFSObject gsingleSeat = new SFSObject();

                                gsingleSeat.PutText("seat", connecter);
                                gseatArray.AddSFSObject(gsingleSeat);
                            }
                            gseats.PutSFSArray("seats", gseatArray);
                            gseats.PutInt("bet", seat.Value);

                            container.AddSFSObject(gseats);
                        }
                    }
                    bet = new SFSObject();
                    bet.PutSFSArray("bets", container);
                    bet.PutUtfString("cmd", "bet");
                    Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", bet);
                    Debug.Log("bet sent");
                }
                else
                {
                    Debug.Log("No Bets Found");
                }
                break;
        }
    }

    #endregion

    #region ReBet

    /// <summary>
    /// Does nothing unless playstatus is true. ValidateRebet runs before any state changes, so a
    /// rejected repeat leaves the bets untouched. On success, current stakes are refunded and
    /// previousBet, plus previousGroupBet for some types, are staked again. For example, balance
    /// 500 and inPlay 50 become 550 and 0, then 430 and 120 when the previous total is 120.
    /// </summary>
    public void SendRebetRequest(Action<Exception> onError)
    {
        if (playstatus)
        {
            try
            {
                ValidateRebet();
                // The GameController's multiBetHistory is emptied before the old round's stakes
                // are restored.
                Galnevio.GameController.Instance.multiBetHistory.Clear();
                int amount = 0;
                int totalBet = 0;
                List<string> seatToWithDrawOldBet = new List<string>();
                List<string> groupCollection = new List<string>();
                switch (UIManager.Instance.gameType)
                {
                    case GameType.TC1:
                        // TC1 and the next two cases refund and restore only seat stakes;
                        // groupBetDict and its chips are not touched.
                        foreach (KeyValuePair<string, int> seates in seatBetDict)
                        {
                            amount += seates.Value;
                            seatToWithDrawOldBet.Add(seates.Key);
                        }
                        foreach (string seat in seatToWithDrawOldBet)
                        {
                            // Each seat is set to zero before the dictionary is cleared, so its
                            // chip display is reset. Keys are copied into seatToWithDrawOldBet first, because
                            // changing a value while enumerating the dictionary would throw.
                            seatBetDict[seat] = 0;
                            UpdateChipsOnSeat(seat, 0);
                        }
                        // Balance and inPlay move by the same amount, so the refund keeps their
                        // sum unchanged.
                        balance += amount;
                        inPlay -= amount;
                        seatBetDict.Clear();
                        foreach (var seats in previousBet)
                        {
                            var amt = seats.Value;
                            var seat = seats.Key;
                            UpdateChipsOnSeat(seat, amt);
                            seatBetDict[seat] = amt;
                            totalBet += amt;
                        }
                        
                        // The restored total is charged in one step after every seat has been
                        // redrawn with its previous amount.
                        balance -= totalBet;
                        inPlay += totalBet;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        break;

                    case GameType.GameS2W1:
                    case GameType.GameS2W2:
                        ValidateRebet();
                        foreach (KeyValuePair<string, int> seates in seatBetDict)
                        {
                            amount += seates.Value;
                            seatToWithDrawOldBet.Add(seates.Key);
                        }
                        foreach (string seat in seatToWithDrawOldBet)
                        {
                            seatBetDict[seat] = 0;
                            UpdateChipsOnSeat(seat, 0);
                        }
                        balance += amount;
                        inPlay -= amount;
                        seatBetDict.Clear();
                        foreach (var seats in previousBet)
                        {
                            var amt = seats.Value;
                            var seat = seats.Key;
                            UpdateChipsOnSeat(seat, amt);
                            seatBetDict[seat] = amt;
                            totalBet += amt;
                        }
                        
                        balance -= totalBet;
                        inPlay += totalBet;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        break;
                    case GameType.DOUBLE_CHANCE:
                        foreach (KeyValuePair<string, int> seates in seatBetDict)
                        {
                            amount += seates.Value;
                            seatToWithDrawOldBet.Add(seates.Key);
                        }
                        foreach (string seat in seatToWithDrawOldBet)
                        {
                            seatBetDict[seat] = 0;
                            UpdateChipsOnSeat(seat, 0);
                        }
                        balance += amount;
                        inPlay -= amount;
                        seatBetDict.Clear();
                        foreach (var seats in previousBet)
                        {
                            var amt = seats.Value;
                            var seat = seats.Key;
                            UpdateChipsOnSeat(seat, amt);
                            seatBetDict[seat] = amt;
                            totalBet += amt;
                        }
                       
                        balance -= totalBet;
                        inPlay += totalBet;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        break;
                    case GameType.GameJJ1:
                        ValidateRebet();
                        foreach (KeyValuePair<string, int> seates in seatBetDict)
                        {
                            amount += seates.Value;
                            seatToWithDrawOldBet.Add(seates.Key);
                        }
                        foreach (string seat in seatToWithDrawOldBet)
                        {
                            seatBetDict[seat] = 0;
                            UpdateChipsOnSeat(seat, 0);
                        }


                        // Group keys are copied out first for the same reason as the seat keys:
                        // changing values while enumerating groupBetDict would throw.
                        groupCollection = new List<string>();

                        foreach (KeyValuePair<string, int> seatGroups in groupBetDict)
                        {
                            amount += seatGroups.Value;
                            groupCollection.Add(seatGroups.Key);

                        }
                        foreach (string seat in groupCollection)
                        {
                            // Unlike seatBetDict, groupBetDict is not cleared. Groups missing from
                            // previousGroupBet stay in it with value 0, and the loop below
                            // overwrites the rest.
                            groupBetDict[seat] = 0;
                            UpdateChipsOnSeat(seat, 0);
                        }


                        balance += amount;
                        inPlay -= amount;
                        seatBetDict.Clear();
                        foreach (var seats in previousBet)
                        {
                            var amt = seats.Value;
                            var seat = seats.Key;
                            UpdateChipsOnSeat(seat, amt);
                            seatBetDict[seat] = amt;
                            totalBet += amt;
                        }
                        foreach (var seats in previousGroupBet)
                        {
                            var amt = seats.Value;
                            var seat = seats.Key;
                            UpdateChipsOnSeat(seat, amt);
                            groupBetDict[seat] = amt;
                            totalBet += amt;
                        }
                        balance -= totalBet;
                        inPlay += totalBet;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        break;
                    case GameType.Game16C:
                    case GameType.Game52C:
                        ValidateRebet();
                        foreach (KeyValuePair<string, int> seates in seatBetDict)
                        {
                            amount += seates.Value;
                            seatToWithDrawOldBet.Add(seates.Key);
                        }
                        foreach (string seat in seatToWithDrawOldBet)
                        {
                            seatBetDict[seat] = 0;
                            UpdateChipsOnSeat(seat, 0);
                        }


                        groupCollection = new List<string>();

                        foreach (KeyValuePair<string, int> seatGroups in groupBetDict)
                        {
                            amount += seatGroups.Value;
                            groupCollection.Add(seatGroups.Key);
                        }
                        foreach (string seat in groupCollection)
                        {
                            groupBetDict[seat] = 0;
                            UpdateChipsOnSeat(seat, 0);
                        }


                        balance += amount;
                        inPlay -= amount;
                        seatBetDict.Clear();
                        foreach (var seats in previousBet)
                        {
                            var amt = seats.Value;
                            var seat = seats.Key;
                            UpdateChipsOnSeat(seat, amt);
                            seatBetDict[seat] = amt;
                            totalBet += amt;
                        }
                        foreach (var seats in previousGroupBet)
                        {
                            var amt = seats.Value;
                            var seat = seats.Key;
                            UpdateChipsOnSeat(seat, amt);
                            groupBetDict[seat] = amt;
                            totalBet += amt;
                        }
                        balance -= totalBet;
                        inPlay += totalBet;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        break;

                    case GameType.RT1:
                        ValidateRebet();
                        // RT1 refunds through SendClearRequest without betClr, which credits
                        // inPlay back to balance and calls Clear(). Only the restore and charge
                        // are done here.
                        SendClearRequest();
                        foreach (var seats in previousBet)
                        {
                            var amt = seats.Value;
                            var seat = seats.Key;
                            UpdateChipsOnSeat(seat, amt);
                            seatBetDict[seat] = amt;
                            totalBet += amt;
                        }
                        foreach (var seats in previousGroupBet)
                        {
                            var amt = seats.Value;
                            var seat = seats.Key;
                            UpdateChipsOnSeat(seat, amt);
                            groupBetDict[seat] = amt;
                            totalBet += amt;
                        }
                        balance -= totalBet;
                        inPlay += totalBet;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        break;
                }

                // REPEAT is turned off after a successful repeat. SendAllBetRequest turns it back
                // on the next time stakes are sent.
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                // Any exception, whether from validation or from the restore steps, is handed to
                // the caller's callback. Changes made before the throw are left in place.
                onError(e);
            }
        }
    }

    #endregion

    #region ClearBet

    /// <summary>
    /// Does nothing unless playstatus is true, or for a game type with no case. By default inPlay
    /// goes back to balance: balance 800 with inPlay 200 becomes 1000. With betClr true, inPlay is
    /// zeroed and balance stays at 800. GameJJ1, Game16C and Game52C also reset their group
    /// buttons, but only on the default path.
    /// </summary>
    public void SendClearRequest(bool betClr = false)
    {
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                if (playstatus)
                {
                    ISFSObject bet = new SFSObject();
                    bet.PutUtfString("cmd", "clear");
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance += inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    Clear();
                }
                break;
            case GameType.GameS2W1:
            case GameType.GameS2W2:
                if (playstatus)
                {
                    ISFSObject bet = new SFSObject();
                    bet.PutUtfString("cmd", "clear");

                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance += inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    Clear();
                }
                break;
            case GameType.DOUBLE_CHANCE:
                if (playstatus)
                {
                    ISFSObject bet = new SFSObject();
                    bet.PutUtfString("cmd", "clear");

                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance += inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    Clear();
                }
                break;
            case GameType.GameJJ1:
                if (playstatus)
                {
                    ISFSObject bet = new SFSObject();
                    bet.PutUtfString("cmd", "clear");
                    
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance += inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        UIManager.Instance.game.GetComponent<GameJoker>().ClearGroupButtonValue();
                    }
                    Clear();
                }
                break;
            case GameType.Game16C:
                if (playstatus)
                {
                    ISFSObject bet = new SFSObject();
                    bet.PutUtfString("cmd", "clear");

                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance += inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        UIManager.Instance.game.GetComponent<GameJoker16C>().ClearGroupButtonValue();
                    }
                    Clear();
                }
                break;
            case GameType.Game52C:
                if (playstatus)
                {
                    ISFSObject bet = new SFSObject();
                    bet.PutUtfString("cmd", "clear");

                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance += inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        UIManager.Instance.game.GetComponent<Game52C>().ClearGroupButtonValue();
                    }
                    Clear();
                }
                break;
            case GameType.RT1:
                if (playstatus)
                {
                    ISFSObject bet = new SFSObject();
                    bet.PutUtfString("cmd", "clear");
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance += inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);

                    }
                    Clear();
                }
                break;

        }

    }
    /// <summary>
    /// Undoes one chip on a seat or group. The refund is applied for any lastBet, but the
    /// dictionary and display change only when lastBet is above zero. For example, seat "7" holding
    /// 30 with lastBet 10 ends at 20, and OnUndo gets 20. A seat missing from the chosen dictionary
    /// throws after balance has already been credited.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        SFSObject obj = new SFSObject();
        obj.PutText("seatno", seat);
        obj.PutInt("lastbet", lastBet);
        obj.PutUtfString("cmd", "clrsb");

        balance += lastBet;
        inPlay -= lastBet;
        UpdateBalance(balance);
        UpdatePlayForChips(inPlay);
        if (lastBet > 0)
        {
            // Group picks groupBetDict instead of seatBetDict; the seat string is the key in
            // either case.
            if (Group)
            {
                int amt = groupBetDict[seat];
                Debug.Log(amt + " netCHip" + seat +" "+ groupBetDict[seat]);
                amt -= lastBet;
                groupBetDict[seat] = amt;
                
                OnUndo(seat, amt);
            }
            else
            {
                int amt = seatBetDict[seat];
                amt -= lastBet;
                seatBetDict[seat] = amt;
                
                OnUndo(seat, amt);
            }
        }
    }

    #endregion

    #region Single Bet

    /// <summary>
    /// Does nothing unless playstatus is true. curChip is read once, and ValidateSingleBet runs
    /// before balance or inPlay change, so a rejected bet leaves both as they were and reaches
    /// onError after being logged.
    /// </summary>
    public void SendBetRequest(string seat,Action<Exception> onError)
    {
        
        if (playstatus)
        {
            try
            {
                int amt = curChip;
                ValidateSingleBet(amt, seat);
                inPlay += amt;
                balance -= amt;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                int chipOnSeat = 0;

                // The first chip on a seat starts from 0, which avoids KeyNotFoundException. For
                // example, a seat holding 20 with curChip 10 is stored and shown as 30.
                if (seatBetDict.ContainsKey(seat))
                {
                    chipOnSeat = seatBetDict[seat];
                }

                chipOnSeat += amt;
                seatBetDict[seat] = chipOnSeat;

                // The display is given the seat's running total, not the chip just added.
                UpdateChipsOnSeat(seat, chipOnSeat);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }
    #endregion

    #endregion


}
