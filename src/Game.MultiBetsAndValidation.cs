/*
 * Keeps the client-side bookkeeping for bets that touch many seats at once: a whole row or column,
 * an odd or even set, a joker group, a random spread, a doubling of every current stake, and the
 * undo of a batch. Stakes per seat live in seatBetDict and group stakes in groupBetDict. Every
 * change moves balance and inPlay by the same amount in opposite directions and is then pushed to
 * the display through UpdateBalance and UpdatePlayForChips. The chip, group and double methods
 * first call a Validate method, which throws NotEnoughCoinsException or MaxLimitReachedException
 * before any state changes, and the methods that take onError pass any exception there. Behaviour
 * depends on UIManager.Instance.gameType: the joker and roulette games use fixed caps per seat,
 * and the others use singleBetLimit, doubleBetLimit or tripleBetLimit according to the length of
 * the seat name.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour,GameUtil.GameCentre
{
    /// <summary>
    /// Reverses a batch of bets. Each entry of betArray names a seat and a bet; the bet is taken
    /// off that seat's total in seatBetDict, OnUndo receives the seat's new amount, and the sum of
    /// all bets goes back from inPlay to balance. The game-type cases repeat the same steps and
    /// differ only in the panel they refresh and the buttons they disable. A game type with no case
    /// here, such as RT1, changes nothing.
    /// </summary>
    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        SFSObject message = new SFSObject();
        int tAmount = 0;
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                message.PutSFSArray("undobets", betArray);
                message.PutUtfString("cmd", "clrmb");


                // Every undone bet must name a seat that already has an entry in seatBetDict,
                // because the read below has no ContainsKey guard, unlike the bet-placing code.
                int TotalClearAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject betD in betArray)
                    {
                        // Each entry is read as an int under "bet" and as text under "seat".
                        int amount = betD.GetInt("bet");
                        string seat = betD.GetText("seat");

                        TotalClearAmount += amount;

                        // Example: seat "07" holds 50 and the undo entry has bet 20, so 30 is
                        // stored and passed to OnUndo, and TotalClearAmount grows by 20.
                        tAmount = seatBetDict[seat];
                        tAmount -= amount;
                        seatBetDict[seat] = tAmount;
                        OnUndo(seat, tAmount);
                    }
                }

                // The refund is applied once for the whole batch after the loop; with a null or
                // empty betArray TotalClearAmount stays 0 and only the displays are refreshed.
                balance += TotalClearAmount;
                inPlay -= TotalClearAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                GroupBtnScript.RefreshInfoUI();
                // The test counts seats that have an entry, whatever their amount; the loop above
                // lowers entries without removing any.
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                    EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                }
                break;

            case GameUtil.GameType.GameS2W1:
            case GameUtil.GameType.GameS2W2:

                message.PutSFSArray("undobets", betArray);
                message.PutUtfString("cmd", "clrmb");

                // TotalClearAmount was declared in the TC1 section; all switch sections share one
                // scope, so the name is reused here and must be set to 0 before the loop adds to
                // it.
                TotalClearAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject betD in betArray)
                    {
                        int amount = betD.GetInt("bet");
                        string seat = betD.GetText("seat");

                        TotalClearAmount += amount;

                        tAmount = seatBetDict[seat];
                        tAmount -= amount;
                        seatBetDict[seat] = tAmount;
                        OnUndo(seat, tAmount);
                    }
                }

                balance += TotalClearAmount;
                inPlay -= TotalClearAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                GroupBtnScript.RefreshInfoUI();
                // The two single-digit games also disable REMOVE once no seat entry is left.
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                    EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                    EnablePlayButton(GameUtil.ButtonType.REMOVE, false);
                }
                Debug.Log(seatBetDict.Count + " seatbet");
                break;

            case GameUtil.GameType.DOUBLE_CHANCE:
                message.PutSFSArray("undobets", betArray);
                message.PutUtfString("cmd", "clrmb");


                TotalClearAmount = 0;
                tAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject betD in betArray)
                    {
                        int amount = betD.GetInt("bet");
                        string seat = betD.GetText("seat");

                        TotalClearAmount += amount;

                        tAmount = seatBetDict[seat];
                        tAmount -= amount;
                        seatBetDict[seat] = tAmount;
                        OnUndo(seat, tAmount);
                    }
                }

                balance += TotalClearAmount;
                inPlay -= TotalClearAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                GroupBtnScript.RefreshInfoUI();
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                    EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                }
                break;

            case GameUtil.GameType.GameJJ1:
                message.PutSFSArray("undobets", betArray);
                message.PutUtfString("cmd", "clrmb");


                TotalClearAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject betD in betArray)
                    {
                        int amount = betD.GetInt("bet");
                        string seat = betD.GetText("seat");

                        TotalClearAmount += amount;

                        tAmount = seatBetDict[seat];
                        tAmount -= amount;
                        seatBetDict[seat] = tAmount;
                        OnUndo(seat, tAmount);
                    }
                }

                balance += TotalClearAmount;
                inPlay -= TotalClearAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                // The joker table refreshes its group totals through the GameJoker component on
                // the game object instead of through GroupBtnScript.
                UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                    EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                }
                break;

            case GameUtil.GameType.Game16C:
                message.PutSFSArray("undobets", betArray);
                message.PutUtfString("cmd", "clrmb");


                TotalClearAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject betD in betArray)
                    {
                        int amount = betD.GetInt("bet");
                        string seat = betD.GetText("seat");

                        TotalClearAmount += amount;

                        tAmount = seatBetDict[seat];
                        tAmount -= amount;
                        seatBetDict[seat] = tAmount;
                        OnUndo(seat, tAmount);
                    }
                }

                balance += TotalClearAmount;
                inPlay -= TotalClearAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                // Same steps as the GameJJ1 case; only the component whose group totals are
                // refreshed differs.
                UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                    EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                }
                break;


            case GameUtil.GameType.Game52C:
                message.PutSFSArray("undobets", betArray);
                message.PutUtfString("cmd", "clrmb");


                TotalClearAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject betD in betArray)
                    {
                        int amount = betD.GetInt("bet");
                        string seat = betD.GetText("seat");

                        TotalClearAmount += amount;

                        tAmount = seatBetDict[seat];
                        tAmount -= amount;
                        seatBetDict[seat] = tAmount;
                        OnUndo(seat, tAmount);
                    }
                }

                balance += TotalClearAmount;
                inPlay -= TotalClearAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                UIManager.Instance.game.GetComponent<Game52C>().UpdateTotalBalanceGroup();
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                    EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                }
                break;
        }
    }

    /// <summary>
    /// Doubles every bet the balance can cover, on both normal seats and group seats. Failures from
    /// validation go to onError instead of being thrown to the caller.
    /// </summary>
    public void SendDoubleRequest(Action<Exception> onError)
    {
        // While playstatus is false nothing is doubled and onError is not called.
        if (playstatus == true)
        {
            try
            {
                // ValidateDoubleBet runs the same affordability scan as below and throws when not
                // even the first stake fits, so an empty table ends here through onError with
                // balance and both dictionaries unchanged.
                ValidateDoubleBet();
                SFSObject message = new SFSObject();
                message.PutUtfString("cmd", "double");
                //calculating total amount of chips
                int chipsRequired = 0;
                List<string> doubleSeatListFinal = new List<string>();
                //calculating total amount of chips for normal seat
                foreach (KeyValuePair<string, int> dSeat in seatBetDict)
                {
                    // chipsRequired is a running total in enumeration order, normal seats first
                    // and then group seats. A seat is kept only while the total up to and
                    // including it fits in balance, because doubling a seat costs its current
                    // stake. Example: balance 100 and stakes 40, 50, 30 give totals 40, 90, 120,
                    // so the first two seats are doubled and the third is left as it is.
                    chipsRequired += dSeat.Value;
                    if (chipsRequired <= balance)
                    {
                        doubleSeatListFinal.Add(dSeat.Key);
                    }
                }

                //calculating total amount of chips for group seat
                foreach (KeyValuePair<string, int> gdVal in groupBetDict)
                {
                    chipsRequired += gdVal.Value;
                    if (chipsRequired <= balance)
                    {
                        doubleSeatListFinal.Add(gdVal.Key);
                    }
                }
                Debug.Log("chipsRequired after: " + chipsRequired);
                //double the bet values
                int addedChips = 0;
                bool maxExceedFlag = false;
                // The list can hold keys from both dictionaries; a key found in seatBetDict is
                // read from there, and any other key is read from groupBetDict.
                foreach (string dSeat in doubleSeatListFinal)
                {
                    bool invalidDoubleBetFlag = false;

                    int val = 0;
                    if (seatBetDict.ContainsKey(dSeat))
                    {
                        val = seatBetDict[dSeat];
                    }
                    else
                    {
                        val = groupBetDict[dSeat];
                    }
                    //double the bet value in current seat
                    int doubledChips = val * 2;
                    Debug.Log("doubledChips: " + doubledChips + ",tripleBetLimit: " + tripleBetLimit);
                    //if double bet value is more than seat limit then dont allow
                    switch (UIManager.Instance.gameType)
                    {
                        case GameUtil.GameType.GameJJ1:
                            // In the joker games a seat going over 10000 is skipped, so the seats
                            // doubled before it are still charged below.
                            if (doubledChips > 10000)
                            {
                                invalidDoubleBetFlag = true;
                            }
                            break;
                        case GameUtil.GameType.Game16C:
                            if (doubledChips > 10000)
                            {
                                invalidDoubleBetFlag = true;
                            }
                            break;
                        case GameUtil.GameType.RT1:
                            // Roulette and the default games also skip the seat that went over its
                            // limit and carry on with the others.
                            if (doubledChips > 5000)
                            {
                                invalidDoubleBetFlag = true;
                            }
                            break;
                        // Game types with no case here, Game52C among them, are limited by the
                        // length of the seat name. A name whose length equals
                        // Constants.SINGLE_DIGITS, TWO_DIGITS or THREE_DIGITS is held to
                        // singleBetLimit, doubleBetLimit or tripleBetLimit; a name of any other
                        // length passes with no limit.
                        default:
                            switch (dSeat.Length)
                            {
                                case Constants.SINGLE_DIGITS:
                                    {
                                        if (doubledChips > singleBetLimit)
                                        {
                                            invalidDoubleBetFlag = true;
                                        }
                                        break;
                                    }
                                case Constants.TWO_DIGITS:
                                    {
                                        if (doubledChips > doubleBetLimit)
                                        {
                                            invalidDoubleBetFlag = true;
                                        }
                                        break;
                                    }
                                case Constants.THREE_DIGITS:
                                    {
                                        if (doubledChips > tripleBetLimit)
                                        {
                                            invalidDoubleBetFlag = true;
                                        }
                                        break;
                                    }
                            }
                            break;
                    }

                    if (invalidDoubleBetFlag == false)
                    {
                        // Only seats within their limit are redrawn and stored at twice their
                        // stake. The write goes to groupBetDict when isGroupKey says so or when
                        // the key has no normal-seat entry.
                        UpdateChipsOnSeat(dSeat, doubledChips);
                        if (isGroupKey(dSeat) == true || !seatBetDict.ContainsKey(dSeat))
                        {
                            groupBetDict[dSeat] = doubledChips;
                        }
                        else
                        {
                            seatBetDict[dSeat] = doubledChips;
                        }

                        // addedChips gathers the extra stake, which equals the old value: a seat
                        // at 25 becomes 50 and costs 25 more.
                        addedChips += val;
                    }
                    else
                    {
                        maxExceedFlag = invalidDoubleBetFlag;
                    }
                }
                Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                // chipsRequired is the total of every stake, so this message appears whenever at
                // least the last seat was left out for lack of balance, even though earlier seats
                // were doubled.
                if (chipsRequired > balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }

                // Both status messages can be requested in one call; MAX_LIMIT_REACHED is sent
                // last.
                if (maxExceedFlag == true)
                {

                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
                //UI events
                balance -= addedChips;
                inPlay += addedChips;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                // Only the two joker games refresh a group panel here; the other game types show
                // the change through the balance and in-play displays alone.
                switch (UIManager.Instance.gameType)
                {
                    case GameUtil.GameType.GameJJ1:
                        UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                        break;
                    case GameUtil.GameType.Game16C:
                        UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                        break;
                }
            }
            catch (Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// Tells whether a key belongs in groupBetDict rather than seatBetDict. For the two joker games
    /// only the seven keys listed are groups. For RT1 the exact strings "0" to "37" are plain
    /// number seats and every other key is a group, so "07" counts as a group. Any other game type
    /// always gets false.
    /// </summary>
    private bool isGroupKey(string key)
    {
        bool isGroup = false;
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.GameJJ1:
            case GameUtil.GameType.Game16C:
                if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
                {
                    isGroup = true;
                }
                else
                {
                    isGroup = false;
                }
                break;

            case GameUtil.GameType.RT1:
                if (key == "0" || key == "37"
                        || key == "1" || key == "2" || key == "3" || key == "4" || key == "5" || key == "6" || key == "7" || key == "8" || key == "9"
                        || key == "10" || key == "11" || key == "12" || key == "13" || key == "14" || key == "15" || key == "16" || key == "17" || key == "18" || key == "19"
                        || key == "20" || key == "21" || key == "22" || key == "23" || key == "24" || key == "25" || key == "26" || key == "27" || key == "28" || key == "29"
                        || key == "30" || key == "31" || key == "32" || key == "33" || key == "34" || key == "35" || key == "36"
                        )
                {
                    isGroup = false;
                }
                else
                {
                    isGroup = true;
                }
                break;
        }

        return isGroup;
    }

    /// <summary>
    /// Adds the current chip to a group bet. The limit check uses the seat key, while the chips are
    /// drawn on GroupName. Passing true for groupB makes ValidateSingleBet count the group's total.
    /// </summary>
    public void SendGroupBetRequest(string seat,string GroupName, Action<Exception> onError)
    {
        // The button sound plays before the playstatus check, so it is heard even when no bet is
        // placed.
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        if (playstatus == true)
        {
            try
            {
                int val = curChip;
                // The group's own running total in groupBetDict counts toward the limit.
                ValidateSingleBet(curChip, seat, true);

                // Chips move only after validation has passed, so a refused bet leaves balance,
                // inPlay and groupBetDict unchanged.
                inPlay += val;
                balance -= val;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                int tAmount = 0;
                // Example: the group already holds 200 and curChip is 50, so 250 is stored under
                // seat and the whole 250, not just the new chip, is drawn on GroupName.
                if (groupBetDict.ContainsKey(seat))
                {
                    tAmount = groupBetDict[seat];
                }
                tAmount += val;
                groupBetDict[seat] = tAmount;

                UpdateChipsOnSeat(GroupName, tAmount);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Places curChip on every seat of a line in one action. For TC1 and DOUBLE_CHANCE the line is
    /// a row or column of ten seats built from section, row, tab and name. For the single-digit
    /// games name picks the even or odd digits. For the joker games name is a scene object whose
    /// connected buttons each take a chip. Validation for the game type runs first and throws
    /// before any seat changes; a FormatException from parsing name also reaches onError.
    /// </summary>
    public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
    {
        
        if (playstatus == true)
        {
            try
            {
                
                int val = 0;
                ISFSArray betArray = new SFSArray();
                int cAmount = curChip;
                string seat = null;
                switch (UIManager.Instance.gameType)
                {
                    case GameUtil.GameType.TC1:
                        ValidateMultiBet(section, row, tab, name);

                       
                        // The ten seats follow the same formula ValidateMultiBet uses, so the
                        // seats checked and the seats charged match. Row mode fixes the tens digit
                        // from name: section 2 with name "3" gives "30" to "39". Column mode fixes
                        // the units digit: "03", "13" up to "93". Only sections 2 and 3 form a
                        // seat name.
                        for (int i = 0; i < 10; i++)
                        {
                            
                            seat = null;
                            if (row)
                            {
                                if (section == 2)
                                {
                                    seat = (i + (System.Convert.ToInt32(name) * 10)).ToString("D2");
                                    
                                }
                                else if (section == 3)
                                {
                                    // Section 3 adds the tab's hundreds and pads to three digits:
                                    // tab 2, row mode and name "4" give "240" to "249".
                                    int tOffset = (tab == 0) ? 0 : (tab * 100);
                                    seat = (tOffset + (i + (System.Convert.ToInt32(name) * 10))).ToString("D3");
                                }
                            }
                            else
                            {
                                if (section == 2)
                                {                                    
                                    seat = ((i * 10) + System.Convert.ToInt32(name)).ToString("D2");
                                }
                                else if (section == 3)
                                {
                                    int tOffset = (tab == 0) ? 0 : (tab * 100);
                                    seat = (tOffset + ((i * 10) + System.Convert.ToInt32(name))).ToString("D3");
                                }
                            }

                           
                            // Each seat's new amount is its previous stake plus curChip; a seat
                            // with no entry starts from curChip alone.
                            cAmount = curChip;
                            if (seatBetDict.ContainsKey(seat))
                            {
                                cAmount += seatBetDict[seat];
                            }

                            UpdateChipsOnSeat(seat, cAmount);
                            seatBetDict[seat] = cAmount;

                            val += curChip;
                        }
                        // val ends at ten times curChip, the same amount ValidateMultiBet compared
                        // with balance.
                        balance -= val;
                        inPlay += val;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        GroupBtnScript.RefreshInfoUI();

                        break;

                    case GameUtil.GameType.GameS2W1:
                    case GameUtil.GameType.GameS2W2:
                        ValidateOEBet(section, row, tab, name);
                        for (int i = 0; i < 10; i++)
                        {
                            
                            seat = null;

                            // Name "E" bets on seats "0", "2", "4", "6", "8", and any other name
                            // on "1", "3", "5", "7", "9". Five seats either way, so val ends at
                            // five times curChip, the amount ValidateOEBet compared with balance.
                            if (name == "E")
                            {
                                if (i % 2 == 0)
                                {
                                    seat = i.ToString();

                                   
                                    cAmount = curChip;
                                    if (seatBetDict.ContainsKey(seat))
                                    {
                                        cAmount += seatBetDict[seat];
                                    }

                                    UpdateChipsOnSeat(seat, cAmount);
                                    seatBetDict[seat] = cAmount;
                                  
                                    val += curChip;
                                }
                            }
                            else
                            {
                                if (i % 2 != 0)
                                {
                                    seat = i.ToString();
                                
                                    cAmount = curChip;
                                    if (seatBetDict.ContainsKey(seat))
                                    {
                                        cAmount += seatBetDict[seat];
                                    }

                                    UpdateChipsOnSeat(seat, cAmount);
                                    seatBetDict[seat] = cAmount;
                                   
                                    val += curChip;
                                }
                            }
                        }

                        balance -= val;
                        inPlay += val;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        GroupBtnScript.RefreshInfoUI();
                        break;

                    case GameUtil.GameType.DOUBLE_CHANCE:
                        ValidateMultiBet(section, row, tab, name);

                        // Same ten-seat layout and charging as the TC1 case.
                        for (int i = 0; i < 10; i++)
                        {
                            seat = null;

                            if (row)
                            {
                                if (section == 2)
                                {
                                    seat = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                                }
                                else if (section == 3)
                                {
                                    int tOffset = (tab == 0) ? 0 : (tab * 100);
                                    seat = (tOffset + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                                }
                            }
                            else
                            {
                                if (section == 2)
                                {
                                    seat = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
                                }
                                else if (section == 3)
                                {
                                    int tOffset = (tab == 0) ? 0 : (tab * 100);
                                    seat = (tOffset + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                                }
                            }
                            cAmount = curChip;
                            if (seatBetDict.ContainsKey(seat))
                            {
                                cAmount += seatBetDict[seat];
                            }

                            UpdateChipsOnSeat(seat, cAmount);
                            seatBetDict[seat] = cAmount;
                            val += curChip;
                        }
                        balance -= val;
                        inPlay += val;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        GroupBtnScript.RefreshInfoUI();
                        break;

                    case GameUtil.GameType.GameJJ1:
                        ValidateMultiBet(section, row, tab, name);
                        {
                            seat = null;


                            // name must match a scene object carrying GroupButtonJJ. The group's
                            // bet count and chip history are updated before its connected buttons
                            // are charged.
                            GroupButtonJJ groupBut = GameObject.Find(name).GetComponent<GroupButtonJJ>();
                            groupBut.GroupbetCount++;
                            groupBut.chipValueHistory.Add(curChip);

                            // Each connected button takes curChip, so val ends at curChip times
                            // the number of connected buttons.
                            foreach (string btn in groupBut.ConnectButtons)
                            {
                                ButtonJJ buttn = GameObject.Find(btn).GetComponent<ButtonJJ>();
                                buttn.groupBetCount++;
                                // Appending name makes it the last entry of parentName, so the
                                // lookup below finds this same group object again.
                                buttn.parentName.Add(name);
                                buttn.lastbetGroup = row;
                                // row decides which character of the button's name selects the
                                // childBetValue slot: the first in row mode, the second otherwise.
                                // Example: button "21" raises slot 2 in row mode and slot 1 in
                                // column mode.
                                if (buttn.lastbetGroup)
                                {
                                    GameObject.Find(buttn.parentName[buttn.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(buttn.name.Substring(0, 1))]++;
                                }
                                else
                                {
                                    GameObject.Find(buttn.parentName[buttn.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(buttn.name.Substring(1, 1))]++;
                                }

                                // Button names serve as seat keys, so the stake is kept in
                                // seatBetDict under the button's name.
                                cAmount = curChip;
                                if (seatBetDict.ContainsKey(btn))
                                {
                                    cAmount += seatBetDict[btn];
                                }

                                UpdateChipsOnSeat(btn, cAmount);
                                seatBetDict[btn] = cAmount;

                                val += curChip;
                            }

                        }
                        balance -= val;
                        inPlay += val;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                        break;


                    case GameUtil.GameType.Game16C:
                        ValidateMultiBet(section, row, tab, name);
                        {
                            seat = null;

                            // Same group flow as the GameJJ1 case, with the GameJoker16C component
                            // refreshed at the end.
                            GroupButtonJJ groupBut = GameObject.Find(name).GetComponent<GroupButtonJJ>();
                            groupBut.GroupbetCount++;
                            groupBut.chipValueHistory.Add(curChip);

                            foreach (string btn in groupBut.ConnectButtons)
                            {
                                ButtonJJ buttn = GameObject.Find(btn).GetComponent<ButtonJJ>();
                                buttn.groupBetCount++;
                                buttn.parentName.Add(name);
                                buttn.lastbetGroup = row;
                                if (buttn.lastbetGroup)
                                {
                                    GameObject.Find(buttn.parentName[buttn.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(buttn.name.Substring(0,1))]++;
                                }
                                else
                                {
                                    GameObject.Find(buttn.parentName[buttn.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(buttn.name.Substring(1,1))]++;
                                }

                                cAmount = curChip;
                                if (seatBetDict.ContainsKey(btn))
                                {
                                    cAmount += seatBetDict[btn];
                                }

                                UpdateChipsOnSeat(btn, cAmount);
                                seatBetDict[btn] = cAmount;

                                val += curChip;
                            }

                        }
                        balance -= val;
                        inPlay += val;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                        break;

                    case GameUtil.GameType.Game52C:
                        // For Game52C the validation is the only step that can change the outcome:
                        // val is still 0, so the balance and in-play updates below leave both
                        // values as they were.
                        ValidateMultiBet(section, row, tab, name);
                        {
                            seat = null;
                            

                            balance -= val;
                            inPlay += val;
                            UpdateBalance(balance);
                            UpdatePlayForChips(inPlay);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Replaces the previous random bet with betArray. The seats in prevBetSeatList are cleared and
    /// prevRandBets is returned before the new bets are charged; an empty betArray leaves both as
    /// they are. reqChips and prevBet are not read.
    /// </summary>
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {
        // While playstatus is false nothing is cleared, refunded or charged.
        if (playstatus == true)
        {
            if (betArray.Count > 0)
            {
                foreach (string seat in prevBetSeatList)
                {                 
                    seatBetDict.Remove(seat);                    
                        UpdateChipsOnSeat(seat, 0);                   
                }
            }

            ISFSObject message = new SFSObject();
            message.PutSFSArray("bets", betArray);
            message.PutInt("section", section);
            message.PutInt("tab_index", tripleBetTabIndex);
            message.PutUtfString("cmd", "randomBet");

            // The previous random stake is refunded before the new one is charged, only when its
            // seats were cleared above. Example: prevRandBets 50 and new bets totalling 70 make a
            // net change of -20 to the balance.
            if (betArray.Count > 0)
            {
                balance += prevRandBets;
                inPlay -= prevRandBets;
            }

            int totChip = 0;

            bool maxExceedFlag = false;
            // Each bet is checked on its own amount against the limit for the length of its seat
            // name; earlier stakes on that seat are not added in. A seat whose length matches none
            // of the three constants takes the bet unchecked. An over-limit bet is neither placed
            // nor charged and only raises maxExceedFlag, and the other bets still go through.
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject betD in betArray)
                {
                    bool invalidRandomBetFlag = false;
                    int amount = betD.GetInt("bet");
                    string seat = betD.GetText("seat");
                    switch (seat.Length)
                    {
                        case Constants.SINGLE_DIGITS:
                            {
                                if (amount > singleBetLimit)
                                {
                                    invalidRandomBetFlag = true;
                                }
                                break;
                            }
                        case Constants.TWO_DIGITS:
                            {
                                if (amount > doubleBetLimit)
                                {
                                    invalidRandomBetFlag = true;
                                }
                                break;
                            }
                        case Constants.THREE_DIGITS:
                            {
                                if (amount > tripleBetLimit)
                                {
                                    invalidRandomBetFlag = true;
                                }
                                break;
                            }
                    }

                    if (invalidRandomBetFlag == false)
                    {
                        // The entry is set to amount rather than increased, and totChip collects
                        // only the placed stakes. Example: bets of 10 and 20 plus a third bet over
                        // its limit leave totChip at 30.
                        seatBetDict[seat] = amount;
                        UpdateChipsOnSeat(seat, amount);
                        totChip += amount;
                    }
                    else
                    {
                        maxExceedFlag = invalidRandomBetFlag;
                    }
                }
            }
            // The charge covers only the placed bets and comes after the refund above.
            balance -= totChip;
            inPlay += totChip;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            if (maxExceedFlag == true)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when no stake fits the running-total scan, that is, when the
    /// first stake already exceeds balance or when there are no stakes at all. Example: balance 30
    /// with a first stake of 40 throws, even though a later stake of 10 would fit alone, because
    /// the running total is then 50.
    /// </summary>
    public void ValidateDoubleBet()
    {
        //calculating total amount of chips
        int chipsRequired = 0;
        List<string> doubleSeatListFinal = new List<string>();

        //calculating total amount of chips for normal seat
        foreach (KeyValuePair<string, int> dSeat in seatBetDict)
        {
            chipsRequired += dSeat.Value;
            if (chipsRequired <= balance)
            {
                doubleSeatListFinal.Add(dSeat.Key);
            }
        }

        //calculating total amount of chips for group seat
        foreach (KeyValuePair<string, int> gdVal in groupBetDict)
        {
            chipsRequired += gdVal.Value;
            if (chipsRequired <= balance)
            {
                doubleSeatListFinal.Add(gdVal.Key);
            }
        }

        if (doubleSeatListFinal.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when the previous round's normal and group stakes together
    /// exceed balance. Example: previousBet totalling 80 and previousGroupBet totalling 30 give
    /// 110, which fails against a balance of 100.
    /// </summary>
    public void ValidateRebet()
    {
        int chipsReqtemp = 0;
        foreach (KeyValuePair<string, int> d in seatBetDict)
        {
            chipsReqtemp += d.Value;
        }

        int prevBetSum = 0;
        foreach (KeyValuePair<string, int> d in previousBet)
        {
            prevBetSum += d.Value;
        }

        foreach (KeyValuePair<string, int> d in groupBetDict)
        {
            chipsReqtemp += d.Value;
        }

        foreach (KeyValuePair<string, int> d in previousGroupBet)
        {
            prevBetSum += d.Value;
        }

        if (prevBetSum > balance)
        {
            throw new NotEnoughCoinsException();
        }
    }



    /// <summary>
    /// Checks a whole line bet before SendBetArrayRequest places it. The default branch, reached by
    /// TC1, DOUBLE_CHANCE and Game52C, first requires ten chips' worth of balance and then checks
    /// each of the ten seats with ValidateSingleBet. The joker games check three or four seats. The
    /// first failure is logged and rethrown, so later seats are not checked.
    /// </summary>
    public void ValidateMultiBet(int section, bool row, int tab, string name)
    {

        // val is the full cost of the ten-seat default bet; the joker branches replace it with the
        // cost of three or four chips.
        int val = curChip * 10;
        string seat = null;
        switch (UIManager.Instance.gameType)
        {
            default:
                if (val > balance)
                {
                    throw new NotEnoughCoinsException();
                }


                for (int i = 0; i < 10; i++)
                {
                    int cAmount = curChip;
                    seat = null;

                    if (row)
                    {
                        if (section == 2)
                        {
                            seat = (i + (System.Convert.ToInt32(name) * 10)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                        
                            int tOffset = (tab == 0) ? 0 : (tab * 100);
                            seat = (tOffset + (i + (System.Convert.ToInt32(name) * 10))).ToString("D3");
                        }
                    }
                    else
                    {
                        if (section == 2)
                        {                            
                            seat = ((i * 10) + System.Convert.ToInt32(name)).ToString("D2");
                          
                        }
                        else if (section == 3)
                        {
                         
                            int tOffset = (tab == 0) ? 0 : (tab * 100);
                            seat = (tOffset + ((i * 10) + System.Convert.ToInt32(name))).ToString("D3");
                        }
                    }

                    try
                    {
                        // Each seat is checked against curChip alone for balance, and against its
                        // existing stake plus curChip for the limit.
                        ValidateSingleBet(cAmount, seat);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.ToString());
                        throw e;
                    }
                }
                break;
            case GameUtil.GameType.GameJJ1:
                {
                    // Row mode checks i followed by tab, so tab 2 gives "02", "12", "22"; column
                    // mode checks tab followed by i, "20" to "23". These keys come from tab and
                    // the loop index, not from name.
                    if (row)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            val = curChip * 3;
                            // The cost check covers the whole line of three or four chips and
                            // repeats with the same value on each pass.
                            if (val > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = "" + i + "" + tab;
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            val = curChip * 4;
                            if (val > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = "" + tab + "" + i;
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                }
                break;
            case GameUtil.GameType.Game16C:
                {
                    // Same checks as the GameJJ1 branch.
                    if (row)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            val = curChip * 3;
                            if (val > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = "" + i + "" + tab;
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            val = curChip * 4;
                            if (val > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = "" + tab + "" + i;
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                }
                break;
        }


    }

    /// <summary>
    /// Checks that a random bet of randBetChip seats in the given section can be afforded. section
    /// must be 1 to 6, because other values leave tSeat null. randBetChip must not exceed the
    /// section's seat count, because seats are drawn without repeats.
    /// </summary>
    public void ValidateRandBet(int section, int randBetChip)
    {
        List<string> tSeat = null;
        List<string> selectedItems = new List<string>();
        int iStart = 0, iEnd = 0;

        if (section == 1)
        {
            iStart = 0;
            iEnd = section1Slots.Count;
            tSeat = new List<string>(section1Slots);
        }
        else if (section == 2)
        {
            iStart = 0;
            iEnd = section2Slots.Count;
            tSeat = new List<string>(section2Slots);
        }
        else if (section == 3)
        {
            // Section 3 uses the field tripleBetTabIndex, not a parameter, to take a block of one
            // hundred slots: tab 2 takes indexes 200 to 299 of section3Slots.
            iStart = tripleBetTabIndex * 100;
            iEnd = ((tripleBetTabIndex) + 1) * 100;
            tSeat = new List<string>();
            for (int i = iStart; i < iEnd; i++)
            {
                tSeat.Add("" + section3Slots[i]);
            }
        }
        else if (section == 4)
        {
            iStart = 0;
            iEnd = section4Slots.Count;
            tSeat = new List<string>(section4Slots);
    }
        else if (section == 5)
        {
            iStart = 0;
            iEnd = section5Slots.Count;
            tSeat = new List<string>(section5Slots);
        }
        else if (section == 6)
        {
            iStart = 0;
            iEnd = section6Slots.Count;
            tSeat = new List<string>(section6Slots);
        }

        // tSum is the chips already staked on this section's seats; the test below adds it to
        // balance, so those chips count as available.
        int tSum = 0;

        foreach (string ts in tSeat)
        {
            if (seatBetDict.ContainsKey(ts))
            {
                tSum += seatBetDict[ts];
            }
        }

        // Random.Range with int arguments excludes the upper bound, and each pick is removed from
        // tSeat, so the picks are distinct.
        for (int i = 0; i < randBetChip; i++)
        {
            int rand = UnityEngine.Random.Range(0, tSeat.Count);
            string s = tSeat[rand];
            selectedItems.Add(s);
            tSeat.Remove(s);
        }

        int val = 0;
        int affordablePicks = 0;
        ISFSArray betArray = new SFSArray();
        // affordablePicks counts how many picks fit as curChip accumulates. Example: curChip 10,
        // balance 25, tSum 0 and five picks give totals 10, 20, 30, 40, 50, so two fit and nothing
        // is thrown. It throws only when a single chip exceeds balance plus tSum, or when
        // randBetChip is 0.
        foreach (string s1 in selectedItems)
        {
            val += curChip;
            if (val <= (balance + tSum))
            {
                affordablePicks += 1;
            }
        }

        if (affordablePicks <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Checks a five-seat odd or even bet: first the cost of five chips against balance, then each
    /// seat's limit through ValidateSingleBet, stopping at the first failure.
    /// </summary>
    private void ValidateOEBet(int section, bool row, int tab, string name)
    {
        //ValidateBalance
        int val = curChip * 5;
        if (val > balance)
        {
            throw new NotEnoughCoinsException();
        }

        //ValidateSeatsBetLimit
        List<string> selectedItems = new List<string>();

        for (int i = 0; i < 10; i++)
        {
            string cName = null;

            // "E" checks the even digits and any other name the odd ones, the seats the bet
            // will touch.
            if (name == "E")
            {
                if (i % 2 == 0)
                {
                    cName = "" + i;
                    selectedItems.Add(cName);
                }
            }
            else
            {
                if (i % 2 != 0)
                {
                    cName = "" + i;
                    selectedItems.Add(cName);
                }
            }
        }

        foreach (string sItem in selectedItems)
        {
            int cAmount = curChip;
            try
            {
                ValidateSingleBet(cAmount, sItem);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }
    }

    /// <summary>
    /// Checks one chip of size bet on seat and changes no state. The balance test uses bet alone.
    /// The limit test uses the seat's total after the bet, taken from seatBetDict and, when groupB
    /// is true, also from groupBetDict.
    /// </summary>
    public void ValidateSingleBet(int bet, string seat, bool groupB = false)
    {
        int cAmount = bet;
        if (cAmount > balance)
        {
            throw new NotEnoughCoinsException();
        }

        if (seatBetDict.ContainsKey(seat))
        {
            cAmount += seatBetDict[seat];
        }
        if (groupB && groupBetDict.ContainsKey(seat))
        {
            cAmount += groupBetDict[seat];
        }
        // Example: RT1 seat "17" holding 4800 plus a bet of 300 reaches 5100, over the 5000 cap,
        // so MaxLimitReachedException is thrown.
        switch (UIManager.Instance.gameType)
        {
            // The three card games share a fixed cap of 10000 per seat and RT1 has one of 5000,
            // whatever the seat's length.
            case GameUtil.GameType.GameJJ1:
                if (cAmount > 10000)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            case GameUtil.GameType.Game16C:
                if (cAmount > 10000)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            case GameUtil.GameType.Game52C:
                if (cAmount > 10000)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            case GameUtil.GameType.RT1:
                if (cAmount > 5000)
                {
                    throw new MaxLimitReachedException();
                }
                break;

            // Other game types pick the limit by the length of the seat name; a length matching
            // none of the three constants passes with no limit.
            default:
                switch (seat.Length)
                {
                    case Constants.SINGLE_DIGITS:
                        {
                            if (cAmount > singleBetLimit)
                            {
                                throw new MaxLimitReachedException();
                            }
                            break;
                        }
                    case Constants.TWO_DIGITS:
                        {
                            if (cAmount > doubleBetLimit)
                            {
                                throw new MaxLimitReachedException();
                            }
                            break;
                        }
                    case Constants.THREE_DIGITS:
                        {
                            if (cAmount > tripleBetLimit)
                            {
                                throw new MaxLimitReachedException();
                            }
                            break;
                        }
                }
                break;
        }
    }
}
