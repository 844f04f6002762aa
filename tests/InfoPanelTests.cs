/*
 * Drives the info panel of a running table end to end against the server. Each case logs in, opens
 * a room and presses the same public handlers the scene's buttons call, then reads the UI text
 * back. PlaceTicket stakes a ticket and returns its id, and OpenHistory reloads the ticket
 * history. The Rows and Txt helpers walk the list containers' fixed child layout. The cases cover
 * the ticket history and its details, the request URLs, failed requests, the result history, the
 * rules and pay tabs, and the report and its printed PDF, which PrintedReport polls for on disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Galnevio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("server")]
public class InfoPanelTests
{
    /// <summary>
    /// The table component is returned as MonoBehaviour, so Press and Txt reflect over its runtime
    /// type and reach the handlers and fields of whichever room's component is loaded.
    /// </summary>
    static MonoBehaviour Game => UIManager.Instance.game.GetComponents<MonoBehaviour>().First(c => c is GameUtil.GameCentre);
    static InfoPanel Panel => UIManager.Instance.infoPanel.GetComponent<InfoPanel>();
    static void Press(string button) { Game.GetType().GetMethod(button, Type.EmptyTypes).Invoke(Game, null); }
    static Text Txt(string field) { return (Text)Game.GetType().GetField(field).GetValue(Game); }
    /// <summary>
    /// List rows sit two levels down, under the container's first child's first child, so any
    /// container passed here must keep that layout.
    /// </summary>
    static Transform Rows(GameObject container) { return container.transform.GetChild(0).GetChild(0); }
    static string Txt(Transform row, string child) { return row.Find(child).GetComponent<Text>().text; }

    static void Open(string room)
    {
        Client.Login();
        Client.OpenGame(room);
        // The round counts down, so a time above 8 leaves room to place a bet before betting
        // closes; the wait gives up after the limit of 25.
        Assert.True(Client.Until(() => ((GameUtil.GameCentre)Game).gameTime > 8, 25), "betting open");
    }

    /// <summary>Stakes 10 on seats 5 and 45 as the chip and seat buttons do; returns the saved ticket's id.</summary>
    static int PlaceTicket(string room)
    {
        // Each seat is staked at the selected chip, so seats 5 and 45 at 10 each make the ticket
        // total of 20 checked in the history row.
        Open(room);
        Client.Get<HoverButton>("Canvas/" + room + "/chips/chip10").SelectChip(10);
        Client.Get<UISetup>("5").numberSelection();
        Client.Get<UISetup>("45").numberSelection();
        Press("BetBtnPressed");
        Text msg = Txt("infoTextMsg");
        Assert.True(Client.Until(() => msg.text.StartsWith(Constants.TICKET_SAVED)), "ticket saved");
        // The id is the text after the saved prefix, so a message of the prefix followed by 123
        // returns 123.
        return int.Parse(msg.text.Substring(Constants.TICKET_SAVED.Length));
    }

    static void OpenHistory()
    {
        Press("InfoBtnPressed");
        // The view button becomes interactable again only once the history reply is handled, so
        // waiting on it also waits for the rows.
        Assert.True(Client.Until(() => Panel.historyViewBtn.interactable), "history loaded");
    }

    [Theory]
    [InlineData("TC1")]
    [InlineData("DC1")]
    public void TicketHistoryShowsPlacedTicketAndItsDetails(string room)
    {
        int id = PlaceTicket(room);
        OpenHistory();
        Transform row = Rows(Panel.gameHistoryCont).Find(id.ToString());
        Assert.Equal(id.ToString(), Txt(row, "TicketID"));
        Assert.Equal("20", Txt(row, "BetTxt"));
        string spinID = GameController.Instance.spinID;
        // TC1 shows the spin id with "TC" inserted at its middle: a spin id of 1020 gives 10TC20,
        // and an odd length of 123 gives 1TC23. DC1 shows the spin id unchanged.
        Assert.Equal(room == "TC1" ? spinID.Insert(spinID.Length / 2, "TC") : spinID, Txt(row, "GameIdTxt"));
        Assert.Equal("", Txt(row, "ClaimTxt")); // the current game's ticket is not drawn yet
        Panel.DetailsPressed(); // no ticket selected yet: no details
        Assert.False(Panel.betDetailsTab.activeSelf);

        // Selecting a ticket of the current, undrawn game allows cancelling but not claiming.
        row.GetComponent<GameHistoryItem>().selectButton();
        Assert.True(Panel.cancelButtonGH.interactable);
        Assert.False(Panel.claimButtonGH.interactable);
        Panel.DetailsPressed();
        Transform details = Rows(Panel.betDetailsConstant);
        // The details list has one row per staked seat, labelled by bet kind, and the second row's
        // Child1 holds that seat's stake.
        Assert.Equal(new[] { "Single : 5", "Double : 45" }, Enumerable.Range(0, details.childCount).Select(i => Txt(details.GetChild(i), "Child0")));
        Assert.Equal("10", Txt(details.GetChild(1), "Child1"));

        // the offset reaches the server: the page past the first ticket does not list it
        Panel.currentOffset = 1;
        // Reloading after the offset change sends a fresh request, so an empty list shows that the
        // server skipped the one ticket.
        OpenHistory();
        Assert.Equal(0, Rows(Panel.gameHistoryCont).childCount);
    }

    [Fact]
    public void HistoryRules()
    {
        Open("TC1");
        // the history URLs carry offset as a parameter of its own, not glued to time
        var log = new StringWriter();
        // Console output is captured so that the request URLs logged by the client can be counted.
        // The writer is synchronized in case the log is written from another thread, and the
        // finally block puts stdout back.
        TextWriter stdout = Console.Out;
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            OpenHistory();
            Panel.viewResultPressed(true);
            Assert.True(Client.Until(() => Panel.historyViewBtn.interactable), "history by dates");
        }
        finally { Console.SetOut(stdout); }
        string[] urls = log.ToString().Split('\n').Where(l => l.Contains("printerGameResultREST/index")).ToArray();
        // One URL comes from the history load and one from the by-dates load, so any extra or
        // missing request changes this count.
        Assert.Equal(2, urls.Length);
        // The pattern is anchored at the end, so offset must follow a complete, digits-only time
        // value as its own parameter.
        Assert.All(urls, u => Assert.Matches(@"&time=\d+&offset=0$", u.Trim()));

        // a failed history or results request leaves the view buttons usable and the loading panels hidden
        string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
        Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.2");
        try
        {
            OpenHistory();
            Assert.False(Panel.gameHistoryLoadingPanel.activeSelf);
            Panel.OnResultPressed();
            Assert.True(Client.Until(() => Panel.resultViewBtn.interactable), "results failed");
            Assert.False(Panel.resultLoadingPanel.activeSelf);
        }
        finally { Environment.SetEnvironmentVariable("GAME_SERVER_HOST", host); }

        // the details list is sized by single, double and triple bets; a past winning unclaimed ticket may be claimed
        GameController.Instance.gameHistory.Add(new GameHistory("9", 30, 90, false, 7, new List<Bets> { new Bets("5", 10, 90) },
            new List<Bets> { new Bets("45", 10, 0) }, new List<Bets> { new Bets("345", 10, 0) }, "345", 1, "", "", false, 0.0, new List<GroupBets>(), false));
        // A bare object named 7 with a GameHistoryItem acts as the clicked row for the entry just
        // added with 7, with no list reload needed.
        new GameObject("7").AddComponent<GameHistoryItem>().selectButton();
        Assert.True(Panel.claimButtonGH.interactable);
        Assert.False(Panel.cancelButtonGH.interactable);
        Panel.DetailsPressed();
        // The added entry holds one single, one double and one triple bet, hence three rows.
        Assert.Equal(3, Rows(Panel.betDetailsConstant).childCount);
        // With three rows, the content height is 50 * 36 * 3 = 5400.
        Assert.Equal(50 * 36 * 3, Rows(Panel.betDetailsConstant).GetComponent<RectTransform>().sizeDelta.y);
    }

    [Theory]
    [InlineData("TC1")]
    [InlineData("DC1")]
    public void ResultHistoryListsDrawnNumbers(string room)
    {
        Client.Login();
        Client.OpenGame(room);
        Text drawn = Txt("Result");
        // A draw must have happened so that the result history has a newest entry to compare
        // against.
        Assert.True(Client.Until(() => drawn.text != "", 40), "a draw");
        Press("InfoBtnPressed");
        Panel.OnResultPressed();
        Assert.True(Client.Until(() => Panel.resultViewBtn.interactable), "results");
        Transform rows = Rows(Panel.resultCont);
        Assert.Equal(drawn.text, Txt(rows.GetChild(0), "Result"));
        // Every listed result is a three-digit number in TC1 and a two-digit number in DC1.
        Assert.All(Enumerable.Range(0, rows.childCount), i => Assert.Matches(room == "TC1" ? "^[0-9]{3}$" : "^[0-9]{2}$", Txt(rows.GetChild(i), "Result")));
        int today = rows.childCount;

        Panel.viewResultPressed(false); // the result calendar's date (today)
        Assert.True(Client.Until(() => Panel.resultViewBtn.interactable), "results by date");
        // The row count taken from the default load is compared with the by-date load for the
        // calendar's date, so both must cover the same day.
        Assert.Equal(today, Rows(Panel.resultCont).childCount);
        Assert.Equal(drawn.text, Txt(Rows(Panel.resultCont).GetChild(0), "Result"));
    }

    [Theory]
    [InlineData("TC1")]
    [InlineData("DC1")]
    public void RulesAndPayCheckTabs(string room)
    {
        Open(room);
        Client.Get<HoverButton>("Canvas/" + room + "/chips/chip10").SelectChip(10);
        Client.Get<UISetup>("5").numberSelection();
        Client.Get<UISetup>("45").numberSelection();
        // The seats are only staged and Bet is never pressed, so the pay tab reflects the staged
        // selection.
        Panel.OnRulesPressed();
        Assert.True(Panel.rulesTab.activeSelf);
        Panel.OnPayCheckPressed();
        Assert.True(Panel.payCheckTab.activeSelf && !Panel.rulesTab.activeSelf);
        Transform single = Rows(Panel.singlePaySlipCont).GetChild(0), dbl = Rows(Panel.doublePaySlipCont).GetChild(0);
        // Each pay-slip prize is the stake times the price for that bet kind: key 1 for the
        // single, key 2 for the double.
        Assert.Equal(new[] { "5", "10", (10 * GameController.Instance.betPriceMap[1]).ToString() }, new[] { Txt(single, "NumberTxt"), Txt(single, "BetTxt"), Txt(single, "PrizeTxt") });
        Assert.Equal(new[] { "45", "10", (10 * GameController.Instance.betPriceMap[2]).ToString() }, new[] { Txt(dbl, "NumberTxt"), Txt(dbl, "BetTxt"), Txt(dbl, "PrizeTxt") });
    }

    [Theory]
    [InlineData("TC1", true)]
    [InlineData("DC1", false)]
    public void ReportShowsAndPrintsGamesWithTotals(string room, bool fromGameHistory)
    {
        int id = PlaceTicket(room);
        OpenHistory();
        // Cancelled tickets are left out, so the expected sums count only tickets still in play.
        List<GameHistory> history = GameController.Instance.gameHistory.Where(h => !h.cancelled).ToList();
        string gameId = history.First(h => h.ticketId == id).gameId;
        // The flag picks the report's source: TC1 builds it from the game history, DC1 does not.
        UIManager.Instance.calculateReportFromGameHistory = fromGameHistory;
        // The start is set one second early so that a PDF stamped in the same second as the press
        // still counts as new.
        DateTime start = DateTime.Now.AddSeconds(-1);
        Report report = Panel.reportTab.GetComponent<Report>();
        Panel.OnReportPressed();
        Assert.True(Client.Until(() => report.totalPlayedTxt.text != ""), "report");

        LastGameHistory[] rows = Enumerable.Range(0, report.content.childCount).Select(i => report.content.GetChild(i).GetComponent<LastGameHistory>()).ToArray();
        LastGameHistory mine = rows.Single(r => r.spinTxt.text == gameId);
        // A report row totals the chips of every live ticket of its game, not just the one placed
        // here.
        Assert.Equal(history.Where(h => h.gameId == gameId).Sum(h => h.playedChips).ToString(), mine.betAmtTxt.text);
        Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d$", mine.timeTxt.text);
        int played = rows.Sum(r => int.Parse(r.betAmtTxt.text)), won = rows.Sum(r => int.Parse(r.winAmtTxt.text));
        // End points are played minus won. For example, 20 played and 0 won give 20, 0 and 20.
        Assert.Equal(new[] { played.ToString(), won.ToString(), (played - won).ToString() }, new[] { report.totalPlayedTxt.text, report.totalWonTxt.text, report.endPointsTxt.text });
        // Only the history-based report must match the history's own sum, because the other source
        // may cover other tickets.
        if (fromGameHistory) Assert.Equal(history.Sum(h => h.playedChips), played);

        string printed = PrintedReport(start);
        Assert.Contains("REPORT", printed);
        Assert.Contains(room + " " + gameId + " " + mine.betAmtTxt.text, printed);
        Assert.Contains("Total Played : " + played, printed);
        Assert.Contains("End Points : " + (played - won), printed);
        // SetData reformats the stamp month first with a four-digit year and keeps the clock time
        // as written.
        mine.SetData("Tue Jan 05 10:20:30 CET 2027", 0, 0, gameId); // a standard-time stamp
        Assert.Equal("01/05/2027 10:20:30", mine.timeTxt.text);
    }

    /// <summary>Text of the newest PDF the CUPS PDF printer wrote since the given time, once it is the report.</summary>
    static string PrintedReport(DateTime since)
    {
        string text = "";
        var dir = new DirectoryInfo(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF"));
        // The loop polls up to 30 times, each after half a second of game time, and stops as soon
        // as the text holds REPORT. If nothing arrives, an empty string is returned.
        for (int i = 0; i < 30 && !text.Contains("REPORT"); i++)
        {
            Client.Run(0.5);
            // The newest PDF written since the start is read on each pass, so a later file
            // replaces an earlier one that was not yet the report.
            FileInfo f = dir.GetFiles("*.pdf").Where(x => x.LastWriteTime >= since).OrderBy(x => x.LastWriteTime).LastOrDefault();
            if (f == null) continue;
            // The "-" argument makes pdftotext write to standard output, which is read before
            // waiting so the process can finish.
            var p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + f.FullName + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
        }
        // Runs of spaces and tabs collapse to one space, so the Contains checks on report lines do
        // not depend on the column padding.
        return System.Text.RegularExpressions.Regex.Replace(text, @"[ \t]+", " ");
    }
}
