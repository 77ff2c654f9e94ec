// Test helper: runs the built host as a separate process, as a player would, feeding it typed
// commands, and returns everything it printed. Each run gets a fresh data folder unless given one.
// Also the commands and the readers of "show" blocks that the test files share.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public static class Play
{
	// From the start: the stage map, stage 1 (or, from the opening, its first play), the challenge, the map store.
	public const string Open = "wait 15;click UI Root/Opening/UIPanel/Button_Plus/Play;wait 0.5";
	public const string FirstPlay = "click UI Root/Opening/UIPanel/Button_Plus/Play;wait 0.5;click UI Root/Map/UIPanel/Page01/List_Stage01;wait 1";
	public const string Stage1 = "wait 15;" + FirstPlay;
	// Holding right carries the hero over stage 1's coins and blocks to the goal.
	public const string ToGoal = "axis Horizontal 1;wait 6;axis Horizontal 0";
	public const string CloseTutorial = "click UI Root/Panel/Tutorial/Tutorial_s01-1/Close;click UI Root/Panel/Tutorial/Tutorial_s01-2/Close";
	public const string Challenge = "wait 15;click UI Root/Opening/UIPanel/Button_Plus/Plus;wait 1;click UI Root/Opening/UIPanel/Button_Plus/ItemGroup/Item04";
	public const string ToStore = "wait 16;click UI Root/Opening/UIPanel/Buttons/MapStore;wait 2";

	public static string NewData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string commands, string data = null, params string[] env)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"");
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.UseShellExecute = false;
		info.Environment["GAME_DATA"] = data ?? NewData();
		info.Environment.Remove("WWW_HOST");
		for (int i = 0; i + 1 < env.Length; i += 2) info.Environment[env[i]] = env[i + 1];
		using (Process p = Process.Start(info))
		{
			System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
			System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
			p.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
			p.StandardInput.Close();
			if (!p.WaitForExit(300000)) { p.Kill(); throw new TimeoutException(commands); }
			return output.Result + err.Result;
		}
	}

	/// <summary>Runs and checks that no exception was logged.</summary>
	public static string Clean(string commands, string data = null, params string[] env)
	{
		string output = Run(commands, data, env);
		Assert.DoesNotContain("[EXCEPTION]", output);
		return output;
	}

	/// <summary>The value of a "prefs KEY=value" or "state X=value" line.</summary>
	public static string Value(string output, string line)
	{
		Match m = Regex.Match(output, "^" + Regex.Escape(line) + "=(.*)$", RegexOptions.Multiline);
		Assert.True(m.Success, "no line " + line);
		return m.Groups[1].Value.TrimEnd('\r');
	}

	/// <summary>The "show PATH: ..." block: the object line and its component lines.</summary>
	public static string Show(string output, string path)
	{
		int at = output.LastIndexOf("show " + path + ":", StringComparison.Ordinal);
		Assert.True(at >= 0, "no show " + path);
		List<string> lines = new List<string>();
		foreach (string line in output.Substring(at).Split('\n'))
		{
			if (lines.Count > 0 && !line.StartsWith("  ")) break;
			lines.Add(line.TrimEnd('\r'));
		}
		return string.Join("\n", lines);
	}

	public static bool Active(string output, string path)
	{
		return Show(output, path).Contains("active=True");
	}

	public static string Text(string output, string path)
	{
		string show = Show(output, path);
		int at = show.IndexOf("text=\"") + 6;
		return show.Substring(at, show.IndexOf('"', at) - at);
	}

	/// <summary>The value of a field in the "show PATH" block, e.g. position or sprite.</summary>
	public static string Field(string output, string path, string name)
	{
		string show = Show(output, path);
		int at = show.IndexOf(" " + name + "=");
		Assert.True(at >= 0, "no " + name + " in " + show);
		return show.Substring(at + name.Length + 2).Split(' ', '\n')[0];
	}

	/// <summary>One part of a vector field, e.g. Num(o, path, "local", 0); index 3 of a colour is its alpha.</summary>
	public static float Num(string output, string path, string name, int index)
	{
		return float.Parse(Field(output, path, name).Trim('(', ')').Split(',')[index], CultureInfo.InvariantCulture);
	}

	public static float X(string output, string path)
	{
		return Num(output, path, "position", 0);
	}

	public static float Y(string output, string path)
	{
		return Num(output, path, "position", 1);
	}

	/// <summary>
	/// A first launch's save, then these keys (int or string values) written through the game's own
	/// save calls, in this process, and copied into the new data folder's prefs file.
	/// </summary>
	public static string Saved(params object[] pairs)
	{
		InProcessData();
		string data = NewData();
		Clean("wait 0.1", data);
		string file = Path.Combine(data, "prefs.json");
		Dictionary<string, string> prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
		lock (typeof(CSData))
		{
			for (int i = 0; i + 1 < pairs.Length; i += 2)
			{
				string key = (string)pairs[i];
				if (pairs[i + 1] is int) SecurityPlayerPrefs.SetInt(key, (int)pairs[i + 1]);
				else SecurityPlayerPrefs.SetString(key, (string)pairs[i + 1]);
				prefs[key] = PlayerPrefs.StandInAll()[key];
			}
		}
		File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		return data;
	}

	/// <summary>A data folder for the game's code called in this process.</summary>
	public static void InProcessData()
	{
		if (Environment.GetEnvironmentVariable("GAME_DATA") == null) Environment.SetEnvironmentVariable("GAME_DATA", NewData());
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}
}
