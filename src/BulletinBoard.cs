using UnityEngine;

/// <summary>
/// Notice board of the lobby: shown in the lobby, hidden in a game.
/// </summary>
public class BulletinBoard : MonoBehaviour {
	public void Enable(bool enable) {
		gameObject.SetActive(enable);
	}
}
