// Stand-in for the GameAnalytics SDK: there is no analytics service here, so an event writes a log line.
using UnityEngine;

namespace GameAnalyticsSDK {

	public static class GameAnalytics {

		public static void NewDesignEvent(string eventName, float eventValue){
			Debug.Log ("GameAnalytics.NewDesignEvent " + eventName + " " + eventValue);
		}
	}
}
