/*
 * Places, prints, reprints, cancels and claims tickets in both rooms against the server, reading
 * printed tickets back from the PDF folder. Table must run first in every case because it sets the
 * static game object that Gc, StatusText and Press read. Ticket stages seats and returns the saved
 * id, and Shows clears the status line and waits for an exact message. History and Select reload
 * and click history rows. Printed snapshots the PDF folder, runs an action, then turns the new
 * matching files into text and can decode their barcodes. Drawn waits for the spin id to change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Tickets and printing for both games, each case on a fresh server and table.
/// Printed tickets are read back from the PDF printer's folder.</summary>
[Collection("server")]
public class TicketTests
{
    /// <summary>
    /// The table of the room opened last. It is set by Table and read by every helper below.
    /// </summary>
    static GameObject game;

    static readonly string PdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

    // The room's table, betting open (a fresh server's first round), chip 10 selected.
    static void Table(string room)
    {
        Client.Login();
        Client.OpenGame(room);
        game = UIManager.Instance.game;
        Chip(10);
        // Betting counts as open while the game time is at least 6. The wait gives up after the
        // limit of 30.
        Assert.True(Client.Until(() => Gc.gameTime >= 6, 30), "betting open");
    }

    static GameUtil.GameCentre Gc { get { return game.GetComponent<GameUtil.GameCentre>(); } }
    static InfoPanel Info { get { return UIManager.Instance.infoPanel.GetComponent<InfoPanel>(); } }
    static int Balance { get { return GameController.Instance.balance; } }

    // A button of the table, as the scene's button calls it.
    static void Press(string handler) { Gc.GetType().GetMethod(handler, Type.EmptyTypes).Invoke(Gc, null); }

    static void Chip(int value)
    {
        // Chip buttons are named by their value, so Chip(10) finds the child named 10 and clicks
        // it with the left button as a player would.
        HoverButton chip = Client.Find("chips").transform.Find(value.ToString()).GetComponent<HoverButton>();
        chip.chips = value;
        chip.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
    }

    // Stakes the seats and presses Bet; the saved ticket's id.
    static int Ticket(params string[] seats)
    {
        foreach (string s in seats) Client.Find(s).GetComponent<UISetup>().numberSelection();
        // The status is cleared first so that the wait cannot match the saved message of an
        // earlier ticket.
        StatusText.text = "";
        Press("BetBtnPressed");
        Assert.True(Client.Until(() => Status().StartsWith(Constants.TICKET_SAVED), 5), "ticket saved");
        return int.Parse(Status().Substring(Constants.TICKET_SAVED.Length));
    }

    /// <summary>
    /// The ten single seats, 0 to 9. At chip 10, a ticket on all of them stakes 100.
    /// </summary>
    static string[] AllSingles = Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray();

    static Text StatusText { get { return game.transform.Find("infoTextMsg").GetComponent<Text>(); } }
    static string Status() { return StatusText.text; }

    // Runs an action after clearing the status line; the status must become msg.
    static bool Shows(string msg, Action act)
    {
        StatusText.text = "";
        act();
        Assert.True(Client.Until(() => Status() == msg, 5), "status '" + Status() + "', not '" + msg + "'");
        return true;
    }

    // The ticket history, loaded anew (the info button, or the refresh after a claim or cancel).
    static void History(bool press = true)
    {
        // Passing false only waits, for the reloads that a claim or cancel starts without the info
        // button.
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
        // Files present before the action are never read, so only prints made by the action, or
        // landing during it, count.
        var before = new HashSet<string>(Directory.GetFiles(PdfDir));
        act();
        string[] files = null;
        Func<string[]> read = () => Directory.GetFiles(PdfDir, "*.pdf").Where(f => !before.Contains(f) && Tool("pdftotext", "\"" + f + "\" -").Contains(mark)).ToArray();
        Assert.True(Client.Until(() => (files = read()).Length > 0, 10), "printed");
        // After the first matching file, one more second lets later prints arrive. Callers then
        // use Single(), so a second matching ticket fails the case.
        Client.Run(1);
        files = read();
        // When no barcode list is passed, the filter yields nothing and no images are extracted.
        foreach (string f in files.Where(f => barcodes != null))
        {
            // The temp file name serves as the image prefix, and pdfimages writes the ticket's
            // first image as that prefix plus -000.png, which is decoded and then deleted with the
            // temp file.
            string png = Path.GetTempFileName();
            Tool("pdfimages", "-png \"" + f + "\" " + png);
            using (var bmp = new Bitmap(png + "-000.png")) barcodes.Add(new ZXing.BarcodeReader().Decode(bmp).Text);
            File.Delete(png);
            File.Delete(png + "-000.png");
        }
        // The returned text uses -layout, unlike the plain text used for matching, so that column
        // lines such as the point totals stay on one line.
        return files.Select(f => Tool("pdftotext", "-layout \"" + f + "\" -")).ToArray();
    }

    static string Tool(string exe, string args)
    {
        var p = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        string o = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return o;
    }

    // Waits for the draw of the current game and the next game's reset.
    static void Drawn()
    {
        // The next game is recognised by its new spin id. A wait of up to 30 covers the draw and
        // the reset.
        string gameId = GameController.Instance.spinID;
        Assert.True(Client.Until(() => GameController.Instance.spinID != gameId, 30), "drawn");
    }

    [Fact]
    public void PrintSettingsAreKeptAcrossStarts()
    {
        Table("TC1");
        History();
        // Both toggles are clicked and their handlers called, turning claim and cancel printing
        // off. Reopening the login then shows the choice was kept, while general printing stays
        // on.
        foreach (Toggle t in new[] { Info.claimPrintT, Info.cancelPrintT }) t.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        Info.ClaimPrint();
        Info.CancelPrint();
        Press("OnCloseInfoDialog");
        Client.OpenLogin();
        Assert.False(UIManager.Instance.claimPrint || UIManager.Instance.cancelPrint);
        Assert.True(UIManager.Instance.Print);
        // The two stored keys are set back to 1 so the cases that follow print their claim and
        // cancel tickets.
        PlayerPrefs.SetInt("NPLPGDcl", 1);
        PlayerPrefs.SetInt("NPLPGDccl", 1);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void AutoClaimToggleIsSetByTheServer(string room)
    {
        Table(room);
        Toggle toggle = room == "TC1" ? game.GetComponent<Game>().autoClaimToggle : game.GetComponent<GameDC>().autoClaimToggle;
        foreach (bool on in new[] { true, false })
        {
            // The first pass turns auto claim on and the second turns it off. Each time, the
            // toggle stays locked until the server's reply sets the state.
            toggle.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            UIManager.Instance.AutoClaim();
            Assert.False(toggle.interactable);
            Assert.True(Client.Until(() => toggle.interactable, 5), "auto_claim reply");
            Assert.Equal(on, UIManager.Instance.autoClaim);
            Assert.Equal(on, toggle.isOn);
        }
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void BetSavesAndPrintsTheTicketWithItsBarcode(string room)
    {
        Table(room);
        int balance = Balance, id = 0;
        var barcodes = new List<string>();
        // Seats 5 and 55 at chip 10 make 20 points. The one print that holds this total is read,
        // along with its barcode.
        string text = Printed("Total Point : 20", () => id = Ticket("5", "55"), barcodes).Single();
        Assert.Equal(balance - 20, Balance);
        Assert.Contains("Ticket ID: " + id, text);
        Assert.Contains("Game ID : 10" + room.Substring(0, 2), text);
        Assert.Contains("**Ticket not for sale**", text);
        Assert.Equal(id.ToString(), barcodes.Single());
        // refused: nothing staged (bet_not_saved), and a bet_error reply
        Assert.True(Shows(Constants.TICKET_SAVED_FAILED, () => Press("BetBtnPressed")), "bet_not_saved");
        Assert.Equal(balance - 20, Balance);
        var handler = typeof(GameController).GetMethod("OnExtensionResponse", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // The private response handler is called directly with a bet_error command, as the
        // connection would deliver it.
        Assert.True(Shows(Constants.TICKET_SAVED_FAILED, () => handler.Invoke(GameController.Instance, new object[] { "bet_error", new SFSObject() })), "bet_error");
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void CancelAndReprintPrintTheirTickets(string room)
    {
        Table(room);
        // The balance is read after the ticket on 3 is paid, so the cancel refund shows as exactly
        // 10.
        int id = Ticket("3"), balance = Balance;
        History();
        Select(id);
        var barcodes = new List<string>();
        string text = Printed("DUPLICATE COPY", Info.PrintTicket, barcodes).Single();
        Assert.Contains("Ticket ID: " + id, text);
        Assert.Equal(id.ToString(), barcodes.Single());
        text = Printed("CANCEL TICKET", () => Assert.True(Shows("Ticket cancelled: " + id, Info.DeleteTicket), "cancelled")).Single();
        Assert.Equal(balance + 10, Balance);
        Assert.Contains("TICKET ID: " + id, text);
        // The cancel reloads the history by itself, so the wait runs without pressing Info.
        History(false);
        Assert.Equal("CANCELLED", Row(id, "ClaimTxt"));
    }

    // Three tickets on all ten single seats (each wins 90) and one on "11" (loses): refusals before the draw,
    // then the claims by number, from a history row and of all today's tickets.
    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void ClaimsAfterTheDrawAndTheRefusals(string room)
    {
        Table(room);
        // The three all-singles tickets cost 100 each and each wins 90. The ticket on 11 loses.
        var t = new List<int> { Ticket(AllSingles), Ticket(AllSingles), Ticket(AllSingles), Ticket("11") };
        Assert.True(Shows(Constants.INVALID_CLAIM, () => UIManager.Instance.ClaimTicket("")), "empty number");
        Assert.True(Shows(Constants.INVALID_CLAIM, () => UIManager.Instance.ClaimTicket(t[0].ToString())), "not drawn: refused by the server");
        History();
        Select(t[0]);
        Assert.True(Shows(Constants.LAST_SPIN_CANT_CLAIM, Info.ClaimTicket), "current game");
        // Waiting until game time is at most 1 puts the next cancel after betting has stopped, so
        // the server refuses it.
        Assert.True(Client.Until(() => Gc.gameTime <= 1, 20), "betting stopped");
        int balance = Balance;
        Assert.True(Shows(Constants.TICKET_CANCEL_FAILED, Info.DeleteTicket), "cancel after stop_betting");
        Drawn();
        History();
        Assert.Equal(balance, Balance);
        Select(t[3]);
        Assert.True(Shows(Constants.INVALID_CLAIM, Info.ClaimTicket), "losing: refused on the client");
        Assert.True(Shows(Constants.INVALID_CLAIM, () => UIManager.Instance.ClaimTicket(t[3].ToString())), "losing: refused by the server");

        string text = Printed("CLAIM TICKET", () => Assert.True(Shows("Ticket claimed: " + t[0], () => UIManager.Instance.ClaimTicket(t[0].ToString())), "claimed")).Single();
        Assert.Contains("TICKET ID: " + t[0], text);
        Assert.Contains("CLAIM POINTS : 90", text);
        History(false);
        Select(t[1]);
        text = Printed("CLAIM TICKET", () => Assert.True(Shows("Ticket claimed: " + t[1], Info.ClaimTicket), "claimed")).Single();
        Assert.Contains("TICKET ID: " + t[1], text);
        // Two claims of 90 each raise the balance by 180 from its value before the draw.
        Assert.Equal(balance + 180, Balance);
        History(false);
        // Claim-all prints only the third ticket, because the first two are claimed already and
        // the fourth has no win. The balance reaches 270 above its start.
        text = Printed("CLAIM TICKET", Info.AllClaimTicket).Single();
        Assert.Contains("TICKET ID: " + t[2], text);
        Assert.Equal(balance + 270, Balance);
        History(false);
        Assert.Equal(new[] { "DONE", "DONE", "DONE", "NO WIN" }, t.Select(id => Row(id, "ClaimTxt")));
    }
}
