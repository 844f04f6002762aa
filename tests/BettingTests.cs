/*
 * xUnit theories run each betting scenario in both rooms, TC1 and DC1, through the Client harness:
 * log in, join the room, then run frames until a condition holds. The helpers act as the scene's
 * input would: they call click and hover handlers with a made-up PointerEventData, or call a
 * GameCentre handler by name. Results are read from GameCentre's seatBetDict, groupBetDict and
 * inPlay, the seat labels, the message text and GameController's balance. Every test must call
 * Table first, because the other helpers reach the table through the openedGame field that Table
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galnevio;
using GameUtil;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("server")]
public class BettingTests
{
    /// <summary>
    /// Set by each Table call and read by Press, Group, Msg and the random-bet lookups. Before
    /// Table runs it still points at the previous test's game.
    /// </summary>
    static GameObject openedGame;

    // The room's table, logged in anew, with betting open for a few seconds yet (a round's 12..7 s) and chip 10.
    static GameCentre Table(string room)
    {
        Client.Login();
        Client.OpenGame(room);
        openedGame = UIManager.Instance.game;
        GameCentre g = openedGame.GetComponent<GameCentre>();
        // gameTime counts down (the repeat test waits for it to reach 0). A value between 12 and 7
        // therefore leaves several seconds of betting for the test's clicks. The 30 s limit spans
        // more than two rounds of the fixture's 14 s.
        Assert.True(Client.Until(() => g.gameTime >= 7 && g.gameTime <= 12, 30), "betting open");
        // Every test starts with the 10 chip, so stakes are 10 unless a test picks another chip.
        Chip(10);
        return g;
    }

    // A table button's handler, as the scene's button calls it (Game/GameDC).
    static void Press(string handler)
    {
        GameCentre g = openedGame.GetComponent<GameCentre>();
        // The handler must be a public parameterless method on the runtime type, Game or GameDC.
        // Otherwise GetMethod returns null and the Invoke call throws.
        g.GetType().GetMethod(handler).Invoke(g, null);
    }

    static PointerEventData Pointer(PointerEventData.InputButton b) { return new PointerEventData(EventSystem.current) { button = b }; }

    // A row or column button of a board ("row<section>_<digit>" / "col<section>_<digit>"), clicked.
    static GroupBtnScript Group(string name, PointerEventData.InputButton b = PointerEventData.InputButton.Left)
    {
        GroupBtnScript button = openedGame.transform.Find(name).GetComponent<GroupBtnScript>();
        button.OnPointerClick(Pointer(b));
        return button;
    }

    // A chip of the chip bar (the chip's value is its inspector value), clicked.
    static HoverButton Chip(int value)
    {
        HoverButton chip = Client.Find("chips").transform.Find(value.ToString()).GetComponent<HoverButton>();
        // The amount is written onto the chip before the click, so the selected stake is value
        // whatever the chip held.
        chip.chips = value;
        chip.OnPointerClick(Pointer(PointerEventData.InputButton.Left));
        return chip;
    }

    // A seat; triple seats sit on the right panel's tab of their first digit.
    static UISetup Seat(string seat)
    {
        // A three-character seat is looked up by its first digit, e.g. "123" becomes
        // RightPanel/Tab1/InnerFrame/123.
        if (seat.Length == 3) return Client.Find("RightPanel").transform.Find("Tab" + seat[0] + "/InnerFrame/" + seat).GetComponent<UISetup>();
        return Client.Find(seat).GetComponent<UISetup>();
    }

    /// <summary>
    /// The first child's label shows the seat's stake, or the seat name once nothing is staked
    /// (e.g. "05" after the last undo).
    /// </summary>
    static string SeatText(string seat) { return Seat(seat).transform.GetChild(0).GetComponent<Text>().text; }

    static string Msg() { return openedGame.transform.Find("txtMsg").GetComponent<Text>().text; }

    static int Balance { get { return GameController.Instance.balance; } }

    static void Tab(int tab) { Client.Get<tripleNumberPanelSwitch>("RightPanel").Switch(tab); }

    static Button RandomButton(int section, int seats) { return openedGame.transform.Find("randBet" + section + "_" + seats).GetComponent<Button>(); }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void ChipClickSelectsTheChip(string room)
    {
        GameCentre g = Table(room);
        HoverButton fifty = Chip(50);
        HoverButton ten = Chip(10);
        Assert.Equal(10, g.curChip);
        Assert.True(ten.selected);
        Assert.False(fifty.selected);
        // TC1 marks the chosen chip by scaling it to 1.2, while DC1 turns on a separate highlight
        // object.
        if (room == "TC1") Assert.Equal(1.2f, ten.transform.localScale.x);
        else Assert.True(openedGame.GetComponent<GameDC>().chipHighLight.activeSelf);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void SeatBetStakesTheChip(string room)
    {
        GameCentre g = Table(room);
        int before = Balance;
        Chip(50);
        Seat("5").numberSelection();
        Seat("05").numberSelection();
        Seat("05").numberSelection();
        // "5" and "05" are separate seats: 50 on one plus 2×50 on the other gives 150 in play.
        Assert.Equal(50, g.seatBetDict["5"]);
        Assert.Equal(100, g.seatBetDict["05"]);
        Assert.Equal("100", SeatText("05"));
        Assert.Equal(150, g.inPlay);
        Assert.Equal(before - 150, Balance);
        Assert.Equal(new[] { 50, 50 }, Seat("05").betHistory);
        // hover: stake and payout
        Seat("05").OnPointerEnter(Pointer(PointerEventData.InputButton.Left));
        // The hover payout is the stake times betPriceMap[2], the entry read here for this
        // two-character seat: 100 × that price.
        Assert.Equal((100 * GameController.Instance.betPriceMap[2]).ToString(), UIManager.Instance.betSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text);
        Seat("05").OnPointerExit(Pointer(PointerEventData.InputButton.Left));
        if (room == "TC1")
        {
            Tab(1);
            Seat("123").numberSelection();
            Assert.Equal("50", SeatText("123"));
            // Staking a triple marks its tab header, here tab 1, as BET.
            Assert.Equal(tripleNumberPanelSwitch.TabState.BET, Client.Get<tripleNumberPanelSwitch>("RightPanel").tripleBetTabHeader[1].GetComponent<Tab>().tabState);
        }
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void RowAndColumnStakeTenSeatsAndUndoAsASet(string room)
    {
        GameCentre g = Table(room);
        int before = Balance;
        Group("row2_3");
        GroupBtnScript column = Group("col2_3");
        // row2_3 stakes seats 30–39 and col2_3 stakes 03–93. The two overlap only at 33, which
        // gets 20, so 20 chips of 10 cost 200.
        Assert.All(Enumerable.Range(30, 10).Where(s => s != 33), s => Assert.Equal(10, g.seatBetDict[s.ToString()]));
        Assert.Equal(20, g.seatBetDict["33"]);
        Assert.Equal(10, g.seatBetDict["93"]);
        Assert.Equal(before - 200, Balance);
        // The column's label sums its ten seats: nine at 10 plus 33 at 20 makes 110.
        Assert.Equal("110", column.infoTxt.text);
        // right click takes the row's set back, the column's stays
        Group("row2_3", PointerEventData.InputButton.Right);
        // Right click removes only the row's ten chips. 33 falls back to the column's 10, and 100
        // is refunded.
        Assert.False(g.seatBetDict.ContainsKey("35"));
        Assert.Equal(10, g.seatBetDict["33"]);
        Assert.Equal(before - 100, Balance);
        Assert.Equal(100, g.inPlay);
        if (room == "TC1")
        {
            Tab(1);
            Group("row3_2");
            // On tab 1, row3_2 covers the triples 120–129.
            Assert.Equal(10, g.seatBetDict["129"]);
            Assert.Equal("10", SeatText("120"));
        }
        // a cleared table leaves no set to take back
        Press("ClearBtnPressed");
        // Clear drops the kept sets too, so this right click changes nothing and the balance stays
        // at its starting value.
        Group("col2_3", PointerEventData.InputButton.Right);
        Assert.Equal(before, Balance);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void RandomBetStakesRandomSeatsOfTheSection(string room)
    {
        GameCentre g = Table(room);
        int before = Balance;
        Button five = RandomButton(2, 5);
        five.OnPointerClick(Pointer(PointerEventData.InputButton.Left));
        // Five two-character seats get 10 each, and the button stays disabled while its random bet
        // stands.
        Assert.Equal(5, g.seatBetDict.Count(kv => kv.Key.Length == 2 && kv.Value == 10));
        Assert.False(five.interactable);
        // another random bet of the section replaces the first
        RandomButton(2, 10).OnPointerClick(Pointer(PointerEventData.InputButton.Left));
        // The ten-seat bet replaces the five-seat one, so only 100 is spent, not 150, and the five
        // button is enabled again.
        Assert.Equal(10, g.seatBetDict.Count);
        Assert.Equal(before - 100, Balance);
        Assert.True(five.interactable);
        if (room == "TC1")
        {
            Tab(2);
            RandomButton(3, 5).OnPointerClick(Pointer(PointerEventData.InputButton.Left));
            // On tab 2 the section-3 random bet picks triples whose first digit is 2.
            Assert.Equal(5, g.seatBetDict.Keys.Count(s => s.Length == 3 && s[0] == '2'));
        }
        Press("ClearBtnPressed");
        // Clear also enables the random buttons again.
        Assert.True(RandomButton(2, 10).interactable);
        Assert.Empty(g.seatBetDict);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void DoubleDoublesEveryBet(string room)
    {
        GameCentre g = Table(room);
        int before = Balance;
        Seat("5").numberSelection();
        Chip(50);
        Seat("05").numberSelection();
        Press("DoubleBtnPressed");
        // Double stakes each seat again at its current amount: 10 becomes 20 and 50 becomes 100,
        // so 120 is in play.
        Assert.Equal(20, g.seatBetDict["5"]);
        Assert.Equal(100, g.seatBetDict["05"]);
        Assert.Equal("100", SeatText("05"));
        Assert.Equal(before - 120, Balance);
        Assert.Equal(120, g.inPlay);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void RepeatRestakesThePreviousTicket(string room)
    {
        GameCentre g = Table(room);
        Chip(50);
        Seat("5").numberSelection();
        Seat("05").numberSelection();
        Press("BetBtnPressed");
        Assert.True(Client.Until(() => Msg().StartsWith(Constants.TICKET_SAVED)), "ticket saved");
        // A saved ticket empties the table, and the balance read next is what the repeat is
        // measured from.
        Assert.Empty(g.seatBetDict);
        int afterTicket = Balance;
        Chip(10);
        Seat("7").numberSelection();
        Group("row2_3");
        Press("RepeatBtnPressed");
        // the row's set went with the table it replaced
        Group("row2_3", PointerEventData.InputButton.Right);
        // Repeat swaps the current table (7 and the row) for the previous ticket. The balance goes
        // 10 + 100 down, then 110 refunded, then 100 restaked, so it ends at afterTicket − 100.
        Assert.Equal(new Dictionary<string, int> { { "5", 50 }, { "05", 50 } }, g.seatBetDict);
        Assert.Equal("7", SeatText("7"));
        Assert.Equal(afterTicket - 100, Balance);
        // the ticket's round is drawn before the next test opens a table with nothing in play
        Assert.True(Client.Until(() => g.gameTime <= 0, 15));
        Client.Run(1.5);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void RightClickUndoesTheLastChip(string room)
    {
        GameCentre g = Table(room);
        int before = Balance;
        Seat("05").numberSelection();
        Chip(50);
        Seat("05").numberSelection();
        // Right click takes back only the last chip: 10 + 50 becomes 10, then nothing, and the
        // label returns to the seat name.
        Seat("05").OnPointerClick(Pointer(PointerEventData.InputButton.Right));
        Assert.Equal(10, g.seatBetDict["05"]);
        Assert.Equal("10", SeatText("05"));
        Assert.Equal(before - 10, Balance);
        Seat("05").OnPointerClick(Pointer(PointerEventData.InputButton.Right));
        Assert.False(g.seatBetDict.ContainsKey("05"));
        Assert.Equal("05", SeatText("05"));
        Assert.Equal(before, Balance);
        Assert.Equal(0, g.inPlay);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void ClearRefundsEverything(string room)
    {
        GameCentre g = Table(room);
        int before = Balance;
        Seat("5").numberSelection();
        Seat("05").numberSelection();
        Press("ClearBtnPressed");
        Assert.Empty(g.seatBetDict);
        Assert.Equal(0, g.inPlay);
        Assert.Equal(before, Balance);
        Assert.Equal("5", SeatText("5"));
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void OverTheBalanceIsRefusedWithInsufficientBalance(string room)
    {
        GameCentre g = Table(room);
        int before = Balance;
        // A chip worth 10 more than the balance cannot be staked even once.
        Chip(before + 10);
        Seat("5").numberSelection();
        Assert.False(g.seatBetDict.ContainsKey("5"));
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Msg());
        if (room == "TC1") Assert.Equal("INSUFFICIENT BALANCE", UIManager.Instance.insuffBalanceBox.transform.GetChild(0).GetComponent<Text>().text);
        // a row needs ten chips: refused, nothing staked and no set kept
        openedGame.transform.Find("txtMsg").GetComponent<Text>().text = "";
        // Ten chips of before/10 + 10 exceed the balance by 100, so the whole row is refused, not
        // just some seats.
        Chip(before / 10 + 10);
        Group("row2_4");
        Assert.Equal(Constants.NOT_ENOUGH_POINTS, Msg());
        Assert.Empty(g.seatBetDict);
        Assert.Equal(before, Balance);
        Assert.Empty(GameController.Instance.multiBetHistory);
    }

    [Theory]
    [InlineData("TC1", "5", 5000), InlineData("TC1", "05", 2000), InlineData("TC1", "123", 500)]
    [InlineData("DC1", "5", 5000), InlineData("DC1", "05", 2000)]
    public void OverTheSeatLimitIsRefusedWithLimitExceeded(string room, string seat, int limit)
    {
        GameCentre g = Table(room);
        // Limits differ by seat length: 5000 for one character, 2000 for two, 500 for three.
        // Triples need tab 1 showing first.
        if (seat.Length == 3) Tab(1);
        Chip(limit);
        Seat(seat).numberSelection();
        Chip(10);
        Seat(seat).numberSelection();
        Assert.Equal(limit, g.seatBetDict[seat]);
        Assert.Equal(Constants.MAX_LIMIT_REACHED, Msg());
        // In TC1, triple seats report through the right panel's box (insuffBalanceBoxR), other
        // seats through insuffBalanceBox.
        if (room == "TC1") Assert.Equal("LIMIT EXCEEDED", (seat.Length == 3 ? UIManager.Instance.insuffBalanceBoxR : UIManager.Instance.insuffBalanceBox).transform.GetChild(0).GetComponent<Text>().text);
        // double keeps a seat at its limit
        Press("DoubleBtnPressed");
        Assert.Equal(limit, g.seatBetDict[seat]);
    }

    // A group bet (SendGroupBetRequest, which no TC1/DC1 button calls): its total counts toward the
    // seat limit, double keeps it a group, and a ticket of group stakes alone replaces the repeat.
    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void GroupBetKeepsItsTotalAndReplacesTheRepeat(string room)
    {
        GameCentre g = Table(room);
        Seat("5").numberSelection();
        Press("BetBtnPressed");
        Assert.True(Client.Until(() => Msg().StartsWith(Constants.TICKET_SAVED)), "ticket saved");
        Exception error = null;
        // The group stake uses the 10 chip and is kept in groupBetDict, not seatBetDict. Any
        // failure lands in error.
        g.SendGroupBetRequest("05", "05", e => error = e);
        Press("DoubleBtnPressed");
        Assert.Equal(20, g.groupBetDict["05"]);
        Assert.False(g.seatBetDict.ContainsKey("05"));
        Chip(1990);
        // 20 already staked plus 1990 makes 2010, over the 2000 limit of a two-character seat. The
        // bet is refused and the stake stays 20.
        g.SendGroupBetRequest("05", "05", e => error = e);
        Assert.IsType<MaxLimitReachedException>(error);
        Assert.Equal(20, g.groupBetDict["05"]);
        Press("BetBtnPressed");
        Assert.Empty(g.previousBet);
        Assert.Equal(20, g.previousGroupBet["05"]);
    }

    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void RandomBetIsFullWhenAllSeatsFitElsePartial(string room)
    {
        GameCentre g = Table(room);
        // Calls the room's own GenRandomBet on section 2. Its callback fails the test on any
        // error.
        Func<int, RandomBet> random = seats => room == "TC1"
            ? openedGame.GetComponent<Game>().GenRandomBet(2, seats, e => Assert.Null(e))
            : openedGame.GetComponent<GameDC>().GenRandomBet(2, seats, e => Assert.Null(e));
        int before = Balance;
        // With chip before/10, ten seats cost at most the whole balance and all fit. E.g. a
        // balance of 1000 gives a chip of 100, and 10 × 100 = 1000.
        Chip(before / 10);
        Assert.Equal(RandomBet.FULL, random(10));
        Assert.Equal(10, g.seatBetDict.Count);
        Press("ClearBtnPressed");
        // With chip before/5, only five seats fit (5 × 200 = 1000 in the same example), so the bet
        // comes out PARTIAL.
        Chip(before / 5);
        Assert.Equal(RandomBet.PARTIAL, random(10));
        Assert.Equal(5, g.seatBetDict.Count);
    }
}
