// Tests of the platforms and background jobs (JOBS.md 12, 29, 30, 31, the back key of job 4):
// sign-in and achievements on the phone stand-ins, the heart recharge and reminder, the network
// watch, logging and recording. The developer switches (CSData.logOn, recordMode), which nothing
// turns on, are tried in-process.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static Play;

public class PlatformTests
{
	static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	static int SecondsAgo(int seconds)
	{
		return (int)(DateTime.UtcNow - Epoch).TotalSeconds - seconds;
	}

	const string Buttons = "UI Root/Opening/UIPanel/Buttons/";

	[Fact]
	public void GooglePlaySignInSwapsTheButtonAndTheFirstPlayUnlocksAnAchievement()
	{
		string data = Play.NewData();
		string output = Play.Clean("wait 15;click " + Buttons + "GoogleLogin;wait 1.5;show " + Buttons
			+ "GoogleLogin;show " + Buttons + "Google;prefs isFistGoogleLogin;click " + Buttons + "Google/Achievement;click "
			+ Buttons + "Google/Leaderboard;" + FirstPlay + ";prefs Score", data, "GAME_PLATFORM", "Android");
		Assert.DoesNotContain("[HOST] no", output);
		Assert.Contains("[GooglePlay] connected as Player", output);
		Assert.False(Active(output, Buttons + "GoogleLogin"));
		Assert.True(Active(output, Buttons + "Google"));
		Assert.Equal("100", Play.Value(output, "prefs isFistGoogleLogin"));
		Assert.Contains("[GooglePlay] achievements shown", output);
		Assert.Contains("[GooglePlay] leaderboard YOUR_LEADERBOARD2_ID shown", output);
		Assert.Contains("[GooglePlay] achievement YOUR_ACHIEVEMENT1_ID unlocked", output);
		Assert.Contains("[GooglePlay] score 10 submitted to YOUR_LEADERBOARD_ID", output);
		Assert.Equal("10", Play.Value(output, "prefs Score"));

		// The next start signs in by itself; the second play unlocks nothing.
		output = Play.Clean("wait 15;show " + Buttons + "Google;" + FirstPlay, data, "GAME_PLATFORM", "Android");
		Assert.True(output.IndexOf("[GooglePlay] connected") < output.IndexOf("Loaded scene 02_title"));
		Assert.True(Active(output, Buttons + "Google"));
		Assert.DoesNotContain("unlocked", output);

		// Signed out, the first play unlocks and submits nothing.
		Assert.DoesNotContain("[GooglePlay]", Play.Clean(Stage1, null, "GAME_PLATFORM", "Android"));
	}

	[Fact]
	public void TheLoginButtonComesBackAfterAGameLeftOnThePollsFrame()
	{
		// Leaving the game on the frame the sign-in poll runs (currScene is OPENING a frame before the
		// opening is loaded): the poll goes on and shows the login button again, on both phones; signed
		// in on the way to the game (the poll's frame comes one earlier), the next poll swaps in the
		// signed-in button.
		string leave = "wait 15;{0}" + FirstPlay + ";key Escape;key Escape;wait {1};click UI Root/Panel/Buttons/Exit;click UI Root/Panel/Popup/Window/Exit/Button/ExitButton;wait {2};show " + Buttons + "{3}";
		foreach (string[] p in new[] { new[] { "Android", "Google" }, new[] { "IPhonePlayer", "GameCenter" } })
		{
			Assert.True(Active(Play.Clean(string.Format(leave, "", "1.6833", "3", p[1] + "Login"), null, "GAME_PLATFORM", p[0]), Buttons + p[1] + "Login"));
			Assert.True(Active(Play.Clean(string.Format(leave, "click " + Buttons + p[1] + "Login;", "1.6667", "1.2", p[1]), null, "GAME_PLATFORM", p[0]), Buttons + p[1]));
		}
	}

