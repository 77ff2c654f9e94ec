// Tests of the platforms and background jobs (JOBS.md 12, 29, 30, 31, the back key of job 4):
// sign-in and achievements on the phone stand-ins, the heart recharge and reminder, the network
// watch, logging and recording. The developer switches (CSData.logOn, recordMode) and the
// never-made ExceptionHandler are tried in-process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class PlatformTests
{
	static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>A fresh data folder holding these saved ints, written through the game's save.</summary>
	static string Saved(params object[] keyValues)
	{
		List<string> keys = new List<string>();
		for (int i = 0; i + 1 < keyValues.Length; i += 2)
		{
			SecurityPlayerPrefs.SetInt((string)keyValues[i], (int)keyValues[i + 1]);
			keys.Add((string)keyValues[i]);
		}
		Dictionary<string, string> all = PlayerPrefs.StandInAll();
		Dictionary<string, string> mine = new Dictionary<string, string>();
		foreach (string k in keys) mine[k] = all[k];
		string data = Play.NewData();
		File.WriteAllText(Path.Combine(data, "prefs.json"), JsonSerializer.Serialize(mine));
		return data;
	}

	static int SecondsAgo(int seconds)
	{
		return (int)(DateTime.UtcNow - Epoch).TotalSeconds - seconds;
	}

	[Fact]
	public void PauseSchedulesTheReminderAndResumeRechargesHearts()
	{
		// 25 s away at 10 s a heart: 2 + 2 hearts; the reminder is cancelled, then a pause
		// schedules it for the one heart still missing.
		string data = Saved("isFirstGame", 100, "heart", 2, "maxHeart", 5, "LastPlayTime", SecondsAgo(25));
		string output = Play.Clean("wait 1;resume;prefs heart;pause;prefs LastPlayTime;state", data, "GAME_PLATFORM", "Android");
		Assert.Contains("[Android] reminder cancelled", output);
		Assert.Equal("4", Play.Value(output, "prefs heart"));
		Assert.Contains("[Android] reminder scheduled in 10 s", output);
		Assert.Equal("10", Play.Value(output, "state CSData.chargeTime"));
		Assert.Equal("0", Play.Value(output, "state time=1.017 timeScale"));
		int saved = int.Parse(Play.Value(output, "prefs LastPlayTime"));
		Assert.InRange(saved, SecondsAgo(30), SecondsAgo(-1));

		// Away longer than the full recharge: up to a max heart raised past 5, never beyond.
		data = Saved("isFirstGame", 100, "heart", 5, "maxHeart", 6, "LastPlayTime", SecondsAgo(1000));
		output = Play.Clean("wait 1;resume;prefs heart", data, "GAME_PLATFORM", "Android");
		Assert.Equal("6", Play.Value(output, "prefs heart"));
		data = Saved("isFirstGame", 100, "heart", 1, "maxHeart", 5, "LastPlayTime", SecondsAgo(45));
		output = Play.Clean("wait 1;resume;prefs heart", data, "GAME_PLATFORM", "Android");
		Assert.Equal("5", Play.Value(output, "prefs heart"));
	}

	[Fact]
	public void NoReminderOffAndroid()
	{
		string output = Play.Clean("wait 1;pause;state;resume;state", null, "GAME_PLATFORM", "IPhonePlayer");
		Assert.DoesNotContain("[Android]", output);
		Assert.Contains("timeScale=0", output);
		Assert.Equal("1", Play.Value(output, "state time=1.017 timeScale"));
	}

	[Fact]
	public void OfflineOpensTheNetworkWindowAndRetryQuits()
	{
		string output = Play.Clean("wait 2;show UI Root_Network/Panel_Network/Error_Network;state;key Escape;"
			+ "click UI Root_Network/Panel_Network/Error_Network/Retry;state", null, "GAME_NETWORK", "off");
		Assert.Contains("active=True", Play.Show(output, "UI Root_Network/Panel_Network/Error_Network"));
		Assert.Equal("0", Play.Value(output, "state time=0.017 timeScale"));
		Assert.Contains("[LOG] Application.Quit", output);
		Assert.DoesNotContain("state scene", output.Substring(output.IndexOf("Application.Quit")));

		// Online the window stays shut and the logo goes on to the title.
		output = Play.Clean("wait 7;show UI Root_Network/Panel_Network/Error_Network;state");
		Assert.Contains("active=False", Play.Show(output, "UI Root_Network/Panel_Network/Error_Network"));
		Assert.Equal("02_title", Play.Value(output, "state scene"));
	}

	[Fact]
	public void RKeyReloadsTheSceneAndTheLastLogMessageIsKept()
	{
		string output = Play.Clean("wait 7.5;key R;wait 0.2;state;show LogRegisterLogCallBack");
		Assert.Equal(2, output.Split("[LOG] Loaded scene 02_title").Length - 1);
		Assert.Contains("output=\"Loaded scene 02_title\"", Play.Show(output, "LogRegisterLogCallBack"));
	}

	[Fact]
	public void LogFileRecorderAndExceptionHandlerFollowTheirSwitches()
	{
		// Log.Write: nothing while logOn is off; on, a line in the desktop log folder.
		string file = Path.Combine("c:/Log", "Log.dat");
		Directory.CreateDirectory("c:/Log");
		string mark = Guid.NewGuid().ToString("N");
		Log.Write("off " + mark);
		CSData.logOn = true;
		try { Log.Write("on " + mark); }
		finally { CSData.logOn = false; }
		string text = File.ReadAllText(file);
		Assert.Contains("on " + mark, text);
		Assert.DoesNotContain("off " + mark, text);

		// The recorder button dims while recording, only in record mode.
		GameObject recorder = new GameObject("Recorder");
		GameObject background = new GameObject("Background");
		background.transform.SetParent(recorder.transform, false);
		UISprite sprite = background.AddComponent<UISprite>();
		GameObject buttons = new GameObject("Buttons");
		buttons.AddComponent<ButtonController>();
		buttons.SendMessage("OnRecord");
		Assert.False(CSData.recording);
		CSData.recordMode = true;
		try
		{
			buttons.SendMessage("OnRecord");
			Assert.True(CSData.recording);
			Assert.Equal(0.001f, sprite.alpha);
			buttons.SendMessage("OnRecord");
			Assert.False(CSData.recording);
			Assert.Equal(1f, sprite.alpha);
		}
		finally
		{
			CSData.recordMode = false;
			CSData.recording = false;
			UnityEngine.Object.Destroy(recorder);
			UnityEngine.Object.Destroy(buttons);
		}

		// ExceptionHandler, once enabled, quits on an exception only.
		FieldInfo quit = typeof(Engine).GetField("quitRequested", BindingFlags.NonPublic | BindingFlags.Static);
		ExceptionHandler handler = new ExceptionHandler();
		handler.Enable();
		try
		{
			Debug.LogError("an error");
			Assert.False(Engine.QuitRequested);
			Debug.LogException(new InvalidOperationException("a fault"));
			Assert.True(Engine.QuitRequested);
		}
		finally
		{
			handler.Disable();
			quit.SetValue(null, false);
		}
	}
}
