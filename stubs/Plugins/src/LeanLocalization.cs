// A small replacement for the core of Lean Localization (namespace Lean): LeanLocalization holds the phrases and
// the current language and raises a change; LeanLocalizedBehaviour hands its phrase's translation to the derived
// component when enabled and whenever the language changes. LeanPhrase / LeanTranslation come from Assembly-CSharp/src/Lean.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	/// <summary>Holds the phrases and the current language; the enabled instance is the one used.</summary>
	public class LeanLocalization : MonoBehaviour
	{
		/// <summary>Raised when the current language or the active localization changes.</summary>
		public static event Action OnLocalizationChanged;

		public static LeanLocalization Instance;

		[Tooltip("The language the phrases are shown in")]
		public string CurrentLanguage;

		public List<LeanPhrase> Phrases = new List<LeanPhrase>();

		protected virtual void OnEnable()
		{
			Instance = this;
			UpdateTranslations();
		}

		protected virtual void OnDisable()
		{
			if (Instance == this)
			{
				Instance = null;
				UpdateTranslations();
			}
		}

		/// <summary>Switches to another language and updates every localized component.</summary>
		public void SetLanguage(string newLanguage)
		{
			if (CurrentLanguage != newLanguage)
			{
				CurrentLanguage = newLanguage;
				UpdateTranslations();
			}
		}

		/// <summary>The translation of the phrase in the current language; null when there is none.</summary>
		public static LeanTranslation GetTranslation(string phraseName)
		{
			if (Instance == null || phraseName == null)
				return null;
			var phrase = Instance.Phrases.Find(p => p.Name == phraseName);
			return phrase != null ? phrase.FindTranslation(Instance.CurrentLanguage) : null;
		}

		private static void UpdateTranslations()
		{
			if (OnLocalizationChanged != null)
				OnLocalizationChanged();
		}
	}

	/// <summary>Base of the localized components: passes the translation of PhraseName to UpdateTranslation.</summary>
	public abstract class LeanLocalizedBehaviour : MonoBehaviour
	{
		[LeanPhraseName]
		[Tooltip("The name of the phrase this component shows")]
		public string PhraseName;

		/// <summary>Receives the translation in the current language, or null when there is none.</summary>
		public abstract void UpdateTranslation(LeanTranslation translation);

		public void UpdateLocalization()
		{
			UpdateTranslation(LeanLocalization.GetTranslation(PhraseName));
		}

		protected virtual void OnEnable()
		{
			LeanLocalization.OnLocalizationChanged += UpdateLocalization;
			UpdateLocalization();
		}

		protected virtual void OnDisable()
		{
			LeanLocalization.OnLocalizationChanged -= UpdateLocalization;
		}
	}
}
