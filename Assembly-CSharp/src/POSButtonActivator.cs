/*
 * Starts levels on the POS map and steps between them, holding the chosen level in POSlevel;
 * _Instance points to the instance that awoke last.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class POSButtonActivator : MonoBehaviour {
    public static POSButtonActivator _Instance;
    public int POSlevel;
    public Text LevelText;
    void Awake()
    {
        _Instance = this;
    }

    public void StartPOS()
    {
        // Operator precedence makes this (bought and above 19) or below 20. Levels up to 19
        // therefore need no purchase, while later ones do; without the purchase, the store panel
        // opens instead.
        if (MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels) && POSlevel > 19|| POSlevel <20)
        {
            // Starting requires a life, a level below 1024 and a gap of under 1000 above the
            // player's level. With no life, the ad button's click is fired instead.
            if (POSlevel - TheBoss.MyInstance.Player.PlayersLevel < 1000 && POSlevel < 1024 && LiveManager.Instance.HasLive)
            {
                TheBoss.MyInstance.StartPOSLevels(POSlevel, int.Parse(TheBoss.MyInstance.StrGrid[27, POSlevel + 1]));
                LiveManager.Instance.UseLive();
            }
            else if (!LiveManager.Instance.HasLive)
            {
                AdManager.Instance.AdButton.onClick.Invoke();
            }
            
        }
        else if(!MySoomlaStore.IsBought(HideByMarket.Purchases.OpenLevels) && POSlevel >19)
        {
            TheBoss.MyInstance.Player.HPImg.PanelLevelActivator.SetActive(false);
            TheBoss.MyInstance.Player.HPImg.PanelStore.SetActive(true);
            TheBoss.MyInstance.Player.HPImg.PanelStoreButtonMap.SetActive(false);
            TheBoss.MyInstance.Player.HPImg.PanelStoreButtonPOS.SetActive(true);
            PathOfSamurai._Instance.enabled = false;
        }
    }

    public void StartNextPOSLevel()
    {
        POSlevel++;
        TheBoss.MyInstance.RestartLevel();
    }

    public void StartPreviouslyPOSLevel()
    {
        POSlevel--;
        // POSlevel never drops below 1: at 1 the decrement is undone and no restart happens.
        if (POSlevel>0)
        {
            TheBoss.MyInstance.RestartLevel();
        }
        else
        {
            POSlevel++;
        }
    }
}
