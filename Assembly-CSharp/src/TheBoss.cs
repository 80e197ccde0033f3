/*
 * Keeps one JSON save document, ProgressInfo, as the player's state between runs. Awake copies the
 * scene's player into startState before it reads the save, so ReadState can fall back to a scene
 * value for any key the save lacks. WriteState copies the live player, skill toggles and
 * achievements back into the document before each SaveProgress. A level runs StartLevel, then
 * BeginLevel (new levels only), LoadCubeOn and ShowControlsWhenBuilt; a port enters StartLevel
 * again with newLevel false, and LoadNextLevel counts the bonus and records the completion before
 * it saves. GetPlayerStateData and SetDataFromServer turn the same state into the cloud model and
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Boomlagoon.JSON;
using TalvoVo.Protocol.Models;
using UnityEngine;

// The game's director, on the object named "Boss". Awake (before the other scripts' Awake/OnEnable read it) sets
// MyInstance, loads the tables and the save (ProgressInfo, kept as JSON in PlayerPrefs) and starts the lives and
// the rate-us count; Start opens the map's levels and signs in for the cloud sync. It builds the cubes of a level
// (StartLevel), ends it (LoadNextLevel), restarts it, goes back to the city, keeps the progress and achievements.
// The data tables and their generators are in TheBossTables.cs.
public partial class TheBoss : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and read by other scripts; it is null until this object's Awake has run.
	/// </summary>
	public static TheBoss MyInstance;

	// A counter achievement is counted while below this, and set above it once unlocked.
	public static int IncrementBoundaryAchievment = 100000;

	// The PlayerPrefs key of the save and the name of a cube prefab's child the player walks on.
	public const string SaveKey = "ProgressInfo";
	public const string WorkPlaneName = "WorkPlane";

	[Header("Scene")]
	public PlayerControll Player;
	public CameraManager TheCamera;
	public AudiomanagerScript AudioManager;
	public AudioSource SoundSource;
	public MapManager Map;
	public GameObject MyUI;
	public GameObject SkinChosePanel;
	public CubesBackground BackGroundOfCubes;
	public MyPoolManager PoolManagerScript;
	public LiveManager LiveManager;
	public GameObject FXDestruct;
	public GameObject[] CubePrefabs;   // by cube size: [0] 3x3x3, [1] 4x4x4, [2] 5x5x5
	public Mesh[] PlayersSkins;
	public Texture SkinDefault;
	public Texture Skin8Bit;

	[Header("Settings and progress")]
	public SystemLanguage Language;
	public bool PlaySounds = true;
	public int AnaliticPermission = 1;
	/// <summary>
	/// Holds the keys WriteState writes, plus "PlayerSkin", "OpenLevels", "Progress", "PlayerLifes"
	/// and "RateUsArr", which are set directly where they change.
	/// </summary>
	public JSONObject ProgressInfo;
	public LocalAchievments LocalAchievmentsData = new LocalAchievments();
	public double PathOfSamuraProgress = 1;
	/// <summary>
	/// The fewest moves by completed city-point line (CurrCityPoint.NumberOfLine), lowered only by
	/// a better run in RecordCompletion.
	/// </summary>
	public Dictionary<int, int> MinMovements = new Dictionary<int, int>();

	[Header("Current level")]
	public int CurrLine;
	public int StartLevelLine;
	public int TotalLVL;
	public int MaxLvlOnLevel;
	public int MinLvlOnLevel;
	public int CountEnemy;
	public LevelInfo LevelInfo;
	/// <summary>
	/// The LevelInfo of cubes already visited in this level, keyed by table line. StartLevel uses
	/// an entry here before the table row, and BeginLevel clears it.
	/// </summary>
	public Dictionary<int, LevelInfo> NotTableLevelInfo = new Dictionary<int, LevelInfo>();
	public GameObject CubeDidLoaded;
	public CityPoint CurrCityPoint;
	public bool ShowMap = true;
	public float BeginLevelTime;
	/// <summary>
	/// Replaced with zeros by BeginLevel and added to by CountBonus when the level ends.
	/// </summary>
	public LevelBonus Bonus = new LevelBonus();

	[Header("Balance")]
	public float RateEffectOnMob = 0.15f;
	public float RateEffectOnModidficator = 0.25f;
	public float[] RatesOfLegendaryWeapons = { 0.9f, 0.08f, 0.02f };
	public float[] MultiplierOfWeapons = { 1f, 1.5f, 2f };
	public int[] AmountOfWeaponsUpgrades = { 3, 5, 7 };
	public float BasePTSOnMobs = 0.5f;
	public float RateGold = 0.3f;
	public float RateModificator = 0.1f;
	public float RateBytes = 0.2f;
	public int BytesFromMobs = 5;

	// How many of a kind the tutorial asks the player to pick up before its next stage.
	private const int TutorialPickUps = 3;

	private JSONObject startState;          // the scene's player, as a save: the defaults of every key
	private Quaternion playerOnPlane;
	/// <summary>
	/// Captured once in Awake, before the save is read, so ApplySkills adds the skill values to
	/// fixed bases each time instead of stacking them onto the previous result.
	/// </summary>
	private float baseCrit, baseDodge, baseCombo;
	private int cubeLine;                   // the line of the cube now loaded (CurrLine may already point on)
	/// <summary>
	/// Set by StartPOSLevels; they are read only when the line being started is the POS template
	/// line.
	/// </summary>
	private int posEnemies, posMinLvl, posMaxLvl;

	#region Start-up

	void Awake()
	{
		MyInstance = this;
		// Makes int.Parse, number formatting and DateTime text use '.' and one fixed format on
		// every device, since the tables and the save are parsed with the current culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (StrGrid == null)
			LoadTables();
		Language = Application.systemLanguage;

		// The player is snapshotted into startState before ReadState overwrites it; in the other
		// order, the defaults would be the saved values.
		playerOnPlane = Player.transform.localRotation;
		baseCrit = Player.Crit;
		baseDodge = Player.Dodge;
		baseCombo = Player.ComboRate;
		startState = new JSONObject();
		WriteState(startState);

		// Parse gives null when there is no save yet, and an empty document stands in for it.
		ProgressInfo = JSONObject.Parse(PlayerPrefs.GetString(SaveKey, string.Empty)) ?? new JSONObject();
		// The default keys go in before ReadState and before LiveManager.Initialize, which needs
		// one "PlayerLifes" entry per life.
		AddGameKeys();
		ReadState();

		LiveManager.Initialize(ProgressInfo.GetArray("PlayerLifes"));

		// [0] is the day of the year of the first run, and [1] is the count of days played.
		JSONArray rate = ProgressInfo.GetArray("RateUsArr");
		RateUsUI.DataOnStartApp = DateTime.Now;
		RateUsUI.InstallDay = (int)rate[0].Number;
		RateUsUI.DaysOfRegularyPlaying = (int)rate[1].Number;
		RateUsUI.Calculate();

		// Writes the merged document back at once, so the defaults just added exist in storage
		// too.
		SaveProgress();
	}

	void Start()
	{
		// The map's points are built from the progress and access keys that Awake has already
		// read.
		Map.RegenereateAllPoints();
		Social.localUser.Authenticate(success =>
		{
			// The cloud sync starts only after a successful sign-in; a failure does nothing more.
			if (success)
			{
				StartCoroutine(TalvoVoProtocol.Init(Social.localUser.id));
			}
		});
	}

	// The keys other scripts read from ProgressInfo, with their defaults when the save lacks them.
	void AddGameKeys()
	{
		// Pads the saved lives up to LiveManager.Lives.Length, each new entry set to one minute
		// before now. A longer saved array is kept as it is.
		JSONArray lifes = ProgressInfo.GetArray("PlayerLifes") ?? new JSONArray();
		while (lifes.Length < LiveManager.Lives.Length)
		{
			lifes.Add(DateTime.Now.AddMinutes(-1).ToString());
		}
		ProgressInfo.Add("PlayerLifes", lifes);
		if (!ProgressInfo.ContainsKey("PlayerSkin"))
		{
			ProgressInfo.Add("PlayerSkin", 0);
		}
		if (!ProgressInfo.ContainsKey("OpenLevels"))
		{
			ProgressInfo.Add("OpenLevels", 0);
		}
		if (!ProgressInfo.ContainsKey("Progress"))
		{
			ProgressInfo.Add("Progress", 0);
		}
		if (ProgressInfo.GetArray("RateUsArr") == null)
		{
			JSONArray rate = new JSONArray();
			// A fresh save begins with today's day of the year and a count of 1.
			rate.Add(DateTime.Now.DayOfYear);
			rate.Add(1);
			ProgressInfo.Add("RateUsArr", rate);
		}
	}

	public void ChooseSkin(int skin)
	{
		ProgressInfo.Add("PlayerSkin", skin);
		// The skin number counts from 1 in this method. Skin 1 is SkinType.Null + 1 and uses
		// PlayersSkins[0], HUD avatar [0] and info-panel avatar [2], because the info panel's
		// avatars sit two places further along AvatarsSprites.
		Player.PlayerSkin = PlayerControll.SkinType.Null + skin;
		Player.GetComponent<MeshFilter>().mesh = PlayersSkins[skin - 1];
		Player.HPImg.Avatar.sprite = Player.HPImg.InfoPlayer.AvatarsSprites[skin - 1];
		Player.HPImg.InfoPlayer.Avatar.sprite = Player.HPImg.InfoPlayer.AvatarsSprites[skin + 1];
		SkinChosePanel.SetActive(false);
		Player.HPImg.MainCityPanel.gameObject.SetActive(true);
		SaveProgress();
	}

	#endregion

	#region Levels

	/// <summary>
	/// newLevel is true when a level starts from the map or a restart, and false when the player
	/// arrives through a port from the cube in play.
	/// </summary>
	public void StartLevel(int line, bool newLevel = true)
	{
		if (!newLevel && int.Parse(StrGridLevels[LevelsCol.Level, line]) != TotalLVL)
		{
			// A port into another level is the exit of this one.
			CurrLine = cubeLine;
			LoadNextLevel();
			return;
		}
		CubeInfo oldCube = null;
		if (newLevel)
		{
			TearDownLevel();
			BeginLevel(line);
		}
		else
		{
			// On a port the old cube stays until the new one is built, then its destruct animation
			// hands over to the new cube.
			oldCube = Player.TheCube;
		}
		CurrLine = line;
		cubeLine = line;
		// The tutorial runs only when a new level starts with table level 0.
		bool tutorial = newLevel && TotalLVL == 0;

		LevelInfo restored;
		if (NotTableLevelInfo.TryGetValue(line, out restored))
		{
			LevelInfo = restored;
			// A revisited cube keeps the count of keys already taken from weak mobs on it.
			Player.AmountOfGetedKeys = restored.AmountGotKeyLowMobs;
		}
		else
		{
			LevelInfo = ReadLevelInfo(line);
			// Only a fresh read of the POS template line gets posEnemies mobs; a restored entry
			// keeps its own count.
			if (newLevel && line == PathOfSamureTotatlLevel && posEnemies > 0)
			{
				LevelInfo.AmountOfEnemy = posEnemies;
			}
			Player.AmountOfGetedKeys = 0;
		}

		CubeInfo cube = LoadCubeOn(line, tutorial);
		if (oldCube != null)
		{
			oldCube.StartAnimationDestruct(false, cube);
		}
		else
		{
			BackGroundOfCubes.StartAnimationMoveCubeToCenter(CurrLine, cube, true, tutorial);
		}
		// The controls are shown by a coroutine, because the new cube is still off and moving when
		// this returns.
		StartCoroutine(ShowControlsWhenBuilt(cube));
	}

	// A new level: its mob levels, the player's start on it, and the level graph behind the cube.
	void BeginLevel(int line)
	{
		StartLevelLine = line;
		// TotalLVL is the table level of the starting line; it is what StartLevel compares a
		// port's target against.
		TotalLVL = int.Parse(StrGridLevels[LevelsCol.Level, line]);
		MinLvlOnLevel = int.Parse(StrGridLevels[LevelsCol.MinMobLevel, line]);
		MaxLvlOnLevel = int.Parse(StrGridLevels[LevelsCol.MaxMobLevel, line]);
		// On the POS template line the mob levels come from StartPOSLevels instead of the table.
		if (line == PathOfSamureTotatlLevel && posEnemies > 0)
		{
			MinLvlOnLevel = posMinLvl;
			MaxLvlOnLevel = posMaxLvl;
		}
		CountEnemy = 1;
		BeginLevelTime = Time.time;
		NotTableLevelInfo.Clear();
		Bonus = new LevelBonus();

		Player.Keys.Clear();
		Player.AmountOfGetedKeys = 0;
		Player.MovementsCounter = 0;
		Player.Combo = 0;
		Player.LastItem = string.Empty;
		Player.Rebirth = 0;
		Player.Coins = 0;
		Player.Energy = int.Parse(StrGridLevels[LevelsCol.StartEnergy, line]);
		Player.DeltaExperience = Player.Experience;
		// [0] holds the line and [1] holds a count. Starting a different line resets the count,
		// while starting the same line again keeps it.
		if (Player.DieOnTheSameLevelCounter[0] != line)
		{
			Player.DieOnTheSameLevelCounter[0] = line;
			Player.DieOnTheSameLevelCounter[1] = 0;
		}
		ApplySkills();
		// Health starts full, from the value FullHealth adds up.
		Player.HealthPoints = FullHealth();
		Player.HPImg.DialogWindow.SetActive(false);

		BackGroundOfCubes.GenerateLines(line);
	}

	// Builds the line's cube apart from the one in play (so the player's ray finds only the new one), wires it,
	// puts the player on it and fills its faces, then moves it to the centre, switched off until it is shown.
	CubeInfo LoadCubeOn(int line, bool tutorial)
	{
		int size = int.Parse(StrGridLevels[LevelsCol.CubeSize, line]);
		// The prefab index is the size minus 3: size 4 takes CubePrefabs[1]. The cube is built
		// 10000 units down.
		GameObject root = Instantiate(CubePrefabs[size - 3], new Vector3(0f, -10000f, 0f), Quaternion.identity) as GameObject;
		CubeInfo cube = root.GetComponentInChildren<CubeInfo>();
		cube.Boss = this;
		cube.Player = Player;
		// Inactive items are included, so every tile gets its Player, including tiles switched on
		// later.
		IteamManager[] items = root.GetComponentsInChildren<IteamManager>(true);
		for (int i = 0; i < items.Length; i++)
		{
			items[i].Player = Player;
		}
		cube.HorizontRotate.Player = Player;
		cube.VerticalRotate.Player = Player;
		Player.HorizonRotateManager = cube.HorizontRotate;
		Player.VerticalRotateManager = cube.VerticalRotate;
		Player.TheCube = cube;
		CubeDidLoaded = root;

		// Falls back to the root when no WorkPlane child exists; if several exist, the last one
		// found is used.
		Transform plane = root.transform;
		Transform[] children = root.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < children.Length; i++)
		{
			if (children[i].name == WorkPlaneName)
			{
				plane = children[i];
			}
		}
		Player.transform.SetParent(plane);
		// Resets the player's pose on the new plane to the one captured in Awake.
		Player.transform.localRotation = playerOnPlane;
		Player.LoadCube(tutorial);
		if (!tutorial)
		{
			// The tutorial cube skips the normal filling; ShowTutorial fills it stage by stage.
			cube.ActivationOfFaces(Player);
		}
		// Moved to the origin only after the player stands on it and its faces are filled.
		root.transform.position = Vector3.zero;
		// The camera's pursuit aims where the player stood when it began: begin it again from the cube's place.
		TheCamera.StopCoroutine("PursuePlayer");
		TheCamera.StartAnimationPursuePlayer(0.1f);
		return cube;
	}

	LevelInfo ReadLevelInfo(int line)
	{
		LevelInfo info = new LevelInfo();
		info.TotalKeys = LevelInt(LevelsCol.TotalKeys, line);
		// Split on '|'; the parts are indexed as described on LevelInfo.Condition. A table cell
		// that is not a number makes LevelInt throw.
		info.Condition = StrGridLevels[LevelsCol.Condition, line].Split('|');
		info.SkillRaw = LevelInt(LevelsCol.SkillRaw, line);
		info.Hacker = LevelInt(LevelsCol.Hacker, line);
		info.Walls = LevelInt(LevelsCol.Walls, line);
		info.SkinType = LevelInt(LevelsCol.SkinType, line);
		info.TotalEnergy = LevelInt(LevelsCol.TotalEnergy, line);
		info.TotalCoin = LevelInt(LevelsCol.TotalCoin, line);
		info.AmountOfHP = LevelInt(LevelsCol.AmountOfHP, line);
		info.AmountOfEnemy = LevelInt(LevelsCol.AmountOfEnemy, line);
		info.AmountOfRandom = LevelInt(LevelsCol.AmountOfRandom, line);
		info.AmountOfEnergy = LevelInt(LevelsCol.AmountOfEnergy, line);
		info.AmountOfCoins = LevelInt(LevelsCol.AmountOfCoins, line);
		info.AmountOfFiles = LevelInt(LevelsCol.AmountOfFiles, line);
		info.AmountOfTowers = LevelInt(LevelsCol.AmountOfTowers, line);
		info.ShowNumbersOfFilesInTheBegin = LevelInt(LevelsCol.ShowNumbersOfFilesInTheBegin, line) != 0;
		info.Files = LevelInt(LevelsCol.Files, line);
		info.NecessaryEnergyActivation = LevelInt(LevelsCol.NecessaryEnergyActivation, line);
		// An unpowered cube gets its ports when its connector is powered.
		info.NewPortals = info.NecessaryEnergyActivation > 0 ? new string[0] : StrGridLevels[LevelsCol.NewPortals, line].Split('|');
		info.HighMobs = StrGridLevels[LevelsCol.HighMobs, line].Split('|');
		info.Tranzistors = StrGridLevels[LevelsCol.Tranzistors, line].Split('|');
		info.ColorOfCube = StrGridLevels[LevelsCol.ColorOfCube, line].Split('|');
		// Russian first and English second, the order LevelInfo's message arrays are read in.
		info.MsgStart = new string[] { StrGridLevels[LevelsCol.MsgStartRu, line], StrGridLevels[LevelsCol.MsgStartEn, line] };
		info.MsgEvent = new string[] { StrGridLevels[LevelsCol.MsgEventRu, line], StrGridLevels[LevelsCol.MsgEventEn, line] };
		info.InfectedСage = LevelInt(LevelsCol.InfectedCage, line) != 0;
		return info;
	}

	int LevelInt(int column, int line)
	{
		// Parsed with the invariant culture set in Awake; a cell that is not a number throws
		// FormatException.
		return int.Parse(StrGridLevels[column, line]);
	}

	// The controls come back once the cube is built and the player stands on it.
	IEnumerator ShowControlsWhenBuilt(CubeInfo cube)
	{
		yield return 0;
		// Waits until both the cube and the player are active. The Unity null test ends the wait
		// if the cube is destroyed first, and no controls are shown in that case.
		while (cube && !(cube.gameObject.activeSelf && Player.gameObject.activeSelf))
		{
			yield return 0;
		}
		if (cube)
		{
			Player.HPImg.ButtonsControll.SetActive(true);
			Player.HPImg.ButtonOpenMainMenu.SetActive(true);
			// After the buttons are shown again, the blocked directions are switched off.
			Player.HPImg.OffForbiddenButton(Player.PosiblePath());
			Player.UpdateStats();
		}
	}

	public void LoadNextLevel()
	{
		// The bonus and the completion are recorded before saving, while LevelInfo still describes
		// the cube just played.
		CountBonus();
		RecordCompletion();
		SaveProgress();
		// The player is unparented first, so it survives the cube's destruction.
		Player.transform.SetParent(null);
		Player.TheCube.StartAnimationDestruct(true);
	}

	// Walls, infected cubes, towers and beaten hackers on the cubes of this level the player went through.
	void CountBonus()
	{
		List<int> lines = new List<int>(NotTableLevelInfo.Keys);
		// The cube in play is counted from its live LevelInfo, even when an older entry for its
		// line exists.
		if (!lines.Contains(cubeLine))
		{
			lines.Add(cubeLine);
		}
		foreach (int line in lines)
		{
			LevelInfo info = line == cubeLine ? LevelInfo : NotTableLevelInfo[line];
			Bonus.Walls += info.Walls;
			Bonus.Blocks += info.InfectedСage ? 1 : 0;
			Bonus.Towers += info.AmountOfTowers;
			// A hacker counts as beaten when the table row had one and its energy is now 0. For
			// example, a row with 40 and a live value of 0 adds 1.
			if (info.Hacker == 0 && LevelInt(LevelsCol.Hacker, line) > 0)
			{
				Bonus.Hacker++;
			}
		}
	}

	void RecordCompletion()
	{
		// Lines before PathOfSamureTotatlLevel are map levels, and the template line is a POS run;
		// any other start line records nothing here.
		if (StartLevelLine < PathOfSamureTotatlLevel)
		{
			int done = CurrCityPoint.NumberOfLine;
			if (!Player.CompletedLevels.Contains(done))
			{
				Player.CompletedLevels.Add(done);
			}
			int[] keys = CurrCityPoint.GetAccessKeys();
			for (int i = 0; i < keys.Length; i++)
			{
				if (!AccessKeys.Contains(keys[i]))
				{
					AccessKeys.Add(keys[i]);
				}
			}
			// Only moves forward: with Progress 3 and TotalLVL 3 it becomes 4, and with Progress 5
			// it stays 5.
			if (ProgressInfo.GetNumber("Progress") <= TotalLVL)
			{
				ProgressInfo.Add("Progress", TotalLVL + 1);
			}
			int best;
			// Kept when there is no entry yet, or when this run took fewer moves.
			if (!MinMovements.TryGetValue(done, out best) || Player.MovementsCounter < best)
			{
				MinMovements[done] = Player.MovementsCounter;
			}
		}
		else if (StartLevelLine == PathOfSamureTotatlLevel)
		{
			Player.WinsInSimulations++;
			int won = POSButtonActivator._Instance.POSlevel;
			// With progress 4, winning POS level 4 makes it 5, while winning level 2 leaves it at
			// 4.
			if (won >= PathOfSamuraProgress)
			{
				PathOfSamuraProgress = won + 1;
			}
		}
	}

	public void RestartLevel()
	{
		TearDownLevel();
		Player.HPImg.PanelComplete.gameObject.SetActive(false);
		if (StartLevelLine == PathOfSamureTotatlLevel && POSButtonActivator._Instance != null)
		{
			int level = POSButtonActivator._Instance.POSlevel;
			// A POS restart reads the mob count for this POS level from StrGrid again, so it
			// rebuilds with the same parameters.
			StartPOSLevels(level, int.Parse(StrGrid[27, level + 1]));
		}
		else
		{
			StartLevel(StartLevelLine);
		}
	}

	// A Path-of-Samurai level: mobs from its level up, levelParam of them, on the POS template cube.
	public void StartPOSLevels(int posLevel, int levelParam)
	{
		posEnemies = levelParam;
		posMinLvl = posLevel;
		// Mobs are up to two levels above the POS level, capped at StrGrid's second size minus 3.
		// With 40 entries in that dimension, POS level 37 gives 37..37.
		posMaxLvl = Mathf.Min(posLevel + 2, StrGrid.GetLength(1) - 3);
		if (CityPoint._Instance != null)
		{
			CurrCityPoint = CityPoint._Instance;
		}
		if (ShowMap && CityPoint._Instance != null)
		{
			// With the map showing, the city's hide animation runs first; otherwise the template
			// line starts at once.
			CityPoint._Instance.StartAnimationHideCityAnGoDange(true);
		}
		else
		{
			StartLevel(PathOfSamureTotatlLevel);
		}
	}

	public void BackToCity(bool openSkillPanel)
	{
		TearDownLevel();
		Player.HPImg.PanelComplete.gameObject.SetActive(false);
		Player.HPImg.PanelMainMenu.SetActive(false);
		ShowMap = true;
		Map.enabled = true;
		Map.StartAnimationShowCity();
		TheCamera.CamToStartPosition();
		TheCamera.Music.clip = AudioManager.MainCityTheme;
		if (PlaySounds)
		{
			TheCamera.Music.Play();
		}
		Player.HPImg.MainCityPanel.gameObject.SetActive(true);
		if (openSkillPanel)
		{
			SkillsModificate skills = Player.HPImg.PanelSkillsModificate;
			skills.gameObject.SetActive(true);
			// The skill panel opens on the row of the last played level's SkillRaw, since
			// LevelInfo still holds that level.
			skills.SetInteractableForGroup(LevelInfo.SkillRaw);
			skills.StartRawAnimation(LevelInfo.SkillRaw);
		}
	}

	// Removes the cube in play (its items and hackers go back to the pool, the player stays) and the level graph.
	void TearDownLevel()
	{
		if (CubeDidLoaded)
		{
			if (Player.TheCube)
			{
				// Moving enemies go first, then every item, including inactive ones, is released
				// through DeleteIteam before the cube is destroyed.
				Player.TheCube.DeleteAllMovingEnemy();
			}
			IteamManager[] items = CubeDidLoaded.GetComponentsInChildren<IteamManager>(true);
			for (int i = 0; i < items.Length; i++)
			{
				items[i].DeleteIteam();
			}
			// The player is unparented before the cube goes, so it is not destroyed with it.
			Player.transform.SetParent(null);
			// DestroyImmediate removes the cube now instead of at the end of the frame, so the
			// cube that StartLevel builds right after is the only one in the scene.
			DestroyImmediate(CubeDidLoaded);
		}
		CubeDidLoaded = null;
		BackGroundOfCubes.StopAllCoroutines();
		BackGroundOfCubes.Reset();
		Player.HPImg.DialogWindow.SetActive(false);
		Player.HPImg.TutorialPanel.SetActive(false);
		Player.HPImg.PanelMissiontext.SetActive(false);
	}

	// The tutorial cube is built empty; its stages fill it: batteries, weak programs, memory modules, files, and
	// at last the exit.
	public IEnumerator ShowTutorial(CubeInfo cube)
	{
		bool ru = Language == SystemLanguage.Russian;
		Player.HPImg.TutorialPanel.SetActive(true);

		Player.HPImg.ShowMissionText(ru ? "Каждый шаг стоит энергии. Соберите батарейки." : "Every step costs energy. Collect the batteries.");
		cube.SetAllItemsToInative(true);
		cube.ActivationOfFacesTutorial(Player, true, true);
		yield return WaitForPickUps(cube, IteamManager.TypeOfIteam.Energy, TutorialPickUps);
		// Each stage stops when the cube is gone, for example after the player leaves the level.
		if (!cube)
		{
			yield break;
		}

		Player.HPImg.ShowMissionText(ru ? "Шагните на программу, чтобы атаковать её." : "Step onto a program to attack it.");
		ClearFaces(cube);
		cube.ActivationOfFacesTutorial(Player, true);
		RefreshButtons();
		// The second stage waits until the keys taken reach the count in Condition[1].
		while (cube && Player.AmountOfGetedKeys < int.Parse(LevelInfo.Condition[1]))
		{
			yield return 0;
		}
		if (!cube)
		{
			yield break;
		}

		Player.HPImg.ShowMissionText(ru ? "Соберите байты из модулей памяти." : "Collect the bytes from the memory modules.");
		ClearFaces(cube);
		cube.ActivationOfFacesTutorial(Player, true, true, true);
		RefreshButtons();
		yield return WaitForPickUps(cube, IteamManager.TypeOfIteam.Сoin, TutorialPickUps);
		if (!cube)
		{
			yield break;
		}

		Player.HPImg.ShowMissionText(ru ? "Активируйте файлы по порядку номеров." : "Activate the files in the order of their numbers.");
		ClearFaces(cube);
		cube.ActivationOfFacesTutorial(Player, true, true, true, true);
		RefreshButtons();
		yield return WaitForPickUps(cube, IteamManager.TypeOfIteam.File, LevelInfo.AmountOfFiles);
		if (!cube)
		{
			yield break;
		}

		Player.HPImg.TutorialPanel.SetActive(false);
		cube.AddPortal();
		RefreshButtons();
	}

	// Waits until the player has taken the given number of items of a kind (or all there are).
	IEnumerator WaitForPickUps(CubeInfo cube, IteamManager.TypeOfIteam type, int number)
	{
		// With 5 batteries on the cube and number 3, left is 2, and the wait ends when 2 or fewer
		// remain.
		int left = CountItems(cube, type) - number;
		while (cube && CountItems(cube, type) > left)
		{
			yield return 0;
		}
	}

	// Each stage starts on empty tiles (an item is only set on a tile that holds none).
	static void ClearFaces(CubeInfo cube)
	{
		IteamManager[] items = cube.GetComponentsInChildren<IteamManager>();
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].IteamType != IteamManager.TypeOfIteam.Player)
			{
				items[i].DeleteIteam();
			}
		}
	}

	static int CountItems(CubeInfo cube, IteamManager.TypeOfIteam type)
	{
		int count = 0;
		// Only active items are found, so a taken item counts as gone once it is switched off or
		// changes type.
		IteamManager[] items = cube.GetComponentsInChildren<IteamManager>();
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].IteamType == type)
			{
				count++;
			}
		}
		return count;
	}

	void RefreshButtons()
	{
		Player.HPImg.SetTextOnTheButtonContoll(Player.Scan.ScanNearestItems());
	}

	#endregion

	#region Persistence

	public void SaveProgress()
	{
		WriteState(ProgressInfo);
		// The whole document is written, including the keys set outside WriteState;
		// PlayerPrefs.Save flushes it to storage at once.
		PlayerPrefs.SetString(SaveKey, ProgressInfo.ToString());
		PlayerPrefs.Save();
	}

	public void ResetProgress()
	{
		// An empty document makes ReadState fall back to startState for every key, which returns
		// the player to the scene's values.
		ProgressInfo = new JSONObject();
		AddGameKeys();
		ReadState();
		Player.PlayerSkin = PlayerControll.SkinType.Null;
		JSONArray lifes = ProgressInfo.GetArray("PlayerLifes");
		for (int i = 0; i < LiveManager.Lives.Length; i++)
		{
			// Each life is reset from the fresh "PlayerLifes" times that AddGameKeys just wrote.
			LiveManager.Lives[i].SetState(DateTime.Parse(lifes[i].Str));
		}
		LiveManager.SortLives();
		Map.RegenereateAllPoints();
		SaveProgress();
	}

	public void SaveScores()
	{
		// The results of the reports are ignored.
		Social.ReportScore((long)Player.Experience, "LEADERBOARD_ID_EXPERIENCE", success => { });
		Social.ReportScore((long)PathOfSamuraProgress, "LEADERBOARD_ID_PATH_OF_SAMURAI", success => { });
	}

	// The player's state and the settings, into a save document.
	void WriteState(JSONObject save)
	{
		save.Add("PlayersLevel", Player.PlayersLevel);
		save.Add("Experience", Player.Experience);
		save.Add("Atack", Player.Atack);
		save.Add("Def", Player.Def);
		save.Add("MaxHP", Player.MaxHP);
		save.Add("Gold", Player.Gold);
		save.Add("TotalGold", Player.TotalGold);
		save.Add("DeathCount", Player.DeathCount);
		save.Add("MobKillCount", Player.MobKillCount);
		save.Add("TeleportationsCount", Player.TeleportationsCount);
		save.Add("WinsInSimulations", Player.WinsInSimulations);

		JSONArray mods = new JSONArray();
		for (int i = 0; i < Player.Modificators.Length; i++)
		{
			mods.Add(ModToJson(Player.Modificators[i]));
		}
		save.Add("Modificators", mods);
		save.Add("CompletedLevels", IntsToJson(Player.CompletedLevels));
		save.Add("AccessKeys", IntsToJson(AccessKeys));
		JSONObject moves = new JSONObject();
		foreach (KeyValuePair<int, int> pair in MinMovements)
		{
			// JSON keys are strings, so the line numbers are written as text and parsed back in
			// ReadState.
			moves.Add(pair.Key.ToString(), pair.Value);
		}
		save.Add("MinMovements", moves);
		save.Add("PathOfSamuraProgress", PathOfSamuraProgress);

		SkillsModificate skills = Player.HPImg.PanelSkillsModificate;
		JSONObject toggles = new JSONObject();
		toggles.Add("Crit", BoolsToJson(skills.GetToggles(skills.CritButtonsGroup)));
		toggles.Add("Dodge", BoolsToJson(skills.GetToggles(skills.DodgeButtonsGroup)));
		toggles.Add("Combo", BoolsToJson(skills.GetToggles(skills.ComboButtonsGroup)));
		save.Add("Skills", toggles);

		JSONObject achievements = new JSONObject();
		// Every public field of LocalAchievments is written under its own name. Any field that is
		// not a bool is cast to int, so a field of another type would throw InvalidCastException
		// here.
		foreach (FieldInfo field in typeof(LocalAchievments).GetFields())
		{
			object value = field.GetValue(LocalAchievmentsData);
			if (value is bool)
			{
				achievements.Add(field.Name, (bool)value);
			}
			else
			{
				achievements.Add(field.Name, (int)value);
			}
		}
		save.Add("Achievements", achievements);
		save.Add("PlaySounds", PlaySounds);
		save.Add("AnaliticPermission", AnaliticPermission);
	}

	// The save document into the player and the settings; a key the save lacks reads as the scene's value.
	void ReadState()
	{
		Player.PlayersLevel = (int)Saved("PlayersLevel").Number;
		Player.Experience = (float)Saved("Experience").Number;
		Player.Atack = (int)Saved("Atack").Number;
		Player.Def = (int)Saved("Def").Number;
		Player.MaxHP = (int)Saved("MaxHP").Number;
		Player.Gold = (int)Saved("Gold").Number;
		Player.TotalGold = (int)Saved("TotalGold").Number;
		Player.DeathCount = (int)Saved("DeathCount").Number;
		Player.MobKillCount = (int)Saved("MobKillCount").Number;
		Player.TeleportationsCount = (int)Saved("TeleportationsCount").Number;
		Player.WinsInSimulations = (int)Saved("WinsInSimulations").Number;

		JSONArray mods = Saved("Modificators").Array;
		// Saved entries beyond the player's slots are ignored; missing entries leave the slot as
		// it was.
		for (int i = 0; i < Player.Modificators.Length && i < mods.Length; i++)
		{
			Player.Modificators[i] = JsonToMod(mods[i].Obj);
		}
		Player.CompletedLevels.Clear();
		Player.CompletedLevels.AddRange(JsonToInts(Saved("CompletedLevels").Array));
		AccessKeys.Clear();
		AccessKeys.AddRange(JsonToInts(Saved("AccessKeys").Array));
		MinMovements.Clear();
		JSONObject moves = Saved("MinMovements").Obj;
		// Only the lines in CompletedLevels are read back, so a move count for any other line is
		// dropped.
		for (int i = 0; i < Player.CompletedLevels.Count; i++)
		{
			string key = Player.CompletedLevels[i].ToString();
			if (moves.ContainsKey(key))
			{
				MinMovements[Player.CompletedLevels[i]] = (int)moves.GetNumber(key);
			}
		}
		PathOfSamuraProgress = Saved("PathOfSamuraProgress").Number;

		JSONObject toggles = Saved("Skills").Obj;
		SetSkillToggles(JsonToBools(toggles.GetArray("Crit")), JsonToBools(toggles.GetArray("Dodge")), JsonToBools(toggles.GetArray("Combo")));

		LocalAchievmentsData = new LocalAchievments();
		JSONObject achievements = Saved("Achievements").Obj;
		foreach (FieldInfo field in typeof(LocalAchievments).GetFields())
		{
			// A key the save lacks keeps the field's default, false or 0.
			if (!achievements.ContainsKey(field.Name))
			{
				continue;
			}
			if (field.FieldType == typeof(bool))
			{
				field.SetValue(LocalAchievmentsData, achievements.GetBoolean(field.Name));
			}
			else
			{
				field.SetValue(LocalAchievmentsData, (int)achievements.GetNumber(field.Name));
			}
		}
		PlaySounds = Saved("PlaySounds").Boolean;
		AnaliticPermission = (int)Saved("AnaliticPermission").Number;

		// The skills are applied after their toggles are restored, then health is filled.
		ApplySkills();
		Player.HealthPoints = FullHealth();
	}

	JSONValue Saved(string key)
	{
		// startState holds every key WriteState writes, so any key it writes resolves here.
		return ProgressInfo.ContainsKey(key) ? ProgressInfo[key] : startState[key];
	}

	// The toggles of the skill panel, when they fit it.
	void SetSkillToggles(bool[] crit, bool[] dodge, bool[] combo)
	{
		SkillsModificate skills = Player.HPImg.PanelSkillsModificate;
		int count = skills.GetToggles(skills.CritButtonsGroup).Length;
		// The toggles are applied only when all three arrays and all three panel groups have the
		// same length. A save whose rows hold 4 values for a panel of 5 leaves the panel
		// unchanged.
		if (crit.Length == count && dodge.Length == count && combo.Length == count
			&& skills.GetToggles(skills.DodgeButtonsGroup).Length == count && skills.GetToggles(skills.ComboButtonsGroup).Length == count)
		{
			skills.SetToggleTable(crit, dodge, combo);
		}
	}

	// The skills chosen on the skill panel add to the player's crit, dodge and combo.
	void ApplySkills()
	{
		SkillsModificate skills = Player.HPImg.PanelSkillsModificate;
		// Each stat is its scene base plus the value of its toggles, so calling this again does
		// not add twice.
		Player.Crit = baseCrit + skills.GetSkillValue(skills.GetToggles(skills.CritButtonsGroup), 0);
		Player.Dodge = baseDodge + skills.GetSkillValue(skills.GetToggles(skills.DodgeButtonsGroup), 1);
		Player.ComboRate = baseCombo + skills.GetSkillValue(skills.GetToggles(skills.ComboButtonsGroup), 2);
	}

	int FullHealth()
	{
		// Counts only the first two module slots: MaxHP 100, IncrementMaxHP 10 and modules with 5
		// and 0 give 115.
		return Player.MaxHP + Player.IncrementMaxHP + Player.Modificators[0].HealthInc + Player.Modificators[1].HealthInc;
	}

	static JSONObject ModToJson(IteamManager.ModificatorStruct mod)
	{
		JSONObject json = new JSONObject();
		// A module without a name is written with an empty name; the enums are written as their
		// numbers.
		json.Add("Name", mod.Name ?? string.Empty);
		json.Add("Level", mod.Level);
		json.Add("HealthInc", mod.HealthInc);
		json.Add("DefInc", mod.DefInc);
		json.Add("AtackInc", mod.AtackInc);
		json.Add("CritInc", mod.CritInc);
		json.Add("ComboInc", mod.ComboInc);
		json.Add("DodgeInc", mod.DodgeInc);
		json.Add("ModsKind", (int)mod.ModsKind);
		json.Add("ModsType", (int)mod.ModsType);
		json.Add("ModsEffect", (int)mod.ModsEffect);
		json.Add("LegendaryStat", (int)mod.LegendaryStat);
		json.Add("Upgrade", mod.Upgrade);
		return json;
	}

	static IteamManager.ModificatorStruct JsonToMod(JSONObject json)
	{
		IteamManager.ModificatorStruct mod = new IteamManager.ModificatorStruct();
		mod.Name = json.GetString("Name");
		mod.Level = (int)json.GetNumber("Level");
		mod.HealthInc = (int)json.GetNumber("HealthInc");
		mod.DefInc = (int)json.GetNumber("DefInc");
		mod.AtackInc = (int)json.GetNumber("AtackInc");
		mod.CritInc = (float)json.GetNumber("CritInc");
		mod.ComboInc = (float)json.GetNumber("ComboInc");
		mod.DodgeInc = (float)json.GetNumber("DodgeInc");
		mod.ModsKind = (IteamManager.ModificatorStruct.Kind)(int)json.GetNumber("ModsKind");
		mod.ModsType = (IteamManager.ModificatorStruct.TypeOfMod)(int)json.GetNumber("ModsType");
		mod.ModsEffect = (IteamManager.ModificatorStruct.Effect)(int)json.GetNumber("ModsEffect");
		mod.LegendaryStat = (IteamManager.ModificatorStruct.TypeOfLegendary)(int)json.GetNumber("LegendaryStat");
		mod.Upgrade = (int)json.GetNumber("Upgrade");
		return mod;
	}

	static JSONArray IntsToJson(IEnumerable<int> values)
	{
		JSONArray json = new JSONArray();
		foreach (int value in values)
		{
			json.Add(value);
		}
		return json;
	}

	static List<int> JsonToInts(JSONArray json)
	{
		List<int> values = new List<int>();
		for (int i = 0; i < json.Length; i++)
		{
			values.Add((int)json[i].Number);
		}
		return values;
	}

	static JSONArray BoolsToJson(bool[] values)
	{
		JSONArray json = new JSONArray();
		for (int i = 0; i < values.Length; i++)
		{
			json.Add(values[i]);
		}
		return json;
	}

	static bool[] JsonToBools(JSONArray json)
	{
		bool[] values = new bool[json.Length];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = json[i].Boolean;
		}
		return values;
	}

	#endregion

	#region Cloud

	public PlayerStateData GetPlayerStateData()
	{
		SkillsModificate skills = Player.HPImg.PanelSkillsModificate;
		PlayerStateData data = new PlayerStateData();
		data.LastUpdate = DateTime.Now;
		// Skin and Progress come from the save document; everything else comes from the live
		// player and panel.
		data.Skin = (int)ProgressInfo.GetNumber("PlayerSkin");
		data.Level = Player.PlayersLevel;
		data.Experience = Player.Experience;
		data.Attack = Player.Atack;
		data.Defense = Player.Def;
		data.MaxHP = Player.MaxHP;
		data.CritStat = Player.Crit;
		data.DodgeStat = Player.Dodge;
		data.ComboStat = Player.ComboRate;
		data.Crit = skills.GetToggles(skills.CritButtonsGroup);
		data.Dodge = skills.GetToggles(skills.DodgeButtonsGroup);
		data.Combo = skills.GetToggles(skills.ComboButtonsGroup);
		data.Modificators = new PlayerStateData.Modificator[Player.Modificators.Length];
		for (int i = 0; i < Player.Modificators.Length; i++)
		{
			IteamManager.ModificatorStruct mod = Player.Modificators[i];
			PlayerStateData.Modificator m = new PlayerStateData.Modificator();
			m.Name = mod.Name ?? string.Empty;
			m.Level = mod.Level;
			m.HealthInc = mod.HealthInc;
			m.DefInc = mod.DefInc;
			m.AttackInc = mod.AtackInc;
			m.CritInc = mod.CritInc;
			m.ComboInc = mod.ComboInc;
			m.DodgeInc = mod.DodgeInc;
			// Converted by number, so both models' enums must keep the same order of values.
			m.ModsKind = (PlayerStateData.Modificator.Kind)mod.ModsKind;
			m.ModsType = (PlayerStateData.Modificator.TypeOfMod)mod.ModsType;
			m.ModsEffect = (PlayerStateData.Modificator.Effect)mod.ModsEffect;
			m.LegendaryStat = (PlayerStateData.Modificator.TypeOfLegendary)mod.LegendaryStat;
			m.Upgrade = mod.Upgrade;
			data.Modificators[i] = m;
		}
		data.KeysToLevels = AccessKeys.ToArray();
		data.WinsInSimulations = Player.WinsInSimulations;
		data.TeleportationsCount = Player.TeleportationsCount;
		data.DeathCount = Player.DeathCount;
		data.MinMovements = new Dictionary<int, int>(MinMovements);
		// The double progress is cut to an int.
		data.LastLevelInPOS = (int)PathOfSamuraProgress;
		data.Progress = (int)ProgressInfo.GetNumber("Progress");
		data.Gold = Player.Gold;
		data.MobKillCount = Player.MobKillCount;
		data.CurrGold = Player.TotalGold;
		data.CompletedLevels = Player.CompletedLevels.ToArray();
		return data;
	}

	public void SetDataFromServer(PlayerStateData data)
	{
		ProgressInfo.Add("PlayerSkin", data.Skin);
		ProgressInfo.Add("Progress", data.Progress);
		Player.PlayersLevel = data.Level;
		Player.Experience = (float)data.Experience;
		Player.Atack = data.Attack;
		Player.Def = data.Defense;
		Player.MaxHP = data.MaxHP;
		if (data.Crit != null && data.Dodge != null && data.Combo != null)
		{
			// The toggles are applied only when all three arrays arrived; ApplySkills runs either
			// way.
			SetSkillToggles(data.Crit, data.Dodge, data.Combo);
		}
		ApplySkills();
		if (data.Modificators != null)
		{
			for (int i = 0; i < Player.Modificators.Length && i < data.Modificators.Length; i++)
			{
				PlayerStateData.Modificator m = data.Modificators[i];
				IteamManager.ModificatorStruct mod = new IteamManager.ModificatorStruct();
				mod.Name = m.Name;
				mod.Level = m.Level;
				mod.HealthInc = m.HealthInc;
				mod.DefInc = m.DefInc;
				mod.AtackInc = m.AttackInc;
				mod.CritInc = m.CritInc;
				mod.ComboInc = m.ComboInc;
				mod.DodgeInc = m.DodgeInc;
				mod.ModsKind = (IteamManager.ModificatorStruct.Kind)m.ModsKind;
				mod.ModsType = (IteamManager.ModificatorStruct.TypeOfMod)m.ModsType;
				mod.ModsEffect = (IteamManager.ModificatorStruct.Effect)m.ModsEffect;
				mod.LegendaryStat = (IteamManager.ModificatorStruct.TypeOfLegendary)m.LegendaryStat;
				mod.Upgrade = m.Upgrade;
				Player.Modificators[i] = mod;
			}
		}
		// Access keys, completed levels and move counts are cleared even when the server sends
		// none, which leaves them empty.
		AccessKeys.Clear();
		if (data.KeysToLevels != null)
		{
			AccessKeys.AddRange(data.KeysToLevels);
		}
		Player.CompletedLevels.Clear();
		if (data.CompletedLevels != null)
		{
			Player.CompletedLevels.AddRange(data.CompletedLevels);
		}
		MinMovements.Clear();
		if (data.MinMovements != null)
		{
			foreach (KeyValuePair<int, int> pair in data.MinMovements)
			{
				MinMovements[pair.Key] = pair.Value;
			}
		}
		Player.WinsInSimulations = data.WinsInSimulations;
		Player.TeleportationsCount = data.TeleportationsCount;
		Player.DeathCount = data.DeathCount;
		// POS progress is kept at 1 or more.
		PathOfSamuraProgress = Math.Max(1, data.LastLevelInPOS);
		Player.Gold = data.Gold;
		Player.MobKillCount = data.MobKillCount;
		Player.TotalGold = data.CurrGold;
		Player.HealthPoints = FullHealth();
		Map.RegenereateAllPoints();
		// Health, the map's points and the save are refreshed from the received state.
		SaveProgress();
	}

	#endregion

	#region Achievements, sound and looks

	public void UnlockAnAchievement(string achievementId, string localName, bool alreadyUnlocked, bool isFlag)
	{
		if (alreadyUnlocked)
		{
			// Already unlocked achievements are neither reported again nor saved.
			return;
		}
		Social.ReportProgress(achievementId, 100.0, success => { });
		// localName must match a field of LocalAchievments exactly; GetField gives null for any
		// other name, and SetValue then throws.
		FieldInfo field = typeof(LocalAchievments).GetField(localName);
		if (isFlag)
		{
			field.SetValue(LocalAchievmentsData, true);
		}
		else
		{
			// A counter is set to the boundary plus 1, here 100001, so it stays above the boundary
			// from then on.
			field.SetValue(LocalAchievmentsData, IncrementBoundaryAchievment + 1);
		}
		SaveProgress();
	}

	public void LocalIncrementAnAchievment(string localName, int amount)
	{
		FieldInfo field = typeof(LocalAchievments).GetField(localName);
		// The field must be an int; every call saves the whole progress.
		field.SetValue(LocalAchievmentsData, (int)field.GetValue(LocalAchievmentsData) + amount);
		SaveProgress();
	}

	public void PlaySoundOnBoss(AudioClip clip)
	{
		if (PlaySounds)
		{
			// Replaces the clip, which cuts off any sound still playing on this source.
			SoundSource.clip = clip;
			SoundSource.Play();
		}
	}

	// 0: the normal look, 1: the "8-bit" look of an unpowered cube.
	public void ChangeIconsSkin(int skin)
	{
		Player.SetTextureByNumber(skin);
	}

	// The cube's colours on the item icons' shared material.
	public void ChangeIconsColor(Color diffuse, Color rimLight)
	{
		for (int i = 0; i < PoolManagerScript.Pools.Length; i++)
		{
			// Pools without a material are skipped; the others get the two colours on their
			// _Diffuse and _RimLight shader properties.
			Material material = PoolManagerScript.Pools[i].CopyMaterial;
			if (material != null)
			{
				material.SetColor("_Diffuse", diffuse);
				material.SetColor("_RimLight", rimLight);
			}
		}
	}

	#endregion
}
