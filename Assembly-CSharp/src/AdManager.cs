/*
 * Shows a rewarded video ad and, when it is watched to the end, grants lives and then presses
 * whichever back button is visible. Awake stores the latest awoken instance in the static
 * Instance, so other code reaches it through AdManager.Instance.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    public Button AdButton; 
    public Button BackButtonInCity, BackButtonInLevel;
    public GameObject AdWindow;
    #region Singleton class: AdManager

    public static AdManager Instance;
    private void Awake()
    {
        Instance = this;
    }

    #endregion

    public void ShowAd()
    {
        // If the placement is not ready, nothing is shown and no callback fires, so no lives are
        // granted.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                LiveManager.Instance.RegenerateSomeLiveNow();
                // The city back button is checked first. If neither back button is active, lives
                // are still granted but no button is pressed.
                if (BackButtonInCity.gameObject.activeSelf) // если показывать рекламу не из игрового мира
                    BackButtonInCity.onClick.Invoke();
                else if (BackButtonInLevel.gameObject.activeSelf)
                   BackButtonInLevel.onClick.Invoke();

                break;
            // Skipped and failed results grant nothing and leave the ad screen as it is.
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
