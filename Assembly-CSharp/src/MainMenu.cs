/*
 * Runs the start menu. A left click that is not blocked by the skin-choice panel raycasts from
 * StartCam, and a hit object's name selects the action. "Start" plays sounds, then slides the menu
 * away once. "Reset" hands off to Boss.ResetProgress. After the slide, the saved skin either
 * restores the player's look or opens the skin chooser.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {
	public static MainMenu Instance;

	public Camera 			StartCam;

	public TheBoss			Boss;
	
	public float 			Speed;
	
	public bool 			Pushed;

	void Awake () 
	{
		Instance = this;
	}

	void Update () 
	{
		// Clicks are ignored while the skin-choice panel is showing, so the menu cannot be
		// restarted underneath it.
		if (Input.GetMouseButtonDown(0) && !Boss.SkinChosePanel.gameObject.activeSelf)
		{
			RaycastHit hit;
			Ray ray = StartCam.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray,out hit))
			{
				if (hit.collider.gameObject.name == "Start")
				{
					Boss.SoundSource.clip = Boss.AudioManager.Fly1;
					if(Boss.PlaySounds)
					{
						TheBoss.MyInstance.TheCamera.Music.clip = TheBoss.MyInstance.AudioManager.MainCityTheme;
						TheBoss.MyInstance.TheCamera.Music.Play();
						AudioSource source = hit.collider.gameObject.GetComponent<AudioSource>();
						source.clip = TheBoss.MyInstance.AudioManager.Click1;
						Boss.SoundSource.Play();
						source.Play();
					}
					// Pushed stays true after the first Start click, so repeated clicks cannot
					// launch a second HideMenu coroutine.
					if(!Pushed)
						StartAnimationHideMenu();
				}
				else if(hit.collider.gameObject.name == "Reset")
				{
					Boss.ResetProgress();
				}
			}
		}
	}

	public void StartAnimationHideMenu()
	{
		Pushed = true;	
		StartCoroutine(HideMenu());
	}

	private IEnumerator HideMenu()
	{
		// Moves the menu by Speed units per second each frame until its world z is -350 or below;
		// skin setup waits until then.
		while(transform.position.z > -350)
		{
			transform.Translate(-transform.forward*Time.deltaTime*Speed);
			yield return 0;
		}


		// A saved value of 0 means no skin has been picked yet, which opens the chooser instead.
		int PlayerSkin = (int)Boss.ProgressInfo.GetNumber("PlayerSkin");

		if (PlayerSkin != 0)
		{
			// Resetting to Null and adding the saved number offsets the enum, so saved 2 gives
			// Null + 2; the mesh and avatar arrays are indexed from 0, hence PlayerSkin - 1.
			Boss.Player.PlayerSkin = PlayerControll.SkinType.Null;
			Boss.Player.PlayerSkin += PlayerSkin;
			Boss.Player.GetComponent<MeshFilter>().mesh = Boss.PlayersSkins[PlayerSkin - 1];
			Boss.Player.HPImg.Avatar.sprite = Boss.Player.HPImg.InfoPlayer.AvatarsSprites[PlayerSkin - 1];
			Boss.Player.HPImg.InfoPlayer.Avatar.sprite = Boss.Player.HPImg.InfoPlayer.AvatarsSprites[PlayerSkin + 1];
			Boss.Player.HPImg.MainCityPanel.gameObject.SetActive(true);
		}
		else
		{
			Boss.SkinChosePanel.gameObject.SetActive(true);
		}


		// The menu turns itself off once the hand-off is done.
		gameObject.SetActive(false);
		enabled = false;
	}
}
