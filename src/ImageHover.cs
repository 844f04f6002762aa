/*
 * Game tile that shows a timer caption, chosen from gameName, on hover and raises onClick with its
 * gameName and index only when the name is TC1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class ImageHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
	public Action<string, int> onClick;
	public string gameName;
	public int index;
	public Sprite highlightSprite;
	public Sprite normalSprite;
	public Text text;

	void Awake() {
		transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	public void OnEnable() {
		transform.localScale = new Vector3 (1f, 1f, 1f);
		// OnEnable allows a missing caption Text, but the pointer enter and exit handlers use it
		// directly and need it assigned.
		if(text) {
			text.gameObject.SetActive(false);
		}
	}

	public void OnPointerEnter(PointerEventData eventData) {
		text.text = gameCaption ();
		text.gameObject.SetActive(true);
	}

	internal void MoveUp (bool up)
	{
		// Moves the tile to y = 105 or -105 in its parent's space, with x and z set to 0.
		if(up) {
			transform.localPosition = new Vector3 (0, 105f, 0);
		} else {
			transform.localPosition = new Vector3 (0, -105f, 0);
		}
	}

	string gameCaption() {
		if(gameName == "TC1") {
			return "TRIPLE CHANCE TIMER";
		} else if(gameName == "DC1") {
			return "DOUBLE CHANCE TIMER";
		} else if(gameName == "RT1") {
			return "ROULETTE TIMER";
		}
		else if(gameName == "STW1") {
			return "SPIN 2 WIN TIMER";
		}
		else if(gameName == "JJ1") {
			return "JEETO JOKER TIMER";
		} else if(gameName == "SC1") {
			return "16 CARDS TIMER";
		} else if(gameName == "FC1") {
			return "52 CARDS TIMER";
		}
		// Names other than the seven listed give an empty caption, which is still shown.
		return string.Empty;
	}

	public void OnPointerExit(PointerEventData eventData) {
		text.gameObject.SetActive (false);
	}

	public void OnPointerClick(PointerEventData eventData) {
		if(onClick != null && gameName == "TC1"){
			onClick(gameName, index);
		}
	}
}
