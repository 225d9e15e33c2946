using System;
using System.Reflection;
using SolvoTix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace SolvoTixExample
{
	// A scene with a sound controller and its config, a sound played on Awake, a button with a click sound,
	// a logo that pulses twice and a 3 s countdown on a uGUI Text; frames run and what happens is printed.
	public static class Program
	{
		public static void Main()
		{
			Player.RegisterScene("example", Build);
			Player.LoadScene("example");
			CSoundController sound = CSoundController.Instance;
			Player.RunFrames(1);
			Print("first frame");
			for (int i = 0; i < 5; i++)
			{
				Player.RunSeconds(1f);
				Print("");
			}
			GameObject.Find("canvas/button").GetComponent<Button>().onClick.Invoke();
			Print("button clicked");
			sound.SwitchMusic("menu", 0);
			Print("music calm");
			sound.SwitchMusic("menu", 1);
			Print("music party");
			sound.soundEffectsEnabled = false;
			sound.musicEnabled = false;
			Print("sound and music off");
		}

		public static void Build()
		{
			new GameObject("sound", typeof(CSoundController), typeof(ExampleSounds));
			GameObject canvas = new GameObject("canvas", typeof(RectTransform));
			Set(Child(canvas, "hello", typeof(CSoundOnAwakeComponent)), "soundName", "Menu.ButtonClick");
			Child(canvas, "button", typeof(Button), typeof(CButtonSound));
			Child(canvas, "logo", typeof(Image), typeof(CScaleAnimationComponent)).GetComponent<CScaleAnimationComponent>().counter = 2;
			Component timer = Child(canvas, "timer", typeof(CTextCountdown));
			Set(timer, "seconds", 3);
			var finished = new UnityEvent();
			finished.AddListener(() => Console.WriteLine("countdown finished at " + Time.time.ToString("0.00") + " s"));
			Set(timer, "countDownFinished", finished);
		}

		// Its last component.
		static Component Child(GameObject parent, string name, params Type[] components)
		{
			var go = new GameObject(name, components);
			go.transform.SetParent(parent.transform, false);
			return go.GetComponent(components[components.Length - 1]);
		}

		// A serialized field, as the scene file holds it.
		public static void Set(Component c, string field, object value)
		{
			c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
		}

		static void Print(string what)
		{
			Console.Write(Time.time.ToString("0.00") + " s " + what + " |");
			foreach (string name in new[] { "Menu.ButtonClick", "calm", "party" })
				if (CSoundController.Instance.GetSoundObject(name).sourceAS.isPlaying)
					Console.Write(" playing " + name);
			Console.WriteLine(" | timer \"" + GameObject.Find("canvas/timer").GetComponent<Text>().text + "\" | logo scale "
				+ GameObject.Find("canvas/logo").transform.localScale.x.ToString("0.00"));
		}
	}
}
