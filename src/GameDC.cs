/*
 * Drives the two-digit wheel game screen: server responses come in through the GameCentre methods
 * and are turned into timer, balance, wheel, history, win and button state on this Unity
 * component. The balance is not stored here but read and written through the shared game
 * controller, so every screen sees the same value. Each round, UpdateInitResponse or
 * UpdateResetResponse sets gameTime and playstatus and starts the countdown coroutine, betting
 * responses update seats and in-play, UpdateLuckyResponse starts the game-over coroutine, and
 * HighlightWonNumber marks the won seats. At reset, seatBetDict is copied into previousBet before
 * it is cleared, so rebet and win display can still see the last round's stakes. Init and reset
 * branch on UIManager's gameType and drive the wheels and panels of several other game components.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;
using Galnevio;
public partial class GameDC : MonoBehaviour , GameCentre
{
	[HideInInspector] public int curChip	{ get; set; } //selected chip value
	[HideInInspector] public int gameTime {get;set;} //game time calculated at server
	/// <summary>
	/// Reads and writes the shared controller's balance, so assigning it here changes the balance
	/// seen by every screen. UpdateBalance only redraws it, so callers set this first and then
	/// redraw.
	/// </summary>
	private int balance {
		get{ return Galnevio.GameController.Instance.balance; }
		set{ Galnevio.GameController.Instance.balance = value; }
	} //players balance
	/// <summary>
	/// Reset sets this to 0 in every handled game type before it is shown through
	/// UpdatePlayForChips.
	/// </summary>
	public int inPlay { get; set; } //players inplay
	public int tripleBetTabIndex {get; set;}
	/// <summary>
	/// Maps a seat name to the amount staged on it. No instance is created here, and the reset
	/// branches and the RT1 init branch call members on it, so it must be assigned before those
	/// responses arrive.
	/// </summary>
	public Dictionary<string,int> seatBetDict {get;set;} //to store playerDetails on win and loss respectively
	public Dictionary<string,int> groupBetDict {get;set;} //to store playerDetails on win and loss respectively
	/// <summary>
	/// Snapshot of seatBetDict taken at reset. ShowSeatWin falls back to it once seatBetDict has
	/// been emptied.
	/// </summary>
	public Dictionary<string,int> previousBet { get; set; } //keeps a record of players latest bet distribution
	/// <summary>
	/// Filled from groupBetDict only in the JJ1, 16C, 52C and RT1 reset branches.
	/// </summary>
	public Dictionary<string,int> previousGroupBet { get; set; } //keeps a record of players latest bet distribution
	/// <summary>
	/// UpdateLuckyResponse sets this from powerSpinValue being above 1 rather than from the flag it
	/// receives. Init takes it straight from the server.
	/// </summary>
	public bool powerSpinMode {get;set;}
	public int powerSpinValue {get;set;}

	//scene objects and assets (inspector)
	public GameObject wheel, highlight, infoPanel, ButtonBlocker, ButtonBlocker2;
	/// <summary>
	/// The DC init branch reads spinScriptCS2 for the first digit and spinScriptCS3 for the second,
	/// placing them on wheel indices 2 and 3.
	/// </summary>
	public GameObject spinWheelCtrl2, spinWheelCtrl3;
	public SpinWheelnew spinScriptCS2, spinScriptCS3;
	public Text txtTimer, txtRoomID, txtInPlay, txtMsg, infoTextMsg, txtDrawTime, balanceTxt, winTxt, Result;
	public Image timerBar, leftTxt;
	public Text[] gamePlayHis; //history slots: 0-5 both digits, 6-11 the last digit
	/// <summary>
	/// One badge per history slot, shown or hidden by UpdateGamePlayHistory from the entry's bonus.
	/// </summary>
	public Image[] hisBonusImg;
	public Toggle autoClaimToggle;
	public Button clearBtn, doubleUpBtn, infoBtn, rebetBtn, betBtn;
	public Sprite clearBtnEnabled, doubleUpBtnEnabled, infoBtnEnabled, rebetBtnEnabled, betBtnEnabled;
	public Animator infoAnimator, blinkAnimator;
	public GameObject balAnimPanel, winDialog, windialog2X, chipHighLight;
	public GameObject betSlotInfoUI, betSlotInfoRUI, totalPlayInfoUI, totalPlayInfoRUI, insuffBalanceBox, insuffBalanceBoxR;
	public GameObject winSingleBetSlotInfoUI, winDoubleBetSlotInfoUI;
	public GameObject[] selectedChip;
	public Sprite redImg, greenImg, redSelectedImg, greenSelectedImg, myNumberWonImg, wonImg;
	//seat names per random-bet section, filled by InitSlotInfo: 1 = "0".."9", 2 = "00".."99"; DC has no 3-6
	public List<string> section1Slots = new List<string> (), section2Slots = new List<string> (), section3Slots = new List<string> ();
	public List<string> section4Slots = new List<string> (), section5Slots = new List<string> (), section6Slots = new List<string> ();
	//random-bet buttons per section and how many seats each one picks (wired by UIManager.InitSlotInfo)
	public Button[] randBetBtns1, randBetBtns2;
	public int[] randBetChips1, randBetChips2;

	//round state
	private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory> ();
	private bool playstatus, gameStarted; //playstatus: bets may be placed
	private int singleBetLimit, doubleBetLimit, tripleBetLimit; //seat total limits by name length
	private readonly object lock_ = new object ();
	/// <summary>
	/// Running coroutines are kept so they can be stopped before a new one replaces them, which
	/// keeps at most one countdown and one game-over wait alive.
	/// </summary>
	private System.Collections.IEnumerator countdownTimerCo, waitForGame;
	private Button leftRandomBtn; //random-bet button last used, taken until the table is cleared

	/// <summary>
	/// Forwards to WheelDC, which takes the value first and the flag second. The same swap applies
	/// in the other power-mode forwarders.
	/// </summary>
	public void ShowPowerModeBeforeSpin( bool powerSpinMode , int powerSpinValue){
		wheel.GetComponent<WheelDC> ().ShowPowerModeBeforeSpin (powerSpinValue,powerSpinMode);
	}

	public void ScalePowerModeOnSpin( bool powerSpinMode , int powerSpinValue){
		wheel.GetComponent<WheelDC> ().ScalePowerModeOnSpin (powerSpinValue,powerSpinMode);
	}

	/// <summary>
	/// Destroys the win dialog and the seat and total info panels explicitly whenever this
	/// component is destroyed.
	/// </summary>
	void OnDestroy()
	{
		Destroy (winDialog);
		Destroy (betSlotInfoUI);
		Destroy (winSingleBetSlotInfoUI);
		Destroy (winDoubleBetSlotInfoUI);
		Destroy (totalPlayInfoUI);
		Destroy (betSlotInfoRUI);
		Destroy (totalPlayInfoRUI);
	}

	/// <summary>
	/// Redraws both this screen's label and UIManager's copy. It does not store the value, so it
	/// has to be paired with an assignment to balance.
	/// </summary>
	public void UpdateBalance(int data)
	{
		balanceTxt.text = data.ToString ();
		UIManager.Instance.UpdateBalance (data);
	}

	/// <summary>
	/// Puts "DC" in the middle of the room id: "12345" gives mid 2 and becomes "12DC345". A
	/// one-character id "7" becomes "7DC", and an empty id becomes "DC".
	/// </summary>
	public void UpdateRoomID(string roomid)
	{
		if (roomid.Length >= 2) {
			int mid = roomid.Length / 2;
			string first = roomid.Substring (0, mid);
			string second = roomid.Substring (mid, roomid.Length -  mid);
			roomid = first + "DC" + second; 
		} else {
			roomid = roomid + "DC";
		}
		txtRoomID.text = roomid;
	}

	public void UpdateTimer(int sec)
	{
		// "D2" pads to two digits, so 7 shows as "07".
		txtTimer.text = sec.ToString ("D2");
		// 6 to 15 and 16 to 180 both show white, 5 and below show red, and above 180 the colour is
		// left unchanged.
		if (sec <= 15 && sec > 5) {
			txtTimer.color = Color.white;
		} else if (sec <= 5) {
			txtTimer.color = Color.red;
		} else if (sec <= 180) {
			txtTimer.color = Color.white;
		}

		// Float keeps the division fractional. The bar fills over a 60-second window: sec 45 gives
		// 0.25 and sec 0 gives 1.0, while values above 60 give a negative fill.
		float elapsed = 60 - sec;
		UpdateTimerBar (elapsed / 60);
	}

	/// <summary>
	/// A closed round turns both blockers on over the table buttons. An open round plays the
	/// place-bets sound and lifts them.
	/// </summary>
	public void UpdateMsg(bool bettingOpen)
	{
		Debug.Log ("UpdateMsg: " + bettingOpen);
		UpdateStatusMsg (bettingOpen ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
		if (!bettingOpen) {
			ButtonBlocker.SetActive (true);
			ButtonBlocker2.SetActive (true);
		}else{
			AudioManager.Instance.PlayEffects (Effects.PLACE_BETS);
			ButtonBlocker.SetActive (false);
			ButtonBlocker2.SetActive (false);
		}
	}

	/// <summary>
	/// Only ButtonBlocker2 is checked with Unity's null test before use. ButtonBlocker is expected
	/// to be assigned.
	/// </summary>
	public void EnableBlocker(bool enabled){
		if (enabled) {
			ButtonBlocker.SetActive (true);
			if (ButtonBlocker2) {
				ButtonBlocker2.SetActive (true);
			}
		} else {
			if (ButtonBlocker2) {
				ButtonBlocker2.SetActive (false);
			}
			ButtonBlocker.SetActive (false);
		}
	}

	/// <summary>
	/// Restores a joined round: lag-adjusts the timer, rebuilds history and puts the wheels on the
	/// last result for the current game type. It then sets open or closed state, limits, power
	/// mode, balance and auto-claim, and starts the countdown coroutine.
	/// </summary>
	public void UpdateInitResponse (int bal, int inplay, string roomID, int gTime, string rules, 
		int singleBetL, int doubleBetL, int tripleBetL ,bool powerSpinM, int powerSpinV, 
		List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin , bool aClaim)
	{
		gameTime = gTime;

		TimeSpan diff;

		// Lag is the gap between the stored request time and now. TimeSpan.Seconds is only the
		// seconds component (0 to 59), so with gTime 40 and a 3-second gap the round resumes at
		// 37.
		Galnevio.GameController.Instance.responceTime = DateTime.Now;
		diff = Galnevio.GameController.Instance.responceTime.Subtract (Galnevio.GameController.Instance.requesTime);
		if(gTime>0){
			gTime = gTime - (diff.Seconds) ;
			gameTime = gTime;
		}
		Debug.Log (gTime + " game Timer init");

		string luckyNo = string.Empty;
		int bonus;
		int index = 0;
		// Every case clears spinHistoryDict and refills it in server order. Only entry 0 sets the
		// wheels, and it does so without animation.
		switch (UIManager.Instance.gameType) {
		case GameType.TC1:
			spinHistoryDict.Clear ();
			index = 0;
			foreach (SpinHistory sph in spinHistory) {
				luckyNo = sph.luckyNo;
				spinHistoryDict.Add (index, sph);
				if (index == 0) {
					SpinWheelnew spinScriptCS = UIManager.Instance.game.GetComponent<Game> ().spinScriptCS;
					SpinWheelnew spinScriptCS2 = UIManager.Instance.game.GetComponent<Game> ().spinScriptCS2;
					SpinWheelnew spinScriptCS3 = UIManager.Instance.game.GetComponent<Game> ().spinScriptCS3;
					// TC1 results have three characters: "472" sets wheels 1, 2 and 3 to 4, 7 and
					// 2.
					int num1 = Convert.ToInt32 (luckyNo.Substring (0, 1));
					int num2 = Convert.ToInt32 (luckyNo.Substring (1, 1));
					int num3 = Convert.ToInt32 (luckyNo.Substring (2, 1));
					spinScriptCS.temp = num1;
					spinScriptCS2.temp = num2;
					spinScriptCS3.temp = num3;
					spinScriptCS.startRotationImmediate (luckyNo.Substring (0, 1),1);
					spinScriptCS2.startRotationImmediate (luckyNo.Substring (1, 1),2);
					spinScriptCS3.startRotationImmediate (luckyNo.Substring (2, 1),3);
				}
				index++;
			}
			ShowSpinHistory ();
			break;
		case GameType.GameS2W1:
			spinHistoryDict.Clear ();
			index = 0;
			foreach (SpinHistory sph in spinHistory) {
				luckyNo = sph.luckyNo;
				bonus = sph.bonusSpin;
				spinHistoryDict.Add (index, sph);
				if (index == 0) {
					SpinWheelnew spinScriptCS3 = UIManager.Instance.game.GetComponent<STW1.GameSpin>().spinScriptCS3;
					// The S2W results are parsed whole and go to the single wheel at index 3.
					int num = Convert.ToInt32 (luckyNo);
					spinScriptCS3.temp = num;
					spinScriptCS3.startRotationImmediate ( luckyNo,3);
				}
				index++;
			}
			ShowSpinHistory ();
			break;
		case GameType.GameS2W2:
			spinHistoryDict.Clear ();
			index = 0;
			foreach (SpinHistory sph in spinHistory) {
				luckyNo = sph.luckyNo;
				bonus = sph.bonusSpin;
				spinHistoryDict.Add (index, sph);
				if (index == 0) {
					SpinWheelnew spinScriptCS3 = UIManager.Instance.game.GetComponent<STW2.GameSpin>().spinScriptCS3;
					int num = Convert.ToInt32 (luckyNo);
					spinScriptCS3.temp = num;
					spinScriptCS3.startRotationImmediate ( luckyNo,3);
				}
				index++;
			}
			ShowSpinHistory ();
			break;
		case GameType.DOUBLE_CHANCE:
			spinHistoryDict.Clear ();
			index = 0;
			foreach (SpinHistory sph in spinHistory) {
				luckyNo = sph.luckyNo;
				bonus = sph.bonusSpin;
				spinHistoryDict.Add (index, sph);
				if (index == 0) {
					// The DC branch looks this same component up on UIManager's game object. "38"
					// puts 3 on wheel 2 and 8 on wheel 3.
					SpinWheelnew spinScriptCS2 = UIManager.Instance.game.GetComponent<GameDC> ().spinScriptCS2;
					SpinWheelnew spinScriptCS3 = UIManager.Instance.game.GetComponent<GameDC> ().spinScriptCS3;
					int num = Convert.ToInt32 (luckyNo.Substring (0, 1));
					int num2 = Convert.ToInt32 (luckyNo.Substring (1, 1));
					spinScriptCS2.temp = num;
					spinScriptCS3.temp = num2;
					spinScriptCS2.startRotationImmediate (luckyNo.Substring (0, 1),2);
					spinScriptCS3.startRotationImmediate (luckyNo.Substring (1, 1),3);
				}
				index++;
			}
			ShowSpinHistory ();
			break;
		case GameType.GameJJ1:
			spinHistoryDict.Clear ();
			index = 0;
			foreach (SpinHistory sph in spinHistory) {
				luckyNo = sph.luckyNo;
				bonus = sph.bonusSpin;
				Debug.Log (bonus + " JJ BB");
				spinHistoryDict.Add (index, sph);
				if (index == 0) {
					SpinWheelnew spinScriptCS2 = UIManager.Instance.game.GetComponent<GameJoker> ().spinScriptCS0;
					SpinWheelnew spinScriptCS3 = UIManager.Instance.game.GetComponent<GameJoker> ().spinScriptCS1;
					Debug.Log (luckyNo + " lucky");
					// The JJ1 and 16C branches send the first digit to spinScriptCS0 at index 1
					// and the second to spinScriptCS1 at index 2.
					int num = Convert.ToInt32 (luckyNo.Substring (0, 1));
					int num2 = Convert.ToInt32 (luckyNo.Substring (1, 1));
					int num3 = Convert.ToInt32 (luckyNo.Substring (0, 1));
					Debug.Log (num + " " + num2 + " " + num3);
					spinScriptCS2.temp = num;
					spinScriptCS3.temp = num2;
					spinScriptCS2.startRotationImmediate (luckyNo.Substring (0, 1),1);
					spinScriptCS3.startRotationImmediate (luckyNo.Substring (1, 1),2);
				}
				index++;
			}
			ShowSpinHistory ();
			break;
		case GameType.Game16C:
			spinHistoryDict.Clear ();
			index = 0;
			foreach (SpinHistory sph in spinHistory) {
				luckyNo = sph.luckyNo;
				bonus = sph.bonusSpin;
				Debug.Log (bonus + " JJ BB");
				spinHistoryDict.Add (index, sph);
				if (index == 0) {
					SpinWheelnew spinScriptCS2 = UIManager.Instance.game.GetComponent<GameJoker16C> ().spinScriptCS0;
					SpinWheelnew spinScriptCS3 = UIManager.Instance.game.GetComponent<GameJoker16C> ().spinScriptCS1;
					Debug.Log (luckyNo + " lucky");
					int num = Convert.ToInt32 (luckyNo.Substring (0, 1));
					int num2 = Convert.ToInt32 (luckyNo.Substring (1, 1));
					int num3 = Convert.ToInt32 (luckyNo.Substring (0, 1));
					Debug.Log (num + " " + num2 + " " + num3);
					spinScriptCS2.temp = num;
					spinScriptCS3.temp = num2;
					spinScriptCS2.startRotationImmediate (luckyNo.Substring (0, 1),1);
					spinScriptCS3.startRotationImmediate (luckyNo.Substring (1, 1),2);
				}
				index++;
			}
			ShowSpinHistory ();
			break;
		case GameType.Game52C:
			spinHistoryDict.Clear ();
			index = 0;
			foreach (SpinHistory sph in spinHistory) {
				luckyNo = sph.luckyNo;
				bonus = sph.bonusSpin;
				Debug.Log (bonus + " JJ BB");
				spinHistoryDict.Add (index, sph);
				if (index == 0) {
					SpinWheelnew spinScriptCS0 = UIManager.Instance.game.GetComponent<Game52C> ().spinScriptCS0;
					SpinWheelnew lsWheelScript = UIManager.Instance.game.GetComponent<Game52C> ().spinScriptCS1;
					Debug.Log (luckyNo + " lucky");
					int num1 = -1;
					int num2 = -1;

					// In 52C the first character goes to the second wheel and the rest to the
					// first: "37" gives 7 and 3, and a three-character "512" gives 12 and 5.
					num1 = Convert.ToInt32 (luckyNo.Substring (1, 1));
					num2 = Convert.ToInt32 (luckyNo.Substring (0, 1));
					if(luckyNo.Length == 3){
						num1 = Convert.ToInt32 (luckyNo.Substring (1, 2));
					}
					Debug.Log (num1 + " " + num2);
					spinScriptCS0.temp = num1;
					lsWheelScript.temp = num2;
					spinScriptCS0.startRotationImmediate (num1.ToString(),1);
					lsWheelScript.startRotationImmediate (num2.ToString(),2);
				}
				index++;
			}
			ShowSpinHistory ();
			break;
		case GameType.RT1:
			// RT1 also empties the bet and snapshot dictionaries and places no wheels.
			seatBetDict.Clear();
			groupBetDict.Clear();
			spinHistoryDict.Clear ();
			previousBet.Clear();
			previousGroupBet.Clear();
			index = 0;
			foreach (SpinHistory sph in spinHistory) {
				luckyNo = sph.luckyNo;
				bonus = sph.bonusSpin;
				spinHistoryDict.Add (index, sph);
				index++;
			}
			ShowSpinHistory ();
			break;
		}

		// The open or closed decision and the timer shown below use gameTime, the lag-adjusted
		// gTime.
		if (gameTime <= 5) {
			// Five seconds or less counts as closed, and the UI is disabled at once.
			playstatus = false;
			DisableUI (true);
		} else {
			EnableInfoAnimation (true); 
			playstatus = true;
		}
		// Order matters: the timer and message below read gameTime and playstatus, which have just
		// been set.
		UpdateBalance (bal);
		UIManager.Instance.UpdateRoomID (roomID);
		UpdateTimer (gameTime);
		UpdatePlayForChips (inplay);
		UpdateMsg (playstatus);
		singleBetLimit = singleBetL;
		doubleBetLimit = doubleBetL;
		tripleBetLimit = tripleBetL;
		powerSpinMode = powerSpinM;
		powerSpinValue = powerSpinV;
		// The game tag goes in the middle of the spin id: with DC, "1234" becomes "12DC34". An id
		// of length 1 gives mid 0 and puts the tag first.
		int mid = spinID.Length / 2;
		string first = spinID.Substring(0, mid);
		string second = spinID.Substring(mid, spinID.Length - mid);
		switch (UIManager.Instance.gameType) {
		case GameType.TC1:
			spinID = first + "TC" + second;
			break;
		case GameType.GameS2W1:
		case GameType.GameS2W2:
			spinID = first + "SW" + second;
			break;
		case GameType.DOUBLE_CHANCE:
			spinID = first + "DC" + second;
			break;
		case GameType.GameJJ1:
			spinID = first + "JJ" + second;
			break;
		case GameType.Game16C:
			spinID = first + "SC" + second;
			break;
		case GameType.Game52C:
			spinID = first + "FC" + second;
			break;
		case GameType.RT1:
			spinID = first + "RT" + second;
			break;
		default:
			break;
		}
		Debug.Log (spinID + " :spinID");
		UpdateDrawTime (nextSpin);
		Debug.Log ("powerSpinMode: "+powerSpinMode);
		Debug.Log ("powerSpinValue: "+powerSpinValue);
		ShowPowerModeBeforeSpin (powerSpinMode, powerSpinValue);
		this.balance = bal;
		UpdateBalance (bal);
		autoClaimToggle.enabled = false;
		autoClaimToggle.isOn = aClaim;
		autoClaimToggle.enabled =true;
		this.gameStarted = gameStarted;
		if(bal<=0){
			UIManager.Instance.EnablePasswordButton (false);
		}
		// Kept in countdownTimerCo so a later reset can stop it before starting a new one.
		countdownTimerCo = StartCountdown ();
		StartCoroutine(countdownTimerCo);
	}

	public void UpdateCurrentTimeResponse (int sec)
	{
		Debug.Log ("current time");
	}

	public void UpdateRoundTwoResponse (int sec , Dictionary<string, int> seatBet)
	{
		Debug.Log ("round two");
	}

	/// <summary>
	/// Refreshes history, then replaces any pending game-over wait with a new one for this result.
	/// A value of 2 turns power mode on, while 1 or 0 turns it off.
	/// </summary>
	public void UpdateLuckyResponse (string luckyNumber, bool hasWin, int betAmount, int winAmount, GameUtil.TotalWinAmount TWA , List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV) {
		powerSpinValue = powerSpinV;
		Debug.Log(powerSpinValue+" psv");
		if (powerSpinValue > 1) {
			powerSpinMode = true;
		} else {
			powerSpinMode = false;
		}

		UpdateSpinHistory(spinHistory);
		if (waitForGame != null) {
			StopCoroutine (waitForGame);
		}
		waitForGame = WaitForGameOver (luckyNumber, winAmount, TWA, hasWin, bal);
		StartCoroutine (waitForGame);
	}

	/// <summary>
	/// Balance and in-play come from the response object itself, not from the bal and betInplay
	/// parameters. UIUpdate runs first with the same object.
	/// </summary>
	public void UpdateBettingResponse (ISFSObject dt,int bal, int betInplay) {
		UIUpdate (dt);
		balance = dt.GetInt ("balance");
		UpdateBalance (balance);
		UpdatePlayForChips (dt.GetInt("inplay"));
	}

	/// <summary>
	/// Each array element holds one key, the seat, whose value is its new doubled amount. Remove
	/// followed by Add replaces an existing entry, since Add alone would throw on the duplicate. A
	/// null or empty array leaves seats alone but still updates balance and in-play.
	/// </summary>
	public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr){
		if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0) {
			foreach (SFSObject sfso in seatsChipsDoubeArr) {
				string[] tkeys = sfso.GetKeys ();
				string seatStr = tkeys [0];
				int amount = sfso.GetInt (seatStr);
				UpdateChipsOnSeat (seatStr, amount);
				seatBetDict.Remove(seatStr);
				seatBetDict.Add(seatStr, amount);
			}
		}
		UpdateBalance (bal);
		UpdatePlayForChips (betInplay);
	}

	/// <summary>
	/// Balance is stored and redrawn before Clear(false) empties the table.
	/// </summary>
	public void UpdateClearResponse(int bal, int betInplay){

		UpdatePlayForChips (betInplay);
		balance = bal;
		UpdateBalance (balance);
		Clear(false);
	}

	public void UpdateCheckNetworkResponse(string cmd, SFSObject obj){
	}

	public void UpdateStopResponse(){
	}

	public void UpdateBonusResponse(bool powerMode, int powerValue){
	}

	/// <summary>
	/// Starts a new round. The old countdown is stopped, and a fresh enumerator is created here but
	/// only started at the end. The per-type branches snapshot stakes for rebet, reset the panels,
	/// timer and message, then empty seatBetDict.
	/// </summary>
	public void UpdateResetResponse(ResetData rData){
		if (countdownTimerCo != null) {
			StopCoroutine(countdownTimerCo);
		}
		countdownTimerCo = StartCountdown();
		GameObject game = UIManager.Instance.game;
		string spinID = rData.gameID;
		// Same middle insertion as in init: "5678" with DC becomes "56DC78".
		int mid = spinID.Length / 2;
		string first = spinID.Substring(0, mid);
		string second = spinID.Substring(mid, spinID.Length - mid);
		switch (UIManager.Instance.gameType) {
		case GameType.TC1:
			spinID = first + "TC" + second;
			break;
		case GameType.DOUBLE_CHANCE:
			spinID = first + "DC" + second;
			break;
			case GameType.GameS2W1:
			case GameType.GameS2W2:
			spinID = first + "SW" + second;
			break;
		case GameType.GameJJ1:
			spinID = first + "JJ" + second;
			break;
		case GameType.Game16C:
			spinID = first + "SC" + second;
			break;
		case GameType.Game52C:
			spinID = first + "FC" + second;
			break;
		case GameType.RT1:
			spinID = first + "RT" + second;
			break;
		default:
			break;
		}
		Debug.Log (spinID + " new Spin id");
		UpdateBalance (balance);
		UIManager.Instance.header.EnableCloseGameBtn (true);
		// This call uses the previous round's playstatus. Each branch sets it to true and calls
		// UpdateMsg again.
		UpdateMsg (playstatus);
		switch( UIManager.Instance.gameType ){
		case GameType.TC1:
			inPlay = 0;
			if (seatBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				previousBet.Clear ();
				foreach (KeyValuePair<string,int> kvp in seatBetDict) {
					previousBet.Add (kvp.Key, kvp.Value);
				}
			}
			
			playstatus = true;
			UpdateMsg (playstatus);
			ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
			UIManager.Instance.game.GetComponent<Game>().frameSparkle.Play ("IdleFrameSparkle");
			UIManager.Instance.game.GetComponent<Game>().highSparkle.Play ("HighSparkleIdle");
			clrAction (false, false);
			if (game!=null) {
				game.GetComponent <Game>().winSingleBetSlotInfoUI.SetActive (false);
				game.GetComponent <Game>().winDoubleBetSlotInfoUI.SetActive (false);
				game.GetComponent <Game>().winTripleBetSlotInfoRUI.SetActive (false);
				game.GetComponent <Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>().Reset();
				UIManager.Instance.UpdateTxtColor (game.GetComponent <Game>().leftTxt, new Color32 (255, 255, 255, 255));
			}
			UIManager.Instance.UpdateRoomID(rData.spinNo);
			gameStarted = true;
			gameTime = rData.gameTime;

			UpdateTimer(gameTime);
			Galnevio.GameController.Instance.lagProcessed = false;
			EnableInfoAnimation (true);
			highlight.GetComponent <Highlight> ().StopHighlightAnim();
			seatBetDict.Clear ();
			CloseWinDialog ();
			UpdatePlayForChips (inPlay);
			break;
		case GameType.GameS2W1:
			inPlay = 0;
			// EVENS and ODDS are not among the buttons EnablePlayButton handles here, so these
			// calls fall to its default case and return.
			EnablePlayButton(ButtonType.EVENS,true);
			EnablePlayButton(ButtonType.ODDS,true);
			if (seatBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				previousBet.Clear();
				foreach (KeyValuePair<string,int> kvp in seatBetDict) {
					previousBet.Add (kvp.Key, kvp.Value);
				}
			}else{
				previousBet.Clear();
				EnablePlayButton (ButtonType.REPEAT,false);
			}
			
			playstatus = true;
			UpdateMsg (playstatus);

			ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
			clrAction (false, false);
			UIManager.Instance.UpdateRoomID(rData.spinNo);
			gameStarted = true;
			gameTime = rData.gameTime;
			
			UpdateTimer(gameTime);
			Galnevio.GameController.Instance.lagProcessed = false;
			highlight.GetComponent <STW1.HighlightSTW> ().StopHighlightAnim();
			seatBetDict.Clear ();
			CloseWinDialog ();
			UpdatePlayForChips (inPlay);
			// The S2W, JJ1, 16C, 52C and RT1 branches also send a clear request. TC1 and DC do
			// not.
			SendClearRequest(false);
			break;
		case GameType.GameS2W2:
			inPlay = 0;
			EnablePlayButton(ButtonType.EVENS,true);
			EnablePlayButton(ButtonType.ODDS,true);
			if (seatBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				previousBet.Clear();
				foreach (KeyValuePair<string,int> kvp in seatBetDict) {
					previousBet.Add (kvp.Key, kvp.Value);
				}
			}else{
				previousBet.Clear();
				EnablePlayButton (ButtonType.REPEAT,false);
			}
			
			playstatus = true;
			UpdateMsg (playstatus);

			ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
			clrAction (false, false);
			UIManager.Instance.UpdateRoomID(rData.spinNo);
			gameStarted = true;
			gameTime = rData.gameTime;
			
			UpdateTimer(gameTime);
			Galnevio.GameController.Instance.lagProcessed = false;
			highlight.GetComponent <STW2.HighlightSTW> ().StopHighlightAnim();
			seatBetDict.Clear ();
			CloseWinDialog ();
			UpdatePlayForChips (inPlay);
			SendClearRequest(false);
			break;
		case GameType.DOUBLE_CHANCE:
			inPlay = 0;
			// In DC, previousBet is replaced only when this round had stakes. An empty seatBetDict
			// leaves the older snapshot and the rebet button as they were.
			if (seatBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				previousBet.Clear ();
				foreach (KeyValuePair<string,int> kvp in seatBetDict) {
					previousBet.Add (kvp.Key, kvp.Value);
				}
			}

			playstatus = true;
			UpdateMsg (playstatus);
			Debug.Log ("reset powerSpinMode: "+powerSpinMode);
			Debug.Log ("reset powerSpinValue: "+powerSpinValue);
			ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
			clrAction (false, false);
			if (game!=null) {
				// Hides both seat win panels that HighlightWonNumber may have shown, and resets
				// the left label to white.
				game.GetComponent <GameDC>().winSingleBetSlotInfoUI.SetActive (false);
				game.GetComponent <GameDC>().winDoubleBetSlotInfoUI.SetActive (false);
				UIManager.Instance.UpdateTxtColor (game.GetComponent <GameDC>().leftTxt, new Color32 (255, 255, 255, 255));
			}
			UIManager.Instance.UpdateRoomID(rData.spinNo);
			// Only the DC branch refreshes the draw time on reset.
			UpdateDrawTime (rData.nextSpin);
			gameStarted = true;
			gameTime = rData.gameTime;

			UpdateTimer(gameTime);
			Galnevio.GameController.Instance.lagProcessed = false;
			EnableInfoAnimation (true);
			highlight.GetComponent <Highlight> ().StopHighlightAnim();
			seatBetDict.Clear ();
			CloseWinDialog ();
			UpdatePlayForChips (inPlay);
			break;

		case GameType.GameJJ1:
			inPlay = 0;
			// Clearing both snapshots first lets the loops below use Add, which would throw on a
			// key left over from an earlier round.
			previousBet.Clear ();
			previousGroupBet.Clear ();
			if( UIManager.Instance.game.GetComponent<GameJoker>().FirstGame ){
				UIManager.Instance.game.GetComponent<GameJoker>().FirstGame = false;
			}

			if (seatBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				foreach (KeyValuePair<string,int> kvp in seatBetDict) {
					previousBet.Add (kvp.Key, kvp.Value);
				}
			}

			if (groupBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				foreach (KeyValuePair<string,int> kvp in groupBetDict) {
					previousGroupBet.Add (kvp.Key, kvp.Value);
				}
			}

			playstatus = true;
			UpdateMsg (playstatus);

			ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
			clrAction (false, false);
			UIManager.Instance.UpdateRoomID(rData.spinNo);
			gameStarted = true;
			gameTime = rData.gameTime;
			UpdateTimer(gameTime);
			Galnevio.GameController.Instance.lagProcessed = false;
			seatBetDict.Clear ();
			CloseWinDialog ();
			UpdatePlayForChips (inPlay);
			SendClearRequest(false);
			break;
			
		case GameType.Game16C:
			inPlay = 0;
			previousBet.Clear ();
			previousGroupBet.Clear ();
			if( UIManager.Instance.game.GetComponent<GameJoker16C>().FirstGame ){
				UIManager.Instance.game.GetComponent<GameJoker16C>().FirstGame = false;
			}
			
			if (seatBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				foreach (KeyValuePair<string,int> kvp in seatBetDict) {
					previousBet.Add (kvp.Key, kvp.Value);
				}
			}
			
			if (groupBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				foreach (KeyValuePair<string,int> kvp in groupBetDict) {
					previousGroupBet.Add (kvp.Key, kvp.Value);
				}
			}
			
			playstatus = true;
			UpdateMsg (playstatus);
			
			ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
			clrAction (false, false);
			UIManager.Instance.UpdateRoomID(rData.spinNo);
			gameStarted = true;
			gameTime = rData.gameTime;
			UpdateTimer(gameTime);
			Galnevio.GameController.Instance.lagProcessed = false;
			seatBetDict.Clear ();
			CloseWinDialog ();
			UpdatePlayForChips (inPlay);
			SendClearRequest(false);
			break;
			
		case GameType.Game52C:
			inPlay = 0;
			previousBet.Clear ();
			previousGroupBet.Clear ();
			if( UIManager.Instance.game.GetComponent<Game52C>().FirstGame ){
				UIManager.Instance.game.GetComponent<Game52C>().FirstGame = false;
			}
			
			if (seatBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				foreach (KeyValuePair<string,int> kvp in seatBetDict) {
					previousBet.Add (kvp.Key, kvp.Value);
				}
			}
			
			if (groupBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				foreach (KeyValuePair<string,int> kvp in groupBetDict) {
					previousGroupBet.Add (kvp.Key, kvp.Value);
				}
			}
			
			playstatus = true;
			UpdateMsg (playstatus);
			
			ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
			clrAction (false, false);
			UIManager.Instance.UpdateRoomID(rData.spinNo);
			gameStarted = true;
			gameTime = rData.gameTime;
			UpdateTimer(gameTime);
			Galnevio.GameController.Instance.lagProcessed = false;
			seatBetDict.Clear ();
			CloseWinDialog ();
			UpdatePlayForChips (inPlay);
			SendClearRequest(false);
			break;
		case GameType.RT1:
			inPlay = 0;
			previousBet.Clear ();
			previousGroupBet.Clear ();
			UIManager.Instance.winMarker.SetActive (false);
			
			if (seatBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				foreach (KeyValuePair<string,int> kvp in seatBetDict) {
					previousBet.Add (kvp.Key, kvp.Value);
				}
			}
			
			if (groupBetDict.Count > 0) {
				EnablePlayButton (ButtonType.REPEAT,true);
				foreach (KeyValuePair<string,int> kvp in groupBetDict) {
					previousGroupBet.Add (kvp.Key, kvp.Value);
				}
			}
			
			playstatus = true;
			UIManager.Instance.startG = true;
			// RT1 clears the table and sets UIManager's startG before showing the open message.
			Clear (false);
			UpdateMsg (playstatus);
			
			ShowPowerModeOnReset (powerSpinMode, powerSpinValue);
			clrAction (false, false);
			if (game!=null) {
				game.GetComponent <GameR>().winMarker.SetActive (false);
			}
			UIManager.Instance.UpdateRoomID(rData.spinNo);
			gameStarted = true;
			gameTime = rData.gameTime;
			
			Galnevio.GameController.Instance.lagProcessed = false;
			UIManager.Instance.header.EnableCloseGameBtn (true);
			EnableInfoAnimation (true);
			seatBetDict.Clear ();
			groupBetDict.Clear ();
			CloseWinDialog ();
			UpdatePlayForChips (inPlay);
			UpdateTimer(gameTime);
			SendClearRequest(false);
			break;
		}
		// The enumerator created at the top has not run yet, so stopping it is harmless. Starting
		// it here runs one countdown for whichever type was handled, including unmatched ones.
		StopCoroutine (countdownTimerCo);
		StartCoroutine (countdownTimerCo);
	}

	/// <summary>
	/// A ticket id of "0" is reported as a failed save. Any other id is appended to the saved
	/// message and, when printing is on, sent to the print job. Rebet is enabled if either snapshot
	/// holds stakes.
	/// </summary>
	public void UpdateBetSavedResponse (GameHistory ticketData, int balance, string ticketID, string nextSpinHis) {
		if (previousBet.Count > 0 || previousGroupBet.Count > 0) {
			EnablePlayButton (ButtonType.REPEAT,true);
		}	
		Debug.Log (ticketID+" bet saved");
		if (ticketID == "0") {
			UpdateStatusMsg (Constants.TICKET_SAVED_FAILED);
		} else {
			UpdateStatusMsg (Constants.TICKET_SAVED + ticketID);
			if (UIManager.Instance.Print) {
				UIManager.Instance.printJob.CreateData (ticketData, PrinterComponents.PrintType.BETSAVED, 0);
			}
		}

		// The parameter hides the property, so this. is needed to write the shared balance.
		this.balance = balance;
		UpdateBalance (balance);
	}

	//Highlight Wining numbers
	public void HighlightWonNumber (string number, int totalWin, int singleWin, int doubleWin, int tripleWin)
	{
		// Uses powerSpinValue only when the mode flag is on, so value 3 with mode off still gives
		// 1 and the plain dialog.
		int multiplier = 1;
		if (powerSpinMode) {
			multiplier = powerSpinValue;
		}
		// The wheels pass the first digit twice before the second, so "38" arrives as "338":
		// characters 1-2 name the double seat and character 2 the single seat.
		string doubleNum = number.Substring (1, 2);
		string singleNum = number.Substring (2, 1);
		// The index passed on, 1 for single and 2 for double, tells PlayWinPS which win effect to
		// play.
		ShowSeatWin (singleNum, singleWin, winSingleBetSlotInfoUI, 1);
		ShowSeatWin (doubleNum, doubleWin, winDoubleBetSlotInfoUI, 2);

		if (totalWin > 0) {
			ShowStartAnimPanel ();
			UpdateStatusMsg (Constants.YOU_WIN);
			// Wins of 900 or more get no win sound from this method.
			if (totalWin < 900) {
				AudioManager.Instance.PlayEffects (Effects.WIN);
			}
			Blink ();
			ShowWinDialog ();
			if (multiplier > 1) {
				windialog2X.GetComponent<Windialog2X> ().SetWinData (totalWin.ToString (), multiplier);
			} else {
				winDialog.GetComponent<WinDialog> ().SetWinData (totalWin.ToString (), singleWin.ToString (), doubleWin.ToString (), tripleWin.ToString ());
			}
		}
		// These run whether or not there was a win, returning the close and info controls after
		// the spin.
		ButtonBlocker2.SetActive (false);
		UIManager.Instance.header.EnableCloseGameBtn (true);
		EnablePlayButton (ButtonType.INFO, true);
	}

	/// <summary>
	/// Marks the won seat. Its stake comes from seatBetDict, or from previousBet once the ticket
	/// went out (the Bet button and the 5 s close empty seatBetDict).
	/// </summary>
	void ShowSeatWin (string seat, int won, GameObject infoUI, int index)
	{
		GameObject seatObj = GetSeatBySeatNo (seat);
		// A seat that paid nothing still gets the plain won sprite, but no info panel or particle
		// effect.
		if (won <= 0) {
			seatObj.GetComponent<Image> ().sprite = wonImg;
			return;
		}
		int playFor;
		// If neither dictionary has the seat, TryGetValue leaves playFor at 0, which is what the
		// panel then shows.
		if (!seatBetDict.TryGetValue (seat, out playFor)) {
			previousBet.TryGetValue (seat, out playFor);
		}
		seatObj.GetComponent<Image> ().sprite = myNumberWonImg;
		// The price map is keyed by seat length (1 or 2). Without an entry the panel stays hidden,
		// but the sprite and effect still show.
		if (Galnevio.GameController.Instance.betPriceMap.ContainsKey (seat.Length)) {
			infoUI.SetActive (true);
			// The panel is placed up and to the right of the seat, at an offset in world units.
			infoUI.transform.position = seatObj.transform.position + new Vector3 (.5f, .7f, 0f);
			infoUI.transform.Find ("NumberTxt").GetComponent<Text> ().text = seat;
			infoUI.transform.Find ("PlayForTxt").GetComponent<Text> ().text = playFor.ToString ();
			infoUI.transform.Find ("WinTxt").GetComponent<Text> ().text = won.ToString ();
		}
		UIManager.Instance.PlayWinPS (seatObj.transform, index);
	}

	void ShowStartAnimPanel ()
	{
		balAnimPanel.SetActive (true);
		balAnimPanel.transform.GetChild (0).GetComponent<Animator> ().Play ("BalanceAnim");
		// Hidden again after 1.25 s. Invoke looks up the method by name.
		Invoke (nameof (DisableStartAnimPanel), 1.25f);
	}

	void DisableStartAnimPanel ()
	{
		balAnimPanel.SetActive (false);
	}

	/// <summary>
	/// The power-mode dialog closes itself after 4 s. The plain one stays open until
	/// CloseWinDialog, which reset calls.
	/// </summary>
	public void ShowWinDialog ()
	{
		if (powerSpinValue > 1) {
			windialog2X.GetComponent<Windialog2X> ().EnableDialog (true);
			Invoke ("CloseWinDialog", 4);
		} else {
			winDialog.GetComponent<WinDialog> ().EnableDialog (true);
		}
	}

	/// <summary>
	/// Chooses by the current powerSpinValue, the same test ShowWinDialog uses.
	/// </summary>
	public void CloseWinDialog ()
	{
		if (powerSpinValue > 1) {
			windialog2X.GetComponent<Windialog2X> ().EnableDialog (false);
		} else {
			winDialog.GetComponent<WinDialog> ().EnableDialog (false);
		}
	}

	public void UpdateResult (string data)
	{
		Result.text = data;
	}

	public void EnablePlayButton (ButtonType bttonType, bool enable)
	{
		// DC has the five table buttons only; other types are ignored.
		Button btn = null;
		Sprite enabledSprite = null;
		switch (bttonType) {
		case ButtonType.CLEAR: btn = clearBtn; enabledSprite = clearBtnEnabled; break;
		case ButtonType.DOUBLE: btn = doubleUpBtn; enabledSprite = doubleUpBtnEnabled; break;
		case ButtonType.INFO: btn = infoBtn; enabledSprite = infoBtnEnabled; break;
		case ButtonType.REPEAT: btn = rebetBtn; enabledSprite = rebetBtnEnabled; break;
		case ButtonType.BET: btn = betBtn; enabledSprite = betBtnEnabled; break;
		default: return;
		}
		// Only enabling swaps in the enabled sprite. Disabling leaves the current sprite and just
		// clears interactable.
		if (enable) {
			btn.GetComponent<Image> ().sprite = enabledSprite;
		}
		btn.interactable = enable;
	}

	public void EnableInfoAnimation (bool enable)
	{
		// A zero-length CrossFade switches to the state at once.
		if (enable)
			infoAnimator.CrossFade ("InfoBtnAnimation", 0f);
		else
			infoAnimator.CrossFade ("InfoIdleAnimation", 0f);
	}

	public void EnableWinLabel (bool enable)
	{
		winTxt.gameObject.SetActive (enable);
	}

	/// <summary>
	/// The text and badge arrays are bounds-checked separately, so an index past either one simply
	/// skips that part.
	/// </summary>
	public void UpdateGamePlayHistory (int index, string data, int bonus, string drawTime)
	{
		if (index < gamePlayHis.Length) {
			gamePlayHis [index].text = data;
		}
		if (index < hisBonusImg.Length) {
			// A bonus above 1 shows its multiplier badge, sprite bonus-1.
			Sprite[] powerValSprite = wheel.GetComponent<WheelDC> ().powerValSprite;
			// Bonus 3 shows sprite 2. A bonus of 1 or less, or one past the sprite array, hides
			// the badge.
			if (bonus > 1 && bonus - 1 < powerValSprite.Length) {
				hisBonusImg [index].gameObject.SetActive (true);
				hisBonusImg [index].sprite = powerValSprite [bonus - 1];
			} else {
				hisBonusImg [index].gameObject.SetActive (false);
			}
		}
	}

	public void UpdatePlayForChips (int chips)
	{
		txtInPlay.text = chips.ToString ();
	}

	public void UpdateWonChips (string chips)
	{
		winTxt.text = chips;
	}

	public void ClearBtnPressed ()
	{
		SendClearRequest (false);
	}

	/// <summary>
	/// OnError is handed to the request as its failure callback. Double does the same.
	/// </summary>
	public void RepeatBtnPressed ()
	{
		SendRebetRequest (OnError);
	}

	public void InfoBtnPressed ()
	{
		OnInfoPressed ();
	}

	public void BetBtnPressed ()
	{
		// The ticket goes out first; the staged chips are then cleared without a refund.
		SendAllBetRequest ();
		SendClearRequest (true);
	}

	public void DoubleBtnPressed ()
	{
		SendDoubleRequest (OnError);
	}

	public void OnHistoryPressed (bool useDate = false)
	{
		infoPanel.GetComponent<InfoPanel> ().OnHistoryPressed (useDate);
	}

	public void OnInfoPressed ()
	{
		infoPanel.GetComponent<InfoPanel> ().OnInfoPressed ();
	}

	public void OnCloseInfoDialog ()
	{
		infoPanel.GetComponent<InfoPanel> ().OnCloseInfoDialog ();
	}

	// WheelScript methods

	public void CancelTweens ()
	{
		wheel.GetComponent<WheelDC> ().CancelTweens ();
	}

	public void ShowPowerModeAfterSpin (bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<WheelDC> ().ShowPowerModeAfterSpin (powerSpinValue, powerSpinMode);
	}

	public void ShowPowerModeOnReset (bool powerSpinMode, int powerSpinValue)
	{
		wheel.GetComponent<WheelDC> ().ShowPowerModeOnReset (powerSpinValue, powerSpinMode);
	}

	/// <summary>
	/// Cancelling first restarts the 3-second timer, so each new message gets its full time on
	/// txtMsg. infoTextMsg keeps the text after txtMsg is cleared.
	/// </summary>
	public void UpdateStatusMsg (string msg)
	{
		txtMsg.text = msg;
		CancelInvoke ("hideMsg");
		Invoke ("hideMsg", 3.0f);
		infoTextMsg.text = msg;
		Blink ();
	}

	void hideMsg ()
	{
		txtMsg.text = string.Empty;
	}

	/// <summary>
	/// Reactivates the blink object in case it was inactive, then plays the blink state.
	/// </summary>
	public void Blink ()
	{
		blinkAnimator.gameObject.SetActive (true);
		blinkAnimator.Play ("blinkanim");
	}
}
