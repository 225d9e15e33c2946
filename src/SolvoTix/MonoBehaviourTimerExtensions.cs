using System;
using System.Collections;
using UnityEngine;

namespace SolvoTix
{
	public static class MonoBehaviourTimerExtensions
	{
		// Calls action after delay, then every repeatRate seconds while repeat is set; stops with the behaviour's coroutines.
		public static void Timer(this MonoBehaviour mb, Action action, float delay, float repeatRate, bool repeat)
		{
			mb.StartCoroutine(TimerRoutine(action, delay, repeatRate, repeat));
		}

		private static IEnumerator TimerRoutine(Action action, float delay, float repeatRate, bool repeat)
		{
			if (delay > 0)
				yield return new WaitForSeconds(delay);
			action();
			while (repeat)
			{
				yield return new WaitForSeconds(repeatRate);
				action();
			}
		}
	}
}
