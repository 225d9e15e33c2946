/*
 * When this component awakes, plays its configured sound once in 2D through the controller.
 */
using UnityEngine;

namespace SolvoTix
{
	public class CSoundOnAwakeComponent : MonoBehaviour
	{
		[SerializeField]
		string soundName;

		void Awake()
		{
			MonoSingletonPersistent<CSoundController>.GetInstance().PlaySound2D(soundName);
		}
	}
}
