/*
 * Routes server extension replies for the wheel game into UIManager updates and keeps the state
 * those replies carry: balance, spin and ticket identifiers, prize prices per section and saved
 * bet history. AddListener must be called before any extension reply reaches OnExtensionResponse.
 * The "stop" reply and a ping lag above five seconds both unsubscribe it again. OnPingPong is
 * subscribed in Awake and uses one ping of a running game either to correct the game timer or to
 * take the session back to the retry screen. The print helpers walk gameHistory and hand matching
 * entries to the UI print job, with indexes that number the printed items.
 */
using UnityEngine;
using UnityEngine.UI;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Logging;
using Galnevio;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using OnBarcode.Barcode;

namespace Galnevio
{
public class GameController : MonoBehaviour {
    private static GameController gameController;
    /// <summary>
    /// Found lazily with FindObjectOfType and then cached. While no GameController exists in the
    /// scene, the getter returns null and searches again on the next access.
    /// </summary>
    public static GameController Instance {
        get {
            if (gameController == null) {
                gameController = FindObjectOfType<GameController>();
            }
            return gameController;
        }
    }

    private GameManager gameMan;
    private Dictionary<int, ISFSObject> spinHistoryDict = new Dictionary<int, ISFSObject>();

    public AudioSource wheelSpinSound;
    public GameObject[] notResBtns;
    public Text HandIDTxt;
    public GameObject alertBox;
    public Text alertMsgTxt;
    /// <summary>
    /// OnPingPong sets this after handling one ping while a game timer runs, then ignores every
    /// later ping until the flag is set back to false.
    /// </summary>
    internal bool lagProcessed=false;
	public bool playerBonus;
    bool wheelAnimToggle;
    /// <summary>
    /// Replaced by the server value in most replies that carry a balance. Cases that send none pass
    /// the last known value on to the UI.
    /// </summary>
    public int balance{get;set;}
    public string userName { get; set; }
    /// <summary>
    /// Text form of the long game_id, taken from the init and reset replies.
    /// </summary>
    public string spinID;
	/// <summary>
	/// Filled from next_spin in the init and reset replies.
	/// </summary>
	[HideInInspector]public string nextSpin;
	/// <summary>
	/// Filled from the top-level next_spin of a bet_saved reply, not from its nested bet_data.
	/// </summary>
	[HideInInspector]public string nextSpinHis;
	[HideInInspector] public string ticketID;
    public string gameID;

    /// <summary>
    /// Host of the game server and its REST side: the setting GAME_SERVER_HOST, else 127.0.0.1.
    /// </summary>
    public static string ServerHost {
        get {
            // Read again on every access, so only code that reads ServerHost afterwards sees a
            // changed setting.
            string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
            return string.IsNullOrEmpty(host) ? "127.0.0.1" : host;
        }
    }
    /// <summary>
    /// Both URLs are built once, when the class is first initialised. They keep the host read at
    /// that moment even if the setting changes later.
    /// </summary>
    public static readonly string baseURL = "http://" + ServerHost + ":9097/wheelsvc/printerGameResultREST/";
    public static readonly string baseReportURL = "http://" + ServerHost + ":9097/wheelsvc/gameHistoryREST/";

    /// <summary>
    /// Prize per section index, taken from the init reply's prize_chips. The first price seen for a
    /// section is kept, and later init replies never overwrite it.
    /// </summary>
    public Dictionary<int, int> betPriceMap = new Dictionary<int, int>();
    public List<GameHistory> gameHistory = new List<GameHistory>();
    /// <summary>
    /// LobbyCS enables the game buttons whose GameObject names match these entries.
    /// </summary>
    public List<string> assginedGames = new List<string>();
    /// <summary>
    /// Stamped in SendSpawnRequest; responceTime below is stamped when an init reply arrives.
    /// </summary>
    internal DateTime requesTime = new DateTime();
    internal DateTime responceTime = new DateTime();
    public LinkedList<MultiBet> multiBetHistory = new LinkedList<MultiBet>();
    /// <summary>
    /// Ticket ids that PrintAllTickets prints, in list order.
    /// </summary>
    public List<int> allClaimTickets = new List<int>();

    private void Awake() {
        // Pings are handled from Awake onward, while extension replies need AddListener
        // separately.
        SFSConnect.Instance.onPingPong += OnPingPong;
    }

	// Use this for initialization
	void Start () {
        gameMan = GameObject.Find("Canvas").GetComponent<GameManager>();
        wheelSpinSound.Stop();
	}

