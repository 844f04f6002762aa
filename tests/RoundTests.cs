using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Galnevio;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Opening a game and the round, TC1 and DC.</summary>
[Collection("server")]
public class RoundTests
{
    static MonoBehaviour Game { get { return (MonoBehaviour)UIManager.Instance.game.GetComponent<GameCentre>(); } }

    static T Field<T>(string name) { return (T)Game.GetType().GetField(name).GetValue(Game); }

    static string Txt(string name) { return Field<Text>(name).text; }

    // the wheels in digit order: TC1 three, DC the last two
    static SpinWheelnew[] Wheels()
    {
        return new[] { "spinScriptCS", "spinScriptCS2", "spinScriptCS3" }.Where(f => Game.GetType().GetField(f) != null).Select(Field<SpinWheelnew>).ToArray();
    }

    static Delegate[] ResponseHandlers()
    {
        var d = (Delegate)typeof(SFSConnect).GetField("onExtensionResponse", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SFSConnect.Instance);
        return d == null ? new Delegate[0] : d.GetInvocationList().Where(h => h.Target is GameController).ToArray();
    }

    [Fact]
    public void JoiningAnUnassignedRoomShowsTheAlert()
    {
        Client.Login("player2", "pass2");
        UIManager.Instance.lobby.GetComponent<LobbyCS>().gamePlayBtnPressed("DC1");
        Text alert = UIManager.Instance.alertDialog.GetComponent<AlertDialog>().messageTxt;
        Assert.True(Client.Until(() => alert.text == "You are not authorized to join this room..."), "alert");
        Assert.True(UIManager.Instance.alertDialog.activeSelf);
        Assert.Equal(GameType.NO_GAME, UIManager.Instance.gameType);
    }

    [Theory, InlineData("TC1", "TC"), InlineData("DC1", "DC")]
    public void InitShowsTheTable(string room, string code)
    {
        Client.Login();
        Client.OpenGame(room);
        Assert.Equal(GameController.Instance.balance.ToString(), UIManager.Instance.header.balChipTxt.text);
        Assert.Equal("PLAYER1", UIManager.Instance.header.usernameTxt.text);
        Assert.Contains(code, Txt("txtRoomID"));
        Assert.Matches("^[0-9]{2}$", Txt("txtTimer"));
        Assert.Equal("0", Txt("txtInPlay"));
        Assert.NotEmpty(Txt("txtDrawTime"));
        Assert.Equal(room == "TC1" ? 3 : 2, GameController.Instance.betPriceMap.Count);
        // the newest result (if a round was drawn already) heads the strip and sets the wheels
        string last = Field<Text[]>("gamePlayHis")[0].text;
        if (last != "") Assert.Equal(last.Select(c => c - '0'), Wheels().Select(w => w.temp));
    }

