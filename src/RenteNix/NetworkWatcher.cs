/*
 * Polls Application.internetReachability every frame and fires the event only when it differs from
 * the last value seen; Awake seeds that value, so the starting state raises nothing.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.GlobalMachine
{
	// Raises OnInternetReachabilityChange when the device's reachability changes.
	public class NetworkWatcher : MonoBehaviour
	{
		public event Action OnInternetReachabilityChange;

		private NetworkReachability last;

		void Awake()
		{
			last = Application.internetReachability;
		}

		void Update()
		{
			var now = Application.internetReachability;
			if (now == last)
				return;
			last = now;
			if (OnInternetReachabilityChange != null)
				OnInternetReachabilityChange();
		}
	}
}
