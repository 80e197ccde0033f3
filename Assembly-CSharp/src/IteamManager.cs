/*
 * Manages the single item that sits on one grid cell: enemies, pickups, portals, capacitors,
 * connectors, files and loot. Each item is shown by a pooled object placed 1.5 units above the
 * cell. A type and its data are set first, either directly or through the Drop methods.
 * SetIteamByIteamType then takes the matching object from the pool, orients it and picks its
 * sound, and DeleteIteam hands it back and marks the cell Nothing. DoActionWithPlayer and
 * DoActionWithEnemy resolve what happens when the player or a moving enemy reaches the cell.
 * Combat can call DoActionWithPlayer again on other cells through AOEHit, HitNextEnemy and
 * CheckInfection, and every instance shares the static InfectedEnemy list and the game state
 * reached through Player.Boss.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// One component per grid cell. All of its behaviour branches on IteamType, and the per-type
/// structs below hold the data each branch reads.
/// </summary>
public class IteamManager : MonoBehaviour {
	//	 тип "аптечка", "энергия", "мобы", "сбросить способности", "сбросить состояние"
	//--------------------Видимые параметры-------------------------
	public AudioSource Sound;
	/// <summary>
	/// The four Health materials are swapped onto an enemy's object as its health ratio falls below
	/// 0.7, 0.5 and 0.2, and Health100 is put back once it dies.
	/// </summary>
	public Material Health100;
	public Material Health70;
	public Material Health50;
	public Material Health25;
	/// <summary>
	/// Prefab instantiated, not pooled, for a file's number label, which is then parented under the
	/// file's object.
	/// </summary>
	public GameObject GONumberOfFile;
	public GameObject PrefabPlane;
	/// <summary>
	/// Used for Boss, the pool, FX prefabs and the camera. DoActionWithPlayer also receives the
	/// player as a separate parameter, and some of its branches still read this field.
	/// </summary>
	public PlayerControll Player;
	/// <summary>
	/// Prefab copied by InstalWall.
	/// </summary>
	public GameObject Wall;
	/// <summary>
	/// Destroyed and rebuilt when a file is picked up. While it is set, CorrectOrentation turns it
	/// as well.
	/// </summary>
	public GameObject cloneTextFile; // надпись с номером файла
	/// <summary>
	/// Only one wall exists per cell; InstalWall destroys the previous one before making a new one.
	/// </summary>
	private GameObject cloneWall;
	/// <summary>
	/// Null means the cell shows nothing. DeleteIteam returns the object to the pool and clears
	/// this field, so branches that read its transform for FX positions must run before
	/// DeleteIteam.
	/// </summary>
	public GameObject clone; // клон иема в пуле
	/// <summary>
	/// Switches DoActionWithEnemy between the enemy picking up energy and the enemy meeting the
	/// player, and switches GetInfo to the player's own stats.
	/// </summary>
	public bool PlayerIsAbove; // игрок стоит на иеме
	/// <summary>
	/// Set on each call to DoActionWithEnemy, before any branch runs.
	/// </summary>
	public MovingEnemy MovingEnemyIsHere; // враг на предмете
	public bool ShowInfo; // показывать информацию о клоне
    /// <summary>
    /// While true, DoActionWithPlayer does nothing except play the empty-cell move sound.
    /// SetIteamByIteamType clears it.
    /// </summary>
    public bool IsInactive;
	public int HealthPoints;
	/// <summary>
	/// Stats for Enemy cells. DeleteIteam does not reset this struct, so DropSomeGold and
	/// DropSomeModificator read the level of the enemy last held here.
	/// </summary>
	public EnemyStruct Enemy;
	/// <summary>
	/// Set by DropBytes and shown in GetInfo.
	/// </summary>
	public int Coins; // количество монет для иема типа "монетки"
	/// <summary>
	/// Credits paid out by a Gold cell. DropSomeGold sets it, with a minimum of 1.
	/// </summary>
	public int Gold; // если куб пати
	/// <summary>
	/// Added to the player, or to a moving enemy in DoActionWithEnemy, when an Energy cell is
	/// taken.
	/// </summary>
	public int EnergyValue; // количество энергии для иема типа "энергия"
	public int NumberOfFile;// номер файла
	public TypeOfIteam IteamType; // тип иема
	/// <summary>
	/// Number shows on the label when ShowNumber is set, and is passed to ActivetedFile on pickup.
	/// </summary>
	public FileStruct IteamFileStruct; // тип иема
	/// <summary>
	/// NumberOfCube becomes Boss.CurrLine on travel. Open decides whether the port works and
	/// whether the object's first child is shown.
	/// </summary>
	public NewPortalStruct NewPortal;// тип иема
	/// <summary>
	/// Key is added to player.Keys on activation; ValueActivation is the energy cost.
	/// </summary>
	public TranzistorStruct Tranzistor;// тип иема
	/// <summary>
	/// ConnectorIsActiv blocks a second activation.
	/// </summary>
	public ConnectorStruct Connector; // тип иема
	/// <summary>
	/// Copied into the first free player slot on pickup, then cleared with the struct's decrement
	/// operator.
	/// </summary>
	public AbilitiesStruct Ability; // тип иема
	/// <summary>
	/// Filled by DropSomeModificator, handed to the modificator panel on pickup, and then cleared.
	/// </summary>
	public ModificatorStruct Modificator; // тип иема
	/// <summary>
	/// Shared by all cells. The TSR branch adds a cell only after a Contains check, so each cell
	/// appears once.
	/// </summary>
	public static List<IteamManager> InfectedEnemy = new List<IteamManager>();
	//--------------------Определение типа очищения-------------------------
	public int GetMostPowerfullMobsStat(int atack, int def, int health) {
		// The array order sets the codes: index 0 def, 1 health, 2 atack, each returned plus one.
		int[] cash = new int[3] {def, health, atack};
		int maxindex = 0;
		int max = 0;
		for (int i = 0; i < cash.Length; i++) {
			if (max < cash[i]){
				max = cash[i];
				maxindex = i;
			}
		}
		// This second pass needs the finished maximum, so it cannot be merged into the first.
		for (int i = 0; i < cash.Length; i++) {
			if (i != maxindex && ((float)cash[i] / max) > 0.8)  {
				return 0;
			}
		}
		return maxindex + 1;
	}
	//--------------------Логика-------------------------
    public static Vector3[] PositionsOfWall = {
        new Vector3(12, 0, 12),
        new Vector3(-12, 0, 12),
        new Vector3(12, 0, -12),
        new Vector3(-12, 0, -12)
    };
	/// <summary>
	/// Builds the visible object for the current IteamType. Each branch takes an object from the
	/// pool and places it at the cell's position and rotation. CorrectOrentation then turns it
	/// about the cell's up axis, and only after that is it parented and given a local offset of 1.5
	/// up. The order matters because the turn is made about the cell's world position. Nothing and
	/// Player types get no object. Every branch compares the same unchanged type, so at most one
	/// runs.
	/// </summary>
	public void SetIteamByIteamType(bool WithWalls) {
		// Skin-dependent items use their base slot plus 15 per skin; energy with SkinType 2 uses
		// slot 30. Gold, enemy, ability and modificator slots ignore the skin.
		int SkinPoolOffset = 15 * Player.Boss.LevelInfo.SkinType;
        IsInactive = false;

		// Pickup sounds raise the pitch with the combo, so the pitch goes back to 1 on every
		// rebuild.
		Sound.pitch = 1;
		// DeleteIteam sets IteamType to Nothing, so the type is saved and restored; otherwise no
		// branch below would match.
		if (clone != null) {
			TypeOfIteam type = IteamType;
			DeleteIteam();
			IteamType = type;
		}
		if (IteamType == TypeOfIteam.Gold) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(7);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0, 1.5f, 0);
			Sound.clip = Player.Boss.AudioManager.Credit;
		}
		//--Моб
		if (IteamType == TypeOfIteam.Enemy) {
			// Number of bands for enemy levels on this level: (TotalLVL + 1) / 2 in integer maths
			// below 12, otherwise 6. TotalLVL 5 gives 3, 11 gives 6, and 0 gives 0 bands.
			int RealLVL; // необходимо округлить до большего к примеру 4 идет как 5
			RealLVL = Player.Boss.TotalLVL < 12 ? (Player.Boss.TotalLVL + 1) / 2 : 6;
			// Width of one band between the lowest and highest enemy level; min 10, max 22 and 3
			// bands give 4. With zero bands the float division gives infinity or NaN, the loop
			// below does not run, and the index stays 0.
			float LvLOfMod = (float)(Player.Boss.MaxLvlOnLevel - Player.Boss.MinLvlOnLevel) / RealLVL;
			int LEVELindex = 0;
			// Finds the first band whose upper bound reaches Enemy.Level, counting passed bands
			// but never beyond the last one. The string comparison also accepts a level equal to a
			// bound whose float form prints the same. Example: with bounds 14, 18, 22 and level
			// 17, 17 > 14 moves to index 1, then 17 ≤ 18 stops there. A level above every bound
			// ends in the last band.
			for (int i = 0; i < RealLVL; i++) {
				if (Enemy.Level <= Player.Boss.MinLvlOnLevel + (i + 1) * LvLOfMod || Enemy.Level.ToString() == (Player.Boss.MinLvlOnLevel + (i + 1) * LvLOfMod).ToString()) {
					break;
				} else {
					if (i != RealLVL - 1) {
						LEVELindex++;
					}
				}
			}


			// Each band owns four consecutive slots, one per code from GetMostPowerfullMobsStat.
			// Band 1 with code 3 gives slot 17 + 4 + 3 = 24.
			clone = Player.Boss.PoolManagerScript.FakeInstantiate (17 + (LEVELindex * 4) + GetMostPowerfullMobsStat(Enemy.Atack, Enemy.Def, Enemy.Health));
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0, 1.5f, 0);
			// Health at spawn becomes the maximum used for the damage materials, the Recharge
			// energy and the info text.
			Enemy.MaxHP = Enemy.Health;
			Sound.clip = TheBoss.MyInstance.AudioManager.MobAttack1;
		}
		//--Энергия
		if (IteamType == TypeOfIteam.Energy) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(0 + SkinPoolOffset);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.SetActive(true);
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
			Sound.clip = Player.Boss.AudioManager.EnergyPick;
		}
		//--Аптечка
		if (IteamType == TypeOfIteam.HP) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(2 + SkinPoolOffset);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0, 1.5f, 0);
			Sound.clip = Player.Boss.AudioManager.MedkitPick;
		}
		//--Random
		if (IteamType == TypeOfIteam.Random) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate (6 + SkinPoolOffset);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0, 1.5f, 0);
			Sound.clip = Player.Boss.AudioManager.RandomPick1;
		}
		//-Монетки
		if (IteamType == TypeOfIteam.Сoin) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(1 + SkinPoolOffset);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
			Sound.clip = Player.Boss.AudioManager.CoinPick;
		}
		//-Портал
		if (IteamType == TypeOfIteam.Portal) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(5 + SkinPoolOffset);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
		}
		//-Порт
		if (IteamType == TypeOfIteam.NewPortal) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(5 + SkinPoolOffset);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
			// The array includes the root at index 0 and inactive objects, so index 1 is the first
			// child in hierarchy order; it stays hidden while the port is closed.
			Transform[] allChildren = clone.GetComponentsInChildren<Transform>(true);
			if (!NewPortal.Open) {
				allChildren[1].gameObject.SetActive(false);
			}
		}
		//--Файл
		if (IteamType == TypeOfIteam.File) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(3 + SkinPoolOffset);
			clone.SetActive(true);
			// The label is created before CorrectOrentation so that call turns it too. It is then
			// parented under the object, 0.05 above it.
			cloneTextFile = GameObject.Instantiate(GONumberOfFile, transform.position, transform.rotation) as GameObject;
			if (IteamFileStruct.ShowNumber) {
				// Without ShowNumber the label keeps whatever text the prefab has.
				cloneTextFile.GetComponentInChildren<TextMesh>().text = IteamFileStruct.Number.ToString();
			}
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
			cloneTextFile.transform.parent = clone.transform;
			cloneTextFile.transform.localPosition = new Vector3(0,0.05f,0);
			// Reading .material gives this renderer its own material instance, so the black colour
			// does not spread to other labels.
			cloneTextFile.GetComponentInChildren<MeshRenderer>().material.SetColor("_Color", Color.black);
		}
		//-Транзистор
		if (IteamType == TypeOfIteam.Tranzistor) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(11 + SkinPoolOffset);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
			Sound.clip = TheBoss.MyInstance.AudioManager.Use;
		}
		//-Заблокированный сектор
		if (IteamType == TypeOfIteam.Blocked) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(12 + SkinPoolOffset);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
		}
		//-Разрядник
		if (IteamType == TypeOfIteam.Tower) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(13 + SkinPoolOffset);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
			Sound.clip = TheBoss.MyInstance.AudioManager.Tower;
		}
		//-Коннектор
		if (IteamType == TypeOfIteam.Connector) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(14 + SkinPoolOffset);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
		}
		//Abilities
		if (IteamType == TypeOfIteam.Abilities) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(16);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
		}
		//Modificators
		if (IteamType == TypeOfIteam.Modificator) {
			clone = Player.Boss.PoolManagerScript.FakeInstantiate(8);
			clone.SetActive(true);
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			CorrectOrentation();
			clone.transform.parent = transform;
			clone.transform.localPosition = new Vector3(0,1.5f,0);
		}
	}

	/// <summary>
	/// Turns the cell into a random ability pickup. Random.Range(1, 11) with ints returns 1 to 10,
	/// which added to NaN (0) selects NoWalls through ProlongationCombo. The same number indexes
	/// the name array, whose entry 0 is never picked.
	/// </summary>
	public void DropRandomAbility() {
		IteamType = TypeOfIteam.Abilities;
		Ability.TypeOfAbilities = TypeOfAbilitiesEnum.NaN;
		int r = UnityEngine.Random.Range(1, 11);
		Ability.TypeOfAbilities += r;
		string[] StrAbilities = new string[11] {"Нет способности", "Уничтожение стен", "Сквозь стену",
			"Увеличение энергии", "Легкая поступь", "Движение без поворота", "Вампиризм",
			"Увеличение атаки", "Увеличение защиты", "Увеличение максимума HP", "Продление комбо"};
		Ability.Name = StrAbilities[r];
		SetIteamByIteamType(false);
	}

	/// <summary>
	/// Turns the cell into a random modificator whose tier comes from the level of the enemy last
	/// held here. The kind, type, optional effect and rarity are rolled first, and the name and
	/// stat bonuses are then read from the Boss's text tables.
	/// </summary>
	public void DropSomeModificator() {
		IteamType = TypeOfIteam.Modificator;
		// Kind, type and effect are reset first because the rolls below add offsets onto the enum
		// values.
		Modificator.ModsKind = ModificatorStruct.Kind.NaN;
		Modificator.ModsType = ModificatorStruct.TypeOfMod.LogicBomb;
		Modificator.ModsEffect = ModificatorStruct.Effect.Null;
		// The int range 1 to 2 gives Hard or Soft.
		int r = UnityEngine.Random.Range(1, 3);
		Modificator.ModsKind += r;
		// Hard types are offsets 0 to 7 (LogicBomb to Dropper); Soft types are 8 to 15 (Antivirus
		// to Virtual).
		r = UnityEngine.Random.Range(Modificator.ModsKind == ModificatorStruct.Kind.Hard ? 0 : 8,
			Modificator.ModsKind == ModificatorStruct.Kind.Hard ? 8 : 16);
		Modificator.ModsType += r;
		// The effect follows the same split: Hard gets 1 to 8 (Leech to Enrage) and Soft gets 9 to
		// 16 (Backup to DoS). It is applied only when a separate roll falls under
		// RateEffectOnModidficator.
		r = UnityEngine.Random.Range(Modificator.ModsKind == ModificatorStruct.Kind.Hard ? 1 : 9,
			Modificator.ModsKind == ModificatorStruct.Kind.Hard ? 9 : 17);
		if (UnityEngine.Random.Range(0f, 1f) < Player.Boss.RateEffectOnModidficator) {
			Modificator.ModsEffect += r;
		}
		// One roll is compared against running sums of three rates. With rates 0.7, 0.25 and 0.05,
		// a roll of 0.8 is past 0.7 but under 0.95, so the item is Legendary. A roll at or above
		// the total leaves LegendaryStat as it was.
		float cashL = UnityEngine.Random.Range(0f, 1f);
		if (cashL < Player.Boss.RatesOfLegendaryWeapons[0]) {
			Modificator.LegendaryStat = ModificatorStruct.TypeOfLegendary.Base;
		} else if (cashL < Player.Boss.RatesOfLegendaryWeapons[0] + Player.Boss.RatesOfLegendaryWeapons[1]) {
			Modificator.LegendaryStat = ModificatorStruct.TypeOfLegendary.Legendary;
		} else if (cashL < Player.Boss.RatesOfLegendaryWeapons[0] + Player.Boss.RatesOfLegendaryWeapons[1] + Player.Boss.RatesOfLegendaryWeapons[2]) {
			Modificator.LegendaryStat = ModificatorStruct.TypeOfLegendary.SuperLegendary;
		}
		// Legendary and SuperLegendary items drop any rolled effect, so only Base items carry one.
		if (Modificator.LegendaryStat != ModificatorStruct.TypeOfLegendary.Base) {
			Modificator.ModsEffect = ModificatorStruct.Effect.Null;
		}
		
		// Any failure to index or convert the tables is caught and logged. The fields set so far
		// are kept, and the item is still spawned below.
		try {
			// The name prefix comes from the kind's row and a level column: Enemy.Level / 20 + 1
			// while that is under 18 (level 45 gives 3), otherwise a random column from 0 to 18.
			// The second part is the type name from row 3.
			Modificator.Name = Player.Boss.StrGridModificators[(int)Modificator.ModsKind, (Enemy.Level / 20 + 1) < 18 ? Enemy.Level / 20 + 1 : UnityEngine.Random.Range(0, 19) ] +
				" " + Player.Boss.StrGridModificators[3, (int)Modificator.ModsType + 1] ;
			// Attack, defence and health bonuses: the type's factor from rows 5, 6 and 7, times
			// the level value in StrGrid row 5, times the rarity multiplier, rounded to an int.
			Modificator.AtackInc = Mathf.RoundToInt((float)(Convert.ToDouble(Player.Boss.StrGridModificators[5, (int)Modificator.ModsType + 1]) *
				Convert.ToDouble(Player.Boss.StrGrid[5, Enemy.Level + 1])) * Player.Boss.MultiplierOfWeapons[(int)Modificator.LegendaryStat]);
			Modificator.DefInc = Mathf.RoundToInt((float)(Convert.ToDouble(Player.Boss.StrGridModificators[6, (int)Modificator.ModsType + 1]) *
				Convert.ToDouble(Player.Boss.StrGrid[5, Enemy.Level + 1])) * Player.Boss.MultiplierOfWeapons[(int)Modificator.LegendaryStat]);
			Modificator.HealthInc = Mathf.RoundToInt((float)(Convert.ToDouble(Player.Boss.StrGridModificators[7, (int)Modificator.ModsType + 1]) *
				Convert.ToDouble(Player.Boss.StrGrid[5, Enemy.Level + 1])) * Player.Boss.MultiplierOfWeapons[(int)Modificator.LegendaryStat]);

			// Crit, dodge and combo bonuses stay float: the type's factors from rows 8, 9 and 10,
			// times StrGrid row 6 at the level, times the rarity multiplier.
			Modificator.CritInc = (Convert.ToSingle(Player.Boss.StrGridModificators[8, (int)Modificator.ModsType + 1]) *
				Convert.ToSingle(Player.Boss.StrGrid[6, Enemy.Level + 1])) * Player.Boss.MultiplierOfWeapons[(int)Modificator.LegendaryStat];
			Modificator.DodgeInc = (Convert.ToSingle(Player.Boss.StrGridModificators[9, (int)Modificator.ModsType + 1]) *
				Convert.ToSingle(Player.Boss.StrGrid[6, Enemy.Level + 1])) * Player.Boss.MultiplierOfWeapons[(int)Modificator.LegendaryStat];
			Modificator.ComboInc = (Convert.ToSingle(Player.Boss.StrGridModificators[10, (int)Modificator.ModsType + 1]) *
				Convert.ToSingle(Player.Boss.StrGrid[6, Enemy.Level + 1])) * Player.Boss.MultiplierOfWeapons[((int)Modificator.LegendaryStat)];
			Modificator.Level = Enemy.Level;
		} catch {UnityEngine.Debug.Log("Неверно отпарсил таблицу");}
		SetIteamByIteamType(false);
	}

	/// <summary>
	/// Turns the cell into a credits drop. The table amount comes from Enemy.Level, while the
	/// multiplier comes from the gap between MobLevel and the player's level, offset by 1000 to
	/// index the array from CreateArrExpMod; mob 12 against player 10 reads index 1002. A rounded
	/// result of 0 is raised to 1.
	/// </summary>
	public void DropSomeGold(int MobLevel) {
		int LevelDiffIndex = MobLevel - TheBoss.MyInstance.Player.PlayersLevel + 1000;
		float[] MulOfExp = TheBoss.MyInstance.CreateArrExpMod();
		IteamType = TypeOfIteam.Gold;
		Gold = Mathf.RoundToInt(Int32.Parse(Player.Boss.StrGrid[7, Enemy.Level + 1]) * MulOfExp[LevelDiffIndex]);
		if (Gold == 0) {
			Gold = 1;
		}
		SetIteamByIteamType(false);
	}

	/// <summary>
	/// Turns the cell into a coin pickup holding the Boss's current BytesFromMobs.
	/// </summary>
	public void DropBytes(){
		IteamType = IteamManager.TypeOfIteam.Сoin;
		Coins = TheBoss.MyInstance.BytesFromMobs;
		SetIteamByIteamType(false);
	}

	/// <summary>
	/// Корректирует ориентацию предмета (предметы прикрепляются к сетке обычным созданием префаба это неправильно)
	/// </summary>
	public void CorrectOrentation () {
		// Vector3.Angle is unsigned and is rounded to whole degrees here, so the first turn about
		// the cell's up axis may not land the object's forward on world down. Each later check
		// allows a 1 degree tolerance and adds first a half turn, then up to eight quarter turns.
		// Each quarter turn is made only while the object's up is off world down (or up) and its
		// forward is off the player's up (or its negative).
		if (clone != null) {
			int A = Mathf.RoundToInt(Vector3.Angle(clone.transform.forward, Vector3.down));
			clone.transform.RotateAround(transform.position, transform.up, A);
			if (Vector3.Angle(clone.transform.forward, Vector3.down) > 1) {
				clone.transform.RotateAround(transform.position, transform.up, 180);
			}
			if (Vector3.Angle(clone.transform.forward, Vector3.down) > 1) {
				for (int i = 0; i < 4; i++) {
					if (Vector3.Angle(clone.transform.up, Vector3.down) > 1 && Vector3.Angle(clone.transform.forward, Player.transform.up) > 1) {
						clone.transform.RotateAround(transform.position, transform.up, 90);
					}
					if (Vector3.Angle(clone.transform.up, Vector3.up) > 1 && Vector3.Angle(clone.transform.forward, -Player.transform.up) > 1) {
						clone.transform.RotateAround(transform.position, transform.up, 90);
					}
				}
			}
		}
		// The file label gets the same first two steps, aimed at world up, without the quarter
		// turns.
		if (cloneTextFile != null) {
			int A = Mathf.RoundToInt(Vector3.Angle(cloneTextFile.transform.forward, Vector3.up));
			cloneTextFile.transform.RotateAround(transform.position, transform.up, A);
			if (Vector3.Angle(cloneTextFile.transform.forward, Vector3.up) > 1) {
				cloneTextFile.transform.RotateAround(transform.position, transform.up, 180);
			}
		}
	}

	/// <summary>
	/// Удаляет иему clone (делает неактивным)
	/// </summary>
	public void DeleteIteam() {
		// With no object, only the type is reset to Nothing.
		if (clone != null) {
			// DestroyImmediate leaves the field holding a destroyed object, which Unity's equality
			// treats as null, so a later TSR hit creates a new effect.
			if (Enemy.InfectEffect != null) {
				DestroyImmediate(Enemy.InfectEffect);
			}
			// Only active descendants are returned, with the root first.
			Transform[] children = clone.GetComponentsInChildren<Transform>();
			for (int i = 0;i < children.Length;i++) {
				// An info halo is detached before the object is pooled so its hide animation can
				// still play, and the camera's cached info is cleared.
				if (children[i].gameObject.name.Contains("GaloInfo")) {
					GaloInfo a = children[i].gameObject.GetComponent<GaloInfo>();
					a.gameObject.transform.parent = null;
					Player.TheCamera.CashInfo = null;
					a.StartAnimationHideInfo();
				}
			}
			if (IteamType == TypeOfIteam.File) {
				// For files, index 1 is the first active descendant after the root; the try
				// swallows the error when there is none.
				try{DestroyImmediate(children[1].gameObject);}catch{}// Удаление всех дочерних (второго будет достаточно)
			}
			// The object goes back to the pool only after its children are dealt with. The field
			// is then cleared so CorrectOrentation and the next rebuild see no object.
			Player.Boss.PoolManagerScript.FakeDestroy(clone);
			clone = null;
		}
		IteamType = TypeOfIteam.Nothing;
	}
	/// <summary>
	/// Инсталлирует (активирует) стену вокруг иема
	/// </summary>
	public void InstalWall() {
		// The wall's orientation is a random quarter turn, taking 0 to 3 from the int range.
		int[] Rotates = new int[] {0, 90, 180, 270};
		if (cloneWall != null) {
			// Destroy is deferred to the end of the frame, so the old wall stays visible until
			// then.
			Destroy(cloneWall);
		}
		cloneWall = GameObject.Instantiate(Wall, transform.position, transform.rotation) as GameObject;


		cloneWall.transform.parent = transform;
		cloneWall.transform.RotateAround(transform.position, transform.up, Rotates[UnityEngine.Random.Range(0, Rotates.Length)]);
		WallScript a = cloneWall.GetComponent<WallScript>();
		// Only the right and left parts of WallScript are switched off; its other parts stay as
		// they are.
		a.RightWall.SetActive(false);
		a.LeftWall.SetActive(false);
	}

	//---------------------Перемещение частей-----------------------
	public void DoActionWithEnemy(MovingEnemy enemy) {
		// Handles a moving enemy arriving on this cell; the enemy is recorded first, whatever
		// happens next.
		MovingEnemyIsHere = enemy;
        // With the player elsewhere, an enemy takes an Energy item, without any check of
        // IsInactive. Other item types are ignored.
        if (!PlayerIsAbove)
        {
            if (IteamType == TypeOfIteam.Energy)
            {
                // The FX is placed from the object before DeleteIteam clears it.
                GameObject clonePrefabFX = GameObject.Instantiate(Player.PrefabFXEnergy, clone.transform.position, clone.transform.rotation) as GameObject;
                clonePrefabFX.transform.Translate(Vector3.up);

                enemy.Energy += EnergyValue;
                DeleteIteam();
                Player.Boss.LevelInfo.AmountOfEnergy--;
                // Hacker mirrors the enemy's energy after the pickup.
                Player.Boss.LevelInfo.Hacker = enemy.Energy;
            }
        } else {
			// With the player on the cell, the lower energy loses. A strictly smaller enemy energy
			// lets the player absorb it and the enemy is pooled; equal or higher enemy energy
			// kills the player.
			if (enemy.Energy < Player.Energy) {
				GameObject.Instantiate(Player.PrefabFXAtack5, enemy.transform.position, enemy.transform.rotation);
				// The player gains the enemy's energy, so 3 against the player's 5 leaves the
				// player at 8, and Hacker goes back to 0.
				Player.Energy += enemy.Energy;
				Player.Boss.LevelInfo.Hacker = 0;
				Player.CheckCondition("hacker", 1);
				Player.CheckCondition("energy", enemy.Energy);
				Player.Boss.PoolManagerScript.FakeDestroy(enemy.gameObject);
				Player.UpdateStats();
				Player.Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_IMINTERCEPTOR", "ImInterceptor", Player.Boss.LocalAchievmentsData.ImInterceptor, true);
				TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.Mob);
			} else {
				GameObject.Instantiate(Player.PrefabFXAtack5, enemy.transform.position, enemy.transform.rotation);
				// Health is zeroed before PlayerHasBeenKilled, which receives a localized title
				// and one random tip.
				Player.HealthPoints = 0;
				string[] MessageRu = new string[3] {"Старайтесь опередить хакера в сборе энергии",
					"Не позволяйте хакеру собирать энергию",
					"Старайтесь по возможности сначала разделаться с хакером"};
				string[] MessageEn = new string[3] {"Try to collect the energy faster than a hacker",
					"Don't allow the hacker to gather energy",
					"Try as far as possible to eliminate the hacker first"};
				Player.PlayerHasBeenKilled(Player.Boss.Language == SystemLanguage.Russian ? "Вас перехватил хакер" : "You have been intercepted",
					true,
					Player.Boss.Language == SystemLanguage.Russian ? MessageRu[UnityEngine.Random.Range(0, MessageRu.Length)] : MessageEn[UnityEngine.Random.Range(0, MessageEn.Length)],
					"Hacker");
				Player.UpdateStats();
				Player.Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_IMCOLORBLIND", "ImColorblind", Player.Boss.LocalAchievmentsData.ImColorblind, true);
			}
		}
	}
	/// <summary>
	/// Resolves the player entering or striking this cell, branching on IteamType. AOE marks a
	/// splash hit from AOEHit, ThroughMe counts the remaining hops of a chain that starts at 3, and
	/// direction is the scan key for the next hop. WithoutStrikeBack marks a follow-up hit from a
	/// chain or an infection tick. Each branch is a separate if; most end in DeleteIteam, which
	/// sets Nothing so no later branch fires, and the file branch restores File itself.
	/// </summary>
	public void DoActionWithPlayer(PlayerControll player, bool AOE = false, int ThroughMe = 0, string direction = "", bool WithoutStrikeBack = false) {
		// The move sound for an empty cell plays even while the cell is inactive.
		if (IteamType == TypeOfIteam.Nothing) {
			TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.Move);
		}
        if (!IsInactive)
        {
            //---- Деньги -----
            if (IteamType == TypeOfIteam.Сoin)
            {
                // The FX is taken from the object's position before DeleteIteam runs.
                GameObject clonePrefabFX = GameObject.Instantiate(player.PrefabFXCoins, clone.transform.position, clone.transform.rotation) as GameObject;
                clonePrefabFX.transform.Translate(Vector3.up);
                player.AddCoin(Coins);
                if (player.Boss.PlaySounds)
                {
                    Sound.clip = TheBoss.MyInstance.AudioManager.CoinPick;

                    // Pitch rises by DeltaPitch per combo, capped at 10 combos; DeltaPitch 0.05
                    // with combo 14 gives 1 + 0.5 = 1.5.
                    float pitch = TheBoss.MyInstance.AudioManager.DeltaPitch * player.Combo;
                    if (player.Combo > 10)
                    {
                        pitch = TheBoss.MyInstance.AudioManager.DeltaPitch * 10;
                    }
                    Sound.pitch = 1 + pitch;
                    Sound.Play();
                }
                DeleteIteam();
                // The level's counters of remaining pickups drop as each one is taken.
                player.Boss.LevelInfo.AmountOfCoins--;
            }
            if (IteamType == TypeOfIteam.Gold)
            {
                GameObject clonePrefabFX = GameObject.Instantiate(player.PrefabFXCoins, clone.transform.position, clone.transform.rotation) as GameObject;
                clonePrefabFX.transform.Translate(Vector3.up);
                // Credits go to both the spendable total and the lifetime total.
                player.Gold += Gold;
                player.TotalGold += Gold;
                player.HPImg.StartAnimationShowShortMsg(TheBoss.MyInstance.Language == SystemLanguage.Russian ? "Кредиты + " + Gold :
                    "Credits  + " + Gold, false, null);
                Sound.clip = TheBoss.MyInstance.AudioManager.Credit;
                if (player.Boss.PlaySounds)
                {
                    Sound.Play();
                }
                DeleteIteam();
                player.UpdateStats();
            }
            //---- Способности ----
            if (IteamType == TypeOfIteam.Abilities)
            {
                // The ability goes into the first empty (NaN) slot and its icon is shown. With
                // every slot full nothing happens, and the item stays on the cell.
                for (int i = 0; i < player.Abilities.Length; i++)
                {
                    if (player.Abilities[i].TypeOfAbilities == TypeOfAbilitiesEnum.NaN)
                    {
                        // Structs copy on assignment, so clearing Ability below does not clear the
                        // player's slot.
                        player.Abilities[i] = Ability;
                        player.HPImg.StartAnimationShowShortMsg("Подобрано " + Ability.Name, false, null);
                        player.HPImg.Abilities[i].gameObject.SetActive(true);
                        player.HPImg.Abilities[i].sprite = player.HPImg.SpriteOfAbilities[(int)Ability.TypeOfAbilities];
                        Ability--;
                        DeleteIteam();
                        break;
                    }
                }

            }
            //---- Модификаторы ----
            if (IteamType == TypeOfIteam.Modificator)
            {
                // Loot clip 0 is used for Base rarity, clip 1 for either legendary tier.
                Sound.clip = TheBoss.MyInstance.AudioManager.Loot[Modificator.LegendaryStat == ModificatorStruct.TypeOfLegendary.Base ? 0 : 1];
                // Hard maps to the player's slot 0 and Soft to slot 1. The struct is passed as a
                // copy, so clearing it next does not affect the panel.
                player.HPImg.OpenPanelModificators(Modificator, player.Modificators[(int)Modificator.ModsKind - 1]);
                Modificator--;
                DeleteIteam();
                if (player.Boss.PlaySounds)
                {
                    // Sound is this component's AudioSource, which DeleteIteam does not touch, so
                    // it can still play afterwards.
                    Sound.Play();
                }
            }
            //---- Враг ----
            if (IteamType == TypeOfIteam.Enemy)
            {
                // Damage per hit: total attack scaled by the level gap, a random ±25%, minus a
                // quarter of the enemy's defence, then divided by 4. Modificator effects,
                // infection, combo and crit scale it afterwards.
                Sound.clip = TheBoss.MyInstance.AudioManager.Base;
                GameObject AtackFX = player.PrefabFXAtack;
                //наложение модификаторов
                int LvlDector = (player.PlayersLevel - Enemy.Level) + 1000; // Бонус к точности эффекту точности надо множить
                float[] ModOnAtack = player.Boss.CreateArrDmgMod();
                float[] ModOnMiss = TheBoss.MyInstance.CreateArrMissMod();
                // Total attack is base plus increment plus both slots' AtackInc, then plus half of
                // that times the level modifier. A total of 40 with modifier 0.5 gives 40 + 10 =
                // 50, and a random factor of 1.0 keeps 50.
                int ResultAtack = Mathf.RoundToInt((player.Atack + player.IncrementAtack + player.Modificators[0].AtackInc +
                    player.Modificators[1].AtackInc + Mathf.RoundToInt(((player.Atack + player.IncrementAtack + player.Modificators[0].AtackInc +
                    player.Modificators[1].AtackInc) * ModOnAtack[LvlDector]) / 2)) * UnityEngine.Random.Range(0.75f, 1.25f)); // урон равен Р
                                                                                                                               //        между 75% атаки игрока и 125% с учетом отклонения
                ResultAtack -= Mathf.RoundToInt((player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Piercer ? Enemy.Def * 0.5f : Enemy.Def) * 0.25f);// отнимет 25% от защиты врага
                // Continuing the example, defence 20 removes 5 and leaves 45, and 45 / 4 = 11.25
                // rounds to 11. Piercer halves the defence before the quarter is taken.
                ResultAtack = Mathf.RoundToInt((float)ResultAtack / 4);//Уменшаем чтобы соотвествовало единичному тику
                //при наличии способностей
                if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Piercer)
                {
                    // Piercer only adds an FX here, activating the child at index 8 of the FX
                    // instance; its damage effect is the halved defence above.
                    GameObject APR = GameObject.Instantiate(player.PrefabFXAOEAnd2, clone.transform.position, clone.transform.rotation) as GameObject;
                    APR.transform.Translate(Vector3.up * 3);
                    Transform[] allChildren = APR.GetComponentsInChildren<Transform>(true);
                    allChildren[8].gameObject.SetActive(true);
                }
                if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Hypertread)
                {
                    // A direct Hypertread hit first splashes every neighbouring enemy through
                    // AOEHit and keeps 85% of its damage. The splashed enemies run this method
                    // with AOE set, keep 45%, and do not splash again.
                    if (!AOE)
                    {
                        GameObject APR = GameObject.Instantiate(player.PrefabFXAOEAnd2, player.transform.position, player.transform.rotation) as GameObject;
                        APR.transform.Translate(Vector3.up * 3);
                        Transform[] allChildren = APR.GetComponentsInChildren<Transform>(true);
                        allChildren[1].gameObject.SetActive(true);
                        AOEHit();
                        ResultAtack = Mathf.RoundToInt(ResultAtack * 0.85f);
                    }
                    else
                    {
                        ResultAtack = Mathf.RoundToInt(ResultAtack * 0.45f);
                    }
                }
                // Chain hops work like this. A count of 3 on the first target keeps 80% damage,
                // draws the laser and schedules the next target with 2. A count of 2 keeps full
                // damage and schedules the next target with 1. A count of 1 deals 125% and ends
                // the chain. HitNextEnemy lowers the count before passing it on.
                if (ThroughMe > 0)
                {
                    if (ThroughMe == 3)
                    {
                        ResultAtack = Mathf.RoundToInt(ResultAtack * 0.8f);
                        StartCoroutine(HitNextEnemy(ThroughMe, direction));
                        GameObject FX = GameObject.Instantiate(player.PrefabFXLaser,
                            player.transform.position, player.transform.rotation) as GameObject;
                        FX.transform.Translate(Vector3.up * 3);
                        FX.transform.rotation =
                            Quaternion.LookRotation(clone.transform.position - player.transform.position, player.transform.up);
                    }
                    if (ThroughMe == 2)
                    {
                        StartCoroutine(HitNextEnemy(ThroughMe, direction));
                    }
                    if (ThroughMe == 1)
                    {
                        ResultAtack = Mathf.RoundToInt(ResultAtack * 1.25f);
                    }
                }
                // TSR fully infects the enemy on a direct hit. The cell joins InfectedEnemy once,
                // an effect with all its meshes shown is attached to the object, and Infection is
                // set to 4. Chain and infection-tick hits skip this step.
                if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.TSR && !WithoutStrikeBack)
                { // зараженные враги
                    if (!InfectedEnemy.Contains(this))
                    {
                        InfectedEnemy.Add(this);
                        // добавляем их в лист
                    }
                    if (Enemy.InfectEffect == null)
                    {
                        Enemy.InfectEffect = GameObject.Instantiate(player.PrefabFXTimer, clone.transform.position, clone.transform.rotation) as GameObject;
                        Enemy.InfectEffect.transform.SetParent(clone.transform);
                        Enemy.InfectEffect.transform.Translate(Vector3.up * 3);
                        // создаем Effect
                    }
                    MeshRenderer[] allMCh = Enemy.InfectEffect.GetComponentsInChildren<MeshRenderer>(true);
                    for (int i = 0; i < allMCh.Length; i++)
                    {
                        allMCh[i].gameObject.SetActive(true); // устанавливаем в состояние полного заражения
                    }
                    Enemy.Infection = 4;
                }
                // Infected targets take 0.05 + 0.15 per infection point: 4 gives 65%, 3 gives 50%
                // and 1 gives 20%, so a fresh TSR hit is itself reduced.
                if (Enemy.Infection > 0)
                {
                    ResultAtack = Mathf.RoundToInt((ResultAtack * (0.05f + 0.15f * Enemy.Infection)));
                }
                if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Enrage && !WithoutStrikeBack)
                {
                    // Enrage multiplies damage by max health over current health, capped at 5.
                    // Full health with no bonuses gives 1, a quarter of it gives 4, and zero
                    // health gives infinity, which the cap turns into 5.
                    float LowHealthFactor = ((float)player.MaxHP + player.Modificators[0].HealthInc + player.Modificators[1].HealthInc) / player.HealthPoints;
                    if (LowHealthFactor > 5)
                    {
                        LowHealthFactor = 5;
                    }
                    ResultAtack = Mathf.RoundToInt(ResultAtack * LowHealthFactor);
                }
                // Negative damage from high defence becomes 0.
                if (ResultAtack < 0)
                {
                    ResultAtack = 0;
                }
                // Вампиризм
                if (player.VampireCount > 0)
                {
                    // Vampirism heals half the damage, and Leech adds 25 to 35% on top; without
                    // vampirism, Leech alone heals 25 to 35%. For 20 damage that is 10, plus 5 to
                    // 7 with Leech. Healing uses the damage from before combo and crit.
                    int ResultHP = Mathf.RoundToInt(ResultAtack / 2f);
                    if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Leech)
                    {
                        ResultHP += Mathf.RoundToInt(ResultAtack * UnityEngine.Random.Range(0.25f, 0.35f));
                    }
                    player.AddHP(ResultHP, true);
                    GameObject FXLeech = GameObject.Instantiate(player.PrefabFXLeech,
                        player.transform.position, player.transform.rotation) as GameObject;
                    FXLeech.transform.Translate(Vector3.up * 3);
                    FXLeech.transform.rotation =
                        Quaternion.LookRotation(clone.transform.position - player.transform.position, player.transform.up);
                }
                else
                {
                    if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Leech)
                    {
                        int ResultHP = Mathf.RoundToInt(ResultAtack * UnityEngine.Random.Range(0.25f, 0.35f));
                        player.AddHP(ResultHP, true);
                        GameObject FXLeech = GameObject.Instantiate(player.PrefabFXLeech,
                            player.transform.position, player.transform.rotation) as GameObject;
                        FXLeech.transform.Translate(Vector3.up * 3);
                        FXLeech.transform.rotation =
                            Quaternion.LookRotation(clone.transform.position - player.transform.position, player.transform.up);
                    }
                }
                // Если последний ием - враг - включить логику комбо
                if (player.LastItem.Contains("Enemy"))
                {
                    // Combo applies only when the previous item contains "Enemy". Only direct hits
                    // raise it; splash hits and the middle and last chain hops do not.
                    player.LastItem = "Enemy";
                    if (!AOE && ThroughMe != 2 && ThroughMe != 1)
                    {
                        player.Combo++;
                    }
                    player.HPImg.ComboSliderUI.StartAnimationHandle(player.Combo);
                    // The multiplier is 1 + (ComboRate plus both slots' ComboInc) / 2 × 2^Combo.
                    // ComboRate 0.1 with no bonuses at combo 2 gives 1 + 0.05 × 4 = 1.2. The same
                    // combo value chooses the stronger hit FX.
                    ResultAtack = Mathf.RoundToInt(ResultAtack * (1 + ((player.ComboRate + player.Modificators[0].ComboInc + player.Modificators[1].ComboInc) / 2) * Mathf.Pow(2, player.Combo)));
                    if (player.Combo == 1)  AtackFX = player.PrefabFXAtack2;
                    if (player.Combo == 2) AtackFX = player.PrefabFXAtack3;
                    if (player.Combo == 3) AtackFX = player.PrefabFXAtack4;
                    if (player.Combo > 3) AtackFX = player.PrefabFXAtack5;
                }
                // анимация промаха / попадания + коэффициэнт точности
                if (UnityEngine.Random.Range(0f, 1f) > ModOnMiss[LvlDector])
                {
                  // анимация взавимодействия
                    GameObject FXAtack = GameObject.Instantiate(AtackFX, clone.transform.position, clone.transform.rotation) as GameObject;
                    // This point is reached when the roll beats ModOnMiss at the level-gap index,
                    // so that value acts as the miss chance. The FX is raised one unit above the
                    // object.
                    FXAtack.transform.Translate(Vector3.up);
                    // нанесение урона с рандомным значением в пределах 25%
                    if (UnityEngine.Random.Range(0f, 1f) < (player.Crit + player.Modificators[0].CritInc + player.Modificators[1].CritInc))
                    {
                        // Crit chance is the player's Crit plus both slots' CritInc. A crit
                        // doubles the damage, and the popup shows that doubled value before Copy
                        // adds to it.
                        ResultAtack *= 2;
                        player.PopUp.PopUpIMG("-" + ResultAtack.ToString() + " CRIT!", Color.red, transform);
                        if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Copy)
                        {
                            // Copy adds 30% to the damage now. CopyHit only shows that extra
                            // amount as a popup and FX 0.3 s later, and changes no health.
                            StartCoroutine(CopyHit(Mathf.RoundToInt(ResultAtack * 0.3f)));
                            ResultAtack += Mathf.RoundToInt(ResultAtack * 0.3f);
                        }
                        if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Recharge)
                        {
                            GameObject obj = GameObject.Instantiate(player.PrefabFXRecharge, player.transform.position, player.transform.rotation) as GameObject;
                            obj.transform.Translate(Vector3.up * 3);
                            obj.transform.rotation =
                                Quaternion.LookRotation(clone.transform.position - player.transform.position, player.transform.up);
                            // Recharge gives energy in tenths of the enemy's maximum health dealt:
                            // 23 damage against 100 rounds 0.23 to 0.2, giving 2. If the hit
                            // overkills, the remaining health is used instead, so 30 left gives 3.
                            // The check uses health from before this hit.
                            int a = Mathf.RoundToInt((float)System.Math.Round((float)ResultAtack / Enemy.MaxHP, 1) * 10);
                            if ((Enemy.Health - ResultAtack) < 0)
                            {
                                a = Mathf.RoundToInt((float)System.Math.Round((float)Enemy.Health / Enemy.MaxHP, 1) * 10);
                            }
                            player.AddEnergy(a);
                        }
                        // Health is reduced after Copy has added its extra, so the damage applied
                        // can exceed the popup figure.
                        Enemy.Health -= ResultAtack;
                        Sound.clip = player.Boss.AudioManager.Crit;
                    }
                    else
                    {
                        // The non-crit path runs the same Copy and Recharge steps without
                        // doubling.
                        player.PopUp.PopUpIMG("-" + ResultAtack.ToString(), Color.red, transform);
                        if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Copy)
                        {
                            StartCoroutine(CopyHit(Mathf.RoundToInt(ResultAtack * 0.3f)));
                            ResultAtack += Mathf.RoundToInt(ResultAtack * 0.3f);
                        }
                        if (player.Modificators[0].ModsEffect == ModificatorStruct.Effect.Recharge)
                        {
                            GameObject obj = GameObject.Instantiate(player.PrefabFXRecharge, player.transform.position, player.transform.rotation) as GameObject;
                            obj.transform.Translate(Vector3.up * 3);
                            obj.transform.rotation =
                                Quaternion.LookRotation(clone.transform.position - player.transform.position, player.transform.up);
                            int a = Mathf.RoundToInt((float)System.Math.Round((float)ResultAtack / Enemy.MaxHP, 1) * 10);
                            if ((Enemy.Health - ResultAtack) < 0)
                            {
                                a = Mathf.RoundToInt((float)System.Math.Round((float)Enemy.Health / Enemy.MaxHP, 1) * 10);
                            }
                            player.AddEnergy(a);
                        }
                        Enemy.Health = Enemy.Health - ResultAtack;
                    }
                    //изменение аудиоряда
                    if (player.Boss.PlaySounds)
                    {
                        float pitch = TheBoss.MyInstance.AudioManager.DeltaPitch * player.Combo;
                        if (player.Combo > 10)
                        {
                            pitch = TheBoss.MyInstance.AudioManager.DeltaPitch * 10;
                        }
                        Sound.pitch = 1 + pitch;
                        Sound.Play();
                    }
                    // проверка на жизнь
                    if ((float)Enemy.Health / Enemy.MaxHP < 0.7f)
                    {
                        // Health materials by ratio: below 0.7 and above 0.5 uses Health70, below
                        // 0.5 and above 0.2 uses Health50, and below 0.2 and above 0 uses
                        // Health25. A ratio of exactly 0.5 or 0.2 matches none and keeps the
                        // current material.
                        if ((float)Enemy.Health / Enemy.MaxHP > 0.5f)
                        {
                            clone.GetComponent<MeshRenderer>().material = Health70;
                        }
                        else
                        {
                            if ((float)Enemy.Health / Enemy.MaxHP < 0.5f)
                            {
                                if ((float)Enemy.Health / Enemy.MaxHP > 0.2f)
                                {
                                    clone.GetComponent<MeshRenderer>().material = Health50;
                                }
                                else
                                    if ((float)Enemy.Health / Enemy.MaxHP < 0.2f && (float)Enemy.Health / Enemy.MaxHP > 0f)
                                    {
                                        clone.GetComponent<MeshRenderer>().material = Health25;
                                    }
                            }
                        }
                    }
                    if (Enemy.Health < 1)
                    {
                        // A dead enemy's object gets the full-health material back.
                        clone.GetComponent<MeshRenderer>().material = Health100;
                    }
                    // ответный удар
                    if (AOE || WithoutStrikeBack)
                    { // без отстаки
                        // The enemy strikes back after every hit or miss, with its attack ±20% and
                        // its experience passed along. The fifth argument is true for splash,
                        // chain and infection hits, and false for direct hits.
                        player.HitFromMob(Enemy.Level,
                            Mathf.RoundToInt(Enemy.Atack * UnityEngine.Random.Range(0.8f, 1.2f)),
                            Enemy.Experience,
                            this,
                            true,
                            false);
                    }
                    else
                    { // с отстакой
                        player.HitFromMob(Enemy.Level,
                            Mathf.RoundToInt(Enemy.Atack * UnityEngine.Random.Range(0.8f, 1.2f)),
                            Enemy.Experience,
                            this,
                            false,
                            false);
                    }
                    // Death is checked only after the strike back has been passed to the player.
                    if (Enemy.Health < 1)
                    {
                        Sound.clip = TheBoss.MyInstance.AudioManager.Mob;
                        if (player.Boss.PlaySounds)
                        {
                            Sound.pitch = 1;
                            Sound.Play();
                        }
                        player.MobKillCount++;
                        // Enemies without a key count down the level's enemy total, with an
                        // achievement when the last one falls on a cube whose x size is 5. An
                        // enemy holding a key hands that key over instead.
                        if (Enemy.Key == 0)
                        {
                            player.Boss.LevelInfo.AmountOfEnemy--;
                            player.CheckCondition("mob", 1);
                            if (player.Boss.LevelInfo.AmountOfEnemy == 0 && player.TheCube.CubeSize.x == 5)
                            {
                                player.Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_CLEANING", "Cleaning",
                                    player.Boss.LocalAchievmentsData.Cleaning, true);
                            }
                        }
                        else
                        {
                            // The key is matched as text against HighMobs. The matched entry is
                            // marked "0" and Enemy.Key is cleared, so the key is given only once.
                            for (int i = 0; i < player.Boss.LevelInfo.HighMobs.Length; i++)
                            {
                                if (player.Boss.LevelInfo.HighMobs[i] == Enemy.Key.ToString())
                                {
                                    player.Keys.Add(Enemy.Key);
                                    player.Boss.LevelInfo.HighMobs[i] = "0";
                                    Enemy.Key = 0;
                                    player.TheCube.UpdatePortals();
                                    player.CheckCondition("portal", 1);
                                    break;
                                }
                            }
                        }
                        player.LookToDown(true);
                    }
                }
                else
                {
                    player.PopUp.PopUpIMG("MISS", Color.yellow, transform);
                    Sound.clip = TheBoss.MyInstance.AudioManager.Miss;
                    if (player.Boss.PlaySounds)
                    {
                        float pitch = TheBoss.MyInstance.AudioManager.DeltaPitch * player.Combo;
                        if (player.Combo > 10)
                        {
                            pitch = TheBoss.MyInstance.AudioManager.DeltaPitch * 10;
                        }
                        Sound.pitch = 1 + pitch;
                        Sound.Play();
                    }
                    // ответный удар
                    if (AOE || WithoutStrikeBack)
                    { // без отстаки
                        player.HitFromMob(Enemy.Level,
                            Mathf.RoundToInt(Enemy.Atack * UnityEngine.Random.Range(0.8f, 1.2f)),
                            Enemy.Experience,
                            this,
                            true,
                            false);
                    }
                    else
                    { // с отстакой
                        player.HitFromMob(Enemy.Level,
                            Mathf.RoundToInt(Enemy.Atack * UnityEngine.Random.Range(0.8f, 1.2f)),
                            Enemy.Experience,
                            this,
                            false,
                            false);
                    }
                }
            }
            //---- Аптечки ----
            if (IteamType == TypeOfIteam.HP)
            {
                // A medkit heals 50 to 70% of maximum health, including both slots' bonuses;
                // Conduction in slot 1 raises that to 110%. Max 100 with a roll of 0.6 heals 60.
                int HPValue = Mathf.RoundToInt((player.MaxHP + player.Modificators[0].HealthInc + player.Modificators[1].HealthInc) * UnityEngine.Random.Range(0.5f, 0.7f));
                if (player.Modificators[1].ModsEffect == ModificatorStruct.Effect.Conduction)
                {
                    HPValue = Mathf.RoundToInt((player.MaxHP + player.Modificators[0].HealthInc + player.Modificators[1].HealthInc) * 1.1f);
                }
                player.AddHP(HPValue, false);
                player.Boss.LevelInfo.AmountOfHP--;
                if (player.Boss.PlaySounds)
                {
                    // At full health after healing, the Move clip replaces the pickup sound.
                    if (player.HealthPoints >= player.MaxHP)
                    {
                        Sound.clip = TheBoss.MyInstance.AudioManager.Move;
                    }
                    Sound.Play();
                }
                DeleteIteam();
            }
            //---- Рандом ----
            if (IteamType == TypeOfIteam.Random)
            {
                // The random effect is applied before DeleteIteam, then counted as a condition.
                TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.RandomPick1);
                player.RandomEffect();
                player.Boss.LevelInfo.AmountOfRandom--;
                DeleteIteam();
                player.CheckCondition("random", 1);
            }
            //---- Энергия ----
            if (IteamType == TypeOfIteam.Energy)
            {
                GameObject clonePrefabFX = GameObject.Instantiate(player.PrefabFXEnergy, clone.transform.position, clone.transform.rotation) as GameObject;
                clonePrefabFX.transform.Translate(Vector3.up);

                player.AddEnergy(EnergyValue);
                if (player.Boss.PlaySounds)
                {
                    float pitch = TheBoss.MyInstance.AudioManager.DeltaPitch * player.Combo;
                    if (player.Combo > 10)
                    {
                        pitch = TheBoss.MyInstance.AudioManager.DeltaPitch * 10;
                    }
                    Sound.pitch = 1 + pitch;
                    Sound.Play();
                }
                DeleteIteam();
                player.Boss.LevelInfo.AmountOfEnergy--;
            }
            //---- Портал ----
            if (IteamType == TypeOfIteam.Portal)
            {
                // A plain portal shows a message, and LoadNextLevel runs one frame later.
                player.HPImg.StartAnimationShowShortMsg("Успешный выход из системы", false, null);
                StartPortalAnimation(false);
            }
            //---- Порт ----
            if (IteamType == TypeOfIteam.NewPortal)
            {
                // An open port saves this cube's LevelInfo under CurrLine and moves CurrLine to
                // the target cube, and StartLevel runs one frame later. A closed port only
                // explains what is missing.
                if (NewPortal.Open)
                {
                    TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.Portal1);
                    player.Energy++;
                    player.Boss.LevelInfo.AmountGotKeyLowMobs = player.AmountOfGetedKeys;
                    // обновляем таблицу
                    if (!player.Boss.NotTableLevelInfo.ContainsKey(player.Boss.CurrLine))
                    {
                        player.Boss.NotTableLevelInfo.Add(player.Boss.CurrLine, player.Boss.LevelInfo);
                    }
                    else
                    {
                        player.Boss.NotTableLevelInfo.Remove(player.Boss.CurrLine);
                        player.Boss.NotTableLevelInfo.Add(player.Boss.CurrLine, player.Boss.LevelInfo);
                    }
                    player.Boss.CurrLine = NewPortal.NumberOfCube;
                    // The travel counter grows only while it is under IncrementBoundaryAchievment.
                    // Past 99 it tries to unlock the achievement, passing whether the boundary has
                    // been exceeded.
                    if (player.Boss.LocalAchievmentsData.AcrossTheUniverse < TheBoss.IncrementBoundaryAchievment)
                    {
                        player.Boss.LocalIncrementAnAchievment("AcrossTheUniverse", 1);
                        if (player.Boss.LocalAchievmentsData.AcrossTheUniverse > 99)
                        {
                            player.Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_ACROSSTHEUNIVERSE", "AcrossTheUniverse",
                                (player.Boss.LocalAchievmentsData.AcrossTheUniverse > TheBoss.IncrementBoundaryAchievment), false);
                        }
                    }
                    // перезагружаем уровнь
                    player.TeleportationsCount++;
                    StartPortalAnimation(true);
                }
                else
                {
                    if (TheBoss.MyInstance.PlaySounds)
                    {
                        TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.Error);
                    }
                    // A "0" in the first Tranzistors entry selects the key message; any other
                    // value selects the capacitor message.
                    if (player.Boss.LevelInfo.Tranzistors[0] == "0")
                    {
                        player.HPImg.StartAnimationShowShortMsg(Player.Boss.Language == SystemLanguage.Russian ? "Необходим ключ доступа" :
                            "Needs access key", false, null);
                    }
                    else
                    {
                        player.HPImg.StartAnimationShowShortMsg(Player.Boss.Language == SystemLanguage.Russian ? "Необходимо активировать транзистор" :
                            "Needs capacitor activation", false, null);
                    }
                }
            }
            // A Player-type marker is simply cleared.
            if (IteamType == TypeOfIteam.Player)
            {
                DeleteIteam();
            }
            //---- Разрядник ----
            if (IteamType == TypeOfIteam.Tower)
            {
                // The tower stays on the cell and calls HitFromTower on every entry.
                player.HitFromTower();
				GameObject TC = GameObject.Instantiate(player.PrefabFXTower) as GameObject;
				TC.transform.position = clone.transform.position;
				TC.transform.rotation = clone.transform.rotation;
                Sound.Play();
            }

            //---- Файл ----
            if (IteamType == TypeOfIteam.File)
            {
                // Picking up a file rebuilds it from fixed pool slot 4 with a new label.
                // DeleteIteam resets the type, so File is set back before the pool call.
                DestroyImmediate(cloneTextFile);
                DeleteIteam();
                IteamType = TypeOfIteam.File;
                clone = Player.Boss.PoolManagerScript.FakeInstantiate(4);
                cloneTextFile = GameObject.Instantiate(GONumberOfFile, transform.position, transform.rotation) as GameObject;
                if (IteamFileStruct.ShowNumber)
                {
                    cloneTextFile.GetComponentInChildren<TextMesh>().text = IteamFileStruct.Number.ToString();
                }
                clone.SetActive(true);
                clone.transform.position = transform.position;
                clone.transform.rotation = transform.rotation;
                CorrectOrentation();
                cloneTextFile.transform.parent = clone.transform;
                clone.transform.parent = transform;
                clone.transform.localPosition = new Vector3(0,1.5f,0);
                cloneTextFile.transform.localPosition = new Vector3(0,0.05f,0);
                // The player is told which file number was activated.
                player.ActivetedFile(IteamFileStruct.Number);
            }
            //---- Транзистор ----
            if (IteamType == TypeOfIteam.Tranzistor)
            {
                // Activation needs enough energy and a key the player does not yet own; if the key
                // is already owned, nothing happens.
                if (player.Energy >= Tranzistor.ValueActivation && !player.Keys.Contains(Tranzistor.Key))
                {
                    player.Energy -= Tranzistor.ValueActivation;
                    player.UpdateStats();
                    // The capacitor's key is added and the portals are refreshed against the new
                    // key set.
                    player.Keys.Add(Tranzistor.Key);
                    player.TheCube.UpdatePortals();
                    player.CheckCondition("transistor", 1);
                    Tranzistor.Activated = true;
                    player.PopUp.PopUpIMG("OK", Color.blue, null);
                    player.HPImg.StartAnimationShowShortMsg(Player.Boss.Language == SystemLanguage.Russian ? "Конденсатор заряжен" :
                        "Capacitor charged", false, null);
                    player.Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_WALKINGBATTERY", "WalkingBattery",
                        player.Boss.LocalAchievmentsData.WalkingBattery, true);
                    if (TheBoss.MyInstance.PlaySounds)
                    {
                        Sound.Play();
                    }
                }
                else if (!player.Keys.Contains(Tranzistor.Key))
                {
                    player.HPImg.StartAnimationShowShortMsg(Player.Boss.Language == SystemLanguage.Russian ? "Недостаточно энергии для активации" :
                        "Not enough energy for activation", false, null);
                    player.PopUp.PopUpIMG("FAIL", Color.red, null);
                    if (TheBoss.MyInstance.PlaySounds)
                    {
                        TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.Error);
                    }
                }
            }
            //---- Коннектор ----
            if (IteamType == TypeOfIteam.Connector)
            {
                // The energy cost comes from the level, not the connector, and activation sets
                // that cost to 0 afterwards.
                if (!Connector.ConnectorIsActiv)
                {
                    if (player.Energy >= player.Boss.LevelInfo.NecessaryEnergyActivation && !Connector.ConnectorIsActiv)
                    {
                        player.Energy -= player.Boss.LevelInfo.NecessaryEnergyActivation;
                        player.UpdateStats();
                        player.TheCube.UpdatePortals();
                        player.CheckCondition("сonnector", 1);
                        Connector.ConnectorIsActiv = true;
                        Player.Boss.ChangeIconsSkin(0);
                        Player.TheCube.ChangeMaterial(0);
                        player.HPImg.StartAnimationShowShortMsg(Player.Boss.Language == SystemLanguage.Russian ? "Коннектор активирован" :
                            "Connector activated", false, null);
                        player.Boss.LevelInfo.NecessaryEnergyActivation = 0;
                        // загружаем новые порта
                        string str = player.Boss.StrGridLevels[TheBoss.LevelsCol.ConnectorPorts, player.Boss.CurrLine] + "|" + (player.Boss.CurrLine - 1).ToString();
                        // The new port list is the level table's ConnectorPorts entry plus the
                        // previous line number; an entry of 12|15 with CurrLine 8 splits into 12,
                        // 15 and 7.
                        player.Boss.LevelInfo.NewPortals = str.Split('|');
                        // The HUD counter restarts at 0 out of Condition[1], prefixed by
                        // Condition[2].
                        Player.HPImg.FPSText.text = Player.Boss.LevelInfo.Condition[2] + "0/" + Player.Boss.LevelInfo.Condition[1];
                        // Once the connector is on, the cube's items are made active and the cube
                        // is marked active.
                        player.TheCube.SetAllItemsToInative(false);
                        player.TheCube.CubeIsNotActiv = false;
                        player.Boss.UnlockAnAchievement("YOUR_ACHIEVEMENT_ID_TURNONTHESYSTEM", "TurnOnTheSystem",
                            player.Boss.LocalAchievmentsData.TurnOnTheSystem, true);
                        TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.CubeActivate);
                    }
                    else
                    {
                        player.HPImg.StartAnimationShowShortMsg(Player.Boss.Language == SystemLanguage.Russian ? "Недостаточно энергии для активации" :
                            "Not enough energy for activation", false, null);
                    }
                }
                else
                {
                    player.HPImg.StartAnimationShowShortMsg(Player.Boss.Language == SystemLanguage.Russian ? "Коннектор уже активирован" :
                        "Connector is already activated", false, null);
                }
            }
        }
	}

	/// <summary>
	/// Level changes run from a coroutine, so they start after the current call has returned.
	/// </summary>
	public void StartPortalAnimation(bool ToNewPortal) {
		StartCoroutine(AnimationPortal(ToNewPortal));
	}

	/// <summary>
	/// Waits one frame, then calls StartLevel with Boss.CurrLine for a port, or LoadNextLevel for a
	/// plain portal.
	/// </summary>
	private IEnumerator AnimationPortal(bool ToNewPortal) {
		yield return 0;
        if (ToNewPortal)
        {
            Player.Boss.StartLevel(Player.Boss.CurrLine, false);
        }
        else
        {
            Player.Boss.LoadNextLevel();
        }
	}

	/// <summary>
	/// After 0.3 s, if the cell still holds an enemy, shows the Copy extra damage with FX. It
	/// activates child 6 of the FX instance and logs child 2's name, and leaves health unchanged.
	/// </summary>
	public IEnumerator CopyHit(int hit) {
		yield return new WaitForSeconds(0.3f);
		if (IteamType == TypeOfIteam.Enemy) {
			GameObject.Instantiate(Player.PrefabFXAtack, clone.transform.position, clone.transform.rotation);
			Player.PopUp.PopUpIMG("-" + hit.ToString(), Color.red, transform);
			GameObject AOEEffect = GameObject.Instantiate(Player.PrefabFXAOEAnd2, clone.transform.position,
				clone.transform.rotation) as GameObject;
			AOEEffect.transform.Translate(Vector3.up * 3);
			Transform[] necessaryObj = AOEEffect.GetComponentsInChildren<Transform>(true);
			print(necessaryObj[2].gameObject.name);
			necessaryObj[6].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Splashes every enemy found by the player's scanner except this cell. AOE is set, so those
	/// enemies take 45% under Hypertread, add no combo and do not splash further.
	/// </summary>
	public void AOEHit() {
		Dictionary<string, IteamManager> NearestItems = Player.Scan.ScanNearestItems();
		foreach (string Key in NearestItems.Keys) {
			if (NearestItems[Key].IteamType == TypeOfIteam.Enemy && NearestItems[Key] != this) { // Тут только мобов
                NearestItems[Key].DoActionWithPlayer(Player, true);
            }
        }

	}

	/// <summary>
	/// Carries a chain on to the next enemy in the given direction. A temporary marker at this
	/// object's pose is made before the 0.1 s wait and used as the scan origin. If the cell in that
	/// direction holds an enemy, it is hit with one hop fewer and no strike back, and the marker is
	/// then destroyed. direction must be a key that the scan returns.
	/// </summary>
	public IEnumerator HitNextEnemy(int capasity, string direction) {
		capasity--;
		GameObject cashObj = new GameObject();
		Transform cash = cashObj.transform;
		cash.SetParent(transform);
		cash.transform.position = clone.transform.position;
		cash.transform.rotation = clone.transform.rotation;
		yield return new WaitForSeconds(0.1f); 
		Dictionary<string, IteamManager> items = Player.Scan.ScanNearestItems(cash);
		if (items[direction].IteamType == TypeOfIteam.Enemy) {
			items[direction].DoActionWithPlayer(Player, false, capasity, direction, true);
		}
		DestroyImmediate(cashObj);
	}

	/// <summary>
	/// Advances an infection by one tick. While the cell still holds an enemy with infection left,
	/// the mesh at index Infection - 1 is hidden and the enemy takes a hit with no strike back,
	/// scaled by the lowered infection. When the count reaches exactly 0, the effect is destroyed.
	/// </summary>
	public void CheckInfection() {
		Enemy.Infection--;
		if (IteamType == TypeOfIteam.Enemy && Enemy.Infection > 0) {
			MeshRenderer[] allMCh = Enemy.InfectEffect.GetComponentsInChildren<MeshRenderer>(true);
			if (Enemy.Infection > 0) {
				allMCh[Enemy.Infection - 1].gameObject.SetActive(false);
			}
			DoActionWithPlayer(Player, false, 0, String.Empty, true);
		} else {
			if (Enemy.Infection == 0) {
				DestroyImmediate(Enemy.InfectEffect);
			}
		}
	}

	/// <summary>
	/// Builds the localized tooltip: the item's details while the player is elsewhere, or the
	/// player's own stats while standing on it. Types without a case, such as Nothing or Gold,
	/// return an empty string.
	/// </summary>
	public string GetInfo(PlayerControll player) {
		string StringToDebug = String.Empty;
		if (!PlayerIsAbove) { // Если предмет
			switch (IteamType) {
			case TypeOfIteam.Enemy: // Враги
                    // This is the enemy's side of the fight, so the sign is the reverse of the one
                    // in the attack code of DoActionWithPlayer.
                    int LvlDector = (Enemy.Level - player.PlayersLevel) + 1000; // Бонус к точности эффекту точности надо множить
                    float[] ModOnAtack = player.Boss.CreateArrDmgMod();
                    // The damage range mirrors the ±20% strike back: attack × 0.8 and × 1.2, each
                    // plus half of itself times the level modifier. A quarter of the player's
                    // total defence is then subtracted, the result divided by 4 and floored at 0.
                    // Atack 40, modifier 0 and defence 20 give 32 - 5 = 27 and 48 - 5 = 43, shown
                    // as 7 and 11.
                    int MinAtack = Mathf.RoundToInt((Enemy.Atack * 0.8f + Mathf.RoundToInt((Enemy.Atack * 0.8f * ModOnAtack[LvlDector]) / 2)));
                    MinAtack -= Mathf.RoundToInt((player.Def + player.IncrementDef + player.Modificators[0].DefInc + player.Modificators[1].DefInc) * 0.25f);

                    int MaxAtack = Mathf.RoundToInt(Enemy.Atack * 1.2f + Mathf.RoundToInt((Enemy.Atack * 1.2f * ModOnAtack[LvlDector]) / 2));
                    MaxAtack -= Mathf.RoundToInt((player.Def + player.IncrementDef + player.Modificators[0].DefInc + player.Modificators[1].DefInc) * 0.25f);

                    MaxAtack = Mathf.RoundToInt(MaxAtack / 4f);
                    MinAtack = Mathf.RoundToInt(MinAtack / 4f);
                    if (MaxAtack < 0) MaxAtack = 0;
                    if (MinAtack < 0) MinAtack = 0;
                    StringToDebug = 
					    (player.Boss.Language == SystemLanguage.Russian ? "Программа " : "Program ") 
						+ "\n" 
						+ (player.Boss.Language == SystemLanguage.Russian ? "Уровень " : "Level ") 
						+ Enemy.Level 
						+ "\n" 
						+ (player.Boss.Language == SystemLanguage.Russian ? "Атака " : "Attack ")
						+ MinAtack + " - " + MaxAtack + "\n" 
						+ (player.Boss.Language == SystemLanguage.Russian ? "Здоровье " : "Health ") 
						+ Enemy.Health + "/" + Enemy.MaxHP + "\n" +							 
						(player.Boss.Language == SystemLanguage.Russian ? "Защита " : "Defense ") + Enemy.Def + (Enemy.Key != 0 ? (player.Boss.Language == SystemLanguage.Russian ? "\nИмеет ключ " : "\nIt has a key ") : String.Empty);
				break;
			case TypeOfIteam.HP:// аптечка
				StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Аптечка\nВосстановит\n50-70% здоровья" : "Medkit\nRecover\n50-70% health";
				break;
			case TypeOfIteam.Random:// random
				StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Закрытый сектор\nСлучайный эффект" : "Closed sector\nRandom effect";
				break;
			case TypeOfIteam.Сoin:// монетки
				StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Модуль памяти\nСодержит\n" + Coins + " байт" : "Memory module\nContains\n" + Coins + " bytes";
				break;
			case TypeOfIteam.Energy:// энергия
				StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Батарейка\nСодержит\n" + EnergyValue + " энергии" : "Battery\nContains\n" + EnergyValue + " energy";
				break;
			case TypeOfIteam.Portal:// Портал
				StringToDebug = "Ooooops";
				break;
			case TypeOfIteam.NewPortal:// Новый Портал
				// Ports show text only while StartLevelLine is below PathOfSamureTotatlLevel;
				// otherwise the result stays empty.
				if (TheBoss.MyInstance.StartLevelLine < TheBoss.PathOfSamureTotatlLevel ) {
                // If the target cube belongs to the current level, its 1-based position among that
                // level's cubes is shown, or 0 if it is not found. Otherwise the port leads to the
                // exit.
                if (player.Boss.TotalLVL ==
						Int32.Parse(player.Boss.StrGridLevels[TheBoss.LevelsCol.Level, NewPortal.NumberOfCube])) { // если текущий уровень проходится, какой это по счету куб на этом уровне
							int NumberOfCubeOnLVL = 0;
							int[] NumberOfCubes = player.Boss.GetNumbersOfCubesInLevel(player.Boss.CurrLine);
							for (int i = 0; i < NumberOfCubes.Length; i++) {
								if (NumberOfCubes[i] == NewPortal.NumberOfCube) {
									NumberOfCubeOnLVL = i + 1;
								}
							}
							StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Порт\nВедет\nна " + NumberOfCubeOnLVL + " куб" :
								"Port\nLeads to cube " + NumberOfCubeOnLVL;
						} else {
							StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Порт\nВедет к выходу" :
								"Port\nLeads to\nthe exit";
						}
				}
				break;
			case TypeOfIteam.Tranzistor:// Транзистор
				if (Tranzistor.Activated) {
					StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Конденсатор\nЗаряжен" : "Capacitor\nCharged";
				} else {
					StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Конденсатор\nНеобходимо\n" + Tranzistor.ValueActivation.ToString() + " энергии"
						: "Capacitor\nNeeds\n" + Tranzistor.ValueActivation.ToString() + " energy";
				}
				break;
			case TypeOfIteam.Connector:// Коннектор
				if (!Connector.ConnectorIsActiv) {
                    StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Коннектор\nНеобходимо\n" + player.Boss.LevelInfo.NecessaryEnergyActivation + " энергии"
                        : "Connector\nNeeds\n" + player.Boss.LevelInfo.NecessaryEnergyActivation + " energy";
                } else {
					StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Коннектор\nАктивирован" : "Connector\nActivated";
				}
				break;
			case TypeOfIteam.Blocked:// Заблокированный сектор
				StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Заблокированный\nсектор\nНепроходимо" : "Blocked sector\n\nImpassable";
				break;
			case TypeOfIteam.File:// Файл
				StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Файл\nСодержит данные" : "File\nContains data";
				break;
            case TypeOfIteam.Tower: // Разрядник 
                StringToDebug = player.Boss.Language == SystemLanguage.Russian ? "Разрядник\nОтнимает 10%\nздоровья" : "Discharger\nConsuming\n10% of health";
                break;
			}
		} else {
			// The player's name depends on the skin. It is followed by base level, attack, health
			// and defence, without modificator bonuses.
			StringToDebug =
                 (player.PlayerSkin == PlayerControll.SkinType.Jack ? (player.Boss.Language == SystemLanguage.Russian ? "Джек " : "Jack ") : (player.Boss.Language == SystemLanguage.Russian ? "Джилл " : "Jill "))
				 + "\n" 
				 + (player.Boss.Language == SystemLanguage.Russian ? "Уровень " : "Level ") 
                 + player.PlayersLevel
                 + "\n" 
				 +  (player.Boss.Language == SystemLanguage.Russian ? "Атака " : "Attack ")
                 + player.Atack
                 + "\n" 
				 + (player.Boss.Language == SystemLanguage.Russian ? "Здоровье " : "Health ")
                 + player.HealthPoints 
                 + "\n" + 							 
				(player.Boss.Language == SystemLanguage.Russian ? "Защита " : "Defense ") + player.Def;

		}
		return StringToDebug;
	}
	//--------------------Структуры    ------------------------	
	// Тип предмета
	public enum TypeOfIteam { 
		/// <summary>
		/// Nothing marks an empty cell and is the value DeleteIteam sets; a Player cell is cleared
		/// on entry.
		/// </summary>
		Enemy, File, HP, Energy, Сoin, Random, Nothing, Portal, NewPortal, Tranzistor, Blocked, 
		Tower, Connector, Abilities, Modificator, Gold, Player
	};
	/// <summary>
	/// Serializable, so Unity can store it and show it in the inspector.
	/// </summary>
	[System.Serializable]
	public struct ModificatorStruct { // сделан
		/// <summary>
		/// NaN marks an empty slot; Hard and Soft map to player slots 0 and 1 through ModsKind - 1.
		/// </summary>
		public enum Kind { NaN, Hard, Soft }; // тип модификации
		/// <summary>
		/// The first eight values are Hard types and the last eight are Soft, as
		/// DropSomeModificator rolls them.
		/// </summary>
		public enum TypeOfMod { LogicBomb, Virus, RootKit, Exploit, Trojan, Networm, BackDoor, Dropper, Antivirus, 
			FireWall, Heuristic, SandBox, Emulated, Signature, Proactive, Virtual}// активные бронебойные устройства
		/// <summary>
		/// Values 1 to 8 are Hard effects and 9 to 16 are Soft effects; Null means no effect.
		/// </summary>
		public enum Effect { Null, Leech, Copy, Piercer, Hypertread, Chain,
			TSR, Recharge, Enrage, Backup, Capacitor, Bias, Cumulative, 
			Conduction, Cloud, Reserve, DoS
		}// взаимодействие устройств
		/// <summary>
		/// The integer value indexes MultiplierOfWeapons and follows the order of
		/// RatesOfLegendaryWeapons.
		/// </summary>
		public enum TypeOfLegendary { Base, Legendary, SuperLegendary }
		public string Name;
		public int Level;
		public int HealthInc;
		public int DefInc;
		public int AtackInc;
		public float CritInc;
		public float ComboInc;
		public float DodgeInc;
		public Kind ModsKind; 
		public TypeOfMod ModsType; 
		public Effect ModsEffect;
		public TypeOfLegendary LegendaryStat;
		public int Upgrade;
		/// <summary>
		/// 17 names in the same order as Effect.
		/// </summary>
		public static string[] LocalizedNames = new string[17] {"Null", "Вампиризм", "Копия атаки", "Пробой защиты",  "Многозадачность",  "Цепная реакция", 
			"Резидент", "Зарядка",  "Перенос питания", "Бэкап", "Конденсатор", "Смещение",  "Кумулятивность", "Проводимость",  "Облако", "Резерв", "DoS" }; // для последующей локализации
		/// <summary>
		/// Clears every field of the copy and returns it, so Modificator-- empties the stored
		/// struct in place.
		/// </summary>
		public static ModificatorStruct operator-- (ModificatorStruct obj1){
			obj1.Level = 0;
			obj1.HealthInc = 0;
			obj1.DefInc = 0;
			obj1.AtackInc = 0;
			obj1.CritInc = 0;
			obj1.ComboInc = 0;
			obj1.DodgeInc = 0;
			obj1.Name = String.Empty;
			obj1.ModsKind = Kind.NaN;
			obj1.ModsEffect = Effect.Null;
			obj1.ModsType = TypeOfMod.LogicBomb;
			obj1.LegendaryStat = TypeOfLegendary.Base;
			obj1.Upgrade = 0;
			return obj1;
		}
	}
	public struct ConnectorStruct { // Сделан
		public bool ConnectorIsActiv;
	}
	/// <summary>
	/// A Key of 0 means the enemy holds no key. Infection counts down from 4 through
	/// CheckInfection.
	/// </summary>
	public struct EnemyStruct { // Сделан
		public enum EnemyEffect { Null, Leech, Copy, Piercer, TSR, Recharge, Enrage };
		public int Level;
		public int Experience;
		public int Atack;
		public int Def;
		public int Health;
		public int MaxHP;
		public int Key;

		public int Infection;
		public GameObject InfectEffect;
		public EnemyEffect Effect;
	}
	public struct FileStruct { // Сделан
		public int Number;
		public bool Actived;
		public bool ShowNumber;
	}
	public struct NewPortalStruct { // сделан
		public int NumberOfCube;
		public bool Open;
	}
	/// <summary>
	/// Activated only switches the info text shown by GetInfo.
	/// </summary>
	public struct TranzistorStruct { // Сделан
		public int Key;
		public int ValueActivation;
		public bool Activated;
	}
	public struct AbilitiesStruct { // Сделан
		public TypeOfAbilitiesEnum TypeOfAbilities;
		public string Name;
		/// <summary>
		/// Same pattern as the modificator: Ability-- stores an empty ability.
		/// </summary>
		public static AbilitiesStruct operator-- (AbilitiesStruct obj1){
			obj1.TypeOfAbilities = TypeOfAbilitiesEnum.NaN;
			obj1.Name = String.Empty;
			return obj1;
		}
	}
	// Все возможные способности - включить в тип модификации
	public enum TypeOfAbilitiesEnum { NaN, NoWalls, ThroughWall, IncreaseEnergy, LightTread, MovementWithoutRotation, Vampire, IncreaseAtk, IncreaseDef, IncreaseHP, ProlongationCombo}
}
