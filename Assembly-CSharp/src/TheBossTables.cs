using System.Collections.Generic;
using UnityEngine;

// TheBoss's data tables (Resources/Balance.csv, Levels.csv, Modificators.csv) and the generators built on them.
// Each file: one row per line, cells split by ';', lists inside a cell split by '|'; lines starting with '#' are
// comments. Tables are string[column, row]; a row shorter than the widest one is padded with empty cells.
public partial class TheBoss
{
	// Columns of StrGridLevels (Levels.csv): one row per cube, the row number is the cube's line
	// (CityPoint.NumberOfLine, NewPortal.NumberOfCube, CurrLine). Row 0 is the tutorial.
	public static class LevelsCol
	{
		public const int Line = 0;
		public const int Level = 1;              // level number the cube belongs to (0 = tutorial)
		public const int CubeSize = 2;           // 3, 4 or 5: the cube prefab
		public const int MinMobLevel = 3;        // MinLvlOnLevel
		public const int MaxMobLevel = 4;        // MaxLvlOnLevel
		public const int StartEnergy = 5;        // the player's energy when the level starts on this cube
		public const int AmountOfEnemy = 6;
		public const int AmountOfHP = 7;
		public const int AmountOfRandom = 8;
		public const int AmountOfEnergy = 9;
		public const int TotalEnergy = 10;
		public const int AmountOfCoins = 11;
		public const int TotalCoin = 12;
		public const int AmountOfFiles = 13;
		public const int ShowNumbersOfFilesInTheBegin = 14; // 0/1
		public const int Files = 15;             // 0/1
		public const int AmountOfTowers = 16;
		public const int Walls = 17;             // 0/1
		public const int Hacker = 18;            // the hacker's energy, 0 = none
		public const int SkinType = 19;
		public const int InfectedCage = 20;      // 0/1 (LevelInfo.InfectedСage)
		public const int NewPortals = 21;        // list of target lines, "0" = CurrLine+1
		public const int ConnectorPorts = 22;    // ports loaded when the connector is powered
		public const int HighMobs = 23;          // list of keys (lines), "0" = none
		public const int Tranzistors = 24;       // key|energy pairs, "0" = none
		public const int NecessaryEnergyActivation = 25;
		public const int Condition = 26;         // keyword|count|ru prefix|en prefix
		public const int TotalKeys = 27;
		public const int SkillRaw = 28;
		public const int MissionRu = 29;
		public const int MissionEn = 30;
		public const int ColorOfCube = 31;       // diffuse r|g|b|rim r|g|b, 0-255
		public const int MsgStartRu = 32;
		public const int MsgStartEn = 33;
		public const int MsgEventRu = 34;
		public const int MsgEventEn = 35;
	}

	// Lines of StrGridLevels where the Path of Samurai and the dungeon begin: the campaign's cubes lie below.
	public const int PathOfSamureTotatlLevel = 15;
	public const int DangeTotalLevel = 17;

	// The highest player level: CreateArrExpLvl ends with a threshold nobody reaches.
	public const int MaxPlayerLevel = 1000;

	// Access keys (CityPoint.KeyAccessToThisLevel) unlocked so far; the first level's key is always in.
	public const int FirstAccessKey = 1;
	public List<int> AccessKeys = new List<int>();

	public string[,] StrGrid;
	public string[,] StrGridLevels;
	public string[,] StrGridModificators;

	private int[] cacheExpLvl;
	private int[] cachePTS;
	private int[] cachePTSForPlayer;
	private float[] cacheDmgMod;
	private float[] cacheMissMod;
	private float[] cacheExpMod;

	public void LoadTables()
	{
		StrGrid = ReadTable("Balance");
		StrGridLevels = ReadTable("Levels");
		StrGridModificators = ReadTable("Modificators");
		cacheExpLvl = null;
		cachePTS = null;
		cachePTSForPlayer = null;
	}

