/*
 * Assigns a clip to the required AudioSource from the translation passed to UpdateTranslation.
 * When the translation is null and AllowFallback is set, it assigns FallbackAudioClip instead.
 */
using UnityEngine;

namespace Lean
{
	/// <summary>This component will set the current <b>AudioSource.clip</b> based on the current language.</summary>
	[RequireComponent(typeof(AudioSource))]
	[ExecuteInEditMode]
	[AddComponentMenu("Lean/Localized Audio Source")]
	public class LeanLocalizedAudioSource : LeanLocalizedBehaviour
	{
		/// <summary>Should this AudioSource be changed to FallbackAudioClip when no appropriate translation was found?</summary>
		public bool AllowFallback;

		[Tooltip("The AudioClip that will be assigned when no translation was found")]
		public AudioClip FallbackAudioClip;

		public override void UpdateTranslation(LeanTranslation translation)
		{
			var audioSource = GetComponent<AudioSource>();

			if (translation != null)
			{
				// The as cast gives null when Object is not an AudioClip, so a mismatched asset
				// clears the clip without throwing.
				audioSource.clip = translation.Object as AudioClip;
			}
			else if (AllowFallback == true)
			{
				// If AllowFallback is false and there is no translation, the current clip stays as
				// it is.
				audioSource.clip = FallbackAudioClip;
			}
		}
	}
}
