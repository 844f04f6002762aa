using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

/// <summary>
/// Password dialog (UIManager.passwordDialog): sends the change; LobbyCS shows the server's answer.
/// </summary>
public class PasswordDialog : MonoBehaviour {
	public InputField oldPasswordInput;
	public InputField newPasswordInput;

	// Submit button
	public void OnSubmit() {
		SFSObject sfsObject = new SFSObject();
		sfsObject.PutUtfString("cmd", "change_password");
		sfsObject.PutUtfString("old_password", oldPasswordInput.text);
		sfsObject.PutUtfString("new_password", newPasswordInput.text);
		Galnevio.SFSConnect.Instance.SendExtensionRequest("change_password", sfsObject);
	}
}
