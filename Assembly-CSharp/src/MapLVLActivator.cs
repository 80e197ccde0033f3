/*
 * Each time this panel is enabled, it shows the player's level number and copies the sprite from
 * the health controller's avatar image into its own image.
 */
using UnityEngine;
using UnityEngine.UI;
 public class MapLVLActivator : MonoBehaviour {
    public CityPoint CurrentLevel;
    
    public Text MissionName;
    public Image MissionImg;
    public Text MissionDescription;

    //player information

    public PlayerControll PlayerCtrl;
    public HPControll HPCtrl;
    public Text PlayerLevel;
    public Image PlayerImage;


    void OnEnable()
    {
        PlayerLevel.text = PlayerCtrl.PlayersLevel.ToString();
        PlayerImage.sprite = HPCtrl.Avatar.sprite;

    }

}
