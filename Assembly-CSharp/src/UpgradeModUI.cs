/*
 * Shows and upgrades the player's first two modifiers. OnEnable and every successful upgrade call
 * OpenUpgradeWindow, which fills name, tier, effect, level and cost labels from the modifiers and
 * TheBoss's string grids. ModifyMod checks cost and remaining upgrades, spends gold, raises the
 * modifier's level, recomputes its stat gains, refreshes the window and saves. CanIUpgradeMyMods
 * applies the same test to both modifiers to decide whether FrameButton is shown.
 * OpenUpgradeWindow hides the level info panel and CloseWin shows it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeModUI : MonoBehaviour
{
    public TheBoss Boss;

    public Toggle[] TogglesMod1;
    public Toggle[] TogglesMod2;

    public Text NameMod1, NameMod2;
    public Text NameEffectMod1, NameEffectMod2;
    public Text LevelMod1, LevelMod2;
    public Text CostMod1, CostMod2;
    public Text Gold;
    public Text ModType1,ModType2;

    public GameObject FrameButton;

    void OnEnable()
    {
        // Refreshes the labels from Modificators[0] and [1] every time the window is enabled.
        OpenUpgradeWindow(Boss.Player.Modificators[0], Boss.Player.Modificators[1], Boss.Player);
    }

    /// <summary>
    /// Tier labels chosen in OpenUpgradeWindow from the legendary stat and effect.
    /// </summary>
    private string[] legendaryName = new string[] { "Standard", "Extended", "Professional", "Ultimate" };

    public void OpenUpgradeWindow(IteamManager.ModificatorStruct mod1, IteamManager.ModificatorStruct mod2, PlayerControll player)
    {
        if (Boss.Map.PanelLvlInfo.gameObject.activeSelf)
        {
            Boss.Map.PanelLvlInfo.gameObject.SetActive(false);
        }
        Gold.text = (Boss.Language == SystemLanguage.Russian? "Кредиты ": "Credits ") + player.Gold.ToString();

        // Name colors indexed by (int)LegendaryStat; there are three entries.
        string[] colorLegend = new string[] {
             "#000000",
             "#ff03f2",
             "#ff9933"
        };

        NameMod1.text = string.Format("<color=\"{0}\">{1}</color> ", colorLegend[(int)mod1.LegendaryStat], mod1.Name);
        NameMod2.text = string.Format("<color=\"{0}\">{1}</color> ", colorLegend[(int)mod2.LegendaryStat], mod2.Name);

        // Tier choice: Base with a Null effect is 0 "Standard", Base with any other effect is 1
        // "Extended", Legendary is 2 "Professional", and any other stat is 3 "Ultimate".
        ModType1.text = legendaryName[mod1.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Base? (mod1.ModsEffect == IteamManager.ModificatorStruct.Effect.Null?0:1): (mod1.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Legendary?2:3)];
        ModType2.text = legendaryName[mod2.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Base ? (mod2.ModsEffect == IteamManager.ModificatorStruct.Effect.Null ? 0 : 1) : (mod2.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Legendary ? 2 : 3)];


        // The Russian effect name comes from LocalizedNames by effect index; otherwise the enum
        // name is shown.
        NameEffectMod1.text = Boss.Language == SystemLanguage.Russian ? IteamManager.ModificatorStruct.LocalizedNames[(int)mod1.ModsEffect] : mod1.ModsEffect.ToString();
        NameEffectMod2.text = Boss.Language == SystemLanguage.Russian ? IteamManager.ModificatorStruct.LocalizedNames[(int)mod2.ModsEffect] : mod2.ModsEffect.ToString();

        // Shows level over the highest level still reachable: allowed upgrades for the tier plus
        // Level minus the upgrades already used. Level 5, Upgrade 2 and an allowance of 4 give
        // "5/7".
        LevelMod1.text = mod1.Level.ToString() + "/" + (Boss.AmountOfWeaponsUpgrades[(int)mod1.LegendaryStat] + mod1.Level - mod1.Upgrade);
        LevelMod2.text = mod2.Level.ToString() + "/" + (Boss.AmountOfWeaponsUpgrades[(int)mod2.LegendaryStat] + mod2.Level - mod2.Upgrade);

        // Cost text is the grid string at row 8, column Level + 1; ModifyMod parses the same cell
        // as an integer.
        CostMod1.text = Boss.StrGrid[8, mod1.Level + 1];
        CostMod2.text = Boss.StrGrid[8, mod2.Level + 1];
    }

    /// <summary>
    /// num selects Modificators[num]; the window only shows slots 0 and 1. Nothing changes unless
    /// the player has at least the parsed cost in gold and Upgrade is below the tier's allowance.
    /// </summary>
    public void ModifyMod(int num)
    {
        if (Boss.Player.Gold >= int.Parse(Boss.StrGrid[8, Boss.Player.Modificators[num].Level + 1]) && Boss.Player.Modificators[num].Upgrade < Boss.AmountOfWeaponsUpgrades[(int)Boss.Player.Modificators[num].LegendaryStat])
        {
            Boss.Player.Gold -= int.Parse(Boss.StrGrid[8, Boss.Player.Modificators[num].Level + 1]);

            // Upgrade and Level rise together, so the "/max" figure in the window stays the same.
            Boss.Player.Modificators[num].Upgrade++;
            Boss.Player.Modificators[num].Level++;
            // Attack, defense and health are recomputed from StrGridModificators rows 5 to 7 at
            // column ModsType + 1, times StrGrid row 5 at the new Level + 1, times the tier
            // multiplier, then rounded to int.
            Boss.Player.Modificators[num].AtackInc = Mathf.RoundToInt((float)(System.Convert.ToDouble(Boss.StrGridModificators[5, (int)Boss.Player.Modificators[num].ModsType + 1]) * System.Convert.ToDouble(Boss.StrGrid[5, Boss.Player.Modificators[num].Level + 1])) * Boss.MultiplierOfWeapons[(int)Boss.Player.Modificators[num].LegendaryStat]);
            Boss.Player.Modificators[num].DefInc = Mathf.RoundToInt((float)(System.Convert.ToDouble(Boss.StrGridModificators[6, (int)Boss.Player.Modificators[num].ModsType + 1]) * System.Convert.ToDouble(Boss.StrGrid[5, Boss.Player.Modificators[num].Level + 1])) * Boss.MultiplierOfWeapons[(int)Boss.Player.Modificators[num].LegendaryStat]);
            Boss.Player.Modificators[num].HealthInc = Mathf.RoundToInt((float)(System.Convert.ToDouble(Boss.StrGridModificators[7, (int)Boss.Player.Modificators[num].ModsType + 1]) * System.Convert.ToDouble(Boss.StrGrid[5, Boss.Player.Modificators[num].Level + 1])) * Boss.MultiplierOfWeapons[(int)Boss.Player.Modificators[num].LegendaryStat]);
            // Crit, dodge and combo use rows 8 to 10 and StrGrid row 6 in the same way, but they
            // stay unrounded floats.
            Boss.Player.Modificators[num].CritInc = ((float)(System.Convert.ToDouble(Boss.StrGridModificators[8, (int)Boss.Player.Modificators[num].ModsType + 1]) * System.Convert.ToDouble(Boss.StrGrid[6, Boss.Player.Modificators[num].Level + 1]))  )* Boss.MultiplierOfWeapons[(int)Boss.Player.Modificators[num].LegendaryStat];
            Boss.Player.Modificators[num].DodgeInc = ((float)(System.Convert.ToDouble(Boss.StrGridModificators[9, (int)Boss.Player.Modificators[num].ModsType + 1]) * System.Convert.ToDouble(Boss.StrGrid[6, Boss.Player.Modificators[num].Level + 1])) )* Boss.MultiplierOfWeapons[(int)Boss.Player.Modificators[num].LegendaryStat];
            Boss.Player.Modificators[num].ComboInc = ((float)(System.Convert.ToDouble(Boss.StrGridModificators[10, (int)Boss.Player.Modificators[num].ModsType + 1]) * System.Convert.ToDouble(Boss.StrGrid[6, Boss.Player.Modificators[num].Level + 1])) )* Boss.MultiplierOfWeapons[(int)Boss.Player.Modificators[num].LegendaryStat];
            OpenUpgradeWindow(Boss.Player.Modificators[0], Boss.Player.Modificators[1], Boss.Player);
            // FrameButton stays visible only while one of the two modifiers can still be upgraded.
            FrameButton.SetActive(CanIUpgradeMyMods());
            Boss.SaveProgress();

        }
    }

    /// <summary>
    /// True when either slot 0 or slot 1 passes the same cost and allowance test as ModifyMod.
    /// int.Parse throws if a cost cell is not an integer.
    /// </summary>
    public bool CanIUpgradeMyMods()
    {
        bool CanIUpgrade = false;
        if ((int.Parse(Boss.StrGrid[8, Boss.Player.Modificators[0].Level + 1]) <= Boss.Player.Gold && Boss.Player.Modificators[0].Upgrade < Boss.AmountOfWeaponsUpgrades[(int)Boss.Player.Modificators[0].LegendaryStat]) ||
            (int.Parse(Boss.StrGrid[8, Boss.Player.Modificators[1].Level + 1]) <= Boss.Player.Gold && Boss.Player.Modificators[1].Upgrade < Boss.AmountOfWeaponsUpgrades[(int)Boss.Player.Modificators[1].LegendaryStat]))
        {
            CanIUpgrade = true;
        }
        return CanIUpgrade;
    }

    /// <summary>
    /// Brings back the level info panel that OpenUpgradeWindow hid, then hides this window.
    /// </summary>
    public void CloseWin()
    {
        Boss.Map.PanelLvlInfo.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
