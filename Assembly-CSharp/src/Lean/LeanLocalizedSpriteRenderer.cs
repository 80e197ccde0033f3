/*
 * Sets the required SpriteRenderer's sprite from the translation given to UpdateTranslation. It
 * falls back to FallbackSprite only when the translation is null and AllowFallback is true, and
 * otherwise leaves the sprite untouched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lean
{
	/// <summary>This component will set the current <b>SpriteRenderer.sprite</b> based on the current language.</summary>
	[RequireComponent(typeof(SpriteRenderer))]
	[ExecuteInEditMode]
	[AddComponentMenu("Lean/Localized Sprite Renderer")]
	public class LeanLocalizedSpriteRenderer : LeanLocalizedBehaviour
	{
		/// <summary>Should this SpriteRenderer be changed to FallbackSprite when no appropriate translation was found?</summary>
		public bool AllowFallback;

		[Tooltip("The image sprite that will be assigned when no translation was found")]
		public Sprite FallbackSprite;

		public override void UpdateTranslation(LeanTranslation translation)
		{
			var spriteRenderer = GetComponent<SpriteRenderer>();

			if (translation != null)
			{
				// Any Object that is not a Sprite turns into null through the as cast, so the
				// renderer then draws nothing.
				spriteRenderer.sprite = translation.Object as Sprite;
			}
			else if (AllowFallback == true)
			{
				// FallbackSprite may itself be unassigned, which also clears the renderer.
				spriteRenderer.sprite = FallbackSprite;
			}
		}
	}
}
