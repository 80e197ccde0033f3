/*
 * Controls one game cube: it fills the cube's face slots with items from the level data, turns the
 * cube in quarter turns, and runs its build and break-apart animations. Face filling draws random
 * slots from a shrinking list of free IteamManager components, so no two items land on the same
 * slot. Rotation and animation run as coroutines that advance each frame and then settle the
 * result: angles snap to multiples of 90, items and walls are rechecked, and the player and HUD
 * are updated. All of this reads from and writes to the shared Boss (level tables and LevelInfo)
 * and Player objects. Those fields must be set before any method runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CubeInfo : MonoBehaviour
{
	/// <summary>
	/// Builds a grid of positions starting at FirstCube, one step of DistBetweenCubes apart. The
	/// outer index runs over CubeSize.y and the inner over CubeSize.x. For example, with FirstCube
	/// (0,0,0), a step of 2 and size 3x3, [0,1] is (2,0,0) and [1,0] is (0,2,0). x is reset to
	/// FirstCube.x at the start of each new row.
	/// </summary>
	public Vector3[,] GetArrPositions()
	{
		Vector3[,] array = new Vector3[(int)this.CubeSize.x, (int)this.CubeSize.y];
		Vector3 vector = this.FirstCube;
		for (int i = 0; i < this.CubeSize.y; i++)
		{
			for (int j = 0; j < this.CubeSize.x; j++)
			{
				array[i, j] = vector;
				vector.x += (float)this.DistBetweenCubes;
			}
			vector.y += (float)this.DistBetweenCubes;
			vector.x = this.FirstCube.x;
		}
		return array;
	}

	public void StartVerticalRotate(bool Up, GameObject btn)
	{
		base.StartCoroutine(this.VerticalRotateCube(Up, btn));
	}

	public void StartHorizontRotate(bool right, GameObject btn)
	{
		base.StartCoroutine(this.HorizontRotateCube(right, btn));
	}

	/// <summary>
	/// Turns the cube 90 degrees about the axis opposite to the player's right, passing through the
	/// world origin. The buttons under btn are disabled while the animation runs so a second turn
	/// can't start over it. When btn is null, the HUD's ButtonsControll object is used.
	/// </summary>
	private IEnumerator VerticalRotateCube(bool Up, GameObject btn)
	{
		if (btn == null)
		{
			btn = this.Player.HPImg.ButtonsControll;
		}
		Button[] btns = btn.GetComponentsInChildren<Button>();
		int i = 0;
		while (i < btns.Length)
		{
			btns[i].interactable = false;
			i++;
		}
		int delta = 90;
		if (Up)
		{
			// Up turns by -90 degrees and down by +90.
			delta *= -1;
		}
		float BeginTime = Time.time;
		// Waits one frame first, so the first loop pass already has elapsed time equal to
		// Time.deltaTime.
		yield return 0;
		this.Player.HPImg.ComboSliderUI.StopAllCoroutines();
		while ((Time.time - BeginTime) / this.AnimationsTime <= 1f)
		{
			// Each frame turns by the curve's gain since the previous frame. With the default
			// linear curve, AnimationsTime 0.5, elapsed 0.25 and deltaTime 0.05, the step is
			// Evaluate(0.5) - Evaluate(0.4) = 0.1, so the cube turns 9 degrees. Over the whole run
			// the steps add up to about 90 degrees.
			float step = this.Curve.Evaluate((Time.time - BeginTime) / this.AnimationsTime) - this.Curve.Evaluate((Time.time - BeginTime - Time.deltaTime) / this.AnimationsTime);
			base.transform.RotateAround(Vector3.zero, -this.Player.transform.right, step * delta);
			yield return 0;
		}
		// The per-frame steps don't sum to exactly 90, so the rotation is snapped to the nearest
		// quarter turn on every axis. The item and wall checks below need this clean orientation.
		this.transform.rotation = Quaternion.Euler(this.GetNearestVector(this.transform.rotation.eulerAngles));
		this.CorrectOrientationsOfIteams();
		this.CheckAllWalls();
		// Calls LookToDown with false and then with true, in that order, once the cube is at rest.
		this.Player.LookToDown(false);
		this.Player.LookToDown(true);
		i = 0;
		while (i < btns.Length)
		{
			btns[i].interactable = true;
			i++;
		}
		// Buttons come back on only after the cube has settled. The buttons for moves that
		// PosiblePath rules out are then switched off again.
		this.Player.HPImg.OffForbiddenButton(this.Player.PosiblePath());
		this.Player.ItemIsBelowPlayer(true);
		// Unlike the horizontal turn, a vertical turn also moves the wandering enemies and counts
		// down the player's ability timers.
		this.Player.TheCube.EnemyMoving();
		// A turn can leave the player with no energy. Energy below 1 ends the run.
		if (this.Player.Energy < 1)
		{
			this.Player.PlayerHasBeenKilled(string.Empty, false, string.Empty, string.Empty);
		}
		this.Player.Scan.ScanAfterMove();
		this.Player.DecrementAbilitiesCounters();
		yield break;
	}

	/// <summary>
	/// Works like VerticalRotateCube, but turns about world up. right gives -90 degrees. It does
	/// not stop the combo slider, move enemies or count down abilities.
	/// </summary>
	private IEnumerator HorizontRotateCube(bool right, GameObject btn)
	{
		if (btn == null)
		{
			btn = this.Player.HPImg.ButtonsControll;
		}
		Button[] btns = btn.GetComponentsInChildren<Button>();
		int i = 0;
		while (i < btns.Length)
		{
			btns[i].interactable = false;
			i++;
		}
		int delta = 90;
		if (right)
		{
			delta *= -1;
		}
		float BeginTime = Time.time;
		yield return 0;
		while ((Time.time - BeginTime) / this.AnimationsTime <= 1f)
		{
			float step = this.Curve.Evaluate((Time.time - BeginTime) / this.AnimationsTime) - this.Curve.Evaluate((Time.time - BeginTime - Time.deltaTime) / this.AnimationsTime);
			base.transform.RotateAround(Vector3.zero, Vector3.up, step * delta);
			yield return 0;
		}
		this.transform.rotation = Quaternion.Euler(this.GetNearestVector(this.transform.rotation.eulerAngles));
		this.CorrectOrientationsOfIteams();
		this.CheckAllWalls();
		this.Player.LookToDown(false);
		this.Player.LookToDown(true);
		i = 0;
		while (i < btns.Length)
		{
			btns[i].interactable = true;
			i++;
		}
		this.Player.HPImg.OffForbiddenButton(this.Player.PosiblePath());
		this.Player.ItemIsBelowPlayer(true);
		if (this.Player.Energy < 1)
		{
			this.Player.PlayerHasBeenKilled(string.Empty, false, string.Empty, string.Empty);
		}
		this.Player.Scan.ScanAfterMove();
		yield break;
	}

	/// <summary>
	/// Fills the faces for tutorial levels in one of four modes. The default mode places 18
	/// enemies, plus 9 HP items when LowMobs is false. OnlyEnergy places 9 energy items. OnlyEnergy
	/// with OnlyCoins places coins. Adding FilesMode places numbered files. Every placement takes a
	/// random free slot and removes it from the list, so the list must still hold a slot each time:
	/// with an empty list, Random.Range(0,0) gives 0 and array[0] is out of range.
	/// </summary>
	public void ActivationOfFacesTutorial(PlayerControll pla, bool LowMobs = true, bool OnlyEnergy = false, bool OnlyCoins = false, bool FilesMode = false)
	{
		IteamManager[] componentsInChildren = base.gameObject.GetComponentsInChildren<IteamManager>();
		List<IteamManager> list = new List<IteamManager>();
		// Every item gets the player reference, but slots that hold the player are never filled.
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].Player = pla;
			if (componentsInChildren[i].IteamType != IteamManager.TypeOfIteam.Player)
			{
				list.Add(componentsInChildren[i]);
			}
		}
		if (!OnlyEnergy)
		{
			for (int j = 0; j < 18; j++)
			{
				IteamManager[] array = list.ToArray();
				int num = Random.Range(0, array.Length);
				array[num].IteamType = IteamManager.TypeOfIteam.Enemy;
				// Enemy stats come from the Boss table row returned here. Column 3 is experience,
				// column 4 is attack and column 0 is level.
				int num2 = this.Boss.GetNextLineFromTab();
				// In LowMobs mode, any row above 2 is clamped to row 2 and the Boss enemy counter
				// is reset to 1, which keeps tutorial enemies weak.
				if (LowMobs && num2 > 2)
				{
					this.Boss.CountEnemy = 1;
					num2 = 2;
				}
				array[num].Enemy.Experience = int.Parse(this.Boss.StrGrid[3, num2]);
				array[num].Enemy.Atack = int.Parse(this.Boss.StrGrid[4, num2]);
				array[num].Enemy.Level = int.Parse(this.Boss.StrGrid[0, num2]);
				array[num].SetIteamByIteamType(false);
				list.Remove(array[num]);
			}
			if (!LowMobs)
			{
				for (int k = 0; k < 9; k++)
				{
					IteamManager[] array2 = list.ToArray();
					int num3 = Random.Range(0, array2.Length);
					array2[num3].IteamType = IteamManager.TypeOfIteam.HP;
					int nextLineFromTabHP = this.Boss.GetNextLineFromTabHP();
					array2[num3].HealthPoints = int.Parse(this.Boss.StrGrid[6, nextLineFromTabHP]);
					array2[num3].SetIteamByIteamType(false);
					list.Remove(array2[num3]);
				}
			}
		}
		else if (!OnlyCoins)
		{
			// Integer division splits the level's energy across 9 items. For example, 100 / 9
			// gives 11 each, and the remaining 1 is dropped.
			int num4 = this.Boss.LevelInfo.TotalEnergy / 9;
			for (int l = 0; l < 9; l++)
			{
				IteamManager[] array3 = list.ToArray();
				int num5 = Random.Range(0, array3.Length);
				array3[num5].IteamType = IteamManager.TypeOfIteam.Energy;
				array3[num5].EnergyValue = num4;
				array3[num5].SetIteamByIteamType(false);
				list.Remove(array3[num5]);
			}
		}
		else if (!FilesMode)
		{
			// Each coin is worth TotalCoin / 8. Only 8 - AmountOfFiles coins are placed, so the
			// slots left over are kept for files.
			int num6 = this.Boss.LevelInfo.TotalCoin / 8;
			for (int m = 0; m < 8 - this.Boss.LevelInfo.AmountOfFiles; m++)
			{
				IteamManager[] array4 = list.ToArray();
				int num7 = Random.Range(0, array4.Length);
				array4[num7].IteamType = IteamManager.TypeOfIteam.Сoin;
				array4[num7].Coins = num6;
				array4[num7].SetIteamByIteamType(false);
				list.Remove(array4[num7]);
			}
		}
		else
		{
			for (int n = 0; n < this.Boss.LevelInfo.AmountOfFiles; n++)
			{
				IteamManager[] array5 = list.ToArray();
				int num8 = Random.Range(0, array5.Length);
				array5[num8].IteamType = IteamManager.TypeOfIteam.File;
				array5[num8].IteamFileStruct.Number = n + 1;
				array5[num8].IteamFileStruct.Actived = false;
				array5[num8].SetIteamByIteamType(false);
				// The file number is also written on the item's text mesh, which is why ShowNumber
				// is turned on.
				array5[num8].cloneTextFile.GetComponentInChildren<TextMesh>().text = (n + 1).ToString();
				array5[num8].IteamFileStruct.ShowNumber = true;
				list.Remove(array5[num8]);
			}
		}
	}

	/// <summary>
	/// Fills the faces of a normal level in a fixed order: HP, enemies, random items, energy,
	/// coins, files, exits, strong enemies, transistors and towers. Some level ranges then turn
	/// every remaining slot into HP, and levels that need power get a connector and a return exit.
	/// Each item takes a random free slot and leaves the list, so LevelInfo must not ask for more
	/// items than there are free slots. The cube object is switched off at the end.
	/// </summary>
	public void ActivationOfFaces(PlayerControll pla)
	{
		this.Boss.ChangeIconsSkin(0);
		// Every SetIteamByIteamType call in this method is passed whether the level has walls
		// (Walls == 1).
		bool flag = this.Boss.LevelInfo.Walls == 1;
		IteamManager[] componentsInChildren = base.gameObject.GetComponentsInChildren<IteamManager>();
		List<IteamManager> list = new List<IteamManager>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].Player = pla;
			if (componentsInChildren[i].IteamType != IteamManager.TypeOfIteam.Player)
			{
				list.Add(componentsInChildren[i]);
			}
		}
		for (int j = 0; j < this.Boss.LevelInfo.AmountOfHP; j++)
		{
			IteamManager[] array = list.ToArray();
			int num = Random.Range(0, array.Length);
			array[num].IteamType = IteamManager.TypeOfIteam.HP;
			array[num].SetIteamByIteamType(flag);
			list.Remove(array[num]);
		}
		for (int k = 0; k < this.Boss.LevelInfo.AmountOfEnemy; k++)
		{
			IteamManager[] array2 = list.ToArray();
			int num2 = Random.Range(0, array2.Length);
			array2[num2].IteamType = IteamManager.TypeOfIteam.Enemy;
			int nextLineFromTab = this.Boss.GetNextLineFromTab();
			int[] array3 = this.ModificateMobsStats(int.Parse(this.Boss.StrGrid[0, nextLineFromTab]));
			array2[num2].Enemy.Experience = int.Parse(this.Boss.StrGrid[3, nextLineFromTab]);
			array2[num2].Enemy.Key = 0;
			int num3;
			// With probability RateEffectOnMob the enemy gets a random effect. Random.Range(1, 7)
			// excludes 7, so the offset from EnemyEffect.Null is 1 to 6. Otherwise the offset is
			// 0.
			if (Random.Range(0f, 1f) < this.Boss.RateEffectOnMob)
			{
				num3 = Random.Range(1, 7);
			}
			else
			{
				num3 = 0;
			}
			array2[num2].Enemy.Effect = IteamManager.EnemyStruct.EnemyEffect.Null + num3;
			// ModificateMobsStats returns attack, health and defence in that order.
			array2[num2].Enemy.Atack = array3[0];
			array2[num2].Enemy.Health = array3[1];
			array2[num2].Enemy.Def = array3[2];
			array2[num2].Enemy.Level = int.Parse(this.Boss.StrGrid[0, nextLineFromTab]);
			array2[num2].SetIteamByIteamType(flag);
			list.Remove(array2[num2]);
		}
		for (int l = 0; l < this.Boss.LevelInfo.AmountOfRandom; l++)
		{
			IteamManager[] array4 = list.ToArray();
			int num5 = Random.Range(0, array4.Length);
			array4[num5].IteamType = IteamManager.TypeOfIteam.Random;
			array4[num5].SetIteamByIteamType(flag);
			list.Remove(array4[num5]);
		}
		int num6;
		// The divisor falls back to 1 so that TotalEnergy / 0 can't happen. With a count of 0 the
		// loop places nothing anyway. For example, TotalEnergy 50 over 4 items gives 12 each.
		if (this.Boss.LevelInfo.AmountOfEnergy != 0)
		{
			num6 = this.Boss.LevelInfo.AmountOfEnergy;
		}
		else
		{
			num6 = 1;
		}
		int num7 = this.Boss.LevelInfo.TotalEnergy / num6;
		for (int m = 0; m < this.Boss.LevelInfo.AmountOfEnergy; m++)
		{
			IteamManager[] array5 = list.ToArray();
			int num8 = Random.Range(0, array5.Length);
			array5[num8].IteamType = IteamManager.TypeOfIteam.Energy;
			array5[num8].EnergyValue = num7;
			array5[num8].SetIteamByIteamType(flag);
			list.Remove(array5[num8]);
		}
		int num9;
		if (this.Boss.LevelInfo.AmountOfCoins != 0)
		{
			num9 = this.Boss.LevelInfo.AmountOfCoins;
		}
		else
		{
			num9 = 1;
		}
		int num10 = this.Boss.LevelInfo.TotalCoin / num9;
		for (int n = 0; n < this.Boss.LevelInfo.AmountOfCoins; n++)
		{
			IteamManager[] array6 = list.ToArray();
			int num11 = Random.Range(0, array6.Length);
			array6[num11].IteamType = IteamManager.TypeOfIteam.Сoin;
			array6[num11].Coins = num10;
			array6[num11].SetIteamByIteamType(flag);
			list.Remove(array6[num11]);
		}
		for (int num12 = 0; num12 < this.Boss.LevelInfo.AmountOfFiles; num12++)
		{
			IteamManager[] array7 = list.ToArray();
			int num13 = Random.Range(0, array7.Length);
			array7[num13].IteamType = IteamManager.TypeOfIteam.File;
			if (this.Boss.LevelInfo.ShowNumbersOfFilesInTheBegin)
			{
				array7[num13].IteamFileStruct.ShowNumber = true;
			}
			array7[num13].IteamFileStruct.Number = num12 + 1;
			array7[num13].IteamFileStruct.Actived = false;
			array7[num13].SetIteamByIteamType(flag);
			list.Remove(array7[num13]);
		}
		// A non-zero NewPortals entry names the cube the exit leads to. A zero entry leads to the
		// next line, CurrLine + 1. The exit starts open only if the player already holds that
		// cube's key.
		for (int num14 = 0; num14 < this.Boss.LevelInfo.NewPortals.Length; num14++)
		{
			if (int.Parse(this.Boss.LevelInfo.NewPortals[num14]) != 0)
			{
				IteamManager[] array8 = list.ToArray();
				int num15 = Random.Range(0, array8.Length);
				array8[num15].IteamType = IteamManager.TypeOfIteam.NewPortal;
				array8[num15].NewPortal.NumberOfCube = int.Parse(this.Boss.LevelInfo.NewPortals[num14]);
				array8[num15].NewPortal.Open = this.Player.Keys.Contains(array8[num15].NewPortal.NumberOfCube);
				array8[num15].SetIteamByIteamType(flag);
				list.Remove(array8[num15]);
			}
			else
			{
				IteamManager[] array9 = list.ToArray();
				int num16 = Random.Range(0, array9.Length);
				array9[num16].IteamType = IteamManager.TypeOfIteam.NewPortal;
				array9[num16].NewPortal.NumberOfCube = this.Boss.CurrLine + 1;
				array9[num16].NewPortal.Open = this.Player.Keys.Contains(this.Boss.CurrLine + 1);
				array9[num16].SetIteamByIteamType(flag);
				list.Remove(array9[num16]);
			}
		}
		for (int num17 = 0; num17 < this.Boss.LevelInfo.HighMobs.Length; num17++)
		{
			if (this.Boss.LevelInfo.HighMobs[num17] != "0")
			{
				IteamManager[] array10 = list.ToArray();
				int num18 = Random.Range(0, array10.Length);
				array10[num18].IteamType = IteamManager.TypeOfIteam.Enemy;
				// A strong enemy is two levels above the player. Its stats come from
				// ModificateMobsStats and its defence is halved.
				int[] array11 = this.ModificateMobsStats(this.Player.PlayersLevel + 2);
				int[] array12 = this.Boss.CreateArrExpLvl();
				// Experience is 1% of the gap between the player's current and previous thresholds
				// in the Boss's experience table. At level 1 both indexes are 0, so the gap is the
				// whole first entry. At level 3, with table entries 100 and 340, the gap is 240
				// and the reward is RoundToInt(2.4) = 2.
				int previousIndex = (this.Player.PlayersLevel - 2 < 0) ? (this.Player.PlayersLevel - 1) : (this.Player.PlayersLevel - 2);
				int previousExp = (array12[previousIndex] == array12[this.Player.PlayersLevel - 1]) ? 0 : array12[this.Player.PlayersLevel - 2];
				float num19 = (float)(array12[this.Player.PlayersLevel - 1] - previousExp);
				array10[num18].Enemy.Experience = Mathf.RoundToInt(num19 * 0.01f);
				array10[num18].Enemy.Atack = array11[0];
				array10[num18].Enemy.Health = array11[1];
				array10[num18].Enemy.Def = Mathf.RoundToInt((float)array11[2] / 2f);
				array10[num18].Enemy.Level = this.Player.PlayersLevel + 2;
				// The entry value becomes the key this enemy drops.
				array10[num18].Enemy.Key = int.Parse(this.Boss.LevelInfo.HighMobs[num17]);
				array10[num18].SetIteamByIteamType(flag);
				list.Remove(array10[num18]);
			}
		}
		for (int num20 = 0; num20 < this.Boss.LevelInfo.Tranzistors.Length; num20++)
		{
			// Transistor entries are read as pairs, key and then activation value. The index is
			// moved forward inside the loop so the value is consumed along with its key. The
			// transistor starts activated if the player already has its key.
			if (int.Parse(this.Boss.LevelInfo.Tranzistors[num20]) != 0)
			{
				IteamManager[] array13 = list.ToArray();
				int num21 = Random.Range(0, array13.Length);
				array13[num21].IteamType = IteamManager.TypeOfIteam.Tranzistor;
				array13[num21].Tranzistor.Key = int.Parse(this.Boss.LevelInfo.Tranzistors[num20++]);
				array13[num21].Tranzistor.ValueActivation = int.Parse(this.Boss.LevelInfo.Tranzistors[num20]);
				array13[num21].Tranzistor.Activated = this.Player.Keys.Contains(array13[num21].Tranzistor.Key);
				array13[num21].SetIteamByIteamType(flag);
				list.Remove(array13[num21]);
			}
		}
		for (int num22 = 0; num22 < this.Boss.LevelInfo.AmountOfTowers; num22++)
		{
			IteamManager[] array14 = list.ToArray();
			int num23 = Random.Range(0, array14.Length);
			array14[num23].IteamType = IteamManager.TypeOfIteam.Tower;
			array14[num23].SetIteamByIteamType(flag);
			list.Remove(array14[num23]);
		}
		// In levels from PathOfSamureTotatlLevel up to, but not including, DangeTotalLevel, every
		// slot still free becomes HP. The count is taken once, before the loop, because the list
		// shrinks on each pass.
		if (TheBoss.MyInstance.CurrLine >= TheBoss.PathOfSamureTotatlLevel && TheBoss.MyInstance.CurrLine < TheBoss.DangeTotalLevel)
		{
			int num24 = list.ToArray().Length;
			for (int num25 = 0; num25 < num24; num25++)
			{
				IteamManager[] array15 = list.ToArray();
				int num26 = Random.Range(0, array15.Length);
				array15[num26].IteamType = IteamManager.TypeOfIteam.HP;
				array15[num26].SetIteamByIteamType(flag);
				list.Remove(array15[num26]);
			}
		}
		// A level that needs power starts out inactive. The cube and icons switch to the 8-bit
		// look, and the first pass places an unpowered connector. The second pass places an
		// already open exit back to the previous line, CurrLine - 1.
		if (this.Boss.LevelInfo.NecessaryEnergyActivation > 0)
		{
			this.CubeIsNotActiv = true;
			this.SetAllItemsToInative(true);
			for (int num27 = 0; num27 < 2; num27++)
			{
				this.ChangeMaterial(1);
				this.Boss.ChangeIconsSkin(1);
				IteamManager[] array16 = list.ToArray();
				int num28 = Random.Range(0, array16.Length);
				if (num27 == 0)
				{
					array16[num28].IteamType = IteamManager.TypeOfIteam.Connector;
					array16[num28].Connector.ConnectorIsActiv = false;
					array16[num28].SetIteamByIteamType(flag);
				}
				if (num27 == 1)
				{
					array16[num28].IteamType = IteamManager.TypeOfIteam.NewPortal;
					array16[num28].NewPortal.NumberOfCube = this.Boss.CurrLine - 1;
					array16[num28].NewPortal.Open = true;
					array16[num28].SetIteamByIteamType(flag);
				}
				list.Remove(array16[num28]);
			}
		}
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Turns a mob level into three stats: attack, health and defence. The zero-based level index
	/// is split at random into three parts a, b and c that add up to it. Each stat is the points
	/// table entry at its part plus a shared bonus, BasePTSOnMobs times the entry at the full
	/// index. For example, level 5 gives index 4; a = 1 and b = 2 leave c = 1. The table must have
	/// more entries than the index.
	/// </summary>
	public int[] ModificateMobsStats(int MobLevel)
	{
		MobLevel--;
		int[] array = this.Boss.CreatePTSArr();
		int num = Mathf.RoundToInt((float)array[MobLevel] * this.Boss.BasePTSOnMobs);
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		// The maximum of an integer Random.Range is excluded, so a falls in 0 to index, and b
		// falls in 0 to what a leaves.
		num2 += Random.Range(0, MobLevel + 1);
		MobLevel -= num2;
		num3 += Random.Range(0, MobLevel + 1);
		MobLevel -= num3;
		num4 += MobLevel;
		return new int[]
		{
			array[num2] + num,
			array[num3] + num,
			array[num4] + num
		};
	}

	/// <summary>
	/// Opens every exit whose target cube key the player now holds. Each one plays a sound and gets
	/// the portal effect as a child of the item's visual. It then switches on the object at index 1
	/// of the visual's transforms, inactive ones included. Index 0 is the visual itself.
	/// </summary>
	public void UpdatePortals()
	{
		IteamManager[] componentsInChildren = base.gameObject.GetComponentsInChildren<IteamManager>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].IteamType == IteamManager.TypeOfIteam.NewPortal && this.Player.Keys.Contains(componentsInChildren[i].NewPortal.NumberOfCube))
			{
				TheBoss.MyInstance.PlaySoundOnBoss(TheBoss.MyInstance.AudioManager.MissionComplete);
				componentsInChildren[i].NewPortal.Open = true;
				GameObject gameObject = Object.Instantiate(this.Player.PrefabFXPortal, componentsInChildren[i].clone.transform.position, componentsInChildren[i].clone.transform.rotation) as GameObject;
				gameObject.transform.SetParent(componentsInChildren[i].clone.transform);
				Transform[] componentsInChildren2 = componentsInChildren[i].clone.GetComponentsInChildren<Transform>(true);
				componentsInChildren2[1].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Turns a random empty slot that is not under the player into the exit portal and points the
	/// camera at it. The HUD text is set to a fixed Russian message. There must be at least one
	/// empty slot not under the player, or array[num] is out of range.
	/// </summary>
	public void AddPortal()
	{
		List<IteamManager> list = new List<IteamManager>();
		IteamManager[] componentsInChildren = base.GetComponentsInChildren<IteamManager>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].IteamType == IteamManager.TypeOfIteam.Nothing && !componentsInChildren[i].PlayerIsAbove)
			{
				list.Add(componentsInChildren[i]);
			}
		}
		IteamManager[] array = list.ToArray();
		int num = Random.Range(0, array.Length);
		array[num].DeleteIteam();
		array[num].IteamType = IteamManager.TypeOfIteam.Portal;
		array[num].SetIteamByIteamType(this.Boss.LevelInfo.Walls == 1);
		GameObject gameObject = Object.Instantiate(this.Player.PrefabFXPortal, array[num].clone.transform.position, array[num].clone.transform.rotation) as GameObject;
		gameObject.transform.SetParent(array[num].clone.transform);
		this.Boss.TheCamera.StartAnimationPursuePlayer(0.3f, array[num].gameObject);
		this.Player.HPImg.FPSText.text = "Найди выход из программы";
	}

	/// <summary>
	/// Takes a wandering enemy from pool slot 15 and places it on a random face that is not under
	/// the player. It is lifted 4 units along that face's up direction. The retry loop only ends if
	/// some face has no player above it. The enemy's energy comes from LevelInfo.Hacker.
	/// </summary>
	public void AddMovingEnemy(int startEnergy)
	{
		IteamManager[] componentsInChildren = base.GetComponentsInChildren<IteamManager>();
		int num = Random.Range(0, componentsInChildren.Length);
		while (componentsInChildren[num].PlayerIsAbove)
		{
			num = Random.Range(0, componentsInChildren.Length);
		}
		GameObject gameObject = this.Player.Boss.PoolManagerScript.FakeInstantiate(15);
		gameObject.SetActive(true);
		gameObject.transform.SetParent(base.transform);
		gameObject.transform.position = componentsInChildren[num].transform.position;
		gameObject.transform.rotation = componentsInChildren[num].transform.rotation;
		gameObject.transform.Translate(Vector3.up * 4f);
		MovingEnemy component = gameObject.GetComponent<MovingEnemy>();
		component.Energy = this.Boss.LevelInfo.Hacker;
		// This sets a colour on the shared material, so the change shows on every renderer that
		// uses that material.
		component.Mesh.sharedMaterial.SetColor("_Diffuse", Color.white);
		component.LookToBelow();
	}

	/// <summary>
	/// Searches the parent, so any wandering enemy among the cube's siblings is also sent back to
	/// the pool.
	/// </summary>
	public void DeleteAllMovingEnemy()
	{
		MovingEnemy[] componentsInChildren = base.transform.parent.GetComponentsInChildren<MovingEnemy>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			this.Player.Boss.PoolManagerScript.FakeDestroy(componentsInChildren[i].gameObject);
		}
	}

	public void SetAllItemsToInative(bool status)
	{
		IteamManager[] componentsInChildren = base.GetComponentsInChildren<IteamManager>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].IsInactive = status;
		}
	}

	public void AllFacesIsNothing()
	{
		IteamManager[] componentsInChildren = base.gameObject.GetComponentsInChildren<IteamManager>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].DeleteIteam();
		}
	}

	/// <summary>
	/// Snaps an angle to 0, 90, 180 or 270. Unity Euler angles lie in [0, 360), so 360 is included
	/// as a candidate for values near the top and then mapped back to 0. The &gt;= test makes a tie
	/// go to the later candidate. For example, 268.7 gives 270, 359.2 gives 0, and 45 gives 90.
	/// </summary>
	private int GetNearestAngle(float CurAngle)
	{
		int[] array = new int[]
		{
			0,
			90,
			180,
			270,
			360
		};
		int num = 0;
		int num2 = 400;
		for (int i = 0; i < array.Length; i++)
		{
			if (num2 >= Mathf.RoundToInt(Mathf.Abs((float)array[i] - CurAngle)))
			{
				num2 = Mathf.RoundToInt(Mathf.Abs((float)array[i] - CurAngle));
				num = i;
			}
		}
		if (num == 4)
		{
			return 0;
		}
		return array[num];
	}

	private Vector3 GetNearestVector(Vector3 currVec)
	{
		return new Vector3((float)this.GetNearestAngle(currVec.x), (float)this.GetNearestAngle(currVec.y), (float)this.GetNearestAngle(currVec.z));
	}

	/// <summary>
	/// Asks each item to fix its own orientation after a turn.
	/// </summary>
	public void CorrectOrientationsOfIteams()
	{
		IteamManager[] componentsInChildren = base.GetComponentsInChildren<IteamManager>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].CorrectOrentation();
		}
	}

	public void StartAnimationOfConstruct(bool tutorial = false)
	{
		base.StartCoroutine(this.AnimationConstructCube(tutorial));
	}

	/// <summary>
	/// Builds the cube. Each piece starts at a random local offset of -400 to 399 on every axis and
	/// moves toward the world origin, while the cube and icon colours change toward the level
	/// colours. When every piece has arrived, the player, mission text, walls, HUD status,
	/// wandering enemy and energy bonus are set up.
	/// </summary>
	private IEnumerator AnimationConstructCube(bool Tutorial = false)
	{
		Color colorNow = this.CubeDestruct.GetColor("_Diffuse");
		Color colorNow2 = this.CubeDestruct.GetColor("_RimLight");
		// ColorOfCube holds six strings from 0 to 255: diffuse RGB first, then rim RGB. Alpha is
		// set to 0.
		Color newColor = new Color((float)int.Parse(this.Boss.LevelInfo.ColorOfCube[0]) / 255f, (float)int.Parse(this.Boss.LevelInfo.ColorOfCube[1]) / 255f, (float)int.Parse(this.Boss.LevelInfo.ColorOfCube[2]) / 255f, 0f);
		Color newColor2 = new Color((float)int.Parse(this.Boss.LevelInfo.ColorOfCube[3]) / 255f, (float)int.Parse(this.Boss.LevelInfo.ColorOfCube[4]) / 255f, (float)int.Parse(this.Boss.LevelInfo.ColorOfCube[5]) / 255f, 0f);
		if (this.Boss.TheCamera.CashInfo != null)
		{
			this.Boss.TheCamera.CashInfo.StartAnimationHideInfo();
		}
		this.Boss.SoundSource.clip = this.Boss.AudioManager.CubeBuild;
		if (this.Boss.PlaySounds)
		{
			this.Boss.SoundSource.Play();
		}
		Transform[] Objects = base.gameObject.GetComponentsInChildren<Transform>();
		List<GameObject> RightList = new List<GameObject>();
		int j = 0;
		while (j < Objects.Length)
		{
			// A piece is the parent of any object whose name contains "Cube" and that has a
			// BoxCollider.
			if (Objects[j].name.Contains("Cube") && Objects[j].GetComponent<BoxCollider>() != null)
			{
				RightList.Add(Objects[j].transform.parent.gameObject);
			}
			j++;
		}
		foreach (GameObject gameObject in RightList)
		{
			Vector3 localPosition = new Vector3((float)Random.Range(-400, 400), (float)Random.Range(-400, 400), (float)Random.Range(-400, 400));
			gameObject.transform.localPosition = localPosition;
		}
		bool AnimationIsActiv = true;
		float BeginTime = Time.time;
		while (AnimationIsActiv)
		{
			// Colours follow |sin(elapsed)|, so they swing back and forth rather than rising
			// steadily. They are set exactly to the targets once the loop ends.
			this.Boss.ChangeIconsColor(Color.Lerp(colorNow, newColor, Mathf.Abs(Mathf.Sin(Time.time - BeginTime) * 1f)), Color.Lerp(colorNow2, newColor2, Mathf.Abs(Mathf.Sin(Time.time - BeginTime) * 1f)));
			this.CubeDestruct.SetColor("_Diffuse", Color.Lerp(colorNow, newColor, Mathf.Abs(Mathf.Sin(Time.time - BeginTime) * 1f)));
			this.CubeDestruct.SetColor("_RimLight", Color.Lerp(colorNow2, newColor2, Mathf.Abs(Mathf.Sin(Time.time - BeginTime) * 1f)));
			AnimationIsActiv = false;
			foreach (GameObject gameObject2 in RightList)
			{
				if (Vector3.Distance(gameObject2.transform.position, Vector3.zero) > 0.1)
				{
					AnimationIsActiv = true;
					Vector3 vector = Vector3.zero - gameObject2.transform.position;
					// Moving by the full offset times speed times deltaTime covers a fixed share
					// of the remaining distance each frame, so pieces slow down as they get close.
					// Scale is 1/distance, capped at 1, so far pieces look small. A piece within
					// 0.1 of the origin snaps to local zero at full scale.
					gameObject2.transform.Translate(vector * this.SpeedAnimatinOfConstruct * Time.deltaTime);
					float val = 1f / Vector3.Distance(gameObject2.transform.position, Vector3.zero);
					if (val > 1f)
					{
						val = 1f;
					}
					Vector3 vector2 = new Vector3(val, val, val);
					gameObject2.transform.localScale = vector2;
				}
				else
				{
					gameObject2.transform.localPosition = Vector3.zero;
					gameObject2.transform.localScale = Vector3.one;
				}
			}
			yield return 0;
		}
		this.Boss.ChangeIconsColor(newColor, newColor2);
		this.CubeDestruct.SetColor("_Diffuse", newColor);
		this.CubeDestruct.SetColor("_RimLight", newColor2);
		this.Player.gameObject.SetActive(true);
		if (this.Boss.TotalLVL < TheBoss.PathOfSamureTotatlLevel)
		{
			this.Player.HPImg.ShowMissionText(this.Boss.LevelInfo.MsgStart[(this.Boss.Language == SystemLanguage.Russian) ? 0 : 1]);
		}
		if (this.Boss.LevelInfo.Walls == 1)
		{
			IteamManager[] items = base.GetComponentsInChildren<IteamManager>();
			int i = 0;
			while (i < items.Length)
			{
				items[i].InstalWall();
				i++;
			}
			this.CheckAllWalls();
		}
		if (this.Boss.LevelInfo.NecessaryEnergyActivation >= 1)
		{
			// HUD status, first match wins. Unpowered levels ask for power. Levels still missing
			// keys show the localized prefix from Condition[2] or Condition[3] followed by the
			// count, such as "prefix 2/5", where Condition[1] is the required total. Otherwise the
			// mission is shown as done.
			this.Player.HPImg.FPSText.text = (this.Boss.Language == SystemLanguage.Russian) ? "Подключите питание системы" : "Apply power to the system";
		}
		else if (this.Player.AmountOfGetedKeys < int.Parse(this.Boss.LevelInfo.Condition[1]))
		{
			this.Player.HPImg.FPSText.text = this.Boss.LevelInfo.Condition[(this.Boss.Language == SystemLanguage.Russian) ? 2 : 3] + this.Player.AmountOfGetedKeys + "/" + this.Boss.LevelInfo.Condition[1];
		}
		else
		{
			this.Player.HPImg.FPSText.text = (this.Boss.Language == SystemLanguage.Russian) ? "Задание выполнено. Порт активирован." : "Mission accomplished. Port is activated";
		}
		this.Player.LastItem = string.Empty;
		if (this.Boss.LevelInfo.Hacker > 0)
		{
			this.AddMovingEnemy(this.Boss.LevelInfo.Hacker);
		}
		this.Player.LookToDown(false);
		if (this.Boss.CurrLine > TheBoss.PathOfSamureTotatlLevel)
		{
			// Past PathOfSamureTotatlLevel, the player gets 6x² + Walls·x² energy, where x is
			// CubeSize.x. For example, a 3-wide cube with Walls 1 gives 54 + 9 = 63.
			this.Player.AddEnergy(Mathf.RoundToInt(6f * Mathf.Pow(this.CubeSize.x, 2f) + (float)this.Boss.LevelInfo.Walls * Mathf.Pow(this.CubeSize.x, 2f)));
		}
		if (Tutorial)
		{
			// The tutorial coroutine runs on the Boss instance rather than on this component.
			TheBoss.MyInstance.StartCoroutine(this.Boss.ShowTutorial(this));
		}
	}

	public void StartAnimationDestruct(bool LastCube = false, CubeInfo cubeInfo = null)
	{
		base.StartCoroutine(this.AnimationDestructCube(LastCube, cubeInfo));
	}

	/// <summary>
	/// Breaks the cube apart by shrinking each piece to zero scale. Every object that is not a
	/// piece is switched off first. When cubeInfo is given, that cube is hidden and moved to the
	/// centre after one frame. On the last cube there is also an explosion, a white fade, camera
	/// shake and the results panel. The cube's parent object is destroyed at the end, which ends
	/// this coroutine too.
	/// </summary>
	private IEnumerator AnimationDestructCube(bool LastCube, CubeInfo cubeInfo = null)
	{
		this.DeleteAllMovingEnemy();
		if (LastCube)
		{
			Object.Instantiate(this.Boss.FXDestruct, Vector3.zero, Quaternion.identity);
			this.Player.HPImg.DialogWindow.SetActive(false);
			if (this.Player.Energy == 1)
			{
				this.Boss.UnlockAnAchievement("ACHIEVEMENT_ID_ONE_STEP_TO_WIN", "OneStepToWin", this.Boss.LocalAchievmentsData.OneStepToWin, true);
			}
			this.Boss.SoundSource.clip = this.Boss.AudioManager.CubeDestroy;
			if (this.Boss.PlaySounds)
			{
				this.Boss.SoundSource.Play();
				this.Boss.AudioManager.StartLowVolume();
			}
		}
		this.Player.HPImg.ButtonsControll.SetActive(false);
		this.Player.HPImg.ButtonOpenMainMenu.SetActive(false);
		this.Player.HPImg.FPSText.text = string.Empty;
		if (LastCube)
		{
			this.Player.gameObject.SetActive(false);
		}
		this.AllFacesIsNothing();
		Transform[] Objects = base.gameObject.GetComponentsInChildren<Transform>();
		Dictionary<GameObject, float> RightList = new Dictionary<GameObject, float>();
		float SpeedOfdestruct = 0.4f;
		if (LastCube)
		{
			SpeedOfdestruct = 1.5f;
			this.Boss.TheCamera.StopAllCoroutines();
		}
		int i = 0;
		while (i < Objects.Length)
		{
			if (Objects[i].name.Contains("Cube") && Objects[i].GetComponent<BoxCollider>() != null)
			{
				// Each piece gets a random life: 0 to 0.4 seconds normally, or 1 to 1.5 on the
				// last cube, so the last cube lasts longer.
				float value = Random.Range((float)(LastCube ? 1 : 0), SpeedOfdestruct);
				RightList.Add(Objects[i].transform.parent.gameObject, value);
			}
			else if (!Objects[i].name.Contains("Cube"))
			{
				Objects[i].gameObject.SetActive(false);
			}
			i++;
		}
		yield return 0;
		if (cubeInfo != null)
		{
			cubeInfo.gameObject.SetActive(false);
		}
		bool AnimationIsActiv = true;
		float BeginTime = Time.time;
		Color colorNow = this.CubeDestruct.GetColor("_Diffuse");
		Color colorNow2 = this.CubeDestruct.GetColor("_RimLight");
		Vector3 startPositionOfCam = this.Boss.TheCamera.transform.localPosition;
		if (cubeInfo != null)
		{
			base.transform.parent.SetParent(this.Boss.BackGroundOfCubes.gameObject.transform);
			this.Boss.BackGroundOfCubes.StartAnimationMoveCubeToCenter(this.Boss.CurrLine, cubeInfo, false, false);
		}
		while (AnimationIsActiv)
		{
			if (LastCube)
			{
				this.CubeDestruct.SetColor("_Diffuse", Color.Lerp(colorNow, Color.white, Mathf.Abs(Mathf.Sin(Time.time - BeginTime) * 1f)));
				this.CubeDestruct.SetColor("_RimLight", Color.Lerp(colorNow2, Color.white, Mathf.Abs(Mathf.Sin(Time.time - BeginTime) * 1f)));
				// Shake strength grows with elapsed time. The camera position is saved beforehand
				// and put back after the loop.
				this.Boss.TheCamera.transform.localPosition += new Vector3(Random.Range(-(Time.time - BeginTime), Time.time - BeginTime), Random.Range(-(Time.time - BeginTime), Time.time - BeginTime), 0f);
			}
			AnimationIsActiv = false;
			foreach (GameObject gameObject in RightList.Keys)
			{
				Vector3 localScale = gameObject.transform.localScale;
				if (localScale.x > 0.01)
				{
					// Scale is (life - elapsed) times speed, capped at 1. For example, life 0.3,
					// elapsed 0.1 and speed 2 give 0.4. Once the scale reaches 0.01 or less, the
					// piece is set to zero and stops counting as active.
					float num = (RightList[gameObject] - (Time.time - BeginTime)) * this.SpeedAnimatinOfConstruct;
					if (num > 1f)
					{
						num = 1f;
					}
					gameObject.transform.localScale = new Vector3(num, num, num);
					AnimationIsActiv = true;
				}
				else
				{
					gameObject.transform.localScale = Vector3.zero;
				}
			}
			yield return 0;
		}
		if (LastCube)
		{
			this.Boss.TheCamera.transform.localPosition = startPositionOfCam;
			yield return 0;
			// Puts a fixed diffuse colour back on the shared destruct material before the stats
			// panel opens.
			this.CubeDestruct.SetColor("_Diffuse", new Color(0f, 0.1254902f, 0.21176471f, 0.6f));
			this.Boss.BackGroundOfCubes.Reset();
			this.Player.HPImg.PanelComplete.StartAnimationShowStats(this.Player.PlayersLevel, this.Player.Experience - this.Player.DeltaExperience, this.Player, TheBoss.MyInstance.CurrCityPoint.LevelPrizes, int.Parse(TheBoss.MyInstance.StrGrid[3, TheBoss.MyInstance.MaxLvlOnLevel + 1]));
		}
		Object.DestroyImmediate(base.transform.parent.gameObject);
		yield break;
	}

	/// <summary>
	/// Swaps the material on the parent renderer of every FaceData. A value of 0 selects the
	/// default material and 1 the 8-bit one. Any other value changes nothing.
	/// </summary>
	public void ChangeMaterial(int mat)
	{
		FaceData[] componentsInChildren = base.gameObject.GetComponentsInChildren<FaceData>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Renderer component = componentsInChildren[i].gameObject.transform.parent.GetComponent<Renderer>();
			switch (mat)
			{
			case 0:
				component.sharedMaterial = this.CubeDefault;
				break;
			case 1:
				component.sharedMaterial = this.Cube8Bit;
				break;
			}
		}
	}

	/// <summary>
	/// Inactive walls are included, so hidden walls are rechecked as well.
	/// </summary>
	public void CheckAllWalls()
	{
		CubeWallActivator[] componentsInChildren = base.GetComponentsInChildren<CubeWallActivator>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].CheckOtherWallCollider();
		}
	}

	/// <summary>
	/// Each wandering enemy under the parent updates what is below it, then moves toward the
	/// nearest energy item.
	/// </summary>
	public void EnemyMoving()
	{
		MovingEnemy[] componentsInChildren = base.transform.parent.GetComponentsInChildren<MovingEnemy>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].LookToBelow();
			componentsInChildren[i].MoveTo(componentsInChildren[i].LookingForNearest(IteamManager.TypeOfIteam.Energy, false));
		}
	}

	public TheBoss Boss;

	/// <summary>
	/// Position of the grid's first slot, the starting point for GetArrPositions.
	/// </summary>
	public Vector3 FirstCube;

	/// <summary>
	/// Grid size. x is the number of columns per row, and y is the number of rows. Its x value also
	/// sizes the energy bonus after building.
	/// </summary>
	public Vector2 CubeSize;

	public int DistBetweenCubes;

	public RotationManager VerticalRotate;

	public RotationManager HorizontRotate;

	public PlayerControll Player;

	public IteamManager CurrPlayerPosition;

	/// <summary>
	/// Rate at which pieces close in while building. It also multiplies how fast they shrink when
	/// the cube breaks.
	/// </summary>
	public float SpeedAnimatinOfConstruct;

	/// <summary>
	/// The default curve is linear from 0 to 1, which makes each turn add up to exactly one delta
	/// of 90 degrees.
	/// </summary>
	public AnimationCurve Curve = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f),
		new Keyframe(1f, 1f)
	});

	/// <summary>
	/// Length of one turn in seconds. It is used as the divisor for the normalized time.
	/// </summary>
	public float AnimationsTime;

	public Material CubeDefault;

	public Material Cube8Bit;

	public Material CubeDestruct;

	/// <summary>
	/// Set when the level needs power to activate. All items are then also marked inactive.
	/// </summary>
	public bool CubeIsNotActiv;

	public float ChangeFacePositions;
}
