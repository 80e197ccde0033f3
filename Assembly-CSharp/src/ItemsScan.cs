/*
 * Finds which tiles named "plane" lie next to an object in four local directions, and reacts to
 * them after a move. Each direction is probed by a short downward ray at a 30-unit offset. On a
 * miss, a second ray is cast from above back toward the object's centre. ScanAfterMove uses the
 * result to trigger adjacent towers, kill the player when all four neighbours count as blocked,
 * and unlock achievements.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsScan : MonoBehaviour
{
	public Dictionary<string, IteamManager> ScanNearestItems ()
	{
		// Keys are "Left", "Right", "Up" and "Down". A direction is absent when no plane tile is
		// hit, and each key is added at most once because each direction is probed once.
		Dictionary<string, IteamManager> lDictOfPath = new Dictionary<string, IteamManager> ();

		Vector3[] lVector3 = new Vector3[] {
			new Vector3 (-30f, 0f, 0f),
			new Vector3 (30f, 0f, 0f),
			new Vector3 (0f, 0f, 30f),
			new Vector3 (0f, 0f, -30f)
		};

		string[] lNames = new string[]{ "Left", "Right", "Up", "Down" };

		for (int i = 0; i < lVector3.Length; i++) {
			// The offset is negated, so "Left" (-30,0,0) probes at local (+30,0,0); TransformPoint
			// also applies the object's rotation and scale.
			Vector3 lRayOrigin = transform.TransformPoint (-lVector3 [i]);
			RaycastHit lraycastHit;
			Ray raycast = new Ray (lRayOrigin, -transform.up);

			// Only a complete miss falls back to the second ray; a hit on anything not named
			// "plane" leaves that direction empty.
			if (Physics.Raycast (raycast, out lraycastHit, 5)) {
				if (lraycastHit.collider.name == "plane") {
					lDictOfPath.Add (lNames [i], lraycastHit.collider.gameObject.GetComponent<IteamManager> ());
				}
			} else {
				// Subtracting (0,-15,0) before negating lifts the origin 15 local units up, e.g.
				// "Right" becomes local (-30,15,0). It is then pulled 15 world units toward the
				// object and cast at its centre for up to 20 units.
				lRayOrigin = transform.TransformPoint (-(lVector3 [i] - new Vector3 (0, -15, 0)));
				lRayOrigin = Vector3.MoveTowards (lRayOrigin, transform.position, 15);
				raycast = new Ray (lRayOrigin, transform.position - lRayOrigin);

				if (Physics.Raycast (raycast, out lraycastHit, 20)) {
					if (lraycastHit.collider.name == "plane") {
						lDictOfPath.Add (lNames [i], lraycastHit.collider.gameObject.GetComponent<IteamManager> ());
					}
				}
			}
		}
		return lDictOfPath;
	}

	/// <summary>
	/// Same four-direction probe, centred on the given transform instead of this object.
	/// </summary>
	public Dictionary<string, IteamManager> ScanNearestItems (Transform obj)
	{
		Dictionary<string, IteamManager> lDictOfPath = new Dictionary<string, IteamManager> ();

		Vector3[] lVector3 = new Vector3[] {
			new Vector3 (-30, 0, 0),
			new Vector3 (30, 0, 0),
			new Vector3 (0, 0, 30),
			new Vector3 (0, 0, -30)
		};

		string[] lNames = new string[]{ "Left", "Right", "Up", "Down" };

		for (int i = 0; i < lVector3.Length; i++) {
			Vector3 lRayOrigin = obj.TransformPoint (-lVector3 [i]);
			RaycastHit lraycastHit;
			Ray raycast = new Ray (lRayOrigin, -obj.up);

			if (Physics.Raycast (raycast, out lraycastHit, 5)) {
				if (lraycastHit.collider.name == "plane") {
					lDictOfPath.Add (lNames [i], lraycastHit.collider.gameObject.GetComponent<IteamManager> ());
				}
			} else {
				lRayOrigin = obj.TransformPoint (-(lVector3 [i] - new Vector3 (0, -15, 0)));
				lRayOrigin = Vector3.MoveTowards (lRayOrigin, obj.position - lRayOrigin, 15);
				raycast = new Ray (lRayOrigin, obj.position - lRayOrigin);

				if (Physics.Raycast (raycast, out lraycastHit, 20)) {
					if (lraycastHit.collider.name == "plane") {
						lDictOfPath.Add (lNames [i], lraycastHit.collider.gameObject.GetComponent<IteamManager> ());
					}
				}
			}
		}
		return lDictOfPath;
	}

	public void ScanAfterMove ()
	{
		Dictionary<string, IteamManager> itemsAround = ScanNearestItems ();

		int blocksAround = 0;
		int freeSpaceAround = 0;

		PlayerControll lPlayerControll = gameObject.GetComponent<PlayerControll> ();

		foreach (string lName in itemsAround.Keys) {

			// Blocked tiles always count as blocked, and any other tile counts when its direction
			// name is in PosiblePath(). Missing directions count as neither blocked nor free.
			if (itemsAround [lName].IteamType == IteamManager.TypeOfIteam.Blocked) {
				blocksAround++;
			} else {
				if (lPlayerControll.PosiblePath ().Contains (lName)) {
					blocksAround++;
				}
			}
			if (itemsAround [lName].IteamType == IteamManager.TypeOfIteam.Tower) {
				itemsAround [lName].DoActionWithPlayer (lPlayerControll, false, 0, string.Empty, false);
			}

			if (itemsAround [lName].IteamType == IteamManager.TypeOfIteam.Nothing) {
				freeSpaceAround++;
			}
		}

		// There are at most four keys, so this fires only when all four directions were found and
		// all counted, e.g. two Blocked tiles plus two directions listed in PosiblePath().
		if (blocksAround >= 4) {

			string[] textRus = {
				"Старайтесь просчитывать шаги заранее",
				"Старайтесь себя не заблокировать",
				"Старайтесь не делать лишних движений"
			};
			string[] textEng = {
				"Try to plan your moves ahead",
				"Try not to block yourself",
				"Try not to make unnecessary moves"
			};

			// Message, tip and reason follow the boss's language. The integer Random.Range
			// excludes its upper bound, so any of the three tips can be picked.
			lPlayerControll.PlayerHasBeenKilled (lPlayerControll.Boss.Language == SystemLanguage.Russian ? "Не осталось ходов" : "You have no more moves", true,
				lPlayerControll.Boss.Language == SystemLanguage.Russian ? textRus [Random.Range (0, textRus.Length)] : textEng[Random.Range (0, textEng.Length)],
				"No moves");
			lPlayerControll.Boss.UnlockAnAchievement ("ACHIEVEMENT_ID_ITS_A_TRAP", "ItsATrap", lPlayerControll.Boss.LocalAchievmentsData.ItsATrap, true);
		}

		// Needs all four neighbours present and of type Nothing.
		if (freeSpaceAround == 4) {
			lPlayerControll.Boss.UnlockAnAchievement ("ACHIEVEMENT_ID_LESSER_OF_EVILS", "LesserOfEvils", lPlayerControll.Boss.LocalAchievmentsData.LesserOfEvils, true);
		}
	}
}
