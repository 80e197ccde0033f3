/*
 * Fills a mod details panel in one of two modes and then acts on the mod it showed. The
 * two-argument ShowMods presents a grabbed mod against a second mod, with signed stat differences,
 * rarity particles, achievements and a sell price, and it enables Sell plus either Change or
 * Upgrade. The one-argument overload shows a player's slot read-only, with only Close. Both
 * overloads store the shown mod in GrabbedMod, which ReplaceMod then equips or hands to the
 * gambling panel and which SellMod turns into gold, so a ShowMods call must come first. Every
 * label switches between Russian and English by Boss.Language.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ModificatorUI : MonoBehaviour {

    public TheBoss Boss;
    public Gambling PanelGambling;
    public Text[] Stats;
    public Text[] StatsValue;
    public Text[] StatsValue2;
    public Text Mod1;
    public Text Mod2;
    public Text Stat1;
    public Text Stat2;
    public Text TextTypeOfWeapon;
    public Text Cost;
    public Text TitleGrabMod;
    public Text TitleInfoMod;
    public Image WeaponType;
    public Image WeaponEffect;
    public Sprite[] SpritesType;
    public Sprite[] SpritesEffect;
    public GameObject ButtonSell;
    public GameObject ButtonChange;
    public GameObject ButtonClose;
    public GameObject ButtonUpgrade;
    public GameObject QuestionObject;
    /// <summary>
    /// Holds the mod from the latest ShowMods call of either overload; ReplaceMod and SellMod act
    /// on it, so one of those calls must have run first.
    /// </summary>
    IteamManager.ModificatorStruct GrabbedMod;
    /// <summary>
    /// Set true by the two-argument ShowMods and cleared by the other overload, by ReplaceMod and
    /// by SellMod.
    /// </summary>
    public bool NewMod;

    public Text ModsType;
    /// <summary>
    /// Indexed by the rarity rule in ShowMods: Base with a Null effect gives 0, Base with an effect
    /// gives 1, Legendary gives 2 and any other rarity gives 3.
    /// </summary>
    string[] legendaryName = { "Standard", "Extended", "Professional", "Ultimate" };
    public GameObject PrefabFXRare;
    public GameObject PrefabFXSuperRare;

    public void ShowMods(IteamManager.ModificatorStruct mod1,IteamManager.ModificatorStruct mod2)
    {
        // Indexed by the integer value of LegendaryStat, so that value must be 0 to 2.
        string[] colors = {"#000000","#ff03f2","#ff9933" };
        if (mod1.LegendaryStat==IteamManager.ModificatorStruct.TypeOfLegendary.Legendary)
        {
            GameObject TmpParticle1 = Instantiate(PrefabFXRare);
            // The effect is placed at the type icon's position minus 10 on the world z axis, and
            // it is not parented to this panel.
            TmpParticle1.transform.position = WeaponType.transform.position - Vector3.forward * 10;
        } 
        if (mod1.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.SuperLegendary)
        {
            GameObject TmpParticle1 = Instantiate(PrefabFXSuperRare);
            TmpParticle1.transform.position = WeaponType.transform.position - Vector3.forward * 10;
        }
        // Example: a Base mod whose effect is not Null picks index 1, Extended; a SuperLegendary
        // mod falls through to the last branch and picks 3.
        ModsType.text = legendaryName[mod1.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Base ? mod1.ModsEffect == IteamManager.ModificatorStruct.Effect.Null ? 0:1 : mod1.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Legendary? 2:3];
        if (mod1.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Legendary)
        {
            Boss.UnlockAnAchievement("ACHIEVEMENT_ID_IM_A_CHEATER", "ImACheater", Boss.LocalAchievmentsData.ImACheater, true);
        }
        if (mod1.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.SuperLegendary)
        {
            Boss.UnlockAnAchievement("ACHIEVEMENT_ID_IMBA", "Imba", Boss.LocalAchievmentsData.Imba, true);
        }
        // The sell price comes from StrGrid row 8 at the mod's level, the same cell SellMod parses
        // and pays out, so mod1.Level must be a valid column.
        Cost.text = "<color=\"#00ff00\">+" + Boss.StrGrid[8, mod1.Level] + (Boss.Language == SystemLanguage.Russian ? " КР" : " CR") + "</color> ";
        NewMod = true;
        // Rarer mods get Upgrade and the question marker instead of Change; ReplaceMod sends these
        // mods to the gambling panel rather than equipping them.
        if (mod1.LegendaryStat != IteamManager.ModificatorStruct.TypeOfLegendary.Base)
        {
            ButtonChange.SetActive(false);
            ButtonUpgrade.SetActive(true);
            QuestionObject.SetActive(true);
        }
        else
        {
            ButtonChange.SetActive(true);
            ButtonUpgrade.SetActive(false);
            QuestionObject.SetActive(false);
        }

        ButtonSell.SetActive(true);
        ButtonClose.SetActive(false);
        TitleGrabMod.gameObject.SetActive(true);
        TitleInfoMod.gameObject.SetActive(false);

        // Enum values ordered before Antivirus count as attack programs; Antivirus and every later
        // value count as defense.
        if (mod1.ModsType < IteamManager.ModificatorStruct.TypeOfMod.Antivirus)
        {
            TextTypeOfWeapon.text = Boss.Language == SystemLanguage.Russian ? "АТАКУЮЩАЯ ПРОГРАММА" : "ATTACK PROGRAM";
        }
        else
        {
            TextTypeOfWeapon.text = Boss.Language == SystemLanguage.Russian ? "ЗАЩИТНАЯ ПРОГРАММА" : "DEFENSE PROGRAM";
        }

        // Every row is blanked first because the fill loop below writes only the rows for shown
        // stats, so text from the previously shown mod would otherwise remain.
        for (int i = 0; i < Stats.Length; i++)
            Stats[i].text = string.Empty;
        for (int i = 0; i < StatsValue.Length; i++)
            StatsValue[i].text = string.Empty;
        for (int i = 0; i < StatsValue.Length; i++)
            StatsValue2[i].text = string.Empty;

            // Both sprite arrays are indexed by enum integer values, so they need one entry per
            // type value and one per effect value.
            WeaponType.sprite = SpritesType[(int)mod1.ModsType];
            WeaponEffect.sprite = SpritesEffect[(int)mod1.ModsEffect];

            GrabbedMod = mod1;

            Mod1.text = mod1.Name != string.Empty? "<color=\"" + colors[(int)mod1.LegendaryStat] + "\">" + mod1.Name + "</color> " : "Модификатора нет";
        string[] stats = {
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Уровень " : "Level ") + "</color> " ,
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Атака " : "Attack ") + "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Защита " : "Defense ") + "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Здоровье " : "Health ") + "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Крит " : "Crit ") + "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Уворот " : "Dodge ") + "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Комбо " : "Combo ") + "</color> "};

        // These are the signed differences of mod1 minus mod2. Positives get an explicit plus,
        // negatives keep their minus sign and zero prints as 0; the last three are rounded to two
        // decimals. Example: attack 12 against 9 gives +3, and crit 0.05 against 0.1 gives -0.05.
        string[] statsValue = {
                mod1.Level - mod2.Level > 0 ? "+"  + (mod1.Level - mod2.Level) : (mod1.Level - mod2.Level) .ToString(),
                mod1.AtackInc - mod2.AtackInc > 0 ? "+"+(mod1.AtackInc - mod2.AtackInc) : (mod1.AtackInc - mod2.AtackInc) .ToString(),
                mod1.DefInc - mod2.DefInc > 0 ? "+"+(mod1.DefInc - mod2.DefInc) : (mod1.DefInc - mod2.DefInc) .ToString() ,
                mod1.HealthInc - mod2.HealthInc > 0 ? "+"+(mod1.HealthInc - mod2.HealthInc) :(mod1.HealthInc - mod2.HealthInc) .ToString(),
                mod1.CritInc - mod2.CritInc> 0 ? "+"+Math.Round(mod1.CritInc - mod2.CritInc,2) : Math.Round(mod1.CritInc - mod2.CritInc,2).ToString(),
                mod1.DodgeInc - mod2.DodgeInc> 0 ?"+"+Math.Round(mod1.DodgeInc - mod2.DodgeInc,2) : Math.Round(mod1.DodgeInc - mod2.DodgeInc,2) .ToString(),
                mod1.ComboInc - mod2.ComboInc> 0 ? "+"+ Math.Round(mod1.ComboInc - mod2.ComboInc,2) : Math.Round(mod1.ComboInc - mod2.ComboInc,2).ToString()
        };

        // These are the absolute values of mod1 alone, shown beside the differences.
        string[] statsValue2 = {
                "<color=\"#000000\">" +mod1.Level+ "</color> " ,
                "<color=\"#000000\">" + mod1.AtackInc+ "</color> ",
                "<color=\"#000000\">" + mod1.DefInc+ "</color> ",
                "<color=\"#000000\">" + mod1.HealthInc + "</color> ",
                "<color=\"#000000\">" + Math.Round(mod1.CritInc,2)+ "</color> ",
                "<color=\"#000000\">" + Math.Round(mod1.DodgeInc,2)+ "</color> ",
                "<color=\"#000000\">" + Math.Round(mod1.ComboInc,2) + "</color> "};

        // The sign of each difference picks the colour of its row; nonZeroStatValue below decides
        // whether mod1 has that stat at all.
        float[] positiveNegative = {
                mod1.Level - mod2.Level,
            mod1.AtackInc - mod2.AtackInc ,
            mod1.DefInc - mod2.DefInc ,
            mod1.HealthInc -mod2.HealthInc,
           mod1.CritInc - mod2.CritInc,
            mod1.DodgeInc - mod2.DodgeInc,
            mod1.ComboInc - mod2.ComboInc
        };

            float[] nonZeroStatValue =
            {
                mod1.Level,
            mod1.AtackInc  ,
            mod1.DefInc  ,
            mod1.HealthInc ,
            mod1.CritInc ,
            mod1.DodgeInc,
            mod1.ComboInc
        };

        // Points to the next free row, so shown stats are packed upward with no gaps. Up to seven
        // rows are filled, and Stats also needs entries 7 and 8 for the effect text.
        int index = 0;

        // A mod without an effect gets a fixed basic description in row 8, chosen by Hard kind
        // versus any other kind. Otherwise rows 7 and 8 come from StrGridModificators in the
        // effect's column, with the language choosing row 12 or 13 and row 15 or 16.
        if (mod1.ModsEffect == IteamManager.ModificatorStruct.Effect.Null)
        {
            Stats[7].text = string.Empty;
            Stats[8].text = Boss.Language == SystemLanguage.Russian ? mod1.ModsKind == IteamManager.ModificatorStruct.Kind.Hard ? "Базовая версия атакующей программы." : "Базовая версия защитной программы." : mod1.ModsKind == IteamManager.ModificatorStruct.Kind.Hard ? "The basic version of the attacking program." : "The basic version of the defense program.";

        }
        else {
            Stats[7].text = Boss.StrGridModificators[Boss.Language == SystemLanguage.Russian ? 12 : 13, (int)mod1.ModsEffect];
            Stats[8].text = Boss.StrGridModificators[Boss.Language == SystemLanguage.Russian ? 15 : 16, (int)mod1.ModsEffect];
        }



        for (int i = 0; i < stats.Length; i++)
        {

            // A stat that mod1 has is shown, and its difference is coloured green, red or white. A
            // stat that mod1 lacks is still shown, all in red, when the other mod has a positive
            // amount of it: dodge 0 against 0.1 yields a red row reading -0.1. Stats that are zero
            // in both mods get no row.
            if (nonZeroStatValue[i] != 0)
            {
                Stats[index].text = stats[i];
                StatsValue[index].text = statsValue[i];
                StatsValue2[index].text = statsValue2[i];
                // Colours are reset here because rows are reused between calls, and the red-only
                // branch may have tinted them last time.
                Stats[index].color = Color.white;
                StatsValue2[index].color = Color.white;

                if (positiveNegative[i] > 0)
                {
                    StatsValue[index].color = Color.green;
                }
                else if (positiveNegative[i] < 0)
                {
                    StatsValue[index].color = Color.red;
                }
                else
                {
                    StatsValue[index].color = Color.white;
                }

                index++;
            }
            else if (positiveNegative[i] < 0)
            {

                Stats[index].text = stats[i];
                StatsValue[index].text = statsValue[i];
                StatsValue2[index].text = statsValue2[i];

                Stats[index].color = Color.red;
                StatsValue[index].color = Color.red;
                StatsValue2[index].color = Color.red;
                index++;
            }
        }
    }

    //Instance info for Inventory slots
    public void ShowMods(int num)
    {
        // Info mode for player slot num, which must be a valid index into
        // Boss.Player.Modificators.
        ModsType.text = legendaryName[Boss.Player.Modificators[num].LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Base ? Boss.Player.Modificators[num].ModsEffect == IteamManager.ModificatorStruct.Effect.Null ? 0 : 1 : Boss.Player.Modificators[num].LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Legendary ? 2 : 3];


        NewMod = false;

        IteamManager.ModificatorStruct mod1 = Boss.Player.Modificators[num];
        // mod2 is the same slot, so every entry of positiveNegative is 0. Only the stats the mod
        // has are listed, all in white, and the red branch below never fires.
        IteamManager.ModificatorStruct mod2 = Boss.Player.Modificators[num];

        // No price is shown and only Close is offered, so this view has no sell, change or upgrade
        // action.
        Cost.text = string.Empty;
        QuestionObject.SetActive(false);
        ButtonChange.SetActive(false);
        ButtonSell.SetActive(false);
        ButtonUpgrade.SetActive(false);
        ButtonClose.SetActive(true);
        TitleGrabMod.gameObject.SetActive(false);
        TitleInfoMod.gameObject.SetActive(true);

        if (mod1.ModsType < IteamManager.ModificatorStruct.TypeOfMod.Antivirus)
        {
            TextTypeOfWeapon.text = Boss.Language == SystemLanguage.Russian ? "АТАКУЮЩАЯ ПРОГРАММА" : "ATTACK PROGRAM";
        }
        else {
            // Non-attack programs get a different label here than in the comparison view.
            TextTypeOfWeapon.text = Boss.Language == SystemLanguage.Russian ? "ПРОШИВКА ОБОРУДОВАНИЯ" : "SOFTWARE VERSION";
        }

        for (int i = 0; i < Stats.Length; i++)
            Stats[i].text = string.Empty;
        for (int i = 0; i < StatsValue.Length; i++)
            StatsValue[i].text = string.Empty;
        for (int i = 0; i < StatsValue.Length; i++)
            StatsValue2[i].text = string.Empty;

        WeaponType.sprite = SpritesType[(int)mod1.ModsType];
        WeaponEffect.sprite = SpritesEffect[(int)mod1.ModsEffect];

        GrabbedMod = mod1;

        string[] colors = {"#000000","#ff03f2","#ff9933" };
            Mod1.text = mod1.Name != string.Empty? "<color=\"" +colors[(int)mod1.LegendaryStat]+"\">" + mod1.Name + "</color> " : "Модификатора нет";
        // Here each label already embeds the mod's value, so only the Stats column is filled and
        // both value columns stay blank.
        string[] stats = {
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Уровень " : "Level ") + mod1.Level + "</color> " ,
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Атака " : "Attack ") + mod1.AtackInc + "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Защита " : "Defense ") + mod1.DefInc + "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Здоровье " : "Health ") + mod1.HealthInc  + "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Крит " : "Crit ") + Math.Round(mod1.CritInc , 2)+ "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Уворот " : "Dodge ")+ Math.Round(mod1.DodgeInc , 2) + "</color> ",
                "<color=\"#000000\">" + (Boss.Language == SystemLanguage.Russian ? "Комбо " : "Combo ") + Math.Round(mod1.ComboInc,2) + "</color> "};

        float[] positiveNegative = {
                mod1.Level - mod2.Level,
            mod1.AtackInc - mod2.AtackInc ,
            mod1.DefInc - mod2.DefInc ,
            mod1.HealthInc -mod2.HealthInc,
           mod1.CritInc - mod2.CritInc,
            mod1.DodgeInc - mod2.DodgeInc,
            mod1.ComboInc - mod2.ComboInc
        };

        float[] nonZeroStatValue =
        {
                mod1.Level,
            mod1.AtackInc  ,
            mod1.DefInc  ,
            mod1.HealthInc ,
            mod1.CritInc ,
            mod1.DodgeInc,
            mod1.ComboInc
        };

        int index = 0;

        if (mod1.ModsEffect == IteamManager.ModificatorStruct.Effect.Null)
        {
            Stats[7].text = string.Empty;
            Stats[8].text = Boss.Language == SystemLanguage.Russian ? mod1.ModsKind == IteamManager.ModificatorStruct.Kind.Hard ? "Базовая версия атакующей программы." : "Базовая версия защитной программы." : mod1.ModsKind == IteamManager.ModificatorStruct.Kind.Hard ? "The basic version of the attacking program." : "The basic version of the defense program.";
        }
        else {
            Stats[7].text = Boss.StrGridModificators[Boss.Language == SystemLanguage.Russian ? 12 : 13, (int)mod1.ModsEffect];
            Stats[8].text = Boss.StrGridModificators[Boss.Language == SystemLanguage.Russian ? 15 : 16, (int)mod1.ModsEffect];
        }



        for (int i = 0; i < stats.Length; i++)
        {

            if (nonZeroStatValue[i] != 0)
            {
                Stats[index].text = stats[i];

                if (positiveNegative[i] > 0)
                {
                    Stats[index].color = Color.green;
                }
                else if (positiveNegative[i] < 0)
                {
                    Stats[index].color = Color.red;
                }
                else
                {
                    Stats[index].color = Color.white;
                }

                index++;
            }
            else if (positiveNegative[i] < 0)
            {

                Stats[index].text = stats[i];
                Stats[index].color = Color.red;

                index++;
            }
        }
    }

    public void ReplaceMod()
    {

        // Base-rarity mods are equipped directly; any rarer mod goes to the gambling panel
        // instead.
        if (GrabbedMod.LegendaryStat == IteamManager.ModificatorStruct.TypeOfLegendary.Base)
        {
            NewMod = false;
            if (GrabbedMod.ModsKind != IteamManager.ModificatorStruct.Kind.NaN)
            {
                // The slot index is the integer value of ModsKind minus one, so a kind with value
                // 1 lands in slot 0; a NaN kind writes no slot.
                Boss.Player.Modificators[(int)GrabbedMod.ModsKind - 1] = GrabbedMod;
                GrabbedMod--;
            }

            // Stats are recomputed from the new slot contents, then the panel is hidden, then
            // progress is saved.
            Boss.Player.UpdateStats();
            this.gameObject.SetActive(false);
            Boss.SaveProgress();
            // The main menu is closed only when the stage-complete view is not showing.
            if (!TheBoss.MyInstance.Player.HPImg.CompleteStage.activeSelf)
            {
                Boss.Player.HPImg.CloseMainMenu();
            }
        }
        else
        {
            NewMod = false;
            // The gambling panel is activated before OpenGambling is called on it, and this panel
            // hides afterwards.
            PanelGambling.gameObject.SetActive(true);
            PanelGambling.OpenGambling(GrabbedMod);
            PanelGambling.QuestionObject.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }

    public void SellMod()
    {
        NewMod = false;
        // The same parsed price is added to both Gold and TotalGold; int.Parse throws if the
        // StrGrid cell is not an integer.
        Boss.Player.Gold = Boss.Player.Gold + int.Parse(Boss.StrGrid[8, GrabbedMod.Level]);
        Boss.Player.TotalGold = Boss.Player.TotalGold + int.Parse(Boss.StrGrid[8, GrabbedMod.Level]);
        Boss.Player.UpdateStats();
        Boss.SaveProgress();
        // Only mods with an effect count, and only while the Garbage counter is below the
        // boundary. The counter grows by the sale price, and once it passes 1000 an unlock is
        // attempted, flagged by whether the counter now exceeds the boundary.
        if (GrabbedMod.ModsEffect != IteamManager.ModificatorStruct.Effect.Null && Boss.LocalAchievmentsData.Garbage < TheBoss.IncrementBoundaryAchievment)
        {
            Boss.LocalIncrementAnAchievment("Garbage", int.Parse(Boss.StrGrid[8, GrabbedMod.Level]));
            if (Boss.LocalAchievmentsData.Garbage > 1000)
            {
                Boss.UnlockAnAchievement("ACHIEVEMENT_ID_GARBAGE", "Garbage", Boss.LocalAchievmentsData.Garbage > TheBoss.IncrementBoundaryAchievment, false);
            }
        }
        GrabbedMod--;
        this.gameObject.SetActive(false);
        if (!TheBoss.MyInstance.Player.HPImg.CompleteStage.activeSelf)
        {
            Boss.Player.HPImg.CloseMainMenu();
        }
    }
}