    internal void PrintTickets(PrinterComponents.PrintType printType)
    {
        // i counts only entries of the current gameID. The first match prints with index 0 and the
        // next with 1, whatever their positions in gameHistory.
        int i = 0;
        foreach(GameHistory h in gameHistory){
            if(h.gameId==gameID){
                UIManager.Instance.printJob.CreateData(h,printType,i);
                i++;
            }            
        }
    }

    internal void PrintAllTickets(PrinterComponents.PrintType printType)
    {
        // The print index is the ticket's position in allClaimTickets. An id matching several
        // history entries prints them all with the same index, and an id matching none leaves its
        // index unused.
        for (int j = 0; j < allClaimTickets.Count; j++)
        {
            foreach (GameHistory h in gameHistory)
            {
                if (h.ticketId == allClaimTickets[j])
                {
                    UIManager.Instance.printJob.CreateData(h, printType,j);
                }
            }
        }
    }

    private int parseInt(string data)
    {
        int value;
        // TryParse leaves value at 0 on failure, so null, empty or non-numeric text such as "12a"
        // gives 0.
        Int32.TryParse(data, out value);
        return value;
    }

    /// <summary>
    /// Each call adds the handler once more, so calling it twice without RemoveListener makes every
    /// reply be handled twice.
    /// </summary>
    public void AddListener() {
        SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
    }

    public void RemoveListener() {
        SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
    }

    /// <summary>
    /// lagValue is in milliseconds. Only a ping that arrives while gameTime is above 0 and
    /// lagProcessed is false is acted on.
    /// </summary>
    public void OnPingPong(int lagValue)
    {
        if (UIManager.Instance.gameTime > 0 && !lagProcessed)
        {
            // Example: 1200 ms gives 1.2 s, and CeilToInt corrects the timer by 2. Exactly 5000 ms
            // still takes the normal path, because the test is strictly greater than 5.
            float lag = lagValue / 1000f;

            if (lag > 5f)
            {
                Debug.Log("Lag greater than 5 secs");
                // The listener is removed first, and then the game, coroutines and pending invokes
                // are stopped before the front panel, retry panel and alert are shown.
                RemoveListener();
                UIManager.Instance.ClearGame();
                UIManager.Instance.StopGame();
                StopAllCoroutines();
                SFSConnect.Instance.CancelInvoke();
                UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
                UIManager.Instance.EnableHeader(false);
                UIManager.Instance.ResetLoginAndLobby(true, false);
                UIManager.Instance.frontPanel.SetActive(true);
                UIManager.Instance.retryConPanel.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                UIManager.Instance.alertDialog.SetActive(true);
            }
            else
            {
                UIManager.Instance.UpdateGameTimer(Mathf.CeilToInt(lag));
            }
            // Set on both paths, so neither the teardown nor the timer correction runs twice.
            lagProcessed = true;
        }
    }

	void Update () {
        
    }

