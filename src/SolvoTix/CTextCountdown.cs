/*
 * Shows a countdown of whole seconds in a Text component and raises countDownFinished when it
 * reaches zero. Start(int) arms the count and hands TimerUpdate to Timer. TimerUpdate writes the
 * current value, then decrements it, until it shows zero. With once set, the count starts a single
 * time from Start; otherwise it starts again on every OnEnable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SolvoTix
{
	[RequireComponent(typeof(Text))]
	public class CTextCountdown : MonoBehaviour 
	{
		[SerializeField]
		private int seconds;
		[SerializeField]
		private string format = "{1:00}:{2:00}:{3:00}";
		[SerializeField]
		private bool once = true;

		[SerializeField]
		private UnityEvent countDownFinished;

		public bool counting { get; private set; }
		public int actualSeconds { get; private set; }
		private Text _textComponent;
		private Text textComponent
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

		private void Start()
		{
			if(this.once)
			{
				this.Start(seconds);
			}
		}

		private void OnEnable()
		{
			if(!this.once)
			{
				this.Start (this.seconds);
			}
		}

		public void Start(int pSeconds)
		{
			if(pSeconds <= 0 || counting) return;

			// Also overwrites seconds, so a later OnEnable restart reuses this value.
			this.actualSeconds = this.seconds = pSeconds;
			this.counting = true;
			this.StopAllCoroutines();
			this.Timer(this.TimerUpdate,0f,1f,true);
		}

		void TimerUpdate()
		{
			var t = System.TimeSpan.FromSeconds(this.actualSeconds);
			this.textComponent.text = string.Format(format,t.Days,t.Hours,t.Minutes,t.Seconds,t.Milliseconds);
			if(this.actualSeconds == 0)
			{
				this.counting = false;
				this.StopAllCoroutines();
				if(this.countDownFinished != null)
				{
					this.countDownFinished.Invoke();
				}
			}
			else
			{
				if(this.counting == false) return;

				this.actualSeconds = this.actualSeconds - 1;
			}
		}

		/// <summary>
		/// Stop this component
		/// </summary>
		public void Stop()
		{
			this.counting = false;
		}
	}
}
