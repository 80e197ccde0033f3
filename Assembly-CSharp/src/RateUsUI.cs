/*
 * Counts consecutive days of play in static fields to decide when a rating prompt may be offered.
 * Calculate compares today's day of year with InstallDay, updates the streak and writes both
 * values into the progress JSON through SetRateUsData. OnRatePopUpClose stores the dialog's answer
 * the same way.
 */
using System;
using UnityEngine;


using UnityEngine.UI;
using Boomlagoon.JSON;

public class RateUsUI : MonoBehaviour
{
 
    public static DateTime DataOnStartApp;
    public static int InstallDay = 0;
    public static int DaysOfRegularyPlaying;
    public static bool AllreadyRated;
    public static bool CanSuggestRateUs;


    public static void Calculate()
    {
        // Rated and declined answers store day 5000, and no day of year comes within 1000 of it,
        // so the prompt is treated as finished.
        if (Math.Abs(DataOnStartApp.DayOfYear-InstallDay) > 1000)
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nAlready Rated\n";
            AllreadyRated = true;
            return;
        }
        // The AddDays(-1) test also catches the year boundary: on January 1, yesterday's day of
        // year is 365 or 366, which matches an InstallDay of that value. Example: a streak of 2
        // becomes 3, which exceeds 2 and allows the prompt.
        if (Math.Abs(DataOnStartApp.DayOfYear - InstallDay) == 1 || DataOnStartApp.AddDays(-1).DayOfYear == InstallDay)
        {
            SetRateUsData(DataOnStartApp.DayOfYear, ++DaysOfRegularyPlaying);
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nIncrement DaysOfRegularyPlaying" + "("+ DaysOfRegularyPlaying +")"+ "\n";
            InstallDay = DataOnStartApp.DayOfYear;
            if (DaysOfRegularyPlaying > 2)
            {
                CanSuggestRateUs = true;
            }
        }
        else if (Math.Abs(DataOnStartApp.DayOfYear-InstallDay)!= 0)
        {
            DaysOfRegularyPlaying = 1;
            SetRateUsData(DataOnStartApp.DayOfYear, DaysOfRegularyPlaying);
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nReset DaysOfRegularyPlaying" + "(" + DaysOfRegularyPlaying + ")" + "\n";
        }
        else
        {
            TheBoss.MyInstance.Player.HPImg.DebugTextUI.text += "\nRate index has been calculated" +"("+ DaysOfRegularyPlaying +")"+ "\n";
            if(DaysOfRegularyPlaying > 2)
            {
                CanSuggestRateUs = true;
            }
        }
    }

    public static void SetRateUsData(int installDay, int daysOfRegularyPlaying)
    {
        JSONArray JSONArr = TheBoss.MyInstance.ProgressInfo.GetArray("RateUsArr");
        JSONArr[0] = installDay;
        JSONArr[1] = daysOfRegularyPlaying;
        TheBoss.MyInstance.ProgressInfo.Remove("RateUsArr");
        TheBoss.MyInstance.ProgressInfo.Add("RateUsArr", JSONArr);
    }



    public static void OnRatePopUpClose(MNDialogResult result)
    {
        switch (result)
        {
            case MNDialogResult.RATED:
                SetRateUsData(5000,0);
                 CanSuggestRateUs = false;
                break;
            case MNDialogResult.REMIND:
                // Remind stores today with a streak of 2, so the next consecutive day raises it to
                // 3 and the prompt can return.
                SetRateUsData(DataOnStartApp.DayOfYear, 2);
                CanSuggestRateUs = false;
                break;

            case MNDialogResult.DECLINED:
                SetRateUsData(5000, 0);
                CanSuggestRateUs = false;
                break;
        }
    }
}