    /// <summary>
    /// All cases share one switch scope, so locals declared in one case (psValue, powerSpin, rules,
    /// inplay1, seats and others) are reassigned in later cases, and each case assigns them before
    /// reading. Any exception, such as a missing key, is caught below and skips the rest of that
    /// case, including its UI update.
    /// </summary>
    void OnExtensionResponse(string cmd, ISFSObject dt) {
        try
        {
			Debug.Log("OnExtensionResponse :cmd - "+cmd);
            switch (cmd)
            {
                case "init":

                    int id = dt.GetInt("id");
                    // If this lookup yields null, reading Name throws and the catch drops the
                    // whole init reply.
                    User user = SFSConnect.Instance.GetUserById(id);
                    userName = user.Name;
                    balance = dt.GetInt("balance");
                    int inPlay = dt.GetInt("inPlay");
                    int sec = dt.GetInt("sec");
                    // Marks when the init reply arrived, to pair with requesTime from
                    // SendSpawnRequest.
                    responceTime = DateTime.Now;
					string spinNo = dt.GetInt("spin_no").ToString();
                    ISFSArray results = dt.GetSFSArray("result");


                    List<GameUtil.SpinHistory> spinHistories = new List<GameUtil.SpinHistory>();
                    
					// Each entry of result becomes one SpinHistory, in the order the server sent
					// them.
					foreach (SFSObject obj in results)
                    {
                        string time = obj.GetText("time");
						GameUtil.SpinHistory data = new GameUtil.SpinHistory(obj.GetText("lucky_no"), obj.GetInt("bonus"), time);
                        spinHistories.Add(data);
                    }

					//SEAT PRICE
                    string rules = dt.GetText("rules");
					int singleBet = dt.GetInt("single_bet_limit");
					int doubleBet = dt.GetInt("double_bet_limit");
					int tripleBet = dt.GetInt("triple_bet_limit");
					bool powerSpin = dt.GetBool("power_spin_mode");
					// psValue stays 1 unless power spin mode is on, and only then is
					// power_spin_value read.
					int psValue = 1;
					if(powerSpin)
						psValue = dt.GetInt("power_spin_value");

					ISFSArray prizeChips = dt.GetSFSArray("prize_chips"); 
					// prize_chips may be absent or empty, and then betPriceMap keeps what it
					// already holds. Example: if section 3 has prize 10 on the first init and 20
					// on a later one, the map keeps 10.
					if (prizeChips != null && prizeChips.Count > 0)
					{
						foreach (SFSObject obj in prizeChips)
						{
							int price = obj.GetInt("prize");
							int index = obj.GetInt("section");
							if (!betPriceMap.ContainsKey(index))
							{
								betPriceMap.Add(index, price);
							}
						}
					}
                    bool gameStarted = dt.GetBool("started");
					nextSpin = dt.GetText("next_spin");
                    spinID = dt.GetLong("game_id").ToString();
                    bool autoClaim = dt.GetBool("auto_claim");

					UIManager.Instance.UpdateInitResponse(userName, balance, inPlay,spinNo, sec, rules, singleBet,
						doubleBet, tripleBet, powerSpin, psValue, spinHistories, gameStarted, spinID,nextSpin,autoClaim);
                break;
				
                case "timer":
				break;
	
                case "lucky":
                    psValue = dt.GetInt("psv");
                    Debug.Log(psValue + " psv");
                    // Power spin counts as on whenever psv exceeds 1. For example, psv 2 sets
                    // powerSpin true and psv 1 sets it false.
                    if (psValue > 1){
                        powerSpin = true;
                    }else{
                        powerSpin = false;
                    }
                    string luckyNumber = dt.GetText("tc");
                    Debug.Log("Lucky Number: " + luckyNumber);
                    bool isWin = false;
                    int winAmount=0;
                    int single = 0, dual = 0, triple = 0;
                    int andar = 0, bahar = 0; ;
					int betAmt = 0;
                    GameUtil.TotalWinAmount totalWins = new GameUtil.TotalWinAmount();
                    // The win amounts and the new balance are read only when the reply has a win
                    // key. On a loss, balance keeps its last value and totalWins stays at its
                    // defaults. The andhar and bahar wins are optional even when there is a win.
                    if (dt.ContainsKey("win")){
                        isWin = true;
                        winAmount = dt.GetInt("win"); 
                        Debug.Log("Win Amount: " + winAmount);
                        single = dt.GetInt("single_bet_won");
                        dual = dt.GetInt("double_bet_won");
                        triple = dt.GetInt("triple_bet_won");
                        totalWins.singleWin = single;
                        totalWins.doubleWin = dual;
                        totalWins.tripleWin = triple;
                        if (dt.ContainsKey("andhar_bet_won"))
                        {
                            andar = dt.GetInt("andhar_bet_won"); 
                            totalWins.andarWin = andar;
                        }
                        if (dt.ContainsKey("bahar_bet_won"))
                        {
                            bahar = dt.GetInt("bahar_bet_won"); 
                            totalWins.baharWin = bahar;
                        }
                        balance = dt.GetInt("balance");
                    }
	
	                // gid is read as an int and passed to the UI as text.
	                string gameId = dt.GetInt("gid").ToString();
	
                    ISFSArray luckyNos = dt.GetSFSArray("lucky_nos");
				
                    List<GameUtil.SpinHistory> spinHistories2 = new List<GameUtil.SpinHistory>();
					
					foreach (SFSObject obj in luckyNos)
                    {
                        string time = obj.GetText("time");
						GameUtil.SpinHistory data = new GameUtil.SpinHistory(obj.GetText("lucky_no"), obj.GetInt("bonus"), time);
                        spinHistories2.Add(data);
                    }
                    // The bet amount is optional and stays 0 when the reply has no bet key.
                    if (dt.ContainsKey("bet")){
						betAmt = dt.GetInt("bet");
                    }
                    UIManager.Instance.UpdateLuckyResponse(luckyNumber, isWin,betAmt,winAmount,totalWins,spinHistories2,balance,gameId,powerSpin,psValue);
                    break;
					
                case "betting":
                    // On each betting-type reply the server balance replaces the local one, while
                    // inplay goes straight to the UI without being stored.
                    balance = dt.GetInt("balance");
                    int inplay = dt.GetInt("inplay");
                    UIManager.Instance.UpdateBettingResponse(dt, balance, inplay);
                break;
				
                case "double":
                ISFSArray doubledSeats = dt.GetSFSArray("seats");
                balance = dt.GetInt("balance");

                int inplay1 = dt.GetInt("inplay");
                UIManager.Instance.UpdateDoubleResponse(balance,inplay1,doubledSeats);
				break;

                case "clear":
                balance = dt.GetInt("balance");

                int inplay2 = dt.GetInt("inplay");
                UIManager.Instance.UpdateClearResponse(balance, inplay2);
				break;

                // After this, no extension reply reaches the handler until AddListener is called
                // again.
                case "stop":
                    Debug.Log("Game Stopped");
                    StopAllCoroutines();
                    SFSConnect.Instance.CancelInvoke();
                    RemoveListener();
                    UIManager.Instance.UpdateStopResponse();
				break;

                case "bonus":
				break;
				
				case"bet_not_saved":
					int bal = dt.GetInt("balance");
					// This balance is passed to the UI but not stored in the balance property.
					Debug.Log(bal);
					UIManager.Instance.UpdateBetNotSavedResponse(bal);
					break;
					
				case "reset":
                    // Resets the power spin locals to 1 and false. Of the values read here, only
                    // spin number, seconds, game id and next spin are passed to the UI.
                    psValue = 1;
                    powerSpin = false;
                    rules = dt.GetText("rules");
                    singleBet = dt.GetInt("single_bet_limit");
                    doubleBet = dt.GetInt("double_bet_limit");
                    tripleBet = dt.GetInt("triple_bet_limit");
					spinNo = dt.GetInt("spin_no").ToString();
                    sec = dt.GetInt("sec");
					string gameid = dt.GetLong("game_id").ToString();
                    spinID = dt.GetLong("game_id").ToString();
                    nextSpin = dt.GetText("next_spin");

					UIManager.Instance.UpdateResetResponse(new GameUtil.ResetData(spinNo,sec,gameid,nextSpin,string.Empty));

				break;

                case "history":
                    break;

                case "max":
                    
                    break;

				case "bet_saved":
					
					// The saved bet arrives nested in bet_data. Its game_id becomes a display spin
					// number with a game-type code inserted in the middle.
					ISFSObject betData = (SFSObject)dt.GetSFSObject("bet_data");
					
					string spinNumber = betData.GetInt("game_id").ToString();
					
			
                    // Example: game_id 123456 has length 6 and halfLength 3, so TC1 gives
                    // 123TC456. An odd length such as 12345 splits 12 and 345, giving 12TC345.
                    // Game types with no case here, TFC1 among them, keep the bare number.
                    int halfLength = spinNumber.Length/2;
					string firstStr = spinNumber.Substring(0, halfLength);
					string secondStr = spinNumber.Substring(halfLength, (spinNumber.Length) - halfLength);
							switch(UIManager.Instance.gameType){
								case GameUtil.GameType.TC1:
								spinNumber = firstStr + "TC" + secondStr;
								break;
								
								case GameUtil.GameType.DOUBLE_CHANCE:
								spinNumber = firstStr + "DC" + secondStr;
								break;
								
								case GameUtil.GameType.GameS2W1:
								case GameUtil.GameType.GameS2W2:
								spinNumber = firstStr + "SW" + secondStr;
								break;

								case GameUtil.GameType.GameJJ1:
								case GameUtil.GameType.GameJJ2:
								case GameUtil.GameType.GameSOLRIVAN:
								spinNumber = firstStr + "JJ" + secondStr;
								break;

                                case GameUtil.GameType.Game16C:
								spinNumber = firstStr + "SC" + secondStr;
								break;

                                case GameUtil.GameType.Game52C:
								spinNumber = firstStr + "FC" + secondStr;
								break;

                                case GameUtil.GameType.RT1:
                                spinNumber = firstStr + "RT" + secondStr;
                                break;
							}
				           
                    // Read as a long, but narrowed to int when GameHistory is built below.
                    long ticketNo = betData.GetLong("ticket_id");
                    string nxtSpin = betData.GetText("next_spin");
                    string ticketTime = betData.GetText("ticket_time");

                    Debug.Log(ticketTime + "  ticket time");
					int totalBet = 0;
					
					ISFSArray seats = (SFSArray)betData.GetSFSArray("seats");

					List<Bets> oneBetList = new List<Bets>();
					List<Bets> twoBetList = new List<Bets>();
					List<Bets> threeBetList = new List<Bets>();
					
					List<GroupBets> groupBets=new List<GroupBets>();
					
					foreach (SFSObject obj in seats)
					{
						string seatNumber = obj.GetText("seat");
						// chips arrives as a float and the cast truncates it, so 2.9 becomes 2.
						// Every seat adds to totalBet, whichever list it ends up in.
						int chips = (int)(obj.GetFloat("chips"));
						string groupId = obj.GetText("groupId");
						totalBet = totalBet + chips;


                        // Group-style games keep each seat together with its groupId. Other games
                        // sort seats into lists by the length of the seat text. A seat whose
                        // length matches none of the three constants is counted in totalBet but
                        // stored in no list.
                        switch (UIManager.Instance.gameType){
                            case GameUtil.GameType.GameJJ1:
                            case GameUtil.GameType.GameJJ2:
                            case GameUtil.GameType.GameSOLRIVAN:
                            case GameUtil.GameType.Game16C:
                            case GameUtil.GameType.RT1:
                            case GameUtil.GameType.Game52C:
                            case GameUtil.GameType.TFC1:
                                groupBets.Add(new GroupBets(groupId, seatNumber, chips, 0));
                            break;

                            default:
                                Bets bet = new Bets(seatNumber,chips,0);
                                switch(seatNumber.Length){
                                    case Constants.SINGLE_DIGITS:
                                    oneBetList.Add(bet);
                                    break;

                                    case Constants.TWO_DIGITS:
                                    twoBetList.Add(bet);
                                    break;

                                    case Constants.THREE_DIGITS:
                                    threeBetList.Add(bet);
                                    break;
                                }
                                break;
                        }
					}
					
                    // Win amount 0 and the false flags mark a fresh ticket. The final true is
                    // passed with the group bets.
                    GameHistory lastBet = new GameHistory(spinNumber, totalBet, 0, false, 
					(int)ticketNo, oneBetList, twoBetList, threeBetList, string.Empty, 0,
					nxtSpin, ticketTime, false,0,groupBets, true);

                    // ticketID and nextSpinHis come from the top level of the reply, not from
                    // bet_data. This case leaves balance unchanged and passes the last known
                    // value.
                    ticketID = dt.GetLong("ticket_id").ToString();
                    nextSpinHis = dt.GetText("next_spin");
                    UIManager.Instance.UpdateBetSavedResponse(lastBet,balance,ticketID,nextSpinHis);
                break;
				
                case"claim_ticket":
                    ticketID = dt.GetLong("ticket_id").ToString();
                    // Balance is taken only when the returned ticket id is not 0. With id 0, the
                    // UI gets the previous balance.
                    if (dt.GetLong("ticket_id").ToString() != "0")
                    {
                        balance = (int)dt.GetLong("balance");
                    }
				    UIManager.Instance.UpdateClaimTicketResponse(ticketID,balance);
				break;

                case"auto_claim":
                    autoClaim = dt.GetBool("auto_claim");
                    UIManager.Instance.UpdateAutoClaimResponse(autoClaim);
                break;

                case"claim_today_tickets":
                    balance = (int)dt.GetLong("balance");
                    // The balance arrives as a long and is narrowed to int before being stored.
                    UIManager.Instance.UpdateClaimTodayTicketResponse(balance);
                break;

                case "delete":
                    string deletedTicketId = dt.GetLong("ticket_id").ToString();
                    // Same rule as claim_ticket: balance changes only for a nonzero ticket id.
                    if (dt.GetLong("ticket_id").ToString() != "0")
                    {
                        balance = (int)dt.GetLong("balance");
                    }
                    UIManager.Instance.UpdateDeleteResponse(deletedTicketId,balance);
                break;

				case"reBet":
					 seats = dt.GetSFSArray("seats");
					 // reBet reuses the seats and inplay1 locals declared in earlier cases.
					 balance = dt.GetInt("balance");
					 inplay1 = dt.GetInt("inplay");
					
					 UIManager.Instance.UpdateRebetResponse(seats,balance,inplay1);
				break;

				case "clrsb":
					balance = dt.GetInt("balance");
					// Besides balance and inplay, clrsb carries a seat number and a bet amount,
					// which are forwarded unchanged.
					string seatNo = dt.GetText("seatno");
					int clearedBet = dt.GetInt("bet");
					int inplay3 = dt.GetInt("inplay");
					UIManager.Instance.UpdateClrSbResponse(balance,seatNo,clearedBet,inplay3);
				break;

				// betarr, clrmb and randomBet each read a bets array. Note that betarr passes
				// inplay before balance, while the other two pass balance first.
				case "betarr":
					ISFSArray seats1 = dt.GetSFSArray("bets");
					inplay2 = dt.GetInt("inplay");
					balance = dt.GetInt("balance");
					UIManager.Instance.UpdateBetArrResponse(seats1,inplay2,balance);

				break;

				case"clrmb":
					ISFSArray seats2 = dt.GetSFSArray("bets");
					balance = dt.GetInt("balance");
					inplay3 = dt.GetInt("inplay");
					UIManager.Instance.UpdateClrMbResponse(seats2,balance,inplay3);
				break;

				case"randomBet":
					ISFSArray seats3 = dt.GetSFSArray("bets");
					balance = dt.GetInt("balance");
					inplay3 = dt.GetInt("inplay");
					UIManager.Instance.UpdateRandomBetResponse(seats3,balance,inplay3);
				break;

				case"paySlip":

				break;

				case"bet":
					balance = dt.GetInt("balance");
					inplay2 = dt.GetInt("inplay");
					UIManager.Instance.UpdateBetResponse(balance,inplay2);
				break;
                
				case"bet_error":
					UIManager.Instance.UpdateBetErrorResponse();
				break;
				
				case"stop_betting":
					UIManager.Instance.UpdateStopBettingResponse();
				break;
            }

            
        }
        catch (Exception ex)
        {
            // Only the message and stack trace are logged, and the UI gets no notice that the
            // reply failed.
            Debug.Log("Exception handling response: " + ex.Message + " >>> " + ex.StackTrace);
        }
        
    }

