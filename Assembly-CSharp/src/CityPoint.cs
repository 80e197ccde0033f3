/*
 * Represents a selectable level node on the map and drives the switch from map to gameplay.
 * Starting a hide stops the map's coroutines, resets a high ancestor's position and fades the
 * background to blue. A coroutine then slides the map's parent toward the stored hide point until
 * its z is within 20 units of it. Afterwards it either starts a level (this node's line number, or
 * one of two fixed totals) and turns the map off, or, on a plain hide, reopens the main city panel
 * and replays the map's show animation.
 */
using UnityEngine;
using System.Collections;

public class CityPoint : MonoBehaviour
{
	[HideInInspector]
	public
	Vector3 HidePoint;
	[HideInInspector]
	public
	float Speed;

	[HideInInspector]
	public
	TheBoss
		Boss;

	[HideInInspector]
	public
	GameObject
		ActivObject;

	public static CityPoint _Instance;

	public int NumberOfLine;
	public int NumberOfLVL;
	public CityPoint[] Keys;
	public CityPoint[] Lines;
	public int KeyAccessToThisLevel;

	public bool LevelIsOpen;
	public Sprite MissionImage;

	public IteamManager.ModificatorStruct[] LevelPrizes;

	void Awake ()
	{
		// Only the node named exactly "StaticCityPoint" becomes _Instance and copies the map's
		// hide point and speed; this is the only place in this class that fills HidePoint and
		// Speed.
		if (name == "StaticCityPoint") {
			_Instance = this;
			HidePoint = TheBoss.MyInstance.Map.HidePoint;
			Speed = TheBoss.MyInstance.Map.AnimationSpeed;
			TheBoss.MyInstance.CurrCityPoint = this;
		} 
	}

	void Update ()
	{
	}


	public int[] GetAccessKeys ()
	{
		// Returns each key node's access value in the same order as Keys; an empty Keys array
		// gives an empty result.
		int[] retValue = new int[Keys.Length];

		for (int i = 0; i < retValue.Length; i++) {
			retValue [i] = Keys [i].KeyAccessToThisLevel;
		}
		return retValue;
	}

	public void StartLevel ()
	{
		Boss.StartLevel (NumberOfLine);
	}

	public void StartAnimationHideCity (bool justHide = false)
	{
		if (!justHide) {
			TheBoss.MyInstance.CurrCityPoint = this;
		}
		TheBoss.MyInstance.Player.HPImg.PanelUpgrade.gameObject.SetActive(false);
        transform.parent.parent.parent.parent.position = Vector3.zero;
		TheBoss.MyInstance.Map.StopAllCoroutines ();

		// The hide coroutine and the blue fade only start while this node is active in the
		// hierarchy; the steps above run either way.
		if (gameObject.activeInHierarchy) {
			StartCoroutine (HideCity (justHide));
			TheBoss.MyInstance.Map.BackGroundScript.StartChangeColorToBlue ();
		}
	}


	public void StartAnimationHideCityAnGoDange (bool POS = false)
    {
        TheBoss.MyInstance.Player.HPImg.PanelUpgrade.gameObject.SetActive(false);
        transform.parent.parent.parent.parent.position = Vector3.zero;
        TheBoss.MyInstance.Map.StopAllCoroutines ();
		TheBoss.MyInstance.Map.BackGroundScript.StartChangeColorToBlue ();
		StartCoroutine (HideCityAndGoDange (POS));



	}

