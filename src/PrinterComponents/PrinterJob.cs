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
	public class PrinterJob : MonoBehaviour
	{
#region "Private & Public variables" || Region for list variables
		string pathToDownload;
		StreamReader streamDataReader;
		StreamReader barcodeReader;
		PrintType PT;
		System.Drawing.Font printFont;
		bool firstPage;
		#endregion;

		// Use this for initialization
		void Start ()
		{
			// If TEMP is unset, the concatenation treats null as empty, giving just a backslash.
			pathToDownload = Environment.GetEnvironmentVariable ("TEMP") + "\\";
		}

		#region Common Functions

		private static int parseInt (string data)
		{
			int val;
			// Text that is not a number gives 0.
			int.TryParse (data, out val);
			return val;
		}

		/// <summary>
		/// Pads a column by item length: length 1 gives 8 spaces, 2 gives 6, 3 gives 4, 4 gives 2
		/// and 5 gives none. Any other length, including 0 or more than 5, gets no padding.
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

		string groupBetSpacingRT (string data)
		{
			string temp = string.Empty;
			// C# picks default only when no label matches, even though it is written first. So the
			// named groups get their own widths, and anything else is padded by length. Lengths 0
			// or over 17 get no padding.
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

		string groupSpacing (string length)
		{
			string temp = string.Empty;
			// Keys not listed here, such as an empty name or a combined group name from
			// JJResultProcess, get no padding.
			switch (length) {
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

		string groupSpacing52 (string length)
		{
			// Any name not listed gets 12 spaces. The three-character ten ranks, for example
			// "H10", get 10.
			string temp = "           ";
			switch (length) {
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

		string groupBetSpacing (int length)
		{
			string temp = string.Empty;
			// Only lengths 1 to 5, 8, 9 and 11 are padded. Any other chip count length gets no
			// padding.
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



		string groupBetItems (List<GroupBets> groupBet)
		{

			string _gData = string.Empty;
			string _gData1 = string.Empty;
			string _gData2 = string.Empty;
			string _gData3 = string.Empty;
			string _responseData = string.Empty;
			// At most 200 bets are laid out. The rest are dropped from the ticket, while the total
			// points still count them.
			int length = groupBet.Count > 200 ? 200 : groupBet.Count;
			string ss = string.Empty;
			int sl = 0;

			string ss1 = string.Empty;
			int sl1 = 0;

			for (int i = 0; i < length; i++) {
				switch (UIManager.Instance.gameType) {
				case GameUtil.GameType.GameJJ1:
				case GameUtil.GameType.GameJJ2:
				case GameUtil.GameType.GameSOLRIVAN:
					
					ss = JJResultProcess (groupBet [i].seatNo);
					sl = groupBet [i].chips.ToString ().Length;
					_gData = JJResultProcess (groupBet [i].seatNo) + groupSpacing (ss);
					_gData1 = groupBet [i].chips + groupBetSpacing (sl);
					// Each row holds two bets, and i++ consumes the second one. With an odd count,
					// the right half of the last row is filled with spaces.
					if (i + 1 < length) {
						ss1 = JJResultProcess (groupBet [i + 1].seatNo);
						sl1 = groupBet [i + 1].chips.ToString ().Length;
						_gData2 = JJResultProcess (groupBet [i + 1].seatNo) + groupSpacing (ss1);
						_gData3 = groupBet [i + 1].chips + groupBetSpacing (sl1);
						i++;
					} else {
						_gData2 = "          ";
						_gData3 = "          ";
					}

					_responseData += _gData + _gData1 + "" + _gData2 + _gData3 + "\n";
					break;
				case GameUtil.GameType.Game16C:
					ss = JJ16ResultProcess (groupBet [i].seatNo);
					sl = groupBet [i].chips.ToString ().Length;
					_gData = JJ16ResultProcess (groupBet [i].seatNo) + groupSpacing (ss);
					_gData1 = groupBet [i].chips + groupBetSpacing (sl);
					if (i + 1 < length) {
						ss1 = JJ16ResultProcess (groupBet [i + 1].seatNo);
						sl1 = groupBet [i + 1].chips.ToString ().Length;
						_gData2 = JJ16ResultProcess (groupBet [i + 1].seatNo) + groupSpacing (ss1);
						_gData3 = groupBet [i + 1].chips + groupBetSpacing (sl1);
						i++;
					} else {
						_gData2 = "          ";
						_gData3 = "          ";
					}

					_responseData += _gData + _gData1 + "" + _gData2 + _gData3 + "\n";
					break;
				case GameUtil.GameType.TFC1:
					ss = JJ24ResultProcess (groupBet [i].seatNo);
					sl = groupBet [i].chips.ToString ().Length;
					_gData = JJ24ResultProcess (groupBet [i].seatNo) + groupSpacing (ss);
					_gData1 = groupBet [i].chips + groupBetSpacing (sl);
					if (i + 1 < length) {
						ss1 = JJ24ResultProcess (groupBet [i + 1].seatNo);
						sl1 = groupBet [i + 1].chips.ToString ().Length;
						_gData2 = JJ24ResultProcess (groupBet [i + 1].seatNo) + groupSpacing (ss1);
						_gData3 = groupBet [i + 1].chips + groupBetSpacing (sl1);
						i++;
					} else {
						_gData2 = "          ";
						_gData3 = "          ";
					}

					_responseData += _gData + _gData1 + "" + _gData2 + _gData3 + "\n";
					break;
				case GameUtil.GameType.Game52C:
					ss = JJ52ResultProcess (groupBet [i].seatNo);
					sl = groupBet [i].chips.ToString ().Length;
					_gData = JJ52ResultProcess (groupBet [i].seatNo) + groupSpacing52 (ss);
					_gData1 = groupBet [i].chips + groupBetSpacing (sl);
					if (i + 1 < length) {
						ss1 = JJ52ResultProcess (groupBet [i + 1].seatNo);
						sl1 = groupBet [i + 1].chips.ToString ().Length;
						_gData2 = JJ52ResultProcess (groupBet [i + 1].seatNo) + groupSpacing52 (ss1);
						_gData3 = groupBet [i + 1].chips + groupBetSpacing (sl1);
						i++;
					} else {
						_gData2 = "          ";
						_gData3 = "          ";
					}

					_responseData += _gData + _gData1 + "" + _gData2 + _gData3 + "\n";
					break;
				}

			}
			return _responseData;
		}

		string groupBetItemsABC (List<GroupBets> groupBet)
		{
			string _gData = string.Empty;
			string _gData1 = string.Empty;
			string _responseData = string.Empty;
			int length = groupBet.Count > 200 ? 200 : groupBet.Count;
			string ss = string.Empty;
			int sl = 0;

			for (int i = 0; i < length; i++) {
				ss = ABCResultProcess (groupBet[i].seatNo, groupBet [i].groupID);
				sl = groupBet [i].chips.ToString ().Length;
				_gData = ABCResultProcess (groupBet[i].seatNo, groupBet [i].groupID) + groupBetSpacingABC (ss);
				_gData1 = groupBet [i].chips.ToString ();
				_responseData += _gData + _gData1 +"\n";
			}
			return _responseData;
		}

		string groupBetItemsRT (List<GroupBets> groupBet)
		{
			string _gData = string.Empty;
			string _gData1 = string.Empty;
			string _responseData = string.Empty;
			int length = groupBet.Count > 200 ? 200 : groupBet.Count;
			string ss = string.Empty;
			int sl = 0;

			for (int i = 0; i < length; i++) {
				ss = RTResultProcess (groupBet [i].seatNo, groupBet [i].groupID);
				sl = groupBet [i].chips.ToString ().Length;
				_gData = RTResultProcess (groupBet [i].seatNo, groupBet [i].groupID) + groupBetSpacingRT (ss);
				_gData1 = groupBet [i].chips.ToString ();
				_responseData += _gData + _gData1 + "\n";
			}
			return _responseData;
		}


		private static string betItems (List<Bets> bets)
		{
			string _data = string.Empty;
			string _data1 = string.Empty;
			string _data2 = string.Empty;
			string _data3 = string.Empty;
			string _data4 = string.Empty;
			string _data5 = string.Empty;
			string _responseData = string.Empty;
			int length = bets.Count > 200 ? 200 : bets.Count;
			int ss = 0;
			int sl = 0;
			int ss1 = 0;
			int sl1 = 0;
			int ss2 = 0;
			int sl2 = 0;
			for (int i = 0; i < length; i++) {
				// seatNo must not be null, because its Length is read.
				ss = bets [i].seatNo.Length;
				sl = bets [i].chips.ToString ().Length;
				_data = bets [i].seatNo + spacing (ss);
				_data1 = bets [i].chips + spacing (sl);
				// Each row holds up to three bets. Each present neighbour advances i, so 7 bets
				// make rows of 3, 3 and 1, with blank columns padding the last row.
				if (i + 1 < length) {
					ss1 = bets [i + 1].seatNo.Length;
					sl1 = bets [i + 1].chips.ToString ().Length;
					_data2 = bets [i + 1].seatNo + spacing (ss1);
					_data3 = bets [i + 1].chips + spacing (sl1);
					i++;
				} else {
					_data2 = "          ";
					_data3 = "          ";
				}

				if (i + 1 < length) {
					ss2 = bets [i + 1].seatNo.Length;
					sl2 = bets [i + 1].chips.ToString ().Length;
					_data4 = bets [i + 1].seatNo + spacing (ss2);
					_data5 = bets [i + 1].chips + spacing (sl2);
					i++;
				} else {
					_data4 = "          ";
					_data5 = "          ";
				}

				_responseData += _data + _data1 + "" + _data2 + _data3 + "" + _data4 + _data5 + "\n";
			}



			return _responseData;
		}

		private static string JJResultProcess (string data)
		{
			string _gData = string.Empty;
			// A two-digit code gives rank then suit. For example, "12" gives rank Q and suit D, so
			// "QD". Digits outside the table leave that part empty.
			if (data.Length == 2) {
				string _gData1 = string.Empty;
				string _gData2 = string.Empty;
				switch (data.Substring (0, 1)) {
				case "0":
					_gData1 = "J";
					break;
				case "1":
					_gData1 = "Q";
					break;
				case "2":
					_gData1 = "K";
					break;
				}

				switch (data.Substring (1, 1)) {
				case "0":
					_gData2 = "H";
					break;
				case "1":
					_gData2 = "S";
					break;
				case "2":
					_gData2 = "D";
					break;
				case "3":
					_gData2 = "C";
					break;
				}
				_gData = _gData1 + _gData2;
			} else {
				// A comma list must match a GroupButtonJJ's ConnectButtons element by element, in
				// the same order. If several buttons match, the last one found wins. With no match
				// the result is empty.
				string[] temp = data.Split (new char[] { ',' });
				string front_name = string.Empty;
				// FindObjectsOfType finds only active objects in the loaded scene, so group names
				// resolve only while the game's buttons are present.
				GroupButtonJJ[] groupButton = FindObjectsOfType<GroupButtonJJ> ();
				foreach (GroupButtonJJ child in groupButton) {

					if (child.ConnectButtons.Length == temp.Length) {
						int count = 0;
						for (int i = 0; i < child.ConnectButtons.Length; i++) {
							if (child.ConnectButtons [i] == temp [i]) {
								count++;
							}
						}
						if (count == temp.Length) {
							front_name = child.seat;
						}
					}
						

				}
				_gData = front_name;
			}

			return _gData;
		}

		private static string JJ16ResultProcess (string data)
		{
			string _gData = string.Empty;
			if (data.Length == 2) {
				string _gData1 = string.Empty;
				string _gData2 = string.Empty;
				// Rank digits 0 to 3 map to A, J, Q, K, so "31" gives "KS". Codes that are not two
				// characters long give an empty string.
				switch (data.Substring (0, 1)) {
				case "0":
					_gData1 = "A";
					break;
				case "1":
					_gData1 = "J";
					break;
				case "2":
					_gData1 = "Q";
					break;
				case "3":
					_gData1 = "K";
					break;
				}

				switch (data.Substring (1, 1)) {
				case "0":
					_gData2 = "H";
					break;
				case "1":
					_gData2 = "S";
					break;
				case "2":
					_gData2 = "D";
					break;
				case "3":
					_gData2 = "C";
					break;
				}
				_gData = _gData1 + _gData2;
			}

			return _gData;
		}

		private static string JJ24ResultProcess (string data)
		{
			string _gData = string.Empty;
			if (data.Length == 2) {
				string _gData1 = string.Empty;
				string _gData2 = string.Empty;
				switch (data.Substring (0, 1)) {
				case "0":
					_gData1 = "A";
					break;
				case "1":
					_gData1 = "K";
					break;
				case "2":
					_gData1 = "Q";
					break;
				case "3":
					_gData1 = "J";
					break;
				// Rank digits 4 and 5 give "10" and "9", so "40" gives "10H". The keys in
				// groupSpacing cover these three-character names.
				case "4":
					_gData1 = "10";
					break;
				case "5":
					_gData1 = "9";
					break;
				}

				switch (data.Substring (1, 1)) {
				case "0":
					_gData2 = "H";
					break;
				case "1":
					_gData2 = "S";
					break;
				case "2":
					_gData2 = "D";
					break;
				case "3":
					_gData2 = "C";
					break;
				}
				_gData = _gData1 + _gData2;
			}

			return _gData;
		}

		private static string JJ52ResultProcess (string data)
		{
			// data must have at least two characters. The first is the suit and the rest is rank 0
			// to 12. For example, "110" gives suit S and rank 10, which is J, so "SJ". "09" gives
			// "H10".
			string _gData = data.Substring (0, 1);
			string _gData1 = data.Substring (1, 1);
			if (data.Length == 3) {
				_gData1 = data.Substring (1, 2);
			}


			switch (_gData) {
			case "0":
				_gData = "H";
				break;
			case "1":
				_gData = "S";
				break;
			case "2":
				_gData = "D";
				break;
			case "3":
				_gData = "C";
				break;
			
			}

			switch (_gData1) {
			case "0":
				_gData1 = "A";
				break;
			case "1":
				_gData1 = "2";
				break;
			case "2":
				_gData1 = "3";
				break;
			case "3":
				_gData1 = "4";
				break;
			case "4":
				_gData1 = "5";
				break;
			case "5":
				_gData1 = "6";
				break;
			case "6":
				_gData1 = "7";
				break;
			case "7":
				_gData1 = "8";
				break;
			case "8":
				_gData1 = "9";
				break;
			case "9":
				_gData1 = "10";
				break;
			case "10":
				_gData1 = "J";
				break;
			case "11":
				_gData1 = "Q";
				break;
			case "12":
				_gData1 = "K";
				break;
			}

			string _gData2 = _gData + _gData1;

			return _gData2;
		}



		string ABCResultProcess (string data,string groupID)
		{
			string res = string.Empty;

			// Only ABC1 is resolved. Any other game type returns an empty name.
			switch (UIManager.Instance.gameType) {
			case GameUtil.GameType.ABC1:
				if (data != string.Empty) 
				{
					string[] temp = data.Split (new char[] { ',' });
					ABC1.GroupButtonAB[] groupButton = FindObjectsOfType<ABC1.GroupButtonAB> ();
					foreach (ABC1.GroupButtonAB child in groupButton) 
					{
						if (child.connectButtons.Length == temp.Length) 
						{
							// Equal lengths plus an empty Except mean the button holds the same
							// entries as the bet, in any order. The last matching button found
							// sets res.
							string[] temp1 = child.connectButtons.Except (temp).ToArray ();
							if (temp1.Length==0) 
							{
								switch (child._groupBetTypes) 
								{
								case ABC1.GroupButtonAB.GroupBetType.SINGLE:
									switch (child.name) 
									{
									default:
										res = child.name;
										break;
									case "1":
										res = "A";
										break;
									// Button "7" sets res only for group AB_GRP4. Otherwise res
									// keeps any earlier match or stays empty. PERFECT works the
									// same way with AB_GRPP.
									case "7":
										if (groupID == "AB_GRP4") {
											res = "7";
										}
										break;
									case "11":
										res = "J";
										break;
									case "12":
										res = "Q";
										break;
			
									case "13":
										res = "K";
										break;
									}
									break;
								case ABC1.GroupButtonAB.GroupBetType.SMALL:
									res = "Small";
									break;
								case ABC1.GroupButtonAB.GroupBetType.PERFECT:
									if (groupID == "AB_GRPP") {
										res = "Perfect";
									}
									break;
								case ABC1.GroupButtonAB.GroupBetType.BIG:
									res = "Big";
									break;
								case ABC1.GroupButtonAB.GroupBetType.SPADE:
									res = "Spade";
									break;
								case ABC1.GroupButtonAB.GroupBetType.HEART:
									res = "Heart";
									break;
								case ABC1.GroupButtonAB.GroupBetType.CLUB:
									res = "Club";
									break;
								case ABC1.GroupButtonAB.GroupBetType.DIAMOND:
									res = "Diamond";
									break;
								case ABC1.GroupButtonAB.GroupBetType.RED:
									res = "Red";
									break;
								case ABC1.GroupButtonAB.GroupBetType.BLACK:
									res = "Black";
									break;
								case ABC1.GroupButtonAB.GroupBetType.ANDAR:
									res = "Andar";
									break;
								case ABC1.GroupButtonAB.GroupBetType.BAHAR:
									res = "Bahar";
									break;
								}
							}
						}
					}

				}
				break;
			}
			return res;
		}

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

		private static string RTResultProcess (string data, string groupName)
		{
			string _gData = string.Empty;
			switch (groupName) {
			case "R_GRP1":
			case "R_GRP2":
			case "R_GRP3":
			case "R_GRP4":
			case "R_GRP5":
			case "R_GRP6":
				string[] temp = data.Split (new char[] { ',' });
				Debug.Log (data);
				for (int i = 0; i < temp.Length; i++) {
					Debug.Log ("|" + temp [i] + "|");
					// The number 37 is printed as "00", so "36,37" prints as "36,00".
					if (temp [i] == "37") {
						temp [i] = "00";
					}
				}
				_gData = string.Join (",", temp);

				break;
			case "R_GRPC12":
				ButtonConnecter[] groupButton = FindObjectsOfType<ButtonConnecter> ();
				foreach (ButtonConnecter child in groupButton) {
					string temp1 = string.Join (",", child.ConnectButtons);
					// The bet's comma-joined list must equal the button's ConnectButtons joined
					// the same way, in the same order.
					if (data.Length == temp1.Length && data == temp1) {
						_gData = child.name;
					}
				}
				switch (_gData) {
				case "C1":
					_gData = "1st 12";
					break;
				case "C2":
					_gData = "2nd 12";
					break;
				case "C3":
					_gData = "3rd 12";
					break;
				}

				break;
			case "R_GRPR12":
				groupButton = FindObjectsOfType<ButtonConnecter> ();
				foreach (ButtonConnecter child in groupButton) {
					string temp1 = string.Join (",", child.ConnectButtons);
					if (data.Length == temp1.Length && data == temp1) {
						_gData = child.name;
					}
				}
				// R1 and R3 are swapped before labelling, so button R1 prints "3 Row" and R3
				// prints "1 Row".
				switch (_gData) {
				case "R1":
					_gData = "R3";
					break;
				case "R3":
					_gData = "R1";
					break;
				}

				switch (_gData) {
				case "R1":
					_gData = "1 Row";
					break;
				case "R2":
					_gData = "2 Row";
					break;
				case "R3":
					_gData = "3 Row";
					break;
				}

				break;

			case "R_GRP1-18":
				_gData = "1 - 18";
				break;
			case "R_GRP19-36":
				_gData = "19 - 36";
				break;

			case "R_GRPR":
				_gData = "Red";
				break;
			case "R_GRPB":
				_gData = "Black";
				break;
			case "R_GRPO":
				_gData = "Odd";
				break;
			case "R_GRPE":
				_gData = "Even";
				break;


			}
			return _gData;
		}

		private static string GameName ()
		{
			string _gameName = string.Empty;
			// Game types not listed, for example ABC1 and TFC1, print an empty game name.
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
			string header = string.Empty;
			string header2 = string.Empty;
			string aData = string.Empty;
			string bData = string.Empty;
			string cData = string.Empty;

			GameController game = GameController.Instance;

			string drawTime = gameHistory.DrawTime;
			string ticketTime = gameHistory.ticketTime;
			int ticketID = gameHistory.ticketId;
			string gameId = gameHistory.gameId;
			string aCustomData = string.Empty;
			string bCustomData = string.Empty;
			string cCustomData = string.Empty;
			List<Bets> tempBet = new List<Bets> ();
			List<GroupBets> tempBet1 = new List<GroupBets> ();
			string luckyNo = gameHistory.luckyNo;
			int totalPoints = gameHistory.playedChips;

			int claimPoints = gameHistory.winChips;
			header = "            For Amusement Only\n";
			header2 = "       BRALADOR LIVE\n";
			switch (pType) {
			case PrintType.BETSAVED:
				aCustomData = "GAME NAME : " + GameName () + "\nTerminal : " + game.userName + "\nGame ID : " + gameId + "\nTicket ID: " + ticketID + "\n";
				// Single, double and triple bets are merged in that order into one list for the
				// three-column layout. Group bets are kept apart for the per-game layouts.
				for (int i = 0; i < gameHistory.BetS.Count; i++) {
					tempBet.Add (gameHistory.BetS [i]);
				}
				for (int i = 0; i < gameHistory.BetD.Count; i++) {
					tempBet.Add (gameHistory.BetD [i]);
				}
				for (int i = 0; i < gameHistory.BetT.Count; i++) {
					tempBet.Add (gameHistory.BetT [i]);
				}
				for (int i = 0; i < gameHistory.GroupBs.Count; i++) {
					tempBet1.Add (gameHistory.GroupBs [i]);
				}
				switch (UIManager.Instance.gameType) {
				// Game types without their own case use the three-column betItems layout, and
				// their group bets are not printed.
				default:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem   point  Item   point  Item   point\n" + betItems (tempBet) + "\n";
					break;
				case GameUtil.GameType.GameJJ1:
				case GameUtil.GameType.GameJJ2:
				case GameUtil.GameType.GameSOLRIVAN:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (tempBet1) + "\n";
					break;
				case GameUtil.GameType.RT1:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem                            point\n" + groupBetItemsRT (tempBet1) + "\n";
					break;
				case GameUtil.GameType.Game16C:
				case GameUtil.GameType.Game52C:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (tempBet1) + "\n";
					break;

				case GameUtil.GameType.ABC1:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem                            point\n" + groupBetItemsABC (tempBet1) + "\n";
					break;
				case GameUtil.GameType.TFC1:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (tempBet1) + "\n";
					break;
				}
				cData += aCustomData + bCustomData;
				bData = "         **Ticket not for sale**";
				break;
			case PrintType.CANCEL:
				aCustomData = "      CANCEL TICKET\nGAME NAME : " + GameName () + "\nPLAYER NAME : " + game.userName + "\nGAME ID : " + gameId + "\nTICKET ID: " + ticketID + "\n";
				bCustomData = "DRAW TIME : " + drawTime + "\nTotal Point : " + totalPoints + "\n";
				// Cancel and claim times are when the ticket is printed, formatted with the
				// current culture's short date and time.
				bData = "Cancel Time : \n" + DateTime.Now.ToString ("g") + "\n";
				cData += aCustomData + bCustomData;
				break;

			case PrintType.ALL_CLAIM:
			case PrintType.AUTO_CLAIM:
			case PrintType.CLAIM:
				aCustomData = "      CLAIM TICKET\nGAME NAME : " + GameName () + "\nPLAYER NAME : " + game.userName + "\nGAME ID : " + gameId + "\n";
				bCustomData = "TICKET ID: " + ticketID + "\nDRAW TIME : " + drawTime + "\nPLAY POINTS : " + totalPoints + "\nCLAIM POINTS : " + claimPoints + "\n";
				cData += aCustomData + bCustomData;
				bData = "Claim Time : \n" + DateTime.Now.ToString ("g") + "\n";
				break;
			case PrintType.REPRINT:
				aCustomData = "GAME  NAME : " + GameName () + "\nTerminal : " + game.userName.ToUpper () + "\nGame ID : " + gameId + "\nTicket ID: " + ticketID + "\n";

				for (int i = 0; i < gameHistory.BetS.Count; i++) {
					tempBet.Add (gameHistory.BetS [i]);
				}
				for (int i = 0; i < gameHistory.BetD.Count; i++) {
					tempBet.Add (gameHistory.BetD [i]);
				}
				for (int i = 0; i < gameHistory.BetT.Count; i++) {
					tempBet.Add (gameHistory.BetT [i]);
				}
				for (int i = 0; i < gameHistory.GroupBs.Count; i++) {
					tempBet1.Add (gameHistory.GroupBs [i]);
				}
				switch (UIManager.Instance.gameType) {
				default:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem   point   Item   point  Item   point\n" + betItems (tempBet) + "\n";
					break;
				case GameUtil.GameType.GameJJ1:
				case GameUtil.GameType.GameJJ2:
				case GameUtil.GameType.GameSOLRIVAN:
				case GameUtil.GameType.Game16C:
				case GameUtil.GameType.Game52C:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (tempBet1) + "\n";
					break;
				case GameUtil.GameType.RT1:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem                            point\n" + groupBetItemsRT (tempBet1) + "\n";
					break;

				case GameUtil.GameType.ABC1:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem                            point\n" + groupBetItemsABC (tempBet1) + "\n";
					break;
				case GameUtil.GameType.TFC1:
					bCustomData = "Draw Time : " + drawTime + "\nTicket Time : " + ticketTime + "\nTotal Point : " + totalPoints + "\nItem        point        Item        point\n" + groupBetItems (tempBet1) + "\n";
					break;
				}
				cCustomData = "Duplicate Copy Time : \n" + DateTime.Now.ToString ("g") + "\n";
				bData = "         **Ticket not for sale**\n          *DUPLICATE COPY*\n";
				cData += aCustomData + bCustomData + cCustomData;

				break;
			
			}

			CreateFile (header, header2, cData, bData, ticketID, index, pType);
		}

		public Stream GenerateStreamFromString (string s)
		{
			// The text is encoded as UTF-8. The returned stream belongs to the caller, and closing
			// the StreamReader around it closes it too.
			return new MemoryStream (Encoding.UTF8.GetBytes (s));
		}


		public void CreateReportData (string data)
		{
			// Any print error is only logged, so the caller gets no signal that the report did not
			// print.
			try {
				
				string di = data;
				streamDataReader = new StreamReader (GenerateStreamFromString (di));

				try {
					System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument ();
					pd.PrintPage += new PrintPageEventHandler (pd_PrintReportPage);
					firstPage = true;
					pd.Print ();
				} finally {
					streamDataReader.Close ();
				}
			} catch (Exception ex) {
				Debug.Log (ex.Message);
			}
		}

		public void CreateFile (string header, string header2, string data, string footer, int tickID, int index, PrintType pType)
		{
			try 
			{
				string di = string.Empty;
				// PT must be set before Print, because pd_PrintPage uses it to decide whether to
				// draw the barcode.
				PT = pType;
				switch (PT) 
				{
				case PrintType.BETSAVED:
				case PrintType.REPRINT:
					// The seven empty lines reserve room for the barcode image, which pd_PrintPage
					// draws upward from the end of the text. Other ticket types get no barcode and
					// no gap.
					di = header + header2 + data + "\n\n\n\n\n\n\n" + footer;
					break;
				default:
					di = header + header2 + data + footer;
					break;
				}

				Debug.Log(di);
				streamDataReader = new StreamReader (GenerateStreamFromString (di));
				OnBarcode.Barcode.Linear barcode = new OnBarcode.Barcode.Linear ();

				barcode.Type = OnBarcode.Barcode.BarcodeType.CODE128;
				// The barcode encodes only the numeric ticket ID as Code 128, with its digits
				// printed underneath. Its modules are 1.5 px wide and 40 px tall at 96 dpi.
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
				Stream di1 = new MemoryStream (imageBytes);
				// Only BaseStream of this reader is used, when Image.FromStream decodes the
				// barcode bytes.
				barcodeReader = new StreamReader (di1);


				try 
				{
					System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument ();
					pd.PrintPage += new PrintPageEventHandler (pd_PrintPage);
					firstPage = true;
					// The page handlers read streamDataReader, barcodeReader and PT from fields.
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
		/// Reports follow the same paging and bold-second-line rule as tickets, but never draw a
		/// barcode.
		/// </summary>
		private void pd_PrintReportPage (object sender, PrintPageEventArgs ev)
		{
			float linesPerPage = 0.0f;
			float yPosition = 0.0f;
			int count = 0;
			float leftMargin = ev.MarginBounds.Left - 90;
			float topMargin = ev.MarginBounds.Top - 100;
			string line = null;
			printFont = new System.Drawing.Font ("Arial", 8);
			linesPerPage = ev.MarginBounds.Height / printFont.GetHeight (ev.Graphics);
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
			yPosition = topMargin + (count * printFont.GetHeight (ev.Graphics));
			printFont.Dispose ();
			firstPage = false;

			if (line != null)
				ev.HasMorePages = true;
			else
				ev.HasMorePages = false;
		}

		private void pd_PrintPage (object sender, PrintPageEventArgs ev)
		{
			float linesPerPage = 0.0f;
			float yPosition = 0.0f;
			int count = 0;
			// Drawing is moved 90 left and 100 up from the printer's margin bounds. linesPerPage
			// still uses the full margin height.
			float leftMargin = ev.MarginBounds.Left - 90;
			float topMargin = ev.MarginBounds.Top - 100;
			string line = null;
			printFont = new System.Drawing.Font ("Arial", 8);
			linesPerPage = ev.MarginBounds.Height / printFont.GetHeight (ev.Graphics);
			while (count < linesPerPage && ((line = streamDataReader.ReadLine ()) != null)) {

				// The row position always uses the 8pt height, because printFont is reset to 8pt
				// after every line. The taller line is covered only by the skipped row.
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
			yPosition = topMargin + (count * printFont.GetHeight (ev.Graphics));
			printFont.Dispose ();
			firstPage = false;

			// The loop checks count before reading, so a stopped page leaves the last printed line
			// in line, and this asks for another page. The next PrintPage call carries on from the
			// same shared streamDataReader.
			if (line != null)
				ev.HasMorePages = true;
			else
				ev.HasMorePages = false;
			switch (PT) 
			{
			case PrintType.BETSAVED:
			case PrintType.REPRINT:
				// The barcode goes 100 units above the next free text row, so it lands in the
				// seven blank lines that CreateFile adds before the footer of BETSAVED and REPRINT
				// tickets. Without those lines it would overprint the last bet rows.
				using (Image barcodeImage = Image.FromStream (barcodeReader.BaseStream))
					ev.Graphics.DrawImage (barcodeImage,-10,yPosition-100);
				break;
			}
		}
	}
}
