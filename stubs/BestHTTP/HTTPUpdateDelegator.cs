// Stand-in for BestHTTP: HTTPUpdateDelegator (a hidden object that finishes running requests on the main thread each frame).
using System.Collections.Generic;
using UnityEngine;

namespace BestHTTP
{
	internal sealed class HTTPUpdateDelegator : MonoBehaviour
	{
		static HTTPUpdateDelegator instance;
		static readonly List<HTTPRequest> running = new List<HTTPRequest>();

		internal static void Watch(HTTPRequest request)
		{
			if (instance == null)
			{
				running.Clear();
				GameObject go = new GameObject("~HTTP Update Delegator");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<HTTPUpdateDelegator>();
			}
			running.Add(request);
		}

		void Update()
		{
			foreach (HTTPRequest request in running.ToArray())
			{
				if (request.Poll())
				{
					running.Remove(request);
				}
			}
		}
	}
}
