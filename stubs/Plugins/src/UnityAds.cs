// A stand-in for Unity Ads (UnityEngine.Advertisements): an ad service whose placements are always ready and
// which reports each shown ad as watched to the end (ShowResult.Finished).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	/// <summary>Options of one ad: the callback that receives how it ended.</summary>
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>Whether an ad of the placement can be shown now: always, here.</summary>
		public static bool IsReady(string placementId)
		{
			return true;
		}

		/// <summary>Shows an ad of the placement and reports it watched to the end.</summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("[Ads stand-in] showing ad \"" + placementId + "\": watched");
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
