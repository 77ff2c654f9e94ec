// Tests of the stage map inside 03_opening (jobs 13 and 14): pages, unlocked stages and stars
// from the save, paging by button and swipe, the star gauge and its bonus, starting a stage.
using System.Text;
using Xunit;
using static Play;

public class MapTests
{
	/// <summary>
	/// Every helper below prefixes its path with this map panel path, so the test paths are written
	/// relative to the panel.
	/// </summary>
	const string Map = "UI Root/Map/UIPanel";

	/// <summary>StarScore: per stage its three-digit number and its star digit; stars[i] for stage i+1, 0 beyond.</summary>
	static string Stars(params int[] stars)
	{
		// Each entry is a separator, a three-digit stage number and one star digit, so Stars(3, 2)
		// gives "0013,0022,0030,…" and ends with ",1080".
		StringBuilder s = new StringBuilder();
		// There are always 108 entries, which is nine pages of twelve as the "x/9" page text and
		// List_Stage01 to List_Stage12 below show; stages past the given array get 0 stars.
		for (int i = 0; i < 108; i++)
			s.AppendFormat("{0}{1:000}{2}", i == 0 ? "" : ",", i + 1, i < stars.Length ? stars[i] : 0);
		return s.ToString();
	}

	/// <summary>Runs the steps in one host run; part k holds what step k printed.</summary>
	static string[] Steps(string data, string[] env, params string[] steps)
	{
		StringBuilder all = new StringBuilder();
		// After step k a "show #k" command is appended. The asserts expect it to print "show #k:
		// none", which then serves as the boundary between step outputs.
		for (int k = 0; k < steps.Length; k++) all.Append(steps[k]).Append(";show #").Append(k).Append(';');
		// All steps go through one Clean call, so the scene, the page and the saved values carry
		// over from step to step.
		string o = Play.Clean(all.ToString(), data, env);
		string[] parts = new string[steps.Length];
		int from = 0;
		for (int k = 0; k < steps.Length; k++)
		{
			// The search starts at the previous marker, so each marker is found in order. A
			// missing marker gives -1, and Substring then throws, which fails the test.
			int at = o.IndexOf("show #" + k + ": none", from);
			parts[k] = o.Substring(from, at - from);
			// Setting from to the marker itself, not past it, means every part after the first
			// begins with the previous step's "show #k: none" line.
			from = at;
		}
		return parts;
	}

	/// <summary>show commands for paths under the map panel.</summary>
	static string Shows(params string[] paths)
	{
		// Join puts the prefix on every path: Shows("Page", "Buttons/Prev") gives "show UI
		// Root/Map/UIPanel/Page;show UI Root/Map/UIPanel/Buttons/Prev".
		return "show " + Map + "/" + string.Join(";show " + Map + "/", paths);
	}

	/// <summary>
	/// Show, Active and Text only add the map prefix and hand on to the Play methods of the same
	/// names; Active also turns the result into an assertion.
	/// </summary>
	static string Show(string part, string path)
	{
		return Play.Show(part, Map + "/" + path);
	}

	static void Active(string part, string path, bool active)
	{
		Assert.Equal(active, Play.Active(part, Map + "/" + path));
	}

	static string Text(string part, string path)
	{
		return Play.Text(part, Map + "/" + path);
	}

