/*
 * Fills the report tab either from the GameHistory list held in memory or from a web request,
 * chosen by UIManager. Either way the result is a list of Rows. Old row objects are then
 * destroyed, one LastGameHistory row is built per Row, and the played, won and end-point totals
 * are summed. In the local path, tickets that are not cancelled are grouped by gameId. The web
 * path reads a JSON array carrying the same six fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Galnevio;

/// <summary>
/// Report tab of the info panel: the player's games between the two dates, one LastGameHistory
/// row each, with totals; printed when printing is on.
/// </summary>
public class Report : MonoBehaviour {
	public CalendarController fromCalendar;
	public CalendarController toCalendar;
	public Transform content;
	public GameObject rowPrefab;
	public Text totalPlayedTxt, totalWonTxt, endPointsTxt;

	class Row { public string gameId, game, time; public int played, won, endPoints; }

	// InfoPanel shows this tab right after the call.
	public void OnReportPressed() {
		// Activating first matters, because Unity cannot start a coroutine on an inactive
		// GameObject.
		gameObject.SetActive(true);
		StartCoroutine(LoadReport());
	}

	IEnumerator LoadReport() {
		string from = fromCalendar.date, to = toCalendar.date;
		List<Row> rows = new List<Row>();
		if (UIManager.Instance.calculateReportFromGameHistory) {
			foreach (IGrouping<string, GameHistory> g in GameController.Instance.gameHistory.Where(h => !h.cancelled).GroupBy(h => h.gameId)) {
				// Example: two tickets playing 10 and 20 that win 0 and 50 give p 30, w 50 and
				// endPoints -20.
				int p = g.Sum(h => h.playedChips), w = g.Sum(h => h.winChips);
				// The time comes from the group's first ticket. The game name is the current game
				// type for every row, not a value stored on the ticket.
				rows.Add(new Row { gameId = g.Key, game = GameName(), time = Stamp(g.First().DrawTime), played = p, won = w, endPoints = p - w });
			}
		} else {
			// from and to go into the query exactly as stored. Day later parses the same strings
			// as milliseconds since 1970.
			WWW www = new WWW(GameController.baseReportURL + "report?username=" + GameController.Instance.userName + "&fromDate=" + from + "&toDate=" + to);
			while (!www.isDone) yield return null;
			// Rows are added one at a time, so when a parse or cast error occurs, the rows read
			// before the bad item remain and the rest are dropped.
			try {
				JsonData json = JsonMapper.ToObject(www.text);
				for (int i = 0; i < json.Count; i++) {
					rows.Add(new Row { gameId = ((int)json[i]["gameId"]).ToString(), game = (string)json[i]["game"], time = (string)json[i]["time"],
						played = (int)json[i]["played"], won = (int)json[i]["won"], endPoints = (int)json[i]["endPoints"] });
				}
			} catch (Exception e) {
				Debug.Log("report: " + e.Message);
			}
		}

		for (int i = content.childCount - 1; i >= 0; i--) Destroy(content.GetChild(i).gameObject);
		int played = 0, won = 0, end = 0;
		string lines = string.Empty;
		foreach (Row r in rows) {
			played += r.played; won += r.won; end += r.endPoints;
			lines += r.game + "  " + r.gameId + "  " + r.played + "  " + r.won + "  " + r.endPoints + "\n";
			GameObject go = Instantiate(rowPrefab);
			go.transform.SetParent(content, false);
			// A FormatException from SetData only skips filling that row. Its object stays in the
			// list and its numbers are already in the totals.
			try {
				go.GetComponent<LastGameHistory>().SetData(r.time, r.played, r.won, r.gameId);
			} catch (FormatException) {
				Debug.Log("report: unreadable time " + r.time);
			}
		}
		totalPlayedTxt.text = played.ToString();
		totalWonTxt.text = won.ToString();
		endPointsTxt.text = end.ToString();

		if (UIManager.Instance.Print) {
			UIManager.Instance.printJob.CreateReportData("            For Amusement Only\n       REPORT\nTerminal : " + GameController.Instance.userName
				+ "\nFrom : " + Day(from) + "  To : " + Day(to) + "\nGame  ID  Played  Won  End\n" + lines
				+ "Total Played : " + played + "\nTotal Won : " + won + "\nEnd Points : " + end + "\nPrint Time : " + DateTime.Now.ToString("g") + "\n");
		}
	}

	// History times read "dd-MM-yyyy HH:mm:ss"; a report row takes the pattern LastGameHistory.SetData parses.
	static string Stamp(string t) {
		DateTime d;
		// An input that does not match the pattern is returned unchanged.
		return DateTime.TryParseExact(t, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d.ToString("ddd MMM dd HH:mm:ss 'CEST' yyyy", CultureInfo.InvariantCulture) : t;
	}

	static string Day(string ms) {
		// Throws FormatException when the string is not a number. Nothing here catches it, so the
		// print step would stop.
		return new DateTime(1970, 1, 1).AddMilliseconds(double.Parse(ms)).ToString("dd/MM/yyyy");
	}

	static string GameName() {
		return UIManager.Instance.gameType == GameUtil.GameType.DOUBLE_CHANCE ? "DC1" : UIManager.Instance.gameType.ToString();
	}
}
