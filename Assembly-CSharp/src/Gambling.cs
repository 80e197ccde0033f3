/*
 * The panel for Professional and Ultimate modules (ModificatorUI.PanelGambling). Such modules drop
 * without an effect and behind a "?" (IteamManager.DropSomeModificator). Gamble rolls the effect from
 * the module kind's range (Hard: Leech..Enrage, Soft: Backup..DoS) and shows it; TakeMod equips the
 * module in its slot, saves and closes the panel, which StageCompletePanel waits for.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gambling : MonoBehaviour
{
	public TheBoss Boss;
	public GameObject QuestionObject;
	public Text ModName;
	public Text EffectName;
	public Text EffectInfo;
	public GameObject ButtonGamble;
	public GameObject ButtonTake;

	IteamManager.ModificatorStruct Mod;

	public void OpenGambling(IteamManager.ModificatorStruct mod)
	{
		string[] colors = { "#000000", "#ff03f2", "#ff9933" };
		Mod = mod;
		ModName.text = "<color=\"" + colors[(int)mod.LegendaryStat] + "\">" + mod.Name + "</color> ";
		EffectName.text = string.Empty;
		EffectInfo.text = string.Empty;
		ButtonGamble.SetActive(true);
		ButtonTake.SetActive(false);
	}

	public void Gamble()
	{
		bool hard = Mod.ModsKind == IteamManager.ModificatorStruct.Kind.Hard;
		Mod.ModsEffect = IteamManager.ModificatorStruct.Effect.Null;
		Mod.ModsEffect += UnityEngine.Random.Range(hard ? 1 : 9, hard ? 9 : 17);
		EffectName.text = Boss.StrGridModificators[Boss.Language == SystemLanguage.Russian ? 12 : 13, (int)Mod.ModsEffect];
		EffectInfo.text = Boss.StrGridModificators[Boss.Language == SystemLanguage.Russian ? 15 : 16, (int)Mod.ModsEffect];
		QuestionObject.SetActive(false);
		ButtonGamble.SetActive(false);
		ButtonTake.SetActive(true);
	}

	public void TakeMod()
	{
		Boss.Player.Modificators[(int)Mod.ModsKind - 1] = Mod;
		Boss.Player.UpdateStats();
		Boss.SaveProgress();
		gameObject.SetActive(false);
		if (!Boss.Player.HPImg.CompleteStage.activeSelf)
		{
			Boss.Player.HPImg.CloseMainMenu();
		}
	}
}
