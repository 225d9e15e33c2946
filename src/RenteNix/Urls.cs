/*
 * Holds key-to-URL pairs read from url elements and fills in the server address on every lookup;
 * OpenUrl opens whatever Get returns.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace RenteNix
{
	// The URL settings (urls config); "{server}" stands for RENTENIX_SERVER or the local server.
	public class Urls
	{
		private Dictionary<string, string> urls = new Dictionary<string, string>();

		public Urls(XElement root)
		{
			foreach (var xel in root.Elements("url"))
			{
				// A repeated key overwrites the earlier value.
				urls[xel.StringAttribute("key")] = xel.StringAttribute("value");
			}
		}

		public static string Server
		{
			get
			{
				string server = Environment.GetEnvironmentVariable("RENTENIX_SERVER");
				return (string.IsNullOrEmpty(server) ? "http://127.0.0.1:8750" : server).TrimEnd('/');
			}
		}

		public string Get(string key)
		{
			string url;
			// An unknown key gives null. Server is read afresh on each call.
			return urls.TryGetValue(key, out url) ? url.Replace("{server}", Server) : null;
		}

		public void OpenUrl(string key)
		{
			Application.OpenURL(Get(key));
		}
	}
}
