// The data of the cube being played (TheBoss.LevelInfo), read from its row of TheBoss.StrGridLevels or restored
// from TheBoss.NotTableLevelInfo when the player comes back through a port. The scripts change it as things on
// the cube are used up, so a restored cube is built again with only what is left.
public class LevelInfo
{
	public int TotalKeys;
	public string[] Condition;          // [0] keyword for PlayerControll.CheckCondition, [1] count, [2] ru / [3] en HUD prefix
	public int SkillRaw;
	public int Hacker;                  // the hacker's energy, 0 = none or beaten
	public int Walls;                   // 0/1
	public int SkinType;
	public int TotalEnergy;
	public int TotalCoin;
	public int AmountOfHP;
	public int AmountOfEnemy;
	public int AmountOfRandom;
	public int AmountOfEnergy;
	public int AmountOfCoins;
	public int AmountOfFiles;
	public int AmountOfTowers;
	public bool ShowNumbersOfFilesInTheBegin;
	public int Files;                   // 0/1
	public string[] NewPortals;         // target lines, "0" = CurrLine + 1
	public string[] HighMobs;           // keys carried by strong mobs, "0" = none
	public string[] Tranzistors;        // key, energy, key, energy ...; "0" = none
	public int NecessaryEnergyActivation;
	public string[] ColorOfCube;        // diffuse r, g, b, rim r, g, b (0-255)
	public string[] MsgStart;           // ru, en
	public string[] MsgEvent;           // ru, en
	public bool InfectedСage;
	public int AmountGotKeyLowMobs;
}
