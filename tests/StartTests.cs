// Jobs 1 to 3: the logo, the title's loading page, and the saved progress, through the host.
using System.Text.RegularExpressions;
using Xunit;

public class StartTests
{
	/// <summary>
	/// The script waits 4 seconds, reads logo_4, prints the state, waits 3 more seconds and prints
	/// the state again, so each state line is a snapshot at about 4 and 7 seconds.
	/// </summary>
	[Fact]
	public void LogoPlaysItsSequenceAndLoadsTheTitleAfterAboutSixSeconds()
	{
		string output = Play.Clean("wait 4;show UI Root/Panel_Logo_DravaLix/logo_4;state;wait 3;state");
		Assert.Contains("UISprite", Play.Show(output, "UI Root/Panel_Logo_DravaLix/logo_4"));
		// The pattern accepts 0.1 through 0.9x or 1, so it requires the logo fill to be at least a
		// tenth of the way along by the 4-second mark.
		Assert.Matches("fillAmount=(0\\.[1-9]|1)", Play.Show(output, "UI Root/Panel_Logo_DravaLix/logo_4"));
		// Multiline lets ^ anchor at each output line, so the first match comes from the first
		// state command and the second match from the later one.
		MatchCollection scenes = Regex.Matches(output, "^state scene=(\\S+)", RegexOptions.Multiline);
		Assert.Equal("01_logo", scenes[0].Groups[1].Value);
		Assert.Equal("02_title", scenes[1].Groups[1].Value);
		Assert.Contains("[LOG] Loaded scene 02_title", output);
	}

	[Fact]
	public void TitleCountsUpAndLoadsTheOpening()
	{
		string output = Play.Clean("wait 10;show UI Root/Panel/Percent;state;wait 6;state");
		Assert.Matches("text=\"\\d+%\"", Play.Show(output, "UI Root/Panel/Percent"));
		Assert.Contains("state CSData.currScene=TITLE", output);
		// Index 1 is the state printed after 16 seconds in total, once the title has handed over
		// to the opening.
		Assert.Equal("03_opening", Regex.Matches(output, "^state scene=(\\S+)", RegexOptions.Multiline)[1].Groups[1].Value);
		Assert.Equal("OPENING", Regex.Matches(output, "^state CSData.currScene=(\\S+)", RegexOptions.Multiline)[1].Groups[1].Value);
	}

	[Fact]
	public void FirstLaunchSeedsTheSaveAndASecondStartKeepsIt()
	{
		// A new data directory means the first run sees no saved progress and has to seed it.
		string data = Play.NewData();
		string first = Play.Clean("wait 1;prefs", data);
		Assert.Equal("200", Play.Value(first, "prefs coin"));
		Assert.Equal("5", Play.Value(first, "prefs heart"));
		Assert.Equal("5", Play.Value(first, "prefs maxHeart"));
		string[] stars = Play.Value(first, "prefs StarScore").Split(',');
		Assert.Equal(108, stars.Length);
		Assert.Equal("0010", stars[0]);
		Assert.Equal("1080", stars[107]);
		Assert.Equal("10,20,30,40,50,60,70,80,90", Play.Value(first, "prefs ObtainBonus"));
		// The seeded coin value must not appear in prefs.json as the literal text "i:200".
		Assert.DoesNotContain("\"i:200\"", System.IO.File.ReadAllText(System.IO.Path.Combine(data, "prefs.json")));
		// This run reuses the same data directory, opens the store from the heart plus button and
		// confirms the purchase of Item01 before the next start.
		Play.Clean("wait 15;click UI Root/Opening/UIPanel/Top 1/heartBack/plus;click UI Root/Store/UIPanel/StorePanel/Content 2/Item01/Button;click UI Root/Store/UIPanel/StorePanel/Popup/Window/Purchase/OK", data);
		string second = Play.Clean("wait 1;prefs", data);
		// An unchanged StarScore shows the second start kept the saved value and did not seed
		// again, while the heart count of 6 (one above the seeded 5) and a coin value other than
		// 200 show the purchase was kept.
		Assert.Equal(Play.Value(first, "prefs StarScore"), Play.Value(second, "prefs StarScore"));
		Assert.Equal("100", Play.Value(second, "prefs isFirstGame"));
		Assert.Equal("6", Play.Value(second, "prefs heart"));
		Assert.NotEqual("200", Play.Value(second, "prefs coin"));
	}
}
