/*
 * Plays the end-of-spin sequence for each game type as timed coroutines. Highlight shows the
 * winning segments, stops the spin sound, marks the won number and shows the win label, power mode
 * and spin history. For the card games it also calls ShowResultTxt. ShowResultTxt prepares the
 * result text and starts RevealResult, or RevealResultJJ for the card games. After a delay,
 * RevealResult clears the bets, pops in the result text and refreshes balance and in-play chips.
 * StartCountdown ticks the shared gameTime through UpdateGameTimer and closes betting at ten and
 * five seconds left. It refunds any chips still in play at five.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Galnevio;

public partial class GameDC : MonoBehaviour, GameUtil.GameCentre
{
	/// <summary>
	/// Coroutine whose waits are scaled-time, so the sequence stretches if Time.timeScale changes.
	/// outer, mid and inner are joined into one string for HighlightWonNumber, except RT1, which
	/// passes only outer and uses no ring texts.
	/// </summary>
	IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
    {   
        // Captured once at the start. Its null check guards only the centre-wheel stop, not the
        // later UIManager.Instance.game calls.
        GameObject game = UIManager.Instance.game;
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                {
                    // TC1 timeline: outer ring at 5s, middle ring at 6s, inner ring and the full
                    // result at 7.6s after start.
                    yield return new WaitForSeconds(5.0f);
                    highlight.GetComponent<Highlight>().outerHighlight.SetActive(true);
                    highlight.GetComponent<Highlight>().outerHighlight.transform.GetChild(0).GetComponent<Text>().text = outer;
                    yield return new WaitForSeconds(1.0f);

                    highlight.GetComponent<Highlight>().midHighlight.SetActive(true);
                    highlight.GetComponent<Highlight>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
                    ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);

                    yield return new WaitForSeconds(1.6f);

                    highlight.GetComponent<Highlight>().innerHighlight.SetActive(true);
                    highlight.GetComponent<Highlight>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
                    highlight.GetComponent<Highlight>().frame.SetActive(true);
                    GameController.Instance.wheelSpinSound.Stop();
                    // The won number, win label and power mode appear only once the inner ring is
                    // visible, which is the last of the three segments.
                    HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
                    if (game != null)
                    {
                        wheel.GetComponent<Wheel>().StopCenterWheelRotation("wheelinneranimationidle");
                    }
                    EnableWinLabel(true);
                    ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    // Both sparkle animations are played by state name on the game's animators.
                    UIManager.Instance.game.GetComponent<Game>().frameSparkle.Play("FrameWin");
                    UIManager.Instance.game.GetComponent<Game>().highSparkle.Play("HighSparkle");
                    ShowSpinHistory();
                    break;
                }
            case GameUtil.GameType.GameS2W1:
                {
                    // The two back-to-back waits add up to 6s before the power-mode scale starts.
                    // The frame then appears at 10s in total.
                    yield return new WaitForSeconds(5.0f);

                    yield return new WaitForSeconds(1.0f);
                    ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);

                    yield return new WaitForSeconds(4.0f);
                    highlight.GetComponent<STW1.HighlightSTW>().frame.SetActive(true);
                    highlight.GetComponent<STW1.HighlightSTW>().PlayHighlightAnim();
                    highlight.GetComponent<STW1.HighlightSTW>().HighLightBG.SetActive(true);
                    // stop sound here
                    GameController.Instance.wheelSpinSound.Stop();
                    HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
                    EnableWinLabel(true);
                    ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    ShowSpinHistory();
                    AudioManager.Instance.PlayEffects(Effects.AFTER_SPIN_STW);
                    // The background and highlight animation stay up for 6 more seconds, so this
                    // case runs 16s in total.
                    yield return new WaitForSeconds(6.0f);
                    highlight.GetComponent<STW1.HighlightSTW>().HighLightBG.SetActive(false);
                    highlight.GetComponent<STW1.HighlightSTW>().StopHighlightAnim();
                    break;
                }
            case GameUtil.GameType.GameS2W2:
                {
                    // Same 16s timeline as GameS2W1, but using the STW2 highlight component.
                    yield return new WaitForSeconds(5.0f);
                    yield return new WaitForSeconds(1.0f);
                    ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
                    yield return new WaitForSeconds(4.0f);

                    highlight.GetComponent<STW2.HighlightSTW>().frame.SetActive(true);
                    highlight.GetComponent<STW2.HighlightSTW>().PlayHighlightAnim();
                    highlight.GetComponent<STW2.HighlightSTW>().HighLightBG.SetActive(true);
                    // stop sound here
                    GameController.Instance.wheelSpinSound.Stop();
                    HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
                    EnableWinLabel(true);
                    ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    ShowSpinHistory();
                    AudioManager.Instance.PlayEffects(Effects.AFTER_SPIN_STW);
                    yield return new WaitForSeconds(6.0f);
                    highlight.GetComponent<STW2.HighlightSTW>().HighLightBG.SetActive(false);
                    highlight.GetComponent<STW2.HighlightSTW>().StopHighlightAnim();
                    break;
                }
            case GameUtil.GameType.DOUBLE_CHANCE:
                {
                    // Like TC1 without the outer ring. The middle segment shows at 6s and the
                    // inner one at 7.6s.
                    yield return new WaitForSeconds(5.0f);

                    yield return new WaitForSeconds(1.0f);
                    highlight.GetComponent<Highlight>().midHighlight.SetActive(true);
                    highlight.GetComponent<Highlight>().midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
                    ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
                    yield return new WaitForSeconds(1.6f);
                    highlight.GetComponent<Highlight>().innerHighlight.SetActive(true);
                    highlight.GetComponent<Highlight>().innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
                    highlight.GetComponent<Highlight>().PlayHighlightAnim();
                    GameController.Instance.wheelSpinSound.Stop();
                    HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
                    if (game != null)
                    {
                        // This case stops the wheel through the WheelDC component, where TC1 uses
                        // Wheel.
                        wheel.GetComponent<WheelDC>().StopCenterWheelRotation("wheelinneranimationidle");
                    }
                    EnableWinLabel(true);
                    ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    ShowSpinHistory();
                    break;
                }
            case GameUtil.GameType.GameJJ1:
                {
                    yield return new WaitForSeconds(5.0f);

                    // Card games pass only outer + mid as the result text; inner is left out here
                    // but is still part of the HighlightWonNumber string. ShowResultTxt waits 3s
                    // before calling UpdateResult, so the result updates at 8s, when the Result
                    // object below is also shown (5 + 1 + 2).
                    ShowResultTxt(outer + mid, totalWon);
                    wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("idle");
                    yield return new WaitForSeconds(1.0f);
                    ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
                    // Each win-only effect is checked separately: the play-win sprite, the
                    // highlight background and the score animation. With totalWon 0 the frame and
                    // highlight animation still run.
                    if (totalWon > 0)
                    {
                        UIManager.Instance.SwitchSpritePlayWin(true);
                    }
                    yield return new WaitForSeconds(2.0f);
                    UIManager.Instance.game.GetComponent<GameJoker>().Result.gameObject.SetActive(true);
                    highlight.GetComponent<HighLightJJ>().frame.SetActive(true);
                    highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();
                    if (totalWon > 0)
                    {
                        highlight.GetComponent<HighLightJJ>().HighLightBG.SetActive(true);
                    }
                    GameController.Instance.wheelSpinSound.Stop();
                    HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
                    if (totalWon > 0)
                    {
                        UIManager.Instance.game.GetComponent<GameJoker>().EnableScoreAnim();
                    }
                    EnableWinLabel(true);
                    ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    ShowSpinHistory();
                    break;
                }
            case GameUtil.GameType.Game16C:
                {
                    yield return new WaitForSeconds(5.0f);
                    // Same timeline as GameJJ1, but it reads the GameJoker16C component for Result
                    // and the score animation.
                    ShowResultTxt(outer + mid, totalWon);
                    wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("idle");
                    yield return new WaitForSeconds(1.0f);
                    ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
                    if (totalWon > 0)
                    {
                        UIManager.Instance.SwitchSpritePlayWin(true);
                    }
                    yield return new WaitForSeconds(2.0f);
                    UIManager.Instance.game.GetComponent<GameJoker16C>().Result.gameObject.SetActive(true);
                    highlight.GetComponent<HighLightJJ>().frame.SetActive(true);
                    highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();
                    if (totalWon > 0)
                    {
                        highlight.GetComponent<HighLightJJ>().HighLightBG.SetActive(true);
                    }
                    GameController.Instance.wheelSpinSound.Stop();
                    HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
                    if (totalWon > 0)
                    {
                        UIManager.Instance.game.GetComponent<GameJoker16C>().EnableScoreAnim();
                    }
                    EnableWinLabel(true);
                    ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    ShowSpinHistory();
                    break;
                }
            case GameUtil.GameType.Game52C:
                {
                    yield return new WaitForSeconds(5.0f);
                    ShowResultTxt(outer + mid, totalWon);
                    // Game52C stops the wheel through Wheel52C and uses no highlight component, so
                    // only the Result object and score animation mark the outcome.
                    wheel.GetComponent<Wheel52C>().StopCenterWheelRotation("idle");
                    yield return new WaitForSeconds(1.0f);
                    ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
                    if (totalWon > 0)
                    {
                        UIManager.Instance.SwitchSpritePlayWin(true);
                    }
                    yield return new WaitForSeconds(2.0f);
                    UIManager.Instance.game.GetComponent<Game52C>().Result.gameObject.SetActive(true);
                    GameController.Instance.wheelSpinSound.Stop();
                    HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
                    if (totalWon > 0)
                    {
                        UIManager.Instance.game.GetComponent<Game52C>().EnableScoreAnim();
                    }
                    EnableWinLabel(true);
                    ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
                    ShowSpinHistory();
                    break;
                }
            case GameUtil.GameType.RT1:
                // RT1 timeline: power-mode scale at 3s, result at 9s. Unlike the other types, the
                // spin sound is not stopped here; RevealResult stops it.
                yield return new WaitForSeconds(3.0f);

                ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
                yield return new WaitForSeconds(6.0f);
                HighlightWonNumber(outer, totalWon, single, doubleW, triple);
                if (totalWon > 0)
                {
                    // The win amount is written and the label enabled only on a win. With totalWon
                    // 0 the label keeps whatever state it had.
                    winTxt.text = totalWon.ToString();
                    EnableWinLabel(true);
                }
                ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
                ShowSpinHistory();
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Hides the result text and sets its text and colour, then starts RevealResult to reveal it and clear
	/// bets after a delay. The card games only update the result, after three seconds.
	/// </summary>
	void ShowResultTxt(string number, int totalWin)
	{
		// For the wheel types the text is hidden now and revealed by RevealResult 8s later. The
		// card games leave the text alone and only call UpdateResult after 3s.
		switch (UIManager.Instance.gameType) {
		case GameUtil.GameType.TC1:
			UIManager.Instance.GetResultTxt ().gameObject.SetActive (false);
			UIManager.Instance.GetResultTxt().text = number.ToString ();
			EnableWinLabel (false);
			StartCoroutine (RevealResult(number, totalWin));
			break;
        case GameUtil.GameType.GameS2W1:
            UIManager.Instance.GetResultTxt().gameObject.SetActive(false);
            // The spin-to-win types also hide the wheel's power-spin image so it does not overlap
            // the result.
            wheel.GetComponent<STW1.WheelSTW>().powerSpinImg.gameObject.SetActive(false);
            UIManager.Instance.GetResultTxt().text = number;
            StartCoroutine(RevealResult(number, totalWin));
            break;
        case GameUtil.GameType.GameS2W2:
            UIManager.Instance.GetResultTxt().gameObject.SetActive(false);
            wheel.GetComponent<STW2.WheelSTW>().powerSpinImg.gameObject.SetActive(false);
            UIManager.Instance.GetResultTxt().text = number;
            StartCoroutine(RevealResult(number, totalWin));
            break;
		case GameUtil.GameType.DOUBLE_CHANCE:
			UIManager.Instance.GetResultTxt ().gameObject.SetActive (false);
			UIManager.Instance.GetResultTxt().text = number.ToString();
			EnableWinLabel (false);
			StartCoroutine (RevealResult(number, totalWin));
			break;
		case GameUtil.GameType.GameJJ1:
			StartCoroutine(RevealResultJJ(number));
			break;
        case GameUtil.GameType.Game16C:
            StartCoroutine(RevealResultJJ(number));
            break;
        case GameUtil.GameType.Game52C:
            StartCoroutine(RevealResultJJ(number));
            break;
		case GameUtil.GameType.RT1:
			// The sprite is picked before "37" is rewritten, so 37 must be a valid index in
			// winImages; it is the slot drawn for double zero. A non-numeric number makes
			// int.Parse throw here.
			UIManager.Instance.game.GetComponent<GameR>().winNumberI.sprite = UIManager.Instance.game.GetComponent<GameR>().winImages[int.Parse(number.ToString())];

                // Double zero arrives as "37" and is shown as "00". For example, number "37" shows
                // winImages[37], text "00" in green.
                if (number == "37")
                {
                    print("37");
                    number = "00";
                }
			// The colour is set only on a match. A number found in neither list, and not zero,
			// keeps the colour left from the previous result.
			for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().blackButtonID.Length; i++) {
				if (number == UIManager.Instance.game.GetComponent<GameR>().blackButtonID[i]) {
					UIManager.Instance.GetResultTxt ().color = Color.yellow;
				}
			}

			for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().redButtonID.Length; i++) {
				if (number == UIManager.Instance.game.GetComponent<GameR>().redButtonID[i]) {
					UIManager.Instance.GetResultTxt ().color = Color.red;
				}
			}
			// Zero and double zero override any colour set above with green.
			if (number == "0" || number == "00" || number == "37") {
				UIManager.Instance.GetResultTxt().color = Color.green;
			}

			UIManager.Instance.GetResultTxt().gameObject.SetActive (false);
			UIManager.Instance.GetResultTxt().text = number.ToString ();
			EnableWinLabel (false);
			StartCoroutine (RevealResult(number, totalWin));
			break;

		default:
			break;
		}
	}

    /// <summary>
    /// Card-game reveal: a 3s scaled-time wait, then UpdateResult with the result string.
    /// </summary>
    IEnumerator RevealResultJJ(string number)
    {
        yield return new WaitForSeconds(3.0f);
        UpdateResult(number);
    }

    /// <summary>
    /// Uses realtime, so the 8s delay ignores Time.timeScale, while Highlight and updateWin use
    /// scaled time.
    /// </summary>
    IEnumerator RevealResult(string number, int totalWin)
    {
		yield return new WaitForSecondsRealtime (8f);
		switch (UIManager.Instance.gameType) {
		case GameUtil.GameType.TC1:
			// Bets are cleared only after the reveal delay, so the chips stay on the table while
			// the result animations play.
			UIManager.Instance.game.GetComponent<Game> ().ClearBtnPressed ();
			break;
        case GameUtil.GameType.GameS2W1:
            UIManager.Instance.game.GetComponent<STW1.GameSpin>().ClearBtnPressed();
            // The spin-to-win games also disable the REPEAT button through their own GameSpin
            // component, while the card games below call this class's EnablePlayButton.
            UIManager.Instance.game.GetComponent<STW1.GameSpin>().EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
            break;
        case GameUtil.GameType.GameS2W2:
            UIManager.Instance.game.GetComponent<STW2.GameSpin>().ClearBtnPressed();
            UIManager.Instance.game.GetComponent<STW2.GameSpin>().EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
            break;
		case GameUtil.GameType.DOUBLE_CHANCE:
			UIManager.Instance.game.GetComponent<GameDC> ().ClearBtnPressed ();
			break;
		case GameUtil.GameType.GameJJ1:
			UIManager.Instance.game.GetComponent<GameJoker> ().ClearBtnPressed ();
			EnablePlayButton (GameUtil.ButtonType.REPEAT, false);
			break;
        case GameUtil.GameType.Game16C:
            UIManager.Instance.game.GetComponent<GameJoker16C>().ClearBtnPressed();
            EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
            break;
        case GameUtil.GameType.Game52C:
            UIManager.Instance.game.GetComponent<Game52C>().ClearBtnPressed();
            EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
            break;
		case GameUtil.GameType.RT1:
                // RT1 waits one more second, 9s in realtime in total.
                yield return new WaitForSeconds(1.0f);

                // Chips are cleared only on a loss, so winning bets stay on the layout.
                if (totalWin <= 0)
                {
                    UIManager.Instance.game.GetComponent<GameR>().ClearBtnPressed();
                }
                // Double zero goes back to index 37 so int.Parse gives a valid index for the
                // number sound and for BetButtons. For example, "00" → 37 → BetButtons[37].
                if (number == "00")
                {
                    number = "37";
                }
                AudioManager.Instance.PlayNumberSounds(int.Parse(number));
                // Alpha 0 hides the power-spin image while the tray moves. The block at the end of
                // this case shows it again when power spin is on.
                UIManager.Instance.game.GetComponent<GameR>().powerspinImage.color = new Color(255f, 255f, 255f, 0f);
                // The tray slides to local y -35 over 1s. Only after that does the win marker move
                // onto the winning bet button.
                LeanTween.moveLocalY(UIManager.Instance.GetWinImageTray, -35f, 1.0f).setOnComplete(() =>
                {
                    UIManager.Instance.game.GetComponent<GameR>().winMarker.SetActive(true);
                    UIManager.Instance.game.GetComponent<GameR>().Result.transform.parent.gameObject.SetActive(true);
                    if (number == "00")
                    {
                        number = "37";
                    }
                    // The marker is parented to the bet button and zeroed to snap onto its centre.
                    // It is then reparented to the container's parent, and setting
                    // Transform.parent keeps its world position, so it stays over the button.
                    UIManager.Instance.winMarker.transform.parent = UIManager.Instance.game.GetComponent<GameR>().BetButtons[int.Parse(number)].transform;
                    UIManager.Instance.winMarker.transform.localPosition = new Vector3(0f, 0f, 0f);
                    UIManager.Instance.winMarker.transform.parent = UIManager.Instance.game.GetComponent<GameR>().buttonContainer.parent;
                });
                GameController.Instance.wheelSpinSound.Stop();
                yield return new WaitForSeconds(1.0f);

                // The colour sound uses the same black and red ID lists as the text colour in
                // ShowResultTxt. Here both zeros are matched as "0" and "37", since "00" was
                // rewritten above.
                for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().blackButtonID.Length; i++)
                {
                    if (number == UIManager.Instance.game.GetComponent<GameR>().blackButtonID[i])
                    {
                        AudioManager.Instance.PlayEffects(Effects.BLACK);
                    }
                }

                for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().redButtonID.Length; i++)
                {
                    if (number == UIManager.Instance.game.GetComponent<GameR>().redButtonID[i])
                    {
                        AudioManager.Instance.PlayEffects(Effects.RED);
                    }
                }
                if (number == "0" || number == "37")
                {
                    AudioManager.Instance.PlayEffects(Effects.GREEN);
                }

                // Without power spin the multiplier is reset to 1 and its image stays hidden.
                if (!powerSpinMode)
                {
                    powerSpinValue = 1;
                    UIManager.Instance.game.GetComponent<GameR>().powerspinImage.color = new Color(255f, 255f, 255f, 0f);
                }
                else
                {
                    // Images are indexed from zero: powerSpinValue 1 uses powerSpinImages[0], and
                    // 3 uses [2].
                    UIManager.Instance.game.GetComponent<GameR>().powerspinImage.sprite = UIManager.Instance.game.GetComponent<GameR>().powerSpinImages[powerSpinValue - 1];
                    UIManager.Instance.game.GetComponent<GameR>().powerspinImage.color = new Color(255f, 255f, 255f, 255f);
                }
                break;
		default:
			break;
		}
        // Shared tail for every case, including the default one. The spin sound is stopped again
        // here, which covers cases that did not stop it earlier.
        GameController.Instance.wheelSpinSound.Stop();
        // Cancelling earlier tweens on the text stops an unfinished scale from fighting the pop-in
        // below.
        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
        // A zero-length scale sets the text to zero size before it is activated. The next tween
        // then grows it to full size over 0.3s.
        LeanTween.scale(UIManager.Instance.GetResultTxt().gameObject, new Vector3(0f, 0f, 0f), 0f).setOnComplete(() =>
        {
            UIManager.Instance.GetResultTxt().gameObject.SetActive(true);
            LeanTween.scale(UIManager.Instance.GetResultTxt().gameObject, new Vector3(1f, 1f, 1f), .3f);
        });
        // Balance and in-play chips are redrawn from the current field values after the bets are
        // cleared.
        UpdateBalance(balance);
		UpdatePlayForChips (inPlay);

	}

	/// <summary>
	/// Blanks the win label and fills it in after eleven seconds, which places it after the result
	/// reveal in RevealResult.
	/// </summary>
	IEnumerator updateWin(int win)
	{
        // The win label is blanked at once, so the old amount is not visible during the spin.
        Debug.Log(win +" win");
        winTxt.text = string.Empty;
		// Scaled-time wait, while RevealResult waits in realtime, so updateWin lands after the
		// reveal only at normal time scale.
		yield return new WaitForSeconds (11f);
		winTxt.text = win.ToString ();
	}

	/// <summary>
	/// Runs while time remains and gameStarted is set. Each pass waits one second, then takes one
	/// second off and refreshes the timer display. Example from 12: at 10 RT1 closes bets, at 5
	/// chips in play are refunded and the table is cleared, and at 0 gameStarted is cleared, ending
	/// the loop.
	/// </summary>
	public IEnumerator StartCountdown ()
	{
		while (gameTime > 0 && gameStarted)
		{
			yield return new WaitForSeconds(1.0f);
			UpdateGameTimer(1);
			UpdateTimer (gameTime);
			if (gameTime <= 10) {
				// Only RT1 acts at ten seconds, stopping the wheel and announcing no more bets.
				// The other types wait until five.
				if (gameTime == 10 ) {
					switch (UIManager.Instance.gameType) {
					case GameUtil.GameType.RT1:
						playstatus = false;
						wheel.GetComponent<WheelR1>().StopWheelSpin();
						AudioManager.Instance.PlayEffects (Effects.NO_MORE_BET);
						UpdateStatusMsg (Constants.NO_MORE_PLAY);
						break;
					default:
						break;
					}

				}
			}
			if (gameTime <= 5) {
				// From five seconds down, playstatus is forced false on every tick.
				playstatus = false;
				// The refund runs only when gameTime is exactly 5 after a decrement. A countdown
				// that starts below 5 never refunds here.
				if (gameTime == 5) {
					
					// Unconfirmed chips go back to the balance before the seat bets are dropped.
					// For example, balance 100 and inPlay 20 become balance 120 and inPlay 0.
					balance += inPlay;
					seatBetDict.Clear();
					inPlay = 0;
					UpdatePlayForChips (inPlay);
					UpdateBalance(balance);
					Clear (true);
					switch (UIManager.Instance.gameType) {
					case GameUtil.GameType.RT1:
					// RT1 already announced no more bets at ten seconds. Game16C shows no
					// announcement at five.
					case GameUtil.GameType.Game16C:
                        break;
					default:
						AudioManager.Instance.PlayEffects (Effects.NO_MORE_BET);
						UpdateStatusMsg (Constants.NO_MORE_PLAY);
						break;
					}

				}
			}

            // Clearing gameStarted also stops the loop if the condition is re-checked with time
            // left, for example after a reset.
            if(gameTime <= 0)
            {
                gameStarted = false;
            }
			
		}
	}

	/// <summary>
	/// Subtracts under lock_ and clamps at zero: gameTime 1 minus 3 gives -2, stored as 0.
	/// </summary>
	public void UpdateGameTimer(int seconds)
	{
		lock (lock_)
		{
			gameTime -= seconds;
			if (gameTime < 0)
			{
				gameTime = 0;
			}
		}
	}
}