	[Fact]
	public void GameCenterSignInSwapsTheButtonAndTheFirstPlayReportsProgress()
	{
		string data = Play.NewData();
		string output = Play.Clean("wait 15;click " + Buttons + "GameCenterLogin;wait 1.5;show " + Buttons + "GameCenterLogin;show "
			+ Buttons + "GameCenter;prefs isFistGameCenterLogin;click " + Buttons + "GameCenter/Achievement;click " + Buttons + "GameCenter/Leaderboard;" + FirstPlay,
			data, "GAME_PLATFORM", "IPhonePlayer");
		Assert.DoesNotContain("[HOST] no", output);
		Assert.Contains("[Social] signed in as Player", output);
		Assert.False(Active(output, Buttons + "GameCenterLogin"));
		Assert.True(Active(output, Buttons + "GameCenter"));
		Assert.Equal("100", Play.Value(output, "prefs isFistGameCenterLogin"));
		Assert.Contains("[Social] achievements shown", output);
		Assert.Contains("[iOS] Game Center leaderboard shown", output);
		Assert.Contains("[Social] achievement YOUR_ACHIEVEMENT_ID_01 progress 100", output);
		Assert.DoesNotContain("[GooglePlay]", output);

		output = Play.Clean("wait 15;show " + Buttons + "GameCenter", data, "GAME_PLATFORM", "IPhonePlayer");
		Assert.True(output.IndexOf("[Social] signed in") < output.IndexOf("Loaded scene 02_title"));
		Assert.True(Active(output, Buttons + "GameCenter"));

		// Signed out, the first play's progress is not reported.
		output = Play.Clean(Stage1, null, "GAME_PLATFORM", "IPhonePlayer");
		Assert.DoesNotContain("[Social] achievement", output);
	}

	[Fact]
	public void StageClearsUnlockAchievementsAndTheChallengeBestGoesToTheLeaderboard()
	{
		// Clearing while the saved best stage is 3, then a challenge clear, signed in by the saved login.
		const string Clear = "wait 1;" + ToGoal + ";wait 4";
		const string Stage3 = Open + ";click UI Root/Map/UIPanel/Page01/List_Stage03;" + Clear;
		string data = Play.Saved("PlayStage", 3, "isFistGoogleLogin", 100);
		string output = Play.Clean(Stage3 + ";prefs PlayStage", data, "GAME_PLATFORM", "Android");
		Assert.Equal("4", Play.Value(output, "prefs PlayStage"));
		Assert.Contains("[GooglePlay] achievement YOUR_ACHIEVEMENT2_ID unlocked", output);
		// The score adds up: 10 for the first play's achievement, 30 for this one.
		Assert.Contains("[GooglePlay] score 40 submitted to YOUR_LEADERBOARD_ID", output);
		output = Play.Clean(Challenge + ";" + Clear, data, "GAME_PLATFORM", "Android");
		Assert.Contains("[GooglePlay] score 1 submitted to YOUR_LEADERBOARD2_ID", output);
		Assert.DoesNotContain("unlocked", output);

		data = Play.Saved("PlayStage", 3, "isFistGameCenterLogin", 100);
		output = Play.Clean(Stage3, data, "GAME_PLATFORM", "IPhonePlayer");
		Assert.Contains("[Social] achievement YOUR_ACHIEVEMENT_ID_02 progress 100", output);
		output = Play.Clean(Challenge + ";" + Clear, data, "GAME_PLATFORM", "IPhonePlayer");
		Assert.Contains("[Social] score 1 reported to YOUR_LEADERBOARD_ID", output);
	}

