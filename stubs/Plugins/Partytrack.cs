// Stand-in for the Partytrack tracking SDK: the events are logged, nothing is sent.
using UnityEngine;

public static class Partytrack {
	public static void start (int appId, string appKey) { Debug.Log("Partytrack start: " + appId); }

	public static void sendEvent (int eventId) { Debug.Log("Partytrack event: " + eventId); }

	public static void sendPayment (string itemName, int itemNum, string currency, double price) {
		Debug.Log("Partytrack payment: " + itemName + " x" + itemNum + " " + price + " " + currency);
	}
}
