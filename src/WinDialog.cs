/*
 * Writes chip amounts into a win dialog's text fields and shows, hides or rescales the dialog.
 * SetWinData reads the current game type from UIManager.Instance to choose which of the four Text
 * fields to set; fields that a type skips keep their earlier text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinDialog : MonoBehaviour
{	
	public Text winTxt;
	public Text winSingleTxt;
	public Text winDoubleTxt;
	public Text winTripleTxt;
	
	public void SetWinData(string winChips, string singleWinChips, string doubleWinChips, string tripleWinChips)
	{
		// Game types without a case leave every field unchanged.
		switch(UIManager.Instance.gameType) {
		case GameUtil.GameType.TC1:
			winTxt.text = winChips;
			winSingleTxt.text = singleWinChips;
			winDoubleTxt.text = doubleWinChips;
			winTripleTxt.text = tripleWinChips;
				break;
		case GameUtil.GameType.DOUBLE_CHANCE:
			winTxt.text = winChips;
			winSingleTxt.text = singleWinChips;
			winDoubleTxt.text = doubleWinChips;
				break;
		case GameUtil.GameType.GameS2W1:
			winSingleTxt.text = singleWinChips;
				break;
		case GameUtil.GameType.GameJJ1:
		case GameUtil.GameType.GameJJ2:
			winTxt.text = winChips;
				break;
		case GameUtil.GameType.Game16C:
		case GameUtil.GameType.Game52C:
			winTxt.text = winChips;
				break;
		}
	}
	
	/// <summary>
	/// Hides the dialog, then resets its local scale to one on each axis.
	/// </summary>
	public void DisableDia() {
		this.gameObject.SetActive(false);
		Resize();
	}
	
	public void EnableDialog(bool enable) {
		this.gameObject.SetActive(enable);
	}
	
	public void Resize() {
		this.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
}
