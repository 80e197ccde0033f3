/*
 * Keeps a fixed set of life slots, each with a regeneration time, and shows a countdown for the
 * slot that becomes available soonest. Initialize restores each slot's time from saved strings and
 * subscribes to its regeneration event. Every regeneration and every enable re-sorts the slots and
 * picks the tracked one. Using a life consumes the first available slot unless lives are
 * unlimited.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine.UI;
using System;

public class LiveManager : MonoBehaviour
{
	public static LiveManager Instance;
	public bool UnlimitedLives;

	public LiveState[] Lives;

	private LiveState TrackedLive;
	public Text CooldownText;

	public Button RegenerateButton;

	void OnEnable ()
	{
		SortLives ();
	}

	public void Initialize (JSONArray arr)
	{
		Instance = this;
		for (int i = 0; i < Lives.Length; i++) {
			Lives [i].LiveHasBeenRegenerated += LiveHasBeenRegenerated;
			Lives [i].Index = i;
			// arr needs at least as many entries as Lives, each parseable by DateTime.Parse; a
			// time already passed makes that slot available at once.
			Lives [i].SetState (DateTime.Parse (arr [i].Str));
		}
	}

	void Update ()
	{
		if (TrackedLive.StateValue == LiveState.LiveStatesEnum.Regeneration) {
			// Shows whole minutes and zero-padded seconds remaining, e.g. 5 min 7 s left gives
			// "5:07".
			CooldownText.text = ((int)TrackedLive.TimeRegeneration.Subtract (DateTime.Now).TotalMinutes).ToString () + ":" + (TrackedLive.TimeRegeneration.Subtract (DateTime.Now).Seconds < 10 ? "0" + TrackedLive.TimeRegeneration.Subtract (DateTime.Now).Seconds.ToString () : TrackedLive.TimeRegeneration.Subtract (DateTime.Now).Seconds.ToString ());
		} else {
			CooldownText.text = string.Empty;
		}
	}

	public void UseLive ()
	{
		if (HasLive && !UnlimitedLives) {
			SomeAvailableLive.UseThis ();
		}
	}

	public void RegenerateSomeLiveNow ()
	{
		LiveState lLiveState = SomeRegeneratingLive;
		if (lLiveState != null)
			lLiveState.RegenerateLive ();
	}

	public bool HasLive {
		get {
			for (int i = 0; i < Lives.Length; i++) {
				if (Lives [i].StateValue == LiveState.LiveStatesEnum.Available) {
					return true;
				}
			}
			return false;
		}
	}

	public bool HasRegeneratingLive {
		get {
			for (int i = 0; i < Lives.Length; i++) {
				if (Lives [i].StateValue == LiveState.LiveStatesEnum.Regeneration) {
					return true;
				}
			}
			return false;
		}
	}

	public LiveState SomeAvailableLive {
		get {
			for (int i = 0; i < Lives.Length; i++) {
				if (Lives [i].StateValue == LiveState.LiveStatesEnum.Available) {
					return Lives [i];
				}
			}
			return null;
		}
	}

	public LiveState SomeRegeneratingLive {
		get {
			for (int i = 0; i < Lives.Length; i++) {
				if (Lives [i].StateValue == LiveState.LiveStatesEnum.Regeneration) {
					return Lives [i];
				}
			}
			return null;
		}
	}

	public void LiveHasBeenRegenerated (LiveState state)
	{
		SortLives ();
	}

	public void SortLives ()
	{
		int lMinSeconds = 999999;
		List<DateTime> lListOfDates = new List<DateTime> ();

		// The button stays hidden unless some slot is still regenerating.
		RegenerateButton.gameObject.SetActive (false);

		for (int i = 0; i < Lives.Length; i++) {
			lListOfDates.Add (Lives [i].TimeRegeneration);
		}
		lListOfDates.Sort ();
		for (int i = 0; i < Lives.Length; i++) {
			// Sorted times are assigned from the last slot backwards, so the earliest (already
			// available) times land at the end and the latest at Lives[0]. For example, times of
			// past, +10 min and +30 min end up in Lives[2], Lives[1] and Lives[0].
			Lives [Lives.Length - 1 - i].SetState (lListOfDates [i]);
			Lives [Lives.Length - 1 - i].UpdateDateTimeInProgress ();
			if (Lives [Lives.Length - 1 - i].StateValue == LiveState.LiveStatesEnum.Regeneration) {
				// Walking from the end meets regenerating slots in ascending time, so the strict
				// comparison keeps the soonest one. A slot needing 999999 seconds or more is never
				// tracked.
				if (lMinSeconds > (int)Lives [Lives.Length - 1 - i].TimeRegeneration.Subtract (DateTime.Now).TotalSeconds) {
					lMinSeconds = (int)Lives [Lives.Length - 1 - i].TimeRegeneration.Subtract (DateTime.Now).TotalSeconds;
					TrackedLive = Lives [Lives.Length - 1 - i];

					RegenerateButton.gameObject.SetActive (true);
				}
			}
		}

		// TrackedLive isn't cleared first, so when nothing regenerates it keeps its last slot,
		// which is then available and leaves the text blank. The Lives[0] fallback only applies on
		// the first call.
		if (TrackedLive == null) {
			TrackedLive = Lives [0];
		}

	}

	public void UpdateAllStates ()
	{
		for (int i = 0; i < Lives.Length; i++) {
			Lives [i].UpdateState ();
		}
	}

}
