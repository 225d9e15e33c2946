/*
 * Keeps a name-to-component table filled by CRemandComponent instances and returns the GameObject
 * registered under a name. An unknown name falls back to this controller's own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using SolvoTix;

namespace SolvoTix
{
	public class CRemandController : MonoBehaviour
	{
		private Dictionary<string, CRemandComponent> remandsObjects = new Dictionary<string, CRemandComponent>();

		public GameObject GetRemandObject(string pName = "Others")
		{
			CRemandComponent remand;

			if (remandsObjects.TryGetValue(pName, out remand))
			{
				return remand.gameObject;
			}

			return gameObject;
		}

		public void AddRemandObject(string pName, CRemandComponent pRemandObject)
		{
			// A duplicate name makes Dictionary.Add throw.
			remandsObjects.Add(pName, pRemandObject);
		}
	}
}
