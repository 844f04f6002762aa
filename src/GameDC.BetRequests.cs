/*
 * Tracks a player's bets on the client and sends them to the game server. Single bets add the
 * current chip to a seat's running total in seatBetDict and move that amount from balance to
 * inPlay; undo and clear calls move amounts back the other way. SendAllBetRequest turns the seat
 * totals, plus the group totals in groupBetDict for GameJJ1, Game16C, Game52C and RT1, into one
 * "PRINTER_BET" extension request. It also snapshots both dictionaries into previousBet and
 * previousGroupBet, which SendRebetRequest later lays back onto the table after refunding whatever
 * is there now. Every method branches on UIManager.Instance.gameType, and changes to balance or
 * inPlay are pushed to the display through UpdateBalance and UpdatePlayForChips.
 */
using System.Collections.Generic;
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using GameUtil;
using System;

public partial class GameDC : MonoBehaviour, GameUtil.GameCentre
{
    /// <summary>
    /// Builds and sends the round's bet request from seatBetDict and groupBetDict, after first
    /// refreshing the Repeat snapshot. Local balance and inPlay are not touched here, because chips
    /// were already moved when each bet was placed.
    /// </summary>
    public void SendAllBetRequest()
    {


        // One array collects every bet entry for whichever game-type branch runs, and that branch
        // wraps it in the request.
        ISFSArray bets = new SFSArray();
        // Snapshots this round's seat bets into previousBet so SendRebetRequest can replay them
        // later. The snapshot is only replaced when there is at least one seat or group bet, so
        // an empty round keeps the older snapshot.
        if (seatBetDict.Count > 0 || groupBetDict.Count > 0)
        {
            // Once there is something to replay, Repeat is turned on and Bet is turned off.
            EnablePlayButton(ButtonType.REPEAT, true);
            EnablePlayButton(ButtonType.BET, false);
            previousBet.Clear();
            foreach (KeyValuePair<string, int> bet in seatBetDict)
            {
                previousBet.Add(bet.Key, bet.Value);
            }
        }
        // Group bets get their own snapshot under the same rule, so Repeat never mixes two rounds.
        if (seatBetDict.Count > 0 || groupBetDict.Count > 0)
        {
            EnablePlayButton(ButtonType.REPEAT, true);
            EnablePlayButton(ButtonType.BET, false);
            previousGroupBet.Clear();
            foreach (KeyValuePair<string, int> bet in groupBetDict)
            {
                previousGroupBet.Add(bet.Key, bet.Value);
            }
        }
        Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
        // C# matches case labels regardless of order, so the default section listed first still
        // runs only for game types with no case of their own.
        switch (UIManager.Instance.gameType)
        {
            // Game types without groups send flat {seat, bet} objects. Any entries in groupBetDict
            // are not sent on this path.
            default:
                foreach (KeyValuePair<string, int> bet in seatBetDict)
                {
                    ISFSObject danBet = new SFSObject();
                    danBet.PutText("seat", bet.Key);
                    danBet.PutInt("bet", bet.Value);
                    bets.AddSFSObject(danBet);
                }
                ISFSObject betRequest = new SFSObject();
                betRequest.PutSFSArray("bets", bets);
                betRequest.PutUtfString("cmd", "bet");
                // The request goes out even when both dictionaries are empty, in which case "bets"
                // is an empty array.
                SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", betRequest);
                break;
            // Each single-seat bet is wrapped as a group with id "GRP1" whose "seats" array holds
            // just that seat, so the server receives one shape for both kinds of bet.
            case GameUtil.GameType.GameJJ1:
                foreach (KeyValuePair<string, int> bet in seatBetDict)
                {
                    ISFSObject danBet = new SFSObject();
                    ISFSObject groupObj = new SFSObject();
                    ISFSArray group = new SFSArray();
                    groupObj.PutText("group_id", "GRP1");
                    danBet.PutText("seat", bet.Key);
                    group.AddSFSObject(danBet);
                    groupObj.PutSFSArray("seats", group);
                    groupObj.PutInt("bet", bet.Value);
                    bets.AddSFSObject(groupObj);
                }
                // Group bets are keyed by the name of a scene object. Its GroupButtonJJ component
                // lists the seat names the group covers.
                if (groupBetDict.Count > 0)
                {
                    foreach (KeyValuePair<string, int> bet in groupBetDict)
                    {
                        // GameObject.Find returns null when no active object has that name, so the
                        // key must match a live object or this line throws.
                        GroupButtonJJ groupButton = GameObject.Find(bet.Key).GetComponent<GroupButtonJJ>();
                        ISFSObject groupObj = new SFSObject();
                        ISFSArray group = new SFSArray();
                        // The id is built from how many seats the group covers. For example, a
                        // group whose ConnectButtons holds 4 names becomes "GRP4", followed by
                        // four {seat} entries.
                        groupObj.PutText("group_id", "GRP" + groupButton.ConnectButtons.Length);
                        foreach (string x in groupButton.ConnectButtons)
                        {
                            ISFSObject danBet = new SFSObject();
                            danBet.PutText("seat", x);
                            group.AddSFSObject(danBet);
                        }
                        groupObj.PutSFSArray("seats", group);
                        groupObj.PutInt("bet", bet.Value);
                        bets.AddSFSObject(groupObj);
                    }
                }
                // betRequest was declared in the default section. Switch sections share one scope
                // in C#, so it is reassigned here and not redeclared.
                betRequest = new SFSObject();
                betRequest.PutSFSArray("bets", bets);
                betRequest.PutUtfString("cmd", "bet");
                SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", betRequest);
                break;
            // Same request shape as GameJJ1, but each group id uses the "SC_GRP" prefix: singles
            // are "SC_GRP1" and a 4-seat group is "SC_GRP4".
            case GameUtil.GameType.Game16C:
                foreach (KeyValuePair<string, int> bet in seatBetDict)
                {
                    ISFSObject danBet = new SFSObject();
                    ISFSObject groupObj = new SFSObject();
                    ISFSArray group = new SFSArray();
                    groupObj.PutText("group_id", "SC_GRP1");
                    danBet.PutText("seat", bet.Key);
                    group.AddSFSObject(danBet);
                    groupObj.PutSFSArray("seats", group);
                    groupObj.PutInt("bet", bet.Value);
                    bets.AddSFSObject(groupObj);
                }
                if (groupBetDict.Count > 0)
                {
                    foreach (KeyValuePair<string, int> bet in groupBetDict)
                    {
                        GroupButtonJJ groupButton = GameObject.Find(bet.Key).GetComponent<GroupButtonJJ>();
                        ISFSObject groupObj = new SFSObject();
                        ISFSArray group = new SFSArray();
                        groupObj.PutText("group_id", "SC_GRP" + groupButton.ConnectButtons.Length);
                        foreach (string x in groupButton.ConnectButtons)
                        {
                            ISFSObject danBet = new SFSObject();
                            danBet.PutText("seat", x);
                            group.AddSFSObject(danBet);
                        }
                        groupObj.PutSFSArray("seats", group);
                        groupObj.PutInt("bet", bet.Value);
                        bets.AddSFSObject(groupObj);
                    }
                }
                betRequest = new SFSObject();
                betRequest.PutSFSArray("bets", bets);
                betRequest.PutUtfString("cmd", "bet");
                SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", betRequest);
                break;
            // Same request shape again, with the "FC_GRP" prefix on every group id.
            case GameUtil.GameType.Game52C:
                foreach (KeyValuePair<string, int> bet in seatBetDict)
                {
                    ISFSObject danBet = new SFSObject();
                    ISFSObject groupObj = new SFSObject();
                    ISFSArray group = new SFSArray();
                    groupObj.PutText("group_id", "FC_GRP1");
                    danBet.PutText("seat", bet.Key);
                    group.AddSFSObject(danBet);
                    groupObj.PutSFSArray("seats", group);
                    groupObj.PutInt("bet", bet.Value);
                    bets.AddSFSObject(groupObj);
                }
                if (groupBetDict.Count > 0)
                {
                    foreach (KeyValuePair<string, int> bet in groupBetDict)
                    {
                        GroupButtonJJ groupButton = GameObject.Find(bet.Key).GetComponent<GroupButtonJJ>();
                        ISFSObject groupObj = new SFSObject();
                        ISFSArray group = new SFSArray();
                        groupObj.PutText("group_id", "FC_GRP" + groupButton.ConnectButtons.Length);
                        foreach (string x in groupButton.ConnectButtons)
                        {
                            ISFSObject danBet = new SFSObject();
                            danBet.PutText("seat", x);
                            group.AddSFSObject(danBet);
                        }
                        groupObj.PutSFSArray("seats", group);
                        groupObj.PutInt("bet", bet.Value);
                        bets.AddSFSObject(groupObj);
                    }
                }
                betRequest = new SFSObject();
                betRequest.PutSFSArray("bets", bets);
                betRequest.PutUtfString("cmd", "bet");
                SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", betRequest);
                break;
            // Unlike the other branches, RT1 sends nothing and only logs when both dictionaries
            // are empty.
            case GameUtil.GameType.RT1:
                if (groupBetDict.Count > 0 || seatBetDict.Count > 0)
                {
                    foreach (KeyValuePair<string, int> bet in seatBetDict)
                    {
                        ISFSObject danBet = new SFSObject();
                        ISFSObject groupObj = new SFSObject();
                        ISFSArray group = new SFSArray();
                        // Single seats are sent as one-seat groups with id "R_GRP1".
                        groupObj.PutText("group_id", "R_GRP1");
                        danBet.PutText("seat", bet.Key);
                        group.AddSFSObject(danBet);
                        groupObj.PutSFSArray("seats", group);
                        groupObj.PutInt("bet", bet.Value);
                        bets.AddSFSObject(groupObj);
                    }
                    if (groupBetDict.Count > 0)
                    {
                        foreach (KeyValuePair<string, int> bet in groupBetDict)
                        {
                            // RT1 groups read ButtonConnecter rather than GroupButtonJJ. That
                            // component carries both the covered seats and a _groupBetTypes value.
                            ButtonConnecter groupButton = GameObject.Find(bet.Key).GetComponent<ButtonConnecter>();
                            ISFSObject groupObj = new SFSObject();
                            ISFSArray group = new SFSArray();
                            // With 12 seats, the id comes from the bet type and not the count: C1
                            // to C3 map to "R_GRPC12", and R1 to R3 map to "R_GRPR12".
                            if (groupButton.ConnectButtons.Length == 12)
                            {
                                if (groupButton._groupBetTypes == ButtonConnecter.GroupBetType.C1 || groupButton._groupBetTypes == ButtonConnecter.GroupBetType.C2 || groupButton._groupBetTypes == ButtonConnecter.GroupBetType.C3)
                                {
                                    groupObj.PutText("group_id", "R_GRPC12");
                                }
                                else if (groupButton._groupBetTypes == ButtonConnecter.GroupBetType.R1 || groupButton._groupBetTypes == ButtonConnecter.GroupBetType.R2 || groupButton._groupBetTypes == ButtonConnecter.GroupBetType.R3)
                                {
                                    groupObj.PutText("group_id", "R_GRPR12");
                                }

                            }
                            else if (groupButton.ConnectButtons.Length == 18)
                            {
                                if (groupButton._groupBetTypes == ButtonConnecter.GroupBetType.FH)
                                {
                                    groupObj.PutText("group_id", "R_GRP1-18");
                                }
                                else if (groupButton._groupBetTypes == ButtonConnecter.GroupBetType.SH)
                                {
                                    groupObj.PutText("group_id", "R_GRP19-36");
                                }
                                else if (groupButton._groupBetTypes == ButtonConnecter.GroupBetType.RED)
                                {
                                    groupObj.PutText("group_id", "R_GRPR");
                                }
                                else if (groupButton._groupBetTypes == ButtonConnecter.GroupBetType.BLACK)
                                {
                                    groupObj.PutText("group_id", "R_GRPB");
                                }
                                else if (groupButton._groupBetTypes == ButtonConnecter.GroupBetType.ODD)
                                {
                                    groupObj.PutText("group_id", "R_GRPO");
                                }
                                else if (groupButton._groupBetTypes == ButtonConnecter.GroupBetType.EVEN)
                                {
                                    groupObj.PutText("group_id", "R_GRPE");
                                }

                            }
                            else
                            {
                                // Any other size uses the count. For example, a 2-seat group
                                // becomes "R_GRP2" and a 6-seat group becomes "R_GRP6".
                                groupObj.PutText("group_id", "R_GRP" + groupButton.ConnectButtons.Length);
                            }

                            // Each connected button name is sent as a seat, whichever id was
                            // chosen above.
                            foreach (string x in groupButton.ConnectButtons)
                            {
                                ISFSObject danBet = new SFSObject();
                                danBet.PutText("seat", x);
                                group.AddSFSObject(danBet);
                            }
                            groupObj.PutSFSArray("seats", group);
                            groupObj.PutInt("bet", bet.Value);
                            bets.AddSFSObject(groupObj);
                        }
                    }
                    betRequest = new SFSObject();
                    betRequest.PutSFSArray("bets", bets);
                    betRequest.PutUtfString("cmd", "bet");
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", betRequest);
                    Debug.Log("bet sent");
                }
                else
                {
                    Debug.Log("No Bets Found");
                }
                break;
        }


    }

