/*
 * Runs the player piece on a grid laid over the faces of a cube, and holds its stats. The four
 * Move handlers start from button presses. Each one checks for walls with PosiblePath and reads
 * the neighbouring cells from Scan. It then either steps, which spends energy, calls UpdateStats
 * and rotates the work plane, or lets the target item act on the player. Combat (HitFromMob,
 * HitFromTower) and pickups (AddHP, AddCoin, AddEnergy, ActivetedFile, RandomEffect) change the
 * stats. Pickups share a combo keyed on the LastItem string. Level goals go through CheckCondition
 * and level-ups through CheckLvl and Modificate. Death goes through PlayerHasBeenKilled and
 * RebirthPlayer. Boss supplies the tables, achievements and saving, and HPImg holds all the HUD,
 * which UpdateStats refreshes after stat changes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Component that owns all player stats and per-run counters; almost every stat change is followed
/// by UpdateStats so the HUD in HPImg matches these fields.
/// </summary>
public class PlayerControll : MonoBehaviour {

	public AudioSource Sound;

	public ItemsScan Scan;

	public PopUpInfo PopUp;

	[Header("Префабы эффектов")]
	public GameObject PrefabFXAtack;
	public GameObject PrefabFXAtack2;
	public GameObject PrefabFXAtack3;
	public GameObject PrefabFXAtack4;
	public GameObject PrefabFXAtack5;

	public GameObject PrefabFXCoins;
	public GameObject PrefabFXEnergy;
	public GameObject PrefabFXHeal;
	public GameObject PrefabFXPortal;

	public GameObject PrefabFXAOEAnd2;
	public GameObject PrefabFXLaser;
	public GameObject PrefabFXLeech;
	public GameObject PrefabFXRecharge;
	public GameObject PrefabFXTimer;
	public GameObject PrefabFXTower;

	public CameraManager TheCamera;

	public CubeInfo TheCube;

	public RotationManager HorizonRotateManager;
	public RotationManager VerticalRotateManager;

	/// <summary>
	/// Cell positions taken from TheCube.GetArrPositions and indexed [y, x]; SetPositionByArr
	/// treats the grid as square and takes its side as the square root of Length.
	/// </summary>
	public Vector3[,] Positions;
	/// <summary>
	/// Current cell; SetPositionByArr wraps these back into 0..side-1 after every step.
	/// </summary>
	public int CurPosX = 0;
	public int CurPosY = 0;

	public TheBoss Boss;

	/// <summary>
	/// Name of the direction of the last step taken, one of "Up", "Down", "Right", "Left".
	/// </summary>
	public string LastMovement;

	/// <summary>
	/// Tag of the last interaction, tested by substring: a repeated "Coins" or "Energy" grows
	/// Combo, "Enemy" resets it in HitFromMob, and Move appends "Move" once and clears the tag on a
	/// second step in a row.
	/// </summary>
	public string LastItem;

	/// <summary>
	/// Direction of the step in progress; Move reads it to decide which coordinate to change and in
	/// which sign.
	/// </summary>
	public enum DirectonEnum
	{
		Up,
		Down,
		Right,
		Left,

	}

	public DirectonEnum Directon = DirectonEnum.Up;

	[HideInInspector]
	public bool RotateIsReady = false;

	public HPControll HPImg;

	public enum SkinType
	{
		Null,
		Jack,
		Jill,
	}

	public SkinType PlayerSkin;

	/// <summary>
	/// One-based level; CheckLvl sets it to i + 2 for table index i, Modificate reads points at
	/// PlayersLevel - 2 and UpdateStats reads thresholds at PlayersLevel - 1.
	/// </summary>
	public int PlayersLevel = 1;

	public float Experience = 0;
	public float DeltaExperience = 0;

	//СТАТЫ
	public int HealthPoints = 30;
	public int Gold = 0;
	/// <summary>
	/// Shown to the player as bytes; RebirthPlayer spends them to revive.
	/// </summary>
	public int Coins = 0;
	/// <summary>
	/// Costs one per step unless Capacitor triggers; a value below 1 after a plane change calls
	/// PlayerHasBeenKilled.
	/// </summary>
	public int Energy = 0;

	/// <summary>
	/// Number of the file that ActivetedFile expects next; reset to 1 by LoadCube and by a wrong
	/// activation order.
	/// </summary>
	public int NumberOfFile = 1;

	/// <summary>
	/// Progress toward the level goal count in Condition[1], shown as progress/target.
	/// </summary>
	public int AmountOfGetedKeys = 0;

	public List<int> Keys = new List<int>();
	public List<int> CompletedLevels = new List<int>();

	public int Rebirth = 0;

	/// <summary>
	/// IncrementAtack, IncrementDef and IncrementMaxHP are the temporary ability bonuses;
	/// DecrementAbilitiesCounters zeroes each one when its counter runs out.
	/// </summary>
	public int IncrementAtack = 0;
	public int Atack = 0;
	public int Def = 0;
	public int IncrementDef = 0;
	public int MaxHP = 0;
	public int IncrementMaxHP = 0;

	//КОЭФФИЦИЕНТЫ
	public float Crit = 0;
	public float Dodge = 0;
	public float ComboRate = 0;

	//КОМБО
	public int Combo = 0;

	/// <summary>
	/// Three ability slots; UseAbility(num) reads slot num and hides the matching HPImg.Abilities
	/// button.
	/// </summary>
	public IteamManager.AbilitiesStruct[] Abilities = new IteamManager.AbilitiesStruct[3];

	/// <summary>
	/// Two modificator slots: slot 0 is checked for Chain and slot 1 for Capacitor, Bias,
	/// Cumulative, DoS, Cloud, Reserve and Backup, while both slots add HealthInc, DefInc, DodgeInc
	/// and ComboInc.
	/// </summary>
	public IteamManager.ModificatorStruct[] Modificators = new IteamManager.ModificatorStruct[2];
	/// <summary>
	/// Set by the Cloud modificator when a heal fills health; HitFromMob spends it to leave the
	/// player at 1 HP instead of dying.
	/// </summary>
	public bool NotDieModificator = false;

	/// <summary>
	/// A hit from a TSR enemy stores that enemy here and sets Infection to 4; CheckInfection counts
	/// down on each move attempt and repeats the enemy's hit while the count stays above zero.
	/// </summary>
	public IteamManager InfectionMob;
	public int Infection = 0;
	public GameObject InfectEffect;

	/// <summary>
	/// Only index 1 is used here; it counts deaths where revival was unaffordable, and reaching 5
	/// unlocks an achievement.
	/// </summary>
	public int[] DieOnTheSameLevelCounter = new int[2]; //Payer dies on the same level

	public int DeathCount = 0;
	public int TotalGold = 0;
	public int MobKillCount = 0;
	public int TeleportationsCount = 0;
	public int WinsInSimulations = 0;
	/// <summary>
	/// Charges from the ThroughWall ability; each PosiblePath call spends one and reports no walls.
	/// </summary>
	public int StepsThroughWalls = 0;
	/// <summary>
	/// Remaining ticks of each timed ability; DecrementAbilitiesCounters lowers them by one per
	/// call and never below zero.
	/// </summary>
	public int IncreaseAtkCount = 0;
	public int IncreaseDefCount = 0;
	public int IncreaseMaxHpCount = 0;
	public int LightTreadCount = 0;
	public int CubeInactiveCount = 0;
	public int VampireCount = 0;
	public int ComboCount = 0;

	public Button contorllbutton;

	/// <summary>
	/// Run of good RandomEffect outcomes; bad outcomes reset it, and reaching exactly 3 unlocks an
	/// achievement.
	/// </summary>
	public int RandomCounter = 0;
	public int MedicCounter = 0;
	public int EnergyItemsCounter = 0;
	public int CoinsCounter = 0;
	public int IncorrectFilesCount = 0;

	public int MovementsCounter = 0;

	/// <summary>
	/// Starts a cube: puts the player on a random cell, lines the rotation pivots up with it,
	/// points the camera, fills the HUD and marks the cell under the player.
	/// </summary>
	public void LoadCube(bool Tutorial = false)
	{
		// Both coordinates are drawn from 0 to CubeSize.x - 1, since Random.Range with ints
		// excludes the upper bound.
		CurPosX = UnityEngine.Random.Range(0, (int)TheCube.CubeSize.x);
		CurPosY = UnityEngine.Random.Range(0, (int)TheCube.CubeSize.x);
		Positions = TheCube.GetArrPositions();
		SetPositionByArr(CurPosX, CurPosY);
		SetPositionRotationObj();
		TheCamera = Camera.main.gameObject.GetComponent<CameraManager>();
		TheCamera.StartAnimationPursuePlayer(0.1f);
		TheCube.AllFacesIsNothing();
		HPImg.Level.text = PlayersLevel.ToString() + " Lvl";
		HPImg.Energy.text = Energy.ToString();
		// When TotalKeys is 0 the target shown is the goal count string Condition[1] instead.
		HPImg.AmountKilledMobs.text = AmountOfGetedKeys + "/" + (Boss.LevelInfo.TotalKeys == 0 ? Boss.LevelInfo.Condition[1] : Boss.LevelInfo.TotalKeys.ToString());

		NumberOfFile = 1;

		// The ray below the player hits the tile it stands on; that tile is retyped as Player and
		// stored as TheCube.CurrPlayerPosition.
		RaycastHit hit = new RaycastHit();
		Ray MyRay = new Ray(transform.position, -transform.up);
		if(Physics.Raycast(MyRay, out hit))
		{
			IteamManager Item = hit.collider.gameObject.GetComponent<IteamManager>();
			Item.IteamType = IteamManager.TypeOfIteam.Player;
			TheCube.CurrPlayerPosition = Item;
			ItemIsBelowPlayer(true);
		}
	}

	/// <summary>
	/// Moves one cell in Directon through SetPositionByArr and returns false when the step left the
	/// face, meaning the coordinates wrapped and the plane turned. The Move handlers use the result
	/// to pick an in-face slide or a face change.
	/// </summary>
	private bool Move()
	{
		Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_FIRST_STEP", "FirstStep", Boss.LocalAchievmentsData.FirstStep, true);
		// Runs only while no ProlongationCombo is active. The first step appends "Move" to
		// LastItem, so a tag such as "CoinsMove" still matches Contains("Coins") and the streak
		// survives one step. A second step in a row finds "Move" and clears the tag, which breaks
		// the streak.
		if(ComboCount == 0)
		{

			if(!LastItem.Contains("Move"))
			{
				LastItem += "Move";
				if(!LastItem.Contains("Enemy"))
				{
					HPImg.ComboSliderUI.StartAnimationHandle(0.0f);
				}
			}
			else
			{
				LastItem = string.Empty;
				HPImg.ComboSliderUI.StartAnimationHandle(0.0f);
			}
		}

		bool ButItIsInside = true;

		// The pre-increment stores the raw next coordinate first; SetPositionByArr then writes the
		// wrapped value back into CurPosX and CurPosY.
		switch(Directon)
		{
			case DirectonEnum.Right:
				{
					ButItIsInside = SetPositionByArr(++CurPosX, CurPosY);
					break;
				}

			case DirectonEnum.Left:
				{
					ButItIsInside = SetPositionByArr(--CurPosX, CurPosY);
					break;
				}
			case DirectonEnum.Up:
				{
					ButItIsInside = SetPositionByArr(CurPosX, ++CurPosY);
					break;
				}
			case DirectonEnum.Down:
				{
					ButItIsInside = SetPositionByArr(CurPosX, --CurPosY);
					break;
				}
		}

		// The step count stops growing at the boundary, and the unlock is attempted only after
		// more than 999 steps.
		if(Boss.LocalAchievmentsData.StepByStep < TheBoss.IncrementBoundaryAchievment)
		{
			Boss.LocalIncrementAnAchievment("StepByStep", 1);
			if(Boss.LocalAchievmentsData.StepByStep > 999)
			{
				Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_STEP_BY_STEP", "StepByStep", (Boss.LocalAchievmentsData.StepByStep > TheBoss.IncrementBoundaryAchievment), false);
			}
		}

		TheCamera.StartAnimationPursuePlayer(0.1f);

		return ButItIsInside;
	}

	/// <summary>
	/// Up button handler. It hides the cash info and scans the neighbours. Unless a wall blocks Up,
	/// it runs the infection ticks and then acts on the cell above. Any type other than Nothing or
	/// Blocked is stepped onto. A Nothing cell is stepped onto only while inactive; otherwise its
	/// item acts on the player. A Blocked cell does nothing. btn goes on to the rotation calls.
	/// </summary>
	public void MoveUp(GameObject btn)
	{
		if(TheCamera.CashInfo != null)
		{
			TheCamera.CashInfo.StartAnimationHideInfo();
		}
		var CurrItems = Scan.ScanNearestItems();
		// PosiblePath joins the names of blocked checkers, so Contains("Up") means a wall; the
		// call also spends a StepsThroughWalls charge if one exists.
		if(!PosiblePath().Contains("Up"))
		{
			// Infection ticks run for the player and for every infected enemy on each unblocked
			// attempt, even when no step follows.
			CheckInfection();
			foreach(IteamManager IMEnemy in IteamManager.InfectedEnemy)
			{
				IMEnemy.CheckInfection();
			}
			if(CurrItems["Up"].IteamType != IteamManager.TypeOfIteam.Nothing && CurrItems["Up"].IteamType != IteamManager.TypeOfIteam.Blocked)
			{

				// The old tile stops counting as under the player before the position changes.
				ItemIsBelowPlayer(false);

				// On InfectedСage levels the tile being left is turned from Nothing into Blocked.
				if(Boss.LevelInfo.InfectedСage)
					InfectItemBelow();

				LastMovement = "Up";

				// With Capacitor in slot 1 a step has a 25% chance to give one energy instead of
				// costing one; from 10 energy the step leaves 11 or 9.
				if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Capacitor && UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f)
					HPImg.Energy.text = (++Energy).ToString();
				else
					HPImg.Energy.text = (--Energy).ToString();

				MovementsCounter++;

				UpdateStats();
				Directon = DirectonEnum.Up;
				// An in-face step slides the horizontal plane; a face change starts TheCube's
				// vertical rotation and moves the pivots to the new position.
				if(Move())
					HorizonRotateManager.StartRotateHorizontPlane(true, btn);
				else
				{
					TheCube.StartVerticalRotate(true, btn);
					SetPositionRotationObj();
				}
			}
			else if(CurrItems["Up"].IteamType == IteamManager.TypeOfIteam.Nothing)
			{
				// Inactive cells, such as those made inactive by LightTread, are walked over
				// exactly like an ordinary step.
				if(CurrItems["Up"].IsInactive)
				{
					ItemIsBelowPlayer(false);

					if(Boss.LevelInfo.InfectedСage)
						InfectItemBelow();

					LastMovement = "Up";

					if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Capacitor && UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f)
						HPImg.Energy.text = (++Energy).ToString();
					else
						HPImg.Energy.text = (--Energy).ToString();

					MovementsCounter++;

					UpdateStats();
					Directon = DirectonEnum.Up;
					if(Move())
						HorizonRotateManager.StartRotateHorizontPlane(true, btn);
					else
					{
						TheCube.StartVerticalRotate(true, btn);
						SetPositionRotationObj();
					}
				}
				else
				{
					// With Chain in slot 0 the item is called with the direction and a count of 3;
					// otherwise it gets the default arguments.
					if(Modificators[0].ModsEffect == IteamManager.ModificatorStruct.Effect.Chain)
					{
						CurrItems["Up"].DoActionWithPlayer(this, false, 3, "Up");
					}
					else
						CurrItems["Up"].DoActionWithPlayer(this);
				}
			}
		}
	}

	/// <summary>
	/// Same flow as MoveUp for the Down direction; false is passed to the plane and cube rotations
	/// for the opposite turn.
	/// </summary>
	public void MoveDown(GameObject btn)
	{
		if(TheCamera.CashInfo != null)
		{
			TheCamera.CashInfo.StartAnimationHideInfo();
		}
		var CurrItems = Scan.ScanNearestItems();
		if(!PosiblePath().Contains("Down"))
		{
			CheckInfection();
			foreach(IteamManager IMEnemy in IteamManager.InfectedEnemy)
			{
				IMEnemy.CheckInfection();
			}
			if(CurrItems["Down"].IteamType != IteamManager.TypeOfIteam.Nothing && CurrItems["Down"].IteamType != IteamManager.TypeOfIteam.Blocked)
			{

				ItemIsBelowPlayer(false);

				if(Boss.LevelInfo.InfectedСage)
					InfectItemBelow();

				LastMovement = "Down";

				if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Capacitor && UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f)
					HPImg.Energy.text = (++Energy).ToString();
				else
					HPImg.Energy.text = (--Energy).ToString();

				MovementsCounter++;

				UpdateStats();
				Directon = DirectonEnum.Down;
				if(Move())
					HorizonRotateManager.StartRotateHorizontPlane(false, btn);
				else
				{
					TheCube.StartVerticalRotate(false, btn);
					SetPositionRotationObj();
				}
			}
			else if(CurrItems["Down"].IteamType == IteamManager.TypeOfIteam.Nothing)
			{
				if(CurrItems["Down"].IsInactive)
				{
					ItemIsBelowPlayer(false);

					if(Boss.LevelInfo.InfectedСage)
						InfectItemBelow();

					LastMovement = "Down";

					if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Capacitor && UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f)
						HPImg.Energy.text = (++Energy).ToString();
					else
						HPImg.Energy.text = (--Energy).ToString();

					MovementsCounter++;

					UpdateStats();
					Directon = DirectonEnum.Down;
					if(Move())
						HorizonRotateManager.StartRotateHorizontPlane(false, btn);
					else
					{
						TheCube.StartVerticalRotate(false, btn);
						SetPositionRotationObj();
					}
				}
				else
				{
					if(Modificators[0].ModsEffect == IteamManager.ModificatorStruct.Effect.Chain)
					{
						CurrItems["Down"].DoActionWithPlayer(this, false, 3, "Down");
					}
					else
						CurrItems["Down"].DoActionWithPlayer(this);
				}
			}
		}
	}

	/// <summary>
	/// Same flow as MoveUp for Right, except that it uses the vertical rotation manager. On an edge
	/// crossing it turns the cube's vertical pivot at once and runs EventsAfterChangePlane
	/// directly.
	/// </summary>
	public void MoveRight(GameObject btn)
	{
		if(TheCamera.CashInfo != null)
		{
			TheCamera.CashInfo.StartAnimationHideInfo();
		}
		var CurrItems = Scan.ScanNearestItems();
		if(!PosiblePath().Contains("Right"))
		{
			CheckInfection();
			foreach(IteamManager IMEnemy in IteamManager.InfectedEnemy)
			{
				IMEnemy.CheckInfection();
			}
			if(CurrItems["Right"].IteamType != IteamManager.TypeOfIteam.Nothing && CurrItems["Right"].IteamType != IteamManager.TypeOfIteam.Blocked)
			{

				ItemIsBelowPlayer(false);

				if(Boss.LevelInfo.InfectedСage)
					InfectItemBelow();

				LastMovement = "Right";

				if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Capacitor && UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f)
					HPImg.Energy.text = (++Energy).ToString();
				else
					HPImg.Energy.text = (--Energy).ToString();

				MovementsCounter++;

				UpdateStats();
				Directon = DirectonEnum.Right;
				if(Move())
					VerticalRotateManager.StartRotateVerticalPlane(false, btn);
				else
				{
					// Turns the parent of TheCube.VerticalRotate by -90 degrees about Y in one
					// step, with no animation, to bring the new face round.
					TheCube.VerticalRotate.transform.parent.rotation = Quaternion.Euler(TheCube.VerticalRotate.transform.parent.rotation.eulerAngles - new Vector3(0.0f, 90.0f, 0.0f));
					SetPositionRotationObj();
					EventsAfterChangePlane();
				}
			}
			else if(CurrItems["Right"].IteamType == IteamManager.TypeOfIteam.Nothing)
			{
				if(CurrItems["Right"].IsInactive)
				{
					ItemIsBelowPlayer(false);

					if(Boss.LevelInfo.InfectedСage)
						InfectItemBelow();

					LastMovement = "Right";

					if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Capacitor && UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f)
						HPImg.Energy.text = (++Energy).ToString();
					else
						HPImg.Energy.text = (--Energy).ToString();

					MovementsCounter++;

					UpdateStats();
					Directon = DirectonEnum.Right;
					if(Move())
						VerticalRotateManager.StartRotateVerticalPlane(false, btn);
					else
					{
						TheCube.VerticalRotate.transform.parent.rotation = Quaternion.Euler(TheCube.VerticalRotate.transform.parent.rotation.eulerAngles - new Vector3(0.0f, 90.0f, 0.0f));
						SetPositionRotationObj();
						EventsAfterChangePlane();
					}
				}
				else
				{
					if(Modificators[0].ModsEffect == IteamManager.ModificatorStruct.Effect.Chain)
					{
						CurrItems["Right"].DoActionWithPlayer(this, false, 3, "Right");
					}
					else
						CurrItems["Right"].DoActionWithPlayer(this);
				}
			}
		}

	}

	/// <summary>
	/// Mirror of MoveRight; the edge crossing turns the pivot +90 degrees about Y and re-aligns the
	/// pivots before turning.
	/// </summary>
	public void MoveLeft(GameObject btn)
	{
		if(TheCamera.CashInfo != null)
		{
			TheCamera.CashInfo.StartAnimationHideInfo();
		}
		var CurrItems = Scan.ScanNearestItems();
		if(!PosiblePath().Contains("Left"))
		{
			CheckInfection();
			foreach(IteamManager IMEnemy in IteamManager.InfectedEnemy)
			{
				IMEnemy.CheckInfection();
			}
			if(CurrItems["Left"].IteamType != IteamManager.TypeOfIteam.Nothing && CurrItems["Left"].IteamType != IteamManager.TypeOfIteam.Blocked)
			{

				ItemIsBelowPlayer(false);

				if(Boss.LevelInfo.InfectedСage)
					InfectItemBelow();

				LastMovement = "Left";

				if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Capacitor && UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f)
					HPImg.Energy.text = (++Energy).ToString();
				else
					HPImg.Energy.text = (--Energy).ToString();

				MovementsCounter++;

				UpdateStats();
				Directon = DirectonEnum.Left;
				if(Move())
					VerticalRotateManager.StartRotateVerticalPlane(true, btn);
				else
				{
					SetPositionRotationObj();
					TheCube.VerticalRotate.transform.parent.rotation = Quaternion.Euler(TheCube.VerticalRotate.transform.parent.rotation.eulerAngles + new Vector3(0.0f, 90.0f, 0.0f));
					EventsAfterChangePlane();
				}
			}
			else if(CurrItems["Left"].IteamType == IteamManager.TypeOfIteam.Nothing)
			{
				if(CurrItems["Left"].IsInactive)
				{
					ItemIsBelowPlayer(false);

					if(Boss.LevelInfo.InfectedСage)
						InfectItemBelow();

					LastMovement = "Left";

					if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Capacitor && UnityEngine.Random.Range(0.0f, 1.0f) < 0.25f)
						HPImg.Energy.text = (++Energy).ToString();
					else
						HPImg.Energy.text = (--Energy).ToString();

					MovementsCounter++;

					UpdateStats();
					Directon = DirectonEnum.Left;
					if(Move())
						VerticalRotateManager.StartRotateVerticalPlane(true, btn);
					else
					{
						SetPositionRotationObj();
						TheCube.VerticalRotate.transform.parent.rotation = Quaternion.Euler(TheCube.VerticalRotate.transform.parent.rotation.eulerAngles + new Vector3(0.0f, 90.0f, 0.0f));
						EventsAfterChangePlane();
					}
				}
				else
				{
					if(Modificators[0].ModsEffect == IteamManager.ModificatorStruct.Effect.Chain)
					{
						CurrItems["Left"].DoActionWithPlayer(this, false, 3, "Left");
					}
					else
						CurrItems["Left"].DoActionWithPlayer(this);
				}
			}
		}

	}

	/// <summary>
	/// Work after a move, in order: re-orient the items, recheck walls, let the item underfoot act,
	/// refresh the button states, mark the tile, move the enemies, check energy, rescan, then tick
	/// the abilities. The energy check comes after the enemies move, and ability counters tick once
	/// per call.
	/// </summary>
	public void EventsAfterChangePlane()
	{
		TheCube.CorrectOrientationsOfIteams();
		TheCube.CheckAllWalls();
		// Non-portal items under the player act first and portals second, so a portal runs only
		// after any pickup on the same tile.
		LookToDown();
		LookToDown(true);
		HPImg.OffForbiddenButton(PosiblePath());
		ItemIsBelowPlayer(true);
		TheCube.EnemyMoving();
		// Running out of energy goes through PlayerHasBeenKilled, where a Reserve modificator can
		// trade health for survival.
		if(Energy < 1)
		{
			PlayerHasBeenKilled();
		}
		Scan.ScanAfterMove();
		DecrementAbilitiesCounters();
	}

	/// <summary>
	/// Coroutine started by a Copy enemy hit. After 0.3 seconds it shows the extra damage and
	/// spawns the shared AOE effect with the child at index 6 enabled.
	/// </summary>
	public IEnumerator CopyHit(int hit)
	{
		yield return new WaitForSeconds(0.3f);
		PopUp.PopUpIMG("-" + hit, Color.red, transform);
		GameObject AOEEffect = Instantiate(PrefabFXAOEAnd2, transform.position, transform.rotation) as GameObject;
		AOEEffect.transform.Translate(Vector3.up * 3);
		Transform[] necessaryObj = AOEEffect.GetComponentsInChildren<Transform>(true);
		necessaryObj[6].gameObject.SetActive(true);
	}

	/// <summary>
	/// One infection tick. The count drops by one. It is cleared when the source enemy is gone or
	/// its IteamType is no longer Nothing. While positive, one timer mesh is hidden and the enemy's
	/// hit repeats. With DontCheckMobEffect the repeat cannot re-infect. From 4: counts 3, 2 and 1
	/// each hit once, hiding meshes 2, 1 and 0, and at 0 the effect is destroyed.
	/// </summary>
	public void CheckInfection()
	{
		if(Infection > 0)
			Infection--;
		if(InfectionMob == null)
			Infection = 0;
		if(InfectionMob != null)
		{
			if(InfectionMob.IteamType != IteamManager.TypeOfIteam.Nothing)
				Infection = 0;
		}
		if(Infection > 0)
		{
			var MyMeashrenderers = InfectEffect.GetComponentsInChildren<MeshRenderer>(true);
			if(Infection > 0)
				{
					MyMeashrenderers[Infection -1].gameObject.SetActive(false);
				}
			HitFromMob(InfectionMob.Enemy.Level, InfectionMob.Enemy.Atack, InfectionMob.Enemy.Experience, InfectionMob, false, true);
		}
		else if(Infection == 0)
		{
			InfectionMob = null;
			DestroyImmediate(InfectEffect);
		}
	}

	/// <summary>
	/// Applies one enemy hit and, when the enemy's health is below 1, its death. index = enemy
	/// level - player level + 1000 centres the multiplier table on equal levels. Damage is atk +
	/// round(atk * mult / 2), minus a quarter of total defence, then divided by 4. For example atk
	/// 40 with mult 0.5 gives 50; Def 20 takes off 5, leaving 45; 45 / 4 rounds to 11.
	/// </summary>
	public void HitFromMob(int lvl, int atk, int exp, IteamManager man, bool WithoutHit = false, bool DontCheckMobEffect = false)
	{
		int index = lvl - PlayersLevel + 1000;

		float[] ArrMultipliers = Boss.CreateArrDmgMod();
		int Damage = atk + Mathf.RoundToInt( (atk * ArrMultipliers[index]) / 2 );


		float DefModificatorEffect = 1;
		float BonusDodge = 0;

		float PiercerDefModificator = 1;

		// Bias scales defence by MaxHP / HealthPoints, capped at 5, so 25 of 100 health gives 4x
		// defence.
		if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Bias)
		{
			DefModificatorEffect = (float)MaxHP / HealthPoints;
			if(DefModificatorEffect > 5)
				DefModificatorEffect = 5;
		}

		// Cumulative adds Combo / 10 to the defence factor and Combo / 100 to dodge chance.
		if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Cumulative)
		{
			DefModificatorEffect += Combo / 10f;
			BonusDodge += Combo / 100f;
		}

		// DoS gives a 50% chance to zero the base damage before defence is subtracted.
		if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.DoS)
			if(UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f)
				Damage = 0;

		// Piercer enemies halve the player's Def term (not the flat increments) and enable child 8
		// of the AOE effect.
		if(man.Enemy.Effect == IteamManager.EnemyStruct.EnemyEffect.Piercer)
		{
			PiercerDefModificator = 0.5f;
			GameObject AOEEffect = Instantiate(PrefabFXAOEAnd2, transform.position, transform.rotation) as GameObject;
			AOEEffect.transform.Translate(Vector3.up * 3);
			Transform[] necessaryObj = AOEEffect.GetComponentsInChildren<Transform>(true);
			necessaryObj[8].gameObject.SetActive(true);
		}

		Damage = Damage - Mathf.RoundToInt( (Def * PiercerDefModificator * DefModificatorEffect + IncrementDef + Modificators[0].DefInc + Modificators[1].DefInc) * 0.25f);
		Damage = Mathf.RoundToInt(Damage / 4f);

		// WithoutHit zeroes damage, but the combo reset, death checks and enemy death handling
		// below still run.
		if(WithoutHit)
			Damage = 0;

		// Any enemy contact ends a pickup streak.
		if(LastItem != "Enemy")
		{
			LastItem = "Enemy";
			Combo = 0;
		}

		// Hits that round below 1 skip the dodge roll and every enemy effect.
		if(Damage >= 1)
		{

			if(UnityEngine.Random.Range(0, 1f) < Dodge + Modificators[0].DodgeInc + Modificators[1].DodgeInc + BonusDodge)
			{
				PopUp.PopUpIMG("MISS!", Color.yellow, transform);
				Sound.clip = Boss.AudioManager.Dodge;
				if(Boss.PlaySounds)
					Sound.Play();
			}
			else
			{
				// Leech heals the enemy by 25 to 35 percent of the damage dealt.
				if(man.Enemy.Effect == IteamManager.EnemyStruct.EnemyEffect.Leech)
				{
					int HPLeach = Mathf.RoundToInt(Damage * UnityEngine.Random.Range(0.25f, 0.35f));
					man.Enemy.Health += HPLeach;
					GameObject VampEffect = Instantiate(PrefabFXLeech, man.clone.transform.position, man.clone.transform.rotation) as GameObject;
					VampEffect.transform.Translate(Vector3.up * 3);

					VampEffect.transform.rotation = Quaternion.LookRotation(transform.position - man.clone.transform.position, transform.up);
				}

				// Copy adds 30% to the damage and shows that part again later through CopyHit.
				if(man.Enemy.Effect == IteamManager.EnemyStruct.EnemyEffect.Copy)
				{
					int CopyDamage = Mathf.RoundToInt(Damage * 0.3f);
					Damage += CopyDamage;
					StartCoroutine(CopyHit(CopyDamage));
				}

				// Recharge drains energy equal to the damage as a fraction of effective max
				// health, rounded to one decimal, times 10. 23 damage against 100 max gives 0.23,
				// then 0.2, so 2 energy. A hit larger than the remaining health uses the remaining
				// health instead. Enrage below has not yet scaled this damage.
				if(man.Enemy.Effect == IteamManager.EnemyStruct.EnemyEffect.Recharge)
				{
					GameObject RechargEffect = Instantiate(PrefabFXRecharge, man.clone.transform.position, man.clone.transform.rotation) as GameObject;
					RechargEffect.transform.Translate(Vector3.up * 3);

					RechargEffect.transform.rotation = Quaternion.LookRotation(transform.position - man.clone.transform.position, man.clone.transform.up);
					int HPinLine = Mathf.RoundToInt((float)Math.Round((float)Damage / (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc), 1) * 10);

					if(HealthPoints - Damage < 0)
					{
						HPinLine = Mathf.RoundToInt((float)Math.Round((float)HealthPoints / (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc), 1) * 10);
					}

					Energy -= HPinLine;

				}

				// Enrage multiplies damage by enemy MaxHP / Health, capped at 5; an enemy at 50 of
				// 100 deals double.
				if(man.Enemy.Effect == IteamManager.EnemyStruct.EnemyEffect.Enrage)
				{
					float RageMultiplier = (float)man.Enemy.MaxHP / man.Enemy.Health;
					if(RageMultiplier > 5)
						RageMultiplier = 5;
					if(RageMultiplier > 0)
					{
						Damage = Mathf.RoundToInt(Damage * RageMultiplier);
					}
				}

				// A TSR enemy shows every timer mesh, records itself as the infection source and
				// sets four ticks; the effect is created once and parented to the player.
				if(man.Enemy.Effect == IteamManager.EnemyStruct.EnemyEffect.TSR && !DontCheckMobEffect)
				{
					if(InfectEffect == null)
					{
						InfectEffect = Instantiate(PrefabFXTimer, transform.position, transform.rotation) as GameObject;
						InfectEffect.transform.SetParent(transform);
						InfectEffect.transform.Translate(Vector3.up * 3);
					}
					var MyMeashrenderers = InfectEffect.GetComponentsInChildren<MeshRenderer>(true);
					for(int i = 0; i < MyMeashrenderers.Length; i++)
					{
						MyMeashrenderers[i].gameObject.SetActive(true);
					}
					InfectionMob = man;
					Infection = 4;
				}

				PopUp.PopUpIMG("-" + Damage, Color.red, null);
				HealthPoints -= Damage;

			}
		}
		UpdateStats();
		// A lethal hit consumes NotDieModificator if set and leaves 1 HP; otherwise the death
		// dialog opens.
		if(HealthPoints <= 0)
		{
			if(!NotDieModificator)
			{
				PlayerHasBeenKilled();
			}
			else
			{
				HealthPoints = 1;
				NotDieModificator = false;
				UpdateStats();
			}
		}
		// Enemy death: achievements, removing the enemy, a drop roll, experience, a file-number
		// reveal, a level check and a save.
		if(man.Enemy.Health < 1)
		{
			if(man.Enemy.Level - PlayersLevel > 4)
				Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_LOVE_TO_TAKE_RISKS", "LoveToTakeRisks", Boss.LocalAchievmentsData.LoveToTakeRisks, true);

			if(Boss.LocalAchievmentsData.BetterThanSlasher <= TheBoss.IncrementBoundaryAchievment)
			{
				Boss.LocalIncrementAnAchievment("BetterThanSlasher", Boss.LocalAchievmentsData.BetterThanSlasher >= 10000 ? 0 : 1);
				if(Boss.LocalAchievmentsData.BetterThanSlasher >= 10000)
				{
					Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_BETTER_THAN_SLASHER", "BetterThanSlasher", (Boss.LocalAchievmentsData.BetterThanSlasher > TheBoss.IncrementBoundaryAchievment), false);
				}
			}

			man.Enemy.Infection = 0;

			man.DeleteIteam();

			// One roll is split into back-to-back bands: gold below RateGold, then a modificator,
			// then bytes. The strict lower bounds mean a roll exactly on a boundary drops nothing.
			float DropRoll = UnityEngine.Random.Range(0.0f, 1.0f);

			if(DropRoll < Boss.RateGold)
			{
				man.DropSomeGold(man.Enemy.Level);
			}
			else if(DropRoll < Boss.RateGold + Boss.RateModificator && DropRoll > Boss.RateGold)
				man.DropSomeModificator();

			else if(DropRoll < Boss.RateGold + Boss.RateModificator + Boss.RateBytes && DropRoll > Boss.RateGold + Boss.RateModificator)
				man.DropBytes();

			// Experience uses the same level-difference index into the experience multiplier
			// table.
			float[] ArrMultipliersForExp = Boss.CreateArrExpMod();

			Experience += exp * ArrMultipliersForExp[index];
			UpdateStats();

			// On levels with files, each kill reveals the number of the first file item whose
			// label is still empty.
			if(Boss.LevelInfo.Files == 1)
			{
				IteamManager[] AllFileIteams = TheCube.gameObject.GetComponentsInChildren<IteamManager>();
				for(int i = 0; i < AllFileIteams.Length; i++)
				{
					if(AllFileIteams[i].IteamType == IteamManager.TypeOfIteam.File && AllFileIteams[i].cloneTextFile.GetComponentInChildren<TextMesh>().text == string.Empty)
					{
						AllFileIteams[i].cloneTextFile.GetComponentInChildren<TextMesh>().text = AllFileIteams[i].IteamFileStruct.Number.ToString();
						AllFileIteams[i].IteamFileStruct.ShowNumber = true;
						break;
					}
				}
			}

			CheckLvl();
			Boss.SaveProgress();
		}
	}

	/// <summary>
	/// Tower damage is 10% of MaxHP plus both HealthInc values (IncrementMaxHP is not counted),
	/// with no defence, dodge or NotDieModificator: 100 max health loses 10.
	/// </summary>
	public void HitFromTower()
	{
		HealthPoints -= Mathf.RoundToInt((MaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc) * 0.1f);
		PopUp.PopUpIMG("-" + Mathf.RoundToInt((MaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc) * 0.1f), Color.red, null);
		UpdateStats();
		if(HealthPoints < 1)
		{
			PlayerHasBeenKilled();
			Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_TOWER_DEFENCE", "TowerDefence", Boss.LocalAchievmentsData.TowerDefence, true);
		}
	}

	/// <summary>
	/// Heals up to the effective maximum. MedicCounter counts every call, full or not, and the heal
	/// effect spawns only when health is below max. For max 100, health 90 and hp 25, the else
	/// branch shows +10 and sets 100. Only reaching max through that branch lets Cloud arm
	/// NotDieModificator. Vampire heals leave LastItem unchanged.
	/// </summary>
	public void AddHP(int hp, bool ItIsVampire = false)
	{
		MedicCounter++;

		if(HealthPoints == MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc)
		{
			Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_I_NEED_THIS", "INeedThis", Boss.LocalAchievmentsData.INeedThis, true);
		}
		if(MedicCounter > 49)
		{
			Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_MEDIC", "Medic", Boss.LocalAchievmentsData.Medic, true);
		}
		if(HealthPoints != MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc)
		{
			GameObject HealEffect = Instantiate(PrefabFXHeal, transform.position, transform.rotation) as GameObject;
			HealEffect.transform.Translate(Vector3.up);
		}

		if(HealthPoints + hp < MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc)
		{
			HealthPoints += hp;
			HPImg.StartAnimationShowShortMsg((Boss.Language == SystemLanguage.Russian ? "Здоровье +" : "Health +") + hp);
			PopUp.PopUpIMG("+" +hp, Color.green, null);
		}
		else
		{
			if(MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc - HealthPoints != 0)
			{
				PopUp.PopUpIMG("+" + (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc - HealthPoints), Color.green, null);
			}
			int HealthToAdd = (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc - HealthPoints);
			HealthPoints = MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc;
			HPImg.StartAnimationShowShortMsg((Boss.Language == SystemLanguage.Russian ? "Здоровье +" : "Health +") + HealthToAdd);

			if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Cloud)
			{
				NotDieModificator = true;
			}
		}
		if(LastItem.Contains("EnemyMove"))
		{
			HPImg.ComboSliderUI.StartAnimationHandle(0.0f);
		}

		if(!ItIsVampire)
			LastItem = "HP";

		UpdateStats();
	}

	/// <summary>
	/// Adds bytes. A previous tag containing "Coins" raises Combo and scales the amount. With
	/// ComboRate 0.1 and no modificators, 10 bytes become 11 at Combo 1 and 12 at Combo 2.
	/// CoinsCounter counts the unscaled amount, and the goal progress uses the scaled one.
	/// </summary>
	public void AddCoin(int AmountOfCoins)
	{

		CoinsCounter += AmountOfCoins;

		if(CoinsCounter > 99)
		{
			Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_WE_NEED_MORE_GOLD", "WeNeedMoreGold", Boss.LocalAchievmentsData.WeNeedMoreGold, true);
		}

		string MsgText = (Boss.Language == SystemLanguage.Russian ? "Байты  +" : "Bytes +") + AmountOfCoins;

		if(LastItem.Contains("Coins"))
		{
			Combo++;
			AmountOfCoins = Mathf.RoundToInt(AmountOfCoins * (1 + ((ComboRate + Modificators[0].ComboInc + Modificators[1].ComboInc)/ 2) * Mathf.Pow(2, Combo)));
			MsgText = (Boss.Language == SystemLanguage.Russian ? "Байты  +" : "Bytes +") + AmountOfCoins;
			HPImg.ComboSliderUI.StartAnimationHandle(Combo);
		}
		else
		{
			Combo = 0;
		}

		PopUp.PopUpIMG("+" + AmountOfCoins, Color.yellow, null);

		Coins += AmountOfCoins;
		CheckCondition("coin", AmountOfCoins);
		HPImg.Coins.text = Coins.ToString();
		HPImg.StartAnimationShowShortMsg(MsgText);
		if(LastItem.Contains("Enemy"))
		{
			HPImg.ComboSliderUI.StartAnimationHandle(0.0f);
		}
		LastItem = "Coins";
	}

	/// <summary>
	/// Same streak rules as AddCoin for energy: EnergyItemsCounter takes the base value, and Energy
	/// and the "energy" goal take the scaled one.
	/// </summary>
	public void AddEnergy(int val)
	{

		EnergyItemsCounter += val;

		if(EnergyItemsCounter > 99)
		{
			Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_ENERGY_DRINK", "EnergyDrink", Boss.LocalAchievmentsData.EnergyDrink, true);
		}

		string MsgText = (Boss.Language == SystemLanguage.Russian ? "Энергия +" : "Energy +") + val;

		if(LastItem.Contains("Energy"))
		{
			Combo++;
			val = Mathf.RoundToInt(val * (1 + ((ComboRate + Modificators[0].ComboInc + Modificators[1].ComboInc)/ 2) * Mathf.Pow(2, Combo)));
			MsgText = (Boss.Language == SystemLanguage.Russian ? "Энергия +" : "Energy +") + val;
			HPImg.ComboSliderUI.StartAnimationHandle(Combo);
		}
		else
		{
			Combo = 0;
		}

		PopUp.PopUpIMG("+" + val, Color.yellow, null);

		Energy += val;
		CheckCondition("energy", val);
		UpdateStats();
		HPImg.StartAnimationShowShortMsg(MsgText);

		if(LastItem.Contains("EnemyMove"))
		{
			HPImg.ComboSliderUI.StartAnimationHandle(0.0f);
		}

		LastItem = "Energy";
	}

	/// <summary>
	/// Files must be activated in order 1..AmountOfFiles. The last correct file completes the goal.
	/// It sets the key count to the target, records CurrLine + 1 in Keys, refreshes the portals,
	/// deletes every file item and returns before LastItem is set. A wrong file resets the order to
	/// 1 and rebuilds every file item.
	/// </summary>
	public void ActivetedFile(int number)
	{
		if(number == NumberOfFile)
		{
			TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.Use);
			PopUp.PopUpIMG("OK", Color.blue, null);
			if(NumberOfFile == Boss.LevelInfo.AmountOfFiles)
			{
				if(Boss.LocalAchievmentsData.ILoveData < TheBoss.IncrementBoundaryAchievment)
				{
					Boss.LocalIncrementAnAchievment("ILoveData", NumberOfFile);
					if(Boss.LocalAchievmentsData.ILoveData > 49)
					{
						Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_I_LOVE_DATA", "ILoveData", (Boss.LocalAchievmentsData.ILoveData > TheBoss.IncrementBoundaryAchievment), false);
					}
				}

				HPImg.ShowMissionText(Boss.LevelInfo.MsgEvent[Boss.Language == SystemLanguage.Russian ? 0 : 1]);
				// Sets progress straight to the goal count so any later CheckCondition call finds
				// nothing left to count.
				AmountOfGetedKeys = int.Parse(Boss.LevelInfo.Condition[1]);
				HPImg.FPSText.text = Boss.Language == SystemLanguage.Russian ? "Порт активирован" : "Port is activated";
				Keys.Add(Boss.CurrLine + 1);
				TheCube.UpdatePortals();
				IteamManager[] TheFileIteams = TheCube.gameObject.GetComponentsInChildren<IteamManager>();
				for(int i = 0; i < TheFileIteams.Length; i++)
				{
					if(TheFileIteams[i].IteamType == IteamManager.TypeOfIteam.File)
					{
						TheFileIteams[i].DeleteIteam();
					}
				}
				return;
			}
			else
			{
				// The post-increment shows the number just activated and then expects the next;
				// with target 3, activating 1 shows 1/3 and NumberOfFile becomes 2.
				HPImg.FPSText.text = Boss.LevelInfo.Condition[Boss.Language == SystemLanguage.Russian ? 2 : 3] + NumberOfFile++ + "/" + Boss.LevelInfo.Condition[1];
			}
		}
		else
		{
			TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.Error);
			IncorrectFilesCount++;
			Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_I_DONT_KNOW_HOW_TO_COUNT", "IDontKnowHowToCount", Boss.LocalAchievmentsData.IDontKnowHowToCount, true);

			PopUp.PopUpIMG("FAIL", Color.red, null);
			HPImg.FPSText.text = Boss.LevelInfo.Condition[Boss.Language == SystemLanguage.Russian ? 2 : 3] + 0 + "/" + Boss.LevelInfo.Condition[1];
			HPImg.StartAnimationShowShortMsg(Boss.Language == SystemLanguage.Russian ? "Неверный порядок активации" : "Incorrect activation order");
			NumberOfFile = 1;
			IteamManager[] TheFileIteams = TheCube.gameObject.GetComponentsInChildren<IteamManager>();
			for(int i = 0; i < TheFileIteams.Length; i++)
			{
				if(TheFileIteams[i].IteamType == IteamManager.TypeOfIteam.File)
				{
					// Each file item loses its label and is rebuilt as a fresh File, with the
					// level's Walls setting passed in.
					DestroyImmediate(TheFileIteams[i].cloneTextFile);
					TheFileIteams[i].DeleteIteam();
					TheFileIteams[i].IteamType = IteamManager.TypeOfIteam.File;
					TheFileIteams[i].SetIteamByIteamType(Boss.LevelInfo.Walls == 1);
				}
			}
		}
		if(LastItem.Contains("EnemyMove"))
		{
			HPImg.ComboSliderUI.StartAnimationHandle(0.0f);
		}
		LastItem = "File";
	}

	/// <summary>
	/// Applies one of six outcomes at random: full health, +8 bytes, +50% energy, gold, half health
	/// or -10% energy. Good outcomes add to RandomCounter and bad ones reset it. On lines at or
	/// past PathOfSamureTotatlLevel the roll starts at 1, so +8 bytes cannot occur there.
	/// </summary>
	public void RandomEffect()
	{
		if(Boss.LocalAchievmentsData.RiskMyAlterEgo < TheBoss.IncrementBoundaryAchievment)
		{
			Boss.LocalIncrementAnAchievment("RiskMyAlterEgo", 1);
			if(Boss.LocalAchievmentsData.RiskMyAlterEgo > 99)
			{
				Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_RISK_MY_ALTER_EGO", "RiskMyAlterEgo", (Boss.LocalAchievmentsData.RiskMyAlterEgo > TheBoss.IncrementBoundaryAchievment), false);
			}
		}

		int StartRND = TheBoss.MyInstance.CurrLine >= TheBoss.PathOfSamureTotatlLevel ? 1 : 0;

		// Random.Range with ints excludes the upper bound, giving 0..5 or 1..5.
		int RND = UnityEngine.Random.Range(StartRND, 6);
		switch(RND)
		{
			case 1:
			HealthPoints = MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc;
			HPImg.Value.text = HealthPoints + "/" + (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc).ToString();
			HPImg.StartAnimationShowShortMsg(Boss.Language == SystemLanguage.Russian ? "Максимальное здоровье" : "Full health");
			UpdateStats();
			RandomCounter++;
			break;

			case 0:
			Coins += 8;
			HPImg.StartAnimationShowShortMsg(Boss.Language == SystemLanguage.Russian ? "+8 байт" : "+8 bytes");
			UpdateStats();
			RandomCounter++;
			break;

			case 2:
			Energy = Mathf.RoundToInt(Energy * 1.5f);
			HPImg.StartAnimationShowShortMsg(Boss.Language == SystemLanguage.Russian ? "+50% энергии" : "+50% energy");
			UpdateStats();
			RandomCounter++;
			break;

			case 3:
			// Gold is five times the value in row 7 of StrGrid at column MinLvlOnLevel + 1.
			int AmountOfGold = int.Parse(TheBoss.MyInstance.StrGrid[7, TheBoss.MyInstance.MinLvlOnLevel + 1]) * 5;
			Gold += AmountOfGold;
			HPImg.StartAnimationShowShortMsg(Boss.Language == SystemLanguage.Russian ? "Кредиты +" + AmountOfGold: "Credits +" + AmountOfGold);
			UpdateStats();
			RandomCounter++;
			break;

			case 4:
			// Integer halving rounds down: 7 health becomes 3.
			HealthPoints = HealthPoints / 2;
			HPImg.StartAnimationShowShortMsg(Boss.Language == SystemLanguage.Russian ? "Понижение здоровья" : "Half health");
			UpdateStats();
			RandomCounter = 0;
			break;

			case 5:
			// Removes a tenth of energy with rounding: 30 becomes 27.
			Energy = Mathf.RoundToInt(Energy - (Energy * 0.1f));
			HPImg.StartAnimationShowShortMsg(Boss.Language == SystemLanguage.Russian ? "-10% энергии" : "-10% energy");
			UpdateStats();
			RandomCounter = 0;
			break;

			case 6:
			break;

			case 7:
			break;

			case 8:
			break;

		}
		if(LastItem.Contains("EnemyMove"))
		{
			HPImg.ComboSliderUI.StartAnimationHandle(0.0f);
		}

		LastItem = "Random";

		if(RandomCounter == 3)
			Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_LUCKY_YOU", "LuckyYou", Boss.LocalAchievmentsData.LuckyYou, true);
	}

	/// <summary>
	/// Called on any death. With Reserve in slot 1, no energy and health left, the run continues.
	/// Instead, 5% of MaxHP is taken and energy is set to 0, so each later move with no energy
	/// takes 5 health from 100. If that empties health, the recursive call fails the health guard
	/// and takes the real death path. That path opens the death dialog with a reason and revival
	/// buttons.
	/// </summary>
	public void PlayerHasBeenKilled(string DieReason = "", bool RestartButton = false, string recomenadation = "", string DieReasonForAnalitic = "")
	{
		if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Reserve && Energy < 1 && HealthPoints > 0)
		{
			int HPTax = Mathf.RoundToInt(MaxHP * 0.05f);
			HealthPoints -= HPTax;
			Energy = 0;
			if(HealthPoints < 1)
			{
				HealthPoints = 0;
				PlayerHasBeenKilled();
			}
			UpdateStats();
		}
		else
		{
			if(InfectEffect != null)
			{
				DestroyImmediate(InfectEffect);
				Infection = 0;
			}

			if(Boss.LocalAchievmentsData.NotAgain < TheBoss.IncrementBoundaryAchievment)
			{
				Boss.LocalIncrementAnAchievment("NotAgain", 1);
				if(Boss.LocalAchievmentsData.NotAgain > 9)
				{
					Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_NOT_AGAIN", "NotAgain", (Boss.LocalAchievmentsData.NotAgain > TheBoss.IncrementBoundaryAchievment), false);
				}
			}

			if(Boss.LocalAchievmentsData.Suicide < TheBoss.IncrementBoundaryAchievment)
			{
				Boss.LocalIncrementAnAchievment("Suicide", 1);
				if(Boss.LocalAchievmentsData.Suicide > 99)
				{
					Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_SUICIDE", "Suicide", (Boss.LocalAchievmentsData.Suicide > TheBoss.IncrementBoundaryAchievment), false);
				}
			}

			DeathCount++;

			Sound.clip = Boss.AudioManager.HeroDeath;
			if(Boss.PlaySounds)
				Sound.Play();

			Rebirth++;
			// Rebirth grows before the cost lookup, so each death reads the next StrGrid row 17
			// price; Backup halves it, and RebirthPlayer reads the same index without changing it.
			int CostReanimation = int.Parse(Boss.StrGrid[17, Rebirth + 1]);
			if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Backup)
				CostReanimation = Mathf.RoundToInt(CostReanimation / 2f);
			HPImg.Value.text = HealthPoints.ToString();
			HPImg.DialogWindow.SetActive(true);
			HPImg.ButtonOpenMainMenu.SetActive(false);
			HPImg.ButtonsControll.SetActive(false);

			// Without a caller reason the text comes from the cause: health below 1 is checked
			// before energy below 1. With a caller reason, the analytics reason is whatever the
			// caller passed.
			if(DieReason == string.Empty)
			{
				if(HealthPoints < 1)
				{
					DieReasonForAnalitic = "Low Health";
					string[] DieRec = {
						"Попробуйте сначала или выберите предыдущий уровень",
						"Вы можете стать сильнее в глобальной сети",
						"Не забывайте следить за уровнем здоровья"
					};

					string[] DieRec2 = {
						"Try again or select the previous level",
						"You can become stronger in the global network",
						"Don't forget to monitor your health level"
					};

					HPImg.DieReason.text = Boss.Language == SystemLanguage.Russian ? "У вас закончилось здоровье" : "You have no more health";
					HPImg.DieRecomendation.text = Boss.Language == SystemLanguage.Russian ? DieRec[UnityEngine.Random.Range(0, DieRec.Length)] : DieRec2[UnityEngine.Random.Range(0, DieRec2.Length)];
					if(Boss.CurrLine >= TheBoss.PathOfSamureTotatlLevel)
						RestartButton = true;
				}
				else if(Energy < 1)
				{
					DieReasonForAnalitic = "Low energy";
					string[] DieRec = {
						"Не забывайте следить за уровнем энергии",
						"Используйте комбо для того, чтобы собрать больше энергии",
						"Старайтесь собрать всю доступную энергию"
					};

					string[] DieRec2 = {
						"Don't forget to monitor the level of health",
						"Use combo to collect more energy",
						"Try to collect all the available energy"
					};

					HPImg.DieReason.text = Boss.Language == SystemLanguage.Russian ? "У вас закончилась энергия" : "You have no more energy";
					HPImg.DieRecomendation.text = Boss.Language == SystemLanguage.Russian ? DieRec[UnityEngine.Random.Range(0, DieRec.Length)] : DieRec2[UnityEngine.Random.Range(0, DieRec2.Length)];
					if(Boss.CurrLine >= TheBoss.PathOfSamureTotatlLevel)
						RestartButton = true;

					TheBoss.MyInstance.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_WASTED", "Wasted", TheBoss.MyInstance.LocalAchievmentsData.Wasted, true);
				}
			}
			else
			{
				HPImg.DieReason.text = DieReason;
				HPImg.DieRecomendation.text =  recomenadation;
			}

			// Shows either the revive button or the restart button; the images under the restart
			// button's parent are set fully opaque or half transparent to match.
			if(!RestartButton)
			{
				HPImg.RebirthButton.SetActive(true);
				HPImg.RestartButtonWhenPlayerDie.SetActive(false);
				HPImg.ButtonBackLevel.SetActive(false);
				HPImg.ButtonsText.text = CostReanimation + (Boss.Language == SystemLanguage.Russian ?" байт" : " bytes");
				Image[] Items = HPImg.RestartButtonWhenPlayerDie.transform.parent.GetComponentsInChildren<Image>(true);
				for(int i = 0; i < Items.Length; i++)
				{
					Color col = Items[i].color;
					col.a = 1f;
					Items[i].color = col;
				}

			}
			else
			{
				HPImg.RebirthButton.SetActive(false);
				HPImg.RestartButtonWhenPlayerDie.SetActive(true);
				HPImg.ButtonBackLevel.SetActive(false);
				HPImg.ButtonsText.text = CostReanimation + (Boss.Language == SystemLanguage.Russian ?" байт" : " bytes");
				Image[] Items = HPImg.RestartButtonWhenPlayerDie.transform.parent.GetComponentsInChildren<Image>(true);
				for(int i = 0; i < Items.Length; i++)
				{
					Color col = Items[i].color;
					col.a = 0.5f;
					Items[i].color = col;
				}
			}

			if(TheBoss.MyInstance.AnaliticPermission == 1)
			{
				GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusFail, "Fail on " + Boss.CurrLine + " cube", "Level " + Boss.TotalLVL, DieReasonForAnalitic, (int)(Time.time - Boss.BeginLevelTime));
			}

			// An unaffordable revival dims the buttons again even after the opaque branch and adds
			// to the per-level death counter.
			if(CostReanimation > Coins)
			{
				Image[] Items = HPImg.RestartButtonWhenPlayerDie.transform.parent.GetComponentsInChildren<Image>(true);
				for(int i = 0; i < Items.Length; i++)
				{
					Color col = Items[i].color;
					col.a = 0.5f;
					Items[i].color = col;
				}
				HPImg.ButtonsText.text = CostReanimation + (Boss.Language == SystemLanguage.Russian ?" байт" : " bytes");
				DieOnTheSameLevelCounter[1]++;
				if(DieOnTheSameLevelCounter[1] == 5)
					Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_AAAA", "AAAA", Boss.LocalAchievmentsData.AAAA, true);
			}
			// Runs last, so on lines at or past PathOfSamureTotatlLevel the revive button wins
			// over the restart choice made above.
			if(TheBoss.MyInstance.CurrLine >= TheBoss.PathOfSamureTotatlLevel)
			{
				HPImg.RebirthButton.SetActive(true);
				HPImg.RestartButtonWhenPlayerDie.SetActive(false);
				HPImg.ButtonBackLevel.SetActive(false);
				HPImg.ButtonsText.text = CostReanimation + (Boss.Language == SystemLanguage.Russian ?" байт" : " bytes");
			}

		}
	}

	/// <summary>
	/// Counts progress for the level goal. Condition[0] names the goal type and Condition[1] holds
	/// the target count as a string. Condition[2] and [3] hold the Russian and English labels.
	/// Progress grows only below the target and may overshoot: with 8 of 10, +5 gives 13. On levels
	/// without files, reaching the target activates the port, except for portal and transistor
	/// goals, which only change the text.
	/// </summary>
	public void CheckCondition(string TypeCondition, int val = 1)
	{
		if(TypeCondition == Boss.LevelInfo.Condition[0])
		{
			if(AmountOfGetedKeys < int.Parse(Boss.LevelInfo.Condition[1]))
			{
				AmountOfGetedKeys += val;
				HPImg.FPSText.text = Boss.LevelInfo.Condition[Boss.Language == SystemLanguage.Russian ? 2 : 3] + AmountOfGetedKeys + "/" + Boss.LevelInfo.Condition[1];
				if(AmountOfGetedKeys >= int.Parse(Boss.LevelInfo.Condition[1]) && Boss.LevelInfo.Files == 0)
				{
					if(TypeCondition != "portal" && TypeCondition != "transistor")
					{
						// Bonus experience, a fifth of StrGrid row 3 for the next level, is given
						// only when saved Progress equals TotalLVL.
						if(Boss.ProgressInfo.GetNumber("Progress") == Boss.TotalLVL)
						{
							Experience += (int.Parse(Boss.StrGrid[3, PlayersLevel + 1])) / 5f;
							UpdateStats();
							CheckLvl();
						}
						Boss.SoundSource.clip = Boss.AudioManager.MissionComplete;
						if(Boss.PlaySounds)
							Boss.SoundSource.Play();
						HPImg.FPSText.text = Boss.Language == SystemLanguage.Russian ? "Порт активирован" : "Port is activated";
						Keys.Add(Boss.CurrLine + 1);
						TheCube.UpdatePortals();
					}
					else
						HPImg.FPSText.text = Boss.Language == SystemLanguage.Russian ? "Порт активирован" : "Port is activated";
				}
			}
		}
	}

	/// <summary>
	/// Scans level thresholds from the current level's index. The first threshold that Experience
	/// meets, while the player is alive, sets PlayersLevel to index + 2, opens the stat window and
	/// returns. At level 3 with threshold arr[2] = 400 and 500 experience, the player becomes level
	/// 4. With increasing thresholds this is one level per call.
	/// </summary>
	public bool CheckLvl()
	{
		bool WasUP = false;
		int[] LVLarr = Boss.CreateArrExpLvl();

		for(int i = PlayersLevel - 1; i < LVLarr.Length ; i++)
		{
			if(Experience >= LVLarr[i] && HealthPoints > 0)
			{
				WasUP = true;
				PlayersLevel = i + 2;
				if(PlayersLevel == 100)
					Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_MUNCHKIN", "Munchkin", Boss.LocalAchievmentsData.Munchkin, true);
				UpdateStats();
				TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.LevelUpUI);
				HPImg.OpenModificateWindow(MaxHP, Def, Atack);
				return WasUP;
			}
		}
		return WasUP;
	}

	/// <summary>
	/// Spends the level-up points PTSarr[PlayersLevel - 2] on attack (0), defence (1) or max health
	/// (2). It saves and closes the window. Controls come back only if neither the completion panel
	/// nor the death dialog is showing.
	/// </summary>
	public void Modificate(int stat) ////0 = sila; 1 = def; 2 = hp;
	{
		int[] PTSarr = Boss.CreatePTSArrForPlayer();
		if(stat == 0)
			{
				Atack += PTSarr[PlayersLevel - 2];
				if(Atack > 9000)
					TheBoss.MyInstance.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_ITS_OVER_9000", "ItsOVER9000", TheBoss.MyInstance.LocalAchievmentsData.ItsOVER9000, true);
			}
		if(stat == 1)
			Def += PTSarr[PlayersLevel - 2];
		if(stat == 2)
			MaxHP += PTSarr[PlayersLevel - 2];

		if(MaxHP> 99 || Def> 99 ||Atack > 99)
			Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_POWER_UP", "PowerUp", Boss.LocalAchievmentsData.PowerUp, true);

		Boss.SaveProgress();
		HPImg.PanelModificate.SetActive(false);
		if(!HPImg.PanelComplete.gameObject.activeSelf && !HPImg.DialogWindow.activeSelf)
			HPImg.ButtonsControll.SetActive(true);
		HPImg.PanelComplete.LevelUP = false;
		UpdateStats();
	}

	/// <summary>
	/// Writes all stats to the HUD. Health warns at one fifth of effective max or below, and energy
	/// warns at 5 or below. The experience bar shows progress from the previous threshold to the
	/// current one: with thresholds 100 and 250 and 175 experience, the span is 150 and the bar
	/// 0.5. At level 1 both indices read arr[0], the equal check gives a base of 0, and progress is
	/// Experience / arr[0].
	/// </summary>
	public void UpdateStats()
	{
		HPImg.Value.text = HealthPoints.ToString() + "/" + (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc);
		ChekWarningsText(HPImg.Value, HealthPoints, (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc) / 5f);

		HPImg.Energy.text = Energy.ToString();
		ChekWarningsText(HPImg.Energy, Energy, 5);
		HPImg.Coins.text = Coins.ToString();
		HPImg.Level.text = PlayersLevel.ToString() + "Lvl";
		HPImg.HpBar.value = (float)HealthPoints / (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc);
		ChekWarningsBar(HPImg.HpBar.fillRect.gameObject.GetComponent<Image>(), HealthPoints, (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc) / 5f);

		int[] arr = Boss.CreateArrExpLvl();

		float MinExpForLvl = arr[PlayersLevel - 1] - ((arr[PlayersLevel - 2 < 0 ? PlayersLevel - 1 : PlayersLevel - 2] == arr[PlayersLevel - 1]) ? 0 : (arr[PlayersLevel - 2]));
		float ExpProgress = (Experience - ((arr[PlayersLevel - 2 < 0 ? PlayersLevel - 1 : PlayersLevel - 2] == arr[PlayersLevel - 1]) ? 0 : (arr[PlayersLevel - 2]))) / MinExpForLvl;
		HPImg.ExpBar.value = ExpProgress;
		HPImg.Gold.text = Gold.ToString();

		HPImg.InfoPlayer.UpdateInfo(this);
	}

	/// <summary>
	/// Starts the warning animation when the value is at or below the boundary and Keep is false;
	/// Keep is cleared once the value rises above it.
	/// </summary>
	public void ChekWarningsText(Text textScript, float val, float boundary)
	{
		if(val <= boundary && !textScript.gameObject.GetComponent<WarningAnimationUI>().Keep)
		{
			textScript.gameObject.GetComponent<WarningAnimationUI>().StartAnimationWarning();
		}
		else if(val > boundary)
			textScript.gameObject.GetComponent<WarningAnimationUI>().Keep = false;
	}

	/// <summary>
	/// Same warning rule as ChekWarningsText, for the health bar's fill image.
	/// </summary>
	public void ChekWarningsBar(Image img, float val, float boundary)
	{
		if(val <= boundary && !img.gameObject.GetComponent<WarningAnimationUI>().Keep)
		{
			img.gameObject.GetComponent<WarningAnimationUI>().StartAnimationWarningImg();
		}
		else if(val > boundary)
			img.gameObject.GetComponent<WarningAnimationUI>().Keep = false;
	}

	/// <summary>
	/// Moves the player to a cell and returns false if the cell was outside the face. Crossing the
	/// x edge turns the player's parent 90 degrees about Y and slows the camera follow to 0.4;
	/// crossing the y edge only restarts the camera follow.
	/// </summary>
	public bool SetPositionByArr(int _x, int _y)
	{
		bool ButItIsInside = true;
		if(_x >= TheCube.CubeSize.x || _x < 0 || _y >= TheCube.CubeSize.y || _y < 0)
		{
			if(_x < 0)
			{
				HorizontRotateWorkPlane(true);
				TheCamera.StartAnimationPursuePlayer(0.4f);
			}
			if(_x >= TheCube.CubeSize.x)
			{
				HorizontRotateWorkPlane(false);
				TheCamera.StartAnimationPursuePlayer(0.4f);
			}
			if(_y < 0)
			{
				TheCamera.StopCoroutine("PursuePlayer");
				TheCamera.StartAnimationPursuePlayer(0.1f);
			}
			if(_y >= TheCube.CubeSize.y)
			{
				TheCamera.StopCoroutine("PursuePlayer");
				TheCamera.StartAnimationPursuePlayer(0.1f);
			}
			ButItIsInside = false;
		}
		// Adding the side length before the modulo wraps one step past either edge: on a side of
		// 4, -1 becomes 3 and 4 becomes 0. The stored coordinates are the wrapped ones.
		_x = (_x + (int)Mathf.Sqrt(Positions.Length)) % (int)Mathf.Sqrt(Positions.Length);
		CurPosX = _x;
		_y = (_y + (int)Mathf.Sqrt(Positions.Length)) % (int)Mathf.Sqrt(Positions.Length);
		CurPosY = _y;
		transform.localPosition = Positions[_y, _x];
		return ButItIsInside;
	}

	/// <summary>
	/// Turns the player's parent 90 degrees about Y, positive when clockwise is true, by adding to
	/// its Euler angles.
	/// </summary>
	public void HorizontRotateWorkPlane(bool clockwise)
	{
		if(clockwise)
			transform.parent.rotation = Quaternion.Euler(transform.parent.rotation.eulerAngles + new Vector3(0, 90, 0));
		else
			transform.parent.rotation = Quaternion.Euler(transform.parent.rotation.eulerAngles - new Vector3(0, 90, 0));
	}

	/// <summary>
	/// Same as HorizontRotateWorkPlane about the X axis.
	/// </summary>
	public void VerticalRotateWorkPlane(bool clockwise)
	{
		if(clockwise)
			transform.parent.rotation = Quaternion.Euler(transform.parent.rotation.eulerAngles + new Vector3(90, 0, 0));
		else
			transform.parent.rotation = Quaternion.Euler(transform.parent.rotation.eulerAngles - new Vector3(90, 0, 0));
	}

	/// <summary>
	/// Moves the horizontal rotation pivot to the player's local y and the vertical pivot to the
	/// player's local x, keeping their other coordinates.
	/// </summary>
	public void SetPositionRotationObj()
	{
		Vector3 PosHorizon = HorizonRotateManager.gameObject.transform.localPosition;
		Vector3 PosVertical = VerticalRotateManager.gameObject.transform.localPosition;
		PosHorizon.y = transform.localPosition.y;
		PosVertical.x = transform.localPosition.x;
		HorizonRotateManager.gameObject.transform.localPosition = PosHorizon;
		VerticalRotateManager.gameObject.transform.localPosition = PosVertical;
	}

	/// <summary>
	/// Refreshes the button labels from a fresh scan and lets the item up to 50 units below the
	/// player act. AfterRotate true handles only Portal and NewPortal, and false handles every
	/// other type, so calling both covers every item.
	/// </summary>
	public void LookToDown(bool AfterRotate = false)
	{
		HPImg.SetTextOnTheButtonContoll(Scan.ScanNearestItems());

		RaycastHit hit = new RaycastHit();
		Ray MyRay = new Ray(transform.position, -transform.up);
		if(Physics.Raycast(MyRay, out hit, 50))
		{
			IteamManager Item = hit.collider.gameObject.GetComponent<IteamManager>();
			if(AfterRotate)
			{
				if(Item.IteamType == IteamManager.TypeOfIteam.Portal || Item.IteamType == IteamManager.TypeOfIteam.NewPortal)
					Item.DoActionWithPlayer(this);
			}
			else
			{
				if(!(Item.IteamType == IteamManager.TypeOfIteam.Portal || Item.IteamType == IteamManager.TypeOfIteam.NewPortal))
					Item.DoActionWithPlayer(this);
			}
		}
	}

	/// <summary>
	/// Turns the tile below from Nothing into Blocked and rebuilds it; it runs before the player
	/// leaves, so the vacated tile becomes Blocked.
	/// </summary>
	public void InfectItemBelow()
	{
		RaycastHit hit = new RaycastHit();
		Ray MyRay = new Ray(transform.position, -transform.up);
		if(Physics.Raycast(MyRay, out hit, 50))
		{
			IteamManager Item = hit.collider.gameObject.GetComponent<IteamManager>();
			if(Item.IteamType == IteamManager.TypeOfIteam.Nothing)
			{
				Item.IteamType = IteamManager.TypeOfIteam.Blocked;
				Item.SetIteamByIteamType(false);
			}
		}
	}

	/// <summary>
	/// Sets PlayerIsAbove on the tile within 50 units below the player.
	/// </summary>
	public void ItemIsBelowPlayer(bool IsBelow)
	{
		RaycastHit hit = new RaycastHit();
		Ray MyRay = new Ray(transform.position, -transform.up);
		if(Physics.Raycast(MyRay, out hit, 50))
		{
			IteamManager Item = hit.collider.gameObject.GetComponent<IteamManager>();
			Item.PlayerIsAbove = IsBelow;
		}
	}

	/// <summary>
	/// Revives for the cost PlayerHasBeenKilled showed. If affordable, it pays in Coins, closes the
	/// dialog, restores full effective health and raises energy to at least 10 (3 becomes 10, 15
	/// stays). It then re-checks the level so experience gained while dying still counts. Otherwise
	/// it only shows a message.
	/// </summary>
	public void RebirthPlayer()
	{
		int CostReanimation = int.Parse(Boss.StrGrid[17, Rebirth + 1]);
		if(Modificators[1].ModsEffect == IteamManager.ModificatorStruct.Effect.Backup)
			CostReanimation = Mathf.RoundToInt(CostReanimation / 2f);
		if(Coins >= CostReanimation)
		{
			if(Boss.LocalAchievmentsData.ImAZombie < TheBoss.IncrementBoundaryAchievment)
			{
				Boss.LocalIncrementAnAchievment("ImAZombie", 1);
				if(Boss.LocalAchievmentsData.ImAZombie > 10)
				{
					Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_IM_A_ZOMBIE", "ImAZombie", (Boss.LocalAchievmentsData.ImAZombie > TheBoss.IncrementBoundaryAchievment), false);
				}
			}

			if(Boss.LocalAchievmentsData.TheWalkingDead < TheBoss.IncrementBoundaryAchievment)
			{
				Boss.LocalIncrementAnAchievment("TheWalkingDead", 1);
				if(Boss.LocalAchievmentsData.TheWalkingDead > 100)
				{
					Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_THE_WALKING_DEAD", "TheWalkingDead", (Boss.LocalAchievmentsData.TheWalkingDead > TheBoss.IncrementBoundaryAchievment), false);
				}
			}

			HPImg.ButtonsControll.SetActive(true);
			Coins -= CostReanimation;
			HPImg.DialogWindow.SetActive(false);
			HPImg.ButtonOpenMainMenu.SetActive(true);
			HealthPoints = MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc;
			if(Energy < 10)
				Energy = 10;
			UpdateStats();
			CheckLvl();
			TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.HeroRebirth);
		}
		else
			HPImg.StartAnimationShowShortMsg(Boss.Language == SystemLanguage.Russian ? "Недостаточно памяти для возрождения" : "Not enough memory for revival");

	}



	/// <summary>
	/// Returns the joined names of child ParentChecker objects that report a blocked side; the Move
	/// handlers search it for their direction name, and an empty result means no walls. One
	/// StepsThroughWalls charge makes a call return empty, and EventsAfterChangePlane's call spends
	/// charges too.
	/// </summary>
	public string PosiblePath()
	{
		string posblePath = string.Empty;
		if(StepsThroughWalls > 0)
		{
			StepsThroughWalls--;
			return posblePath;
		}
		ParentChecker[] Checkers = GetComponentsInChildren<ParentChecker>();
		for(int i = 0; i < Checkers.Length; i++)
		{
			Checkers[i].CheckWalls();
			if(!Checkers[i].GetPossibility())
			{
				posblePath += Checkers[i].gameObject.name;
			}
		}
		return posblePath;
	}

	/// <summary>
	/// Asks every child checker for a direction toward the item and runs the matching Move handler
	/// with the controls object as btn; each checker that returns a direction causes one move.
	/// </summary>
	public void MoveByItem(GameObject item)
	{
		ParentChecker[] Checkers = GetComponentsInChildren<ParentChecker>();
		print(Checkers.Length);
		for(int i = 0; i < Checkers.Length; i++)
		{
			string TheWayToGo = Checkers[i].TryToMoveByItem(item);
			print(TheWayToGo);
			switch(TheWayToGo)
			{
				case "Up":
				{
					MoveUp(HPImg.ButtonsControll);
					break;
				}
				case "Down":
				{
					MoveDown(HPImg.ButtonsControll);
					break;
				}

				case "Right":
				{
					MoveRight(HPImg.ButtonsControll);
					break;
				}
				case "Left":
				{
					MoveLeft(HPImg.ButtonsControll);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sets the first material's texture: 0 gives the default skin, 1 the 8-bit skin, and other
	/// numbers change nothing.
	/// </summary>
	public void SetTextureByNumber(int num)
	{
		switch(num)
		{
			case 0:
				GetComponent<MeshRenderer>().materials[0].mainTexture = Boss.SkinDefault;
				break;

			case 1:
				GetComponent<MeshRenderer>().materials[0].mainTexture = Boss.Skin8Bit;
				break;
		}
	}

	/// <summary>
	/// Collects cube items whose up axis is within 10 degrees of the player's up, that is, items on
	/// the face the player stands on.
	/// </summary>
	public List<IteamManager> GetItemsOnCurrFace()
	{
		IteamManager[] AllItems = TheCube.GetComponentsInChildren<IteamManager>();
		List<IteamManager> ItemsCurrFace = new List<IteamManager>();

		for(int i = 0; i < AllItems.Length; i++)
		{
			if(Vector3.Angle(AllItems[i].transform.up, transform.up) < 10)
			{
				ItemsCurrFace.Add(AllItems[i]);
			}
		}

		return ItemsCurrFace;
	}

	/// <summary>
	/// Triggers the ability in slot num, then hides its button, decrements the slot and lets the
	/// item underfoot act. Timed buffs last for counter ticks, and recasting refreshes the duration
	/// without stacking the bonus.
	/// </summary>
	public void UseAbility(int num)
	{
		// NoWalls destroys every wall object on the player's current face, then rechecks walls.
		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.NoWalls)
		{
			Instantiate(PrefabFXAtack5, transform.position, transform.rotation);
			List<IteamManager> ItemsOnCurrPlane = GetItemsOnCurrFace();
			foreach(IteamManager IM in ItemsOnCurrPlane)
			{
				if(IM.GetComponentInChildren<WallScript>())
				{
					DestroyImmediate(IM.GetComponentInChildren<WallScript>().gameObject);
				}
			}
			TheCube.CheckAllWalls();
		}

		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.ThroughWall)
		{
			Instantiate(PrefabFXPortal, transform.position, transform.rotation);
			StepsThroughWalls++;
		}

		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.IncreaseDef)
		{
			if(IncrementDef == 0)
				IncrementDef = Mathf.RoundToInt(Def * 0.5f);
			IncreaseDefCount = 3;
		}

		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.IncreaseAtk)
		{
			if(IncrementAtack == 0)
				IncrementAtack = Mathf.RoundToInt(Atack * 0.5f);
			IncreaseAtkCount = 3;
		}

		// Raising max health keeps the health fraction: max 100 with 50 health gives a ratio of
		// 0.5, a bonus of 50, and health 75.
		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.IncreaseHP)
		{
			if(IncrementMaxHP == 0)
			{
				float HPRatio = (float)HealthPoints / (MaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc);
				IncrementMaxHP = Mathf.RoundToInt(MaxHP * 0.5f);
				HealthPoints = Mathf.RoundToInt((MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc) * HPRatio);
			}
			IncreaseMaxHpCount = 3;
		}

		// Adds 20% energy, rounded; the popup shows the rounded 20% separately.
		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.IncreaseEnergy)
		{
			PopUp.PopUpIMG("+" + Mathf.RoundToInt(Energy * 0.2f).ToString(), Color.yellow, null);
			Energy = Mathf.RoundToInt(Energy * 1.2f);
		}

		// LightTread makes every item inactive for one tick.
		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.LightTread)
		{
			if(LightTreadCount == 0)
				TheCube.SetAllItemsToInative(true);
			LightTreadCount = 1;
		}

		// MovementWithoutRotation sets TheCube.CubeIsNotActiv for one tick.
		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.MovementWithoutRotation)
		{
			if(CubeInactiveCount == 0)
				TheCube.CubeIsNotActiv = true;

			CubeInactiveCount = 1;
		}

		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.Vampire)
		{
			VampireCount = 5;
		}

		if(Abilities[num].TypeOfAbilities == IteamManager.TypeOfAbilitiesEnum.ProlongationCombo)
		{
			ComboCount = 3;
		}
		UpdateStats();
		HPImg.Abilities[num].gameObject.SetActive(false);
		Abilities[num]--;
		LookToDown();
	}

	/// <summary>
	/// Ticks every timed ability once. Abilities at 1 are noted before decrementing, since they
	/// expire on this tick and must undo their effect. Def and attack bonuses are zeroed when their
	/// counters reach 0. Max health keeps its ratio on expiry: 120 of 150 with a base of 100
	/// becomes 80.
	/// </summary>
	public void DecrementAbilitiesCounters()
	{
		bool WasIncreaseHP = IncreaseMaxHpCount == 1;
		bool WasLightTread = LightTreadCount == 1;
		bool WasInativeCube = CubeInactiveCount == 1;

		IncreaseAtkCount = IncreaseAtkCount == 0 ? 0 : IncreaseAtkCount - 1;
		ComboCount = ComboCount == 0 ? 0 : ComboCount - 1;
		VampireCount = VampireCount == 0 ? 0 : VampireCount - 1;
		IncreaseMaxHpCount = IncreaseMaxHpCount == 0 ? 0 : IncreaseMaxHpCount - 1;
		IncreaseDefCount = IncreaseDefCount == 0 ? 0 : IncreaseDefCount - 1;
		CubeInactiveCount = CubeInactiveCount == 0 ? 0 : CubeInactiveCount - 1;

		IncrementDef = IncreaseDefCount == 0 ? 0 : IncrementDef;

		IncrementAtack = IncreaseAtkCount == 0 ? 0 : IncrementAtack;

		LightTreadCount = LightTreadCount == 0 ? 0 : LightTreadCount - 1;
		if(WasLightTread)
			TheCube.SetAllItemsToInative(false);
		if(WasIncreaseHP)
		{
			float HPRatio = (float)HealthPoints / (MaxHP + IncrementMaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc);
			IncrementMaxHP = 0;
			HealthPoints = Mathf.RoundToInt((MaxHP + Modificators[0].HealthInc + Modificators[1].HealthInc) * HPRatio);
		}

		if(WasInativeCube)
			TheCube.CubeIsNotActiv = false;
	}

}
