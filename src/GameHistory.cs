/*
 * Records for ticket history, single and group bets, undo entries of row and column bets, and
 * drawn results. Each constructor copies its arguments into properties whose setters are private,
 * so the values cannot be reassigned from outside once built. The lists and the SFS array are held
 * by reference, though, so their contents can still change. GroupBtnScript creates MultiBet
 * entries. Report groups GameHistory entries by gameId and sums their chips.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>One ticket of the player: its bets and outcome.</summary>
public class GameHistory
{
	public string gameId { get; private set; }
	/// <summary>
	/// Report adds this up per gameId over the tickets that are not cancelled, and subtracts the
	/// summed winChips to get the end points.
	/// </summary>
	public int playedChips { get; private set; }
	public int winChips { get; private set; }
	public bool claimed { get; private set; }
	public int ticketId { get; private set; }
	public List<Bets> BetS { get; private set; }
	public List<Bets> BetD { get; private set; }
	public List<Bets> BetT { get; private set; }
	public string luckyNo { get; private set; }
	public int bonusSpinVal { get; private set; }
	/// <summary>
	/// Report.Stamp expects "dd-MM-yyyy HH:mm:ss" here. Any other text is passed through to the
	/// report row unchanged.
	/// </summary>
	public string DrawTime { get; private set; }
	public string ticketTime { get; private set; }
	/// <summary>
	/// A cancelled ticket is skipped by Report's local totals, so it adds to neither played nor
	/// won.
	/// </summary>
	public bool cancelled { get; private set; }
	public double comm { get; private set; }
	public List<GroupBets> GroupBs { get; private set; }
	public bool hasBonus { get; private set; }

	public GameHistory(string gameId, int playedChips, int winChips, bool claimed, int ticketId, List<Bets> betS, List<Bets> betD, List<Bets> betT,
		string luckyNo, int bonusSpinVal, string drawTime, string ticketTime, bool cancelled, double comm, List<GroupBets> groupBs, bool hasBonus) {
		this.gameId = gameId; this.playedChips = playedChips; this.winChips = winChips; this.claimed = claimed; this.ticketId = ticketId;
		BetS = betS; BetD = betD; BetT = betT; this.luckyNo = luckyNo; this.bonusSpinVal = bonusSpinVal; DrawTime = drawTime;
		this.ticketTime = ticketTime; this.cancelled = cancelled; this.comm = comm; GroupBs = groupBs; this.hasBonus = hasBonus;
	}
}

/// <summary>Chips on one seat of a ticket.</summary>
public class Bets
{
	public string seatNo { get; private set; }
	public int chips { get; private set; }
	public double prize { get; private set; }
	public Bets(string seatNo, int chips, double prize) { this.seatNo = seatNo; this.chips = chips; this.prize = prize; }
}

/// <summary>Chips on one seat placed through a group bet.</summary>
public class GroupBets
{
	public string groupID { get; private set; }
	public string seatNo { get; private set; }
	public int chips { get; private set; }
	public double prize { get; private set; }
	public GroupBets(string groupID, string seatNo, int chips, double prize) { this.groupID = groupID; this.seatNo = seatNo; this.chips = chips; this.prize = prize; }
}

/// <summary>Entry of GameController.multiBetHistory: a row/column set staked by a button, {bet, seat} each.</summary>
public class MultiBet
{
	/// <summary>
	/// Undo matches this field by reference, so it finds the newest set staked by that exact button
	/// instance.
	/// </summary>
	public GroupBtnScript button { get; private set; }
	/// <summary>
	/// Holds one object per seat of the button, each with an int "bet" and a text "seat". A right
	/// click sends the whole array back unchanged to undo the set.
	/// </summary>
	public ISFSArray bets { get; private set; }
	public MultiBet(GroupBtnScript button, ISFSArray bets) { this.button = button; this.bets = bets; }
}

/// <summary>One drawn result: draw time, number and power-spin value.</summary>
public class ResultHistory
{
	public string date { get; private set; }
	public string result { get; private set; }
	public string powerSpin { get; private set; }
	public ResultHistory(string date, string result, string powerSpin) { this.date = date; this.result = result; this.powerSpin = powerSpin; }
}
