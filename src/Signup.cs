using UnityEngine;

/// <summary>
/// Sign-up panel: opened by Login.OnSignUp, closed at start.
/// </summary>
public class Signup : MonoBehaviour {
	public void Init() {
		gameObject.SetActive(false);
	}
}
