/*
 * Enlarges a UI element by 10% on pointer enter, only while gameType is GameS2W1 or GameS2W2, and
 * restores scale 1 on click or exit whatever the game.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HandCursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
	private Vector2 hotSpot;

	void Start () {
	}

	public void OnPointerEnter(PointerEventData eventData) {
		switch(UIManager.Instance.gameType) {
		case GameUtil.GameType.GameS2W1 :
		case GameUtil.GameType.GameS2W2 :
			gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			break;
		}
	}

	public void OnPointerClick(PointerEventData eventData) {
		gameObject.transform.localScale = new Vector3(1f,1f,1f);
	}

	public void OnPointerExit(PointerEventData eventData) {
		gameObject.transform.localScale = new Vector3(1f,1f,1f);
	}
}
