// Tests of the game scene 04_game (jobs 15 to 19), driven through the host as a player would: the
// stage map starts stage 1, the axis steers the hero over the placeholder stage, spikes and the
// border kill, the Exit window replays or leaves, the challenge runs with one life.
using System.Globalization;
using Xunit;

public class GameTests
{
	const string Stage1 = "wait 15;click UI Root/Opening/UIPanel/Button_Plus/Play;wait 0.5;click UI Root/Map/UIPanel/Page01/List_Stage01;wait 1";
	const string CloseTutorial = "click UI Root/Panel/Tutorial/Tutorial_s01-1/Close;click UI Root/Panel/Tutorial/Tutorial_s01-2/Close";
	const string Window = "UI Root/Panel/Popup/Window/";
	// Holding left this long from the spawn rolls the hero into the pit; longer lands it on the spikes.
	const string ToPit = "wait 1;axis Horizontal -1;wait 0.7;axis Horizontal 0;wait 4";
	const string ToSpikes = "wait 1;axis Horizontal -1;wait 2;axis Horizontal 0";
	// Holding right carries the hero over the coins and the blocks to the goal.
	const string ToGoal = "axis Horizontal 1;wait 6;axis Horizontal 0";

	static float Y(string output, string path)
	{
		string line = Play.Show(output, path).Split('\n')[0];
		string pos = line.Substring(line.IndexOf("position=(") + 10);
		return float.Parse(pos.Split(',')[1], CultureInfo.InvariantCulture);
	}

	static float X(string output, string path)
	{
		string line = Play.Show(output, path).Split('\n')[0];
		string pos = line.Substring(line.IndexOf("position=(") + 10);
		return float.Parse(pos.Split(',')[0], CultureInfo.InvariantCulture);
	}

	static bool Active(string output, string path)
	{
		return Play.Show(output, path).Contains("active=True");
	}

	/// <summary>The output up to the first line that starts with marker.</summary>
	static string Before(string output, string marker)
	{
		return output.Substring(0, output.IndexOf("\n" + marker) + 1);
	}

	[Fact]
	public void PlayAndClearStage1()
	{
		string o = Play.Clean(Stage1 + ";show UI Root/Panel/Tutorial/Tutorial_s01-1;show Player(Clone);" + CloseTutorial
			+ ";wait 0.7;tree Stage;show Player(Clone);prefs Tutorial;wait 0.3;show Player(Clone);prefs PlayCount;" + ToGoal
			+ ";show Player(Clone);wait 1;show SuccessCamera/Success;show SuccessCamera/Success/Score/Star3;prefs coin;wait 2;state;prefs");
		Assert.True(Active(o, "UI Root/Panel/Tutorial/Tutorial_s01-1"));
		Assert.Contains("show Player(Clone): none", o);
		Assert.Contains("tree   Stage1", o);
		string a = Before(o, "prefs Tutorial="), b = Before(o, "prefs PlayCount=");
		Assert.Equal(0f, X(a, "Player(Clone)"));
		Assert.NotEqual(Y(a, "Player(Clone)"), Y(b, "Player(Clone)"));
		string success = Before(o, "prefs coin=");
		Assert.True(X(success, "Player(Clone)") > 12f);
		Assert.True(Active(success, "SuccessCamera/Success"));
		Assert.True(Active(success, "SuccessCamera/Success/Score/Star3"));
		Assert.Equal("200", Play.Value(o, "prefs coin"));
		Assert.Equal("04_game", Play.Value(o, "state scene"));
		Assert.Equal("2", Play.Value(o, "state CSData.nextlevel"));
		Assert.Equal("2", Play.Value(o, "prefs PlayStage"));
		Assert.Equal("1", Play.Value(o, "prefs Tutorial"));
		Assert.StartsWith("0013,0020,", Play.Value(o, "prefs StarScore"));
		Assert.Equal("230", Play.Value(o.Substring(o.IndexOf("state scene")), "prefs coin"));
	}

