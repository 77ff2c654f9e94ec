// Tests of the game scene 04_game (jobs 15 to 19), driven through the host as a player would: the
// stage map starts stage 1, the axis steers the hero over the placeholder stage, spikes and the
// border kill, the Exit window replays or leaves, the challenge runs with one life.
using Xunit;
using static Play;

public class GameTests
{
	const string Window = "UI Root/Panel/Popup/Window/";
	// Holding left this long from the spawn rolls the hero into the pit; longer lands it on the spikes.
	const string ToPit = "wait 1;axis Horizontal -1;wait 0.7;axis Horizontal 0;wait 4";
	const string ToSpikes = "wait 1;axis Horizontal -1;wait 2;axis Horizontal 0";

	/// <summary>The output up to the first line that starts with marker.</summary>
	static string Before(string output, string marker)
	{
		return output.Substring(0, output.IndexOf("\n" + marker) + 1);
	}

	[Fact]
	public void PlayAndClearStage1()
	{
		string o = Play.Clean(Stage1 + ";show Audio: bgm;show UI Root/Panel/Tutorial/Tutorial_s01-1;show Player(Clone);" + CloseTutorial
			+ ";wait 0.7;tree Stage;show Player(Clone);prefs Tutorial;wait 0.3;show Player(Clone);prefs PlayCount;" + ToGoal
			+ ";show Player(Clone);wait 1;show SuccessCamera/Success;show SuccessCamera/Success/Score/Star3;prefs coin;wait 2;state;prefs", Play.Saved("coin", 990));
		Assert.True(Active(o, "UI Root/Panel/Tutorial/Tutorial_s01-1"));
		// The music plays on at half volume in the game (music is on by default).
		Assert.Contains("isPlaying=True", Play.Show(o, "Audio: bgm"));
		Assert.Contains(" volume=0.5 ", Play.Show(o, "Audio: bgm"));
		Assert.Contains("show Player(Clone): none", o);
		Assert.Contains("tree   Stage1", o);
		string a = Before(o, "prefs Tutorial="), b = Before(o, "prefs PlayCount=");
		Assert.Equal(0f, X(a, "Player(Clone)"));
		Assert.NotEqual(Y(a, "Player(Clone)"), Y(b, "Player(Clone)"));
		string success = Before(o, "prefs coin=");
		Assert.True(X(success, "Player(Clone)") > 12f);
		Assert.True(Active(success, "SuccessCamera/Success"));
		Assert.True(Active(success, "SuccessCamera/Success/Score/Star3"));
		Assert.Equal("990", Play.Value(o, "prefs coin"));
		Assert.Equal("04_game", Play.Value(o, "state scene"));
		Assert.Equal("2", Play.Value(o, "state CSData.nextlevel"));
		Assert.Equal("2", Play.Value(o, "prefs PlayStage"));
		Assert.Equal("1", Play.Value(o, "prefs Tutorial"));
		Assert.StartsWith("0013,0020,", Play.Value(o, "prefs StarScore"));
		// Three coins of 10 take 990 to 1,020 coin, which turn into 1 gold and 20 coin.
		Assert.Equal("1", Play.Value(o.Substring(o.IndexOf("state scene")), "prefs gold"));
		Assert.Equal("20", Play.Value(o.Substring(o.IndexOf("state scene")), "prefs coin"));
	}

	[Fact]
	public void DieByBorderAndSpikesUntilGameOver()
	{
		string spike = ";" + ToSpikes + ";show Player(Clone)/Sprite;wait 3;prefs heart";
		string o = Play.Clean(Stage1 + ";" + CloseTutorial + ";" + ToPit + ";prefs heart;prefs DieCount;tree Stage" + spike + ";prefs DieCount;show Player(Clone)"
			+ spike + spike + spike + ";show " + Window + "GameOver;show " + Window + "GameOver/TextGroup/Text_Pelmeni;show Stage1/respawn/Player(Clone);click " + Window + "GameOver/Button/ExitButton;wait 1;state;prefs heart");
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
		// The faded ghost reported the death once and stopped.
		Assert.Equal("False", Field(last, "Stage1/respawn/Player(Clone)", "isFade"));
		Assert.Equal("03_opening", Play.Value(last, "state scene"));
		Assert.Equal("5", Play.Value(last.Substring(last.IndexOf("state scene")), "prefs heart"));

		// Risen into the gourd, the hero flies under its ceiling into the left wall's top spike: one heart.
		o = Play.Clean(Stage1 + ";" + CloseTutorial + ";axis Horizontal 1;wait 3.7;axis Horizontal 0;wait 3;axis Horizontal 1;wait 0.3;axis Horizontal 0;wait 5;prefs heart");
		Assert.Equal("4", Play.Value(o, "prefs heart"));
	}

