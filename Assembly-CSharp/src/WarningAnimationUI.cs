/*
 * Flashes either a Text (with an optional ImgWithText) or the Image on this object between white
 * and red while Keep is true, then restores the saved color. ColorNow set to Color.clear means no
 * color is saved.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class WarningAnimationUI : MonoBehaviour
{
    public bool Keep;
    public Image ImgWithText;
    public Color ColorNow;
    public void StartAnimationWarning()
    {
        // Stopping any running flash first means only one coroutine changes the colors. Because
        // ColorNow still holds the saved color, the new run does not save a tinted one.
        StopAllCoroutines();
        StartCoroutine(FlashText());
    }
    public void StartAnimationWarningImg()
    {
        StopAllCoroutines();
        StartCoroutine(FlashBar());
    }

    /// <summary>
    /// Deactivating the object stops its coroutines before they reach their restore code, so the
    /// colors are restored here.
    /// </summary>
    void OnDisable()
    {
        if (ImgWithText!=null)
        {
            ImgWithText.color = Color.white;
        }
        Keep = false;
        if (ColorNow!=Color.clear)
        {
            if (GetComponent<Text>())
            {
                GetComponent<Text>().color = ColorNow;
            }
            if (GetComponent<Image>())
            {
                GetComponent<Image>().color = ColorNow;
            }
        }
       
    }
    IEnumerator FlashText()
    {
        Keep = true;
        float TimeBegin = Time.time;
        Text warningText = GetComponent<Text>();
        if (ColorNow == Color.clear)
            ColorNow = warningText.color;
        while (Keep)
        {
            if (ImgWithText!=null)
            {
                // Abs(Sin) repeats every pi seconds, reaching full red after about 1.57 s.
                ImgWithText.color = Color.Lerp(Color.white, Color.red, Mathf.Abs(Mathf.Sin(Time.time - TimeBegin)));
            }
            warningText.color = Color.Lerp(Color.white, Color.red, Mathf.Abs(Mathf.Sin(Time.time - TimeBegin)));
            yield return 0;
        }
        warningText.color = ColorNow;
        ColorNow = Color.clear;
        if (ImgWithText != null)
        {
            ImgWithText.color = Color.white;
        }
    }

    IEnumerator FlashBar()
    {
        Keep = true;
        float TimeBegin = Time.time;
        Image warningImage = GetComponent<Image>();
        if (ColorNow == Color.clear)
            ColorNow = warningImage.color;
        while (Keep)
        {

            warningImage.color = Color.Lerp(Color.white, Color.red, Mathf.Abs(Mathf.Sin(Time.time - TimeBegin)));
            yield return 0;
        }
       warningImage.color = ColorNow;
       ColorNow = Color.clear;
    }

}
