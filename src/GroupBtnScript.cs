using System;
using System.Collections.Generic;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Row or column button of a number board (section 2: two digits; section 3: the shown triple
/// tab). A left click stakes the current chip on its ten seats, a right click takes its newest
/// set back. Its info text shows the chips on its ten seats; RefreshInfoUI updates every button.
/// </summary>
public class GroupBtnScript : MonoBehaviour, IPointerClickHandler {
	static readonly List<GroupBtnScript> buttons = new List<GroupBtnScript>();
	public int section = 2;
	public bool row;
	public string groupName; // the row's tens digit or the column's units digit
	public Text infoTxt;

	void OnEnable() {
		buttons.Add(this);
		Refresh();
	}

	void OnDisable() {
		buttons.Remove(this);
	}

	public static void RefreshInfoUI() {
		foreach (GroupBtnScript b in buttons) b.Refresh();
	}

	// The ten seats of the button, the triple ones on the shown tab
	List<string> Seats() {
		List<string> seats = new List<string>();
		int n = int.Parse(groupName), offset = section == 3 ? UIManager.Instance.tripleBetTabIndex * 100 : 0;
		for (int i = 0; i < 10; i++) {
			seats.Add((offset + (row ? n * 10 + i : i * 10 + n)).ToString(section == 3 ? "D3" : "D2"));
		}
		return seats;
	}

	void Refresh() {
		if (string.IsNullOrEmpty(groupName)) return;
		int total = 0, chips;
		if (UIManager.Instance.game != null) {
			foreach (string seat in Seats()) {
				if (UIManager.Instance.seatBetDict.TryGetValue(seat, out chips)) total += chips;
			}
		}
		infoTxt.text = total > 0 ? total.ToString() : string.Empty;
	}

	public void OnPointerClick(PointerEventData eventData) {
		UIManager ui = UIManager.Instance;
		LinkedList<MultiBet> history = Galnevio.GameController.Instance.multiBetHistory;
		if (eventData.button == PointerEventData.InputButton.Right) {
			for (LinkedListNode<MultiBet> set = history.Last; set != null; set = set.Previous) {
				if (set.Value.button == this) {
					history.Remove(set);
					ui.SendUndoGroupBetRequest(set.Value.bets);
					break;
				}
			}
			return;
		}
		int inPlay = ui.inPlay, chip = ui.curChip;
		Action<Exception> onError = ui.gameType == GameType.TC1 ? (Action<Exception>)ui.game.GetComponent<Game>().OnError : ui.game.GetComponent<GameDC>().OnError;
		ui.SendBetArrayRequest(section, row, section == 3 ? ui.tripleBetTabIndex : 0, groupName, onError);
		// refused or betting closed: nothing was staked, nothing to take back
		if (ui.inPlay == inPlay) return;
		ISFSArray bets = new SFSArray();
		foreach (string seat in Seats()) {
			ISFSObject bet = new SFSObject();
			bet.PutInt("bet", chip);
			bet.PutText("seat", seat);
			bets.AddSFSObject(bet);
		}
		history.AddLast(new MultiBet(this, bets));
	}
}
