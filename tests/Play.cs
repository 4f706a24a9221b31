using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// The start's scene on fresh saved data, played by typed commands as a player would.
public class Play
{
	public readonly StringWriter Out = new StringWriter();
	public readonly Commands Commands;

	public Play(string server = null, string prefs = null)
	{
		SceneRunner.Clear();
		PlayerPrefs.Folder = prefs ?? NewFolder();
		UnityEngine.Random.InitState(1);
		// A new run starts with the name the game gives, whatever an earlier test set.
		Game.Data.User.Name = "Player";
		// Without a server the requests go to a closed port on this machine and fail.
		SceneBuilder.Build(server ?? NoServer());
		Commands = new Commands(Out);
	}

	public static string NoServer()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return "http://127.0.0.1:" + port + "/";
	}

	public static string NewFolder()
	{
		return Directory.CreateTempSubdirectory("game").FullName;
	}

	// A new prefs folder where the tutorial is done, saved as the game saves it.
	public static string TutorialDone()
	{
		PlayerPrefs.Folder = NewFolder();
		Game.Data.User.Load();
		Game.Data.User.TutorialComplete = true;
		Game.Data.User.Save();
		return PlayerPrefs.Folder;
	}

	// What the game printed to the console while a ran.
	public static string Log(Action a)
	{
		var old = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try
		{
			a();
		}
		finally
		{
			Console.SetOut(old);
		}
		return w.ToString();
	}

	// Runs the lines and returns what they printed.
	public string Run(params string[] lines)
	{
		Out.GetStringBuilder().Clear();
		foreach (var line in lines)
		{
			Commands.Run(line);
		}
		return Out.ToString();
	}
}
