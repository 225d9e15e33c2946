using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenteNixHost;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The engine is global static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenteNix.Tests
{
	// One run of the game: the server stand-in on a free port, a fresh data folder, the host started on it.
	public sealed class GameRun : IDisposable
	{
		public GameServer.Server Server { get; }
		public string DataFolder { get; }

		// prefs runs before the start, with PlayerPrefs on the run's data folder (stored values of a player); server
		// is one with other configs, else the default one.
		public GameRun(Action prefs = null, GameServer.Server server = null)
		{
			Server = server ?? new GameServer.Server();
			Server.Start(0);
			Environment.SetEnvironmentVariable("RENTENIX_SERVER", Server.Url);
			DataFolder = Path.Combine(Path.GetTempPath(), "rentenix-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataFolder);
			Player.Reset();
			Player.DataFolder = DataFolder;
			if (prefs != null)
				prefs();
			PlayerPrefs.Save();
			Host.Start(DataFolder);
		}

		public List<LogEntry> Log { get { return Player.Log; } }

		public List<LogEntry> Errors
		{
			get { return Log.Where(e => e.type == LogType.Error || e.type == LogType.Exception || e.type == LogType.Assert).ToList(); }
		}

		public bool Tap(string path) { return Host.Tap(path); }
		public bool Send(string path, string method, string arg = null) { return Host.Send(path, method, arg); }
		public void Drag(float dx) { Host.Drag(dx); }
		public void Wait(float seconds) { Host.Wait(seconds); }
		public string Screen() { return Host.Screen(); }
		public GameObject Find(string path) { return Host.Find(path); }
		public bool Shown(string path) { return Find(path).activeInHierarchy; }

		// The text of the text mesh at path, null when there is none.
		public string Text(string path)
		{
			GameObject go = Find(path);
			tk2dTextMesh t = go == null ? null : go.GetComponent<tk2dTextMesh>();
			return t == null ? null : t.text;
		}

		// The player closes the game and opens it again (same data folder, same server).
		public void Restart()
		{
			AssertNoErrors();
			Player.Quit();
			Host.Start(DataFolder);
		}

		public void AssertNoErrors()
		{
			Assert.True(Errors.Count == 0, "engine log:\n" + string.Join("\n", Errors));
		}

		// Ends the run; a test fails on any error in the engine log.
		public void Dispose()
		{
			List<LogEntry> errors = Errors;
			Player.Quit();
			Server.Stop();
			Player.Reset();
			try
			{
				Directory.Delete(DataFolder, true);
			}
			catch (IOException)
			{
			}
			Assert.True(errors.Count == 0, "engine log:\n" + string.Join("\n", errors));
		}
	}
}