    // countdown and close at 5 s, the draw and the win, the next round, in one round.
    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void RoundCountsDownDrawsTheWinAndResets(string room)
    {
        Client.Login();
        Client.OpenGame(room);
        GameCentre g = UIManager.Instance.game.GetComponent<GameCentre>();
        // betting open, after the round's one lag correction (a second off the timer)
        FieldInfo lag = typeof(GameController).GetField("lagProcessed", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.True(Client.Until(() => (bool)lag.GetValue(GameController.Instance) && g.gameTime >= 8 && g.gameTime <= 11, 30), "betting");
        Field<GameObject>("winDialog").SetActive(false); // as the scene holds it
        HoverButton chip = Client.Find("chips").transform.Find("10").GetComponent<HoverButton>();
        chip.chips = 10;
        chip.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        foreach (char s in "0123456789") Client.Find(s.ToString()).GetComponent<UISetup>().numberSelection();
        Game.GetType().GetMethod("BetBtnPressed").Invoke(Game, null);
        Assert.True(Client.Until(() => Txt("infoTextMsg").StartsWith(Constants.TICKET_SAVED)), "ticket");
        int balance = GameController.Instance.balance;
        Client.Find("5").GetComponent<UISetup>().numberSelection(); // unsent
        Assert.Equal(balance - 10, GameController.Instance.balance);

        // the timer counts down each second; at 5 s betting closes and the unsent chip comes back
        var seen = new System.Collections.Generic.List<string>();
        Assert.True(Client.Until(() => { if (!seen.Contains(Txt("txtTimer"))) seen.Add(Txt("txtTimer")); return g.gameTime == 5; }, 10), "5 s");
        Client.Run(0.1);
        Assert.Equal(seen.OrderByDescending(s => s), seen);
        Assert.Equal(balance, GameController.Instance.balance);
        Assert.Equal(0, g.inPlay);
        Assert.Equal(Constants.NO_MORE_PLAY, Txt("txtMsg"));
        Client.Find("5").GetComponent<UISetup>().numberSelection();
        Assert.Empty(g.seatBetDict);

        // wheels turn to the number, the won single seat is marked, the win dialog shows 10 x 9
        Assert.True(Client.Until(() => Field<GameObject>("winDialog").activeSelf, 25), "win dialog");
        string number = Field<Text>("Result").text;
        Assert.Equal(number.Select(c => c - '0'), Wheels().Select(w => w.temp));
        Assert.Same(Field<Sprite>("myNumberWonImg"), Client.Find(number.Substring(number.Length - 1)).GetComponent<Image>().sprite);
        Assert.Equal("90", Field<GameObject>("winDialog").GetComponent<WinDialog>().winTxt.text);
        Assert.Equal("10", Field<GameObject>("winSingleBetSlotInfoUI").transform.Find("PlayForTxt").GetComponent<Text>().text);
        Assert.Equal(Constants.YOU_WIN, Txt("infoTextMsg"));
        Assert.Equal(GameController.Instance.balance.ToString(), UIManager.Instance.header.balChipTxt.text);
        Assert.Equal(number, Field<Text[]>("gamePlayHis")[0].text);
        if (room == "TC1") // the triple seat of the number is marked on its tab half a second later
        {
            Client.Run(0.6);
            Assert.Same(Field<Sprite>("wonImg"), Client.Find("RightPanel").transform.Find("Tab" + number[0] + "/InnerFrame/" + number).GetComponent<Image>().sprite);
        }

        // the next round opens with a new countdown, room id and draw time; the ticket stays for rebet
        string roomId = Txt("txtRoomID"), drawTime = Txt("txtDrawTime");
        Assert.True(Client.Until(() => g.gameTime >= 13, 15), "next round");
        Assert.NotEqual(roomId, Txt("txtRoomID"));
        Assert.NotEqual(drawTime, Txt("txtDrawTime"));
        Assert.False(Field<GameObject>("winDialog").activeSelf);
        Assert.Equal(10, g.previousBet.Count);
        Assert.Equal(Constants.PLACE_YOUR_CHIPS, Txt("infoTextMsg"));
    }

    // the draw on a won triple seat: its tab shows it marked, with the bubble of stake and win.
    [Fact]
    public void WonTripleSeatIsMarkedWithItsBubble()
    {
        Client.Login();
        Client.OpenGame("TC1");
        GameCentre g = UIManager.Instance.game.GetComponent<GameCentre>();
        Assert.True(Client.Until(() => g.gameTime >= 7 && g.gameTime <= 11, 30), "betting");
        // the stand-in draws Random(GAME_SEED).Next(1000) for each round in turn
        var draws = new System.Random(7);
        string number = null;
        for (int round = int.Parse(Txt("txtRoomID").Replace("TC", "")); round > 0; round--) number = draws.Next(1000).ToString("D3");
        Client.Find("chips").transform.Find("10").GetComponent<HoverButton>().SelectChip(10);
        Client.Get<tripleNumberPanelSwitch>("RightPanel").Switch(number[0] - '0');
        Transform seat = Client.Find("RightPanel").transform.Find("Tab" + number[0] + "/InnerFrame/" + number);
        seat.GetComponent<UISetup>().numberSelection();
        Game.GetType().GetMethod("BetBtnPressed").Invoke(Game, null);
        Assert.True(Client.Until(() => Txt("infoTextMsg").StartsWith(Constants.TICKET_SAVED)), "ticket");
        GameObject bubble = Field<GameObject>("winTripleBetSlotInfoRUI");
        bubble.SetActive(false); // as the scene holds it
        Assert.True(Client.Until(() => Field<Text>("Result").text == number, 30), "draw");
        Assert.True(Client.Until(() => seat.GetComponent<Image>().sprite == Field<Sprite>("myNumberWonImg"), 15), "marked");
        Assert.True(bubble.activeSelf);
        Assert.Equal("10", bubble.transform.Find("PlayForTxt").GetComponent<Text>().text);
        Assert.Equal((10 * GameController.Instance.betPriceMap[3]).ToString(), bubble.transform.Find("WinTxt").GetComponent<Text>().text);
    }

    [Fact]
    public void CloseGoesToTheLobbyAndReopenHandlesEachCmdOnce()
    {
        Client.Login();
        Client.OpenGame("TC1");
        UIManager.Instance.GetComponent<GameManager>().closeGameRequest();
        Assert.True(Client.Until(() => UIManager.Instance.lobby.activeSelf && UIManager.Instance.gameType == GameType.NO_GAME), "lobby");
        Assert.Empty(ResponseHandlers());
        GameController.Instance.spinID = null;
        Client.OpenGame("DC1");
        Assert.Single(ResponseHandlers());
        Assert.Contains("DC", Txt("txtRoomID"));
    }

    // the close during the draw: the closed game's result sequence stops with it and throws nothing later.
    [Fact]
    public void CloseDuringTheDrawStopsTheClosedGame()
    {
        Client.Login();
        Client.OpenGame("TC1");
        GameCentre g = UIManager.Instance.game.GetComponent<GameCentre>();
        Assert.True(Client.Until(() => g.gameTime <= 0, 30), "draw");
        Client.Run(2);
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        Console.SetError(TextWriter.Synchronized(log));
        try
        {
            UIManager.Instance.GetComponent<GameManager>().closeGameRequest();
            Client.Run(12);
        }
        finally { Console.SetError(stderr); }
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.Equal(GameType.NO_GAME, UIManager.Instance.gameType);
    }

    // a lag over 5 s (TC1) or the server's stop (DC) drops the game to the login with the retry panel.
    [Theory, InlineData("TC1", false), InlineData("DC1", true)]
    public void LagOrStopGoesBackToLogin(string room, bool stop)
    {
        Client.Login();
        Client.OpenGame(room);
        if (stop) // the stand-in server sends no stop: the cmd is handed to the handler as SFSConnect does
            typeof(GameController).GetMethod("OnExtensionResponse", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameController.Instance, new object[] { "stop", new SFSObject() });
        else
            GameController.Instance.OnPingPong(6000);
        Client.Run(0.2);
        string timer = Txt("txtTimer");
        Assert.True(UIManager.Instance.login.activeSelf);
        Assert.True(UIManager.Instance.retryConPanel.activeSelf);
        Assert.False(UIManager.Instance.header.gameObject.activeSelf);
        Assert.Equal("Unable to connect server...", UIManager.Instance.alertDialog.GetComponent<AlertDialog>().messageTxt.text);
        Assert.Empty(ResponseHandlers());
        Client.Run(1.2);
        Assert.Equal(timer, Txt("txtTimer"));
    }

    // the status line shows a message for 3 s; the info line keeps it.
    [Theory, InlineData("TC1"), InlineData("DC1")]
    public void StatusLineClearsAfterThreeSeconds(string room)
    {
        Client.Login();
        Client.OpenGame(room);
        string msg = Txt("txtMsg");
        Assert.Contains(msg, new[] { Constants.PLACE_YOUR_CHIPS, Constants.NO_MORE_PLAY });
        Assert.True(Client.Until(() => Txt("txtMsg") == "", 4), "cleared");
        Assert.NotEmpty(Txt("infoTextMsg"));
        Assert.True(Field<Animator>("blinkAnimator").gameObject.activeSelf);
    }
}
