// A stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics, GA_Progression): it prints each event.
// The SDK's enums GAPlatform / GAPlatformSignUp stay in Assembly-CSharp/src/GameAnalyticsSDK.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public class GA_Progression
	{
		public enum GAProgressionStatus
		{
			GAProgressionStatusFail
		}
	}

	public static class GameAnalytics
	{
		public static void NewProgressionEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01,
			string progression02, string progression03, int score)
		{
			Debug.Log("[GameAnalytics stand-in] " + progressionStatus + ": " + progression01 + " / " + progression02 + " / " +
				progression03 + ", score " + score);
		}
	}
}
