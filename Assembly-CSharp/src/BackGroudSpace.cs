/*
 * Fades the "_Base" colour of the background mesh's material over one second. It either fades
 * between two preset colours chosen by enum, or from the current colour to the blue preset.
 * Starting either fade stops any fade still running.
 */
using UnityEngine;
using System.Collections;

public class BackGroudSpace : MonoBehaviour
{
	public MeshRenderer BackGroundMaterial;
	/// <summary>
	/// Indexed by the enum value, so blue reads element 0 and black element 1; the array needs at
	/// least two entries.
	/// </summary>
	public Color[] TargetColors;

	public BackgroundColors FromColor;
	public BackgroundColors ToColor;

	public void StartChangeColor ()
	{
		StopAllCoroutines ();
		StartCoroutine (ChangeColor ());
	}

	IEnumerator ChangeColor ()
	{
		float TimeBegin = Time.time;

		while (Time.time - TimeBegin < 1f) {
			yield return 0;
			// Elapsed seconds serve directly as the lerp factor, so 0.5 s gives the midpoint. The
			// loop exits just before reaching 1, which is why the exact end colour is set
			// afterwards.
			BackGroundMaterial.material.SetColor ("_Base", Color.Lerp (TargetColors [(int)FromColor], TargetColors [(int)ToColor], Time.time - TimeBegin));
		}
		BackGroundMaterial.material.SetColor ("_Base", TargetColors [(int)ToColor]);
	}

	public void StartChangeColorToBlue ()
	{
		StopAllCoroutines ();
		StartCoroutine (ChangeColorToBlue ());
	}

	IEnumerator ChangeColorToBlue ()
	{

		float TimeBegin = Time.time;

		var previosColor = BackGroundMaterial.material.GetColor ("_Base");
		while (Time.time - TimeBegin < 1f) {
			yield return 0;
			BackGroundMaterial.material.SetColor ("_Base", Color.Lerp (previosColor, TargetColors [(int)BackgroundColors.blue], Time.time - TimeBegin));
		}
		BackGroundMaterial.material.SetColor ("_Base", TargetColors [(int)BackgroundColors.blue]);
	}

	public enum BackgroundColors
	{
		blue,
		black
	}

}
