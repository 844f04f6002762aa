using System;
using System.Collections.Generic;
using Galnevio;
using GameUtil;
using PrinterComponents;
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour, GameCentre
{
    // the random-bet button last used per section, shown as taken until its side is cleared
    private Dictionary<int, Button> randBetButtons = new Dictionary<int, Button>();

    /// <summary>
    /// Sets the table up for the room just joined, before its "init" arrives: empty bet books,
    /// empty history and the seat lists of the random bets.
    /// </summary>
    public void Init(string roomID)
    {
        Debug.Log("Init: " + roomID);
        seatBetDict = new Dictionary<string, int>();
        groupBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();
        previousGroupBet = new Dictionary<string, int>();
        spinHistoryDict.Clear();
        InitSlotInfo();
        inPlay = 0;
        tripleBetTabIndex = 0;
        playstatus = false;
        gameStarted = false;
    }

    /// <summary>
    /// Fills the seat names of the random-bet sections: 1 = "0".."9", 2 = "00".."99",
    /// 3 = "000".."999" (read per triple tab, 100 at a time).
    /// </summary>
    public void InitSlotInfo()
    {
        section1Slots.Clear();
        section2Slots.Clear();
        section3Slots.Clear();
        for (int i = 0; i < 1000; i++)
        {
            if (i < 10)
            {
                section1Slots.Add(i.ToString());
            }
            if (i < 100)
            {
                section2Slots.Add(i.ToString("D2"));
            }
            section3Slots.Add(i.ToString("D3"));
        }
    }

    /// <summary>
    /// Stops the round on this side (lag or server stop): countdown, result sequence and timers.
    /// </summary>
    public void StopGame()
    {
        StopAllCoroutines();
        CancelInvoke();
        gameStarted = false;
        playstatus = false;
    }

    /// <summary>
    /// Takes every unsent chip off the table.
    /// </summary>
    public void ClearGame()
    {
        if (seatBetDict != null)
        {
            Clear(false);
            groupBetDict.Clear();
        }
        inPlay = 0;
        UpdatePlayForChips(inPlay);
    }

    public void UpdateDrawTime(string drawTime)
    {
        txtDrawTime.text = drawTime;
    }

    public void SwitchDoubleBtn(bool enable)
    {
        EnablePlayButton(ButtonType.DOUBLE, enable);
    }

    /// <summary>
    /// Error callback of the bet requests: the known refusals become a status message.
    /// </summary>
    public void OnError(Exception e)
    {
        if (e is NotEnoughCoinsException)
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
        else if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }
        else
        {
            Debug.Log("Bet error: " + e.Message);
        }
    }

    /// <summary>
    /// The seat object of a seat name; three-digit seats live on their triple tab.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        if (seatNo.Length == Constants.THREE_DIGITS)
        {
            GameObject tab = rightPanel.GetComponent<tripleNumberPanelSwitch>().GetTabById(Convert.ToInt32(seatNo.Substring(0, 1)));
            return tab.transform.Find("InnerFrame/" + seatNo).gameObject;
        }
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// A random-bet button: randomChip random seats of the section get the current chip. The
    /// button stays taken until the section is cleared or another of its buttons is used.
    /// </summary>
    public void RandBet(int section, int randomChip, Button button)
    {
        if (!playstatus)
        {
            return;
        }
        RandomBet result = GenRandomBet(section, randomChip, OnError);
        if (result == RandomBet.NONE)
        {
            return;
        }
        if (result == RandomBet.PARTIAL)
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }
        ReleaseRandBetButton(section);
        button.interactable = false;
        randBetButtons[section] = button;
    }

    // left board: single and double seats (sections 1, 2)
    public void OnClearLeftRandom()
    {
        ReleaseRandBetButton(1);
        ReleaseRandBetButton(2);
    }

    // right board: triple seats (section 3)
    public void OnClearRightRandom()
    {
        ReleaseRandBetButton(3);
    }

    void ReleaseRandBetButton(int section)
    {
        Button b;
        if (randBetButtons.TryGetValue(section, out b))
        {
            if (b != null)
            {
                b.interactable = true;
            }
            randBetButtons.Remove(section);
        }
    }

    // server replies

    public void UpdateBetResponse(int bal, int betInplay)
    {
        // inPlay is left alone: it holds only the unsent chips that are refunded at 5 seconds.
        balance = bal;
        UpdateBalance(balance);
        UpdatePlayForChips(betInplay);
    }

    public void UpdateBetErrorResponse()
    {
        UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
    }

    public void UpdateBetNotSavedResponse(int bal)
    {
        UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
        balance = bal;
        UpdateBalance(balance);
    }

    // betting closed by the server
    public void UpdateStopBettingResponse()
    {
        DisableUI(true);
    }

    public void UpdateAdjustPointResponse(int bal)
    {
        balance = bal;
        UpdateBalance(balance);
    }

    public void UpdateTransferPointResponse(int bal)
    {
        balance = bal;
        UpdateBalance(balance);
    }

    public void UpdateAutoClaimResponse(bool autoC)
    {
        // Same as in init: the toggle is disabled while isOn takes the server value.
        autoClaimToggle.enabled = false;
        autoClaimToggle.isOn = autoC;
        autoClaimToggle.enabled = true;
        autoClaimToggle.interactable = true;
    }

    /// <summary>
    /// A ticketID of "0" means the claim was refused.
    /// </summary>
    public void UpdateClaimTicketResponse(string ticketID, int bal)
    {
        if (ticketID == "0")
        {
            UpdateStatusMsg(Constants.INVALID_CLAIM);
            return;
        }
        UpdateStatusMsg("Ticket claimed: " + ticketID);
        balance = bal;
        UpdateBalance(balance);
        if (UIManager.Instance.claimPrint)
        {
            PrintTicket(ticketID, PrintType.CLAIM);
        }
    }

    public void UpdateClaimTodayTicketResponse(int bal)
    {
        balance = bal;
        UpdateBalance(balance);
        if (UIManager.Instance.claimPrint)
        {
            GameController.Instance.PrintAllTickets(PrintType.ALL_CLAIM);
        }
    }

    public void UpdateNotClaimedResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj)
    {
        UpdateStatusMsg(Constants.INVALID_CLAIM);
    }

    /// <summary>
    /// A tid of "0" means the cancel was refused.
    /// </summary>
    public void UpdateDeleteResponse(string tid, int bal)
    {
        if (tid == "0")
        {
            UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
            return;
        }
        UpdateStatusMsg("Ticket cancelled: " + tid);
        balance = bal;
        UpdateBalance(balance);
        if (UIManager.Instance.cancelPrint)
        {
            PrintTicket(tid, PrintType.CANCEL);
        }
    }

    // prints the loaded history entry of a ticket
    void PrintTicket(string ticketID, PrintType printType)
    {
        foreach (GameHistory h in GameController.Instance.gameHistory)
        {
            if (h.ticketId.ToString() == ticketID)
            {
                UIManager.Instance.printJob.CreateData(h, printType, 0);
            }
        }
    }
}
