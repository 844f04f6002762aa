using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown by the Loader when the server names another version than this build's.
/// </summary>
public class UpdateDialog : MonoBehaviour {
	public Text messageTxt;

	public void Upgrade() {
		messageTxt.text = "A new version is available. Please update the game (installed: V " + Application.version + ").";
		gameObject.SetActive(true);
	}
}
