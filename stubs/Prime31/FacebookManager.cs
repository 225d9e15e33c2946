// Stand-in for Prime31 Facebook: FacebookManager (the dialog result events).
using System;

namespace Prime31
{
	public static class FacebookManager
	{
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<P31Error> dialogFailedEvent;

		internal static void DialogCompleted(string url)
		{
			if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url);
		}
	}
}
