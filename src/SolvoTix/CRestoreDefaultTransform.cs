/*
 * Remembers an object's local position and scale, its rotation and, for UI objects, its sizeDelta,
 * and puts them back each time the object is enabled again. The first OnEnable only takes the
 * snapshot, and later ones restore it. Changes made while the object is active are therefore
 * undone across a disable and enable. SetDefaultTransform can be called to take a new snapshot at
 * any time.
 */
using UnityEngine;

namespace SolvoTix
{
	public class CRestoreDefaultTransform : MonoBehaviour 
	{
		bool inited = false;
		Vector2 defaultSize;
		Vector3 defaultPosition;
		Vector3 defaultScale;
		Quaternion defaultRotation;
		
		Transform _transformComponent;
		
		void OnEnable()
		{
			if(!this.inited)
			{
				this.SetDefaultTransform();
				return;
			}
			
			if(this.rectTransformComponent != null)
			{
				this.rectTransformComponent.localPosition = this.defaultPosition;
				this.rectTransformComponent.localScale = this.defaultScale;
				// Rotation is stored and restored in world space, unlike position and scale.
				this.rectTransformComponent.rotation = this.defaultRotation;
				this.rectTransformComponent.sizeDelta = this.defaultSize;
			}
			else
			{	
				this.transformComponent.localPosition = this.defaultPosition;
				this.transformComponent.localScale = this.defaultScale;
				this.transformComponent.rotation = this.defaultRotation;
			}
		}
		
		public void SetDefaultTransform()
		{
			if(this.rectTransformComponent != null)
			{
				// The RectTransform overload is chosen here because the property's static type
				// decides it; a RectTransform passed as a Transform would skip sizeDelta.
				this.SetDefaultTransform(this.rectTransformComponent);
			}
			else
			{
				this.SetDefaultTransform(this.transformComponent);
			}
		}

		public void SetDefaultTransform(Transform transform)
		{
			this.defaultPosition = transform.localPosition;
			this.defaultScale = transform.localScale;
			this.defaultRotation = transform.rotation;
			inited = true;
		}

		public void SetDefaultTransform(RectTransform transform)
		{
			this.defaultPosition = transform.localPosition;
			this.defaultScale = transform.localScale;
			this.defaultRotation = transform.rotation;
			this.defaultSize = transform.sizeDelta;
			inited = true;
		}

		Transform transformComponent 
		{
			get
			{
				if(this._transformComponent == null)
				{
					this._transformComponent = this.gameObject.GetComponent<Transform>();
				}
				return this._transformComponent;
			}
		}
		
		RectTransform _rectTransformComponent;
		RectTransform rectTransformComponent 
		{
			get
			{
				if(this._rectTransformComponent == null)
				{
					this._rectTransformComponent = this.gameObject.GetComponent<RectTransform>();
				}
				return this._rectTransformComponent;
			}
		}
	}
}
