// Stand-in for the analytics service: each event is written to the log.
using UnityEngine;

public static class Analytics {
	public static void LogEvent(string category, string action, string label) {
		Debug.Log("Analytics: " + category + ", " + action + ", " + label);
	}
}