	[Fact]
	public void DieByBorderAndSpikesUntilGameOver()
	{
		string spike = ";" + ToSpikes + ";show Player(Clone)/Sprite;wait 3;prefs heart";
		string o = Play.Clean(Stage1 + ";" + CloseTutorial + ";" + ToPit + ";prefs heart;prefs DieCount;tree Stage" + spike + ";prefs DieCount;show Player(Clone)"
			+ spike + spike + spike + ";show " + Window + "GameOver;show " + Window + "GameOver/TextGroup/Text_Pelmeni;click " + Window + "GameOver/Button/ExitButton;wait 1;state;prefs heart");
		Assert.Equal("4", Play.Value(o, "prefs heart"));
		Assert.Equal("1", Play.Value(o, "prefs DieCount"));
		Assert.Contains("tree   Stage1", o);
		string second = o.Substring(o.IndexOf("show Player(Clone)/Sprite"));
		Assert.Contains("sprite=<hero_ghost>", Play.Show(second, "Player(Clone)/Sprite"));
		Assert.Equal("3", Play.Value(second, "prefs heart"));
		Assert.Equal("2", Play.Value(second, "prefs DieCount"));
		Assert.Equal(0f, X(second, "Player(Clone)"));
		string last = o.Substring(o.LastIndexOf("show Player(Clone)/Sprite"));
		Assert.Equal("0", Play.Value(last, "prefs heart"));
		Assert.True(Active(last, Window + "GameOver"));
		Assert.Contains("text=\"0\"", Play.Show(last, Window + "GameOver/TextGroup/Text_Pelmeni"));
		Assert.Equal("03_opening", Play.Value(last, "state scene"));
		Assert.Equal("5", Play.Value(last.Substring(last.IndexOf("state scene")), "prefs heart"));
	}

	[Fact]
	public void ExitWindowReplaysAndLeaves()
	{
		string o = Play.Clean(Stage1 + ";" + CloseTutorial + ";wait 1;click UI Root/Panel/Buttons/Exit;wait 0.5;show " + Window + "Exit;show " + Window
			+ "Exit/Button/ReplayButton/Background;state;click " + Window + "Exit/Button/ReplayButton;wait 1;show " + Window + "Exit;tree Stage;prefs heart;prefs Tutorial"
			+ ";click UI Root/Panel/Buttons/Exit;click " + Window + "Exit/Button/ExitButton;wait 2;state;prefs heart");
		string open = Before(o, "state scene=");
		Assert.True(Active(open, Window + "Exit"));
		Assert.Contains("spriteName=\"button_replay3\"", Play.Show(open, Window + "Exit/Button/ReplayButton/Background"));
		Assert.Equal("0", Play.Value(o, "state time=" + Play.Value(o, "state time").Split(' ')[0] + " timeScale"));
		string replayed = o.Substring(o.IndexOf("state scene="));
		Assert.False(Active(replayed, Window + "Exit"));
		Assert.Contains("tree     respawn", replayed);
		Assert.Contains("tree       Player(Clone)", replayed);
		Assert.Equal("5", Play.Value(replayed, "prefs heart"));
		string left = o.Substring(o.LastIndexOf("state scene="));
		Assert.Equal("03_opening", Play.Value(left, "state scene"));
		Assert.Equal("4", Play.Value(left, "prefs heart"));
	}

	[Fact]
	public void ChallengeRunsWithOneLife()
	{
		string o = Play.Clean("wait 15;click UI Root/Opening/UIPanel/Button_Plus/Plus;wait 1;click UI Root/Opening/UIPanel/Button_Plus/ItemGroup/Item04;wait 1.5;state;"
			+ "show UI Root/Panel/Tutorial/Tutorial_s01-1;" + ToGoal + ";wait 4;prefs PlayChallengeStage;state;" + ToSpikes + ";wait 4;show " + Window + "GameOver_Challenge;show "
			+ Window + "GameOver_Challenge/TextGroup/Text_Stage;show " + Window + "GameOver_Challenge/TextGroup/Text_Best;prefs ChallengeDieCount;prefs heart;show UI Root/Panel/Top/Heart/Count");
		Assert.Equal("CHALLENGE", Play.Value(o, "state CSData.gameMode"));
		Assert.False(Active(o, "UI Root/Panel/Tutorial/Tutorial_s01-1"));
		Assert.Equal("1", Play.Value(o, "prefs PlayChallengeStage"));
		string next = o.Substring(o.IndexOf("prefs PlayChallengeStage"));
		Assert.Equal("2", Play.Value(next, "state CSData.nextlevel"));
		Assert.Equal("04_game", Play.Value(next, "state scene"));
		Assert.True(Active(o, Window + "GameOver_Challenge"));
		Assert.Contains("text=\"1\"", Play.Show(o, Window + "GameOver_Challenge/TextGroup/Text_Stage"));
		Assert.Contains("text=\"1\"", Play.Show(o, Window + "GameOver_Challenge/TextGroup/Text_Best"));
		Assert.Equal("1", Play.Value(o, "prefs ChallengeDieCount"));
		Assert.Equal("5", Play.Value(o, "prefs heart"));
		Assert.Contains("text=\"0\"", Play.Show(o, "UI Root/Panel/Top/Heart/Count"));
	}
}
