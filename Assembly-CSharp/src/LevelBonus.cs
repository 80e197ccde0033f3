// The end-of-level bonus counters (TheBoss.Bonus), turned into experience on the stage complete panel.
public class LevelBonus
{
	public int Energy;
	public int Bytes;
	public int Walls;
	public int Blocks;
	public int Towers;
	public int Hacker;
}
