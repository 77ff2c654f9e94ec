// The start program: it does the engine's part. It registers the scene setups, loads the first
// scene, and runs the frame loop while it reads the player's typed commands from standard input.
using System;
using UnityEngine;

static class Program
{
	static int Main()
	{
		Console.Out.Flush();
		Engine.LogSink = Print;
		Scenes.Register();
		Engine.LoadScene("01_logo");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try { Commands.Run(line.Trim()); }
			catch (Exception e) { Console.WriteLine("[HOST] " + e.Message); }
		}
		Engine.Broadcast("OnApplicationQuit", null);
		PlayerPrefs.Save();
		Console.WriteLine("[HOST] quit");
		return 0;
	}

	static void Print(string text, LogType type)
	{
		string prefix = type == LogType.Exception ? "[EXCEPTION] " : type == LogType.Error || type == LogType.Assert ? "[ERROR] " : type == LogType.Warning ? "[WARNING] " : "[LOG] ";
		Console.WriteLine(prefix + text);
	}
}
