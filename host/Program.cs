/*
 * Reads settings.xml next to the executable, lets environment variables override the data folder
 * and the Play Games account, starts the Host on that folder, then passes each standard-input line
 * to Host.Run and prints the result. Log entries reach Print through Player.OnLog while the loop
 * runs. The loop ends at end of input or after a "quit" line, which is still run by the Host
 * first.
 */
using System;
using System.IO;
using System.Xml.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.StandIn;

namespace RenteNixHost
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var settings = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "settings.xml")).Root;
			// Order of choice: RENTENIX_DATA, then the dataFolder element, then "data", which
			// GetFullPath resolves against the current directory.
			string data = Environment.GetEnvironmentVariable("RENTENIX_DATA") ?? (string)settings.Element("dataFolder") ?? "data";
			XElement acc = settings.Element("playGamesAccount");
			// The account is "name,id"; an element without a name attribute yields ",id", whose
			// empty first part means no account.
			string account = Environment.GetEnvironmentVariable("RENTENIX_ACCOUNT") ?? (acc == null ? "" : acc.Attribute("name")?.Value + "," + acc.Attribute("id")?.Value);
			string[] parts = account.Split(',');
			// Example: "abc, 42" gives name "abc" and id "42"; "abc" alone uses the name as id; a
			// blank name sets no account (null).
			PlayGamesPlatform.StandInAccount = parts[0].Trim().Length == 0 ? null : new PlayGamesAccount(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : parts[0].Trim(), null);
			Player.OnLog += Print;
			Host.Start(Path.GetFullPath(data));
			string line;
			// Counts the URLs already printed, so each opened URL is printed once, before the
			// output of the command that opened it.
			int urls = 0;
			while ((line = Console.ReadLine()) != null)
			{
				string output = Host.Run(line);
				// The links the game opened meanwhile.
				for (; urls < Player.OpenedUrls.Count; urls++)
					Console.WriteLine("URL: " + Player.OpenedUrls[urls]);
				if (output.Length > 0)
					Console.WriteLine(output);
				// The "quit" line is still handed to Host.Run before the loop stops.
				if (line.Trim() == "quit")
					break;
			}
		}

		// Errors as they happen; plain log lines stay quiet.
		static void Print(LogEntry e)
		{
			if (e.type == LogType.Error || e.type == LogType.Assert)
				Console.WriteLine("ERROR: " + e.message);
			else if (e.type == LogType.Exception)
			{
				// A missing stack prints only the message; longer stacks keep their first four
				// lines, each indented by two spaces.
				string[] stack = (e.stack ?? "").Split('\n');
				Console.WriteLine("EXCEPTION: " + e.message + "\n  " + string.Join("\n  ", stack, 0, Math.Min(4, stack.Length)).TrimEnd());
			}
		}
	}
}
