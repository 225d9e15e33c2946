/*
 * Persistent singleton that serves translated strings, holding English data as the fallback and a
 * second CTranslationData for the chosen language. OnLoaded triggers a one-time Init that picks a
 * language code from the system language and loads English. SetLanguage then builds the
 * current-language data, and ChangeLanguage reloads it and notifies listeners through
 * OnLanguageChanged. Lookups try the current language first and fall back to English.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;

namespace SolvoTix
{
	/// <summary>
	/// Lenguage class for translating
	/// </summary>
	public class CTranslation : MonoSingletonPersistent<CTranslation>
	{
		public enum TextShowModifier
		{
			none=0,
			scale,
			scaleToWidth,
			scaleToParentSprite,
		}

		public struct ShowModifier
		{
			public ShowModifier(TextShowModifier mod, int val)
			{
				this.modifier = mod;
				this.value = val;
			}
			public TextShowModifier modifier;
			public int value;
		}
		public event Action<CTranslation> OnLanguageChanged;
		string systemLanguage;
		public string CurrentLanguage { get; private set; }
		CTranslationData defaultTranslationData;
		CTranslationData translationData;
		bool inited = false;


		public override void OnLoaded()
		{
			base.OnLoaded();
			this.Init();
		}
		
		void Init()
		{
			if(this.inited) return;
			this.inited = true;
			
			this.AssignLanguageFromSystem();
			
			this.defaultTranslationData = new CTranslationData();
			this.defaultTranslationData.Load("en");
		}

		public void SetLanguage(string lang)
		{

			// A null argument falls back to the code derived from the system language; unlike
			// ChangeLanguage, this raises no event.
			this.CurrentLanguage = lang != null ? lang : this.systemLanguage;

			this.translationData = new CTranslationData();
			this.translationData.Load(this.CurrentLanguage);
		}

		void AssignLanguageFromSystem()
		{
			// These codes name the resource files under Localizations, so Slovak reads the cs file
			// and Vietnamese the zh file; unlisted languages get en.
			switch (Application.systemLanguage)
			{
			case SystemLanguage.Czech:
			case SystemLanguage.Slovak:
				this.systemLanguage = "cs";
				break;
			case SystemLanguage.German:
				this.systemLanguage = "de";
				break;
			case SystemLanguage.Russian:
				this.systemLanguage = "ru";
				break;
			case SystemLanguage.Spanish:
				this.systemLanguage = "es";
				break;
			case SystemLanguage.Portuguese:
				this.systemLanguage = "br";
				break;
			case SystemLanguage.French:
				this.systemLanguage = "fr";
				break;
			case SystemLanguage.English:
				this.systemLanguage = "en";
				break;
			case SystemLanguage.Italian:
				this.systemLanguage = "it";
				break;
			case SystemLanguage.Chinese:
			case SystemLanguage.Vietnamese:
				this.systemLanguage = "zh";
				break;
			case SystemLanguage.Japanese:
				this.systemLanguage = "jp";
				break;
			default:
				this.systemLanguage = "en";
				break;
			}
		}

		public bool KeyExists(string key)
		{
			// Checks the English data only, whatever language is current.
			return defaultTranslationData.KeyExists(key);
		}

		public string GetText(string key)
		{
			string value = this.translationData != null ? this.translationData.GetText(key) : null;
			// Null or empty covers keys missing from the current language and entries marked
			// <new>, which CTranslationData.GetText reports as null.
			if(string.IsNullOrEmpty(value))
				value = this.defaultTranslationData.GetText(key);

			return value;
		}
		
		public bool GetTextShowModifier(string key,out ShowModifier modifier) 
		{ 
			modifier.modifier = TextShowModifier.none;
			modifier.value = 0;

			// Modifiers come only from the current-language data and English is not consulted, so
			// without SetLanguage this returns false with none and zero.
			if(this.translationData != null && this.translationData.GetTextShowModififer(key, out modifier)) {
				return true;
			}
			return false;
		}
		
		public string GetText(string key, params object[] args)
		{
			if (string.IsNullOrEmpty(key)) return null;
			// A key must exist in the English data to be formatted.
			if (!KeyExists(key)) return null;

			string translation = GetText(key);
			return string.Format(translation,args);
		}

		public void ChangeLanguage(string lang)
		{

			this.CurrentLanguage = lang;
			// Reuses the existing data object, so SetLanguage must have run first.
			this.translationData.Load(lang);
			if(this.OnLanguageChanged != null)
				this.OnLanguageChanged(this);
		}

		public List<string> GetSuppotedLanguages()
		{
			List<string> languages = new List<string>();
			var asset = Resources.Load<TextAsset>("Localizations/build");

			// Each line of the build file is taken as one language code, blank lines included.
			if (asset == null) return null;

			using (StringReader reader = new StringReader(asset.text))
			{
				string line = null;

				while((line = reader.ReadLine()) != null)
				{
					languages.Add(line);
				}
			}

			return languages;
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.OnLanguageChanged = null;
			if(this.defaultTranslationData != null) 
			{
				this.defaultTranslationData.Clear();
				this.defaultTranslationData = null;
			}
			if(this.translationData != null) 
			{
				this.translationData.Clear();
				this.translationData = null;
			}
		}
	}
}
