/*
 * Builds plain-text tickets for bet, reprint, cancel and claim events and prints them with
 * System.Drawing printing. Bet and reprint tickets also get a Code 128 barcode of the ticket ID.
 * CreateData picks the ticket sections by PrintType and formats bet lines by the current game
 * type. It turns coded seat numbers or bet groups into readable names, sometimes by matching scene
 * buttons found with FindObjectsOfType, and pads columns with fixed runs of spaces. CreateFile
 * joins the parts, builds the barcode and starts a PrintDocument. CreateReportData prints any text
 * the same way, without a barcode. The page handlers read their input only from fields that must
 * be set before Print is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using Galnevio;
using LitJson;
using UnityEngine;

namespace PrinterComponents
{
	/// <summary>
	/// Unity component that formats and prints tickets. It keeps per-job printing state in fields,
	/// so only one print job should run through an instance at a time.
	/// </summary>
	public class PrinterJob : MonoBehaviour
	{
#region "Private & Public variables" || Region for list variables
		/// <summary>
		/// Set in Start to the TEMP environment variable plus a trailing backslash. If TEMP is
		/// unset, the concatenation leaves just the backslash.
		/// </summary>
		string pathToDownload;
		/// <summary>
		/// Source of the text lines for the current job. It is set by CreateFile or
		/// CreateReportData, read by the page handlers, and closed once Print returns.
		/// </summary>
		StreamReader streamDataReader;
		/// <summary>
		/// Wraps the barcode image bytes. pd_PrintPage uses only its BaseStream, to load the image.
		/// </summary>
		StreamReader barcodeReader;
		/// <summary>
		/// Ticket kind of the current job. pd_PrintPage reads it to decide whether to draw the
		/// barcode.
		/// </summary>
		PrintType printType;
		/// <summary>
		/// Font currently in use by a page handler. It is replaced and disposed around every drawn
		/// line rather than kept for the whole page.
		/// </summary>
		System.Drawing.Font printFont;
		/// <summary>
		/// True until the first page handler call of a job finishes. It limits the large bold
		/// second line to page one.
		/// </summary>
		bool firstPage;
		#endregion;

		// Use this for initialization
		void Start ()
		{
			// Start runs when Unity enables the component, so this path is empty before then.
			pathToDownload = Environment.GetEnvironmentVariable ("TEMP") + "\\";
		}

		#region Common Functions

		/// <summary>
		/// int.TryParse leaves val at 0 on failure, so null, empty or non-numeric text and
		/// out-of-range values all return 0.
		/// </summary>
		private static int parseInt (string data)
		{
			int val;
			int.TryParse (data, out val);
			return val;
		}

		/// <summary>
		/// Pads a three-per-row bet column by the length of its text. For example, seat "7" (length
		/// 1) gets 8 spaces and chips "250" (length 3) gets 4. Lengths outside 1–5 get no padding,
		/// so longer values push the next column right.
		/// </summary>
		static string spacing (int length)
		{
			string temp = string.Empty;
			switch (length) {
			case 1:
				temp = "        ";
				break;
			case 2:
				temp = "      ";
				break;
			case 3:
				temp = "    ";
				break;
			case 4:
				temp = "  ";
				break;
			case 5:
				temp = "";
				break;

			}
			return temp;
		}

		/// <summary>
		/// Pads a roulette bet name before its chips value. The exact names listed below get fixed
		/// widths. Any other name is padded by its length, e.g. a 5-character number list such as
		/// "1,2,3" gets 29 spaces. A C# switch matches the named cases first even though default is
		/// written first, so "Red" gets 32 spaces, not the 33 for length 3.
		/// </summary>
		string groupBetSpacingRT (string data)
		{
			string temp = string.Empty;
			switch (data) {
			default:
				{
					// Lengths 0 and above 17 match no case and get no padding.
					switch (data.Length) {
					case 1:
						temp = new string (' ', 37);
						break;
					case 2:
						temp = new string (' ', 35);
						break;
					case 3:
						temp = new string (' ', 33);
						break;
					case 4:
						temp = new string (' ', 31);
						break;
					case 5:
						temp = new string (' ', 29);
						break;
					case 6:
						temp = new string (' ', 29);
						break;
					case 7:
						temp = new string (' ', 27);
						break;
					case 8:
						temp = new string (' ', 25);
						break;
					case 9:
						temp = new string (' ', 24);
						break;
					case 10:
						temp = new string (' ', 23);
						break;
					case 11:
						temp = new string (' ', 20);
						break;
					case 12:
						temp = new string (' ', 20);
						break;
					case 13:
						temp = new string (' ', 18);
						break;
					case 14:
						temp = new string (' ', 16);
						break;
					case 15:
						temp = new string (' ', 15);
						break;
					case 16:
						temp = new string (' ', 13);
						break;
					case 17:
						temp = new string (' ', 11);
						break;
					}
					break;
				}
			case "Column":
				{
					temp = new string (' ', 26);
					break;
				}
			case "Row":
				{
					temp = new string (' ', 31);
					break;
				}
			case "1 - 18":
				{
					temp = new string (' ', 29);
					break;
				}
			case "19 - 36":
				{
					temp = new string (' ', 27);
					break;
				}
			case "Red":
				{
					temp = new string (' ', 32);
					break;
				}
			case "Black":
				{
					temp = new string (' ', 29);
					break;
				}
			case "Odd":
				{
					temp = new string (' ', 31);
					break;
				}
			case "Even":
				{
					temp = new string (' ', 30);
					break;
				}
			}
			return temp;
		}

		/// <summary>
		/// Pads a rank-plus-suit name from the JJ, 16-card and 24-card decoders before its chips
		/// column. Names not listed, including the empty string a failed decode returns, get no
		/// padding.
		/// </summary>
		string groupSpacing (string name)
		{
			string temp = string.Empty;
			switch (name) {
			case "JH":
			case "JS":
			case "JD":
			case "JC":
				temp = "          ";
				break;
			case "10H":
			case "10S":
			case "10D":
			case "10C":
				temp = "          ";
				break;
			case "9H":
			case "9S":
			case "9D":
			case "9C":
				temp = "          ";
				break;
			case "AK":
			case "AQ":
			case "AJ":
			case "AH":
			case "AC":
			case "AS":
			case "AD":
				temp = "          ";
				break;
			case "QH":
			case "QS":
			case "QD":
			case "QC":
				temp = "         ";
				break;
			case "KH":
			case "KS":
			case "KD":
			case "KC":
				temp = "          ";
				break;
			}
			return temp;
		}

		/// <summary>
		/// Padding for suit-plus-rank names from JJ52ResultProcess. The default case always
		/// overwrites the initial value, so any name not listed gets 12 spaces.
		/// </summary>
		string groupSpacing52 (string name)
		{
			string temp = "           ";
			switch (name) {
			case "HJ":
			case "SJ":
			case "DJ":
			case "CJ":
				temp = "            ";
				break;
			case "HQ":
			case "SQ":
			case "DQ":
			case "CQ":
			case "HK":
			case "SK":
			case "DK":
			case "CK":
				temp = "           ";
				break;
			case "HA":
			case "SA":
			case "DA":
			case "CA":
				temp = "           ";
				break;
			case "H10":
			case "S10":
			case "D10":
			case "C10":
				temp = "          ";
				break;
			default:
				temp = "            ";
				break;
			}
			return temp;
		}

		/// <summary>
		/// Pads a chips value in the two-per-row layout by its digit count. For example, 50 (2
		/// digits) gets 12 spaces. Lengths 1–5, 8, 9 and 11 have entries, and all others get none.
		/// </summary>
		string groupBetSpacing (int length)
		{
			string temp = string.Empty;
			switch (length) {
			case 1:
				temp = "              ";
				break;
			case 2:
				temp = "            ";
				break;
			case 3:
				temp = "          ";
				break;
			case 4:
				temp = "        ";
				break;
			case 5:
				temp = "         ";
				break;
			case 11:
				temp = "             ";
				break;
			case 8:
				temp = "                   ";
				break;
			case 9:
				temp = "                 ";
				break;
			}

			return temp;
		}
#endregion



		/// <summary>
		/// Lays out group bets two per row as name, padding, chips, padding, using the decoder and
		/// padding table for the current game type. The loop's own i++ plus the i++ inside each
		/// case consume two bets per row. For example, 3 bets give rows [0,1] and [2, blank], where
		/// the blank columns are 10 spaces each. At most the first 200 bets are printed. For game
		/// types not listed, the loop runs but adds no rows, so the result is empty.
		/// </summary>
		string groupBetItems (List<GroupBets> groupBet)
		{

			string nameColumn1 = string.Empty;
			string chipsColumn1 = string.Empty;
			string nameColumn2 = string.Empty;
			string chipsColumn2 = string.Empty;
			string _responseData = string.Empty;
			int length = groupBet.Count > 200 ? 200 : groupBet.Count;
			string name1 = string.Empty;
			int chipsLength1 = 0;

			string name2 = string.Empty;
			int chipsLength2 = 0;

			for (int i = 0; i < length; i++) {
				switch (UIManager.Instance.gameType) {
				case GameUtil.GameType.GameJJ1:
				case GameUtil.GameType.GameJJ2:
				case GameUtil.GameType.GameSOLRIVAN:
					
					// The decoder is called twice, once for the padding lookup and once for the
					// printed name. When it searches the scene, both calls repeat the search.
					name1 = JJResultProcess (groupBet [i].seatNo);
					chipsLength1 = groupBet [i].chips.ToString ().Length;
					nameColumn1 = JJResultProcess (groupBet [i].seatNo) + groupSpacing (name1);
					chipsColumn1 = groupBet [i].chips + groupBetSpacing (chipsLength1);
					if (i + 1 < length) {
						name2 = JJResultProcess (groupBet [i + 1].seatNo);
						chipsLength2 = groupBet [i + 1].chips.ToString ().Length;
						nameColumn2 = JJResultProcess (groupBet [i + 1].seatNo) + groupSpacing (name2);
						chipsColumn2 = groupBet [i + 1].chips + groupBetSpacing (chipsLength2);
						i++;
					} else {
						nameColumn2 = "          ";
						chipsColumn2 = "          ";
					}

					_responseData += nameColumn1 + chipsColumn1 + nameColumn2 + chipsColumn2 + "\n";
					break;
				// Same two-column layout as above, with the 16-card decoder.
				case GameUtil.GameType.Game16C:
					name1 = JJ16ResultProcess (groupBet [i].seatNo);
					chipsLength1 = groupBet [i].chips.ToString ().Length;
					nameColumn1 = JJ16ResultProcess (groupBet [i].seatNo) + groupSpacing (name1);
					chipsColumn1 = groupBet [i].chips + groupBetSpacing (chipsLength1);
					if (i + 1 < length) {
						name2 = JJ16ResultProcess (groupBet [i + 1].seatNo);
						chipsLength2 = groupBet [i + 1].chips.ToString ().Length;
						nameColumn2 = JJ16ResultProcess (groupBet [i + 1].seatNo) + groupSpacing (name2);
						chipsColumn2 = groupBet [i + 1].chips + groupBetSpacing (chipsLength2);
						i++;
					} else {
						nameColumn2 = "          ";
						chipsColumn2 = "          ";
					}

					_responseData += nameColumn1 + chipsColumn1 + nameColumn2 + chipsColumn2 + "\n";
					break;
				// Same two-column layout, with the 24-card decoder.
				case GameUtil.GameType.TFC1:
					name1 = JJ24ResultProcess (groupBet [i].seatNo);
					chipsLength1 = groupBet [i].chips.ToString ().Length;
					nameColumn1 = JJ24ResultProcess (groupBet [i].seatNo) + groupSpacing (name1);
					chipsColumn1 = groupBet [i].chips + groupBetSpacing (chipsLength1);
					if (i + 1 < length) {
						name2 = JJ24ResultProcess (groupBet [i + 1].seatNo);
						chipsLength2 = groupBet [i + 1].chips.ToString ().Length;
						nameColumn2 = JJ24ResultProcess (groupBet [i + 1].seatNo) + groupSpacing (name2);
						chipsColumn2 = groupBet [i + 1].chips + groupBetSpacing (chipsLength2);
						i++;
					} else {
						nameColumn2 = "          ";
						chipsColumn2 = "          ";
					}

					_responseData += nameColumn1 + chipsColumn1 + nameColumn2 + chipsColumn2 + "\n";
					break;
				// Same two-column layout, but the 52-card names are suit first, so they use
				// groupSpacing52 for padding.
				case GameUtil.GameType.Game52C:
					name1 = JJ52ResultProcess (groupBet [i].seatNo);
					chipsLength1 = groupBet [i].chips.ToString ().Length;
					nameColumn1 = JJ52ResultProcess (groupBet [i].seatNo) + groupSpacing52 (name1);
					chipsColumn1 = groupBet [i].chips + groupBetSpacing (chipsLength1);
					if (i + 1 < length) {
						name2 = JJ52ResultProcess (groupBet [i + 1].seatNo);
						chipsLength2 = groupBet [i + 1].chips.ToString ().Length;
						nameColumn2 = JJ52ResultProcess (groupBet [i + 1].seatNo) + groupSpacing52 (name2);
						chipsColumn2 = groupBet [i + 1].chips + groupBetSpacing (chipsLength2);
						i++;
					} else {
						nameColumn2 = "          ";
						chipsColumn2 = "          ";
					}

					_responseData += nameColumn1 + chipsColumn1 + nameColumn2 + chipsColumn2 + "\n";
					break;
				}

			}
			return _responseData;
		}

		/// <summary>
		/// Prints one group bet per row: the readable name, padding from groupBetSpacingABC, then
		/// the chips. It is capped at 200 rows. Any bet whose name cannot be resolved prints as
		/// blank padding followed by its chips.
		/// </summary>
		string groupBetItemsABC (List<GroupBets> groupBet)
		{
			string nameColumn = string.Empty;
			string chipsColumn = string.Empty;
			string _responseData = string.Empty;
			int length = groupBet.Count > 200 ? 200 : groupBet.Count;
			string name = string.Empty;
			int chipsLength = 0;

			for (int i = 0; i < length; i++) {
				name = ABCResultProcess (groupBet[i].seatNo, groupBet [i].groupID);
				chipsLength = groupBet [i].chips.ToString ().Length;
				nameColumn = ABCResultProcess (groupBet[i].seatNo, groupBet [i].groupID) + groupBetSpacingABC (name);
				chipsColumn = groupBet [i].chips.ToString ();
				_responseData += nameColumn + chipsColumn +"\n";
			}
			return _responseData;
		}

		/// <summary>
		/// Prints one roulette group bet per row, as name, padding by groupBetSpacingRT, then
		/// chips. It is capped at 200 rows.
		/// </summary>
		string groupBetItemsRT (List<GroupBets> groupBet)
		{
			string nameColumn = string.Empty;
			string chipsColumn = string.Empty;
			string _responseData = string.Empty;
			int length = groupBet.Count > 200 ? 200 : groupBet.Count;
			string name = string.Empty;
			int chipsLength = 0;

			for (int i = 0; i < length; i++) {
				name = RTResultProcess (groupBet [i].seatNo, groupBet [i].groupID);
				chipsLength = groupBet [i].chips.ToString ().Length;
				nameColumn = RTResultProcess (groupBet [i].seatNo, groupBet [i].groupID) + groupBetSpacingRT (name);
				chipsColumn = groupBet [i].chips.ToString ();
				_responseData += nameColumn + chipsColumn + "\n";
			}
			return _responseData;
		}


		/// <summary>
		/// Lays out individual bets three per row as seat and chips pairs, each padded by spacing.
		/// Two in-loop increments consume up to three bets per row. For example, 4 bets give
		/// [0,1,2] then [3, blank, blank], where each blank field is 10 spaces. Only the first 200
		/// bets are used.
		/// </summary>
		private static string betItems (List<Bets> bets)
		{
			string seatColumn1 = string.Empty;
			string chipsColumn1 = string.Empty;
			string seatColumn2 = string.Empty;
			string chipsColumn2 = string.Empty;
			string seatColumn3 = string.Empty;
			string chipsColumn3 = string.Empty;
			string _responseData = string.Empty;
			int length = bets.Count > 200 ? 200 : bets.Count;
			int seatLength1 = 0;
			int chipsLength1 = 0;
			int seatLength2 = 0;
			int chipsLength2 = 0;
			int seatLength3 = 0;
			int chipsLength3 = 0;
			for (int i = 0; i < length; i++) {
				seatLength1 = bets [i].seatNo.Length;
				chipsLength1 = bets [i].chips.ToString ().Length;
				seatColumn1 = bets [i].seatNo + spacing (seatLength1);
				chipsColumn1 = bets [i].chips + spacing (chipsLength1);
				if (i + 1 < length) {
					seatLength2 = bets [i + 1].seatNo.Length;
					chipsLength2 = bets [i + 1].chips.ToString ().Length;
					seatColumn2 = bets [i + 1].seatNo + spacing (seatLength2);
					chipsColumn2 = bets [i + 1].chips + spacing (chipsLength2);
					i++;
				} else {
					seatColumn2 = "          ";
					chipsColumn2 = "          ";
				}

				// This check uses i, which may already have advanced for the second column, so the
				// third column always takes the next unused bet.
				if (i + 1 < length) {
					seatLength3 = bets [i + 1].seatNo.Length;
					chipsLength3 = bets [i + 1].chips.ToString ().Length;
					seatColumn3 = bets [i + 1].seatNo + spacing (seatLength3);
					chipsColumn3 = bets [i + 1].chips + spacing (chipsLength3);
					i++;
				} else {
					seatColumn3 = "          ";
					chipsColumn3 = "          ";
				}

				_responseData += seatColumn1 + chipsColumn1 + seatColumn2 + chipsColumn2 + seatColumn3 + chipsColumn3 + "\n";
			}



			return _responseData;
		}

		/// <summary>
		/// Turns a seat code into a card name. A 2-character code is rank digit then suit digit,
		/// e.g. "12" gives "QD". A digit outside the table adds nothing. Any other code is a comma
		/// list matched against the scene's group buttons.
		/// </summary>
		private static string JJResultProcess (string data)
		{
			string name = string.Empty;
			if (data.Length == 2) {
				string rank = string.Empty;
				string suit = string.Empty;
				switch (data.Substring (0, 1)) {
				case "0":
					rank = "J";
					break;
				case "1":
					rank = "Q";
					break;
				case "2":
					rank = "K";
					break;
				}

				switch (data.Substring (1, 1)) {
				case "0":
					suit = "H";
					break;
				case "1":
					suit = "S";
					break;
				case "2":
					suit = "D";
					break;
				case "3":
					suit = "C";
					break;
				}
				name = rank + suit;
			} else {
				// A button matches only when its ConnectButtons equal the seats position by
				// position, so order matters. The last matching button found wins. With no match,
				// the name is empty.
				string[] seats = data.Split (new char[] { ',' });
				string front_name = string.Empty;
				GroupButtonJJ[] groupButton = FindObjectsOfType<GroupButtonJJ> ();
				foreach (GroupButtonJJ child in groupButton) {

					if (child.ConnectButtons.Length == seats.Length) {
						int count = 0;
						for (int i = 0; i < child.ConnectButtons.Length; i++) {
							if (child.ConnectButtons [i] == seats [i]) {
								count++;
							}
						}
						if (count == seats.Length) {
							front_name = child.seat;
						}
					}
						

				}
				name = front_name;
			}

			return name;
		}

		/// <summary>
		/// Decodes a 2-character rank/suit code for the 16-card game, e.g. "31" gives "KS". Codes
		/// of any other length return an empty string.
		/// </summary>
		private static string JJ16ResultProcess (string data)
		{
			string name = string.Empty;
			if (data.Length == 2) {
				string rank = string.Empty;
				string suit = string.Empty;
				switch (data.Substring (0, 1)) {
				case "0":
					rank = "A";
					break;
				case "1":
					rank = "J";
					break;
				case "2":
					rank = "Q";
					break;
				case "3":
					rank = "K";
					break;
				}

				switch (data.Substring (1, 1)) {
				case "0":
					suit = "H";
					break;
				case "1":
					suit = "S";
					break;
				case "2":
					suit = "D";
					break;
				case "3":
					suit = "C";
					break;
				}
				name = rank + suit;
			}

			return name;
		}

		/// <summary>
		/// Decodes a 2-character rank/suit code for the 24-card game, where ranks run A down to 9,
		/// e.g. "42" gives "10D". Any other length returns empty.
		/// </summary>
		private static string JJ24ResultProcess (string data)
		{
			string name = string.Empty;
			if (data.Length == 2) {
				string rank = string.Empty;
				string suit = string.Empty;
				switch (data.Substring (0, 1)) {
				case "0":
					rank = "A";
					break;
				case "1":
					rank = "K";
					break;
				case "2":
					rank = "Q";
					break;
				case "3":
					rank = "J";
					break;
				case "4":
					rank = "10";
					break;
				case "5":
					rank = "9";
					break;
				}

				switch (data.Substring (1, 1)) {
				case "0":
					suit = "H";
					break;
				case "1":
					suit = "S";
					break;
				case "2":
					suit = "D";
					break;
				case "3":
					suit = "C";
					break;
				}
				name = rank + suit;
			}

			return name;
		}

		/// <summary>
		/// Decodes a 52-card code as suit digit then rank index 0–12, giving suit then rank. For
		/// example, "09" gives "H10" and "211" gives "DQ". The input must have at least 2
		/// characters, or Substring throws. A 3-character code takes both trailing characters as
		/// the rank.
		/// </summary>
		private static string JJ52ResultProcess (string data)
		{
			string suit = data.Substring (0, 1);
			string rank = data.Substring (1, 1);
			// Codes longer than 3 characters keep only the second character as the rank.
			if (data.Length == 3) {
				rank = data.Substring (1, 2);
			}


			switch (suit) {
			case "0":
				suit = "H";
				break;
			case "1":
				suit = "S";
				break;
			case "2":
				suit = "D";
				break;
			case "3":
				suit = "C";
				break;
			
			}

			switch (rank) {
			case "0":
				rank = "A";
				break;
			case "1":
				rank = "2";
				break;
			case "2":
				rank = "3";
				break;
			case "3":
				rank = "4";
				break;
			case "4":
				rank = "5";
				break;
			case "5":
				rank = "6";
				break;
			case "6":
				rank = "7";
				break;
			case "7":
				rank = "8";
				break;
			case "8":
				rank = "9";
				break;
			case "9":
				rank = "10";
				break;
			case "10":
				rank = "J";
				break;
			case "11":
				rank = "Q";
				break;
			case "12":
				rank = "K";
				break;
			}

			return suit + rank;
		}



		/// <summary>
		/// Resolves an ABC1 group bet to its printed name by finding the scene group button that
		/// holds the same entries as the bet. For any other game type, or for empty data, the name
		/// is empty.
		/// </summary>
		string ABCResultProcess (string data,string groupID)
		{
			string betName = string.Empty;

			switch (UIManager.Instance.gameType) {
			case GameUtil.GameType.ABC1:
				if (data != string.Empty) 
				{
					string[] seats = data.Split (new char[] { ',' });
					ABC1.GroupButtonAB[] groupButton = FindObjectsOfType<ABC1.GroupButtonAB> ();
					foreach (ABC1.GroupButtonAB child in groupButton) 
					{
						if (child.connectButtons.Length == seats.Length) 
						{
							// Equal lengths plus an empty Except mean the button holds the same
							// entries as the bet, in any order. The last matching button found
							// sets betName.
							string[] unmatched = child.connectButtons.Except (seats).ToArray ();
							if (unmatched.Length==0) 
							{
								switch (child._groupBetTypes) 
								{
								case ABC1.GroupButtonAB.GroupBetType.SINGLE:
									// child.name is the name of the button's GameObject. It prints
									// as is unless it is one of the face-value names mapped below.
									switch (child.name) 
									{
									default:
										betName = child.name;
										break;
									case "1":
										betName = "A";
										break;
									// Button "7" sets betName only for group AB_GRP4. Otherwise betName
									// keeps any earlier match or stays empty. PERFECT works the
									// same way with AB_GRPP.
									case "7":
										if (groupID == "AB_GRP4") {
											betName = "7";
										}
										break;
									case "11":
										betName = "J";
										break;
									case "12":
										betName = "Q";
										break;
			
									case "13":
										betName = "K";
										break;
									}
									break;
								case ABC1.GroupButtonAB.GroupBetType.SMALL:
									betName = "Small";
									break;
								case ABC1.GroupButtonAB.GroupBetType.PERFECT:
									if (groupID == "AB_GRPP") {
										betName = "Perfect";
									}
									break;
								case ABC1.GroupButtonAB.GroupBetType.BIG:
									betName = "Big";
									break;
								case ABC1.GroupButtonAB.GroupBetType.SPADE:
									betName = "Spade";
									break;
								case ABC1.GroupButtonAB.GroupBetType.HEART:
									betName = "Heart";
									break;
								case ABC1.GroupButtonAB.GroupBetType.CLUB:
									betName = "Club";
									break;
								case ABC1.GroupButtonAB.GroupBetType.DIAMOND:
									betName = "Diamond";
									break;
								case ABC1.GroupButtonAB.GroupBetType.RED:
									betName = "Red";
									break;
								case ABC1.GroupButtonAB.GroupBetType.BLACK:
									betName = "Black";
									break;
								case ABC1.GroupButtonAB.GroupBetType.ANDAR:
									betName = "Andar";
									break;
								case ABC1.GroupButtonAB.GroupBetType.BAHAR:
									betName = "Bahar";
									break;
								}
							}
						}
					}

				}
				break;
			}
			return betName;
		}

		/// <summary>
		/// Padding for ABC bet names, with the same widths as groupBetSpacingRT. "Red" and "Black"
		/// get their named widths. Other names such as "Spade" or "A" are padded by length, e.g.
		/// "A" gets 37 spaces.
		/// </summary>
		string groupBetSpacingABC (string data)
		{
			string temp = string.Empty;
			switch (data) {
			default:
				{
					switch (data.Length) {
					case 1:
						temp = new string (' ', 37);
						break;
					case 2:
						temp = new string (' ', 35);
						break;
					case 3:
						temp = new string (' ', 33);
						break;
					case 4:
						temp = new string (' ', 31);
						break;
					case 5:
						temp = new string (' ', 29);
						break;
					case 6:
						temp = new string (' ', 29);
						break;
					case 7:
						temp = new string (' ', 27);
						break;
					case 8:
						temp = new string (' ', 25);
						break;
					case 9:
						temp = new string (' ', 24);
						break;
					case 10:
						temp = new string (' ', 23);
						break;
					case 11:
						temp = new string (' ', 20);
						break;
					case 12:
						temp = new string (' ', 20);
						break;
					case 13:
						temp = new string (' ', 18);
						break;
					case 14:
						temp = new string (' ', 16);
						break;
					case 15:
						temp = new string (' ', 15);
						break;
					case 16:
						temp = new string (' ', 13);
						break;
					case 17:
						temp = new string (' ', 11);
						break;
					}
					break;
				}
			case "Column":
				{
					temp = new string (' ', 26);
					break;
				}
			case "Row":
				{
					temp = new string (' ', 31);
					break;
				}
			case "1 - 18":
				{
					temp = new string (' ', 29);
					break;
				}
			case "19 - 36":
				{
					temp = new string (' ', 27);
					break;
				}
			case "Red":
				{
					temp = new string (' ', 32);
					break;
				}
			case "Black":
				{
					temp = new string (' ', 29);
					break;
				}
			case "Odd":
				{
					temp = new string (' ', 31);
					break;
				}
			case "Even":
				{
					temp = new string (' ', 30);
					break;
				}
			}
			return temp;
		}

		/// <summary>
		/// Turns a roulette bet into its printed name, choosing by group ID. Number-list groups
		/// print their numbers. Dozen and row groups are matched to a scene button and renamed.
		/// Outside bets get fixed labels. Unknown group IDs give an empty name.
		/// </summary>
		private static string RTResultProcess (string data, string groupName)
		{
			string betName = string.Empty;
			switch (groupName) {
			case "R_GRP1":
			case "R_GRP2":
			case "R_GRP3":
			case "R_GRP4":
			case "R_GRP5":
			case "R_GRP6":
				string[] numbers = data.Split (new char[] { ',' });
				Debug.Log (data);
				for (int i = 0; i < numbers.Length; i++) {
					Debug.Log ("|" + numbers [i] + "|");
					// Replaces the entry "37" with "00", so "36,37" prints as "36,00".
					if (numbers [i] == "37") {
						numbers [i] = "00";
					}
				}
				betName = string.Join (",", numbers);

				break;
			case "R_GRPC12":
				// The match compares the comma-joined button list to data exactly, so order and
				// spacing must agree. The last matching button wins.
				ButtonConnecter[] groupButton = FindObjectsOfType<ButtonConnecter> ();
				foreach (ButtonConnecter child in groupButton) {
					string buttonSeats = string.Join (",", child.ConnectButtons);
					if (data.Length == buttonSeats.Length && data == buttonSeats) {
						betName = child.name;
					}
				}
				switch (betName) {
				case "C1":
					betName = "1st 12";
					break;
				case "C2":
					betName = "2nd 12";
					break;
				case "C3":
					betName = "3rd 12";
					break;
				}

				break;
			case "R_GRPR12":
				groupButton = FindObjectsOfType<ButtonConnecter> ();
				foreach (ButtonConnecter child in groupButton) {
					string buttonSeats = string.Join (",", child.ConnectButtons);
					if (data.Length == buttonSeats.Length && data == buttonSeats) {
						betName = child.name;
					}
				}
				// Swaps R1 and R3 before labelling, so the button named R1 prints as "3 Row" and
				// R3 prints as "1 Row". R2 is unchanged.
				switch (betName) {
				case "R1":
					betName = "R3";
					break;
				case "R3":
					betName = "R1";
					break;
				}

				switch (betName) {
				case "R1":
					betName = "1 Row";
					break;
				case "R2":
					betName = "2 Row";
					break;
				case "R3":
					betName = "3 Row";
					break;
				}

				break;

			case "R_GRP1-18":
				betName = "1 - 18";
				break;
			case "R_GRP19-36":
				betName = "19 - 36";
				break;

			case "R_GRPR":
				betName = "Red";
				break;
			case "R_GRPB":
				betName = "Black";
				break;
			case "R_GRPO":
				betName = "Odd";
				break;
			case "R_GRPE":
				betName = "Even";
				break;


			}
			return betName;
		}

		/// <summary>
		/// Returns the header title for the current game type. Types not listed give an empty
		/// title.
		/// </summary>
		private static string GameName ()
		{
			string _gameName = string.Empty;
			switch (UIManager.Instance.gameType) {
			case GameUtil.GameType.TC1:
				_gameName = "TRIPLE CHANCE";
				break;
			case GameUtil.GameType.GameS2W1:
			case GameUtil.GameType.GameS2W2:
				_gameName = "SPIN 2 WIN";
				break;
			case GameUtil.GameType.DOUBLE_CHANCE:
				_gameName = "Double Chance";
				break;
			case GameUtil.GameType.GameJJ1:
				_gameName = "Jeeto Joker";
				break;
			case GameUtil.GameType.GameJJ2:
				_gameName = "JEETO JOKER FAST WIN";
				break;
			case GameUtil.GameType.GameSOLRIVAN:
				_gameName = "JEETO JOKER";
				break;
			case GameUtil.GameType.RT1:
				_gameName = "Roulette";
				break;
			case GameUtil.GameType.Game16C:
				_gameName = "16 Card Timer";
				break;
			case GameUtil.GameType.Game52C:
				_gameName = "52 Card Timer";
				break;
			case GameUtil.GameType.HR1:
				_gameName = "HORSE RACE FAST WIN";
				break;
			case GameUtil.GameType.DC_AB1:
				_gameName = "DOUBLE CHANCE FAST WIN";
				break;

			}
			return _gameName;
		}

		/*
	 * create data to print.
	 *  GameName
	 *  DrawTime
	 *  GAMEID
	 *  TICKETID
	 *  TICKETTIME
	 *  TOTAL POINTS
	 *  SEATNO QTY    seatno qty
	 * 
	 */


		public void CreateData (GameHistory gameHistory, PrintType pType, int index)
		{
			// Assembles the ticket text for one ticket history entry and hands it to CreateFile.
			// header and header2 are the same for every kind. The body and footer depend on pType,
			// and the bet layout depends on the current game type.
			string header = string.Empty;
			string header2 = string.Empty;
			string footer = string.Empty;
			string body = string.Empty;

			GameController game = GameController.Instance;

			string drawTime = gameHistory.DrawTime;
			string ticketTime = gameHistory.ticketTime;
			int ticketID = gameHistory.ticketId;
			string gameId = gameHistory.gameId;
			string ticketInfo = string.Empty;
			string betInfo = string.Empty;
			string duplicateInfo = string.Empty;
			List<Bets> bets = new List<Bets> ();
			List<GroupBets> groupBets = new List<GroupBets> ();
			int totalPoints = gameHistory.playedChips;

			int claimPoints = gameHistory.winChips;
			header = "            For Amusement Only\n";
			header2 = "       BRALADOR LIVE\n";
			// Any PrintType not handled here leaves the body and footer empty, so only the two
			// header lines print.
			switch (pType) {
			case PrintType.BETSAVED:
				ticketInfo = "GAME NAME : " + GameName () + "\nTerminal : " + game.userName + "\nGame ID : " + gameId + "\nTicket ID: " + ticketID + "\n";
				// Individual bets are printed in the order S, then D, then T. Group bets are
				// collected separately for the game types that use them.
				for (int i = 0; i < gameHistory.BetS.Count; i++) {
					bets.Add (gameHistory.BetS [i]);
				}
				for (int i = 0; i < gameHistory.BetD.Count; i++) {
					bets.Add (gameHistory.BetD [i]);
				}
				for (int i = 0; i < gameHistory.BetT.Count; i++) {
					bets.Add (gameHistory.BetT [i]);
				}
				for (int i = 0; i < gameHistory.GroupBs.Count; i++) {
					groupBets.Add (gameHistory.GroupBs [i]);
				}
				// Game types not listed fall to default and print the individual-bet list. Those
				// listed print only group bets.
				switch (UIManager.Instance.gameType) {
				default:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem   point  Item   point  Item   point\n" + betItems (bets) + "\n";
					break;
				case GameUtil.GameType.GameJJ1:
				case GameUtil.GameType.GameJJ2:
				case GameUtil.GameType.GameSOLRIVAN:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (groupBets) + "\n";
					break;
				case GameUtil.GameType.RT1:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem                            point\n" + groupBetItemsRT (groupBets) + "\n";
					break;
				case GameUtil.GameType.Game16C:
				case GameUtil.GameType.Game52C:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (groupBets) + "\n";
					break;

				case GameUtil.GameType.ABC1:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem                            point\n" + groupBetItemsABC (groupBets) + "\n";
					break;
				case GameUtil.GameType.TFC1:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (groupBets) + "\n";
					break;
				}
				body += ticketInfo + betInfo;
				footer = "         **Ticket not for sale**";
				break;
			case PrintType.CANCEL:
				ticketInfo = "      CANCEL TICKET\nGAME NAME : " + GameName () + "\nPLAYER NAME : " + game.userName + "\nGAME ID : " + gameId + "\nTICKET ID: " + ticketID + "\n";
				betInfo = "DRAW TIME : " + drawTime + "\nTotal Point : " + totalPoints + "\n";
				// The "g" format gives the short date and short time in the current culture, so
				// the output differs between machines.
				footer = "Cancel Time : \n" + DateTime.Now.ToString ("g") + "\n";
				body += ticketInfo + betInfo;
				break;

			case PrintType.ALL_CLAIM:
			case PrintType.AUTO_CLAIM:
			case PrintType.CLAIM:
				ticketInfo = "      CLAIM TICKET\nGAME NAME : " + GameName () + "\nPLAYER NAME : " + game.userName + "\nGAME ID : " + gameId + "\n";
				betInfo = "TICKET ID: " + ticketID + "\nDRAW TIME : " + drawTime + "\nPLAY POINTS : " + totalPoints + "\nCLAIM POINTS : " + claimPoints + "\n";
				body += ticketInfo + betInfo;
				footer = "Claim Time : \n" + DateTime.Now.ToString ("g") + "\n";
				break;
			case PrintType.REPRINT:
				ticketInfo = "GAME  NAME : " + GameName () + "\nTerminal : " + game.userName.ToUpper () + "\nGame ID : " + gameId + "\nTicket ID: " + ticketID + "\n";

				for (int i = 0; i < gameHistory.BetS.Count; i++) {
					bets.Add (gameHistory.BetS [i]);
				}
				for (int i = 0; i < gameHistory.BetD.Count; i++) {
					bets.Add (gameHistory.BetD [i]);
				}
				for (int i = 0; i < gameHistory.BetT.Count; i++) {
					bets.Add (gameHistory.BetT [i]);
				}
				for (int i = 0; i < gameHistory.GroupBs.Count; i++) {
					groupBets.Add (gameHistory.GroupBs [i]);
				}
				// The header row of the default layout has one more space than the BETSAVED one.
				// Otherwise the layouts by game type match BETSAVED.
				switch (UIManager.Instance.gameType) {
				default:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem   point   Item   point  Item   point\n" + betItems (bets) + "\n";
					break;
				case GameUtil.GameType.GameJJ1:
				case GameUtil.GameType.GameJJ2:
				case GameUtil.GameType.GameSOLRIVAN:
				case GameUtil.GameType.Game16C:
				case GameUtil.GameType.Game52C:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (groupBets) + "\n";
					break;
				case GameUtil.GameType.RT1:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem                            point\n" + groupBetItemsRT (groupBets) + "\n";
					break;

				case GameUtil.GameType.ABC1:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem                            point\n" + groupBetItemsABC (groupBets) + "\n";
					break;
				case GameUtil.GameType.TFC1:
					betInfo = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (groupBets) + "\n";
					break;
				}
				duplicateInfo = "Duplicate Copy Time : \n" + DateTime.Now.ToString ("g") + "\n";
				footer = "         **Ticket not for sale**\n          *DUPLICATE COPY*\n";
				body += ticketInfo + betInfo + duplicateInfo;

				break;
			
			}

			CreateFile (header, header2, body, footer, ticketID, index, pType);
		}

		/// <summary>
		/// Wraps the text's UTF-8 bytes in a new MemoryStream, positioned at the start so the
		/// reader begins at the first line.
		/// </summary>
		public Stream GenerateStreamFromString (string s)
		{
			return new MemoryStream (Encoding.UTF8.GetBytes (s));
		}


		/// <summary>
		/// Prints free text through pd_PrintReportPage with no barcode. Any exception from printing
		/// is written to the Unity log and not rethrown.
		/// </summary>
		public void CreateReportData (string data)
		{
			try {
				
				streamDataReader = new StreamReader (GenerateStreamFromString (data));

				try {
					System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument ();
					pd.PrintPage += new PrintPageEventHandler (pd_PrintReportPage);
					firstPage = true;
					// The PrintDocument keeps its default printer settings.
					pd.Print ();
				} finally {
					streamDataReader.Close ();
				}
			} catch (Exception ex) {
				Debug.Log (ex.Message);
			}
		}

		/// <summary>
		/// Builds the final ticket text and the barcode, then prints. tickID is encoded as the
		/// barcode data. Errors are logged and not rethrown.
		/// </summary>
		public void CreateFile (string header, string header2, string data, string footer, int tickID, int index, PrintType pType)
		{
			try 
			{
				string text = string.Empty;
				// printType must be set before Print, because pd_PrintPage uses it to decide whether to
				// draw the barcode.
				printType = pType;
				switch (printType) 
				{
				case PrintType.BETSAVED:
				case PrintType.REPRINT:
					// For bet and reprint tickets, the seven blank lines extend the text downward.
					// The barcode is placed relative to where the text ends.
					text = header + header2 + data + "\n\n\n\n\n\n\n" + footer;
					break;
				default:
					text = header + header2 + data + footer;
					break;
				}

				Debug.Log(text);
				streamDataReader = new StreamReader (GenerateStreamFromString (text));
				OnBarcode.Barcode.Linear barcode = new OnBarcode.Barcode.Linear ();

				// Code 128 of the ticket ID's decimal digits, with the digits shown under the
				// bars. X is the bar module width and Y the bar height, both in pixels at 96 dpi.
				// All margins are zero.
				barcode.Type = OnBarcode.Barcode.BarcodeType.CODE128;
				barcode.Data = tickID.ToString ();
				barcode.ShowText = true;
				barcode.N = 3;
				barcode.UOM = OnBarcode.Barcode.UnitOfMeasure.PIXEL;
				barcode.X = 1.5f;

				barcode.Y = 40;

				barcode.LeftMargin = 0;
				barcode.RightMargin = 0;
				barcode.TopMargin = 0;
				barcode.BottomMargin = 0;
				barcode.Resolution = 96;

				barcode.Rotate = OnBarcode.Barcode.Rotate.Rotate0;
				// Get at the raw bytes of an image as would be written to a .NET Stream
				byte[] imageBytes = barcode.drawBarcodeAsBytes ();
				Stream barcodeStream = new MemoryStream (imageBytes);
				barcodeReader = new StreamReader (barcodeStream);


				try 
				{
					System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument ();
					pd.PrintPage += new PrintPageEventHandler (pd_PrintPage);
					firstPage = true;
					// The page handlers read streamDataReader, barcodeReader and printType from fields.
					// This relies on Print running the handlers before it returns, so the reader
					// is closed only afterwards. Starting another print before then would replace
					// these fields mid-job.
					pd.Print ();
				} 
				finally 
				{
					streamDataReader.Close ();
				}
			} catch (Exception ex) {
				Debug.Log (ex.Message);
			}
		}



		/// <summary>
		/// Page handler for report text. It draws as many 8pt lines as fit in the page's margin
		/// height, then sets HasMorePages. The second line of the first page is drawn 15pt bold,
		/// with one extra row skipped, as in pd_PrintPage.
		/// </summary>
		private void pd_PrintReportPage (object sender, PrintPageEventArgs ev)
		{
			float linesPerPage = 0.0f;
			float yPosition = 0.0f;
			int count = 0;
			// Text is drawn 90 units left of and 100 units above the printer's margin bounds.
			float leftMargin = ev.MarginBounds.Left - 90;
			float topMargin = ev.MarginBounds.Top - 100;
			string line = null;
			printFont = new System.Drawing.Font ("Arial", 8);
			linesPerPage = ev.MarginBounds.Height / printFont.GetHeight (ev.Graphics);
			// count is checked first, so a full page stops before reading. line then still holds
			// the last drawn line, which makes HasMorePages true.
			while (count < linesPerPage && ((line = streamDataReader.ReadLine ()) != null)) {
				
				yPosition = topMargin + (count * printFont.GetHeight (ev.Graphics));
				printFont.Dispose ();
				if (count == 1 && firstPage) {
					printFont = new System.Drawing.Font ("Arial", 15, System.Drawing.FontStyle.Bold);
					count++;
				} else {
					printFont = new System.Drawing.Font ("Arial", 8, System.Drawing.FontStyle.Regular);
				}
				ev.Graphics.DrawString (line, printFont, System.Drawing.Brushes.Black, leftMargin, yPosition, new StringFormat ());
				printFont.Dispose ();
				printFont = new System.Drawing.Font ("Arial", 8);
				count++;
			}
			// yPosition ends one row below the last line drawn. Here it is only computed and not
			// used.
			yPosition = topMargin + (count * printFont.GetHeight (ev.Graphics));
			printFont.Dispose ();
			firstPage = false;

			if (line != null)
				ev.HasMorePages = true;
			else
				ev.HasMorePages = false;
		}

		/// <summary>
		/// Page handler for tickets. The line loop works like pd_PrintReportPage. For BETSAVED and
		/// REPRINT it then draws the barcode image at the end of the page's text.
		/// </summary>
		private void pd_PrintPage (object sender, PrintPageEventArgs ev)
		{
			float linesPerPage = 0.0f;
			float yPosition = 0.0f;
			int count = 0;
			float leftMargin = ev.MarginBounds.Left - 90;
			float topMargin = ev.MarginBounds.Top - 100;
			string line = null;
			printFont = new System.Drawing.Font ("Arial", 8);
			// Example: a margin height of 900 with an 8pt line height of about 13 gives about 69
			// rows. Because of the skipped row, the first page gets one line fewer.
			linesPerPage = ev.MarginBounds.Height / printFont.GetHeight (ev.Graphics);
			while (count < linesPerPage && ((line = streamDataReader.ReadLine ()) != null)) {

				yPosition = topMargin + (count * printFont.GetHeight (ev.Graphics));
				// Line index 1 of the first page is header2, because header is exactly one line. It
				// is printed at 15pt bold. The extra count++ skips one 8pt row for its height, so the
				// lines land at top, top+h, then top+3h. If header gains a second line, the bold style
				// moves to that line instead.
				printFont.Dispose ();
				if (count == 1 && firstPage) {
					printFont = new System.Drawing.Font ("Arial", 15, System.Drawing.FontStyle.Bold);
					count++;
				} else {
					printFont = new System.Drawing.Font ("Arial", 8, System.Drawing.FontStyle.Regular);
				}
				ev.Graphics.DrawString (line, printFont, System.Drawing.Brushes.Black, leftMargin, yPosition, new StringFormat ());
				printFont.Dispose ();
				printFont = new System.Drawing.Font ("Arial", 8);
				count++;
			}
			// After the loop, yPosition is the y just below the last row drawn on this page. The
			// barcode is placed from it.
			yPosition = topMargin + (count * printFont.GetHeight (ev.Graphics));
			printFont.Dispose ();
			firstPage = false;

			if (line != null)
				ev.HasMorePages = true;
			else
				ev.HasMorePages = false;
			switch (printType) 
			{
			case PrintType.BETSAVED:
			case PrintType.REPRINT:
				// The barcode's top is placed 100 units above the end of the text, at x -10. It
				// overlaps the trailing blank lines and footer rather than following them.
				using (Image barcodeImage = Image.FromStream (barcodeReader.BaseStream))
					ev.Graphics.DrawImage (barcodeImage,-10,yPosition-100);
				break;
			}
		}
	}
}
