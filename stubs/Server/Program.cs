// Stand-in for the game's servers: starts the game server and the patch server on 127.0.0.1 and runs until stopped.
// Settings: --game-port (9100), --http-port (9101), --key (the socket key the client's start script passes), --root (the served folder, default patch/ beside the program).
using System;
using System.IO;
using System.Threading;

namespace StandInServer
{
	static class Program
	{
		static void Main(string[] args)
		{
			string Arg(string name, string fallback) { int i = Array.IndexOf(args, name); return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback; }
			using (var game = new GameServer(int.Parse(Arg("--game-port", "9100")), Arg("--key", "YOUR_SOCKET_KEY_")))
			using (var patch = new PatchServer(int.Parse(Arg("--http-port", "9101")), Arg("--root", Path.Combine(AppContext.BaseDirectory, "patch"))))
			{
				Console.WriteLine("stand-in servers: game on 127.0.0.1:" + game.Port + ", patch on http://127.0.0.1:" + patch.Port + "/");
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