	[Fact]
	public void BackKeyInTheLogoTitleAndGame()
	{
		// Logo and title only note the key; the flow goes on.
		string output = Play.Clean("key Escape;wait 7.5;key Escape;state");
		Assert.Equal("02_title", Play.Value(output, "state scene"));

		// In the game: the tutorial windows close one by one, then the exit window opens and closes.
		const string Tutorial = "UI Root/Panel/Tutorial/Tutorial_s01-";
		const string Exit = "UI Root/Panel/Popup/Window/Exit";
		output = Play.Clean(Stage1 + ";key Escape;show " + Tutorial + "1;show " + Tutorial + "2;key Escape;show "
			+ Tutorial + "2;wait 1;key Escape;wait 0.5;show " + Exit + ";key Escape;wait 0.5;show " + Exit + ";state");
		string[] shows = output.Split("show ");
		Assert.Contains("Tutorial_s01-1: active=False", shows[1]);
		Assert.Contains("Tutorial_s01-2: active=True", shows[2]);
		Assert.Contains("Tutorial_s01-2: active=False", shows[3]);
		Assert.Contains("Exit: active=True", shows[4]);
		Assert.Contains("Exit: active=False", shows[5]);
		Assert.Equal("04_game", Play.Value(output, "state scene"));

		// On the goal, while the stage-clear screen plays, the key opens nothing and the next
		// stage still loads.
		output = Play.Clean(Stage1 + ";wait 0.2;key Escape;key Escape;wait 1;" + ToGoal + ";wait 0.5;key Escape;wait 0.2;show " + Exit + ";wait 5;state");
		Assert.Contains("Exit: active=False", Play.Show(output, Exit));
		Assert.Equal("2", Play.Value(output, "state CSData.nextlevel"));
	}

	[Fact]
	public void BackKeyInTheMapEditor()
	{
		// Test play steps back to editing, editing to the store (the draft kept), a popup closes,
		// and the store goes back to the opening.
		const string Grid = "UI Root/MapEditorPanel/SideMenu/ScrollView/Grid/";
		string paint = "mouse 20 20;click " + Grid + "Player;mouse -8.75 -3.75;mouse 20 20;click " + Grid + "Goal;mouse -8.75 -2.25;mouse 20 20";
		string output = Play.Clean(ToStore + ";click UI Root/MapStorePanel/Buttons/Create;wait 1;"
			+ paint + ";click UI Root/MapEditorPanel/SideMenu/MenuView/TestPlay;wait 1;state;key Escape;wait 0.5;state;key Escape;wait 1;state;"
			+ "click UI Root/MapStorePanel/Buttons/Create;wait 1;show UI Root/Popup/LoadMap;key Escape;wait 1;show UI Root/Popup/LoadMap;state;"
			+ "key Escape;wait 1;key Escape;wait 1;state");
		string[] states = output.Split("state scene=");
		Assert.Contains("CSData.gameMode=MAP_EDIT_PLAY", states[1]);
		Assert.Contains("CSData.currScene=MAP_EDIT\n", states[2].Replace("\r", ""));
		Assert.Contains("CSData.gameMode=MAP_EDIT\n", states[2].Replace("\r", ""));
		Assert.Contains("CSData.currScene=MAP_STORE", states[3]);
		Assert.Contains("LoadMap: active=True", states[3]);
		Assert.Contains("LoadMap: active=False", states[3]);
		Assert.Contains("CSData.currScene=MAP_EDIT\n", states[4].Replace("\r", ""));
		Assert.StartsWith("03_opening", states[5]);
		Assert.Contains("CSData.currScene=OPENING", states[5]);

		// The key pressed twice while the editor is on its way back to the store (0.5 s).
		output = Play.Clean(ToStore + ";click UI Root/MapStorePanel/Buttons/Create;wait 1;key Escape;key Escape;wait 1;"
			+ "state;show UI Root/MapStorePanel");
		Assert.Equal("MAP_STORE", Play.Value(output, "state CSData.currScene"));
		Assert.True(Active(output, "UI Root/MapStorePanel"));

		// Playing a shared map, the key opens the exit window over a paused game, and closes it.
		string dir = Play.NewData();
		string[] block = new string[384];
		for (int i = 0; i < 384; i++) block[i] = i == 0 || i == 16 ? "BlockN" : "-";
		var map = new { mapid = "000001", mapname = "Tower", creator = "anna", userid = "u", date = "2024-01-01 10:00:00", playcount = 5,
			player = new[] { -8.75f, -3.75f, 0f }, goal = new[] { -8.75f, -1.5f, 0f }, block };
		File.WriteAllText(Path.Combine(dir, "store.json"), JsonSerializer.Serialize(new { maps = new[] { map }, likes = new int[0],
			ratings = new int[0], scores = new int[0], favorates = new int[0], clicks = new int[0] }));
		using (Servers.Server server = Servers.Program.Start(Play.FreePort(), dir))
		{
			output = Play.Clean(ToStore + ";click UI Root/MapStorePanel/Vertical/Scroll View/"
				+ "UIWrap Content/01;click UI Root/MapStorePanel/Vertical/Preview/Play;wait 0.5;key Escape;show UI Root/Popup/Exit;state;"
				+ "key Escape;wait 0.2;show UI Root/Popup/Exit;state", null, "WWW_HOST", server.Url);
		}
		states = output.Split("show UI Root/Popup/Exit: ");
		Assert.StartsWith("active=True", states[1]);
		Assert.Contains("CSData.currScene=MAP_SHARE", states[1]);
		Assert.Contains("timeScale=0", states[1]);
		Assert.StartsWith("active=False", states[2]);
		Assert.Contains("timeScale=1", states[2]);
	}

