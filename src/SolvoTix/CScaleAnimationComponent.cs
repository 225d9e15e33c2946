/*
 * Pulses an object's scale up to pulseScale and back with LeanTween, for a set number of cycles or
 * until stopped. PulseUp and PulseDown call each other from tween completion and share active and
 * left. Each PulseUp decrements a positive left, so a negative counter never ends. Start runs the
 * pulse only when autoActive is set, and ignoreTimescale lets it keep running when the time scale
 * is zero.
 */
using UnityEngine;

namespace SolvoTix
{
	public class CScaleAnimationComponent : MonoBehaviour  
	{
		[Tooltip("Zda ma probihat i kdyz je timescale nule")]
		[SerializeField] 
		bool ignoreTimescale;

		public Vector3 pulseScale = Vector3.one*2f;

		Vector3 defaultScale;

		[SerializeField]
		float deltaTime = 1f;
		bool inited = false;
		/// <summary>
		/// Cycles used by StartPulse(); -1 pulses until StopPulse.
		/// </summary>
		public int counter = -1;

		[Tooltip("Zda se ma animace spustit automaticky na startu")]
		[SerializeField]
		bool autoActive = true;

		bool active = false;
		int left;
		// The running step, cancelled by a stop so that its end cannot start a second loop.
		int tween = -1;

		public void StartPulse()
		{
			this.StartPulse(this.counter);
		}
		
		public void StartPulse(int count)
		{
			if(count == 0)
				return;
			
			if(this.active)
				return;
			
			if(!this.inited)
			{
				this.defaultScale = this.gameObject.transform.localScale;
				this.inited = true;
			}
			else
			{
				// A restart snaps back to the stored scale, so the pulse always starts from the
				// original size.
				this.Reset();
			}
			
			this.left = count;
			this.active = true;
			this.PulseUp();
		}
		
		public void StopPulse()
		{
			this.active = false;
			LeanTween.cancel(this.tween);
			// Reset then sets the original scale at once instead of tweening to it.
			this.Reset();
		}
		
		void Start () 
		{
			if(this.autoActive)
			{
				this.StartPulse();
			}
		}
	
		void PulseUp()
		{
			if(!this.active || this.left == 0)
				return;

			this.tween = LeanTween.scale(this.gameObject, this.pulseScale, deltaTime).setIgnoreTimeScale(this.ignoreTimescale).setOnComplete(this.PulseDown).init().uniqueId;
			if(this.left > 0) this.left--;
		}
		void PulseDown()
		{
			// On the last cycle, scale back to the start value and end the loop.
			if(!this.active || this.left == 0)
			{
				LeanTween.scale(this.gameObject, this.defaultScale, deltaTime).setIgnoreTimeScale(this.ignoreTimescale).init();
				this.active = false;
				LeanTween.scale(this.gameObject, this.defaultScale, deltaTime).setIgnoreTimeScale(true).setIgnoreTimeScale(this.ignoreTimescale).init();
				return;
			}
			
			this.tween = LeanTween.scale(this.gameObject, this.defaultScale, deltaTime).setIgnoreTimeScale(this.ignoreTimescale).setOnComplete(this.PulseUp).init().uniqueId;
		}
		public void Reset()
		{
			if(!this.inited) return;
				this.gameObject.transform.localScale = this.defaultScale;
		}
	}
}
