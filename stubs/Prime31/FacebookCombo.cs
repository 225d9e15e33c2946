// Stand-in for Prime31 Facebook: FacebookCombo (records calls; a share dialog completes on the next frame with "fb://share?post_id=<n>").
using System.Collections.Generic;

namespace Prime31
{
	public static class FacebookCombo
	{
		static int lastPostId;
		public static readonly List<string> Calls = new List<string>();

		public static void init()
		{
			Calls.Add("init");
		}

		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			List<string> pairs = new List<string>();
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> p in parameters)
				{
					pairs.Add(p.Key + "=" + p.Value);
				}
			}
			Calls.Add("showFacebookShareDialog " + string.Join("&", pairs));
			int postId = ++lastPostId;
			ServiceFrame.Next(() => FacebookManager.DialogCompleted("fb://share?post_id=" + postId));
		}
	}
}