	[Fact]
	public void PauseSchedulesTheReminderAndResumeRechargesHearts()
	{
		// 25 s away at 10 s a heart: 2 + 2 hearts; the reminder is cancelled, then a pause
		// schedules it for the one heart still missing.
		string data = Play.Saved("heart", 2, "maxHeart", 5, "LastPlayTime", SecondsAgo(25));
		string output = Play.Clean("wait 1;resume;prefs heart;pause;prefs LastPlayTime;state", data, "GAME_PLATFORM", "Android");
		Assert.Contains("[Android] reminder cancelled", output);
		Assert.Equal("4", Play.Value(output, "prefs heart"));
		Assert.Contains("[Android] reminder scheduled in 10 s", output);
		Assert.Equal("10", Play.Value(output, "state CSData.chargeTime"));
		Assert.Equal("0", Play.Value(output, "state time=1.017 timeScale"));
		int saved = int.Parse(Play.Value(output, "prefs LastPlayTime"));
		Assert.InRange(saved, SecondsAgo(30), SecondsAgo(-1));

		// Away longer than the full recharge: up to a max heart raised past 5, never beyond.
		data = Play.Saved("heart", 5, "maxHeart", 6, "LastPlayTime", SecondsAgo(1000));
		output = Play.Clean("wait 1;resume;prefs heart", data, "GAME_PLATFORM", "Android");
		Assert.Equal("6", Play.Value(output, "prefs heart"));

		// No reminder off Android; the pause still stops the time and the resume starts it, and a
		// resume at once adds no heart.
		output = Play.Clean("wait 1;pause;state;resume;state;prefs heart", Play.Saved("heart", 2), "GAME_PLATFORM", "IPhonePlayer");
		Assert.DoesNotContain("[Android]", output);
		Assert.Equal("2", Play.Value(output, "prefs heart"));
		Assert.Contains("timeScale=0", output);
		Assert.Equal("1", Play.Value(output, "state time=1.017 timeScale"));
	}

	[Fact]
	public void OfflineOpensTheNetworkWindowAndRetryQuits()
	{
		string output = Play.Clean("wait 2;show UI Root_Network/Panel_Network/Error_Network;state;key Escape;"
			+ "click UI Root_Network/Panel_Network/Error_Network/Retry;state", null, "GAME_NETWORK", "off");
		Assert.True(Active(output, "UI Root_Network/Panel_Network/Error_Network"));
		Assert.Equal("0", Play.Value(output, "state time=0.017 timeScale"));
		Assert.Contains("[LOG] Application.Quit", output);
		Assert.DoesNotContain("state scene", output.Substring(output.IndexOf("Application.Quit")));
	}

	[Fact]
	public void RKeyReloadsTheSceneAndTheLastLogMessageIsKept()
	{
		string output = Play.Clean("wait 7.5;key R;wait 0.2;state;show LogRegisterLogCallBack");
		Assert.Equal(2, output.Split("[LOG] Loaded scene 02_title").Length - 1);
		Assert.Contains("output=\"Loaded scene 02_title\"", Play.Show(output, "LogRegisterLogCallBack"));
	}

	[Fact]
	public void LogFileAndRecorderFollowTheirSwitches()
	{
		InProcessData();
		lock (typeof(CSData))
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
		}
	}
}