    /// <summary>
    /// If the object named seatNo has a UISetup, that is cleared directly. Otherwise the seat text
    /// 50, 100, 200 and so on up to 900 picks the matching notResBtns entry, from 50 to 0 up to 900
    /// to 9, and any other text falls back to index 0.
    /// </summary>
    private void revertUISelectionSystem(string seatNo){
        if(GameObject.Find(seatNo).GetComponent<UISetup>()) {
            UISetup uiSetup = GameObject.Find(seatNo).GetComponent<UISetup>();
            uiSetup.clear(false);
        } else {
            int index = 0;

            if(seatNo == "50"){
                index = 0;
            }
            else if (seatNo == "100"){
                index = 1;
            }
            else if (seatNo == "200"){
                index = 2;
            }
            else if (seatNo == "300"){
                index = 3;
            }
            else if (seatNo == "400"){
                index = 4;
            }
            else if (seatNo == "500"){
                index = 5;
            }
            else if (seatNo == "600"){
                index = 6;
            }
            else if (seatNo == "700"){
                index = 7;
            }
            else if (seatNo == "800"){
                index = 8;
            }
            else if (seatNo == "900"){
                index = 9;
            }

            UISetup uiSetup = notResBtns[index].GetComponent<UISetup>();
            uiSetup.clear(false);
        }
    }

	private void HandleHistory(ISFSObject dt) {
	}
	public void SendHistoryRequest() {
		HandleHistory(null);
    }

    public void SendPaySlipRequest() {
    }

    private void HandleInstantiatePlayer(ISFSObject dt) {
    }

    public void SendSpawnRequest() {
		requesTime = DateTime.Now;
        Debug.Log("spawn req " + requesTime +" : reques time");
        ISFSObject data = new SFSObject();
        data.PutUtfString("cmd", "spawnMe");
        // The command travels twice: once as the extension request name and again as cmd inside
        // the payload.
        SFSConnect.Instance.SendExtensionRequest("PRINTER_SPAWN_ME", data);
    }

    void OnUserLeaveRoom(BaseEvent evt) {
        Debug.Log("OnUserLeaveRoom");
    }

    public void Disconnect() {
        Debug.Log("player ------------ Disconnect");
        // The handler is detached before the connection is shut down through SFSConnect's quit
        // method.
        RemoveListener();
        SFSConnect.Instance.OnApplicationQuit();
    }

    void OnApplicationQuit() {
        // Application quit shuts the connection through the same SFSConnect method, without
        // removing the listener first.
        SFSConnect.Instance.OnApplicationQuit();
    }
}
}
