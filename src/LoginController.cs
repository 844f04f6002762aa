using UnityEngine;
using UnityEngine.UI;
using Galnevio;

/// <summary>
/// Login form on "Main Camera": the name and password fields and the login button.
/// </summary>
public class LoginController : MonoBehaviour {
	public InputField nameInput;
	public InputField passInput;

	public void OnLoginButtonClick() {
		SFSConnect.Instance.Login(nameInput.text, passInput.text);
	}
}
