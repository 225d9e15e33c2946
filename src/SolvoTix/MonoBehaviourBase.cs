/*
 * A base behaviour whose Destroy removes only this component, not its game object.
 */
using UnityEngine;

namespace SolvoTix
{
	public class MonoBehaviourBase : MonoBehaviour
	{
		public virtual void Destroy()
		{
			Destroy(this);
		}

		protected virtual void OnDestroy()
		{
		}
	}
}
