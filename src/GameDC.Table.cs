/*
 * Runs the table side of one round for the game type held in UIManager.Instance.gameType, and most
 * round methods branch on that value. UpdateSpinHistory puts the server's spin list into
 * spinHistoryDict with keys counted from 0. ShowSpinHistory then writes each entry, or parts of
 * its lucky number, into history slots, so it shows whatever the last UpdateSpinHistory call
 * stored. DisableUI locks the bet controls. WaitForGameOver waits for gameTime to run out, shows
 * any win and passes the lucky number to StartWheelRotation, which parses its digits into wheel
 * stops and starts the Highlight coroutine. Seat bets live in seatBetDict, keyed by seat number:
 * UIUpdate writes server replies into it, GenRandomBet reads it to work out what a random bet can
 * cover, and Clear empties it before clrAction resets the seats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galnevio;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public partial class GameDC : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Writes every stored spin into the history view through UpdateGamePlayHistory, using the
    /// dictionary key as the slot. Game types with no case here draw nothing.
    /// </summary>
    public void ShowSpinHistory()
    {
        string spinHistoryVal = string.Empty;
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
                {
                    spinHistoryVal = item.Value.luckyNo;
                    int bonusSpin = item.Value.bonusSpin;
                    string drawTime = item.Value.drawTime;
                    // TC1 fills three bands of slots per spin: the full number at key, the two
                    // characters after the first at key + 6, and the third character at key + 12.
                    // For key 1 and "482" that gives slot 1 "482", slot 7 "82" and slot 13 "2". A
                    // lucky number shorter than three characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    string sub1Val = spinHistoryVal.Substring(1, 2);
                    string sub2Val = spinHistoryVal.Substring(2, 1);
                    UpdateGamePlayHistory(item.Key, spinHistoryVal, bonusSpin, drawTime);
                    UpdateGamePlayHistory((item.Key + 6), sub1Val, bonusSpin, drawTime);
                    UpdateGamePlayHistory((item.Key + 12), sub2Val, bonusSpin, drawTime);
                }
                break;

            case GameType.GameS2W1:
            case GameType.GameS2W2:
                // Both S2W types show the lucky number unchanged in the slot named by the key. The
                // JJ1, 16C/52C and RT1 cases below do the same.
                foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
                {
                    spinHistoryVal = item.Value.luckyNo;
                    int bonusSpin = item.Value.bonusSpin;
                    string drawTime = item.Value.drawTime;
                    UpdateGamePlayHistory(item.Key, spinHistoryVal, bonusSpin, drawTime);
                }
                break;

            case GameType.DOUBLE_CHANCE:
                foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
                {
                    spinHistoryVal = item.Value.luckyNo;
                    int bonusSpin = item.Value.bonusSpin;
                    string drawTime = item.Value.drawTime;
                    // DOUBLE_CHANCE puts the first two characters in the key's slot and the second
                    // character alone at key + 6, so "47" at key 2 fills slot 2 with "47" and slot
                    // 8 with "7". The lucky number needs at least two characters.
                    string sub1Val = spinHistoryVal.Substring(0, 2);
                    string sub2Val = spinHistoryVal.Substring(1, 1);
                    var nextIndex = (item.Key + 6);
                    // Only keys 0 to 5 are drawn. An entry at key 6 or above would land at slot 12
                    // or beyond, so it is skipped entirely, and at most six spins are shown.
                    if (nextIndex < 12)
                    {
                        UpdateGamePlayHistory(item.Key, sub1Val, bonusSpin, drawTime);
                        UpdateGamePlayHistory(nextIndex, sub2Val, bonusSpin, drawTime);
                    }
                }
                break;

            case GameType.GameJJ1:
                foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
                {
                    spinHistoryVal = item.Value.luckyNo;
                    int bonusSpin = item.Value.bonusSpin;
                    string drawTime = item.Value.drawTime;
                    UpdateGamePlayHistory(item.Key, spinHistoryVal, bonusSpin, drawTime);
                }
                break;

            case GameType.Game16C:
            case GameType.Game52C:
                foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
                {
                    spinHistoryVal = item.Value.luckyNo;
                    int bonusSpin = item.Value.bonusSpin;
                    string drawTime = item.Value.drawTime;
                    UpdateGamePlayHistory(item.Key, spinHistoryVal, bonusSpin, drawTime);
                }
                break;

            case GameType.RT1:
                foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
                {
                    spinHistoryVal = item.Value.luckyNo;
                    int bonusSpin = item.Value.bonusSpin;
                    string drawTime = item.Value.drawTime;
                    UpdateGamePlayHistory(item.Key, spinHistoryVal, bonusSpin, drawTime);
                }
                break;
        }
    }

    /// <summary>
    /// playstatus is cleared even when no game object is loaded, but every UI change needs
    /// UIManager.Instance.game. With notification true, the status message is updated with false;
    /// with notification false, the screen blocker is raised instead. The close-game button and the
    /// info dialog are shut for every type before the per-type locks.
    /// </summary>
    private void DisableUI(bool notification = true)
    {
        playstatus = false;

        GameObject game = UIManager.Instance.game;
        if (game != null)
        {
            if (notification)
            {
                UpdateMsg(playstatus);
            }
            else
            {
                UIManager.Instance.EnableBlocker(true);
            }

            UIManager.Instance.header.EnableCloseGameBtn(false);

            OnCloseInfoDialog();

            switch (UIManager.Instance.gameType)
            {
                case GameType.TC1:
                    // TC1 and DOUBLE_CHANCE turn leftTxt red, reading it from the Game and GameDC
                    // components respectively. The game object must carry the matching component,
                    // or GetComponent yields null and reading leftTxt throws.
                    UIManager.Instance.UpdateTxtColor(game.GetComponent<Game>().leftTxt, new Color32(255, 0, 0, 255));
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnableInfoAnimation(false);
                    break;

                case GameType.GameS2W1:
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    // Both S2W types also lock ODDS and EVENS. Only S2W2 also locks BET.
                    EnablePlayButton(ButtonType.ODDS, false);
                    EnablePlayButton(ButtonType.EVENS, false);
                    break;

                case GameType.GameS2W2:
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnablePlayButton(ButtonType.ODDS, false);
                    EnablePlayButton(ButtonType.EVENS, false);
                    EnablePlayButton(ButtonType.BET, false);
                    break;

                case GameType.DOUBLE_CHANCE:
                    UIManager.Instance.UpdateTxtColor(game.GetComponent<GameDC>().leftTxt, new Color32(255, 0, 0, 255));
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnableInfoAnimation(false);
                    break;

                case GameType.GameJJ1:
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    // JJ1, 16C and 52C also pass true to DisablePlay for their card buttons, hide
                    // the win label and call SwitchSpritePlayWin(false).
                    DisablePlay(true);
                    EnableWinLabel(false);
                    UIManager.Instance.SwitchSpritePlayWin(false);
                    break;

                case GameType.Game16C:
                case GameType.Game52C:
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    DisablePlay(true);
                    EnableWinLabel(false);
                    UIManager.Instance.SwitchSpritePlayWin(false);
                    break;

                case GameType.RT1:
                    // RT1 slides the win image tray to local Y -250 over one second, hides and
                    // empties the result display, sets the power-spin image alpha to zero and
                    // resets the wheel before locking the bet buttons. INFO is not locked through
                    // EnablePlayButton here; the info panel is closed through its own InfoPanel
                    // instead.
                    LeanTween.moveLocalY(UIManager.Instance.GetWinImageTray, -250, 1f);
                    game.GetComponent<GameR>().Result.transform.parent.gameObject.SetActive(false);            //reset results
                    game.GetComponent<GameR>().Result.text = string.Empty;
                    game.GetComponent<GameR>().powerspinImage.color = new Color(255, 255, 255, 0);
                    wheel.GetComponent<WheelR1>().ResetWheel();
                    EnableWinLabel(false);
                    game.GetComponent<GameR>().infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    break;
            }
        }
    }

    /// <summary>
    /// The dictionary is cleared first even for game types with no case, so those types are left
    /// with it empty. Entries are keyed 0, 1, 2 … in list order, so three spins become keys 0–2 in
    /// the order they were received. Keys come from a counter, so Add never meets a duplicate key.
    /// </summary>
    private void UpdateSpinHistory(List<SpinHistory> spinHistories)
    {
        spinHistoryDict.Clear();
        int index = 0;
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                index = 0;
                foreach (SpinHistory item in spinHistories)
                {
                    spinHistoryDict.Add(index, item);
                    index++;
                }
                break;

            case GameType.GameS2W1:
            case GameType.GameS2W2:
                // index already starts at 0 from its declaration, so this case needs no reset.
                foreach (SpinHistory item in spinHistories)
                {
                    spinHistoryDict.Add(index, item);
                    index++;
                }
                break;

            case GameType.DOUBLE_CHANCE:
                index = 0;
                foreach (SpinHistory item in spinHistories)
                {
                    spinHistoryDict.Add(index, item);
                    index++;
                }
                break;

            case GameType.GameJJ1:
                index = 0;
                foreach (SpinHistory item in spinHistories)
                {
                    spinHistoryDict.Add(index, item);
                    index++;
                }
                break;

            case GameType.Game16C:
            case GameType.Game52C:
                index = 0;
                foreach (SpinHistory item in spinHistories)
                {
                    spinHistoryDict.Add(index, item);
                    index++;
                }
                break;

            case GameType.RT1:
                spinHistoryDict.Clear();
                index = 0;
                foreach (SpinHistory item in spinHistories)
                {
                    spinHistoryDict.Add(index, item);
                    index++;
                }

                break;
        }
    }

    /// <summary>
    /// Coroutine that checks once per frame and waits until gameTime is zero or below, then shows
    /// the round's win and starts the wheel. When hasWin is false, totalWin is never read, so a
    /// null totalWin is accepted in that case.
    /// </summary>
    private IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
    {
        while (gameTime > 0)
        {
            yield return null;
        }

        // These zeros are what StartWheelRotation receives for a losing round.
        int win = 0;
        int singleW = 0;
        int doubleW = 0;
        int tripleW = 0;
        if (hasWin)
        {
            win = winAmount;
            singleW = totalWin.singleWin;
            doubleW = totalWin.doubleWin;
            tripleW = totalWin.tripleWin;
            // TC1 and RT1 write winTxt directly. The S2W types hand the amount to the updateWin
            // coroutine. DOUBLE_CHANCE and the card types use UpdateWonChips.
            switch (UIManager.Instance.gameType)
            {
                case GameType.TC1:
                    winTxt.text = string.Empty + win;
                    break;

                case GameType.GameS2W1:
                case GameType.GameS2W2:
                    StartCoroutine(updateWin(win));
                    break;

                case GameType.DOUBLE_CHANCE:
                    UpdateWonChips(string.Empty + win);
                    break;

                case GameType.GameJJ1:
                    UpdateWonChips(win.ToString());
                    break;

                case GameType.Game16C:
                case GameType.Game52C:
                    UpdateWonChips(win.ToString());
                    break;

                case GameType.RT1:
                    Debug.Log(win);
                    winTxt.text = win.ToString();
                    break;
            }
            // The balance field takes the passed value only on a win; a losing round leaves it
            // untouched here.
            this.balance = balance;
        }
        else
        {
            winTxt.text = string.Empty;
        }

        // Highlights are reset before StartWheelRotation starts a new Highlight coroutine.
        UIManager.Instance.ResetHighlight();
        StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
    }

    /// <summary>
    /// Turns a lucky-number string into stop values for the current type's spinner scripts, starts
    /// their rotation and the centre-wheel animation, then runs Highlight with the winnings. Every
    /// branch calls int.Parse on single characters or short slices, so a non-digit throws
    /// FormatException, and a string that is too short throws from Substring. Types with no case,
    /// including both S2W types, do nothing.
    /// </summary>
    public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
    {
        UIManager ui = UIManager.Instance;
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                // Locals declared in this case share the whole switch's scope, so later cases
                // reuse them by assignment and must assign them again before use. Removing these
                // declarations would stop the later cases compiling.
                GameObject spwheelCtrl = ui.game.GetComponent<Game>().spinWheelCtrl;
                SpinWheelnew spinScriptCS = ui.game.GetComponent<Game>().spinScriptCS;

                GameObject spinWheelCtrl2 = ui.game.GetComponent<Game>().spinWheelCtrl2;
                SpinWheelnew spinScriptCS2 = ui.game.GetComponent<Game>().spinScriptCS2;

                GameObject spinWheelCtrl3 = ui.game.GetComponent<Game>().spinWheelCtrl3;
                SpinWheelnew spinScriptCS3 = ui.game.GetComponent<Game>().spinScriptCS3;

                wheel.GetComponent<Wheel>().CancelTweens();
                // TC1 reads one digit per wheel: "482" gives c1 = 4, c2 = 8 and c3 = 2. Each
                // spinner's temp and startRotation get the same digit, with wheel indexes 1 to 3.
                string subString = luckyNo.Substring(0, 1);
                int c1 = int.Parse(subString);

                subString = luckyNo.Substring(1, 1);
                int c2 = int.Parse(subString);

                subString = luckyNo.Substring(2, 1);
                int c3 = int.Parse(subString);

                Galnevio.GameController.Instance.wheelSpinSound.Play();           //play spin sfx
                ui.GetResultTxt().text = string.Empty;
                spinScriptCS.temp = c1;
                spinScriptCS2.temp = c2;
                spinScriptCS3.temp = c3;
                ShowResultTxt((luckyNo).ToString(), totalWon);
                spinScriptCS.startRotation(c1.ToString(), 1);
                spinScriptCS2.startRotation(c2.ToString(), 2);
                spinScriptCS3.startRotation(c3.ToString(), 3);

                // The centre animation is chosen from GameController's playerBonus flag at the
                // moment of the spin.
                if (Galnevio.GameController.Instance.playerBonus)
                {
                    wheel.GetComponent<Wheel>().StartCenterWheelRotation("twoxthreexanim_g2");
                }
                else
                {
                    wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
                }

                StartCoroutine(Highlight(c1.ToString(), c2.ToString(), c3.ToString(), totalWon, single, doubleW, triple));
                break;

            case GameType.DOUBLE_CHANCE:

                spinWheelCtrl2 = ui.game.GetComponent<GameDC>().spinWheelCtrl2;
                spinScriptCS2 = ui.game.GetComponent<GameDC>().spinScriptCS2;

                spinWheelCtrl3 = ui.game.GetComponent<GameDC>().spinWheelCtrl3;
                spinScriptCS3 = ui.game.GetComponent<GameDC>().spinScriptCS3;

                wheel.GetComponent<WheelDC>().CancelTweens();
                // DOUBLE_CHANCE reads the first digit twice and the second digit once: "47" gives
                // c1 = 4, c2 = 4 and c3 = 7. Only spinners 2 and 3 turn, but Highlight still
                // receives all three values.
                subString = luckyNo.Substring(0, 1);
                c1 = int.Parse(subString);

                subString = luckyNo.Substring(0, 1);
                c2 = int.Parse(subString);

                subString = luckyNo.Substring(1, 1);
                c3 = int.Parse(subString);

                Galnevio.GameController.Instance.wheelSpinSound.Play();           //play spin sfx
                ui.GetResultTxt().text = " ";
                spinScriptCS2.temp = c2;
                spinScriptCS3.temp = c3;

                ShowResultTxt((luckyNo).ToString(), totalWon);

                spinScriptCS2.startRotation(c2.ToString(), 2);
                spinScriptCS3.startRotation(c3.ToString(), 3);

                if (Galnevio.GameController.Instance.playerBonus)
                {
                    wheel.GetComponent<WheelDC>().StartCenterWheelRotation("2xAnim");
                }
                else
                {
                    wheel.GetComponent<WheelDC>().StartCenterWheelRotation("centreWheelAnim");
                }

                StartCoroutine(Highlight(c1.ToString(), c2.ToString(), c3.ToString(), totalWon, single, doubleW, triple));
                break;

            case GameType.GameJJ1:

                spwheelCtrl = ui.game.GetComponent<GameJoker>().spinWheelCtrl0;
                spinScriptCS = ui.game.GetComponent<GameJoker>().spinScriptCS0;

                spinWheelCtrl2 = ui.game.GetComponent<GameJoker>().spinWheelCtrl1;
                spinScriptCS2 = ui.game.GetComponent<GameJoker>().spinScriptCS1;

                //cancel
                CancelTweens();

                Debug.Log(luckyNo + " : lucky number");
                // JJ1 parses the first digit into c1 and the second digit into both c2 and c3.
                subString = luckyNo.Substring(0, 1);
                Debug.Log("c1:" + subString);
                c1 = int.Parse(subString);

                subString = luckyNo.Substring(1, 1);

                c2 = int.Parse(subString);

                c3 = int.Parse(subString);

                Galnevio.GameController.Instance.wheelSpinSound.Play();           //play spin sfx
                UpdateResult(string.Empty);

                #region "MAP VALUE PER SPIN WHEEL"

                // Before rotating, the first digit is reduced to c1 % 3 and the second to c2 % 4,
                // while temp keeps the raw digits. For "57", temp gets 5 and 7, but startRotation
                // gets "2" and "3".
                switch (c1)
                {
                    case 0:
                    case 3:
                    case 6:
                    case 9:
                        c1 = 0;
                        break;

                    case 1:
                    case 4:
                    case 7:
                        c1 = 1;
                        break;

                    case 2:
                    case 5:
                    case 8:
                        c1 = 2;
                        break;
                }

                switch (c2)
                {
                    case 0:
                    case 4:
                    case 8:
                        c2 = 0;
                        break;

                    case 1:
                    case 5:
                    case 9:
                        c2 = 1;
                        break;

                    case 2:
                    case 6:
                        c2 = 2;
                        break;

                    case 3:
                    case 7:
                        c2 = 3;
                        break;
                }

                #endregion "MAP VALUE PER SPIN WHEEL"

                spinScriptCS.temp = int.Parse(luckyNo.Substring(0, 1));
                spinScriptCS2.temp = int.Parse(luckyNo.Substring(1, 1));

                spinScriptCS.startRotation(c1.ToString(), 1);
                spinScriptCS2.startRotation(c2.ToString(), 2);

                if (Galnevio.GameController.Instance.playerBonus)
                {
                    wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnim");
                }
                else
                {
                    wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("idle");
                }

                // JJ1 and both later card types pass the whole lucky number as the first Highlight
                // value and empty strings for the other two.
                StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
                break;

            case GameType.Game16C:

                #region "MAP VALUE PER SPIN WHEEL"

                spwheelCtrl = ui.game.GetComponent<GameJoker16C>().spinWheelCtrl0;
                spinScriptCS = ui.game.GetComponent<GameJoker16C>().spinScriptCS0;

                spinWheelCtrl2 = ui.game.GetComponent<GameJoker16C>().spinWheelCtrl1;
                spinScriptCS2 = ui.game.GetComponent<GameJoker16C>().spinScriptCS1;

                //cancel
                CancelTweens();

                Debug.Log(luckyNo + " : lucky number");
                subString = luckyNo.Substring(0, 1);
                Debug.Log("c1:" + subString);
                c1 = int.Parse(subString);

                subString = luckyNo.Substring(1, 1);

                c2 = int.Parse(subString);

                c3 = int.Parse(subString);

                Galnevio.GameController.Instance.wheelSpinSound.Play();           //play spin sfx

                UpdateResult(string.Empty);

                #endregion "MAP VALUE PER SPIN WHEEL"

                // For 16C the first digit reaches the spinner unchanged: 0 to 3 map to themselves,
                // and any other digit falls through as parsed. The second digit is reduced as in
                // JJ1, to c2 % 4.
                switch (c1)
                {
                    case 0:
                        c1 = 0;
                        break;

                    case 1:
                        c1 = 1;
                        break;

                    case 2:
                        c1 = 2;
                        break;

                    case 3:
                        c1 = 3;
                        break;
                }

                switch (c2)
                {
                    case 0:
                    case 4:
                    case 8:
                        c2 = 0;
                        break;

                    case 1:
                    case 5:
                    case 9:
                        c2 = 1;
                        break;

                    case 2:
                    case 6:
                        c2 = 2;
                        break;

                    case 3:
                    case 7:
                        c2 = 3;
                        break;
                }

                spinScriptCS.temp = int.Parse(luckyNo.Substring(0, 1));
                spinScriptCS2.temp = int.Parse(luckyNo.Substring(1, 1));

                spinScriptCS.startRotation(c1.ToString(), 1);
                spinScriptCS2.startRotation(c2.ToString(), 2);

                if (Galnevio.GameController.Instance.playerBonus)
                {
                    wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnim");
                }
                else
                {
                    wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("idle");
                }

                StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
                break;

            case GameType.Game52C:

                spwheelCtrl = ui.game.GetComponent<Game52C>().spinWheelCtrl0;
                spinScriptCS = ui.game.GetComponent<Game52C>().spinScriptCS0;

                spinWheelCtrl2 = ui.game.GetComponent<Game52C>().spinWheelCtrl1;
                spinScriptCS2 = ui.game.GetComponent<Game52C>().spinScriptCS1;

                CancelTweens();

                Debug.Log(luckyNo + " : lucky number");
                Galnevio.GameController.Instance.wheelSpinSound.Play();           //play spin sfx

                UpdateResult(string.Empty);

                // 52C reverses the order: the first character drives spinner 2 and the rest drives
                // spinner 1. "35" gives c1 = 5 and c2 = 3, and a three-character "312" replaces c1
                // with the two-digit 12. Unlike JJ1 and 16C, temp and startRotation get the same
                // values here.
                subString = luckyNo.Substring(1, 1);
                c1 = int.Parse(subString);

                if (luckyNo.Length == 3)
                {
                    subString = luckyNo.Substring(1, 2);
                    c1 = int.Parse(subString);
                }

                subString = luckyNo.Substring(0, 1);

                c2 = int.Parse(subString);

                spinScriptCS.temp = c1;
                spinScriptCS2.temp = c2;

                spinScriptCS.startRotation(c1.ToString(), 1);
                spinScriptCS2.startRotation(c2.ToString(), 2);

                if (Galnevio.GameController.Instance.playerBonus)
                {
                    wheel.GetComponent<Wheel52C>().StartCenterWheelRotation("2xAnim");
                }
                else
                {
                    wheel.GetComponent<Wheel52C>().StartCenterWheelRotation("idle");
                }

                StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
                break;

            case GameType.RT1:

                // RT1 maps "00" to 37 so it can be parsed as an int, while "17" stays 17. The
                // wheel sequence still gets the original luckyNo, but the result text and
                // Highlight receive the mapped value.
                string tempLuckyNo = luckyNo;
                if (tempLuckyNo == "00")
                {
                    tempLuckyNo = "37";
                }
                int c = int.Parse(tempLuckyNo);

                SpinWheelRoulette spinscriptCS = ui.game.GetComponent<GameR>().spinScriptCS;

                // The roulette spinner uses startRotationImmediate, while the other types call
                // startRotation.
                wheel.GetComponent<WheelR1>().SpinWheelSeq1(luckyNo, totalWon);
                Galnevio.GameController.Instance.wheelSpinSound.Play();           //play spin sfx
                Debug.Log("wheelSpinning");
                spinscriptCS.temp = c;
                spinscriptCS.startRotationImmediate(c.ToString(), 1);
                ui.GetResultTxt().text = " ";

                ShowResultTxt(tempLuckyNo, totalWon);

                StartCoroutine(Highlight(c.ToString(), string.Empty, string.Empty, totalWon, single, doubleW, triple));
                break;
        }
    }

    /// <summary>
    /// Places chip random bets of curChip each on distinct slots of one section and reports how
    /// much of that the balance could cover. Any exception inside the try goes to onError instead
    /// of propagating, and the FULL/PARTIAL/NONE result is still computed afterwards from whatever
    /// totals were reached.
    /// </summary>
    public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
    {
        int totalAmt = 0;
        ISFSArray betArray = new SFSArray();
        int curTotBetAmt = 0;
        int startBalance = balance; // the request below changes balance before the result is judged
        try
        {
            // ValidateRandBet runs first inside the try, so anything it throws goes to onError
            // before any slot is read.
            ValidateRandBet(section, chip);
            List<string> slotsList = null;
            List<string> generateRandSlots = new List<string>();
            int startIndex = 0;
            int endIndex = 0;

            // Sections 1, 2, 4, 5 and 6 copy their whole slot list, so the removals below never
            // touch the source lists. A section number outside 1–6 leaves slotsList null; the
            // foreach below then throws NullReferenceException, which reaches onError.
            if (section == 1)
            {
                startIndex = 0;
                endIndex = section1Slots.Count;
                slotsList = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                startIndex = 0;
                endIndex = section2Slots.Count;
                slotsList = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                // Section 3 takes one page of 100 slots chosen by tripleBetTabIndex: tab 2 covers
                // indices 200 to 299 of section3Slots, so the list must hold at least (tab + 1) *
                // 100 entries.
                startIndex = (tripleBetTabIndex) * 100;
                endIndex = (tripleBetTabIndex + 1) * 100;
                slotsList = new List<string>();
                for (int index = startIndex; index < endIndex; index++)
                {
                    slotsList.Add((section3Slots[index]).ToString());
                }
            }
            else if (section == 4)
            {
                startIndex = 0;
                endIndex = section4Slots.Count;
                slotsList = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                startIndex = 0;
                endIndex = section5Slots.Count;
                slotsList = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                startIndex = 0;
                endIndex = section6Slots.Count;
                slotsList = new List<string>(section6Slots);
            }
            List<string> randBetSlotList = new List<string>();
            // Bets already on this section's slots count as spendable: their sum goes into
            // curTotBetAmt and their seats into randBetSlotList, and both are sent with the
            // request.
            foreach (var seat in slotsList)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    curTotBetAmt += seatBetDict[seat];
                    randBetSlotList.Add(seat);
                }
            }
            // Slots are drawn without repeats: each picked slot is removed from the copy, and
            // Random.Range's upper bound is exclusive, so every index drawn is valid. Asking for
            // more chips than the section has slots empties the copy, the next lookup throws, and
            // the exception goes to onError.
            for (int index = 0; index < chip; index++)
            {
                int randIndex = UnityEngine.Random.Range(0, slotsList.Count);
                string rand = slotsList[randIndex];
                generateRandSlots.Add(rand);
                slotsList.Remove(rand);
            }
            // totalAmt counts every drawn chip, but a chip goes into betArray only while the
            // running total stays within balance + curTotBetAmt. With a positive curChip the total
            // only grows, so the first chip over the limit and every chip after it are left out.
            // For example, balance 100, existing bets 50, curChip 40 and 5 chips give totals 40,
            // 80, 120, 160 and 200, so three bets go out and totalAmt ends at 200.
            foreach (var item in generateRandSlots)
            {
                totalAmt += curChip;
                if (totalAmt <= (balance + curTotBetAmt))
                {
                    ISFSObject obj = new SFSObject();
                    obj.PutText("seat", item);
                    obj.PutInt("bet", curChip);
                    betArray.AddSFSObject(obj);
                }
            }
            // The request carries the page index and both totals; totalAmt here still includes
            // chips left out of betArray.
            SendRandomBetRequest(section, betArray, tripleBetTabIndex, curTotBetAmt, randBetSlotList, totalAmt, curTotBetAmt);
        }
        catch (Exception ex)
        {
            onError(ex);
        }

        // In the example above, 200 is over 150 and betArray holds 3 entries, so the result is
        // PARTIAL. NONE means no chip fitted at all.
        if (totalAmt <= startBalance + curTotBetAmt)
        {
            return RandomBet.FULL;
        }
        else if (betArray.Count > 0)
        {
            return RandomBet.PARTIAL;
        }

        return RandomBet.NONE;
    }

    /// <summary>
    /// Routes an undo to the seat's own control, found by its name.
    /// </summary>
    private void OnUndo(string seatNo, int chip)
    {
        // The Unity object test skips the call when the seat has no UISetup component or it has
        // been destroyed.
        UISetup UIBets = GetSeatBySeatNo(seatNo).GetComponent<UISetup>();
        if (UIBets)
        {
            UIBets.OnUndo(chip);
        }
    }

    /// <summary>
    /// Empties the seat bets before clrAction, so its total comes out 0 and CLEAR and DOUBLE get
    /// disabled.
    /// </summary>
    public void Clear(bool timeOver = false)
    {
        seatBetDict.Clear();
        GameController.Instance.multiBetHistory.Clear();
        clrAction(timeOver);
    }

    /// <summary>
    /// Shows a chip change on a seat. The win label is hidden first so stale winnings never sit
    /// beside a new bet.
    /// </summary>
    private void UpdateChipsOnSeat(string seatNo, int chip)
    {
        EnableWinLabel(false);
        UISetup UIBets = GetSeatBySeatNo(seatNo).GetComponent<UISetup>();
        if (UIBets)
        {
            // Only the seat's display changes here; seatBetDict and the balance are left as they
            // are, unlike in UIUpdate.
            UIBets.valueUpdates(chip);
        }
    }

    /// <summary>
    /// Clears every seat and the random-bet buttons. totBets only counts seats that have a slot in
    /// the clear list.
    /// </summary>
    public void clrAction(bool timeOver = false, bool dontChangeBg = false)
    {
        // totBets starts at 0, so when seatBetDict is empty, as right after Clear, the CLEAR and
        // DOUBLE lock always applies.
        int totBets = 0;
        foreach (UISetup button in GameManager.clearbtn)
        {
            // Every seat in GameManager.clearbtn is cleared, with dontChangeBg passed through,
            // whether or not it holds a bet.
            button.clear(dontChangeBg);
            if (seatBetDict.ContainsKey(button.seat))
            {
                totBets += seatBetDict[button.seat];
            }
        }
        OnClearLeftRandom();
        // CLEAR and DOUBLE are only ever disabled here, never re-enabled, while INFO is enabled on
        // every call.
        if (totBets <= 0)
        {
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
        }
        EnablePlayButton(ButtonType.INFO, true);
    }

    // the JJ buttons' play state (reached only from the card-game branches)
    public void DisablePlay(bool enable)
    {
        // The same flag goes to both the clearbtnJJ and clearbtnCJJ lists.
        foreach (var button in GameManager.clearbtnJJ)
        {
            button.clearPlay(enable);
        }
        foreach (var button in GameManager.clearbtnCJJ)
        {
            button.clearPlay(enable);
        }
    }

    /// <summary>
    /// Applies a server bet reply (bet, seatno, balance, inplay); the seat's entry is replaced.
    /// </summary>
    public void UIUpdate(ISFSObject dt)
    {
        // The balance is applied before the seat entry. The indexer assignment adds a new seat or
        // overwrites an existing one, and it does not throw on a repeated seat number. The display
        // gets the server's bet value, not a locally added amount.
        int value = dt.GetInt("bet");
        string seatNo = dt.GetText("seatno");
        balance = dt.GetInt("balance");
        UpdateBalance(balance);
        UpdatePlayForChips(dt.GetInt("inplay"));
        seatBetDict[seatNo] = value;
        UISetup UIBets = GetSeatBySeatNo(seatNo).GetComponent<UISetup>();
        if (UIBets)
        {
            UIBets.valueUpdates(value);
        }
    }
}
