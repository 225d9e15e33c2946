/*
 * Keeps a UI text in step with the CTranslation singleton. The base class looks up key and hands
 * the result to SetText on Start, on each enable, and on every language change event while
 * enabled. Subclasses only supply SetText; CTextTranslation writes into a Text component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix
{
	public abstract class CTextMeshTranslationBase : MonoBehaviour
	{
		[Space(10)]
		public string key;
		CTranslation translation;
		protected CTranslation.ShowModifier showModifier;

		/// <summary>
		/// Runs before OnEnable, so the singleton is in hand before subscribing.
		/// </summary>
		protected virtual void Awake()
		{
			this.translation = MonoSingletonPersistent<CTranslation>.Instance;
		}
		
		protected virtual void Start()
		{
			this.OnLanguageChanged(this.translation);
		}
		
		protected virtual void OnEnable()
		{
			this.translation.OnLanguageChanged += this.OnLanguageChanged;
			this.OnLanguageChanged(this.translation);
		}
		protected virtual void OnDisable()
		{
			this.translation.OnLanguageChanged -= this.OnLanguageChanged;
		}
		protected virtual void OnDestroy()
		{
			this.translation = null;
		}
		
		void OnLanguageChanged(CTranslation trans)
		{
			// Cleared first, so a missing key leaves none and zero for subclasses to read.
			showModifier.modifier = CTranslation.TextShowModifier.none;
			showModifier.value = 0;

			string text = trans.GetText(this.key);
			
			if(text == null)
				return;

			trans.GetTextShowModifier(this.key,out showModifier);

			this.SetText(text);
		}
		
		protected abstract void SetText(string text);
	}
	
	/// <summary>
	/// Used to translate Text UI objects
	/// </summary>
	public class CTextTranslation : CTextMeshTranslationBase
	{
		Text _textComponent;
		Text textComponent
		{
			get
			{
				if (this._textComponent == null)
				{
					this._textComponent = GetComponent<Text>();
				}			
				return this._textComponent;
			}
		}

		protected override void SetText(string text)
		{
			if (text == null) return;
			this.textComponent.text = text;
		}
	}
}
