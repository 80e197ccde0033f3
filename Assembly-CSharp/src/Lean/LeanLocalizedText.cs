/*
 * Writes the required Text component's string from the translation given to UpdateTranslation.
 * When the translation is null and AllowFallback is true, it writes FallbackText instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lean
{
	/// <summary>This component will set the current <b>Text.text</b> based on the current language.</summary>
	[RequireComponent(typeof(Text))]
	[ExecuteInEditMode]
	[AddComponentMenu("Lean/Localized Text")]
	public class LeanLocalizedText : LeanLocalizedBehaviour
	{
		/// <summary>Should this Text.text be replaced with FallbackText when no appropriate translation was found?</summary>
		public bool AllowFallback;

		[Tooltip("The text that will be assigned when no translation was found")]
		[TextArea(3, 10)]
		public string FallbackText;

		public override void UpdateTranslation(LeanTranslation translation)
		{
			var text = GetComponent<Text>();

			if (translation != null)
			{
				// The translation's string is copied as is, so an empty Text empties the label.
				text.text = translation.Text;
			}
			else if (AllowFallback == true)
			{
				// When fallback is off, the previous text remains.
				text.text = FallbackText;
			}
		}
	}
}
