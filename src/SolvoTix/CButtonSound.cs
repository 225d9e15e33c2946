/*
 * Plays a click sound through the sound controller singleton when the Button on this GameObject is
 * clicked, and a separate hover sound when the pointer enters it. The click listener is added in
 * OnEnable and removed in OnDisable, so it is attached only while the component is enabled.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SolvoTix
{
	public class CButtonSound : MonoBehaviour, IPointerEnterHandler
	{
		private const string C_DEFAULT_AUDIO_FILE = "Menu.ButtonClick";

		[SerializeField]
		string soundName;

		[SerializeField]
		string mouseOverSound = "Menu.ButtonOver";

		private Button _button;
		/// <summary>
		/// Looks up the Button on first use and caches it. OnEnable can run before anything else
		/// touches it, so the getter rather than Awake fills the field.
		/// </summary>
		private Button button
		{
			get
			{
				if (_button == null)
				{
					_button = gameObject.GetComponent<Button>();
				}
				return _button;
			}
		}

		void Awake()
		{
			// A name left empty in the inspector falls back to the default click sound.
			soundName = (!string.IsNullOrEmpty(soundName)) ? soundName : C_DEFAULT_AUDIO_FILE;
		}

		void OnEnable()
		{
			button.onClick.AddListener(PlayBtnSound);
		}

		void OnDisable()
		{
			button.onClick.RemoveListener(PlayBtnSound);
		}

		void PlayBtnSound()
		{
			MonoSingletonPersistent<CSoundController>.GetInstance().PlaySound2D(soundName);
		}

		void PlayMouseOverSound()
		{
			// An empty hover name turns the hover sound off.
			if (!string.IsNullOrEmpty(mouseOverSound))
			{
				MonoSingletonPersistent<CSoundController>.GetInstance().PlaySound2D(mouseOverSound);
			}
		}

		public void OnPointerEnter(PointerEventData pEventData)
		{
			PlayMouseOverSound();
		}
	}
}
