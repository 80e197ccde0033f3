/*
 * Holds the game's audio clips, grouped under inspector headers for music, camera, cube, UI,
 * player, environment and events. It also offers two coroutine helpers that other scripts start
 * through public Start methods. One helper swaps the clip on a given AudioSource once that source
 * stops playing; the other fades the camera's AudioSource out over two seconds and then stops it.
 * Both coroutines run on this component, so they halt if it is disabled or destroyed.
 */
using UnityEngine;
using System.Collections;

public class AudiomanagerScript: MonoBehaviour
{
	
/*------------------
Музыка*/
	#region Music
	[Header("Музыка")]
	public AudioClip MainGameTheme;
	public AudioClip MainCityTheme;
	public AudioClip StageSound;
	#endregion
	
/*------------------
Эффекты*/
	
/*------------------
Камеры*/	
	#region Camera
	[Header("Эффекты камеры")]
	public AudioClip Fly1;
	public AudioClip Fly2;
	public AudioClip Fly3;
	public AudioClip CityScroll;
	public AudioClip LevelLight;
	#endregion
/*------------------
Объекта CUBE*/	
	#region CubeObject
	[Header("Эффекты Куба")]
	public AudioClip CubeBuild;
	public AudioClip CubeExit;
	public AudioClip CubeRotation;
	public AudioClip CubeActivate;
	public AudioClip CubeDestroy;
	public AudioClip MissionComplete;	
	#endregion
	
/*------------------
UI*/
	#region UI
	[Header("Эффекты UI")]
	public AudioClip Click1;
	public AudioClip Click2;
	public AudioClip Click3;
	public AudioClip Joystick;
	public AudioClip WindowUI;
	public AudioClip WarningUI;
	public AudioClip LevelUpUI;	
	#endregion
	
/*------------------
Игрока*/		
	#region Player	
	[Header("Эффекты Игрока")]
	
	public AudioClip Base;	
	public AudioClip Use;
	public AudioClip Move;
	
	public AudioClip RandomPick1;
	public AudioClip RandomPick2;
	public AudioClip CoinPick;
	public AudioClip EnergyPick;
	public AudioClip MedkitPick;
	public AudioClip FilePick;
	
	public AudioClip HeroAttack1;
	public AudioClip HeroAttack2;
	public AudioClip Damage1;
	public AudioClip Damage2;
	public AudioClip Crit;
	public AudioClip Dodge;
	public AudioClip HeroDeath;
	public AudioClip HeroRebirth;
	
	public AudioClip AbilityUse;
	public AudioClip AbilityEffect1;
	public AudioClip AbilityEffect2;
	public AudioClip AbilityEffect3;
	#endregion
	public AudioClip[] Loot;
/*------------------
окружения*/	
	#region Environment
	[Header("Эффекты Окружения")]
	public AudioClip Mob;
	public AudioClip MobAttack1;
	public AudioClip Miss;
	public AudioClip MobAttack2;
	public AudioClip Tower;
	public AudioClip MobDeath;
	public AudioClip HackerDeath;
	public AudioClip Transistor;
	public AudioClip Error;
	public AudioClip Portal1;
	public AudioClip Portal2;
	
	public AudioClip AbilityPick;
	public AudioClip InventoryPick;
	public AudioClip Credit;	
	#endregion

/*------------------
События*/	
	#region Events
	[Header("События")]
	public AudioClip Event1;	
	#endregion
	
	public float DeltaPitch;
	
	/// <summary>
	/// Callers can pass any AudioSource; the coroutine runs here, so the caller needs no
	/// MonoBehaviour of its own.
	/// </summary>
	public void StartCnahgeSoundOnEndPlaing(AudioSource sound, AudioClip clip)
	{
		StartCoroutine(CnahgeSoundOnEndPlaing(sound, clip));
	}
	
	/// <summary>
	/// Waits one frame, then, if the source already has a clip, keeps waiting while it plays; a
	/// source with no clip gets the new one right away. The clip is only assigned here, never
	/// started.
	/// </summary>
	IEnumerator CnahgeSoundOnEndPlaing(AudioSource sound, AudioClip clip)
	{
		yield return 0;
		if (sound.clip!=null)
		{
			while(sound.isPlaying)
			{
				yield return 0;
			}
		}
		sound.clip = clip;
	}
	
	public void StartLowVolume()
	{
		StartCoroutine(LowVolume());
	}
	
	IEnumerator LowVolume()
	{
		float BeginTime = Time.time;
		AudioSource src = TheBoss.MyInstance.TheCamera.GetComponent<AudioSource>();
		float volume = src.volume;
		// Linear fade over two seconds: with a starting volume of 0.8, after 1 s the volume is 0.8
		// - 0.8*0.5 = 0.4.
		while(Time.time-BeginTime<2)
		{
			yield return 0;
			src.volume = volume - (volume*((Time.time-BeginTime)/2));
		}
		// Puts the original volume back before stopping, so the next Play on this source is not
		// silent.
		src.volume = volume;
		src.Stop();
	}
}