	/// <summary>
	/// PlayStage 14 puts the play on page 1. Stars cover stages 1 to 13, so page 1 is full and page
	/// 2 holds two stars.
	/// </summary>
	[Fact]
	public void Job13_PagesStarsPagingAndGaugeBonus()
	{
		// Stages 1-14 played: page 1 all three stars, stage 13 two stars, stage 14 none yet.
		string data = Play.Saved("PlayStage", 14, "StarScore", Stars(3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 2));
		// Gauge paths are relative to the map panel, like everything passed to Shows.
		string g = "SubPanel/StarGauge/";
		// The six steps are: open, take the page 1 bonus, Next, swipe right, swipe left, Prev.
		// Each wait 1.5 lets the page slide finish before positions are read.
		string[] p = Steps(data, new string[0],
			Open + ";" + Shows("Page", "Page01/List_Stage12", "Page01/List_Stage12/Star/Star03", g + "Text", g + "Gauge", g + "GetGold") + ";prefs gold",
			"click " + Map + "/" + g + "GetGold;" + Shows(g + "GetGold") + ";prefs gold;prefs ObtainBonus",
			"click " + Map + "/Buttons/Next;wait 1.5;" + Shows("Page", "Page01", "Page02", g + "Text", "Page02/List_Stage01/Stage",
				"Page02/List_Stage01/Star/Star02", "Page02/List_Stage01/Star/Star03", "Page02/List_Stage02", "Page02/List_Stage02/Star", "Page02/List_Stage03"),
			"drag " + Map + "/Swipe 40 0;wait 1.5;" + Shows("Page", "Page01", g + "Text", g + "GetGold"),
			"drag " + Map + "/Swipe -40 0;wait 1.5;" + Shows("Page"),
			"click " + Map + "/Buttons/Prev;wait 1.5;" + Shows("Page", "Buttons/Prev"));

		Assert.Equal("1/9", Text(p[0], "Page"));
		Assert.Contains("stage_nbg_on", Show(p[0], "Page01/List_Stage12"));
		Active(p[0], "Page01/List_Stage12/Star/Star03", true);
		// 36 is 12 stages times 3 stars, all earned on page 1.
		Assert.Equal("( 36/36 )", Text(p[0], g + "Text"));
		Assert.Contains("fillAmount=1 ", Show(p[0], g + "Gauge"));
		Active(p[0], g + "GetGold", true);
		Assert.Equal("0", Play.Value(p[0], "prefs gold"));

		Active(p[1], g + "GetGold", false);
		// Taking the bonus adds 2 gold and turns the first ObtainBonus entry from "10" to "11";
		// the other pages' entries stay as they were.
		Assert.Equal("2", Play.Value(p[1], "prefs gold"));
		Assert.Equal("11,20,30,40,50,60,70,80,90", Play.Value(p[1], "prefs ObtainBonus"));

		Assert.Equal("2/9", Text(p[2], "Page"));
		// After Next, page 1 has moved to x = -4 and page 2 sits at the origin.
		Assert.Contains("position=(-4,0,0)", Show(p[2], "Page01"));
		Assert.Contains("position=(0,0,0)", Show(p[2], "Page02"));
		// Page 2 counts only stage 13's 2 stars out of 36.
		Assert.Equal("( 2/36 )", Text(p[2], g + "Text"));
		Assert.Equal("13", Text(p[2], "Page02/List_Stage01/Stage"));
		Active(p[2], "Page02/List_Stage01/Star/Star02", true);
		Active(p[2], "Page02/List_Stage01/Star/Star03", false);
		// Stage 14 is open (PlayStage 14) but has no stars, so its star group is hidden. Stage 15
		// is still locked.
		Assert.Contains("stage_nbg_on", Show(p[2], "Page02/List_Stage02"));
		Active(p[2], "Page02/List_Stage02/Star", false);
		Assert.Contains("stage_nbg_off", Show(p[2], "Page02/List_Stage03"));

		// A swipe right goes back to page 1, whose bonus is taken; a swipe left to page 2; Prev to page 1.
		Assert.Equal("1/9", Text(p[3], "Page"));
		// A positive x drag moves back a page, and the slide returns page 1 to the origin.
		Assert.Contains("position=(0,0,0)", Show(p[3], "Page01"));
		Assert.Equal("( 36/36 )", Text(p[3], g + "Text"));
		Active(p[3], g + "GetGold", false);
		Assert.Equal("2/9", Text(p[4], "Page"));
		Assert.Equal("1/9", Text(p[5], "Page"));
		Active(p[5], "Buttons/Prev", false);
	}