	[Fact]
	public void ExitWindowReplaysAndLeaves()
	{
		// Replayed with the hero over the first coin: the old hero is gone before the new stage's
		// first physics step, so the new coin is not eaten and the items are set.
		string o = Play.Clean(Stage1 + ";" + CloseTutorial + ";wait 1;axis Horizontal 1;wait 0.3;axis Horizontal 0;click UI Root/Panel/Buttons/Exit;wait 0.5;show " + Window + "Exit;show "
			+ Window + "Exit/Button/ReplayButton/Background;state;click " + Window + "Exit/Button/ReplayButton;wait 1;show " + Window + "Exit;tree Stage;prefs heart;state"
			+ ";click UI Root/Panel/Buttons/Exit;click " + Window + "Exit/Button/ExitButton;wait 2;state;prefs heart");
		string[] at = o.Split("\nstate scene=");
		Assert.True(Active(at[0], Window + "Exit"));
		Assert.Contains("spriteName=\"button_replay3\"", Play.Show(at[0], Window + "Exit/Button/ReplayButton/Background"));
		Assert.Equal("0", Play.Value(o, "state time=" + Play.Value(o, "state time").Split(' ')[0] + " timeScale"));
		Assert.False(Active(at[1], Window + "Exit"));
		Assert.Contains("tree     respawn", at[1]);
		Assert.Contains("tree       Player(Clone)", at[1]);
		Assert.Contains("tree       Coin1", at[1]);
		Assert.Equal("5", Play.Value(at[1], "prefs heart"));
		Assert.Equal("", Play.Value(at[2], "state CSData.eatenItem"));
		Assert.StartsWith("03_opening", at[3]);
		Assert.Equal("4", Play.Value(at[3], "prefs heart"));
	}

	[Fact]
	public void ChallengeRunsWithOneLife()
	{
		string o = Play.Clean(Challenge + ";wait 1.5;state;"
			+ "show UI Root/Panel/Tutorial/Tutorial_s01-1;" + ToGoal + ";wait 4;prefs PlayChallengeStage;state;" + ToSpikes + ";wait 4;show " + Window + "GameOver_Challenge;show "
			+ Window + "GameOver_Challenge/TextGroup/Text_Stage;show " + Window + "GameOver_Challenge/TextGroup/Text_Best;prefs ChallengeDieCount;prefs heart;show UI Root/Panel/Top/Heart/Count;"
			+ "click " + Window + "GameOver_Challenge/Button/ExitButton;wait 3;click UI Root/Opening/UIPanel/Button_Plus/Plus;wait 1.5;click UI Root/Opening/UIPanel/Button_Plus/ItemGroup/Item01;wait 0.5;state");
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
		// A quick start after the challenge plays in normal mode.
		Assert.Equal("NORMAL", Play.Value(o.Substring(o.LastIndexOf("state scene=")), "state CSData.gameMode"));
	}

