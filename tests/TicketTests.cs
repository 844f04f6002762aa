using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

/// <summary>Tickets and printing (J18, J22-J26, J31) for both games. The cases of a room run in the order of
/// <see cref="Steps"/>, on one opened table: tickets of one round, then the claims after its draw. Printed
/// tickets are read back from the PDF printer's folder.</summary>
[Collection("server")]
[TestCaseOrderer("TicketTests+ByRoom", "Tests")]
public class TicketTests
{
    static readonly string[] Steps = { "J31_PrintSettingsAreKeptAcrossStarts", "J23_AutoClaimToggleIsSetByTheServer",
        "J18_BetSavesAndPrintsTheTicketWithItsBarcode", "RefusedBetShowsTicketNotSaved", "J25_CancelRefundsAndPrintsTheCancelTicket",
        "CurrentGameTicketCannotBeClaimedNorCancelledAfterStopBetting", "J22_ClaimByNumberAndFromHistoryPrintsClaimTickets",
        "LosingTicketClaimIsRefused", "J24_ClaimTodayClaimsAndPrintsOnlyPendingTickets", "J26_ReprintPrintsADuplicateCopy" };

    public class ByRoom : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase
        {
            var r = cases.OrderBy(c => Regex.Match(c.DisplayName, "room: \"(\\w+)\"").Groups[1].Value).ThenBy(c => Array.IndexOf(Steps, c.TestMethod.Method.Name)).ToList();
            System.IO.File.WriteAllLines("/tmp/i8order.txt", r.Select(c => c.DisplayName + " | " + c.GetType().Name));
            return r;
        }
    }

    static UIManager openedBy;
    static GameObject game;
    static List<int> round;   // this room's tickets for the claims: three on all ten single seats, then one on "11"
    static string roundGame;  // their game

    static readonly string PdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

    // The room's table; with open, betting open for a few seconds yet.
    static void Table(string room, bool open = true)
    {
        if (UIManager.Instance != openedBy || game == null || !game.activeInHierarchy || game.name != room)
        {
            Client.Login();
            Client.OpenGame(room);
            openedBy = UIManager.Instance;
            game = UIManager.Instance.game;
            round = null;
            Chip(10);
        }
        if (open) Assert.True(Client.Until(() => Gc.gameTime >= 6 && Gc.gameTime <= 13, 30), "betting open");
    }

    static GameUtil.GameCentre Gc { get { return game.GetComponent<GameUtil.GameCentre>(); } }
    static InfoPanel Info { get { return UIManager.Instance.infoPanel.GetComponent<InfoPanel>(); } }
    static int Balance { get { return GameController.Instance.balance; } }

    // A button of the table, as the scene's button calls it.
    static void Press(string handler) { Gc.GetType().GetMethod(handler, Type.EmptyTypes).Invoke(Gc, null); }

    static void Chip(int value)
    {
        HoverButton chip = Client.Find("chips").transform.Find(value.ToString()).GetComponent<HoverButton>();
        chip.chips = value;
        chip.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
    }

    // Stakes the seats and presses Bet; the saved ticket's id.
    static int Ticket(params string[] seats)
    {
        foreach (string s in seats) Client.Find(s).GetComponent<UISetup>().numberSelection();
        Press("BetBtnPressed");
        Assert.True(Client.Until(() => Status().StartsWith(Constants.TICKET_SAVED), 5), "ticket saved");
        return int.Parse(Status().Substring(Constants.TICKET_SAVED.Length));
    }

    static string[] AllSingles = Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray();

    static Text StatusText { get { return game.transform.Find("infoTextMsg").GetComponent<Text>(); } }
    static string Status() { return StatusText.text; }

    // Runs an action after clearing the status line; true when the status becomes msg.
    static bool Shows(string msg, Action act)
    {
        StatusText.text = "";
        act();
        return Client.Until(() => Status() == msg, 5);
    }

    // The ticket history, loaded anew (the info button, or the refresh after a claim or cancel).
    static void History(bool press = true)
    {
        if (press) Press("InfoBtnPressed");
        Assert.True(Client.Until(() => Info.historyViewBtn.interactable, 5), "history loaded");
    }

    // A history row clicked.
    static void Select(int ticket)
    {
        Info.transform.Find("gameHistoryCont/Child0/Child0/" + ticket).GetComponent<GameHistoryItem>().selectButton();
    }

    static string Row(int ticket, string column)
    {
        return Info.transform.Find("gameHistoryCont/Child0/Child0/" + ticket + "/" + column).GetComponent<Text>().text;
    }

    // The tickets printed while act runs and holding mark, as text (a ticket printed just before may land
    // too); barcodes gets their decoded barcodes.
    static string[] Printed(string mark, Action act, List<string> barcodes = null)
    {
        Directory.CreateDirectory(PdfDir);
        var before = new HashSet<string>(Directory.GetFiles(PdfDir));
        act();
        string[] files = null;
        Func<string[]> read = () => Directory.GetFiles(PdfDir, "*.pdf").Where(f => !before.Contains(f) && Tool("pdftotext", "\"" + f + "\" -").Contains(mark)).ToArray();
        Assert.True(Client.Until(() => (files = read()).Length > 0, 10), "printed");
        Client.Run(1);
        files = read();
        foreach (string f in files.Where(f => barcodes != null))
        {
            string png = Path.GetTempFileName();
            Tool("pdfimages", "-png \"" + f + "\" " + png);
            using (var bmp = new Bitmap(png + "-000.png")) barcodes.Add(new ZXing.BarcodeReader().Decode(bmp).Text);
        }
        return files.Select(f => Tool("pdftotext", "-layout \"" + f + "\" -")).ToArray();
    }

    static string Tool(string exe, string args)
    {
        var p = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true });
        string o = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return o;
    }

    // The claim tickets, placed once per table.
    static List<int> Round()
    {
        if (round != null) return round;
        Table(game.name);
        roundGame = GameController.Instance.spinID;
        return round = new List<int> { Ticket(AllSingles), Ticket(AllSingles), Ticket(AllSingles), Ticket("11") };
    }

    // Waits for their draw and the next game's reset.
    static void Drawn()
    {
        Assert.True(Client.Until(() => GameController.Instance.spinID != roundGame, 40), "drawn");
    }

    [Fact]
    public void J31_PrintSettingsAreKeptAcrossStarts()
    {
        Table("TC1", false);
        History();
        foreach (Toggle t in new[] { Info.claimPrintT, Info.cancelPrintT }) t.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        Info.ClaimPrint();
        Info.CancelPrint();
        Press("OnCloseInfoDialog");
        Client.OpenLogin();
        Assert.False(UIManager.Instance.claimPrint || UIManager.Instance.cancelPrint);
        Assert.True(UIManager.Instance.Print);
        PlayerPrefs.SetInt("NPLPGDcl", 1);
        PlayerPrefs.SetInt("NPLPGDccl", 1);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void J23_AutoClaimToggleIsSetByTheServer(string room)
    {
        Table(room, false);
        Toggle toggle = room == "TC1" ? game.GetComponent<Game>().autoClaimToggle : game.GetComponent<GameDC>().autoClaimToggle;
        foreach (bool on in new[] { true, false })
        {
            toggle.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            UIManager.Instance.AutoClaim();
            Assert.False(toggle.interactable);
            Assert.True(Client.Until(() => toggle.interactable, 5), "auto_claim reply");
            Assert.Equal(on, UIManager.Instance.autoClaim);
            Assert.Equal(on, toggle.isOn);
        }
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void J18_BetSavesAndPrintsTheTicketWithItsBarcode(string room)
    {
        Table(room);
        int balance = Balance, id = 0;
        var barcodes = new List<string>();
        string text = Printed("Total Point : 20", () => id = Ticket("5", "55"), barcodes).Single();
        Assert.Equal(balance - 20, Balance);
        Assert.Contains("Ticket ID: " + id, text);
        Assert.Contains("Total Point : 20", text);
        Assert.Contains("Game ID : 10" + room.Substring(0, 2), text);
        Assert.Contains("**Ticket not for sale**", text);
        Assert.Equal(id.ToString(), barcodes.Single());
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void RefusedBetShowsTicketNotSaved(string room)
    {
        Table(room, false);
        int balance = Balance;
        Assert.True(Shows(Constants.TICKET_SAVED_FAILED, () => Press("BetBtnPressed")), "bet_not_saved");   // nothing staged
        Assert.Equal(balance, Balance);
        var handler = typeof(GameController).GetMethod("OnExtensionResponse", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True(Shows(Constants.TICKET_SAVED_FAILED, () => handler.Invoke(GameController.Instance, new object[] { "bet_error", new SFSObject() })), "bet_error");
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void J25_CancelRefundsAndPrintsTheCancelTicket(string room)
    {
        Table(room);
        int id = Ticket("3"), balance = Balance;
        History();
        Select(id);
        string text = Printed("CANCEL TICKET", () => Assert.True(Shows("Ticket cancelled: " + id, Info.DeleteTicket), "cancelled")).Single();
        Assert.Equal(balance + 10, Balance);
        Assert.Contains("CANCEL TICKET", text);
        Assert.Contains("TICKET ID: " + id, text);
        History(false);
        Assert.Equal("CANCELLED", Row(id, "ClaimTxt"));
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void CurrentGameTicketCannotBeClaimedNorCancelledAfterStopBetting(string room)
    {
        Table(room);
        int id = Round()[0];
        Assert.True(Shows(Constants.INVALID_CLAIM, () => UIManager.Instance.ClaimTicket(id.ToString())), "refused by the server");
        Assert.True(Shows(Constants.INVALID_CLAIM, () => UIManager.Instance.ClaimTicket("")), "empty number");
        History();
        Select(id);
        Assert.True(Shows(Constants.LAST_SPIN_CANT_CLAIM, Info.ClaimTicket), "current game");
        Assert.True(Client.Until(() => Gc.gameTime <= 1, 20), "betting stopped");
        int balance = Balance;
        Assert.True(Shows(Constants.TICKET_CANCEL_FAILED, Info.DeleteTicket), "cancel refused");
        Assert.Equal(balance, Balance);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void J22_ClaimByNumberAndFromHistoryPrintsClaimTickets(string room)
    {
        Table(room, false);
        List<int> t = Round();
        Drawn();
        History();
        int balance = Balance;
        string text = Printed("CLAIM TICKET", () => Assert.True(Shows("Ticket claimed: " + t[0], () => UIManager.Instance.ClaimTicket(t[0].ToString())), "claimed")).Single();
        Assert.Contains("CLAIM TICKET", text);
        Assert.Contains("TICKET ID: " + t[0], text);
        Assert.Contains("CLAIM POINTS : 90", text);
        History(false);
        Select(t[1]);
        text = Printed("CLAIM TICKET", () => Assert.True(Shows("Ticket claimed: " + t[1], Info.ClaimTicket), "claimed")).Single();
        Assert.Contains("TICKET ID: " + t[1], text);
        Assert.Equal(balance + 180, Balance);
        History(false);
        Assert.Equal("DONE", Row(t[1], "ClaimTxt"));
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void LosingTicketClaimIsRefused(string room)
    {
        Table(room, false);
        int id = Round()[3], balance = Balance;
        Drawn();
        History();
        Select(id);
        Assert.True(Shows(Constants.INVALID_CLAIM, Info.ClaimTicket), "refused on the client");
        Assert.True(Shows(Constants.INVALID_CLAIM, () => UIManager.Instance.ClaimTicket(id.ToString())), "refused by the server");
        Assert.Equal(balance, Balance);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void J24_ClaimTodayClaimsAndPrintsOnlyPendingTickets(string room)
    {
        Table(room, false);
        List<int> t = Round();
        Drawn();
        History();
        int balance = Balance;
        string[] texts = Printed("CLAIM TICKET", Info.AllClaimTicket);
        Assert.True(Client.Until(() => Balance == balance + 90, 5), "balance");
        Assert.Contains("TICKET ID: " + t[2], texts.Single());
        History(false);
        Assert.Equal("DONE", Row(t[2], "ClaimTxt"));
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void J26_ReprintPrintsADuplicateCopy(string room)
    {
        Table(room, false);
        int id = Round()[3];
        Drawn();
        History();
        Select(id);
        var barcodes = new List<string>();
        string text = Printed("DUPLICATE COPY", Info.PrintTicket, barcodes).Single();
        Assert.Contains("Ticket ID: " + id, text);
        Assert.Contains("*DUPLICATE COPY*", text);
        Assert.Equal(id.ToString(), barcodes.Single());
    }
}
