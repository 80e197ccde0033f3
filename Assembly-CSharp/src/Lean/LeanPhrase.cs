/*
 * Holds one named phrase with its list of per-language translations. It offers lookup by exact
 * language name and a find-or-create helper, and declares a marker attribute for phrase-name
 * string fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	/// <summary>This class stores information about a phrase.</summary>
	[System.Serializable]
	public class LeanPhrase
	{
		/// <summary>This is the list of all translations for this phrase.</summary>
		public List<LeanTranslation> Translations = new List<LeanTranslation>();
		[Tooltip("This stores the names of the phrase.")]
		public string Name;

		/// <summary>This allows you to find the translation for the current phrase from a language name. If it can't be found, null is returned.</summary>
		public LeanTranslation FindTranslation(string language)
		{
			// The comparison uses ordinal, case-sensitive string equality. Find returns the first
			// match, so if two entries share a language, only the earlier one is ever found.
			return Translations.Find(t => t.Language == language);
		}

		/// <summary>This allows you to find the translation for the current phrase from a language name. If it can't be found, a new translation is created and added to the current phrase.</summary>
		public LeanTranslation AddTranslation(string language)
		{
			// The lookup comes first so that a language is never added twice: two calls with "fr"
			// return the same object and the list keeps one entry.
			var translation = FindTranslation(language);

			if (translation == null)
			{
				translation = new LeanTranslation();

				translation.Language = language;

				// The new translation starts with null Text and Object until the caller fills them
				// in.
				Translations.Add(translation);
			}

			return translation;
		}
	}

	/// <summary>This property attribute adds a phrase name popup selection box after a string field.</summary>
	public class LeanPhraseNameAttribute : PropertyAttribute
	{
	}
}
