using System;
using UnityEngine;

// The start: builds the scene and plays the commands read from standard input until quit.
public static class Program
{
	// Arguments: [--server URL] [--prefs DIR]; without --server, the GAME_SERVER environment variable,
	// else the server stand-in's usual address on this machine.
	public static void Main(string[] args)
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5055/";
		for (var i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--server")
			{
				server = args[i + 1];
			}
			else if (args[i] == "--prefs")
			{
				PlayerPrefs.Folder = args[i + 1];
			}
		}
		SceneBuilder.Build(server);
		var commands = new Commands(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && commands.Run(line))
		{
		}
	}
}
