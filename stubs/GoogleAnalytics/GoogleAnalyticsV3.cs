// Stand-in for Google Analytics V3: GoogleAnalyticsV3 (records every hit in GoogleAnalyticsV3.Hits; nothing is sent).
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	static GoogleAnalyticsV3 current;

	// "screen <title>", "event <category>/<action>/<label>/<value>", "userId <id>".
	public static readonly List<string> Hits = new List<string>();

	public static GoogleAnalyticsV3 instance
	{
		get
		{
			if (current == null)
			{
				GameObject go = new GameObject("~GAv3");
				DontDestroyOnLoad(go);
				current = go.AddComponent<GoogleAnalyticsV3>();
			}
			return current;
		}
	}

	void Awake()
	{
		if (current == null)
		{
			current = this;
		}
	}

	public void LogScreen(string title)
	{
		Hits.Add("screen " + title);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Hits.Add("event " + builder.GetEventCategory() + "/" + builder.GetEventAction() + "/" + builder.GetEventLabel() + "/" + builder.GetEventValue());
	}

	public void SetUserIDOverride(string userID)
	{
		Hits.Add("userId " + userID);
	}
}
