/*
 * Tracks one life slot as available or regenerating by comparing its regeneration time with the
 * clock. It shows its image only when available and writes the time into the saved progress.
 * Update polls every frame, so an expired slot turns available and raises its event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LiveState : MonoBehaviour
{
	public Sprite AvailableLive;
	public Sprite RegenerationLive;

	public Text TimeToRegenerate;
	[HideInInspector]
	public int
		Index;
	public LiveStatesEnum StateValue;
	public DateTime TimeRegeneration;
	public float
		DeltaTimeRegeneration = 20f;

	public void  SetState (DateTime date)
	{
		TimeRegeneration = date;
		// Strictly after: at exactly the stored time the slot still counts as regenerating.
		if (DateTime.Compare (DateTime.Now, TimeRegeneration) > 0) {
			StateValue = LiveStatesEnum.Available;
		} else {
			StateValue = LiveStatesEnum.Regeneration;
		}
		if (StateValue == LiveStatesEnum.Available) {
			GetComponent<Image> ().enabled = true;

		}

		if (StateValue == LiveStatesEnum.Regeneration) {

			GetComponent<Image> ().enabled = false;
		}

	}

	public void UseThis ()
	{

		StateValue = LiveStatesEnum.Regeneration;
		GetComponent<Image> ().enabled = false;
		// Defaults to 20 minutes; the string saved to progress is later read back with
		// DateTime.Parse.
		TimeRegeneration = DateTime.Now.AddMinutes (DeltaTimeRegeneration);
		UpdateDateTimeInProgress ();
		TheBoss.MyInstance.SaveProgress ();
	}

	void Update ()
	{
		UpdateState ();
	}

	public delegate void MethodContainer (LiveState Live);

	public event MethodContainer LiveHasBeenRegenerated;

	public void RegenerateLive ()
	{

		StateValue = LiveStatesEnum.Available;
		GetComponent<Image> ().enabled = true;
		TimeRegeneration = DateTime.Now;
		UpdateDateTimeInProgress ();
		TheBoss.MyInstance.SaveProgress ();
		// LiveManager.Initialize subscribes to this event; its handler re-sorts all slots and
		// re-picks the countdown slot.
		LiveHasBeenRegenerated (this);
	}

	public enum LiveStatesEnum
	{
		Regeneration,
		Available
	}

	public void UpdateDateTimeInProgress ()
	{
		var lJsonArray = TheBoss.MyInstance.ProgressInfo.GetArray ("PlayerLifes");
		// Index must fall within the saved array; removing and re-adding the key stores the
		// updated array under "PlayerLifes".
		lJsonArray [Index] = TimeRegeneration.ToString ();

		TheBoss.MyInstance.ProgressInfo.Remove ("PlayerLifes");

		TheBoss.MyInstance.ProgressInfo.Add ("PlayerLifes", lJsonArray);
	}

	public void UpdateState ()
	{
		if (StateValue == LiveStatesEnum.Regeneration) {
			if (DateTime.Compare (DateTime.Now, TimeRegeneration) > 0) {
				
				RegenerateLive ();
			}
		}
	}
}
