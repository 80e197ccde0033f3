/*
 * Shows one of two tip strings as a short message: Tip[0] for Russian, Tip[1] otherwise.
 */
using UnityEngine;

public class TooltipUI : MonoBehaviour
{
    public string[] Tip;

    public void ShowTip(HPControll UIControll)
    {
        UIControll.StartAnimationShowShortMsg(UIControll.Boss.Language == SystemLanguage.Russian ? Tip[0] : Tip[1], false, null);
    }
}
