using UnityEngine;

namespace RenteNix
{
	public static class DebugUtils
	{
		// Logs only in debug mode.
		public static void Log(string message)
		{
			if (ConfigDebug.Asset.debugMode)
				Debug.Log(message);
		}
	}
}