	private static string[,] ReadTable(string name)
	{
		TextAsset asset = Resources.Load<TextAsset>(name);
		if (asset == null)
		{
			throw new System.IO.FileNotFoundException("Table not found: Resources/" + name);
		}
		List<string[]> rows = new List<string[]>();
		int width = 0;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			if (line.Length == 0 || line[0] == '#')
			{
				continue;
			}
			string[] cells = line.Split(';');
			rows.Add(cells);
			width = System.Math.Max(width, cells.Length);
		}
		string[,] table = new string[width, rows.Count];
		for (int r = 0; r < rows.Count; r++)
		{
			for (int c = 0; c < width; c++)
			{
				table[c, r] = c < rows[r].Length ? rows[r][c] : string.Empty;
			}
		}
		return table;
	}

	// The StrGrid row (level + 1) of the next generated enemy: the levels of the current level run from
	// MinLvlOnLevel to MaxLvlOnLevel and start over; CountEnemy is the cursor (1 = MinLvlOnLevel).
	public int GetNextLineFromTab()
	{
		int level = MinLvlOnLevel + CountEnemy - 1;
		if (level > MaxLvlOnLevel || level < MinLvlOnLevel)
		{
			CountEnemy = 1;
			level = MinLvlOnLevel;
		}
		CountEnemy++;
		return level + 1;
	}

	// The StrGrid row whose column 6 is the health of a tutorial medkit: the level's strongest mob's row.
	public int GetNextLineFromTabHP()
	{
		return MaxLvlOnLevel + 1;
	}

	// Experience needed for each level: Experience >= a[i] gives level i + 2 (column 1 holds the total per level).
	public int[] CreateArrExpLvl()
	{
		if (cacheExpLvl == null)
		{
			int[] arr = new int[MaxPlayerLevel];
			for (int i = 0; i < arr.Length - 1; i++)
			{
				arr[i] = int.Parse(StrGrid[1, i + 3]);
			}
			arr[arr.Length - 1] = int.MaxValue;
			cacheExpLvl = arr;
		}
		return cacheExpLvl;
	}

	// A mob's stat points by level: a[level - 1] (column 2).
	public int[] CreatePTSArr()
	{
		if (cachePTS == null)
		{
			int[] arr = new int[StrGrid.GetLength(1) - 2];
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i] = int.Parse(StrGrid[2, i + 2]);
			}
			cachePTS = arr;
		}
		return cachePTS;
	}

	// Points the player adds to the chosen stat on reaching a level: a[level - 2] (column 9).
	public int[] CreatePTSArrForPlayer()
	{
		if (cachePTSForPlayer == null)
		{
			int[] arr = new int[StrGrid.GetLength(1) - 3];
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i] = int.Parse(StrGrid[9, i + 3]);
			}
			cachePTSForPlayer = arr;
		}
		return cachePTSForPlayer;
	}

	// Damage modifier by attacker's level - defender's level + 1000: +-10% a level, at most +-1 (used as dmg*m/2).
	public float[] CreateArrDmgMod()
	{
		if (cacheDmgMod == null)
		{
			cacheDmgMod = new float[2001];
			for (int i = 0; i < cacheDmgMod.Length; i++)
			{
				cacheDmgMod[i] = Mathf.Clamp((i - 1000) * 0.1f, -1f, 1f);
			}
		}
		return cacheDmgMod;
	}

	// The player's chance to miss by player's level - enemy's level + 1000: 5% at the same level, 5% more a
	// level below, none above, at most 75%.
	public float[] CreateArrMissMod()
	{
		if (cacheMissMod == null)
		{
			cacheMissMod = new float[2001];
			for (int i = 0; i < cacheMissMod.Length; i++)
			{
				cacheMissMod[i] = Mathf.Clamp(0.05f - (i - 1000) * 0.05f, 0f, 0.75f);
			}
		}
		return cacheMissMod;
	}

	// Experience and credits multiplier by mob's level - player's level + 1000: 1 at the same level, 10% a level,
	// from 0.1 to 2.
	public float[] CreateArrExpMod()
	{
		if (cacheExpMod == null)
		{
			cacheExpMod = new float[2001];
			for (int i = 0; i < cacheExpMod.Length; i++)
			{
				cacheExpMod[i] = Mathf.Clamp(1f + (i - 1000) * 0.1f, 0.1f, 2f);
			}
		}
		return cacheExpMod;
	}

	// The diffuse colour of the cube on a line (its ColorOfCube cell).
	public Color GetColorOfCube(int cubeLine)
	{
		string[] rgb = StrGridLevels[LevelsCol.ColorOfCube, cubeLine].Split('|');
		return new Color(int.Parse(rgb[0]) / 255f, int.Parse(rgb[1]) / 255f, int.Parse(rgb[2]) / 255f, 1f);
	}

	// The lines of every cube of the level the line belongs to, in table order.
	public int[] GetNumbersOfCubesInLevel(int line)
	{
		string level = StrGridLevels[LevelsCol.Level, line];
		List<int> cubes = new List<int>();
		for (int r = 0; r < StrGridLevels.GetLength(1); r++)
		{
			if (StrGridLevels[LevelsCol.Level, r] == level)
			{
				cubes.Add(r);
			}
		}
		return cubes.ToArray();
	}

	// The pairs of cubes of the line's level joined by a port (its own ports, the connector's and the
	// connector cube's way back), each pair once.
	public CoupleSB[] GetCoupleOfCubes(int line)
	{
		int[] cubes = GetNumbersOfCubesInLevel(line);
		List<int> inLevel = new List<int>(cubes);
		List<CoupleSB> couples = new List<CoupleSB>();
		foreach (int cube in cubes)
		{
			string ports = StrGridLevels[LevelsCol.NewPortals, cube];
			if (int.Parse(StrGridLevels[LevelsCol.NecessaryEnergyActivation, cube]) > 0)
			{
				ports += "|" + StrGridLevels[LevelsCol.ConnectorPorts, cube] + "|" + (cube - 1);
			}
			foreach (string port in ports.Split('|'))
			{
				int target = int.Parse(port);
				if (target == 0)
				{
					target = cube + 1;
				}
				if (target == cube || !inLevel.Contains(target))
				{
					continue;
				}
				CoupleSB couple = new CoupleSB(cube, target);
				if (!couples.Exists(c => c == couple))
				{
					couples.Add(couple);
				}
			}
		}
		return couples.ToArray();
	}

	public List<int> GetAccessKeysList()
	{
		if (!AccessKeys.Contains(FirstAccessKey))
		{
			AccessKeys.Add(FirstAccessKey);
		}
		return AccessKeys;
	}
}
