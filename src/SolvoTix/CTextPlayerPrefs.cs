/*
 * On start, replaces the Text's content with the string stored under key in PlayerPrefsX, leaving
 * the authored text when no such key exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix
{
	[RequireComponent(typeof(Text))]
	public class CTextPlayerPrefs : MonoBehaviour 
	{
		[SerializeField]
		string key;
		
		Text _textComponent;
		
		Text textComponent
		{
			get
			{
				if(this._textComponent == null)
				{
					this._textComponent = this.gameObject.GetComponent<Text>();
				}			
				return this._textComponent;
			}
		}
		
		void Start()
		{
			if(!PlayerPrefsX.HasKey(this.key))
			{
				return;
			}
				
			this.textComponent.text = PlayerPrefsX.GetString(this.key, string.Empty);
		}
	}
}
