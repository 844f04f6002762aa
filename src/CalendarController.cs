using System;
using UnityEngine;

/// <summary>
/// Date picker of the history and result tabs. date is the chosen day as milliseconds since
/// 1970-01-01 to that day's local midnight, the form the REST queries take.
/// </summary>
public class CalendarController : MonoBehaviour {
	public string date { get; private set; }

	void Awake() {
		Reset();
	}

	public void Reset() {
		TimeSpan span = DateTime.Today - new DateTime(1970, 1, 1);
		date = span.TotalMilliseconds.ToString("####");
	}
}
