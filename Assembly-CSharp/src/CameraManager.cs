/*
 * Steers the camera rig. While the control panel is active, a held single pointer drags the parent
 * pivot around the cube, and a short tap raycasts from the screen to open or close a GaloInfo
 * popup for the tapped tile. Coroutines handle the field-of-view zoom, an automatic turn toward
 * the player that a drag can cancel, and a return to the starting orientation. Update writes Push,
 * and PursuePlayer reads it to decide when to start or stop PursuePlayerStop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour
{

	public GameObject HelpObject;
	public AudioSource Music;
	public TheBoss Boss;
	GameObject TargetForCameral;
	public float smooth = 2F;
	public float tiltAngle = 30.0F;
	public float SpeedRotateCam;
	public float DistToCube;
	public GameObject GaloInfo;
	public bool Push = false;

	Vector3 StartPosition;
	Vector3 StartVectorUp;

	float BeginTimeTap;

	public GaloInfo CashInfo;

	void Awake()
	{
		StartPosition = this.transform.forward;
		StartVectorUp = this.transform.up;
	}

	public void SetZoom(float val)
	{
		StartCoroutine(ChangeZoom(val));
	}

	IEnumerator ChangeZoom(float val)
	{
		float currZoom = Camera.main.fieldOfView;
		float BegineTime = Time.time;

		// The lerp factor is elapsed seconds, so a zoom always lasts one second. For example,
		// going from 40 to 60 gives 50 after 0.5 s. Lerp clamps at 1, which makes fieldOfView
		// equal val exactly and ends the loop.
		while (Camera.main.fieldOfView != val)
		{
			Camera.main.fieldOfView = Mathf.Lerp(currZoom, val, Time.time - BegineTime);	
			
			yield return 0;
		}
	}

	void Update()
	{

		// Two or more touches cancel any drag in this frame.
		if (Input.touchCount >= 2)
		{
			Push = false;
		}
		if (Push && Input.touchCount < 2 && Boss.Player.HPImg.ButtonsControll.activeSelf)
		{

			// The vertical drag is negated so that dragging up tilts the pivot the other way.
			// Dividing by screen width and height scales the turn by how much of the screen the
			// drag covers.
			float rotX = Input.GetAxisRaw("Mouse X") * SpeedRotateCam * Time.deltaTime / Screen.width;
			float rotY = -Input.GetAxisRaw("Mouse Y") * SpeedRotateCam * Time.deltaTime / Screen.height;
			Vector3 inputAngle = this.transform.parent.rotation.eulerAngles;

			// Euler x is returned in the range 0 to 360, so 290 means -70 degrees. Pitch therefore
			// stays within about 70 degrees either side. A step that would land between 70 and 290
			// is dropped, but the yaw still applies.
			if ((inputAngle.x + rotY < 70f)|| (inputAngle.x + rotY > 290f))
				inputAngle.x += rotY;

			inputAngle.y += rotX;

			this.transform.parent.rotation = Quaternion.Euler(inputAngle);

		}

		if (Boss.Player.HPImg.ButtonsControll.activeSelf)
		{
			if (Input.GetMouseButton(0)  && Input.touchCount <= 1)
			{
				// The press start is recorded only on the first pressed frame, and the release
				// uses it to tell a tap from a drag.
				if (!Push)
				{
					BeginTimeTap = Time.time;
				}
				
				Push = true;

			}
			else
			{

				// A release counts as a tap only if it comes within 0.2 s of the press, Push is
				// still true from the last pressed frame, and contorllbutton is enabled.
				if (Boss.Player.contorllbutton.enabled && ((Time.time - BeginTimeTap < 0.2f) && (Push)))
				{
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

					if (Physics.Raycast(ray, out hit))
					{
						IteamManager iteamManagerHIt = hit.collider.gameObject.GetComponent<IteamManager>();
						if (iteamManagerHIt != null)
						{
							
							string info = iteamManagerHIt.GetInfo(Boss.Player);
							
							// A popup opens only for a tile that returns info and is not already
							// showing one. Any previous popup in CashInfo is hidden first, so only
							// one popup is tracked at a time.
							if ((info != string.Empty) & (!iteamManagerHIt.ShowInfo))
							{
								if (CashInfo != null)
								{
									CashInfo.StartAnimationHideInfo();
								}
								
								GameObject infoObject = Instantiate(GaloInfo);
								iteamManagerHIt.ShowInfo = true;
								CashInfo = infoObject.GetComponent<GaloInfo>();
								
								CashInfo.StartAnimationShowInfo(iteamManagerHIt, info);
							}
							else
							{
								// Tapping a tile whose info is already showing hides the popup
								// held in CashInfo.
								if (iteamManagerHIt.ShowInfo)
								{
									CashInfo.StartAnimationHideInfo();
								}
							}
						}
						
						
						// Tapping a popup's own collider also closes it. This check runs even when
						// the hit object has no IteamManager.
						if (hit.collider.gameObject.name.Contains("GaloInfo"))
						{
							hit.collider.GetComponent<GaloInfo>().StartAnimationHideInfo();
						}
					}

				}

				// Push is cleared on every frame without a press, so a tap is recognised only on
				// the first frame after release.
				Push = false;
				
			}
		}

	}


	public void CamToStartPosition()
	{
		StartCoroutine(_CamToStartPosition());
	}

	public void StartAnimationPursuePlayer(float speed = 0.1f, GameObject target = null)
	{	
		TargetForCameral = target;
		if (target == null)
		{
			TargetForCameral = Boss.Player.gameObject;
		}
		// The coroutine is started by name so that PursuePlayerStop and _CamToStartPosition can
		// stop it by the same name.
		StartCoroutine("PursuePlayer" , speed);
	}
	
	public IEnumerator PursuePlayer(float speed)
	{
		// HelpObject is turned to look from its own position toward the target's mirror point
		// through the world origin, and the rig slerps toward that rotation.
		HelpObject.transform.rotation = Quaternion.LookRotation(TargetForCameral.transform.position  * -1 - HelpObject.transform.position);
		
		float BeginTime = Time.time;
		
		bool StopStarted = false;
		
		bool Keep = true;
		while (Keep)
		{	
			float step = speed * Time.deltaTime;
			// The slerp factor grows with elapsed time times speed*deltaTime, so the turn speeds
			// up. It ends once the pivot's forward is within about 1.8 degrees of HelpObject's
			// forward, which is a dot product above 0.9995.
			this.transform.parent.rotation = Quaternion.Slerp (this.transform.parent.rotation, HelpObject.transform.rotation, (Time.time - BeginTime) * step);

			yield return 0;

			if (Vector3.Dot(HelpObject.transform.forward, this.transform.parent.forward) > 0.9995f)
			{
				Keep = false; 
			}
			
			// A press during the turn starts PursuePlayerStop only once. Releasing before that
			// coroutine finishes stops it, so only a real drag cancels the turn.
			if (Push)
			{	
				if (!StopStarted)
				{
					StopStarted = true;
					StartCoroutine("PursuePlayerStop");		
				}
			}
			else
			{
				if (StopStarted)
				{	
					StopCoroutine("PursuePlayerStop");
					StopStarted = false;
				}
			}
		}	
		
		yield return 0;
	}
	
	public IEnumerator PursuePlayerStop()
	{	
		// Restarting the tap timer means Update measures the tap window from here.
		BeginTimeTap = Time.time;
		
		Vector3 mousePositionStart = Input.mousePosition;
		
		// Waits until the pointer has moved 30 pixels from where it was when this coroutine
		// started.
		while (Vector3.Distance(Input.mousePosition, mousePositionStart) < 30) 
		{
			yield return 0;	
		}

		StopCoroutine("PursuePlayer");	
	
		// After the pursuit is stopped, the roll is zeroed so that manual dragging continues from
		// an upright pivot.
		Vector3 targetange = this.transform.parent.rotation.eulerAngles;
		targetange.z = 0;
		this.transform.parent.rotation = Quaternion.Euler(targetange);
		
		yield break;
	}
	
	
	private IEnumerator _CamToStartPosition()
	{	
		// Stops any pursuit first so that two coroutines do not drive the pivot rotation at once.
		StopCoroutine("PursuePlayer");
		bool Keep = true;
		float BeginTime = Time.time;
		
		while (Keep)
		{
			// Uses the same accelerating slerp as PursuePlayer, but aims at the identity rotation
			// at a fixed rate of 65.
			float step = 65f * Time.deltaTime;
			transform.parent.rotation = Quaternion.Slerp (transform.parent.rotation, Quaternion.identity, (Time.time - BeginTime) * step);
			
			yield return 0;

			if (Vector3.Dot(transform.parent.forward, Vector3.forward) > 0.9995f) 
			{
				Keep = false; 
			}
		}
		
		// The camera is then placed at world (0, -20, -DistToCube) with no rotation; for example,
		// DistToCube 30 gives (0, -20, -30).
		transform.position = new Vector3(0, -20, -DistToCube);
		transform.rotation = Quaternion.identity;
	}
}
