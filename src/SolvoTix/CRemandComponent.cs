/*
 * During Awake, registers this component under its configured name with the CRemandController on
 * the assigned GameObject. Nothing is registered when no controller is assigned.
 */
using UnityEngine;

namespace SolvoTix
{
	public class CRemandComponent : MonoBehaviour
	{
		public GameObject remandController;

		[SerializeField]
		private string nameRemand;

		void Awake()
		{
			if (remandController)
			{
				remandController.GetComponent<CRemandController>().AddRemandObject(nameRemand, GetComponent<CRemandComponent>());
			}
		}
	}
}
