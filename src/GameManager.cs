/*
 * Holds the alert box and the client's ways out. closeGameRequest closes the open game through the
 * header while gameType is not NO_GAME, and otherwise calls Exit. The static button lists are
 * shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SOLRIVAN;

public class GameManager : MonoBehaviour {
	public static List<UISetup> clearbtn = new List<UISetup>();
	public static List<STW2.ButtonSTW> clearbtnSTW = new List<STW2.ButtonSTW>();   //For STW 2
	public static List<Button52C> clearbtn52c = new List<Button52C>();
	public static List<ButtonJJ> clearbtnJJ = new List<ButtonJJ>();
	public static List<GroupButtonJJ> clearbtnCJJ = new List<GroupButtonJJ>();
	public static List<BetButton> clearBtnR = new List<BetButton>();
	public static List<ButtonConnecter> clearBtnCR = new List<ButtonConnecter>();

	public GameObject AlertBox;
	public Text AlertMsg;
	public Sprite newSprite;

	void Start() {
		AlertBox.SetActive (false);
	}

	public void Rebet() {
	}

	public void closeGameRequest() {
		if (UIManager.Instance.gameType != GameUtil.GameType.NO_GAME) {
			UIManager.Instance.header.CloseTripleChance ();
		} else {
			Exit ();
		}
	}

	public void closeGO(GameObject other) {
		other.SetActive(false);
	}

	public void Exit() {
		AlertBox.SetActive(false);
		// With the login panel showing, the logout is sent, game state and the camera's
		// GameController listener are cleared, the connection is shut and the app quits; otherwise
		// only the logout request is sent.
		if(UIManager.Instance.login.activeSelf == true) {
			Galnevio.SFSConnect.Instance.SendLogoutRequest();
			UIManager.Instance.ClearGame();
			GameObject.Find("Main Camera").GetComponent<Galnevio.GameController>().RemoveListener();
			Galnevio.SFSConnect.Instance.OnApplicationQuit();
			Application.Quit();
		} else {
			Galnevio.SFSConnect.Instance.SendLogoutRequest();
		}

    }
}
