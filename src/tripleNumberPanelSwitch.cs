using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Right panel of TC1: ten tabs of triple seats (tab n holds the seats n00-n99), one shown at a
/// time; a tab's header shows when any of its seats holds chips.
/// </summary>
public class tripleNumberPanelSwitch : MonoBehaviour {
	public enum TabState { NORMAL, BET }

	public GameObject[] tabs;
	public GameObject[] tripleBetTabHeader;
	public Sprite normalSprite;
	public Sprite betSprite;

	// Tab header buttons; the shown tab is the one random and row bets of section 3 use.
	public void Switch(int id) {
		for (int i = 0; i < tabs.Length; i++) {
			tabs[i].SetActive(i == id);
		}
		UIManager.Instance.tripleBetTabIndex = id;
	}

	public GameObject GetTabById(int id) {
		return tabs[id];
	}

	public void ChangeTabSprite(int id, TabState state) {
		tripleBetTabHeader[id].GetComponent<Image>().sprite = state == TabState.BET ? betSprite : normalSprite;
	}

	public void ResetTabs() {
		for (int i = 0; i < tripleBetTabHeader.Length; i++) {
			tripleBetTabHeader[i].GetComponent<Tab>().tabState = TabState.NORMAL;
			ChangeTabSprite(i, TabState.NORMAL);
		}
	}

	public void Reset() {
		ResetTabs();
		Switch(0);
	}
}