	/// <summary>
	/// The block kinds the goal run passes by, met one by one with the axis and Space: the gourd's
	/// flight to the left wall, the cannons that send the hero over to each other, then (replayed)
	/// the fading jump pad, the double-jump item and its Space dash, the spring under its ceiling and
	/// the jump pad, then (replayed) the fading block over the moving block.
	/// </summary>
	[Fact]
	public void MeetsEveryBlockKind()
	{
		const string P = "show Player(Clone);show Player(Clone)/Sprite";
		const string Replay = ";click UI Root/Panel/Buttons/Exit;click " + Window + "Exit/Button/ReplayButton;";
		const string Step = "axis Horizontal 1;wait 0.4;axis Horizontal 0;wait 0.74;";
		string o = Play.Clean(Stage1 + ";" + CloseTutorial + ";axis Horizontal 1;wait 3.85;frames 6;axis Horizontal 0;frames 6;" + P
			+ ";wait 2.7;" + P + ";frames 4;" + P + ";wait 1.4;axis Horizontal 1;wait 0.4;axis Horizontal 0;wait 1;" + P + ";wait 0.6;" + P
			+ ";show Stage1/BlockLJ" + Replay + "axis Horizontal 1;wait 2.05;axis Horizontal 0;wait 1.27;axis Horizontal 1;wait 0.5;axis Horizontal 0;wait 0.7;"
			+ P + ";show Stage1/BlockFJ;axis Horizontal 1;wait 0.64;axis Horizontal 0;wait 1.4;" + P + ";key Space;frames 3;" + P + ";show Items/BloodA1"
			+ ";wait 0.5;axis Horizontal 1;wait 0.4;axis Horizontal 0;wait 0.8;show Stage1/BlockSPB;wait 0.2;axis Horizontal -1;wait 0.7;axis Horizontal 0;wait 1.4;" + P
			+ Replay + "wait 0.45;" + Step + Step + "axis Horizontal 1;wait 0.55;axis Horizontal 0;wait 1.3;" + P + ";show Stage1/BlockF;show Stage1/BlockMV;wait 1;show Stage1/BlockMV");
		string[] at = o.Split("\nshow Player(Clone): ");
		for (int i = 1; i < at.Length; i++) at[i] = "show Player(Clone): " + at[i];
		// The gourd holds the hero in its place, turned left, and its flight runs level to the left wall.
		Assert.StartsWith("(8.5,0.2,0)", Field(at[1], "Player(Clone)", "position"));
		Assert.Equal("True", Field(at[1], "Player(Clone)", "isJumpFlying"));
		Assert.Equal("False", Field(at[2], "Player(Clone)", "facingRight"));
		// Past the spikes it drops on the cannon BlockRJ, hidden while it loads, then flies right.
		Assert.Equal("(0,0,0)", Field(at[2], "Player(Clone)", "scale"));
		Assert.Equal("(7,0,0)", Field(at[3], "Player(Clone)", "velocity"));
		Assert.Equal("<hero_blood_cling>", Field(at[3], "Player(Clone)/Sprite", "sprite"));
		// Stopped by the other cannon, it bounces; a short step lands on BlockLJ, which sends it left.
		Assert.Equal("(-7,0,0)", Field(at[4], "Player(Clone)", "velocity"));
		Assert.Equal("True", Field(at[4], "Player(Clone)", "isFlying"));
		Assert.Equal(-6.1f, X(at[5], "Player(Clone)"), 2);
		Assert.Equal("<block_lj_2>", Field(at[5], "Stage1/BlockLJ", "sprite"));
		// Replayed: the fading jump pad throws the hero high and fades; the item it falls through arms Space.
		Assert.Equal("(0,10.6,0)", Field(at[6], "Player(Clone)", "velocity"));
		Assert.Equal("<block_fj_2>", Field(at[6], "Stage1/BlockFJ", "sprite"));
		Assert.Equal("<hero_blood>", Field(at[7], "Player(Clone)/Sprite", "sprite"));
		Assert.Equal("(25.6,-0.74,0)", Field(at[8], "Player(Clone)", "velocity"));
		Assert.Equal("True", Field(at[8], "Player(Clone)", "isDoubleJump"));
		Assert.Contains("show Items/BloodA1: none", at[8]);
		// The dash ends past the gourd; the spring under its ceiling plays, and the jump pad throws high.
		Assert.Equal("<block_spb_3>", Field(at[8], "Stage1/BlockSPB", "sprite"));
		Assert.True(Y(at[9], "Player(Clone)") > 3f);
		Assert.Equal(10.2f, X(at[9], "Player(Clone)"), 1);
		// Replayed: three steps land on the fading BlockF; the hero drops through onto the moving block,
		// which the springs turn back and forth.
		Assert.Contains("show Stage1/BlockF: none", at[10]);
		Assert.True(Y(at[10], "Player(Clone)") < -2f);
		Assert.NotEqual(Field(at[10], "Stage1/BlockMV", "position"), Field(at[10].Substring(0, at[10].LastIndexOf("show Stage1/BlockMV")), "Stage1/BlockMV", "position"));

		// On stage 58 the gourd's flight ends in BlockRJ, whose child Collider the hero's entry turns off.
		o = Play.Clean(Open + ";click UI Root/Map/UIPanel/Page05/List_Stage10;wait 1.8;"
			+ "axis Horizontal 1;wait 3.3;axis Horizontal 0;wait 3.2;show Stage58/BlockRJ/Collider", Play.Saved("PlayStage", 58, "LastPlayPage", 5));
		Assert.Contains("enabled=False", Play.Show(o, "Stage58/BlockRJ/Collider"));
	}

