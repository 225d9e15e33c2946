/*
 * Moves an object back and forth in local space between its starting position and that position
 * plus deltaPosition, using chained LeanTween moves. Move and MoveBack hand control to each other
 * on completion and count down left. A negative counter loops until StopMoving.
 */
using UnityEngine;

namespace SolvoTix
{
	public class CMovingAnimationComponent : MonoBehaviour 
	{
		[SerializeField]
		Vector2 deltaPosition;
		bool inited = false;
		bool active = false;
		int left;
		// The running move, cancelled by a stop so that its end cannot start a second loop.
		int tween = -1;
		
		Vector2 defaultPosition;
		Vector2 newPosition;
		
		[SerializeField]
		float deltaTime = 1f;
		[SerializeField]
		int counter = -1;
		
		public void StartMoving()
		{
			this.StartMoving(this.counter);
		}
		
		public void StartMoving(int count)
		{
			if(count == 0)
				return;
			
			if(this.active)
				return;
			
			if(!this.inited)
			{
				this.defaultPosition = this.gameObject.transform.localPosition;
				// The target is fixed at the first start, so later edits to deltaPosition have no
				// effect on it.
				this.newPosition = this.defaultPosition + this.deltaPosition;
				this.inited = true;
			}
			else
			{
				// A restart snaps back to the stored position first, so each run begins from the
				// same place.
				this.Reset();
			}
			
			this.left = count;
			this.active = true;

			this.Move();
		}
		
		public void StopMoving()
		{
			this.active = false;
			LeanTween.cancel(this.tween);
			this.Reset();
		}
		void Start () 
		{
			this.StartMoving();
		}
		
		void Move()
		{
			if(!this.active || this.left == 0)
				return;
			
			this.tween = LeanTween.moveLocal(this.gameObject, this.newPosition, deltaTime).setOnComplete(this.MoveBack).init().uniqueId;
			if(this.left > 0) this.left--;
		}
		void MoveBack()
		{
			// On the last cycle, return to the start position and end the loop.
			if(!this.active || this.left == 0)
			{
				LeanTween.moveLocal(this.gameObject,this.defaultPosition, deltaTime).init();
				this.active = false;
				return;
			}
			this.tween = LeanTween.moveLocal(this.gameObject, this.defaultPosition, deltaTime).setOnComplete(this.Move).init().uniqueId;
		}
		public void Reset()
		{
			if(!this.inited) return;
			this.gameObject.transform.localPosition = this.defaultPosition;
		}
	}
}
