// Stand-in helper for the service stand-ins (Play Games, Facebook, Supersonic, billing): runs their answers on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class ServiceFrame : MonoBehaviour
{
	static ServiceFrame runner;
	static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

	public static void Next(Action answer)
	{
		if (runner == null)
		{
			// None yet, or the old one went with the scene objects (Player.Reset): start clean.
			queue.Clear();
			GameObject go = new GameObject("~Services");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<ServiceFrame>();
		}
		queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
	}

	void Update()
	{
		List<Action> due = new List<Action>();
		queue.RemoveAll(e =>
		{
			bool now = e.Key < Time.frameCount;
			if (now) due.Add(e.Value);
			return now;
		});
		foreach (Action answer in due)
		{
			try
			{
				answer();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