	[Fact]
	public void Job14_NewUserStartsStageOneNotStageTwo_BackReturns()
	{
		// Read after open, after Back and after Escape to tell which of the two cameras is active
		// and which scene state is current.
		const string Cam = "show UI Root/Map/Camera;show UI Root/Opening/Camera;state";
		// The steps are: open the map with new data, tap locked stage 2, close its popup, press
		// Back, enter from the plus menu's Play and leave with Escape, then FirstPlay.
		string[] p = Steps(Play.NewData(), new string[0],
			Open + ";" + Shows("Page", "Page01/List_Stage01", "Page01/List_Stage01/Stage", "Page01/List_Stage02", "Buttons/Next", "Buttons/Prev") + ";" + Cam,
			"click " + Map + "/Page01/List_Stage02;" + Shows("Popup/Window/CheckStage") + ";state",
			"click " + Map + "/Popup/Window/CheckStage/Close;" + Shows("Popup/Window/CheckStage"),
			"click " + Map + "/Buttons/Back;wait 0.5;" + Cam,
			"click UI Root/Opening/UIPanel/Button_Plus/Play;wait 0.5;key Escape;wait 0.5;" + Cam,
			FirstPlay + ";state;prefs PlayCount;prefs LastPlayPage");

		Assert.Equal("1/9", Text(p[0], "Page"));
		Assert.Contains("stage_nbg_on", Show(p[0], "Page01/List_Stage01"));
		Assert.Equal("1", Text(p[0], "Page01/List_Stage01/Stage"));
		Assert.Contains("stage_nbg_off", Show(p[0], "Page01/List_Stage02"));
		Active(p[0], "Buttons/Next", true);
		Active(p[0], "Buttons/Prev", false);
		Assert.Contains("active=True", Play.Show(p[0], "UI Root/Map/Camera"));
		Assert.Contains("active=False", Play.Show(p[0], "UI Root/Opening/Camera"));
		Assert.Equal("MAP", Play.Value(p[0], "state CSData.currScene"));

		Active(p[1], "Popup/Window/CheckStage", true);
		// Tapping a locked stage only opens CheckStage; the scene stays 03_opening.
		Assert.Equal("03_opening", Play.Value(p[1], "state scene"));
		Active(p[2], "Popup/Window/CheckStage", false);

		// Steps 3 and 4 must match: both Back and Escape leave the map for the opening camera and
		// the OPENING scene.
		for (int k = 3; k <= 4; k++)
		{
			Assert.Contains("active=False", Play.Show(p[k], "UI Root/Map/Camera"));
			Assert.Contains("active=True", Play.Show(p[k], "UI Root/Opening/Camera"));
			Assert.Equal("OPENING", Play.Value(p[k], "state CSData.currScene"));
		}

		Assert.Contains("Loaded scene 04_game", p[5]);
		Assert.Equal("04_game", Play.Value(p[5], "state scene"));
		// FirstPlay starts stage 1 in NORMAL mode, counts one play and records page 1.
		Assert.Equal("1", Play.Value(p[5], "state CSData.nextlevel"));
		Assert.Equal("NORMAL", Play.Value(p[5], "state CSData.gameMode"));
		Assert.Equal("1", Play.Value(p[5], "prefs PlayCount"));
		Assert.Equal("1", Play.Value(p[5], "prefs LastPlayPage"));

		// One heart and an ad ready: the ad gives three hearts and starts the stage.
		string o = Play.Clean(Open + ";click " + Map + "/Page01/List_Stage01;wait 1;state;prefs heart;prefs PlayCount", Play.Saved("heart", 1), "GAME_ADS", "finished");
		Assert.Equal("04_game", Play.Value(o, "state scene"));
		Assert.Equal("4", Play.Value(o, "prefs heart"));
		Assert.Equal("1", Play.Value(o, "prefs PlayCount"));
	}

