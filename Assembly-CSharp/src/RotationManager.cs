/*
 * Turns one layer of the level cube by 90 degrees. Its trigger, switched on for the turn, gathers
 * the overlapped objects named "Cube", moves them under this object and records each one's parent
 * and rounded slot position. The coroutine eases the rotation along Curve over TheTime seconds,
 * hands each object back to its parent and snaps it to the nearest recorded slot and to right
 * angles. Whether or not the cube turned, it then runs the player's after-move steps on
 * PlayerControll and CubeInfo, ending with the no-energy death check and the ability counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotationManager : MonoBehaviour
{
	#region Properties and variables

	public PlayerControll Player;

	/// <summary>
	/// The vertical turn angle is kept here and advanced by each turn rather than read back,
	/// because eulerAngles.x read after passing 90 degrees can come back as an equal rotation with
	/// a different x.
	/// </summary>
	private Vector3 CashRotation;

	public float TheTime;

	/// <summary>
	/// Maps the elapsed fraction 0..1 to the turned fraction; the default curve is linear.
	/// </summary>
	public AnimationCurve Curve = new AnimationCurve(new Keyframe (0, 0), new Keyframe (1, 1));

	/// <summary>
	/// Keyed by each small cube's original parent, so two cubes entering with the same parent would
	/// make Add throw.
	/// </summary>
	private Dictionary<GameObject,GameObject> Cubes = new Dictionary<GameObject, GameObject>();

	/// <summary>
	/// Filled together with Cubes, so it is never empty while Cubes has entries.
	/// </summary>
	private List<Vector3> Vectors = new List<Vector3>();
	#endregion
	
	#region Methods

	void Start()
	{
		CashRotation = transform.rotation.eulerAngles;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.name == "Cube")
		{
			// The local position is read before reparenting, so the slot is recorded in the
			// original parent's space.
			Vector3 CashVector = other.transform.localPosition;

			Cubes.Add(other.gameObject.transform.parent.gameObject,other.gameObject);

			other.gameObject.transform.parent = transform;

			// Rounded to whole units: (0.98, -1.02, 2.0) becomes (1, -1, 2).
			CashVector.x = Mathf.RoundToInt(CashVector.x);
			CashVector.y = Mathf.RoundToInt(CashVector.y);
			CashVector.z = Mathf.RoundToInt(CashVector.z);
			
			Vectors.Add(CashVector);
		}
	}

	private IEnumerator RotateHorizontPlane(bool right,GameObject btn)
	{
        if (btn == null)
        {
            // Without a button group, the HUD's direction buttons are locked during the turn.
            btn = Player.HPImg.ButtonsControll;
        }
        Player.LookToDown(false);
		if (!Player.TheCube.CubeIsNotActiv)
		{
			// Only active buttons are found, so only those are locked and unlocked again.
			UnityEngine.UI.Button[] btns = btn.GetComponentsInChildren<UnityEngine.UI.Button>();
			for(int i = 0; i < btns.Length; i++)
			{
				btns[i].interactable = false;
			}
			GetComponent<Collider>().enabled = true;
			// A frame passes between enabling the trigger and turning, so the trigger can gather
			// the cubes it overlaps first.
			yield return 0;
			float BeginTime = Time.time;
			int From = Mathf.RoundToInt(transform.rotation.eulerAngles.y);
			int delta = 90;
			if(!right)
			{
				delta = -delta;
			}
			// From 270 turning right gives To 360, which is written as 0 once the turn ends; from
			// 0 turning left gives -90.
			int To = Mathf.RoundToInt(transform.rotation.eulerAngles.y + delta);
			while ((Time.time - BeginTime)/TheTime <= 1)
			{
				Vector3 angle = new Vector3(0,From + Curve.Evaluate((Time.time - BeginTime)/TheTime) * (To - From),0);
				transform.rotation = Quaternion.Euler (angle);
				yield return 0;
			}
			if(To == 360)
			{
				To = 0;
			}
			transform.rotation = Quaternion.Euler (new Vector3(0,To,0));
			yield return 0;
			// The trigger is off before the cubes go back, so it gathers nothing more until the
			// next turn.
			GetComponent<Collider>().enabled = false;
			foreach(var obj in Cubes.Keys)
			{
				Cubes[obj].transform.parent = obj.transform;
			}
			foreach(var obj in Cubes.Keys)
			{
				// Each cube snaps to the nearest of the positions recorded at the start, which
				// removes the drift from the eased turn.
				Cubes[obj].transform.localPosition = GetNearestValue(Cubes[obj].transform.localPosition,Vectors);
				Cubes[obj].transform.rotation = Quaternion.Euler(GetNearestVector(Cubes[obj].transform.rotation.eulerAngles));
				Cubes[obj].transform.localScale = Vector3.one;
			}	
			Vectors.Clear();
			Cubes.Clear();
			for(int i = 0; i < btns.Length; i++)
			{
				// All buttons come back first; OffForbiddenButton, further down, then switches off
				// the blocked directions.
				btns[i].interactable = true;
			}
		}

        // These steps run even when the cube is inactive and no turn took place.
        Player.TheCube.CheckAllWalls();
		Player.LookToDown (true);
		Player.SetPositionRotationObj ();
		Player.TheCube.CorrectOrientationsOfIteams ();
		Player.HPImg.OffForbiddenButton(Player.PosiblePath());
		Player.ItemIsBelowPlayer (true);
		Player.TheCube.EnemyMoving ();
		if (Player.Energy < 1)
		{
			Player.PlayerHasBeenKilled(string.Empty, false, string.Empty, string.Empty);
		}
		Player.Scan.ScanAfterMove();
		Player.DecrementAbilitiesCounters();
	}

	private IEnumerator RotateVerticalPlane(bool Up,GameObject btn)
	{
        if (btn == null)
        {
            btn = Player.HPImg.ButtonsControll;
        }
        Player.LookToDown (false);
		if(!Player.TheCube.CubeIsNotActiv)
		{
			UnityEngine.UI.Button[] btns = btn.GetComponentsInChildren<UnityEngine.UI.Button>();
			for(int i = 0; i < btns.Length; i++)
			{
				btns[i].interactable = false;
			}
			GetComponent<Collider>().enabled = true;
			yield return 0;
			float BeginTime = Time.time;
			// The start angle comes from CashRotation, not from the transform.
			int From = Mathf.RoundToInt(CashRotation.x);
			int delta = 90;
			if(!Up)
				delta = -delta;
			int To = Mathf.RoundToInt(CashRotation.x + delta);
			while ((Time.time - BeginTime)/TheTime <= 1)
			{
				Vector3 angle = new Vector3(From + Curve.Evaluate((Time.time - BeginTime)/TheTime) * (To - From),0,90);
				transform.localRotation = Quaternion.Euler (angle);
				yield return 0;
			}
			// z stays at 90, so the layer turns about its own axis while lying on its side.
			transform.localRotation = Quaternion.Euler (new Vector3(To,0,90));
			CashRotation.x += delta;
			yield return 0;
			GetComponent<Collider>().enabled = false;
			foreach(var obj in Cubes.Keys)
			{
				Cubes[obj].transform.parent = obj.transform;
			}
			foreach(var obj in Cubes.Keys)
			{
				Cubes[obj].transform.localPosition = GetNearestValue(Cubes[obj].transform.localPosition,Vectors);
				Cubes[obj].transform.rotation = Quaternion.Euler(GetNearestVector(Cubes[obj].transform.rotation.eulerAngles));
				Cubes[obj].transform.localScale = Vector3.one;
			}
			Vectors.Clear();
			Cubes.Clear();
			for(int i = 0; i < btns.Length; i++)
			{
				btns[i].interactable = true;
			}
		}
        Player.TheCube.CheckAllWalls();
        Player.LookToDown (true);
		Player.SetPositionRotationObj ();
		Player.TheCube.CorrectOrientationsOfIteams ();
		Player.HPImg.OffForbiddenButton(Player.PosiblePath());
		Player.ItemIsBelowPlayer(true);
		Player.TheCube.EnemyMoving();
		if (Player.Energy < 1)
		{
			Player.PlayerHasBeenKilled(string.Empty, false, string.Empty, string.Empty);
		}
		Player.Scan.ScanAfterMove();
		Player.DecrementAbilitiesCounters();
	}

	private Vector3 GetNearestValue(Vector3 coord, List<Vector3> CoordList)
	{
		float minvalue = 1000;
		int index = 0;
		for (int i = 0; i < CoordList.Count; i++)
		{
			// The test uses >=, so of equally near slots the later one in the list wins. The list
			// must be non-empty, or index 0 is out of range.
			if (minvalue >= Vector3.Distance(coord,CoordList[i]))
			{
				minvalue = Vector3.Distance(coord,CoordList[i]);
				index = i;
			}
		}
		return CoordList[index];
	}
	private Vector3 GetNearestValueVertical(Vector3 coord, Dictionary<Vector3,Vector3> CoordDic)
	{
		float minvalue = 1000;
		Vector3 basevec = Vector3.zero;
		foreach(var cur in CoordDic.Keys)
		{
			if (minvalue >= Vector3.Distance(coord,cur))
			{
				minvalue = Vector3.Distance(coord,cur);
				basevec = cur;
			}
		}
		return basevec;
	}

	private int GetNearestAngle(float CurAngle)
	{
		// 360 is listed so that angles just under it round up; it is then returned as 0.
		int[] Angles = new int[]{0,90,180,270,360};
		int index = 0;
		int minrange = 400;
		for (int i = 0; i < Angles.Length; i++)
		{
			// 359.6 is 0.4 from 360, which rounds to 0, so index 4 is chosen and 0 is returned. At
			// 45 exactly, 0 and 90 tie, and >= picks 90.
			if (minrange >= Mathf.RoundToInt(Mathf.Abs(Angles[i] - CurAngle)))
			{
				minrange = Mathf.RoundToInt(Mathf.Abs(Angles[i] - CurAngle));
				index = i;
			}
		}
		if (index == 4)
		{
			return 0;
		}
		return Angles[index];
	}

	public void StartRotateHorizontPlane(bool right,GameObject btn)
	{
		StartCoroutine (RotateHorizontPlane(right,btn));
	}

	public void StartRotateVerticalPlane(bool up, GameObject btn)
	{
        StartCoroutine(RotateVerticalPlane(up, btn));
    }

	private Vector3 GetNearestVector(Vector3 currVec)
	{
		// Each Euler component is snapped on its own to 0, 90, 180 or 270.
		return new Vector3(GetNearestAngle(currVec.x), GetNearestAngle(currVec.y), GetNearestAngle(currVec.z));
	}

	#endregion
}
