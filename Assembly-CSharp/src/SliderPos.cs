/*
 * Keeps two sliders in step with the rotating POS map. Update copies the map's total rotation into
 * POSSlider unless the slider is driving the map, and enabling jumps to the last completed level.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
public class SliderPOS : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public PathOfSamurai POSMap;
    public Slider POSSlider;
    public Slider POSSlider2;
    public Text LastLevelNumber;
    public float BoundaryAcceleration;
    public float POSMapStepRotation;
    public float Divider;
    public bool Push;

  
    
    void OnEnable()
    {
      // There are 35 points per 360-degree turn: progress 37 uses point 1 plus one full turn plus
      // 1, divided by Divider. Progress must be at least 1.
      POSSlider2.value = (float)((POSMap.POSPointCoordinats[((int)TheBoss.MyInstance.PathOfSamuraProgress - 1) % 35] + 360 * (((int)TheBoss.MyInstance.PathOfSamuraProgress - 1) / 35) + 1) / Divider);
        LastLevelNumber.text = TheBoss.MyInstance.PathOfSamuraProgress.ToString();
        GoToLastComletedLevel();

    }

    void Update()
    {
        if (!POSMap.SliderManage)
        POSSlider.value = (float)(POSMap.TotalAngleRotation / Divider);
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        POSMap.DeltaAngle = 0;
        POSMap.SliderManage = true;
        Push = true;

        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Push = false;
    }

    public void GoToLastComletedLevel()
    {
        POSMap.DeltaAngle = 0;
        POSMap.SliderManage = true;
        Push = true;
        POSSlider.value = POSSlider2.value;
        Push = false;
    }
}
