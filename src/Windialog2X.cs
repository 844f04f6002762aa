using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Win dialog of a power spin: the won chips and the multiplier.
/// </summary>
public class Windialog2X : MonoBehaviour {
	public Text winTxt;
	public Text multiplierTxt;

	public void SetWinData(string winChips, int multiplier) {
		winTxt.text = winChips;
		multiplierTxt.text = multiplier + "X";
	}

	public void EnableDialog(bool enable) {
		gameObject.SetActive(enable);
	}
}
