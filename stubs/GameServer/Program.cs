// Part of the stand-in for the game's server: the program (`dotnet run --project stubs/GameServer -- --port 8750`).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 8750;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port")
				{
					port = int.Parse(args[i + 1]);
				}
			}
			var server = new Server();
			server.Start(port);
			Console.WriteLine("GameServer listening on " + server.Url + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
