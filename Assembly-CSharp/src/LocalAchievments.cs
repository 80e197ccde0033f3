// The local record of achievements (TheBoss.LocalAchievmentsData): a field per achievement, named as the
// localName the scripts pass to TheBoss.UnlockAnAchievement / LocalIncrementAnAchievment.
public class LocalAchievments
{
	public bool OneStepToWin;
	public bool ImInterceptor;
	public bool ImColorblind;
	public bool Cleaning;
	public bool WalkingBattery;
	public bool TurnOnTheSystem;
	public bool ItsATrap;
	public bool LesserOfEvils;
	public bool ImACheater;
	public bool Imba;
	public bool FirstStep;
	public bool LoveToTakeRisks;
	public bool TowerDefence;
	public bool INeedThis;
	public bool Medic;
	public bool WeNeedMoreGold;
	public bool EnergyDrink;
	public bool IDontKnowHowToCount;
	public bool LuckyYou;
	public bool Wasted;
	public bool AAAA;
	public bool Munchkin;
	public bool ItsOVER9000;
	public bool PowerUp;

	public int AcrossTheUniverse;
	public int Garbage;
	public int StepByStep;
	public int BetterThanSlasher;
	public int ILoveData;
	public int RiskMyAlterEgo;
	public int NotAgain;
	public int Suicide;
	public int ImAZombie;
	public int TheWalkingDead;
}
