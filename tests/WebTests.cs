// Jobs 11 and 27 through the host, with the web services stand-in started by each test on a free
// loopback port: the cross-promotion list, its taps, reward check and failures; the server time
// and the daily ad counters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using static Play;

public class WebTests : IDisposable
{
	const string Window = "UI Root/Opening/UIPanel/Popup/Window";
	const string Rows = Window + "/CrossShockList/Vertical/Scroll View/UIWrap Content";

	private readonly string dir = Play.NewData();
	private readonly Servers.Server server;

	public WebTests()
	{
		server = Servers.Program.Start(Play.FreePort(), dir);
	}

	public void Dispose()
	{
		server.Dispose();
		Directory.Delete(dir, true);
	}

	private string Host(string commands, string data, params string[] env)
	{
		List<string> all = new List<string>(env) { "WWW_HOST", server.Url };
		return Play.Clean(commands, data, all.ToArray());
	}

	private static void Icon(string file, int width, int height)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, new UnityEngine.Texture2D(width, height).EncodeToPNG());
	}

	// The width and height in a PNG's header.
	private static string Size(string file)
	{
		byte[] b = File.ReadAllBytes(file);
		return ((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19]) + "x" + ((b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
	}

	[Fact]
	public void CrossPromotionListShowsTheServersEntriesOpensTheTappedOneAndRewardsOnce()
	{
		File.WriteAllText(Path.Combine(dir, "crossshock.txt"),
			"Jelly Run&KEY1&one.png&Run through jelly&2&http://store.test/one\nSky Hop&KEY2&two.png&Hop over clouds&2&http://store.test/two\n");
		Icon(Path.Combine(dir, "icons", "one.png"), 64, 64);
		Icon(Path.Combine(dir, "icons", "two.png"), 32, 48);
		string data = Play.NewData();
		File.WriteAllText(Path.Combine(data, "device-id.txt"), "device1");

		string output = Host("wait 18;click UI Root/Opening/UIPanel/Buttons/Event;frames 3;"
			+ "show " + Rows + "/02/TitleText;show " + Rows + "/02/DetailText;show " + Rows + "/02/AppKey;show " + Rows + "/02/Item;"
			+ "show " + Rows + "/01/TitleText;show " + Rows + "/01/DetailText;show " + Rows + "/01/Item;"
			+ "click " + Rows + "/01/Button;wait 1;click " + Window + "/CrossShockList/OK;frames 3;tree " + Window + "/CrossShockList", data);
		// The top row is the first entry; the icons were saved beside the save and shown.
		Assert.Contains("text=\"Jelly Run\"", Play.Show(output, Rows + "/02/TitleText"));
		Assert.Contains("text=\"Run through jelly\"", Play.Show(output, Rows + "/02/DetailText"));
		Assert.Contains("text=\"KEY1\"", Play.Show(output, Rows + "/02/AppKey"));
		Assert.Contains("text=\"Sky Hop\"", Play.Show(output, Rows + "/01/TitleText"));
		Assert.Contains("text=\"Hop over clouds\"", Play.Show(output, Rows + "/01/DetailText"));
		Assert.Contains("mainTexture=<", Play.Show(output, Rows + "/02/Item"));
		Assert.Contains("mainTexture=<", Play.Show(output, Rows + "/01/Item"));
		Assert.Equal("64x64", Size(Path.Combine(data, "one.png")));
		Assert.Equal("32x48", Size(Path.Combine(data, "two.png")));
		// The tap opens the address the server gave for that entry; OK hides and empties the list.
		Assert.Contains("[LOG] OpenURL http://store.test/two", output);
		Assert.DoesNotContain("OpenURL http://store.test/one", output);
		Assert.Contains("tree CrossShockList (inactive)", output);
		Assert.DoesNotContain("tree         01", output.Substring(output.LastIndexOf("tree CrossShockList")));

		// The tapped app starts on this device; back in the game, the reward check pays 2 gold once.
		using (HttpClient client = new HttpClient())
		{
			client.PostAsync(server.Url + "/Client/GameStart.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { { "UserKey", "device1" }, { "AppKey", "KEY2" } })).Result.Dispose();
		}
		output = Host("wait 18;prefs gold;pause;resume;frames 3;prefs gold;show UI Root/Opening/UIPanel/Top 1/goldBack/gold;pause;resume;frames 3;prefs gold", data);
		string[] gold = Regex.Matches(output, "^prefs gold=(\\d+)", RegexOptions.Multiline)
			.Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(new[] { "0", "2", "2" }, gold);
		Assert.Contains("text=\"2\"", Play.Show(output, "UI Root/Opening/UIPanel/Top 1/goldBack/gold"));
	}

	[Fact]
	public void EmptyListOrStoppedServerShowsTheErrorWindow()
	{
		string commands = "wait 18;click UI Root/Opening/UIPanel/Buttons/Event;frames 2;show " + Window + "/Error;show " + Window + "/Error/Text;show " + Window + "/CrossShockList";
		// The server answers with no entries (no crossshock.txt).
		string empty = Host(commands + ";click " + Window + "/Error/OK;frames 2;show " + Window + "/Error", Play.NewData());
		Assert.True(Active(empty.Substring(0, empty.LastIndexOf("show " + Window + "/Error:")), Window + "/Error"));
		Assert.Contains("text=\"Loading Fail\"", Play.Show(empty, Window + "/Error/Text"));
		Assert.False(Active(empty, Window + "/CrossShockList"));
		Assert.False(Active(empty, Window + "/Error"));

		// The server is stopped: every request fails.
		File.WriteAllText(Path.Combine(dir, "crossshock.txt"), "Jelly Run&KEY1&one.png&Run through jelly&2&http://store.test/one\n");
		string url = server.Url;
		server.Dispose();
		string down = Play.Clean(commands, Play.NewData(), "WWW_HOST", url);
		Assert.True(Active(down, Window + "/Error"));
		Assert.Contains("text=\"Loading Fail\"", Play.Show(down, Window + "/Error/Text"));
		Assert.False(Active(down, Window + "/CrossShockList"));
		Assert.Contains("[LOG] [Error]Connection refused", down);
	}

	[Fact]
	public void ServerTimeBecomesCurrTimeAndANewDayResetsTheAdCounters()
	{
		string data = Play.NewData();
		File.WriteAllText(Path.Combine(dir, "time.txt"), "2024-02-28T23:59:50");
		// An ad watched from the opening counts; a later check on the same day keeps the count.
		string first = Host("wait 18;state;click UI Root/Opening/UIPanel/Buttons/Earn;wait 1;prefs ADCount;prefs ADCountMain;wait 11;prefs ADCount;prefs ADCountMain", data, "GAME_ADS", "finished");
		Assert.Equal("2024-02-28 23:59:50", Play.Value(first, "state TimeServerController.currTime"));
		Assert.Equal(new[] { "1", "1", "1", "1" }, Regex.Matches(first, "^prefs ADCount(?:Main)?=(\\d+)", RegexOptions.Multiline)
			.Select(m => m.Groups[1].Value).ToArray());

		File.WriteAllText(Path.Combine(dir, "time.txt"), "2024-02-29T00:00:05");
		string next = Host("wait 1;state;prefs ADCount;prefs ADCountMain;prefs ADCountMap", data);
		Assert.Equal("2024-02-29 00:00:05", Play.Value(next, "state TimeServerController.currTime"));
		Assert.Equal("0", Play.Value(next, "prefs ADCount"));
		Assert.Equal("0", Play.Value(next, "prefs ADCountMain"));
		Assert.Equal("0", Play.Value(next, "prefs ADCountMap"));
	}
}