	IEnumerator HideCityAndGoDange (bool POS)
	{
		TheBoss.MyInstance.Player.HPImg.ButtonUpgaradeOnMap.SetActive (false);
		TheBoss.MyInstance.Player.HPImg.PanelLevelActivator.SetActive (false);

		gameObject.transform.parent.parent.parent.GetComponent<MapManager> ().enabled = false;
		Camera.main.gameObject.GetComponent<CameraManager> ().enabled = true;
		TheBoss.MyInstance.MyUI.gameObject.SetActive (true);
		// Each frame the map's parent moves by deltaTime * Speed * distance / 10, so it slows as
		// it nears HidePoint; e.g. distance 100, Speed 5, deltaTime 0.02 gives a step of 1 unit.
		// The loop stops once the parent's z is at most HidePoint.z + 20.
		while (TheBoss.MyInstance.Map.transform.parent.position.z > HidePoint.z + 20f) {
			// Resetting the map's local position every frame keeps it on the moving parent.
			TheBoss.MyInstance.Map.transform.localPosition = Vector3.zero;

			TheBoss.MyInstance.Map.transform.parent.Translate (-TheBoss.MyInstance.Map.transform.parent.forward * Time.deltaTime * Speed * (Vector3.Distance (TheBoss.MyInstance.Map.transform.parent.position, HidePoint) / 10f));
			yield return 0;
		}
		TheBoss.MyInstance.Player.gameObject.SetActive (true);
		TheBoss.MyInstance.ShowMap = false;
		// POS picks which of the two fixed totals is passed as the level, instead of this node's
		// line number.
		TheBoss.MyInstance.StartLevel (POS?TheBoss.PathOfSamureTotatlLevel:TheBoss.DangeTotalLevel);
        TheBoss.MyInstance.Map.enabled = false;
        PathOfSamurai._Instance.enabled = false;

        gameObject.transform.parent.parent.parent.localPosition = Vector3.zero;

	}


	IEnumerator HideCity (bool justHide = false)
	{
		TheBoss.MyInstance.Map.StopAllCoroutines ();

		TheBoss.MyInstance.Player.HPImg.ButtonUpgaradeOnMap.SetActive (false);
		TheBoss.MyInstance.Player.HPImg.PanelLevelActivator.SetActive (false);

		gameObject.transform.parent.parent.parent.GetComponent<MapManager> ().enabled = false;

		// A full transition turns on the camera controller and the game UI; a plain hide leaves
		// them off and only plays the fly sound when sounds are enabled.
		if (!justHide) {
			Camera.main.gameObject.GetComponent<CameraManager> ().enabled = true;
			TheBoss.MyInstance.MyUI.gameObject.SetActive (true);
		} else {
			if (TheBoss.MyInstance.PlaySounds)
				TheBoss.MyInstance.PlaySoundOnBoss (TheBoss.MyInstance.AudioManager.Fly2);
		}
		while (TheBoss.MyInstance.Map.transform.parent.position.z > HidePoint.z + 20f) {
			TheBoss.MyInstance.Map.transform.localPosition = Vector3.zero;

			TheBoss.MyInstance.Map.transform.parent.Translate (-TheBoss.MyInstance.Map.transform.parent.forward * Time.deltaTime * Speed * (Vector3.Distance (TheBoss.MyInstance.Map.transform.parent.position, HidePoint) / 10f));
			yield return 0;
		}
		if (!justHide) {
			TheBoss.MyInstance.Player.gameObject.SetActive (true);
			TheBoss.MyInstance.ShowMap = false;
			TheBoss.MyInstance.StartLevel (NumberOfLine);
			TheBoss.MyInstance.Map.gameObject.SetActive (false);

			gameObject.transform.parent.parent.parent.localPosition = Vector3.zero;

		} else {
			// After a plain hide the map is re-enabled and its show animation started, returning
			// to the city view instead of launching a level.
			TheBoss.MyInstance.Player.HPImg.MainCityPanel.gameObject.SetActive (true);
			TheBoss.MyInstance.Map.enabled = true;
			TheBoss.MyInstance.Map.StartAnimationShowCity ();
		}

	}

	public void StartRotatePoint ()
	{
		if (gameObject.activeInHierarchy) {
			// Started by name, so it runs until stopped by that name, by StopAllCoroutines, or by
			// disabling the object.
			StartCoroutine ("RotatePoint");
		}
	}

	IEnumerator RotatePoint ()
	{
		while (true) {
			// Spins about the up axis at SpeedRotateNode degrees per second, reading the speed
			// each frame so changes apply immediately.
			transform.Rotate (Vector3.up, TheBoss.MyInstance.Map.SpeedRotateNode * Time.deltaTime);
			yield return 0;
		}
	}
}
