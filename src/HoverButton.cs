/*
 * Chip selector button used by several game types. SelectChip runs on left click. It clears the
 * selected flag and scale on every sibling under the same parent, stores this chip's value in
 * UIManager.curChip and marks this button selected. Update then keeps the active game's chip
 * highlight on the selected button every frame. Hover scaling depends on gameType and on whether
 * the chip is selected.
 */
using UnityEngine;
using SOLRIVAN;
using UnityEngine.EventSystems;

/// <summary>
/// Listing the pointer interfaces again makes the event system call the methods below rather than
/// the hidden HandCursorButton ones; those run only through the explicit base calls.
/// </summary>
public class HoverButton : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
	public int chips;
	public bool selected{get;set;}
	void Start () {
	}

	/// <summary>
	/// Only a selected chip writes. Each game type looks up its own game component on
	/// UIManager.Instance.game, so that component must exist while the matching gameType is set;
	/// other types do nothing.
	/// </summary>
	void Update() {
		switch(UIManager.Instance.gameType) {
		case GameUtil.GameType.DOUBLE_CHANCE : 
			if(selected) {
				UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.transform.localPosition = transform.localPosition;
			}
		break;
		case GameUtil.GameType.GameJJ1 :
		case GameUtil.GameType.GameJJ2 :
			if(selected) {
				UIManager.Instance.game.GetComponent<GameJoker>().chipHighlight.localPosition = transform.localPosition;
			}
			break;
		case GameUtil.GameType.GameSOLRIVAN :
			if(selected) {
				UIManager.Instance.game.GetComponent<SOLRIVAN.GameJoker>().chipHighlight.localPosition = transform.localPosition;
			}
			break;		
		case GameUtil.GameType.Game16C :
			if(selected) {
				UIManager.Instance.game.GetComponent<GameJoker16C>().chipHighlight.localPosition = transform.localPosition;
			}
			break;	
		case GameUtil.GameType.Game52C :
				if(selected) {
				UIManager.Instance.game.GetComponent<Game52C>().chipHighlight.localPosition = transform.localPosition;
				}
				break;				
		case GameUtil.GameType.RT1 :
			if(selected) {
				UIManager.Instance.game.GetComponent<GameR>().chipHightLight.localPosition = transform.localPosition;
			}
			break;
		}
	}
		
	public void OnPointerEnter(PointerEventData eventData) {
		switch(UIManager.Instance.gameType) {
		case GameUtil.GameType.TC1:
			// The base handler only scales for the spin types, so here it changes nothing and the
			// chip grows to 1.2.
			base.OnPointerEnter(eventData);
			transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			break;
		case GameUtil.GameType.RT1:
			// Roulette chips stay at scale 1 on hover unless selected; any gameType not listed
			// gets no hover effect, not even the base one.
			base.OnPointerEnter(eventData);
#region Rollette : CHIP SELECTION
			if(!selected) {
				transform.localScale = new Vector3(1f, 1f, 1f);
			}
#endregion
			break;
		}
	}

	public void OnPointerClick(PointerEventData eventData) {
		// The base resets scale to 1 before selection, so TC1's 1.2 in SelectChip is applied after
		// it and sticks.
		base.OnPointerClick (eventData);
		if(eventData.button == PointerEventData.InputButton.Left) {   //ChipSelect
			SelectChip(chips);
		}
	}

	public void OnPointerExit(PointerEventData eventData) {
		// A selected chip keeps its scale on exit, so a TC1 chip chosen by click stays at 1.2.
		if(!selected) {
			base.OnPointerExit (eventData);
			transform.localScale = new Vector3(1f, 1f, 1f);
		} else {
		}
	}

	public void SelectChip(int chip) {
		// This sound plays for every game type, including ones with no case below.
		AudioManager.Instance.PlayMusic(Music.CHIPS);
		switch(UIManager.Instance.gameType) {
		case GameUtil.GameType.TC1:
			AudioManager.Instance.PlayMusic(Music.CHIPS);
			// Unlike the other branches, this loop sets selected on every sibling without checking
			// for a HoverButton, so every sibling must carry one.
			int count = transform.parent.childCount;
			for(int i = 0; i < count; i++) {
				transform.parent.GetChild(i).transform.localScale = new Vector3(1f,1f,1f);
					transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
			}
			// For a chip value of 50, curChip becomes 50 and only this chip is left at 1.2 and
			// selected.
			UIManager.Instance.curChip = chip;
			transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			selected = true;
		break;
		case GameUtil.GameType.DOUBLE_CHANCE:
			AudioManager.Instance.PlayMusic(Music.CHIPS);

			count = transform.parent.childCount;
			for(int i = 0; i < count; i++) {
				transform.parent.GetChild(i).transform.localScale = new Vector3(1f,1f,1f);
				if(transform.parent.GetChild(i).GetComponent<HoverButton>()){
					transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
				}
			}
			UIManager.Instance.curChip = chip;
			transform.localScale = new Vector3(1f, 1f, 1f);
			selected = true;
			UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.SetActive(true);
			// The highlight is placed by world position here, and Update then keeps copying the
			// chip's local position into it every frame.
			UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.transform.position = transform.position;
			break;
		case GameUtil.GameType.GameS2W1:
			transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
			// With at least one entry in seatBetDict, the REMOVE play button is enabled when a
			// chip is chosen.
			if(UIManager.Instance.seatBetDict.Count > 0) {
				UIManager.Instance.EnablePlayButton(GameUtil.ButtonType.REMOVE, true);
			}

			AudioManager.Instance.PlayMusic(Music.CHIPS);
			count = transform.parent.childCount;
			for(int i = 0; i < count; i++) {
				transform.parent.GetChild(i).transform.localScale = new Vector3(1f,1f,1f);
				if(transform.parent.GetChild(i).GetComponent<HoverButton>()) {
					transform.parent.GetChild(i).GetComponent<HoverButton>().selected =false;
				}
			}
			UIManager.Instance.curChip = chip;
			transform.localScale = new Vector3(1, 1, 1);
			UIManager.Instance.game.GetComponent<STW1.GameSpin>().chipHighLight.SetActive(true);
			UIManager.Instance.game.GetComponent<STW1.GameSpin>().chipHighLight.transform.position = transform.position ;
			selected = true;
			break;
		case GameUtil.GameType.GameS2W2:
			transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
			if(UIManager.Instance.seatBetDict.Count > 0) {
				UIManager.Instance.EnablePlayButton(GameUtil.ButtonType.REMOVE, true);
			}

			AudioManager.Instance.PlayMusic(Music.CHIPS);
			count = transform.parent.childCount;
			for(int i = 0; i < count; i++) {
				transform.parent.GetChild(i).transform.localScale = new Vector3(1f,1f,1f);
				if(transform.parent.GetChild(i).GetComponent<HoverButton>()) {
					transform.parent.GetChild(i).GetComponent<HoverButton>().selected =false;
				}
			}
			UIManager.Instance.curChip = chip;
			transform.localScale = new Vector3(1, 1, 1);
			UIManager.Instance.game.GetComponent<STW2.GameSpin>().chipHighLight.SetActive(true);
			UIManager.Instance.game.GetComponent<STW2.GameSpin>().chipHighLight.transform.position = transform.position ;
			selected = true;
			break;
		case GameUtil.GameType.GameJJ1 :
		case GameUtil.GameType.GameJJ2 :
		case GameUtil.GameType.GameSOLRIVAN :
			AudioManager.Instance.PlayMusic(Music.CHIPS);

			count = transform.parent.childCount;
			for(int i = 0; i < count; i++) {
				transform.parent.GetChild(i).transform.localScale = new Vector3(1f,1f,1f);

				if(transform.parent.GetChild(i).GetComponent<HoverButton>()){
					transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
				}
			}
            UIManager.Instance.curChip = chip;
			transform.localScale = new Vector3(1, 1, 1);	
			selected = true;
		break;
		case GameUtil.GameType.Game16C:
		case GameUtil.GameType.Game52C:
			AudioManager.Instance.PlayMusic(Music.CHIPS);
			count = transform.parent.childCount;
			for(int i = 0; i < count; i++) {
				transform.parent.GetChild(i).transform.localScale = new Vector3(1f,1f,1f);
				if(transform.parent.GetChild(i).GetComponent<HoverButton>()){
					transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
				}
			}
			UIManager.Instance.curChip = chip;
			transform.localScale = new Vector3(1, 1, 1);	
			selected = true;
			break;
		// Roulette hands highlight placement to GameR.SetChipHighLightPos instead of moving a
		// highlight object here.
		case GameUtil.GameType.RT1:
			count = transform.parent.childCount;
			for(int i = 0; i < count; i++) {
				transform.parent.GetChild(i).transform.localScale = new Vector3(1f,1f,1f);
				if(transform.parent.GetChild(i).GetComponent<HoverButton>()){
					transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
				}
			}
			UIManager.Instance.curChip = chip;
			selected = true;
			transform.localScale = new Vector3(1f,1f,1f);
			count = transform.parent.childCount;
			UIManager.Instance.game.GetComponent<GameR>().SetChipHighLightPos(transform);
			break;
		}
	}
}
