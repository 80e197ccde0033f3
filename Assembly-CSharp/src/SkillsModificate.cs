/*
 * Turns three toggle groups (crit, dodge and combo) into skill bonuses and back. GetToggles reads
 * a group's states, GetSkillValue sums the table values of the stages that are on, and
 * SetToggleTable restores saved states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SkillsModificate : MonoBehaviour {
    public float[] Crit;
    public float[] Dodge;
    public float[] Combo;

    public GameObject CritButtonsGroup;
    public GameObject DodgeButtonsGroup;
    public GameObject ComboButtonsGroup;

    public Slider RawSlider;
    public Button OkButton;

    public float SliderSpeed;

    /// <summary>
    /// SkillType 0 sums Crit, 1 sums Dodge, 2 sums Combo, and any other value adds 0. Example:
    /// stages true, false, true with Crit 0.01, 0.02, 0.03 gives 0.04.
    /// </summary>
    public float GetSkillValue(bool[] stages,int SkillType)
    {
        float ResultValue = 0;
        for (int i = 0; i < stages.Length; i++)
        {
            if (stages[i])
                ResultValue += SkillType == 0 ? Crit[i] : (SkillType == 1 ? Dodge[i] : (SkillType == 2 ? Combo[i] : 0f));
        }
        return ResultValue;
    }

    public bool[] GetToggles(GameObject group)
    {
        Toggle[] toggles = group.GetComponentsInChildren<Toggle>(true);
        bool[] result = new bool[toggles.Length];
        for(int i=0;i<toggles.Length;i++)
        {
            if (toggles[i].isOn)
                result[i] = true;
        }
        return result;
    }

    public void SetToggleTable(bool[] crit,bool[] dodge,bool[] combo)
    {
        Toggle[] Tcrit = CritButtonsGroup.GetComponentsInChildren<Toggle>(true);
        Toggle[] Tdodge = DodgeButtonsGroup.GetComponentsInChildren<Toggle>(true);
        Toggle[] Tcombo = ComboButtonsGroup.GetComponentsInChildren<Toggle>(true);
        // The length of crit drives the loop, so dodge, combo and each toggle group need at least
        // that many entries.
        for (int i=0;i<crit.Length;i++)
        {
            Tcrit[i].isOn = crit[i];
            Tdodge[i].isOn = dodge[i];
            Tcombo[i].isOn = combo[i];
        }
    }

    public void SetInteractableForGroup(int NumGroup)
    {
        Toggle[] Alltoggle = GetComponentsInChildren<Toggle>(true);
        for(int i=0;i<Alltoggle.Length;i++)
        {
            // Only toggles named Check_ followed by NumGroup stay interactable.
            if(Alltoggle[i].gameObject.name =="Check_"+NumGroup)
            {
                Alltoggle[i].interactable = true;
            }
            else
            {
                Alltoggle[i].interactable = false;
            }
        }
    }

    public void StartRawAnimation(float val)
    {
        StartCoroutine(RawAnimation(val));
    }
    IEnumerator RawAnimation(float val)
    {
        RawSlider.value = 0;
        while (RawSlider.value < val)
        {
            yield return 0;
            // Each frame the slider moves by SliderSpeed times the remaining fraction, with that
            // fraction at least 0.01, and it is capped at val, so it slows near the end and stops
            // exactly there. Example: val 10 with speed 2 gives 2, then 3.6.
            RawSlider.value = Mathf.Clamp(RawSlider.value + SliderSpeed * Mathf.Clamp((val - RawSlider.value)/val, 0.01f, 1), 0, val);
        }
    }

}
