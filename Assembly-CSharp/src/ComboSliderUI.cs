/*
 * The combo meter of the HUD (HPControll.ComboSliderUI). StartAnimationHandle moves the slider's
 * handle to the given combo count in a coroutine; the meter is full at MaxCombo. CubeInfo stops the
 * animation with StopAllCoroutines when the cube turns.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ComboSliderUI : MonoBehaviour
{
	public Slider ComboSlider;
	public float MaxCombo = 10f;
	public float AnimationTime = 0.3f;

	public void StartAnimationHandle(float combo)
	{
		StopAllCoroutines();
		StartCoroutine(AnimationHandle(combo));
	}

	IEnumerator AnimationHandle(float combo)
	{
		float from = ComboSlider.value;
		float to = combo >= MaxCombo ? 1f : combo / MaxCombo;
		float BeginTime = Time.time;
		while (Time.time - BeginTime < AnimationTime)
		{
			ComboSlider.value = Mathf.Lerp(from, to, (Time.time - BeginTime) / AnimationTime);
			yield return 0;
		}
		ComboSlider.value = to;
	}
}
