using UnityEngine;

/// <summary>
/// Header of one triple-bet tab; BET once a seat of the tab holds chips.
/// </summary>
public class Tab : MonoBehaviour {
	public tripleNumberPanelSwitch.TabState tabState;
}
