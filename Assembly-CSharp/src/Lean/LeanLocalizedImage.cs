/*
 * Sets the required Image's sprite from the translation given to UpdateTranslation. It uses
 * FallbackSprite only when the translation is null and AllowFallback is true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lean
{
	/// <summary>This component will set the current <b>Image.sprite</b> based on the current language.</summary>
	[RequireComponent(typeof(Image))]
	[ExecuteInEditMode]
	[AddComponentMenu("Lean/Localized Image")]
	public class LeanLocalizedImage : LeanLocalizedBehaviour
	{
		/// <summary>Should this Image be changed to FallbackSprite when no appropriate translation was found?</summary>
		public bool AllowFallback;

		[Tooltip("The image sprite that will be assigned when no translation was found")]
		public Sprite FallbackSprite;

		public override void UpdateTranslation(LeanTranslation translation)
		{
			var image = GetComponent<Image>();

			if (translation != null)
			{
				// An Object that is not a Sprite, such as a Texture2D, makes the cast return null
				// and blanks the image.
				image.sprite = translation.Object as Sprite;
			}
			else if (AllowFallback == true)
			{
				// Without fallback, a missing translation leaves the shown sprite as it is.
				image.sprite = FallbackSprite;
			}
		}
	}
}
