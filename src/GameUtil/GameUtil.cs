/*
 * Shared types for the game screens: enums for game and button kinds, small records of spin, win
 * and reset values, and the GameCentre interface through which the loaded game is driven. The
 * records keep their values behind private setters. TotalWinAmount is the exception and can be
 * filled after construction. GameCentre pairs Update… methods, which take already-parsed values,
 * with Send… methods that start requests. Three of the Send methods report failure through an
 * Action<Exception> callback.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace GameUtil
{
	/// <summary>
	/// NO_GAME is declared first, so it is the enum's default value. Report prints DOUBLE_CHANCE as
	/// "DC1" and every other value by its own name. GroupBtnScript takes the Game component for TC1
	/// and the GameDC component for anything else.
	/// </summary>
	public enum GameType { NO_GAME, TC1, DOUBLE_CHANCE, GameS2W1, GameS2W2, GameJJ1, GameJJ2, GameSOLRIVAN, Game16C, Game52C, RT1, ABC1, TFC1, HR1, DC_AB1 }

	public enum ButtonType { BET, CLEAR, DOUBLE, EVENS, INFO, ODDS, REMOVE, REPEAT }

	public enum RandomBet { FULL, PARTIAL, NONE }

	public class SpinHistory
	{
		public string luckyNo { get; private set; }
		public int bonusSpin { get; private set; }
		public string drawTime { get; private set; }
		public SpinHistory(string luckyNo, int bonusSpin, string drawTime) { this.luckyNo = luckyNo; this.bonusSpin = bonusSpin; this.drawTime = drawTime; }
	}

	/// <summary>
	/// Unlike the other records its setters are public, so it is filled one property at a time
	/// after construction.
	/// </summary>
	public class TotalWinAmount
	{
		public int singleWin { get; set; }
		public int doubleWin { get; set; }
		public int tripleWin { get; set; }
		public int andarWin { get; set; }
		public int baharWin { get; set; }
	}

	public class ResetData
	{
		public string spinNo { get; private set; }
		public int gameTime { get; private set; }
		public string gameID { get; private set; }
		public string nextSpin { get; private set; }
		public string rules { get; private set; }
		public ResetData(string spinNo, int gameTime, string gameID, string nextSpin, string rules) {
			this.spinNo = spinNo; this.gameTime = gameTime; this.gameID = gameID; this.nextSpin = nextSpin; this.rules = rules;
		}
	}

	/// <summary>What UIManager calls on the loaded game (field gc).</summary>
	public interface GameCentre
	{
		int curChip { get; set; }
		int gameTime { get; }
		int inPlay { get; set; }
		/// <summary>
		/// Tab n covers seats n00–n99. GroupBtnScript multiplies the same-named UIManager value by
		/// 100 to offset section-3 seats. For example, tab 4 with column "7" gives the seats 407,
		/// 417 … 497.
		/// </summary>
		int tripleBetTabIndex { get; set; }
		/// <summary>
		/// Keys are zero-padded seat strings, such as "07" in section 2 or "407" in section 3. A
		/// missing key means no chips are on that seat.
		/// </summary>
		Dictionary<string, int> seatBetDict { get; set; }
		Dictionary<string, int> groupBetDict { get; set; }
		Dictionary<string, int> previousBet { get; set; }
		Dictionary<string, int> previousGroupBet { get; set; }
		bool powerSpinMode { get; set; }
		int powerSpinValue { get; set; }
		void Init(string roomID);
		void ClearGame();
		void StopGame();
		void EnableBlocker(bool enable);
		void UpdateRoomID(string roomID);
		void UpdateGameTimer(int time);
		void UpdatePlayForChips(int chips);
		void UpdateStatusMsg(string msg);
		void UpdateAdjustPointResponse(int balance);
		void UpdateTransferPointResponse(int balance);
		void UpdateInitResponse(int bal, int inplay, string roomID, int gTime, string rules, int singleBetL, int doubleBetL, int tripleBetL,
			bool powerSpinM, int powerSpinV, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool aClaim);
		void UpdateCurrentTimeResponse(int time);
		void UpdateRoundTwoResponse(int time, Dictionary<string, int> bets);
		void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV);
		void UpdateCheckNetworkResponse(string cmd, SFSObject data);
		void UpdateBettingResponse(ISFSObject data, int balance, int inplay);
		void UpdateDoubleResponse(int balance, int inplay, ISFSArray seats);
		void UpdateClearResponse(int balance, int inplay);
		void UpdateStopResponse();
		void UpdateBonusResponse(bool bonus, int value);
		void UpdateResetResponse(ResetData data);
		void UpdateBetSavedResponse(GameHistory tickData, int balance, string ticketID, string nextSpin);
		void UpdateClaimTicketResponse(string ticketID, int balance);
		void UpdateAutoClaimResponse(bool autoClaim);
		void UpdateClaimTodayTicketResponse(int balance);
		void UpdateNotClaimedResponse(string cmd, SFSObject data);
		void UpdateDeleteResponse(string ticketID, int balance);
		void UpdateBetResponse(int balance, int inplay);
		void UpdateBetErrorResponse();
		void UpdateBetNotSavedResponse(int balance);
		void UpdateStopBettingResponse();
		void SendBetRequest(string seatNo, Action<Exception> onError);
		void SendClearSingleBetRequest(int lastBet, string seatNo, bool group);
		/// <summary>
		/// Tab is 0 whenever section is not 3. GroupBtnScript reads inPlay straight after this call
		/// returns and records an undo entry only if inPlay changed.
		/// </summary>
		void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError);
		/// <summary>
		/// Receives the array stored in a MultiBet, one {bet, seat} object per seat.
		/// </summary>
		void SendUndoGroupBetRequest(ISFSArray bets);
		void SendGroupBetRequest(string seat, string groupName, Action<Exception> onError);
	}
}
