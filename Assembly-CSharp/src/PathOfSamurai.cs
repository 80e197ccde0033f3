/*
 * Rotates a second map about its local x axis. Every frame, the shader remap and colour vectors
 * are blended by TotalAngleRotation / Slider.Divider, and every POSPoint gets a level number from
 * its index and the number of full turns. Once the map is shown, it turns by vertical mouse drag,
 * by easing toward the slider value, or by decaying inertia after release. No step is applied that
 * would bring TotalAngleRotation down to BoundaryOfRotation or below. Awake registers the
 * singleton and deactivates the object; ShowPOS and HidePOS slide it between two local positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PathOfSamurai : MonoBehaviour {
    public static PathOfSamurai _Instance;


    [Header("Настройки карты")]
    public float TimeAnimation;
    public Vector3 ShowPosition;
    public Vector3 HidePosition;
    public float SpeedRotation;
    public float FactorAttenuationRotation;
    /// <summary>
    /// Lower limit that TotalAngleRotation must stay strictly above.
    /// </summary>
    public float BoundaryOfRotation;
    public float DeltaAngle;
    public bool Push;
    public bool SliderManage;
    public SliderPOS Slider;
    public Vector4 BeginRemap;
    public Vector4 EndRemap;
    public Vector4 BeginColor;
    public Vector4 EndColor;
    public Material CityMaterial;
    public Material CityColorMaterial;

    [Header("Свойства карты")]
    public double TotalAngleRotation;
    public POSPoint[] Points;
    public double[] POSPointCoordinats;
    public bool POSIsShowed;
    public GameObject PointActivator;

    void Awake()
    {
        _Instance = this;
        // Deactivating right after registering keeps the map hidden, and Start runs only once the
        // object is activated again.
        gameObject.SetActive(false);
    }

    void Start () {
        Points = GetComponentsInChildren<POSPoint>(true);
        
        StartShowPOS();
	}
	
	void Update () {
        // Vector4.Lerp clamps the factor to 0–1; for example, with Divider 360 and a total of 90
        // the blend is 0.25.
        CityMaterial.SetVector("_Remap", Vector4.Lerp(BeginRemap, EndRemap, (float)(TotalAngleRotation / Slider.Divider)));
        CityColorMaterial.SetVector("_Color", Vector4.Lerp(BeginColor, EndColor, (float)(TotalAngleRotation / Slider.Divider)));
        SetAllPOSLevel();
        if (POSIsShowed)
        {
            // Push comes from the previous frame, so dragging begins one frame after the press.
            if (Push && Input.GetMouseButton(0) && !SliderManage)
            {
                DeltaAngle = SpeedRotation * Input.GetAxis("Mouse Y") / Screen.height;
                if (TotalAngleRotation - DeltaAngle > BoundaryOfRotation)
                {
                    transform.Rotate(Vector3.right, DeltaAngle);
                    TotalAngleRotation -= DeltaAngle;
                }
            }
            else if (SliderManage)
            {
                // Far from the slider target (beyond BoundaryAcceleration), a full step is taken;
                // closer in, the step shrinks in proportion. With BoundaryAcceleration 10 and a
                // gap of 5, it is half a step. A target above the total gives a negative
                // DeltaAngle, which raises the total.
                if (Math.Abs(Slider.POSSlider.value * Slider.Divider - TotalAngleRotation) > Slider.BoundaryAcceleration)
                {
                    if (Slider.POSSlider.value * Slider.Divider - TotalAngleRotation > 0)
                    {
                        DeltaAngle = -Slider.POSMapStepRotation;
                    }
                    else
                    {
                        DeltaAngle = Slider.POSMapStepRotation;
                    }
                }
                else
                {
                    if (Slider.POSSlider.value * Slider.Divider - TotalAngleRotation > 0)
                    {
                        DeltaAngle = -Slider.POSMapStepRotation * 
                            ((float)Math.Abs(Slider.POSSlider.value * Slider.Divider - TotalAngleRotation) / Slider.BoundaryAcceleration);
                    }
                    else
                    {
                        DeltaAngle = Slider.POSMapStepRotation *
                            ((float)Math.Abs(Slider.POSSlider.value * Slider.Divider - TotalAngleRotation) / Slider.BoundaryAcceleration);
                    }
                }
                if (TotalAngleRotation - DeltaAngle > BoundaryOfRotation)
                {
                    transform.Rotate(Vector3.right, DeltaAngle);
                    TotalAngleRotation -= DeltaAngle;
                    // Zeroing after an applied step keeps slider motion from leaving any inertia
                    // for the release branch.
                    DeltaAngle = 0;
                }
            }

            if (Input.GetMouseButton(0))
            {
                Push = true;
                // A press that is not on the slider returns control to dragging.
                if (!Slider.Push)
                {
                    SliderManage = false;
                }
            }
            else
            {
                Push = false;
                // Inertia is multiplied by FactorAttenuationRotation each frame until it falls
                // within ±0.0001; with 0.9, a step of 1 becomes 0.9, then 0.81.
                if (DeltaAngle > 0.0001f || DeltaAngle < -0.0001f)
                {
                    DeltaAngle *= FactorAttenuationRotation;
                    if (TotalAngleRotation - DeltaAngle > BoundaryOfRotation)
                    {
                        TotalAngleRotation -= DeltaAngle;
                        transform.Rotate(Vector3.right, DeltaAngle);
                    }
                }
            }
        }
    }

    public void StartShowPOS()
    {
        // Both starters stop every running coroutine, so a show and a hide never run at the same
        // time.
        StopAllCoroutines();
        StartCoroutine(ShowPOS());
    }
    public void StartHidePOS()
    {
        StopAllCoroutines();
        StartCoroutine(HidePOS());
    }

    IEnumerator ShowPOS ()
    {
        float TimeBegin = Time.time;
        Vector3 startPosition = transform.localPosition;
        while (Time.time - TimeBegin < TimeAnimation)
        {
            transform.localPosition = Vector3.Lerp(startPosition, ShowPosition, (Time.time - TimeBegin) / TimeAnimation);
            yield return 0;
        }
        // The loop moves linearly and can end short of the target, so the position is snapped.
        // Only then is POSIsShowed set, so input is ignored during the slide.
        transform.localPosition = ShowPosition;
        POSIsShowed = true;
    }

    IEnumerator HidePOS()
    {
        // The flag is cleared before the slide, so input stops as soon as hiding begins.
        POSIsShowed = false;
        float TimeBegin = Time.time;
        Vector3 startPosition = transform.localPosition;
        while (Time.time - TimeBegin < TimeAnimation)
        {
            transform.localPosition = Vector3.Lerp(startPosition, HidePosition, (Time.time - TimeBegin) / TimeAnimation);
            yield return 0;
        }
        transform.localPosition = HidePosition;
        POSIsShowed = false;
    }

    public void SetAllPOSLevel()
    {
        for (int c = 0; c < Points.Length; c++)
        {
            // Each level is the index plus 1, plus the point count times the number of whole
            // turns. The first half of the points offsets the total by +BoundaryOfRotation and the
            // second half by -BoundaryOfRotation before integer division by 360. For example, with
            // 10 points, a boundary of -30 and a total of 350, point 2 gets (320 / 360 = 0) and
            // stays level 3, while point 7 gets (380 / 360 = 1) and becomes level 8 + 10 = 18.
            Points[c].POSLevel = c + 1 +
                Points.Length * (((c < Points.Length / 2 ? (int)TotalAngleRotation + (int)BoundaryOfRotation : (int)TotalAngleRotation - (int)BoundaryOfRotation) / 360));
        }
    }
}
