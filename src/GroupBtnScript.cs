using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row or column button of a number board (section 2: two digits; section 3: the shown triple
/// tab). Its info text shows the chips on its ten seats; RefreshInfoUI updates every button.
/// </summary>
public class GroupBtnScript : MonoBehaviour {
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

	void Refresh() {
		if (string.IsNullOrEmpty(groupName)) return;
		Dictionary<string, int> bets = UIManager.Instance.game != null ? UIManager.Instance.seatBetDict : null;
		int n = int.Parse(groupName), offset = section == 3 ? UIManager.Instance.tripleBetTabIndex * 100 : 0, total = 0, chips;
		for (int i = 0; i < 10 && bets != null; i++) {
			string seat = (offset + (row ? n * 10 + i : i * 10 + n)).ToString(section == 3 ? "D3" : "D2");
			if (bets.TryGetValue(seat, out chips)) total += chips;
		}
		infoTxt.text = total > 0 ? total.ToString() : string.Empty;
	}
}