    /// <summary>
    /// Replaces the bets now on the table with the snapshot taken by the last SendAllBetRequest. It
    /// refunds the current amounts to balance, then re-places each saved seat (and, for group
    /// games, each saved group) and charges its total. Errors are handed to onError, not thrown.
    /// </summary>
    public void SendRebetRequest(Action<Exception> onError)
    {
        // When playstatus is false the call does nothing at all, and onError is not called.
        if (playstatus)
        {
            {
                // Any exception from ValidateRebet or from a later step goes to onError. Changes
                // made to the dictionaries, balance or UI before the throw are left in place.
                try
                {
                    ValidateRebet();
                    // The multi-bet history kept by GameController is emptied before the table is
                    // rebuilt.
                    GameController.Instance.multiBetHistory.Clear();
                    // totalBet adds up what is withdrawn from the table, and newTotalBet adds up
                    // what the snapshot re-places. Both are applied to balance and inPlay.
                    int totalBet = 0;
                    int newTotalBet = 0;
                    List<string> seatToWithDrawOldBet = new List<string>();
                    List<string> groupToWithDrawOldBet = new List<string>();
                    switch (UIManager.Instance.gameType)
                    {
                        // Example: current bets {A:10, B:5} and snapshot {A:20}. Balance gains 15
                        // and then loses 20, a net change of -5, and inPlay ends 5 higher.
                        case GameUtil.GameType.TC1:
                            //To withdraw the last bet
                            foreach (KeyValuePair<string, int> bet in seatBetDict)
                            {
                                totalBet += bet.Value;
                                // The keys are copied to a list first, because assigning to
                                // seatBetDict while enumerating it would invalidate the
                                // enumerator.
                                seatToWithDrawOldBet.Add(bet.Key);
                            }
                            //Remove the chips from seats
                            foreach (string seat in seatToWithDrawOldBet)
                            {

                                // Each old seat is set to zero and its chips are drawn as zero, so
                                // seats missing from the snapshot show empty.
                                seatBetDict[seat] = 0;
                                UpdateChipsOnSeat(seat, 0);
                            }
                            // The withdrawn total is refunded before the snapshot is charged, so
                            // only the difference affects the balance.
                            balance += totalBet;
                            inPlay -= totalBet;
                            // Clearing removes old keys, so after the replay seatBetDict holds
                            // exactly the snapshot's seats.
                            seatBetDict.Clear();
                            // Each snapshot seat is drawn and stored with its saved amount, and
                            // its amount is added to newTotalBet.
                            foreach (KeyValuePair<string, int> bet in previousBet)
                            {
                                int i = bet.Value;
                                string s = bet.Key;
                                UpdateChipsOnSeat(s, i);
                                seatBetDict[s] = i;
                                newTotalBet += i;
                            }
                            // No check against balance happens here. Any limit has to come from
                            // ValidateRebet above.
                            balance -= newTotalBet;
                            inPlay += newTotalBet;
                            UpdateBalance(balance);
                            UpdatePlayForChips(inPlay);
                            break;
                        // Both S2W types follow the TC1 steps, with ValidateRebet called once more
                        // before the withdrawal.
                        case GameUtil.GameType.GameS2W1:
                        case GameUtil.GameType.GameS2W2:
                            ValidateRebet();
                            //To withdraw the last bet
                            foreach (KeyValuePair<string, int> bet in seatBetDict)
                            {
                                totalBet += bet.Value;
                                seatToWithDrawOldBet.Add(bet.Key);
                            }
                            //Remove the chips from seats
                            foreach (string seat in seatToWithDrawOldBet)
                            {

                                seatBetDict[seat] = 0;
                                UpdateChipsOnSeat(seat, 0);
                            }
                            balance += totalBet;
                            inPlay -= totalBet;
                            seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> bet in previousBet)
                            {
                                int i = bet.Value;
                                string s = bet.Key;
                                UpdateChipsOnSeat(s, i);
                                seatBetDict[s] = i;
                                newTotalBet += i;
                            }
                            balance -= newTotalBet;
                            inPlay += newTotalBet;
                            UpdateBalance(balance);
                            UpdatePlayForChips(inPlay);
                            break;
                        // DOUBLE_CHANCE uses the same seat-only withdraw and replay as TC1.
                        case GameUtil.GameType.DOUBLE_CHANCE:
                            {
                                //To withdraw the last bet
                                foreach (KeyValuePair<string, int> bet in seatBetDict)
                                {
                                    totalBet += bet.Value;
                                    seatToWithDrawOldBet.Add(bet.Key);
                                }
                                //Remove the chips from seats
                                foreach (string seat in seatToWithDrawOldBet)
                                {

                                    seatBetDict[seat] = 0;
                                    UpdateChipsOnSeat(seat, 0);
                                }
                                balance += totalBet;
                                inPlay -= totalBet;
                                seatBetDict.Clear();
                                foreach (KeyValuePair<string, int> bet in previousBet)
                                {
                                    int i = bet.Value;
                                    string s = bet.Key;
                                    UpdateChipsOnSeat(s, i);
                                    seatBetDict[s] = i;
                                    newTotalBet += i;
                                }
                                balance -= newTotalBet;
                                inPlay += newTotalBet;
                                UpdateBalance(balance);
                                UpdatePlayForChips(inPlay);
                            }
                            break;
                        // The group games withdraw group bets as well as seat bets, then replay
                        // both previousBet and previousGroupBet.
                        case GameUtil.GameType.GameJJ1:
                            ValidateRebet();
                            foreach (KeyValuePair<string, int> bet in seatBetDict)
                            {
                                totalBet += bet.Value;
                                seatToWithDrawOldBet.Add(bet.Key);
                            }
                            //Remove the chips from seats
                            foreach (string seat in seatToWithDrawOldBet)
                            {

                                seatBetDict[seat] = 0;
                                UpdateChipsOnSeat(seat, 0);
                            }
                            // Group keys are collected apart from the seat keys, so each
                            // dictionary can be zeroed without changing it during its own
                            // enumeration.
                            groupToWithDrawOldBet = new List<string>();
                            foreach (KeyValuePair<string, int> bet in groupBetDict)
                            {
                                totalBet += bet.Value;
                                groupToWithDrawOldBet.Add(bet.Key);
                            }
                            //Remove the chips from seats
                            foreach (string seat in groupToWithDrawOldBet)
                            {

                                // Group entries are set to zero but groupBetDict is not cleared. A
                                // group missing from previousGroupBet keeps its key at zero after
                                // the rebet.
                                groupBetDict[seat] = 0;
                                // Group keys are object names, and they are passed to
                                // UpdateChipsOnSeat just like seat names.
                                UpdateChipsOnSeat(seat, 0);
                            }
                            balance += totalBet;
                            inPlay -= totalBet;
                            // Only seatBetDict is cleared here. The group replay below overwrites
                            // just the keys that the snapshot holds.
                            seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> bet in previousBet)
                            {
                                int i = bet.Value;
                                string s = bet.Key;
                                UpdateChipsOnSeat(s, i);
                                seatBetDict[s] = i;
                                newTotalBet += i;
                            }
                            // Saved group amounts are drawn on the group objects and added to the
                            // charged total together with the seat amounts.
                            foreach (KeyValuePair<string, int> bet in previousGroupBet)
                            {
                                int i = bet.Value;
                                string s = bet.Key;
                                UpdateChipsOnSeat(s, i);
                                groupBetDict[s] = i;
                                newTotalBet += i;
                            }
                            balance -= newTotalBet;
                            inPlay += newTotalBet;
                            UpdateBalance(balance);
                            UpdatePlayForChips(inPlay);
                            break;
                        // Game16C and Game52C share the GameJJ1 withdraw and replay steps
                        // unchanged.
                        case GameUtil.GameType.Game16C:
                        case GameUtil.GameType.Game52C:
                            ValidateRebet();
                            foreach (KeyValuePair<string, int> bet in seatBetDict)
                            {
                                totalBet += bet.Value;
                                seatToWithDrawOldBet.Add(bet.Key);
                            }
                            //Remove the chips from seats
                            foreach (string seat in seatToWithDrawOldBet)
                            {

                                seatBetDict[seat] = 0;
                                UpdateChipsOnSeat(seat, 0);
                            }
                            groupToWithDrawOldBet = new List<string>();
                            foreach (KeyValuePair<string, int> bet in groupBetDict)
                            {
                                totalBet += bet.Value;
                                groupToWithDrawOldBet.Add(bet.Key);
                            }
                            //Remove the chips from seats
                            foreach (string seat in groupToWithDrawOldBet)
                            {

                                groupBetDict[seat] = 0;
                                UpdateChipsOnSeat(seat, 0);
                            }
                            balance += totalBet;
                            inPlay -= totalBet;
                            seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> bet in previousBet)
                            {
                                int i = bet.Value;
                                string s = bet.Key;
                                UpdateChipsOnSeat(s, i);
                                seatBetDict[s] = i;
                                newTotalBet += i;
                            }
                            foreach (KeyValuePair<string, int> bet in previousGroupBet)
                            {
                                int i = bet.Value;
                                string s = bet.Key;
                                UpdateChipsOnSeat(s, i);
                                groupBetDict[s] = i;
                                newTotalBet += i;
                            }
                            balance -= newTotalBet;
                            inPlay += newTotalBet;
                            UpdateBalance(balance);
                            UpdatePlayForChips(inPlay);
                            break;
                        // RT1 does not total the old bets itself. SendClearRequest refunds all of
                        // inPlay to balance and calls Clear(false) before the snapshot is applied.
                        case GameUtil.GameType.RT1:
                            ValidateRebet();
                            //Remove the chips from seats
                            SendClearRequest();
                            // The snapshot amounts are written over whatever state Clear(false)
                            // leaves in the two dictionaries.
                            foreach (KeyValuePair<string, int> bet in previousBet)
                            {
                                int i = bet.Value;
                                string s = bet.Key;
                                UpdateChipsOnSeat(s, i);
                                seatBetDict[s] = i;
                                newTotalBet += i;
                            }
                            foreach (KeyValuePair<string, int> bet in previousGroupBet)
                            {
                                int i = bet.Value;
                                string s = bet.Key;
                                UpdateChipsOnSeat(s, i);
                                groupBetDict[s] = i;
                                newTotalBet += i;
                            }
                            // inPlay was zeroed by the clear, so after this step it equals the
                            // snapshot total.
                            balance -= newTotalBet;
                            inPlay += newTotalBet;
                            UpdateBalance(balance);
                            UpdatePlayForChips(inPlay);
                            break;
                    }
                    // Repeat is turned off after any rebet that did not throw, including game
                    // types that have no case above.
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception ex)
                {
                    onError(ex);
                }
            }
        }
    }

    /// <summary>
    /// Takes every current bet off the table for the active game type, but only while playstatus is
    /// true. With betClr false, the chips in play go back to balance; with betClr true, inPlay is
    /// zeroed and balance is left as it is. Game types not listed here are not affected.
    /// </summary>
    public void SendClearRequest(bool betClr = false)
    {
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                if (playstatus)
                {
                    ISFSObject clear = new SFSObject();
                    clear.PutUtfString("cmd", "clear");
                    // The betClr path drops inPlay without a refund, so the balance shown stays
                    // the same.
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        // Example: balance 100 and inPlay 30 become balance 130 and inPlay 0.
                        balance = balance + inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    // Clear(false) runs after the money fields are updated, on both paths.
                    Clear(false);
                }

                break;
            case GameUtil.GameType.GameS2W1:
            case GameUtil.GameType.GameS2W2:
                if (playstatus)
                {
                    ISFSObject clear = new SFSObject();
                    clear.PutUtfString("cmd", "clear");
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance = balance + inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    Clear(false);

                }
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                if (playstatus)
                {
                    ISFSObject clear = new SFSObject();
                    clear.PutUtfString("cmd", "clear");
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance = balance + inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    Clear(false);
                }

                break;
            case GameUtil.GameType.GameJJ1:
                if (playstatus)
                {
                    ISFSObject clear = new SFSObject();
                    clear.PutUtfString("cmd", "clear");
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance = balance + inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        // The group buttons on the GameJoker component are reset only on the
                        // refund path. A betClr clear leaves their values in place.
                        UIManager.Instance.game.GetComponent<GameJoker>().ClearGroupButtonValue();
                    }
                    Clear(false);
                }
                break;
            case GameUtil.GameType.Game16C:
                if (playstatus)
                {
                    ISFSObject clear = new SFSObject();
                    clear.PutUtfString("cmd", "clear");
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance = balance + inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        // Same reset as GameJJ1, but through the GameJoker16C component.
                        UIManager.Instance.game.GetComponent<GameJoker16C>().ClearGroupButtonValue();
                    }
                    Clear(false);
                }
                break;
            case GameUtil.GameType.Game52C:
                if (playstatus)
                {
                    ISFSObject clear = new SFSObject();
                    clear.PutUtfString("cmd", "clear");
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance = balance + inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        // Same reset again, through the Game52C component.
                        UIManager.Instance.game.GetComponent<Game52C>().ClearGroupButtonValue();
                    }
                    Clear(false);
                }
                break;
            case GameUtil.GameType.RT1:
                if (playstatus)
                {
                    ISFSObject clear = new SFSObject();
                    clear.PutUtfString("cmd", "clear");
                    if (betClr)
                    {
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    else
                    {
                        balance = balance + inPlay;
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                    }
                    Clear(false);
                }
                break;
        }
    }

    /// <summary>
    /// Takes back the last chip placed on one seat or group, chosen by Group. The amount is always
    /// returned to balance and removed from inPlay. The dictionary and the UI are changed only when
    /// lastBet is positive.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        SFSObject cData = new SFSObject();
        cData.PutText("seatno", seat);
        cData.PutInt("lastbet", lastBet);
        cData.PutUtfString("cmd", "clrsb");
        // The refund happens before the sign check, so a zero or negative lastBet still changes
        // balance and inPlay.
        balance += lastBet;
        inPlay -= lastBet;
        UpdateBalance(balance);
        UpdatePlayForChips(inPlay);
        if (lastBet > 0)
        {
            if (Group)
            {
                // The dictionary indexer throws KeyNotFoundException when the seat was never bet
                // on, so callers must only undo keys that exist.
                int amt = groupBetDict[seat];
                Debug.Log(amt + " netCHip" + seat + " " + groupBetDict[seat]);
                // Example: a group holding 50 with lastBet 10 is left with 40, and OnUndo receives
                // 40.
                amt -= lastBet;
                groupBetDict[seat] = amt;
                OnUndo(seat, amt);
            }
            else
            {
                // Seat undo follows the same steps as the group case, using seatBetDict.
                int amt = seatBetDict[seat];
                amt -= lastBet;
                seatBetDict[seat] = amt;
                OnUndo(seat, amt);
            }
        }
    }

    /// <summary>
    /// Places the currently selected chip on one seat. Validation runs before any state changes, so
    /// a rejected bet leaves balance, inPlay and seatBetDict as they were and reports through
    /// onError.
    /// </summary>
    public void SendBetRequest(string seat, Action<Exception> onError)
    {
        if (playstatus)
        {
            {
                try
                {
                    // curChip is read once, so the amount that is validated is the same amount
                    // that is charged.
                    int i = curChip;
                    //Validate the betting
                    ValidateSingleBet(i, seat, false);
                    // The chip moves from balance to inPlay before the seat total is updated.
                    inPlay += i;
                    balance -= i;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int amt = 0;
                    // A seat with no entry yet starts from zero, so the first bet creates its key.
                    if (seatBetDict.ContainsKey(seat))
                    {
                        amt = seatBetDict[seat];
                    }

                    // Example: curChip 25 on a seat that already holds 50 stores 75 and draws 75
                    // chips on it.
                    amt += i;
                    seatBetDict[seat] = amt;
                    UpdateChipsOnSeat(seat, amt);

                }
                catch (Exception ex)
                {
                    // The exception is logged before the callback, so it is recorded even if
                    // onError throws.
                    Debug.Log(ex.ToString());
                    onError(ex);
                }
            }
        }
    }
    /// <summary>
    /// Undoes several seat bets at once from an array of {bet, seat} objects. Each seat total is
    /// reduced by its amount, and the sum is moved from inPlay back to balance. Only the listed
    /// game types do anything; any other type leaves state unchanged.
    /// </summary>
    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        SFSObject cData = new SFSObject();

        // amt is shared across the switch sections and holds each seat's remaining total just
        // before OnUndo.
        int amt = 0;
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                // The array and the "clrmb" command are stored on cData, which is a local object.
                cData.PutSFSArray("undobets", betArray);
                cData.PutUtfString("cmd", "clrmb");
                int totalAmount = 0;
                // A null or empty array undoes nothing, but the balance display and the button
                // checks below still run with a total of zero.
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject x in betArray)
                    {
                        // Each entry must carry an int "bet" and a text "seat" whose seat already
                        // exists in seatBetDict, or the lookup throws.
                        int i = x.GetInt("bet");
                        string s = x.GetText("seat");
                        totalAmount += i;
                        // Example: a seat holding 30 with an entry of 10 stores 20, and OnUndo is
                        // called with 20.
                        amt = seatBetDict[s];
                        amt -= i;
                        seatBetDict[s] = amt;
                        OnUndo(s, amt);
                    }
                }
                // The refund covers the whole array, so two entries of 10 and 5 add 15 to balance.
                balance += totalAmount;
                inPlay -= totalAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                // The shared group-button info panel is refreshed after the seat totals change.
                GroupBtnScript.RefreshInfoUI();
                // The check uses the number of keys, not the amounts they hold, so a seat reduced
                // to zero still counts.
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                }
                break;
            case GameUtil.GameType.GameS2W1:
            case GameUtil.GameType.GameS2W2:
                cData.PutSFSArray("undobets", betArray);
                cData.PutUtfString("cmd", "clrmb");
                totalAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject x in betArray)
                    {
                        int i = x.GetInt("bet");
                        string s = x.GetText("seat");
                        totalAmount += i;
                        amt = seatBetDict[s];
                        amt -= i;
                        seatBetDict[s] = amt;
                        OnUndo(s, amt);
                    }
                }
                balance += totalAmount;
                inPlay -= totalAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                GroupBtnScript.RefreshInfoUI();
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    // S2W types also disable Remove when no seats remain, which the other types do
                    // not.
                    EnablePlayButton(ButtonType.REMOVE, false);
                }
                Debug.Log(seatBetDict.Count + " seatbet");
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                cData.PutSFSArray("undobets", betArray);
                cData.PutUtfString("cmd", "clrmb");
                totalAmount = 0;
                // amt is reset here before the loop, but each entry reads its own value anyway.
                amt = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject x in betArray)
                    {
                        int i = x.GetInt("bet");
                        string s = x.GetText("seat");
                        totalAmount += i;
                        amt = seatBetDict[s];
                        amt -= i;
                        seatBetDict[s] = amt;
                        OnUndo(s, amt);
                    }
                }
                balance += totalAmount;
                inPlay -= totalAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                GroupBtnScript.RefreshInfoUI();
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                }
                break;
            case GameUtil.GameType.GameJJ1:
                cData.PutSFSArray("undobets", betArray);
                cData.PutUtfString("cmd", "clrmb");
                totalAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject x in betArray)
                    {
                        int i = x.GetInt("bet");
                        string s = x.GetText("seat");
                        totalAmount += i;
                        amt = seatBetDict[s];
                        amt -= i;
                        seatBetDict[s] = amt;
                        OnUndo(s, amt);
                    }
                }
                balance += totalAmount;
                inPlay -= totalAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                // The group games refresh their group totals through the game component instead of
                // GroupBtnScript.
                UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                }
                break;
            case GameUtil.GameType.Game16C:
                cData.PutSFSArray("undobets", betArray);
                cData.PutUtfString("cmd", "clrmb");
                totalAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject x in betArray)
                    {
                        int i = x.GetInt("bet");
                        string s = x.GetText("seat");
                        totalAmount += i;
                        amt = seatBetDict[s];
                        amt -= i;
                        seatBetDict[s] = amt;
                        OnUndo(s, amt);
                    }
                }
                balance += totalAmount;
                inPlay -= totalAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                // Same refresh as GameJJ1, through the GameJoker16C component.
                UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                }
                break;
            case GameUtil.GameType.Game52C:
                cData.PutSFSArray("undobets", betArray);
                cData.PutUtfString("cmd", "clrmb");
                totalAmount = 0;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject x in betArray)
                    {
                        int i = x.GetInt("bet");
                        string s = x.GetText("seat");
                        totalAmount += i;
                        amt = seatBetDict[s];
                        amt -= i;
                        seatBetDict[s] = amt;
                        OnUndo(s, amt);
                    }
                }
                balance += totalAmount;
                inPlay -= totalAmount;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                // Same refresh again, through the Game52C component. RT1 has no case in this
                // switch, so for RT1 this method changes nothing.
                UIManager.Instance.game.GetComponent<Game52C>().UpdateTotalBalanceGroup();
                if (seatBetDict.Count <= 0)
                {
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                }
                break;

        }
    }

}
