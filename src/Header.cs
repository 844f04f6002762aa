/*
 * Controls the header bar: mute, tab switching, username and chip balance text, and the close-game
 * request sent to the server. SwitchGame restyles the bar for the game being loaded and then hides
 * it. SwitchToLobby shows it again, restores the lobby styling and resets UIManager's gameType to
 * NO_GAME, the value GameManager.closeGameRequest checks before closing a game.
 */
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour {
	public Button tcTab;
	public Button lobbyTab;
	public Button closeGameBtn;
	public Button keyBtn;
	public Button exitBtn;
	public Button minBtn;
	public Sprite gameBalSprite;
	public Image welcomeImg;
	public GameObject balance;
    public Transform gameBalTrans;
    private Vector2 gameBalVector;
    public Sprite gameExitNormalSprite;
	public Sprite gameExitPressedSprite;
	public Sprite gameMinNormalSprite;
	public Sprite gameMinPressedSprite;
	public Text usernameTxt;
	public Text balTxt;
	public Text balChipTxt;
	public Text amuseTxt;
	public GameObject logo;
	public Button muteButton;
	public Sprite muteOn;
	public Sprite muteOff;
	public bool muteB = false;
	void Awake() {
		muteButton.onClick.AddListener(() => {
			Mute();
		});
		// The logo starts hidden, and CloseTripleChance and SwitchToLobby hide it again.
		logo.SetActive(false);
        gameBalVector = gameBalTrans.localPosition;
    }
    private void Start() {
	}

	public void CloseTripleChance() {
		// Only sends the close_game extension request with cmd set to close_game; the header
		// itself is not switched back here.
		Sfs2X.Entities.Data.SFSObject sfsObject = new Sfs2X.Entities.Data.SFSObject();
		sfsObject.PutUtfString("cmd", "close_game");
		Galnevio.SFSConnect.Instance.SendExtensionRequest("close_game", sfsObject);
		logo.SetActive(false);
	}

	public void CloseLobby() {
		Galnevio.SFSConnect.Instance.SendLogoutRequest();
	}

	public void Mute() {
		// FindObjectsOfType returns only active loaded objects, so audio sources spawned or
		// enabled later are not touched by this toggle.
		AudioSource[] sources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource source in sources) {
			// Sources are set from muteB before it flips: on the first click muteB is false, so
			// every source found is disabled, muteB becomes true, the muteOn sprite is shown and
			// AudioManager.Mute receives false.
			source.enabled = muteB;
		}
		muteB = !muteB;
		if(muteB == true) {
			muteButton.GetComponent<Image>().sprite = muteOn;
		} else {
			muteButton.GetComponent<Image>().sprite = muteOff;
		}
		AudioManager.Instance.Mute(!muteB);
	}

    public void OnSelectLobby() {
		Debug.Log ("OnSelectLobby");
        UIManager.Instance.frontPanel.SetActive(true);
		UIManager.Instance.ResetLoginAndLobby (false, true);
		UIManager.Instance.SwitchTab (true);
    }

	public void OnSelectTC() {
		UIManager.Instance.ResetLoginAndLobby (false, false);
		UIManager.Instance.SwitchTab (false);
	}

	public void OnPasswordChange() {
		UIManager.Instance.passwordDialog.SetActive (true);
	}

	/// <summary>
	/// On Click of Events
	/// </summary>
	public void ToggleLoobyFontOpacity(bool enable) {
		if(enable) {
			// Expects the tab's first child to hold the label Text; true greys it to 128,128,128
			// and false sets it white.
			lobbyTab.transform.GetChild (0).GetComponent<Text> ().color = new Color32 (128, 128, 128, 255);
		} else {
			lobbyTab.transform.GetChild (0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
		}
	}

	public void EnableCloseGameBtn(bool enable) {
	}

	/// <summary>
	/// OnGame Load
	/// </summary>
	public void SwitchGame(GameUtil.GameType gameType) {
		// Every game type makes the close button clickable; types without a case below get only
		// this and the hiding at the end.
		closeGameBtn.interactable = true;
		switch(gameType) {
		case GameUtil.GameType.TC1:
			keyBtn.GetComponent<Button> ().interactable = false;
			welcomeImg.enabled = true;
			usernameTxt.color = new Color32 (255, 255, 255, 255);
			balTxt.color = new Color32 (255, 255, 255, 255);
			balChipTxt.color = new Color32 (255, 255, 255, 255);
			usernameTxt.alignment = TextAnchor.MiddleLeft;
			// SpriteState is a struct and Button.spriteState hands back a copy, so a new state is
			// filled and then assigned back whole.
			SpriteState exitSpriteState;
			exitSpriteState = new SpriteState();
			exitSpriteState.highlightedSprite = gameExitPressedSprite;
			exitSpriteState.pressedSprite = gameExitPressedSprite;
			exitBtn.GetComponent<Image>().sprite = gameExitNormalSprite;
			exitBtn.spriteState = exitSpriteState;
			SpriteState minSpriteState;
			minSpriteState = new SpriteState();
			minSpriteState.highlightedSprite = gameMinPressedSprite;
			minSpriteState.pressedSprite = gameMinPressedSprite;
			minBtn.GetComponent<Image>().sprite = gameMinNormalSprite;
			minBtn.spriteState = minSpriteState;
			balChipTxt.gameObject.GetComponent<Shadow> ().effectColor = new Color32 (255, 255, 255, 168);
			break;
		// Both spin types share one branch that keeps the current text colours and sprite states
		// and only swaps the normal exit and minimise images.
		case GameUtil.GameType.GameS2W1 :
		case GameUtil.GameType.GameS2W2 :
			keyBtn.GetComponent<Button> ().interactable = false;
			welcomeImg.enabled = true;
			usernameTxt.alignment = TextAnchor.MiddleLeft;
			exitBtn.GetComponent<Image>().sprite = gameExitNormalSprite;
			minBtn.GetComponent<Image>().sprite = gameMinNormalSprite;
			break;
		case GameUtil.GameType.DOUBLE_CHANCE :
			keyBtn.GetComponent<Button> ().interactable = false;
			balChipTxt.color = new Color32 (255, 255, 255, 255);
                break;
		}
        // For every game type the header is hidden and stops taking input and raycasts;
        // SwitchToLobby undoes these three settings.
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().interactable = false;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
	}

	public void SwitchToLobby() {
		GetComponent<CanvasGroup>().alpha = 1;
		GetComponent<CanvasGroup>().interactable = true;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		// Setting NO_GAME here makes later close requests go to GameManager.Exit instead of the
		// server close_game request.
		UIManager.Instance.gameType = GameUtil.GameType.NO_GAME;

		keyBtn.GetComponent<Button>().interactable = true;
		welcomeImg.enabled = true;
		balance.GetComponent<Image>().sprite = gameBalSprite;
		usernameTxt.color = new Color32 (255, 255, 255, 255);
		balTxt.color = new Color32 (255, 255, 255, 255);
		balChipTxt.color = new Color32 (255, 255, 255, 255);
		usernameTxt.alignment = TextAnchor.MiddleLeft;
		logo.SetActive(false);
		SpriteState exitSpriteState;
		exitSpriteState = new SpriteState();
		exitSpriteState.highlightedSprite = gameExitPressedSprite;
		exitSpriteState.pressedSprite = gameExitPressedSprite;
		exitBtn.GetComponent<Image>().sprite = gameExitNormalSprite;
		exitBtn.spriteState = exitSpriteState;
		SpriteState minSpriteState;
		minSpriteState = new SpriteState();
		minSpriteState.highlightedSprite = gameMinPressedSprite;
		minSpriteState.pressedSprite = gameMinPressedSprite;
		minBtn.GetComponent<Image>().sprite = gameMinNormalSprite;
		minBtn.spriteState = minSpriteState;
		balChipTxt.gameObject.GetComponent<Shadow> ().effectColor = new Color32 (255, 255, 255, 168);
	}

	internal void UpdateUserName(string uName) {
		usernameTxt.text = uName; 
	}

	/// <summary>
	/// The balance string goes to the chip balance text, not balTxt.
	/// </summary>
	internal void UpdateBalance(string balance) {
		balChipTxt.text = balance;
	}
}
