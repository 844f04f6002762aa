using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box: SetText shows a message on the dialog; its OK button closes it.
/// </summary>
public class AlertDialog : MonoBehaviour {
	public Text messageTxt;
	public Button okButton;

	public void SetText(string text) {
		messageTxt.text = text;
		gameObject.SetActive(true);
	}

	public void ButtonEnable(bool enable) {
		okButton.gameObject.SetActive(enable);
	}

	// OK button
	public void OnOkPressed() {
		gameObject.SetActive(false);
	}
}
