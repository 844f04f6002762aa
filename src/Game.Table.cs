/*
 * Routes bet edits, table resets, server bet updates, spin history and round results to the scene
 * objects of whichever table UIManager.Instance.gameType selects, with a switch on that type in
 * almost every method. Per-seat amounts live in seatBetDict and group amounts in groupBetDict,
 * keyed by seat name. The same name is used to look up the seat's object, whose game-specific
 * component then gets OnUndo, valueUpdates or clear. A round ends in WaitForGameOver, which waits
 * for gameTime to run out, shows any win, then calls StartWheelRotation to spin three wheels and
 * start the Highlight coroutine. GenRandomBet builds one bet request from randomly picked seats of
 * a section.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Galnevio;
using GameUtil;
using Sfs2X.Entities.Data;
using Anim2D.SpriteSetAnimation;
using System;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X;
public partial class Game : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Takes `chip` back off the seat named seatNo by calling OnUndo on that seat's UI component.
    /// The lookup path and the component type depend on the game type. In most branches, a seat
    /// object without the expected component is skipped.
    /// </summary>
    private void OnUndo(string seatNo, int chip) {
		switch(UIManager.Instance.gameType) {
			case GameType.TC1:
				// Seat names whose length equals Constants.THREE_DIGITS sit inside a tab of the
				// RightPanel's tripleNumberPanelSwitch. They are resolved under that tab instead
				// of by a global name search.
				int length = seatNo.Length;
				if(length == Constants.THREE_DIGITS) {
					var targetStr = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100.0f) * 100);
					// The first character selects the tab. For seatNo "347", tabIndex is 3 and the
					// seat is looked up at "InnerFrame/347" under that tab. A non-digit first
					// character makes Convert.ToInt32 throw.
					var tabIndex = Convert.ToInt32(seatNo.Substring(0,1));
					var rightPanel = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
					var tripleTab = rightPanel.GetTabById(tabIndex);
					// Transform.Find, unlike GameObject.Find, also reaches inactive children. A
					// seat on a tab that is not currently shown can therefore still be found.
					var UIBets = tripleTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
					UIBets.OnUndo(chip);
				} else {
					// The seat object must exist and be active, because GameObject.Find returns
					// null otherwise. The check only guards against the object lacking a UISetup.
					if(GameObject.Find(seatNo).GetComponent<UISetup>()) {
						var UIBets = GameObject.Find(seatNo).GetComponent<UISetup>();
						UIBets.OnUndo(chip);
					}
				}
				break;
			case GameType.GameS2W1:
				// S2W1 seats are children of "BetContainer", so the name is searched as a path
				// under that object.
				if(GameObject.Find("BetContainer/" + seatNo).GetComponent<UISetup>()) {
                    var UIBets = GameObject.Find("BetContainer/" + seatNo).GetComponent<UISetup>();
                    UIBets.OnUndo(chip);
                }
                break;
            case GameType.GameS2W2:
                // S2W2 uses the same container, but its seats carry STW2.ButtonSTW instead of
                // UISetup.
                if(GameObject.Find("BetContainer/" + seatNo).GetComponent<STW2.ButtonSTW>()) {
                    var UIBets = GameObject.Find("BetContainer/" + seatNo).GetComponent<STW2.ButtonSTW>();
                    UIBets.OnUndo(chip);
                }
				break;
			case GameType.DOUBLE_CHANCE:
				// DOUBLE_CHANCE resolves seats exactly as TC1 does: tab seats through the right
				// panel, and others by global name.
				length = seatNo.Length;
				if(length == Constants.THREE_DIGITS) {
					var targetStr = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100.0f) * 100);
					var tabIndex = Convert.ToInt32(seatNo.Substring(0,1));
					var rightPanel = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
					var tripleTab = rightPanel.GetTabById(tabIndex);
					var UIBets = tripleTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
					UIBets.OnUndo(chip);
				} else {
					if(GameObject.Find(seatNo).GetComponent<UISetup>()) {
						var UIBets = GameObject.Find(seatNo).GetComponent<UISetup>();
						UIBets.OnUndo(chip);
					}
				}
                break;
            case GameType.GameJJ1:
                // A single seat carries ButtonJJ and is tried first; a group seat carries
                // GroupButtonJJ. An object with neither component gets no undo.
                if(GameObject.Find(seatNo).GetComponent<ButtonJJ>()) {
                    var UIBets = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                    UIBets.OnUndo(chip);
                } else if(GameObject.Find(seatNo).GetComponent<GroupButtonJJ>()) {
                    var UIBets = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                    UIBets.OnUndo(chip);
                }
                break;
            case GameType.Game16C:
                // Game16C reuses the JJ1 button components, so its lookup matches the JJ1 branch.
                if(GameObject.Find(seatNo).GetComponent<ButtonJJ>()) {
                    var UIBets = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                    UIBets.OnUndo(chip);
                } else if(GameObject.Find(seatNo).GetComponent<GroupButtonJJ>()) {
                    var UIBets = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                    UIBets.OnUndo(chip);
                }
                break;
			case GameType.Game52C:
				var UI52cBets = GameObject.Find(seatNo).GetComponent<Button52C>();
				UI52cBets.OnUndo(chip);
				break;
            case GameType.RT1:
				// Roulette seats are either single BetButtons or ButtonConnecter groups. Both
				// branches log the undo before applying it.
				if(GameObject.Find(seatNo).GetComponent<BetButton>()) {
					var UIrtBets = GameObject.Find(seatNo).GetComponent<BetButton>();
					Debug.Log(UIrtBets.name + " undoButton");
					UIrtBets.OnUndo(chip);
				} else if(GameObject.Find(seatNo).GetComponent<ButtonConnecter>()) {
					var UIrtBets = GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
					Debug.Log(UIrtBets.seat + " undoButton group " + chip);
					UIrtBets.OnUndo(chip);
				}
				break;
		}
	}

	/// <summary>
	/// Resets every bet for the current game type. The bet dictionaries are emptied before
	/// clrAction runs, so clrAction's total comes out 0 and CLEAR and DOUBLE get disabled.
	/// </summary>
	public void Clear(bool timeOver = false) {
		// game may be null. The TC1 and RT1 UI resets below are then skipped, but the bet
		// dictionaries are still emptied and clrAction still runs.
		GameObject game = UIManager.Instance.game;
		// The multi-bet history is emptied for every game type before any per-type work.
		GameController.Instance.multiBetHistory.Clear();
		switch(UIManager.Instance.gameType) {
			case GameType.TC1:
				if(game != null) {
					// Resets all triple tabs, then switches back to tab 0, so the panel reopens on
					// its first tab.
					game.GetComponent<Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>().ResetTabs();
					game.GetComponent<Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
				}
                // TC1, DOUBLE_CHANCE and both S2W types keep no group bets, so they clear only
                // seatBetDict.
                seatBetDict.Clear();
				clrAction(timeOver);
				break;
            case GameType.DOUBLE_CHANCE:
                seatBetDict.Clear();
                clrAction(timeOver);
                break;
            case GameType.GameS2W1:
			case GameType.GameS2W2:
				seatBetDict.Clear();
                clrAction(timeOver);
                break;
			case GameType.GameJJ1:
                // The Joker types and 52C also hold group bets, so both dictionaries are emptied.
                seatBetDict.Clear();
                groupBetDict.Clear();
                clrAction(timeOver);
                break;
			case GameType.Game16C:
			case GameType.Game52C:
				seatBetDict.Clear();
                groupBetDict.Clear();
                clrAction(timeOver);
                break;
			case GameType.RT1:
                if(game != null) {
                    // RT1 clears each bet button held by GameR directly. It also clears every
                    // active ButtonConnecter that FindObjectsOfType returns. clrAction then takes
                    // its default branch, because it has no RT1 case.
                    for(int i=0; i<game.GetComponent<GameR>().BetButtons.Length; i++) {
                        game.GetComponent<GameR>().BetButtons[i].GetComponent<BetButton>().clear();
                    }
                    ButtonConnecter[] buttonGrps = GameObject.FindObjectsOfType<ButtonConnecter>();
                    for(int i=0; i<buttonGrps.Length; i++) {
                        buttonGrps[i].clear();
                    }
                }
                seatBetDict.Clear();
                groupBetDict.Clear();
                clrAction(timeOver);
                break;
		}
	}

	/// <summary>
	/// Shows `chip` as the amount on seat seatNo through the game type's seat component. The win
	/// label is hidden first, so a leftover win display does not stay up while bets change.
	/// </summary>
	private void UpdateChipsOnSeat(string seatNo, int chip) {
        EnableWinLabel(false);
        var UIBets = new UISetup();
		switch(UIManager.Instance.gameType) {
			case GameType.TC1:
				int length = seatNo.Length;
				// Triple seats are found under their right-panel tab, keyed by the first
				// character, as in OnUndo.
				if(length == Constants.THREE_DIGITS) {
					var targetStr = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100.0f) * 100);
					var tabIndex = Convert.ToInt32(seatNo.Substring(0,1));
					var rightPanel = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
					var tripleTab = rightPanel.GetTabById(tabIndex);
					var UIBetsT = tripleTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
					UIBetsT.valueUpdates(chip);
				} else {
					if(GameObject.Find(seatNo).GetComponent<UISetup>()) {
						UIBets = GameObject.Find(seatNo).GetComponent<UISetup>();
						UIBets.valueUpdates(chip);
					}
				}
				break;
			case GameType.GameS2W1:
				UIBets = GameObject.Find("BetContainer/" + seatNo).GetComponent<UISetup>();
                // UnityEngine.Object converts to false when null, so a seat without a UISetup is
                // skipped.
                if(UIBets) {
                    UIBets.valueUpdates(chip);
                }
                break;
            case GameType.GameS2W2:
				var UIBets2 = GameObject.Find("BetContainer/" + seatNo).GetComponent<STW2.ButtonSTW>();
                if(UIBets2) {
                    UIBets2.valueUpdates(chip);
                }
				break;
			case GameType.DOUBLE_CHANCE:
				if(GameObject.Find(seatNo).GetComponent<UISetup>()) {
					UIBets = GameObject.Find(seatNo).GetComponent<UISetup>();
					UIBets.valueUpdates(chip);
				}
                break;
            case GameType.GameJJ1:
                // The play/win sprite is switched off before the seat changes. GameJoker then
                // recomputes the group totals after the update, so they include the new amount.
                UIManager.Instance.SwitchSpritePlayWin(false);
                if(GameObject.Find(seatNo).GetComponent<ButtonJJ>()) {
                    var UIBetsJJ = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
					UIBetsJJ.valueUpdates(chip);
                } else if(GameObject.Find(seatNo).GetComponent<GroupButtonJJ>()) {
                    var UIBetsJJ = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                    UIBetsJJ.valueUpdates(chip);
                }
                UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                break;
            case GameType.Game16C:
                UIManager.Instance.SwitchSpritePlayWin(false);
                if(GameObject.Find(seatNo).GetComponent<ButtonJJ>()) {
                    var UIBets16C = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                    UIBets16C.valueUpdates(chip);
                } else if(GameObject.Find(seatNo).GetComponent<GroupButtonJJ>()) {
                    var UIBets16C = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                    UIBets16C.valueUpdates(chip);
                }
                // Same sequence as JJ1, but the totals come from GameJoker16C.
                UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                break;
			case GameType.Game52C:
				UIManager.Instance.SwitchSpritePlayWin(false);
                EnableWinLabel(false);
				var UI52cBets = GameObject.Find(seatNo).GetComponent<Button52C>();
				UI52cBets.valueUpdates(chip);
				break;
			case GameType.RT1:
				if(GameObject.Find(seatNo).GetComponent<BetButton>()) {
					var UIrtBets = GameObject.Find(seatNo).GetComponent<BetButton>();
					UIrtBets.valueUpdates(chip);
				} else if(GameObject.Find(seatNo).GetComponent<ButtonConnecter>()) {
					var UIrtBets = GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
					UIrtBets.valueUpdates(chip);
				}
				break;
        }
	}

	/// <summary>
	/// Clears every registered seat button of the current game type and adds up seatBetDict for
	/// those seats. CLEAR and DOUBLE are disabled only when that sum is zero or less. Types without
	/// their own case, which are TC1, DOUBLE_CHANCE, S2W1 and RT1, use the default branch. That
	/// branch is the only one that passes dontChangeBg on.
	/// </summary>
	public void clrAction(bool timeOver = false, bool dontChangeBg = false) {
        var totBets = 0;
		switch(UIManager.Instance.gameType) {
			default:
				// Only seats of registered buttons count toward the sum. With 10 on seat A and 5
				// on seat B, totBets is 15 and both buttons keep their state.
				foreach (var button in GameManager.clearbtn) {
					button.clear(dontChangeBg);
					if(seatBetDict.ContainsKey(button.seat)) {
						totBets += seatBetDict[button.seat];
					}
				}
				// The default branch also clears the left and right random-bet selections.
				UIManager.Instance.OnClearLeftRandom();
		        UIManager.Instance.OnClearRightRandom();
		        if(totBets <= 0) {
		        	EnablePlayButton(ButtonType.CLEAR, false);
		        
		        	EnablePlayButton(ButtonType.DOUBLE, false);
		        }
				break;
			case GameType.GameS2W2:
				foreach (var button in GameManager.clearbtnSTW) {
                    button.clear();
                    if(seatBetDict.ContainsKey(button.seat)) {
                        totBets += seatBetDict[button.seat];
                    }
                }
                if(totBets <= 0) {
                    EnablePlayButton(ButtonType.CLEAR, false);
                
                    EnablePlayButton(ButtonType.DOUBLE, false);
                }
				break;
			case GameType.GameJJ1:
				// The Joker tables register single buttons (clearbtnJJ) and group buttons
				// (clearbtnCJJ) separately. Both lists are cleared and summed from seatBetDict.
				foreach (var button in GameManager.clearbtnJJ) {
					button.clear();
					if(seatBetDict.ContainsKey(button.seat)) {
						totBets += seatBetDict[button.seat];
					}
				}
				foreach (var button in GameManager.clearbtnCJJ) {
					button.clear();
					if(seatBetDict.ContainsKey(button.seat)) {
						totBets += seatBetDict[button.seat];
					}
				}
                // REPEAT is enabled while a previous single or group bet is stored, so the last
                // round can be replayed after clearing.
                if(previousBet.Count > 0 || previousGroupBet.Count > 0) {
					EnablePlayButton(ButtonType.REPEAT, true);
				} else {
					EnablePlayButton(ButtonType.REPEAT, false);
				}
		        if(totBets <= 0) {
		        	EnablePlayButton(ButtonType.CLEAR, false);
		        
		        	EnablePlayButton(ButtonType.DOUBLE, false);
		        }
				break;
			case GameType.Game16C:
				foreach (var button in GameManager.clearbtnJJ) {
					button.clear();
					if(seatBetDict.ContainsKey(button.seat)) {
						totBets += seatBetDict[button.seat];
					}
				}
				foreach (var button in GameManager.clearbtnCJJ) {
					button.clear();
					if(seatBetDict.ContainsKey(button.seat)) {
						totBets += seatBetDict[button.seat];
					}
				}
				if(previousBet.Count > 0 || previousGroupBet.Count > 0) {
					EnablePlayButton(ButtonType.REPEAT, true);
				} else {
					EnablePlayButton(ButtonType.REPEAT, false);
				}
				if(totBets <= 0) {
		        	EnablePlayButton(ButtonType.CLEAR, false);
		        
		        	EnablePlayButton(ButtonType.DOUBLE, false);
		        }
				break;
			case GameType.Game52C:
				foreach (var button in GameManager.clearbtn52c) {
					button.clear();
					if(seatBetDict.ContainsKey(button.seat)) {
						totBets += seatBetDict[button.seat];
					}
				}
				if(previousBet.Count > 0 || previousGroupBet.Count > 0) {
					EnablePlayButton(ButtonType.REPEAT, true);
				} else {
					EnablePlayButton(ButtonType.REPEAT, false);
				}
				if(totBets <= 0) {
		        	EnablePlayButton(ButtonType.CLEAR, false);
		        
		        	EnablePlayButton(ButtonType.DOUBLE, false);
		        }
				break;
        }
        
        // INFO is re-enabled for every game type, including when a bet total remains.
        EnablePlayButton(ButtonType.INFO, true);
	}

    /// <summary>
    /// Passes the flag to clearPlay on every Joker single and group button. DisableUI calls it with
    /// true for JJ1, 16C and 52C.
    /// </summary>
    public void DisablePlay(bool enable) {
        GameController gManager = GameController.Instance;
        foreach(var button in GameManager.clearbtnJJ) {
			button.clearPlay(enable);
		}
		foreach (var button in GameManager.clearbtnCJJ) {
			button.clearPlay(enable);
		}
    }

    /// <summary>
    /// Applies a bet update read from an SFS object: the seat's amount, the new balance and the
    /// in-play total. It then refreshes the seat's display.
    /// </summary>
    public void UIUpdate(ISFSObject dt) {
		var value = dt.GetInt("bet");
		var section = dt.GetInt("section");
		var seatNo = dt.GetText("seatno");
		balance = dt.GetInt("balance");
		UpdateBalance(balance);
		UpdatePlayForChips(dt.GetInt("inplay"));
		// Stores value as the seat's amount, replacing any earlier entry rather than adding to it.
		seatBetDict[seatNo] = value;

		int length = seatNo.Length;
		// Seats whose length equals Constants.THREE_DIGITS are resolved through the triple tabs
		// whatever the game type.
		if(length == Constants.THREE_DIGITS) {
			var targetStr = Convert.ToString(Math.Floor(Convert.ToInt32(seatNo) / 100.0f) * 100);
			var tabIndex = Convert.ToInt32(seatNo.Substring(0,1));
			var rightPanel = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
			var tripleTab = rightPanel.GetTabById(tabIndex);
			var UIBets = tripleTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
			UIBets.valueUpdates(value);
		} else {
			if(GameObject.Find(seatNo).GetComponent<UISetup>()) {
				var UIBets = GameObject.Find(seatNo).GetComponent<UISetup>();
				UIBets.valueUpdates(value);
			}
		}
	}

	/// <summary>
	/// Writes the stored spin history into the history display, reading spinHistoryDict entries in
	/// their enumeration order. TC1 and DOUBLE_CHANCE also write parts of each lucky number to
	/// offset slots.
	/// </summary>
	public void ShowSpinHistory() {
		string lucky = string.Empty;
		switch(UIManager.Instance.gameType) {
			case GameType.TC1:
				foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
		        {
		           lucky = item.Value.luckyNo;
		            int bonusSpin = item.Value.bonusSpin;
		            string drawTime = item.Value.drawTime;
		            // For lucky "347" at key 0: slot 0 shows "347", slot 6 shows "47", and slot 12
		            // shows "7". lucky needs at least three characters, or Substring throws.
		            string winDisplay = lucky.Substring(1, 2);
		            string lastWin = lucky.Substring(2, 1);
		            UpdateGamePlayHistory(item.Key, lucky, bonusSpin, drawTime);
		            UpdateGamePlayHistory(item.Key + 6, winDisplay, bonusSpin, drawTime);
		            UpdateGamePlayHistory(item.Key + 12, lastWin, bonusSpin, drawTime);
		        }
				break;
			case GameType.GameS2W1:
            case GameType.GameS2W2:
                foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
                {
                   lucky = item.Value.luckyNo;
                    int bonusSpin = item.Value.bonusSpin;
                    string drawTime = item.Value.drawTime;
                    UpdateGamePlayHistory(item.Key, lucky, bonusSpin, drawTime);
                }
                break;
			case GameType.DOUBLE_CHANCE:
				foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
		        {
		           lucky = item.Value.luckyNo;
		            int bonusSpin = item.Value.bonusSpin;
		            string drawTime = item.Value.drawTime;
		            // For lucky "47" at key 0: slot 0 shows "47" and slot 6 shows "7". lucky needs
		            // at least two characters.
		            string winDisplay = lucky.Substring(0, 2);
		            string lastWin = lucky.Substring(1, 1);
		            UpdateGamePlayHistory(item.Key, winDisplay, bonusSpin, drawTime);
		            UpdateGamePlayHistory(item.Key + 6, lastWin, bonusSpin, drawTime);
		        }
				break;
			case GameType.GameJJ1:
				foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
		        {
		           lucky = item.Value.luckyNo;
		            int bonusSpin = item.Value.bonusSpin;
		            string drawTime = item.Value.drawTime;
		            UpdateGamePlayHistory(item.Key, lucky, bonusSpin, drawTime);
		        }
				break;
			case GameType.Game16C:
			case GameType.Game52C:
                foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
                {
                   lucky = item.Value.luckyNo;
                    int bonusSpin = item.Value.bonusSpin;
                    string drawTime = item.Value.drawTime;
                    UpdateGamePlayHistory(item.Key, lucky, bonusSpin, drawTime);
                }
                break;
            case GameType.RT1:
                foreach (KeyValuePair<int, SpinHistory> item in spinHistoryDict)
                {
                    lucky = item.Value.luckyNo;
                    int bonusSpin = item.Value.bonusSpin;
                    string drawTime = item.Value.drawTime;
                    UpdateGamePlayHistory(item.Key, lucky, bonusSpin, drawTime);
                }
                break;
			}
	}

	private void DisableUI(bool notification = true) {
        // playstatus is cleared first, so UpdateMsg below is handed false.
        playstatus = false;

		GameObject game = UIManager.Instance.game;
		// With no game object loaded, nothing beyond playstatus changes.
		if (game != null) {
            // Either shows a message for the stopped state or, when notification is false, raises
            // the blocker instead.
            if(notification) {
                UpdateMsg(playstatus);
            } else {
                UIManager.Instance.EnableBlocker(true);
            }

            UIManager.Instance.header.EnableCloseGameBtn(false);
            OnCloseInfoDialog();
			switch(UIManager.Instance.gameType) {
				case GameType.TC1:
					// TC1 and DOUBLE_CHANCE turn their left text red (RGBA 255, 0, 0, 255) as well
					// as disabling the play buttons.
					UIManager.Instance.UpdateTxtColor(game.GetComponent<Game>().leftTxt, new Color32(255, 0, 0, 255));
					EnablePlayButton(ButtonType.CLEAR, false);
					EnablePlayButton(ButtonType.DOUBLE, false);
			        EnablePlayButton(ButtonType.INFO, false);
					EnablePlayButton(ButtonType.REPEAT, false);
					EnableInfoAnimation(false);
					break;
                case GameType.GameS2W1:
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnablePlayButton(ButtonType.ODDS, false);
		            EnablePlayButton(ButtonType.EVENS, false);
                    break;
                case GameType.GameS2W2:
                    EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
                    EnablePlayButton(ButtonType.ODDS, false);
                    EnablePlayButton(ButtonType.EVENS, false);
                    // S2W2 also disables BET, on top of the buttons S2W1 disables.
                    EnablePlayButton(ButtonType.BET, false);
                    break;
				case GameType.DOUBLE_CHANCE:
					UIManager.Instance.UpdateTxtColor(game.GetComponent<GameDC>().leftTxt, new Color32(255, 0, 0, 255));
					EnablePlayButton(ButtonType.CLEAR, false);
					EnablePlayButton(ButtonType.DOUBLE, false);
			        EnablePlayButton(ButtonType.INFO, false);
					EnablePlayButton(ButtonType.REPEAT, false);
					EnableInfoAnimation(false);
					break;
				case GameType.GameJJ1:
					EnablePlayButton(ButtonType.CLEAR, false);
					EnablePlayButton(ButtonType.DOUBLE, false);
			        EnablePlayButton(ButtonType.INFO, false);
					EnablePlayButton(ButtonType.REPEAT, false);
					DisablePlay(true);
					EnableWinLabel(false);
					UIManager.Instance.SwitchSpritePlayWin(false);
					break;
				case GameType.Game16C:
				case GameType.Game52C:
					EnablePlayButton(ButtonType.CLEAR, false);
                    EnablePlayButton(ButtonType.DOUBLE, false);
                    EnablePlayButton(ButtonType.INFO, false);
                    EnablePlayButton(ButtonType.REPEAT, false);
					DisablePlay(true);
					EnableWinLabel(false);
					UIManager.Instance.SwitchSpritePlayWin(false);
					break;
				case GameType.RT1:
					// Moves the win tray to local y -250 over 1 second. It then hides the result
					// panel, empties its text and sets the power-spin image's alpha to 0, so it is
					// invisible before the wheel is reset.
					LeanTween.moveLocalY(UIManager.Instance.GetWinImageTray, -250f, 1.0f);
					game.GetComponent<GameR>().Result.transform.parent.gameObject.SetActive(false);
					game.GetComponent<GameR>().Result.text = string.Empty;
					UIManager.Instance.game.GetComponent<GameR>().powerspinImage.color = new Color(255f,255f,255f,0f);
					wheel.GetComponent<WheelR1>().ResetWheel();
					EnableWinLabel(false);
					game.GetComponent<GameR>().infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
					EnablePlayButton(ButtonType.CLEAR, false);
					EnablePlayButton(ButtonType.DOUBLE, false);
					EnablePlayButton(ButtonType.REPEAT, false);
					break;
			}
		}

	}

	/// <summary>
	/// Rebuilds spinHistoryDict from the list, with keys 0, 1, 2 and so on in list order. A list of
	/// three entries gives keys 0, 1 and 2, which ShowSpinHistory then uses as display slots. For
	/// game types not listed, the dictionary is left empty.
	/// </summary>
	private void UpdateSpinHistory(List<SpinHistory> spinHistories) {
        spinHistoryDict.Clear();
        int count = 0;
		switch(UIManager.Instance.gameType) {
			case GameType.TC1:
				count = 0;
		        foreach (var spinhistory in spinHistories)
		        {
		            spinHistoryDict.Add(count, spinhistory);
		            count++;
		        }
				break;
			case GameType.GameS2W1:
            case GameType.GameS2W2:
                foreach (var spinhistory in spinHistories)
                {
                    spinHistoryDict.Add(count, spinhistory);
                    count++;
                }
                break;
			case GameType.DOUBLE_CHANCE:
				count = 0;
		        foreach (var spinhistory in spinHistories)
		        {
		            spinHistoryDict.Add(count, spinhistory);
		            count++;
		        }
				break;
			case GameType.GameJJ1:
				count = 0;
		        foreach (var spinhistory in spinHistories)
		        {
		            spinHistoryDict.Add(count, spinhistory);
		            count++;
		        }
				break;
			case GameType.Game16C:
			case GameType.Game52C:
                count = 0;
                foreach (var spinhistory in spinHistories)
                {
                    spinHistoryDict.Add(count, spinhistory);
                    count++;
                }
                break;
            case GameType.RT1:
                spinHistoryDict.Clear();
                count = 0;
                foreach (var spinhistory in spinHistories)
                {
                    spinHistoryDict.Add(count, spinhistory);
                    count++;
                }
                break;
		}
    }

	/// <summary>
	/// Coroutine that yields one frame at a time while gameTime is above zero, then settles the
	/// round. balance is taken as a parameter and written to the field only when there is a win.
	/// </summary>
	IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance) {
		while(gameTime > 0) {
			yield return null;
		}
		
		var win = 0;
        var singleW = 0;
        var doubleW = 0;
        var tripleW = 0;
        
        if (hasWin)
        {
        	win = winAmount;
            singleW = totalWin.singleWin;
			doubleW = totalWin.doubleWin;
			tripleW = totalWin.tripleWin;
			switch(UIManager.Instance.gameType) {
				case GameType.TC1:
					winTxt.text = string.Empty + win;
					break;
				case GameType.GameS2W1:
                case GameType.GameS2W2:
					StartCoroutine(updateWin(win));
					break;
				case GameType.DOUBLE_CHANCE:
					UpdateWonChips(string.Empty + win);
					break;
				case GameType.GameJJ1:
					UpdateWonChips(win.ToString());
					break;
				case GameType.Game16C:
				case GameType.Game52C:
                    UpdateWonChips(win.ToString());
                    break;
                case GameType.RT1:
                    Debug.Log(win);
                    winTxt.text = win.ToString();
                    break;
			}
            // this.balance is needed because the parameter balance hides the field.
            this.balance = balance;
        }
        else
        {
            // Without a win, the win text is emptied rather than left showing an earlier round.
            winTxt.text = string.Empty;
        }

        // Highlights are reset before the wheels start, so the previous result is not marked
        // during the new spin.
        UIManager.Instance.ResetHighlight();
        StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
    }

    public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
    {
        // Running tweens are cancelled first, so an unfinished spin does not fight the new one.
        wheel.GetComponent<Wheel>().CancelTweens();
        // One digit per wheel from positions 0, 1 and 2. luckyNo must be at least three digits,
        // or int.Parse or Substring throws.
        int c1 = int.Parse(luckyNo.Substring(0, 1));
        int c2 = int.Parse(luckyNo.Substring(1, 1));
        int c3 = int.Parse(luckyNo.Substring(2, 1));

        GameController.Instance.wheelSpinSound.Play();           //play spin sfx
        UIManager.Instance.GetResultTxt().text = string.Empty;
        // For luckyNo "347", c1 is 3, c2 is 4 and c3 is 7. Each wheel script gets its digit in
        // temp before startRotation receives it as text with the wheel number 1, 2 or 3.
        spinScriptCS.temp = c1;
        spinScriptCS2.temp = c2;
        spinScriptCS3.temp = c3;
        ShowResultTxt(luckyNo, totalWon);
        spinScriptCS.startRotation(c1.ToString(), 1);
        spinScriptCS2.startRotation(c2.ToString(), 2);
        spinScriptCS3.startRotation(c3.ToString(), 3);

        // The centre wheel runs its bonus animation only when GameController.Instance.playerBonus
        // is set. Otherwise it is stopped on its idle animation.
        if (GameController.Instance.playerBonus)
        {
            wheel.GetComponent<Wheel>().StartCenterWheelRotation("twoxthreexanim_g2");
        }
        else
        {
            wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
        }

        // Highlight gets the three digits plus the total and split win amounts, so highlighting
        // starts together with the spin.
        StartCoroutine(Highlight(c1.ToString(), c2.ToString(), c3.ToString(), totalWon, single, doubleW, triple));
    }

    /// <summary>
    /// Stakes curChip on `chip` distinct random seats of a section (section 3: the 100 seats of
    /// the current triple tab), replacing the section's earlier bets. Errors go to onError.
    /// </summary>
    public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
    {
        // totalAmt grows by curChip for each pick. The chip parameter is the number of seats to
        // pick, not an amount.
        int totalAmt = 0;
        ISFSArray betArray = new SFSArray();
        int curTotBetAmt = 0;
        // Spendable amount: the balance plus what the section already holds, taken before the
        // request below changes the balance.
        int funds = balance;
        // Any exception, from ValidateRandBet, the lookups or the request, is passed to onError
        // and returns NONE. No request is sent when the failure comes before SendRandomBetRequest.
        try
        {
            ValidateRandBet(section, chip);
            List<string> slotsList = null;
            List<string> generateRandSlots = new List<string>();
            switch (section)
            {
                // Sections other than 3 are copied, so removing picks below leaves the section
                // lists intact. A section outside 1 to 6 leaves slotsList null, and the loop below
                // then throws into the catch.
                case 1: slotsList = new List<string>(section1Slots); break;
                case 2: slotsList = new List<string>(section2Slots); break;
                // GetRange returns a new list of the current tab's 100 seats. With
                // tripleBetTabIndex 2, those are entries 200 to 299 of section3Slots.
                case 3: slotsList = section3Slots.GetRange(tripleBetTabIndex * 100, 100); break;
                case 4: slotsList = new List<string>(section4Slots); break;
                case 5: slotsList = new List<string>(section5Slots); break;
                case 6: slotsList = new List<string>(section6Slots); break;
            }
            // Seats of the section that already hold a bet; their stake is refunded by the
            // request, so it counts as available funds.
            List<string> randBetSlotList = new List<string>();
            foreach (var seat in slotsList)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    curTotBetAmt += seatBetDict[seat];
                    randBetSlotList.Add(seat);
                }
            }
            funds = balance + curTotBetAmt;
            // If chip is more than the seats available, the list runs empty. slotsList[0] then
            // throws and the call returns NONE.
            for (int index = 0; index < chip; index++)
            {
                // Each pick is removed from slotsList, so one call never picks the same seat twice.
                string rand = slotsList[UnityEngine.Random.Range(0, slotsList.Count)];
                generateRandSlots.Add(rand);
                slotsList.Remove(rand);
            }
            // Picks are kept while the running total fits within funds. With funds 250 and curChip
            // 100, the totals are 100, 200 and 300, so two bets are sent and the result is
            // PARTIAL. Because totalAmt keeps growing while curChip is positive, no pick fits
            // after the first one that does not.
            foreach (var item in generateRandSlots)
            {
                totalAmt += curChip;
                if (totalAmt <= funds)
                {
                    ISFSObject obj = new SFSObject();
                    obj.PutText("seat", item);
                    obj.PutInt("bet", curChip);
                    betArray.AddSFSObject(obj);
                }
            }
            // The request carries the section, the bets, the tab index, the section's earlier
            // total and the seats that held it, along with totalAmt.
            SendRandomBetRequest(section, betArray, tripleBetTabIndex, curTotBetAmt, randBetSlotList, totalAmt, curTotBetAmt);
        }
        catch (Exception ex)
        {
            onError(ex);
            return RandomBet.NONE;
        }

        // FULL: every pick fitted; PARTIAL: some were sent; NONE: none were.
        if (totalAmt <= funds)
        {
            return RandomBet.FULL;
        }
        else if (betArray.Count > 0)
        {
            return RandomBet.PARTIAL;
        }

        return RandomBet.NONE;
    }
}
