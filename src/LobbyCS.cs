/*
 * Drives the lobby screen: it shows only the game buttons the server assigned, joins rooms on
 * request, switches the UI from login to lobby, and reacts to lobby-level extension replies. The
 * reply handler is attached in OnEnable and detached in OnDisable, so it only sees replies while
 * the lobby object is active. The button filtering in Start relies on
 * GameController.Instance.assginedGames being filled before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Sfs2X.Entities.Data;
using Galnevio;

public class LobbyCS : MonoBehaviour {

    public GameObject bannerDialog;
    public bool showBanner{get;set;}

	Button tab1Btn, tab2Btn, tab3Btn, tab4Btn, tab5Btn;
    public GameObject[] tabs;
    public Text[] tabTitle;
    public GameObject[] gameButtons;
    void Start () {
        // Every button is hidden first. Each assigned name then enables all buttons with exactly
        // that GameObject name. With an empty array, this whole step is skipped.
        if(gameButtons.Length>0){
            //clear all buttons
            foreach (var g in gameButtons)
            {
                g.gameObject.SetActive(false);
            }
            foreach (string assignedGame in GameController.Instance.assginedGames)
            {
                for (int n = 0; n < gameButtons.Length; n++)
                {
                    if (gameButtons[n].name == assignedGame)
                    {
                        gameButtons[n].SetActive(true);
                        // Even array positions get MoveUp(true) and odd ones MoveUp(false), so the
                        // setting alternates by slot, not by game name.
                        if (n % 2 == 0)
                        {
                            gameButtons[n].transform.GetChild(0).GetComponent<ImageHover>().MoveUp(true);
                        }
                        else
                        {
                            gameButtons[n].transform.GetChild(0).GetComponent<ImageHover>().MoveUp(false);
                        }
                    }
                }
            }
        }
		// Moves the second child of the first child to world position (1,1,1), so this object
		// needs at least that child hierarchy.
		Transform tr = transform.GetChild(0).GetChild(1).transform;
        tr.position = new Vector3(1F,1F,1F);
	}

    void EnableTabAt(int index, bool enable){
        

    }

    void OnClickGame(string gameName, int index){
        // Only index 18 joins the named room; any other index does nothing.
        if (index == 18)
        {
            SFSConnect.Instance.JoinRoom(gameName);
        }
    }
    
    /// <summary>
    /// Hides login and shows the header, lobby and active lobby tab, with the triple chance tab
    /// hidden and the bulletin board enabled.
    /// </summary>
    public void OnLobbyJoined() {
        UIManager uiManager = UIManager.Instance;
        uiManager.login.SetActive(false);
        uiManager.EnableHeader(true);
        uiManager.lobby.SetActive(true);
        uiManager.lobbyTab.SetActive(true);
        uiManager.tripleChanceTab.SetActive(false);
        uiManager.SwapLobbyTabSprite(true);
        uiManager.login.GetComponent<Login>().EnableBtnHolderBg(false);
        uiManager.lobbyTab.GetComponent<Button>().interactable = true;
        uiManager.header.GetComponent<Header>().ToggleLoobyFontOpacity(false);
        UIManager.Instance.header.GetComponent<Header>().SwitchToLobby();
        UIManager.Instance.bulletinBoard.GetComponent<BulletinBoard>().Enable(true);

    }

	void OnEnable() {
		SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
	}

	void OnDisable() {
		SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
	}
    
    public void gamePlayBtnPressed(string roomName)
    {
        SFSConnect.Instance.JoinRoom(roomName);
    }

	/// <summary>
	/// Any exception here, such as a missing error_code, is logged.
	/// </summary>
	void OnExtensionResponse(string cmd, ISFSObject dt) {
		try {
			switch (cmd) {
                case "password_change_invalid":
                    UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_INVALID);
					break;
                case "password_change_success":
                    UIManager.Instance.passwordDialog.SetActive(false);
                    UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_MSG);
                    break;
                case "join_room":
                    // The alert is shown before error_code is read, so the user still sees the
                    // message even if that read throws.
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("You are not authorized to join this room...");
                    UIManager.Instance.alertDialog.SetActive(true);
                    Debug.Log("room join failed " + dt.GetLong("error_code"));
                    break;
            }
		} catch (Exception e) {
			Debug.Log(e.ToString());
		}
	}
}