	[Fact]
	public void PlayStageAtTwelveFillsPageTwo_BonusFlagPerPage_EndPages_StartRefillsHearts()
	{
		// PlayStage 24 (a multiple of 12): page 3 is the play page, yet stages 1-24 are open and
		// none of page 3. Pages 1 and 2 are full; page 2's bonus is taken ("21"), page 1's not.
		int[] full = new int[24];
		// Stars for stages 1 to 24 fill pages 1 and 2 with 36 each.
		for (int i = 0; i < 24; i++) full[i] = 3;
		string data = Play.Saved("PlayStage", 24, "LastPlayPage", 2, "StarScore", Stars(full),
			"ObtainBonus", "10,21,30,40,50,60,70,80,90", "heart", 1, "maxHeart", 7, "PlayCount", "107", "isFistGoogleLogin", 100);
		string g = "SubPanel/StarGauge/";
		// Each click starts with ";", so the strings can be joined, as eight of them are below.
		string next = ";click " + Map + "/Buttons/Next", prev = ";click " + Map + "/Buttons/Prev";
		// The Android platform value goes through the same env parameter that the ad tests use.
		string[] p = Steps(data, new[] { "GAME_PLATFORM", "Android" },
			Open + ";state;" + Shows("Page", "Page01", "Page02", "Page03", "Page02/List_Stage12", "Page02/List_Stage12/Stage",
				"Page03/List_Stage01", g + "Text", g + "GetGold", "Buttons/Next", "Buttons/Prev"),
			prev + ";wait 1.5;click " + Map + "/" + g + "GetGold;prefs gold;prefs ObtainBonus",
			next + next + next + next + next + next + next + next + ";wait 1.5;drag " + Map + "/Swipe -40 0;wait 1.5;" + Shows("Page", "Page09", "Buttons/Next", "Buttons/Prev"),
			prev + prev + prev + prev + prev + prev + prev + prev + ";wait 1.5;drag " + Map + "/Swipe 40 0;wait 1.5;" + Shows("Page", "Page01", "Buttons/Next", "Buttons/Prev"),
			next + ";wait 1.5;click " + Map + "/Page02/List_Stage03;wait 0.5;state;prefs PlayCount;prefs LastPlayPage;prefs heart");

		// playStagePage is 3 (24 / 12 + 1), while the page shown matches the saved LastPlayPage of
		// 2.
		Assert.Equal("3", Play.Value(p[0], "state CSData.playStagePage"));
		Assert.Equal("2/9", Text(p[0], "Page"));
		// Pages are laid out 1600 local units apart, with the shown page at 0.
		Assert.Contains("local=(-1600,0,0)", Show(p[0], "Page01"));
		Assert.Contains("local=(0,0,0)", Show(p[0], "Page02"));
		Assert.Contains("local=(1600,0,0)", Show(p[0], "Page03"));
		Assert.Contains("stage_nbg_on", Show(p[0], "Page02/List_Stage12"));
		Assert.Equal("24", Text(p[0], "Page02/List_Stage12/Stage"));
		Assert.Contains("stage_nbg_off", Show(p[0], "Page03/List_Stage01"));
		Assert.Equal("( 36/36 )", Text(p[0], g + "Text"));
		// GetGold stays hidden on page 2 because its ObtainBonus entry is already "21".
		Active(p[0], g + "GetGold", false);
		Active(p[0], "Buttons/Next", true);
		Active(p[0], "Buttons/Prev", true);

		Assert.Equal("2", Play.Value(p[1], "prefs gold"));
		// Only the first entry changes, "10" to "11"; page 2's "21" is kept. Gold goes from the
		// unsaved 0 to 2.
		Assert.Equal("11,21,30,40,50,60,70,80,90", Play.Value(p[1], "prefs ObtainBonus"));

		// Eight Next clicks from page 1 plus a left swipe still stop at 9/9, and eight Prev clicks
		// plus a right swipe stop at 1/9.
		Assert.Equal("9/9", Text(p[2], "Page"));
		Assert.Contains("position=(0,0,0)", Show(p[2], "Page09"));
		Active(p[2], "Buttons/Next", false);
		Active(p[2], "Buttons/Prev", true);
		Assert.Equal("1/9", Text(p[3], "Page"));
		Assert.Contains("position=(0,0,0)", Show(p[3], "Page01"));
		Active(p[3], "Buttons/Next", true);
		Active(p[3], "Buttons/Prev", false);

		// No ad can be shown: the hearts are refilled to the maximum; the 108th play is counted
		// (signed in to Google Play by the saved login).
		Assert.Contains("achievement YOUR_ACHIEVEMENT5_ID unlocked", p[4]);
		// Page 2's third slot is stage 12 + 3 = 15.
		Assert.Equal("15", Play.Value(p[4], "state CSData.nextlevel"));
		Assert.Equal("04_game", Play.Value(p[4], "state scene"));
		// The saved "107" plays becomes 108 with this start.
		Assert.Equal("108", Play.Value(p[4], "prefs PlayCount"));
		Assert.Equal("2", Play.Value(p[4], "prefs LastPlayPage"));
		// 7 is the saved maxHeart, up from the single saved heart.
		Assert.Equal("7", Play.Value(p[4], "prefs heart"));
	}
}
