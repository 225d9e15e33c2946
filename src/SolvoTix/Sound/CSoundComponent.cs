/*
 * Plays a UI sound through the controller whenever a Toggle, Button, Slider or StyledComboBox on
 * the same GameObject is used. InitComponent finds the first of these present, checking in that
 * order, and caches the component and its type. OnEnable subscribes the matching event and
 * OnDisable unsubscribes it, so the sound is hooked up only while enabled. Toggle and slider
 * handlers ignore the new value and just play the sound, so dragging a slider plays it on every
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using SolvoTix.Sound;
using SolvoTix;

namespace SolvoTix.Sound
{
	public class CSoundComponent : MonoBehaviour
	{
		private const string C_DEFAULT_AUDIO_FILE = "Menu.ButtonClick";

		[SerializeField]
		string soundName;

		private Type componentType;
		private UnityEngine.Object componentObject;

		void Awake()
		{
			// An empty name falls back to the default click sound.
			soundName = (!string.IsNullOrEmpty(soundName)) ? soundName : C_DEFAULT_AUDIO_FILE;
		}

		private bool GetInfoComponent<T>()
		{
			if (gameObject.GetComponent<T>() != null)
			{
				componentObject = gameObject.GetComponent<T>() as UnityEngine.Object;
				// The exact runtime type is stored, and OnEnable and OnDisable compare it with ==,
				// so only these four exact types get subscribed.
				componentType = gameObject.GetComponent<T>().GetType();
				return true;
			}
			return false;
		}

		private void InitComponent()
		{
			// The search runs only while nothing is cached, so the found component is reused
			// across enable cycles. If none is present, OnEnable and OnDisable do nothing.
			if (componentObject == null)
			{
				if (GetInfoComponent<Toggle>())
				{
					return;
				}
				if (GetInfoComponent<Button>())
				{
					return;
				}
				if (GetInfoComponent<Slider>())
				{
					return;
				}
				if (GetInfoComponent<StyledComboBox>())
				{
					return;
				}
			}
		}

		void OnEnable()
		{
			InitComponent();

			if (componentType == typeof(Button))
			{
				((Button)componentObject).onClick.AddListener(PlayBtnSound);
			}
			else if (componentType == typeof(Toggle))
			{
				((Toggle)componentObject).onValueChanged.AddListener(OnToggleValueChanged);
			}
			else if (componentType == typeof(Slider))
			{
				((Slider)componentObject).onValueChanged.AddListener(OnSliderValueChanged);
			}
			else if (componentType == typeof(StyledComboBox))
			{
				((StyledComboBox)componentObject).OnSelectionChange += PlayBtnSound;
			}
		}

		void OnDisable()
		{
			InitComponent();

			// Removes the same delegate OnEnable added, so repeated enable/disable cycles do not
			// pile up listeners.
			if (componentType == typeof(Button))
			{
				((Button)componentObject).onClick.RemoveListener(PlayBtnSound);
			}
			else if (componentType == typeof(Toggle))
			{
				((Toggle)componentObject).onValueChanged.RemoveListener(OnToggleValueChanged);
			}
			else if (componentType == typeof(Slider))
			{
				((Slider)componentObject).onValueChanged.RemoveListener(OnSliderValueChanged);
			}
			else if (componentType == typeof(StyledComboBox))
			{
				((StyledComboBox)componentObject).OnSelectionChange -= PlayBtnSound;
			}
		}

		void OnToggleValueChanged(bool pValue)
		{
			PlayBtnSound();
		}

		void OnSliderValueChanged(float pValue)
		{
			PlayBtnSound();
		}

		void PlayBtnSound()
		{
			// Toggle, slider, button and combo box events all end here with the same sound.
			MonoSingletonPersistent<CSoundController>.GetInstance().PlaySound2D(soundName);
		}
	}
}
