/*
 * Builds the player summary from base stats, level increments and the first two mod slots, then
 * shows each slot's rarity-coloured name, effect name and level; Modificators needs at least two
 * entries.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour {
    public TheBoss Boss;
    public Text Info;
    public Text Mod1;
    public Text Mod2;
    public Text Mod1Fun;
    public Text Mod2Fun;
    public Text Mod2Level;
    public Text Mod1Level;
    public Image Avatar;
    public Sprite[] AvatarsSprites;

    public void UpdateInfo(PlayerControll player)
    {
        // Health, attack and defense add the base value, the level increment and both mods. Crit,
        // dodge and combo add only the base and both mods, are rounded to two decimals and are
        // multiplied by 100, so a sum of 0.25 shows as 25%.
        Info.text =
             (Boss.Language == SystemLanguage.Russian ? "Уровень " : "Level ") + player.PlayersLevel + '\n' +
            (Boss.Language == SystemLanguage.Russian ? "Здоровье " : "Health ") + (player.MaxHP + player.IncrementMaxHP + player.Modificators[0].HealthInc + player.Modificators[1].HealthInc) + '\n' +
            (Boss.Language == SystemLanguage.Russian ? "Атака " : "Attack ") + (player.Atack + player.IncrementAtack + player.Modificators[0].AtackInc + player.Modificators[1].AtackInc) + '\n' +
            (Boss.Language == SystemLanguage.Russian ? "Защита " : "Defense ") + (player.Def + player.IncrementDef + player.Modificators[0].DefInc + player.Modificators[1].DefInc) + '\n' +
            (Boss.Language == SystemLanguage.Russian ? "Крит " : "Crit ") + (Math.Round(player.Crit + player.Modificators[0].CritInc + player.Modificators[1].CritInc, 2) * 100) + '%' + '\n' +
            (Boss.Language == SystemLanguage.Russian ? "Уворот " : "Dodge ") + (Math.Round(player.Dodge + player.Modificators[0].DodgeInc + player.Modificators[1].DodgeInc, 2) * 100) + '%' + '\n' +
            (Boss.Language == SystemLanguage.Russian ? "Комбо " : "Combo ") + (Math.Round(player.ComboRate + player.Modificators[0].ComboInc + player.Modificators[1].ComboInc, 2) * 100) + '%';
        // The colour is indexed by the integer value of LegendaryStat, so that value must be 0 to
        // 2; the effect text is the enum member's name.
        string[] colors = {"#000000","#ff03f2","#ff9933" };
       Mod1.text = "<color=\""+ colors[(int)player.Modificators[0].LegendaryStat] +"\">" + player.Modificators[0].Name+"</color> ";
        Mod2.text = "<color=\"" + colors[(int)player.Modificators[1].LegendaryStat] + "\">"  + player.Modificators[1].Name + "</color> ";
        Mod1Fun.text = player.Modificators[0].ModsEffect.ToString();
        Mod2Fun.text = player.Modificators[1].ModsEffect.ToString();
        Mod1Level.text = player.Modificators[0].Level.ToString();
        Mod2Level.text = player.Modificators[1].Level.ToString();
    }


}
