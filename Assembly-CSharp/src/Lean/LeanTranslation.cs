/*
 * A serializable record that pairs a language name with a translated string and an optional asset.
 * Localized components read Text directly, or cast Object to the type they drive.
 */
using UnityEngine;

namespace Lean
{
	/// <summary>This class stores the translation for a specific language.</summary>
	[System.Serializable]
	public class LeanTranslation
	{
		[Tooltip("The 'name' of the current language. Use one LeanRegions.*.Name")]
		public string Language;
		[Tooltip("The translated string of the phrase.")]
		[TextArea(3, 10)]
		public string Text;
		[Tooltip("If this is a sprite, then it's the image or texture layer. If this is an AudioSource, then it's the AudioClip.")]
		public Object Object;
	}
}
