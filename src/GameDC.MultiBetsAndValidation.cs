/*
 * Handles the client side of multi-seat betting: doubling all current bets, group bets, row,
 * column and odd/even bulk bets, and random bets, plus the checks each one needs.
 * SendDoubleRequest, SendGroupBetRequest and SendBetArrayRequest call their Validate method before
 * touching any state. A NotEnoughCoinsException or MaxLimitReachedException therefore leaves bets
 * and balance as they were and reaches the caller's onError. SendRandomBetRequest does no check of
 * its own. On success a method updates seatBetDict or groupBetDict, moves chips from balance into
 * inPlay, and pushes the new figures to the UI. Apart from a button sound, nothing happens while
 * playstatus is false.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Galnevio;
using UnityEngine;
using Sfs2X.Entities;
using static GlobalConstants;
using GameUtil;

public partial class GameDC : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Doubles every current seat and group bet that the balance can cover, in enumeration order,
    /// and charges the extra cost of each doubled seat. Seats left out for lack of balance or for
    /// their cap keep their amount, and the matching status messages are shown. The seats that did
    /// fit are still doubled and charged.
    /// </summary>
    public void SendDoubleRequest(Action<Exception> onError)
    {
        if (playstatus)
        {
            try
            {
                // Throws before any state changes when not even the first bet can be doubled, so
                // onError gets the exception and nothing is charged.
                ValidateDoubleBet();
                ISFSObject messageObject = new SFSObject();
                messageObject.PutUtfString("cmd", "double");

                // Doubling a seat costs its current amount, so the running sum of current amounts
                // is the running cost. A seat is kept only while that sum stays within balance.
                // With balance 100 and bets of 30, 50 and 40, the sums are 30, 80 and 120, so only
                // the first two are doubled.
                int chipsRequired = 0;
                List<string> seatList = new List<string>();

                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    chipsRequired += entry.Value;
                    if (chipsRequired <= balance)
                    {
                        seatList.Add(entry.Key);
                    }
                }

                // Group bets continue the same running total, so they are doubled only if the seat
                // bets left room.
                foreach (KeyValuePair<string, int> entry in groupBetDict)
                {
                    chipsRequired += entry.Value;
                    if (chipsRequired <= balance)
                    {
                        seatList.Add(entry.Key);
                    }
                }

                Debug.Log("chipsRequired after: " + chipsRequired);

                int chipCount = 0;
                bool maxBetFlag = false;

                foreach (string seat in seatList)
                {
                    bool overLimit = false;
                    int currentBet = 0;
                    // A key found in seatBetDict takes its amount from there. Otherwise it must be
                    // a groupBetDict key, since only keys of those two collections reach seatList.
                    if (seatBetDict.ContainsKey(seat))
                    {
                        currentBet = seatBetDict[seat];
                    }
                    else
                    {
                        currentBet = groupBetDict[seat];
                    }
                    // doubledChips is the new total for the seat, and the extra cost is
                    // currentBet, which is what chipCount collects. Example: 50 becomes 100 and
                    // 50 more leaves the balance.
                    int doubledChips = currentBet * 2;

                    Debug.Log("doubledChips: " + doubledChips+ ",tripleBetLimit: " + tripleBetLimit);

                    // A seat whose doubled amount goes over its cap (10000 in JJ1 and 16C) is
                    // skipped and only sets maxBetFlag, so the seats doubled before it are still
                    // charged below.
                    switch (UIManager.Instance.gameType)
                    {
                        case GameType.GameJJ1:
                            if (doubledChips > 10000)
                            {
                                overLimit = true;
                            }
                            break;
                        case GameType.Game16C:
                            if (doubledChips > 10000)
                            {
                                overLimit = true;
                            }
                            break;
                        case GameType.RT1:
                            if (doubledChips > 5000)
                            {
                                overLimit = true;
                            }
                            break;
                        default:
                            // For other games the cap depends on the seat's character count. A
                            // length that matches none of the three Constants cases leaves
                            // overLimit false, so the seat is doubled with no cap.
                            switch (seat.Length)
                            {
                                case Constants.SINGLE_DIGITS:
                                    if (doubledChips > singleBetLimit)
                                    {
                                        overLimit = true;
                                    }
                                    break;
                                case Constants.TWO_DIGITS:
                                    if (doubledChips > doubleBetLimit)
                                    {
                                        overLimit = true;
                                    }
                                    break;
                                case Constants.THREE_DIGITS:
                                    if (doubledChips > tripleBetLimit)
                                    {
                                        overLimit = true;
                                    }
                                    break;
                            }
                            break;
                    }

                    // overLimit is true when the doubled amount is over the limit, so only seats
                    // within the limit are doubled.
                    if (!overLimit)
                    {
                        UpdateChipsOnSeat(seat, doubledChips);
                        // The amount goes back where it was read from; isGroupKey also sends a
                        // group key of the joker games or RT1 to groupBetDict.
                        if (isGroupKey(seat) || !seatBetDict.ContainsKey(seat))
                        {
                            groupBetDict[seat] = doubledChips;
                        }
                        else
                        {
                            seatBetDict[seat] = doubledChips;
                        }
                        chipCount += currentBet;
                    }
                    else
                    {
                        // Once any seat is skipped the flag stays set for the rest of the loop, so
                        // one message covers every skipped seat.
                        maxBetFlag = overLimit;
                    }
                }

                Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                // chipsRequired counts every bet, including those left out. This message therefore
                // appears whenever some bet could not be covered, even though the covered ones
                // were doubled above.
                if (chipsRequired > balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }
                if (maxBetFlag)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }

                // chipCount holds only the amounts of the seats actually doubled, so the balance
                // drops by exactly the extra chips now on the table, and those move into inPlay.
                balance -= chipCount;
                inPlay += chipCount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                // The joker games also refresh their group total display, since doubling changed
                // group and seat amounts.
                switch (UIManager.Instance.gameType)
                {
                    case GameType.GameJJ1:
                        UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                        break;
                    case GameType.Game16C:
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
    /// Tells whether a bet key belongs in groupBetDict. In JJ1 and 16C only the seven listed keys
    /// are groups. In RT1 every key except the exact strings "0" to "37" is a group, so "5" is a
    /// seat but "05" is a group. In every other game the answer is false.
    /// </summary>
    private bool isGroupKey(string key)
    {
        bool isGroup = false;
        switch (UIManager.Instance.gameType)
        {
            case GameType.GameJJ1:
            case GameType.Game16C:
                //JOKER IDENTIFY GROUP BET
                if (key.Equals("AK") || key.Equals("AQ") || key.Equals("AJ") ||
                key.Equals("AH") || key.Equals("AD") || key.Equals("AC") ||
                key.Equals("AS"))
                {
                    isGroup = true;
                }
                else
                {
                    isGroup = false;
                }
                break;
            case GameType.RT1:
                if (key.Equals("0") || key.Equals("37") ||
                key.Equals("1") || key.Equals("2") || key.Equals("3") ||
                key.Equals("4") || key.Equals("5") || key.Equals("6") ||
                key.Equals("7") || key.Equals("8") || key.Equals("9") ||
                key.Equals("10") || key.Equals("11") || key.Equals("12") ||
                key.Equals("13") || key.Equals("14") || key.Equals("15") ||
                key.Equals("16") || key.Equals("17") || key.Equals("18") ||
                key.Equals("19") || key.Equals("20") || key.Equals("21") ||
                key.Equals("22") || key.Equals("23") || key.Equals("24") ||
                key.Equals("25") || key.Equals("26") || key.Equals("27") ||
                key.Equals("28") || key.Equals("29") || key.Equals("30") ||
                key.Equals("31") || key.Equals("32") || key.Equals("33") ||
                key.Equals("34") || key.Equals("35") || key.Equals("36"))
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
    /// Adds one chip of curChip to the group bet stored under seat and shows the new group total on
    /// the UI element named GroupName. The button sound plays even when betting is closed.
    /// </summary>
    public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
    {

        AudioManager.Instance.PlayMusic(Music.BUTTON);
        if (playstatus)
        {
            try
            {
                // The chip is read once, and that same value is validated, charged and added.
                int tempChip = curChip;
                // groupB makes the cap check count the seat's single bet, its group bet and this
                // chip together. For example, 200 single, 300 group and a 100 chip give 600
                // against the cap.
                ValidateSingleBet(curChip, seat, true);

                inPlay += tempChip;
                balance = balance - tempChip;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                int existingChips = 0;
                // A seat with no group bet yet starts from 0, so the first chip creates the entry.
                if (groupBetDict.ContainsKey(seat))
                {
                    existingChips = groupBetDict[seat];
                }
                existingChips += tempChip;
                groupBetDict[seat] = existingChips;
                UpdateChipsOnSeat(GroupName, existingChips);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Places curChip on a whole row, column or odd/even set of seats at once, with the set
    /// depending on the game type. Validation for the whole set runs first, so a rejection leaves
    /// every seat untouched. A game type with no case below does nothing.
    /// </summary>
    public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
    {
        if (playstatus)
        {

            try
            {
                int totalBetToDeduct = 0;
                ISFSArray betArray = new SFSArray();
                int existingChips = curChip;
                string seat = null;

                switch (UIManager.Instance.gameType)
                {
                    // TC1 and DOUBLE_CHANCE share one layout: ten seats formed from name as a row
                    // or column index.
                    case GameType.TC1:
                        ValidateMultiBet(section, row, tab, name);

                        for (int i = 0; i < 10; i++)
                        {
                            seat = null;

                            if (row)
                            {
                                if (section == 2)
                                {
                                    // A row takes the ten seats sharing the tens digit: name "3"
                                    // gives 30 to 39, padded to two characters.
                                    seat = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                                }
                                else if (section == 3)
                                {
                                    int sectionTab = (tab == 0) ? 0 : tab * 100;
                                    // In the three-digit section, tab selects the hundreds block.
                                    // Tab 2 with row "4" gives 240 to 249, and tab 0 gives 040 to
                                    // 049.
                                    seat = (sectionTab + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                                }
                            }
                            else
                            {
                                if (section == 2)
                                {
                                    // A column takes the ten seats sharing the units digit: name
                                    // "3" gives 03, 13 and so on up to 93.
                                    seat = ((i * 10) + Convert.ToInt32(name)).ToString("D2");
                                }
                                else if (section == 3)
                                {
                                    int sectionTab = (tab == 0) ? 0 : tab * 100;
                                    // Tab 2 with column "4" gives 204, 214 and so on up to 294.
                                    seat = (sectionTab + (i * 10) + Convert.ToInt32(name)).ToString("D3");
                                }
                            }

                            existingChips = curChip;

                            // curChip is added to what the seat already holds, so the seat total
                            // grows while only curChip is charged for it.
                            if (seatBetDict.ContainsKey(seat))
                                existingChips += seatBetDict[seat];

                            UpdateChipsOnSeat(seat, existingChips);
                            seatBetDict[seat] = existingChips;

                            // Ten seats at curChip each come to 10 times curChip, which
                            // ValidateMultiBet has already checked against the balance.
                            totalBetToDeduct += curChip;
                        }

                        //update your balance on the client
                        balance -= totalBetToDeduct;
                        inPlay += totalBetToDeduct;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        GroupBtnScript.RefreshInfoUI();

                        break;
                    case GameType.GameS2W1:
                    case GameType.GameS2W2:
                        // The odd/even games bet on the five single-digit seats of one parity.
                        // Name "E" gives 0, 2, 4, 6 and 8, and any other name gives 1, 3, 5, 7 and
                        // 9, so 5 times curChip is charged.
                        ValidateOEBet(section, row, tab, name);
                        for (int i = 0; i < 10; i++)
                        {
                            seat = null;

                            if (name == "E")
                            {
                                if (i % 2 == 0)
                                {
                                    // Keys here are unpadded single digits, unlike the D2 and D3
                                    // keys of the grid games.
                                    seat = (i).ToString();

                                    existingChips = curChip;

                                    if (seatBetDict.ContainsKey(seat))
                                        existingChips += seatBetDict[seat];

                                    UpdateChipsOnSeat(seat, existingChips);
                                    seatBetDict[seat] = existingChips;

                                    totalBetToDeduct += curChip;
                                }
                            }
                            else
                            {
                                if (i % 2 != 0)
                                {
                                    seat = (i).ToString();

                                    existingChips = curChip;

                                    if (seatBetDict.ContainsKey(seat))
                                        existingChips += seatBetDict[seat];

                                    UpdateChipsOnSeat(seat, existingChips);
                                    seatBetDict[seat] = existingChips;

                                    totalBetToDeduct += curChip;
                                }
                            }
                        }

                        //update your balance on the client
                        balance -= totalBetToDeduct;
                        inPlay += totalBetToDeduct;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        GroupBtnScript.RefreshInfoUI();
                        break;
                    // Uses the same seat layout and charging as TC1.
                    case GameType.DOUBLE_CHANCE:
                        ValidateMultiBet(section, row, tab, name);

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
                                    int sectionTab = (tab == 0) ? 0 : tab * 100;
                                    seat = (sectionTab + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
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
                                    int sectionTab = (tab == 0) ? 0 : tab * 100;
                                    seat = (sectionTab + (i * 10) + Convert.ToInt32(name)).ToString("D3");
                                }
                            }

                            existingChips = curChip;

                            if (seatBetDict.ContainsKey(seat))
                                existingChips += seatBetDict[seat];

                            UpdateChipsOnSeat(seat, existingChips);
                            seatBetDict[seat] = existingChips;

                            totalBetToDeduct += curChip;
                        }

                        //update your balance on the client
                        balance -= totalBetToDeduct;
                        inPlay += totalBetToDeduct;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        GroupBtnScript.RefreshInfoUI();
                        break;

                    // For JJ1 the bet goes to every button listed in the group button found by
                    // name. The group and each button also record the bet in their own counters
                    // and history.
                    case GameType.GameJJ1:
                        ValidateMultiBet(section, row, tab, name);
                        seat = null;

                        // GameObject.Find needs an active object of exactly this name that carries
                        // GroupButtonJJ. Otherwise the component access throws, which ends in
                        // onError.
                        GroupButtonJJ tempGroupScript = GameObject.Find(name).GetComponent<GroupButtonJJ>();
                        tempGroupScript.GroupbetCount++;
                        tempGroupScript.chipValueHistory.Add(curChip);

                        foreach (string item in tempGroupScript.ConnectButtons)
                        {
                            //get script components of each button of a group
                            ButtonJJ tempButtonScript = GameObject.Find(item).GetComponent<ButtonJJ>();
                            tempButtonScript.groupBetCount++;
                            tempButtonScript.parentName.Add(name);
                            tempButtonScript.lastbetGroup = row;

                            //increment child chip count stored in parent group
                            if (tempButtonScript.lastbetGroup)
                            {
                                // parentName's last entry is the name added just above, so this
                                // reaches the same group as tempGroupScript. A row bet indexes
                                // childBetValue by the button name's first character and a column
                                // bet by its second. Button "21" adds to index 2 for a row and to
                                // index 1 for a column. Both characters must be digits.
                                GameObject.Find(tempButtonScript.parentName[tempButtonScript.parentName.Count - 1]).GetComponent<GroupButtonJJ>().
                                    childBetValue[int.Parse(tempButtonScript.name.Substring(0, 1))]++;
                            }
                            else
                            {
                                GameObject.Find(tempButtonScript.parentName[tempButtonScript.parentName.Count - 1]).GetComponent<GroupButtonJJ>().
                                    childBetValue[int.Parse(tempButtonScript.name.Substring(1, 1))]++;
                            }

                            // As in the other cases, the chip adds to the seat's existing amount,
                            // and the total cost is the chip times the number of connected
                            // buttons.
                            existingChips = curChip;

                            if (seatBetDict.ContainsKey(item))
                                existingChips += seatBetDict[item];

                            UpdateChipsOnSeat(item, existingChips);
                            seatBetDict[item] = existingChips;

                            totalBetToDeduct += curChip;
                        }

                        //update your balance on the client
                        balance -= totalBetToDeduct;
                        inPlay += totalBetToDeduct;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                        break;
                    // 16C repeats the JJ1 steps but refreshes its own GameJoker16C component.
                    case GameType.Game16C:
                        ValidateMultiBet(section, row, tab, name);
                        seat = null;

                        tempGroupScript = GameObject.Find(name).GetComponent<GroupButtonJJ>();
                        tempGroupScript.GroupbetCount++;
                        tempGroupScript.chipValueHistory.Add(curChip);

                        foreach (string item in tempGroupScript.ConnectButtons)
                        {
                            //get script components of each button of a group
                            ButtonJJ tempButtonScript = GameObject.Find(item).GetComponent<ButtonJJ>();
                            tempButtonScript.groupBetCount++;
                            tempButtonScript.parentName.Add(name);
                            tempButtonScript.lastbetGroup = row;

                            //increment child chip count stored in parent group
                            if (tempButtonScript.lastbetGroup)
                            {
                                GameObject.Find(tempButtonScript.parentName[tempButtonScript.parentName.Count - 1]).GetComponent<GroupButtonJJ>().
                                    childBetValue[int.Parse(tempButtonScript.name.Substring(0, 1))]++;
                            }
                            else
                            {
                                GameObject.Find(tempButtonScript.parentName[tempButtonScript.parentName.Count - 1]).GetComponent<GroupButtonJJ>().
                                    childBetValue[int.Parse(tempButtonScript.name.Substring(1, 1))]++;
                            }

                            existingChips = curChip;

                            if (seatBetDict.ContainsKey(item))
                                existingChips += seatBetDict[item];

                            UpdateChipsOnSeat(item, existingChips);
                            seatBetDict[item] = existingChips;

                            totalBetToDeduct += curChip;
                        }

                        //update your balance on the client
                        balance -= totalBetToDeduct;
                        inPlay += totalBetToDeduct;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
                        UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                        break;
                    case GameType.Game52C:
                        ValidateMultiBet(section, row, tab, name);
                        seat = null;
                        //update your balance on the client
                        balance -= totalBetToDeduct;
                        inPlay += totalBetToDeduct;
                        UpdateBalance(balance);
                        UpdatePlayForChips(inPlay);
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
    /// Replaces the previous random bet. It clears that bet's seats, returns prevRandBets to the
    /// balance, then places each entry of betArray at its given amount. An empty betArray keeps
    /// the previous random bet.
    /// </summary>
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex,
    int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {

        if (playstatus)
        {
            if (betArray.Count > 0)
            {
                // Each previous seat is removed from seatBetDict and shown as empty before the new
                // amounts are written.
                foreach (string seat in prevBetSeatList)
                {
                    seatBetDict.Remove(seat);
                    UpdateChipsOnSeat(seat, 0);
                }
            }

            ISFSObject randomObject = new SFSObject();
            randomObject.PutSFSArray("bets", betArray);
            randomObject.PutInt("section", section);
            randomObject.PutInt("tab_index", tripleBetTabIndex);
            randomObject.PutUtfString("cmd", "randomBet");

            //RESETING PEVIOUS POINTS
            if (betArray.Count > 0)
            {
                balance += prevRandBets;
                // Together with the balance refund, this undoes the previous random bet (whose
                // seats were cleared above) before the new one is charged.
                inPlay -= prevRandBets;
            }

            int chipCount = 0;
            bool maxBetFlag = false;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject obj in betArray)
                {
                    bool overLimit = false;
                    // Each entry carries an int "bet" and a text "seat". The seat's character
                    // count picks which of the three limits applies, and a length matching no case
                    // has no cap.
                    int bet = obj.GetInt("bet");
                    string seat = obj.GetText("seat");
                    switch (seat.Length)
                    {
                        case Constants.SINGLE_DIGITS:
                            if (bet > singleBetLimit)
                            {
                                overLimit = true;
                            }
                            break;
                        case Constants.TWO_DIGITS:
                            if (bet > doubleBetLimit)
                            {
                                overLimit = true;
                            }
                            break;
                        case Constants.THREE_DIGITS:
                            if (bet > tripleBetLimit)
                            {
                                overLimit = true;
                            }
                            break;
                    }
                    // A seat over its limit is left out rather than capped and only raises the
                    // status message; the other seats are still placed.
                    if (!overLimit)
                    {
                        // The amount is assigned rather than added, so the entry replaces whatever
                        // the seat held.
                        seatBetDict[seat] = bet;
                        UpdateChipsOnSeat(seat, bet);
                        chipCount += bet;
                    }
                    else
                    {
                        maxBetFlag = overLimit;
                    }
                }
            }
            // Example: a balance of 700 and prevRandBets of 300 become 1,000 above. New bets of
            // 100, 200 and 50 make chipCount 350, which leaves 650 and raises inPlay by 50
            // overall.
            balance -= chipCount;
            inPlay += chipCount;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);

            if (maxBetFlag)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when no bet can be doubled. With non-negative amounts the
    /// running total only grows, so seatList is empty exactly when there are no bets or the first
    /// enumerated bet already exceeds the balance. With a balance of 40 and a first bet of 50 it
    /// throws, even if a later bet of 10 would fit. It applies the same prefix rule as
    /// SendDoubleRequest, so a pass guarantees at least one seat there.
    /// </summary>
    public void ValidateDoubleBet()
    {
        int chipsRequired = 0;
        List<string> seatList = new List<string>();

        foreach (KeyValuePair<string, int> entry in seatBetDict)
        {
            chipsRequired += entry.Value;
            if (chipsRequired <= balance)
            {
                seatList.Add(entry.Key);
            }
        }

        foreach (KeyValuePair<string, int> entry in groupBetDict)
        {
            chipsRequired += entry.Value;
            if (chipsRequired <= balance)
            {
                seatList.Add(entry.Key);
            }
        }

        if (seatList.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Throws NotEnoughCoinsException when placing the previous seat and group bets again would
    /// cost more than the balance. For example, previous bets of 300 and 200 against a balance of
    /// 450 throw. Only the previous sums take part in the comparison.
    /// </summary>
    public void ValidateRebet()
    {
        int chipsRequired = 0;
        foreach (KeyValuePair<string, int> entry in seatBetDict)
        {
            chipsRequired += entry.Value;
        }

        int prevBetSum = 0;
        foreach (KeyValuePair<string, int> entry in previousBet)
        {
            prevBetSum += entry.Value;
        }

        foreach (KeyValuePair<string, int> entry in groupBetDict)
        {
            chipsRequired += entry.Value;
        }
        foreach (KeyValuePair<string, int> entry in previousGroupBet)
        {
            prevBetSum += entry.Value;
        }

        if (prevBetSum > balance)
        {
            throw new NotEnoughCoinsException();
        }

    }

    /// <summary>
    /// Checks a bulk bet of curChip on each seat of a set before SendBetArrayRequest places it. It
    /// first compares the whole cost with the balance, then checks each seat against its cap
    /// through ValidateSingleBet. The first failure is logged and rethrown to the caller.
    /// </summary>
    public void ValidateMultiBet(int section, bool row, int tab, string name)
    {

        int totalBetReq = curChip * 10;

        string seat = null;

        switch (UIManager.Instance.gameType)
        {
            // Every game except JJ1 and 16C uses the ten-seat grid built the same way as in
            // SendBetArrayRequest. The two must stay in step, or the seats checked differ from the
            // seats charged.
            default:

                //VALIDATING BET
                if (totalBetReq > balance)
                {
                    throw new NotEnoughCoinsException();
                }
                for (int i = 0; i < 10; i++)
                {
                    int existingChips = curChip;
                    seat = null;
                    if (row)
                    {
                        if (section == 2)
                        {
                            seat = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            int sectionTab = (tab == 0) ? 0 : tab * 100;
                            seat = (sectionTab + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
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
                            int sectionTab = (tab == 0) ? 0 : tab * 100;
                            seat = (sectionTab + (i * 10) + Convert.ToInt32(name)).ToString("D3");
                        }
                    }
                    try
                    {
                        ValidateSingleBet(existingChips, seat);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.ToString());
                        throw e;
                    }
                }
                break;

            case GameType.GameJJ1:
                // The joker games check three seats for a row and four for a column, each key two
                // characters long. Tab 2 as a row gives "02", "12" and "22", and tab 1 as a column
                // gives "10" to "13".
                if (row == true)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        totalBetReq = curChip * 3;
                        if (totalBetReq > balance)
                        {
                            throw new NotEnoughCoinsException();
                        }
                        seat = i + "" + tab;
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
                        totalBetReq = curChip * 4;
                        if (totalBetReq > balance)
                        {
                            throw new NotEnoughCoinsException();
                        }
                        seat = tab + "" + i;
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
                break;

            // 16C checks the same seats and costs as JJ1.
            case GameType.Game16C:
                if (row == true)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        totalBetReq = curChip * 3;
                        if (totalBetReq > balance)
                        {
                            throw new NotEnoughCoinsException();
                        }
                        seat = i + "" + tab;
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
                        totalBetReq = curChip * 4;
                        if (totalBetReq > balance)
                        {
                            throw new NotEnoughCoinsException();
                        }
                        seat = tab + "" + i;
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
                break;
        }
    }

    /// <summary>
    /// Checks that a random bet on a section can place at least one chip of curChip. Chips already
    /// on the section's slots count as available, as if they were returned first. It throws
    /// NotEnoughCoinsException only when curChip exceeds balance plus those chips, or when
    /// randBetChip is 0.
    /// </summary>
    public void ValidateRandBet(int section, int randBetChip)
    {
        List<string> sectionSlots = null;
        List<string> placedSlots = new List<string>();

        int betStart = 0;
        int betEnd = 0;

        if (section == 1)
        {
            betStart = 0;
            betEnd = section1Slots.Count;
            sectionSlots = new List<string>(section1Slots);
        }
        else if (section == 2)
        {
            betStart = 0;
            betEnd = section2Slots.Count;
            sectionSlots = new List<string>(section2Slots);
        }
        else if (section == 3)
        {
            // Section 3 uses a window of 100 entries of section3Slots chosen by tripleBetTabIndex.
            // Index 2 takes entries 200 to 299, each turned into its string form.
            betStart = (tripleBetTabIndex) * 100;
            betEnd = (tripleBetTabIndex + 1) * 100;

            sectionSlots = new List<string>();

            for (int i = betStart; i < betEnd; i++)
            {
                sectionSlots.Add(section3Slots[i] + "");
            }
        }
        else if (section == 4)
        {
            betStart = 0;
            betEnd = section4Slots.Count;
            sectionSlots = new List<string>(section4Slots);
        }
        else if (section == 5)
        {
            betStart = 0;
            betEnd = section5Slots.Count;
            sectionSlots = new List<string>(section5Slots);
        }
        else if (section == 6)
        {
            betStart = 0;
            betEnd = section6Slots.Count;
            sectionSlots = new List<string>(section6Slots);
        }

        int prevbetchips = 0;

        //getting prev existing chips for clearing it
        foreach (string seat in sectionSlots)
        {
            if (seatBetDict.ContainsKey(seat))
            {
                prevbetchips += seatBetDict[seat];
            }
        }

        // Picks randBetChip distinct slots. The int overload of Random.Range excludes its upper
        // bound, and each pick is removed so it cannot repeat. randBetChip must not exceed the
        // section's slot count.
        for (int i = 0; i < randBetChip; i++)
        {

            int index = UnityEngine.Random.Range(0, sectionSlots.Count);
            string slot = sectionSlots[index];
            placedSlots.Add(slot);
            sectionSlots.Remove(slot);
        }

        int chipCount = 0;
        int betLoopCount = 0;

        ISFSArray betArray = new SFSArray();

        // Counts how many chips of curChip fit within balance plus prevbetchips as they are added
        // one by one. With a balance of 50, 100 already on the section and a chip of 100, the
        // first fits (100 is within 150) and the second does not.
        foreach (string seat in placedSlots)
        {
            chipCount += curChip;
            if (chipCount <= (balance + prevbetchips))
            {
                betLoopCount++;
            }
        }

        if (betLoopCount <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Checks an odd/even bet: five chips of curChip against the balance, then each seat of the
    /// chosen parity against its cap. The keys match those that SendBetArrayRequest charges in the
    /// S2W games.
    /// </summary>
    private void ValidateOEBet(int section, bool row, int tab, string name)
    {
        int totalBetReq = curChip * 5;
        if (totalBetReq > balance)
        {
            throw new NotEnoughCoinsException();
        }

        List<string> oddEvenSeats = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            string seat = null;
            if (name == "E")
            {
                if (i % 2 == 0)
                {
                    seat = i + "";
                    oddEvenSeats.Add(seat);
                }
            }
            else
            {
                if (i % 2 != 0)
                {
                    seat = i + "";
                    oddEvenSeats.Add(seat);
                }
            }
        }

        foreach (string seat in oddEvenSeats)
        {
            int existingChips = curChip;
            try
            {
                ValidateSingleBet(existingChips, seat);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }

    }

    /// <summary>
    /// Checks one chip amount on one seat. The bet alone is compared with the balance, since chips
    /// already on the seat were paid earlier. The bet plus those chips (and, for groupB, the
    /// group's chips) is compared with the seat cap.
    /// </summary>
    public void ValidateSingleBet(int bet, string seat, bool groupB = false)
    {

        int finalBet = bet;

        // The balance check runs before the cap check, so a bet that fails both raises
        // NotEnoughCoinsException.
        if (finalBet > balance)
        {
            throw new NotEnoughCoinsException();
        }

        if (seatBetDict.ContainsKey(seat))
        {
            finalBet += seatBetDict[seat];
        }
        if (groupB && groupBetDict.ContainsKey(seat))
        {
            finalBet += groupBetDict[seat];
        }

        // JJ1, 16C and 52C cap a seat at 10,000 and RT1 at 5,000, whatever the seat. In JJ1 a seat
        // holding 9,900 rejects a chip of 200, since 10,100 is over 10,000.
        switch (UIManager.Instance.gameType)
        {
            case GameType.GameJJ1:
                if (finalBet > 10000)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            case GameType.Game16C:
            case GameType.Game52C:
                if (finalBet > 10000)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            case GameType.RT1:
                if (finalBet > 5000)
                {
                    throw new MaxLimitReachedException();
                }
                break;
            default:
                // Other games take the limit from the seat's character count; a length matching
                // none of the cases has no cap.
                switch (seat.Length)
                {
                    case Constants.SINGLE_DIGITS:
                        //VALIDATING SEAT LIMIT
                        if (finalBet > singleBetLimit)
                        {
                            throw new MaxLimitReachedException();
                        }
                        break;
                    case Constants.TWO_DIGITS:
                        //VALIDATING SEAT LIMIT
                        if (finalBet > doubleBetLimit)
                        {
                            throw new MaxLimitReachedException();
                        }
                        break;
                    case Constants.THREE_DIGITS:
                        //VALIDATING SEAT LIMIT
                        if (finalBet > tripleBetLimit)
                        {
                            throw new MaxLimitReachedException();
                        }
                        break;
                }
                break;
        }
    }


}
