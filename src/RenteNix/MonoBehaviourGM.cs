/*
 * Base component that reaches the GameManager singleton through gm and has an overridable
 * OnDestroy.
 */
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
	public class MonoBehaviourGM : MonoBehaviour
	{
		protected GameManager gm
		{
			get { return MonoSingleton<GameManager>.Instance; }
		}

		public virtual void OnDestroy()
		{
		}
	}
}
