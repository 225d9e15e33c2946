// Part of the stand-in for the game's server: the program (`dotnet run --project stubs/GameServer -- --port 8750 [--wanted-version 1.0.1]`).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 8750;
			var server = new Server();
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port")
				{
					port = int.Parse(args[i + 1]);
				}
				// The app version the game is asked to have (a newer one than its own opens the new-version window).
				if (args[i] == "--wanted-version")
				{
					server.SetWantedVersion(args[i + 1]);
				}
			}
			server.Start(port);
			Console.WriteLine("GameServer listening on " + server.Url + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