	[Fact]
	public void AHeldTouchSkipsTheClearScreenAfterTheThirdStar()
	{
		// Steering by a held touch into the goal: the tap-to-skip comes once all three stars show.
		string o = Play.Clean(Stage1 + ";" + CloseTutorial + ";wait 1;axis Horizontal 1;wait 2.4;touch 1200 400;wait 6;untouch;state;prefs StarScore");
		Assert.Equal("2", Play.Value(o, "state CSData.nextlevel"));
		Assert.StartsWith("0013,0020,", Play.Value(o, "prefs StarScore"));
	}

	/// <summary>
	/// Stage 1 three times: cleared after a death (one star, the tutorial shown), then with no death
	/// and every coin (three stars; no tutorial the second time), then with no death and a coin
	/// missed (two stars shown, the saved three kept).
	/// </summary>
	[Fact]
	public void StarsByDeathsAndCoinsAndTheBestKept()
	{
		const string Stars = "show SuccessCamera/Success/Score/Star1;show SuccessCamera/Success/Score/Star2;show SuccessCamera/Success/Score/Star3;";
		const string Again = ";click UI Root/Panel/Buttons/Exit;click " + Window + "Exit/Button/ExitButton;wait 2;" + FirstPlay + ";show UI Root/Panel/Tutorial/Tutorial_s01-1;";
		string o = Play.Clean(Stage1 + ";" + CloseTutorial + ";" + ToSpikes + ";wait 3;" + ToGoal + ";wait 1;" + Stars + "wait 2;prefs StarScore"
			+ Again + "wait 0.8;axis Horizontal 1;wait 5.5;axis Horizontal 0;wait 1.5;" + Stars + "wait 2.5;prefs StarScore"
			+ Again + "wait 0.4;axis Horizontal 1;wait 5.5;axis Horizontal 0;wait 1.5;" + Stars + "wait 2.5;prefs StarScore");
		string[] play = o.Split("\nprefs StarScore=");
		Assert.True(Active(play[0], "SuccessCamera/Success/Score/Star1"));
		Assert.False(Active(play[0], "SuccessCamera/Success/Score/Star2"));
		Assert.StartsWith("0011,0020,", play[1]);
		Assert.False(Active(play[1], "UI Root/Panel/Tutorial/Tutorial_s01-1"));
		Assert.True(Active(play[1], "SuccessCamera/Success/Score/Star3"));
		Assert.StartsWith("0013,0020,", play[2]);
		Assert.True(Active(play[2], "SuccessCamera/Success/Score/Star2"));
		Assert.False(Active(play[2], "SuccessCamera/Success/Score/Star3"));
		Assert.StartsWith("0013,0020,", play[3]);
	}

	/// <summary>
	/// The last stage cleared: the Exit button fades instead of the buttons going, its stars are saved
	/// at stage 108, PlayStage stays 108 and the game leaves for the opening (a heart spent).
	/// </summary>
	[Fact]
	public void LastStageClearedReturnsToTheOpening()
	{
		string data = Play.Saved("PlayStage", 108, "LastPlayPage", 9);
		string o = Play.Clean(Open + ";click UI Root/Map/UIPanel/Page09/List_Stage12;wait 1;state;"
			+ ToGoal + ";show UI Root/Panel/Buttons;show UI Root/Panel/Buttons/Exit/background;wait 4;state;prefs", data);
		Assert.Equal("108", Play.Value(o, "state CSData.nextlevel"));
		Assert.True(Active(o, "UI Root/Panel/Buttons"));
		Assert.Contains("alpha=0 ", Play.Show(o, "UI Root/Panel/Buttons/Exit/background"));
		string end = o.Substring(o.LastIndexOf("state scene="));
		Assert.Equal("03_opening", Play.Value(end, "state scene"));
		Assert.Equal("108", Play.Value(end, "state CSData.nextlevel"));
		Assert.Equal("108", Play.Value(end, "prefs PlayStage"));
		Assert.EndsWith(",1070,1083", Play.Value(end, "prefs StarScore"));
		Assert.Equal("4", Play.Value(end, "prefs heart"));

		// At the last heart with an ad ready, a touch held through the clear leaves once (the ad
		// replays the stage): the three coins are credited once.
		o = Play.Clean(Open + ";click UI Root/Map/UIPanel/Page09/List_Stage12;wait 1;" + ToSpikes + ";wait 4;axis Horizontal 1;wait 2.4;touch 1200 400;wait 6;untouch;prefs",
			Play.Saved("PlayStage", 108, "LastPlayPage", 9, "heart", 2), "GAME_ADS", "finished");
		Assert.Equal("230", Play.Value(o, "prefs coin"));
	}

