/*
 * Handles a click on a game history row: the row's own GameObject name is taken as its ticket id
 * and handed to the info panel's GHClicked, and the panel's history details button is then made
 * clickable.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

[RequireComponent(typeof(Image), typeof(Button))]
public class GameHistoryItem : MonoBehaviour {
	public void selectButton() {
		string ticketId = transform.name;
		UIManager.Instance.infoPanel.GetComponent<InfoPanel>().GHClicked(ticketId);
		UIManager.Instance.infoPanel.GetComponent<InfoPanel>().detailsButtonGH.interactable = true;
		if(ticketId != string.Empty || ticketId != null) {
			int ticketNum = 0;
			if (ticketId.Length == 2) {
				int.TryParse(ticketId.Substring(0,1), out ticketNum);
			} else if (ticketId.Length == 3) {
				int.TryParse(ticketId.Substring(0,2), out ticketNum);
			} else if (ticketId.Length == 4) {
				int.TryParse(ticketId.Substring(0,3), out ticketNum);
			} else if (ticketId.Length == 5) {
				int.TryParse(ticketId.Substring(0,4), out ticketNum);
			}
		}
	}
}
