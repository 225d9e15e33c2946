using System;
using System.Diagnostics;

namespace Libs
{
	public static class Assert
	{
		// Logs an error naming the calling type when a reference is not assigned (a destroyed object was assigned).
		public static void IsAssigned(object obj)
		{
			if (obj != null)
				return;
			Type caller = new StackFrame(1).GetMethod().DeclaringType;
			// Coroutines and lambdas run in compiler-made nested types; report their owner.
			while (caller != null && caller.Name.StartsWith("<") && caller.DeclaringType != null)
				caller = caller.DeclaringType;
			UnityEngine.Debug.LogError("Assert.IsAssigned: a reference is not assigned in " + (caller != null ? caller.Name : "?"));
		}
	}
}
