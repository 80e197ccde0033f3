/*
 * When the store raises UpdateAllObjects, presses the store button of whichever panel is active,
 * map panel first, then the POS panel. The subscription is made in Start, so store updates raised
 * before Start runs are not received.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class HideByMarket : MonoBehaviour {
    public enum Purchases {OpenLevels }
    public Purchases Type;
	// Use this for initialization
	void Start () {
        MySoomlaStore.Instance.UpdateAllObjects += UpdateMe;
	}

    public void UpdateMe() 
    {
        // OpenLevels is the only value of Purchases, so every instance takes this branch.
        switch (Type)
        {
            case Purchases.OpenLevels:
                if (TheBoss.MyInstance.Player.HPImg.PanelStoreButtonMap.activeSelf)
                    TheBoss.MyInstance.Player.HPImg.PanelStoreButtonMap.GetComponent<Button>().onClick.Invoke();
                else if (TheBoss.MyInstance.Player.HPImg.PanelStoreButtonPOS.activeSelf)
                    TheBoss.MyInstance.Player.HPImg.PanelStoreButtonPOS.GetComponent<Button>().onClick.Invoke();
                break;
        }
   
    }

}
