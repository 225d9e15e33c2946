/*
 * Parses one language's localization file from Resources into a key-to-entry dictionary and
 * answers lookups on it. Load fetches the text asset, and Parse rebuilds the dictionary line by
 * line. GetText, KeyExists and GetTextShowModififer then read the same dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text.RegularExpressions;

namespace SolvoTix
{
	public class CTranslationData
	{
        Dictionary<string, TranslationValue> data = new Dictionary<string, TranslationValue>();
        private string currentLang = "en";
		public enum TranslationFlags
		{
            /// <summary>
            /// Starts at 1 rather than 0; a parsed entry's flag starts at 0 and can only gain
            /// isNew.
            /// </summary>
            none = 1,
			isNew = 2,
		}
		
		public struct TranslationValue
		{
			public string text;
			public TranslationFlags flag;
			public CTranslation.ShowModifier showModifier;
		}
		
		public CTranslationData()
		{
			
		}
		public CTranslationData(string lang)
		{
			this.Load(lang);
		}
		
		public void Load(string lang)
		{
            currentLang = lang;
			TextAsset asset = Resources.Load<TextAsset>("Localizations/" + lang);
			// A missing asset returns before Parse, so entries from an earlier load stay in place.
			if(asset == null)
				return;
            this.Parse(asset.text);
		}

		void Parse(string txt)
		{
			data.Clear();
			// Accepts lines like "title":"note":"Hi\nthere":"1;20". Key and value must be
			// non-empty and free of quotes, the comment is ignored, and the trailing modifier part
			// is optional; other lines are skipped.
			Regex rx = new Regex("^\"(?<key>[^\"]+)\":\"(?<comment>[^\"]*)\":\"(?<value>[^\"]+)\"(:\"(?<showModifier>[^\"]*)\")*$");
			using(StringReader reader = new StringReader(txt))
			{
				string line = null;
				
				while((line = reader.ReadLine()) != null)
				{
					Match match = rx.Match(line);
					if (match.Success)
					{
						TranslationValue tv = default(TranslationValue);
						tv.text = match.Groups["value"].Value;
						// Turns the two-character sequence backslash-n into a real newline.
						tv.text = tv.text.Replace("\\n", "\n");
						if(tv.text.IndexOf("<new>") != -1)
						{
							// Any value containing <new> is flagged, and GetText then returns null
							// for it.
							tv.flag |= TranslationFlags.isNew;
						}

						string showModifier = match.Groups["showModifier"].Value;

						tv.showModifier = new CTranslation.ShowModifier(CTranslation.TextShowModifier.none,0);
						if(!string.IsNullOrEmpty(showModifier))
						{
							// Example: "1;20" gives scale with value 20, and "2" gives
							// scaleToWidth with value 0; a part that is not an integer keeps its
							// default.
							var split = showModifier.Split(new char[]{';'});
							if(split.Length >= 1)
							{
								int val = 0;
								if(int.TryParse(split[0],out val))
								{
									tv.showModifier.modifier = (CTranslation.TextShowModifier)val;
								}
							}
							if(split.Length == 2)
							{
								int val = 0;
								if(int.TryParse(split[1],out val))
								{
									tv.showModifier.value = val;
								}
							}
						}
						
						// A repeated key takes the value of its last line.
						data[match.Groups["key"].Value] = tv;
					}
				}
			}
		}

		public bool KeyExists(string key)
		{
			if (string.IsNullOrEmpty(key)) return false;
			return this.data.ContainsKey(key);
		}
		
		
		public bool GetTextShowModififer(string key, out CTranslation.ShowModifier modifier) 
		{
			modifier.modifier = CTranslation.TextShowModifier.none;
			modifier.value = 0;

			if(string.IsNullOrEmpty(key)) {
				return false;
			}
			
			if(!KeyExists(key)) 
			{
				return false;
			}
			
			modifier = this.data[key].showModifier;
			return true;
		}

		public string GetText(string key)
		{
			if(!KeyExists(key)) 
			{
				return null;
			}
			
			if(HasFlag(key,TranslationFlags.isNew))
			{
				return null;
			}
			
			return this.data[key].text;
		}
		
		private bool HasFlag(string key, TranslationFlags flag)
		{
			if(!KeyExists(key)) 
			{
				return false;
			}
			
			return (this.data[key].flag & flag) == flag;
		}

		public void Clear()
		{
			this.data.Clear();
		}
	}
}
