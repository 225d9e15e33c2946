/*
 * Makes an Image blink by fading its alpha down to minAlpha and back with LeanTween, a set number
 * of times or until stopped. SetMinAlpha and SetMaxAlpha chain each other through tween completion
 * callbacks and share the active flag and the left counter. A cycle ends when left reaches zero or
 * a stop clears active. The starting alpha is read once, on the first start, and Reset restores
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix
{
	[RequireComponent(typeof(RectTransform))]
	public class CAlphaAnimationComponent : MonoBehaviour  
	{
		
		[SerializeField] 
		float minAlpha;
		float defaultAlpha;

		[SerializeField]
		float deltaTime = 1f;
		bool inited = false;
		/// <summary>
		/// Cycles used by StartBlinking(); any negative value never reaches zero, so it blinks
		/// until stopped.
		/// </summary>
		public int counter = -1;

		bool active = false;
		/// <summary>
		/// Dips still to start. Example: count 2 gives min (left 1), max, min (left 0), then a
		/// final fade back and active off.
		/// </summary>
		int left;
		// The running fade, cancelled by a stop so that its end cannot start a second loop.
		int tween = -1;
		public void StartBlinking()
		{
			this.StartBlinking(this.counter);
		}
		
		public void StartBlinking(int count)
		{
			if(count == 0)
				return;
			
			if(this.active)
				return;
			
			if(!this.inited)
			{
				this.defaultAlpha = this.image.color.a;
				this.inited = true;
			}
			
			this.left = count;
			this.active = true;
			this.Reset();
			this.SetMinAlpha();
		}

		public void StopBlinking()
		{
			this.active = false;
			LeanTween.cancel(this.tween);
			this.Reset();
		}

		void Start () 
		{
			this.StartBlinking();
		}

		void SetMinAlpha()
		{
			if(!this.active || this.left == 0)
				return;

			this.tween = LeanTween.alpha(this.rectTransform,this.minAlpha,deltaTime).setOnComplete(this.SetMaxAlpha).init().uniqueId;
			if(this.left > 0) this.left--;
		}
		void SetMaxAlpha()
		{
			// On the last cycle, fade back to the starting alpha and end the loop.
			if(!this.active || this.left == 0)
			{
				LeanTween.alpha(this.rectTransform, this.defaultAlpha, deltaTime).init();
				this.active = false;
				return;
			}
			
			this.tween = LeanTween.alpha(this.rectTransform, this.defaultAlpha, deltaTime).setOnComplete(this.SetMinAlpha).init().uniqueId;
		}

		RectTransform _rectTransform;
		RectTransform rectTransform
		{
			get
			{
				if(this._rectTransform == null)
				{
					this._rectTransform 	= this.gameObject.GetComponent<RectTransform>();
				}			
				return this._rectTransform;
			}
		}

		Image _image;
		Image image
		{
			get
			{
				if(this._image == null)
				{
					this._image 	= this.gameObject.GetComponent<Image>();
				}			
				return this._image;
			}
		}

		public void Reset()
		{
			if(!this.inited) return;

			Color c = this.image.color;
			c.a = this.defaultAlpha;
			this.image.color = c;
		}
	}
}