	/// <summary>
	/// With an ad ready the exit window's replay costs a heart while more than one is left; at the
	/// last heart it offers the ad instead, whose finished result gives 3 hearts and replays.
	/// </summary>
	[Fact]
	public void ReplayCostsAHeartUntilTheLastThenAnAd()
	{
		string replay = ";click UI Root/Panel/Buttons/Exit;show " + Window + "Exit/Button/ReplayButton/Background;click " + Window + "Exit/Button/ReplayButton;wait 1;prefs heart;tree Stage";
		string o = Play.Clean(Stage1 + ";" + CloseTutorial + ";wait 1" + replay + replay + ";prefs ADCount;state;show " + Window + "Exit",
			Play.Saved("heart", 2), "GAME_ADS", "finished");
		string[] at = o.Split("\nshow " + Window + "Exit/Button/ReplayButton/Background");
		Assert.Contains("spriteName=\"button_replay1\"", at[1]);
		Assert.Equal("1", Play.Value(at[1], "prefs heart"));
		Assert.Contains("tree       Player(Clone)", at[1]);
		Assert.Contains("spriteName=\"button_replay2\"", at[2]);
		Assert.Contains("[UnityAds] Show rewardedVideoZone: Finished", at[2]);
		Assert.Equal("4", Play.Value(at[2], "prefs heart"));
		Assert.Equal("1", Play.Value(at[2], "prefs ADCount"));
		Assert.Contains("tree       Player(Clone)", at[2]);
		Assert.False(Active(at[2], Window + "Exit"));
		Assert.Equal("1", Play.Value(at[2], "state time=" + Play.Value(at[2], "state time").Split(' ')[0] + " timeScale"));
	}

	/// <summary>
	/// A challenge lost with a rewarded ad ready opens the Replay window; its ad, finished, gives 3
	/// hearts and replays the stage; the next loss ends in the game-over window.
	/// </summary>
	[Fact]
	public void ChallengeLostReplaysAfterAFinishedAd()
	{
		string o = Play.Clean(Challenge + ";wait 1.5;" + ToSpikes
			+ ";wait 4;show " + Window + "Replay;show " + Window + "Replay/TextGroup/Text_Stage;click " + Window + "Replay/Button/AdButton;wait 1;show " + Window
			+ "Replay;tree Stage;show UI Root/Camera;prefs heart;prefs ADCount;state;" + ToSpikes + ";wait 4;show " + Window + "GameOver_Challenge",
			null, "GAME_ADS", "finished");
		string lost = Before(o, "[LOG] [UnityAds] Show");
		Assert.True(Active(lost, Window + "Replay"));
		Assert.Contains("text=\"0\"", Play.Show(lost, Window + "Replay/TextGroup/Text_Stage"));
		string after = o.Substring(o.IndexOf("[UnityAds] Show"));
		Assert.Contains("rewardedVideoZone: Finished", after);
		Assert.False(Active(after, Window + "Replay"));
		Assert.Contains("tree       Player(Clone)", after);
		Assert.Contains("local=(0,0,0)", Play.Show(after, "UI Root/Camera"));
		Assert.Equal("8", Play.Value(after, "prefs heart"));
		Assert.Equal("1", Play.Value(after, "prefs ADCount"));
		Assert.Equal("True", Play.Value(after, "state CSData.IsShowingUnityADOnGame"));
		Assert.True(Active(after, Window + "GameOver_Challenge"));
	}
}
