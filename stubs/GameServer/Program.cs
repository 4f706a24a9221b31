// Stand-in for the game's leaderboard server: the program; the first argument is the port on 127.0.0.1.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			new Host().Start(int.Parse(args[0]));
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + args[0] + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
