// Jobs 20 to 26: the custom maps of 07_map_editor (store, preview, shared play, rating, editor, test
// play, upload), through the host with the map server stand-in running in-process, and the rules
// beneath them (map and user names, the coin count, what counts as a changed layout, the list rows,
// the uploaded block string).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;
using static Play;

/// <summary>
/// Each test fills maps, likes, ratings and scores, then calls Start to write them into a new store
/// file and launch the in-process server. It drives the game through Run and checks the printed
/// output and the store file. xUnit builds a new instance for every test, so the folder and the
/// server are never shared between tests.
/// </summary>
public class EditorTests : IDisposable
{
	/// <summary>
	/// Every path ends in a slash so that a child name can be appended, as in Rows + "03/MapName".
	/// </summary>
	const string Rows = "UI Root/MapStorePanel/Vertical/Scroll View/UIWrap Content/";
	const string Sort = "UI Root/MapStorePanel/Buttons/";
	const string Preview = "UI Root/MapStorePanel/Vertical/Preview/";
	const string Grid = "UI Root/MapEditorPanel/SideMenu/ScrollView/Grid/";
	const string Menu = "UI Root/MapEditorPanel/SideMenu/MenuView/";
	const string Popup = "UI Root/Popup/";
	const string Result = "UI Root_Result/Popup/ResultWindow/";
	/// <summary>
	/// This is a pointer position off the editor grid. Cells span x from X(0) = -8.75 to X(23) =
	/// 8.5 and y from Y(0) = -4.5 to Y(15) = 6.75, so (20, 20) touches no cell.
	/// </summary>
	const string Away = "mouse 20 20";

	/// <summary>
	/// A fresh temporary folder per test holds store.json, which the server updates and Stored
	/// reads back; Dispose removes it.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Entries reach the server only if they are added before Start, which writes them to the store
	/// file once.
	/// </summary>
	readonly List<JsonObject> maps = new List<JsonObject>();
	readonly JsonArray likes = new JsonArray(), ratings = new JsonArray(), scores = new JsonArray();
	Servers.Server server;

	/// <summary>
	/// The server, if Start ran, is disposed before its folder is deleted.
	/// </summary>
	public void Dispose()
	{
		if (server != null) server.Dispose();
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	/// <summary>
	/// Invariant culture keeps the decimal point a dot in commands, so X(1) gives "-8" and X(2)
	/// gives "-7.25" on any machine.
	/// </summary>
	static string F(float v)
	{
		return v.ToString(CultureInfo.InvariantCulture);
	}

	// The world position of editor cell (i, j), as MapEditorStageController lays them out.
	static float X(int i) { return -8.75f + 0.75f * i; }
	/// <summary>
	/// Rows are 0.75 apart starting at -4.5: Y(1) = -3.75, Y(3) = -2.25 and Y(15) = 6.75.
	/// </summary>
	static float Y(int j) { return -4.5f + 0.75f * j; }

	/// <summary>
	/// This moves the pointer onto a cell's position; for example, Cell(2, 1) gives "mouse -7.25
	/// -3.75".
	/// </summary>
	static string Cell(int i, int j)
	{
		return "mouse " + F(X(i)) + " " + F(Y(j));
	}

	/// <summary>Picks a palette entry with the pointer away from the grid, then passes over the cells.</summary>
	static string Paint(string entry, params int[] cells)
	{
		string s = Away + ";click " + Grid + entry;
		// Cells come as (i, j) pairs, and a trailing odd value is ignored. Paint("BlockN", 0, 0,
		// 1, 0) yields the palette click, then "mouse -8.75 -4.5" and "mouse -8 -4.5".
		for (int k = 0; k + 1 < cells.Length; k += 2) s += ";" + Cell(cells[k], cells[k + 1]);
		// Ending off the grid leaves no cell under the pointer for the commands that follow.
		return s + ";" + Away;
	}

	// A map on the server: the player at cell p, the goal at cell g, and typed cells.
	JsonObject Map(string name, string creator, string date, int plays, int[] p, int[] g, params object[] cells)
	{
		// Twenty-four columns of 16 cells make 384 entries, each "-" until it is set.
		string[] block = Enumerable.Repeat("-", 384).ToArray();
		// Arguments come as (i, j, type) triples, and a cell's index is i * 16 + j, so the grid is
		// stored column by column: (2, 2) is entry 34 and (23, 15) is entry 383. The casts need
		// int and string values in those places.
		for (int k = 0; k + 2 < cells.Length; k += 3) block[(int)cells[k] * 16 + (int)cells[k + 1]] = (string)cells[k + 2];
		// Ids follow the order of adding, zero-padded to six digits, so the first map is "000001".
		// The player and goal are stored as world positions with z 0.
		JsonObject map = new JsonObject
		{
			["mapid"] = (maps.Count + 1).ToString("000000"), ["mapname"] = name, ["creator"] = creator, ["userid"] = "u", ["date"] = date,
			["playcount"] = plays, ["player"] = new JsonArray(X(p[0]), Y(p[1]), 0f), ["goal"] = new JsonArray(X(g[0]), Y(g[1]), 0f),
			["block"] = new JsonArray(block.Select(b => (JsonNode)b).ToArray())
		};
		maps.Add(map);
		return map;
	}

	/// <summary>
	/// This builds one entry of the likes, ratings or scores lists: the map id, the user and the
	/// value.
	/// </summary>
	static JsonObject Mark(string mapId, string user, int value)
	{
		return new JsonObject { ["mapid"] = mapId, ["userid"] = user, ["value"] = value };
	}

	// The hero starts at (0,1) on a floor and bounces through a coin at (0,2) into the goal at (0,4).
	JsonObject Tower(string name = "Tower")
	{
		// The floor is at (0, 0) and (1, 0), and the map starts with 5 plays.
		return Map(name, "anna", "2024-01-01 10:00:00", 5, new[] { 0, 1 }, new[] { 0, 4 }, 0, 0, "BlockN", 1, 0, "BlockN", 0, 2, "Coin");
	}

	// The hero starts above spikes and dies on every landing; steered right, on the spikes beside.
	JsonObject Spikes()
	{
		// Spikes starts with 9 plays; the shared-play test leaves it at 11.
		return Map("Spikes", "bob", "2024-01-02 10:00:00", 9, new[] { 0, 3 }, new[] { 5, 8 }, 0, 0, "BlockUT", 1, 0, "BlockN", 2, 1, "BlockLT", 2, 2, "BlockLT", 2, 3, "BlockLT", 2, 4, "BlockLT");
	}

	/// <summary>
	/// The maps list and the like, rating and score arrays go in as built, while favorates and
	/// clicks start empty. The store is written before the server starts on a free port.
	/// </summary>
	string Start()
	{
		Directory.CreateDirectory(dir);
		JsonObject store = new JsonObject
		{
			["maps"] = new JsonArray(maps.Select(m => (JsonNode)m).ToArray()), ["likes"] = likes, ["ratings"] = ratings,
			["scores"] = scores, ["favorates"] = new JsonArray(), ["clicks"] = new JsonArray()
		};
		File.WriteAllText(Path.Combine(dir, "store.json"), store.ToJsonString());
		server = Servers.Program.Start(Play.FreePort(), dir);
		return server.Url;
	}

	/// <summary>
	/// The file is read anew on each call, so a test sees whatever the server has written by then.
	/// </summary>
	JsonElement Stored()
	{
		return JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "store.json"))).RootElement;
	}

	/// <summary>
	/// Start must run first, since server.Url is read here. Without a data folder, a new one is
	/// made with Play.NewData, and the server's address goes in as WWW_HOST.
	/// </summary>
	string Run(string commands, string data = null)
	{
		return Play.Clean(commands, data ?? Play.NewData(), "WWW_HOST", server.Url);
	}

	// The value of the last "KEY=value" line.
	static string Last(string output, string key)
	{
		// This throws if no line has the key, and TrimEnd drops the carriage return of CRLF
		// output. For the line "prefs Favorate= ,123" and the key "prefs Favorate" it gives "
		// ,123".
		return output.Split('\n').Last(l => l.StartsWith(key + "=")).Substring(key.Length + 1).TrimEnd('\r');
	}

	[Fact]
	public void StoreListsTheServerMapsInEverySortAndByKeywordAndFavourite()
	{
		// Apple has the most plays and the oldest date. Berry has the newest date and the creator
		// name that comes first alphabetically, and Cherry's creator is bob. They get ids 000001
		// to 000003.
		Map("Apple", "carl", "2024-01-01 10:00:00", 50, new[] { 0, 1 }, new[] { 3, 1 });
		Map("Berry", "anna", "2024-01-03 10:00:00", 1, new[] { 0, 1 }, new[] { 3, 1 });
		Map("Cherry", "bob", "2024-01-02 10:00:00", 7, new[] { 0, 1 }, new[] { 3, 1 });
		// Cherry gets the only like and two ratings of 2, while Apple gets a single rating of 5.
		likes.Add(Mark("000003", "x", 1));
		ratings.Add(Mark("000001", "x", 5));
		ratings.Add(Mark("000003", "x", 2));
		ratings.Add(Mark("000003", "y", 2));
		Start();
		// Row 03, the last of three rows, shows the first map of the current order, which in the
		// starting order by newest is Berry.
		string top = "show " + Rows + "03/MapName";
		string output = Run(ToStore + ";" + top + ";show " + Rows + "01/MapName"
			+ ";click " + Sort + "Rating;wait 1;" + top + ";click " + Sort + "RatingCount;wait 1;" + top
			+ ";click " + Sort + "PlayCount;wait 1;" + top + ";click " + Sort + "Creator;wait 1;" + top
			+ ";click " + Sort + "Like;wait 1;" + top + ";click " + Sort + "New;wait 1;" + top
			+ ";click " + Rows + "01/FavorateStar;prefs Favorate;click " + Sort + "Favorate;wait 1;tree " + Rows
			+ ";click " + Sort + "Search;type " + Popup + "InputString/StringInputField bob;click " + Popup + "InputString/OK;wait 1;tree " + Rows + ";show " + Rows + "01/MapName"
			+ ";click " + Sort + "Back;wait 1;state");
		// Every show of a MapName prints a UILabel line, and this takes the text between its
		// quotes.
		string[] tops = output.Split('\n').Where(l => l.StartsWith("  UILabel")).Select(l => l.Substring(l.IndexOf("text=\"") + 6).Split('"')[0]).ToArray();
		// Traced: newest first gives Berry, and row 01 is the oldest, Apple. Rating picks Apple's
		// 5, RatingCount picks Cherry's two ratings and PlayCount picks Apple's 50. Creator picks
		// Berry, Like picks Cherry and New gives Berry again. The search for bob leaves Cherry in
		// row 01.
		Assert.Equal(new[] { "Berry", "Apple", "Apple", "Cherry", "Apple", "Berry", "Cherry", "Berry", "Cherry" }, tops);
		// The star on row 01 marks Apple, so its id is appended to the stored list.
		Assert.Equal(" ,000001", Play.Value(output, "prefs Favorate"));
		// The first tree after the split is the favourite list and the second is the search
		// result; neither has a second row.
		string[] trees = output.Split("tree UIWrap Content").Skip(1).ToArray();
		Assert.Contains("tree   01", trees[0]);
		Assert.DoesNotContain("tree   02", trees[0]);
		Assert.DoesNotContain("tree   02", trees[1]);
		// Back leaves the store for the opening scene.
		Assert.Equal("03_opening", Play.Value(output, "state scene"));
	}

	[Fact]
	public void PreviewShowsTheMapsBlocksNamesCountsAndMyStarsAndMarksAFavourite()
	{
		// Its id, 12, begins the id of a favourite not listed, 123.
		Map("Bridge", "dora", "2024-01-01 10:00:00", 1234, new[] { 2, 3 }, new[] { 20, 5 }, 4, 0, "BlockF", 5, 0, "Block2J", 6, 1, "BlockRJ", 7, 2, "Coin")["mapid"] = "12";
		likes.Add(Mark("12", "x", 1));
		// A score of 2 from user "me", the device id set below, makes two stars show in the
		// preview.
		scores.Add(Mark("12", "me", 2));
		Start();
		// The saved favourites list holds only 123.
		string data = Play.Saved("Favorate", " ,123");
		File.WriteAllText(Path.Combine(data, "device-id.txt"), "me");
		string output = Run(ToStore + ";click " + Rows + "01;wait 1;show " + Preview + "MapName;show " + Preview + "Creator;show " + Preview + "PlayCount/Count;show " + Preview + "LikeCount/Count;show Stage/Block0400/BlockF;show Stage/Block0500/Block2J;show Stage/Block0601/BlockRJ"
			+ ";show Stage/Block0702/Coin;show Stage/Block0702/BlockN;show Stage/PlayerSprite;show Stage/Goal;tree " + Preview + "Star"
			+ ";click " + Rows + "01/FavorateStar;prefs Favorate;show " + Rows + "01/FavorateStar/Star;click " + Rows + "01/FavorateStar;prefs Favorate;click " + Sort + "Favorate;wait 1;tree " + Rows, data);
		Assert.Equal("Bridge", Text(output, Preview + "MapName"));
		Assert.Equal("by dora", Text(output, Preview + "Creator"));
		// A play count of 1234 is shown with a thousands separator.
		Assert.Equal("1,234", Text(output, Preview + "PlayCount/Count"));
		Assert.Equal("1", Text(output, Preview + "LikeCount/Count"));
		foreach (string block in new[] { "Block0400/BlockF", "Block0500/Block2J", "Block0601/BlockRJ", "Block0702/Coin" }) Assert.True(Active(output, "Stage/" + block), block);
		// A coin cell shows its Coin child and keeps BlockN inactive.
		Assert.False(Active(output, "Stage/Block0702/BlockN"));
		// Player cell (2, 3) is at X(2) = -7.25, Y(3) = -2.25, and goal cell (20, 5) is at 6.25,
		// -0.75.
		Assert.Contains("local=(-7.25,-2.25,0)", Play.Show(output, "Stage/PlayerSprite"));
		Assert.Contains("local=(6.25,-0.75,0)", Play.Show(output, "Stage/Goal"));
		Assert.Matches("tree   Star01\r?\n", output);
		Assert.Matches("tree   Star02\r?\n", output);
		Assert.Contains("tree   Star03 (inactive)", output);
		// Adding 12 leaves 123 alone: the list grows to " ,123,12".
		Assert.Equal(" ,123,12", Play.Value(output, "prefs Favorate"));
		Assert.Contains("alpha=1 ", Play.Show(output, Rows + "01/FavorateStar/Star"));
		// The second click removes only 12, and the favourite sort then lists no row, since 123 is
		// not a map on the server.
		Assert.Equal(" ,123", Last(output, "prefs Favorate"));
		Assert.DoesNotContain("tree   01", output.Split("tree UIWrap Content")[1]);
	}

	[Fact]
	public void SharedPlaySpendsHeartsOnDeathsAndEndsInTheResultWindowWithLikeAndReplay()
	{
		Tower();
		Spikes();
		Start();
		// First, row 02 (Spikes) is played with Horizontal held right for five seconds until Game
		// Over. The Replay button is then clicked and the play is left through the Exit popup.
		// After that, Tower is cleared from row 01 and liked, and its preview is reopened.
		string output = Run(ToStore + ";click " + Rows + "02;click " + Preview + "Play;wait 0.5;state;prefs heart;show UI Root_Top/Panel/StageTitle/MapName;axis Horizontal 1;wait 5"
			+ ";axis Horizontal 0;prefs heart;state;show " + Result + "ResultTitle;show " + Result + "Buttons/ReplayButton/Background;click " + Result + "Buttons/ReplayButton;wait 0.2;show " + Result
			+ ";click UI Root/BackButton;show " + Popup + "Exit;state;click " + Popup + "Exit/Button/ExitButton;wait 1;prefs heart;state"
			+ ";click " + Rows + "01;click " + Preview + "Play;wait 6;show " + Result + "ResultTitle;tree " + Result + "Stars;show " + Result + "MapNameLabel"
			+ ";click " + Result + "Buttons/LikeButton;wait 1;show " + Popup + "Info;click " + Popup + "Info/OK;wait 1;state"
			+ ";click " + Rows + "01;wait 1;show " + Preview + "LikeCount/Count;show " + Preview + "PlayCount/Count;tree " + Preview + "Star");
		// These are the three heart readings: after the start, after the five seconds and after
		// leaving.
		string[] hearts = output.Split('\n').Where(l => l.StartsWith("prefs heart=")).Select(l => l.Substring(12).Trim()).ToArray();
		Assert.InRange(int.Parse(hearts[0]), 1, 4);
		Assert.Equal("0", hearts[1]);
		// Each death, on the spikes below or beside, is counted once.
		Assert.Equal("5", Play.Value(output.Split("\nstate scene=")[2], "state CSData.dieCountOnStage"));
		// Leaving with no heart left refills them; the half second before the store comes back may
		// cost one more.
		Assert.InRange(int.Parse(hearts[2]), 4, 5);
		Assert.Contains("state CSData.currScene=MAP_SHARE", output);
		Assert.Equal("Spikes", Text(output, "UI Root_Top/Panel/StageTitle/MapName"));
		Assert.Contains("text=\"Game Over\"", output);
		Assert.Contains("spriteName=\"button_replay3\"", Play.Show(output, Result + "Buttons/ReplayButton/Background"));
		Assert.True(Active(output, Popup + "Exit"));
		// While the Exit popup is open, the time scale reads 0.
		Assert.Matches("state time=[0-9.]+ timeScale=0\r?\n", output);
		Assert.Equal("Game Clear !", Text(output, Result + "ResultTitle"));
		// Clearing Tower shows three stars, and that 3 is the score checked in the store below.
		Assert.Matches("tree   Star03\r?\n", output);
		Assert.Equal("Tower", Text(output, Result + "MapNameLabel"));
		Assert.True(Active(output, Popup + "Info"));
		Assert.Equal("1", Text(output, Preview + "LikeCount/Count"));
		// The count of 6 is Tower's 5 plays plus this one.
		Assert.Equal("6", Text(output, Preview + "PlayCount/Count"));
		JsonElement stored = Stored();
		// Spikes, second in the list, goes from 9 plays to 11 during this run.
		Assert.Equal(11, stored.GetProperty("maps")[1].GetProperty("playcount").GetInt32());
		Assert.Equal(3, stored.GetProperty("scores")[0].GetProperty("value").GetInt32());
		// The like went to Tower, id 000001.
		Assert.Equal("000001", stored.GetProperty("likes")[0].GetProperty("mapid").GetString());
		Assert.Equal("MAP_STORE", Last(output, "state CSData.currScene"));
	}

	[Fact]
	public void StoreAdStartsTheSharedPlayAndAReplayAdSkippedLeadsBackToTheStore()
	{
		Tower();
		Spikes();
		Start();
		// One heart left: Play shows the ad; finished, it gives 3 hearts and starts the play.
		string output = Play.Clean(ToStore + ";click " + Rows + "01;click " + Preview + "Play;wait 0.5;state;prefs heart;show UI Root/MapStorePanel;wait 3;show " + Result + "ResultTitle",
			Play.Saved("heart", 1), "WWW_HOST", server.Url, "GAME_ADS", "finished");
		Assert.Contains("rewardedVideoZone: Finished", output);
		Assert.Equal("MAP_SHARE", Play.Value(output, "state CSData.currScene"));
		// One heart plus the 3 from the ad makes 4.
		Assert.Equal("4", Play.Value(output, "prefs heart"));
		Assert.False(Active(output, "UI Root/MapStorePanel"));
		Assert.Equal("Game Clear !", Text(output, Result + "ResultTitle"));
		// No heart left: the result window's Replay shows the ad; skipped, it leads back to the store.
		output = Play.Clean(ToStore + ";click " + Rows + "02;click " + Preview + "Play;wait 6;click " + Result + "Buttons/ReplayButton;wait 1;state;show UI Root/MapStorePanel",
			null, "WWW_HOST", server.Url, "GAME_ADS", "skipped");
		Assert.Contains("rewardedVideoZone: Skipped", output);
		Assert.Equal("MAP_STORE", Play.Value(output, "state CSData.currScene"));
		Assert.True(Active(output, "UI Root/MapStorePanel"));
	}

	[Fact]
	public void RatingIsSentWithTheUserNameThenBackToTheStoreAndALaterOneReplacesIt()
	{
		Tower();
		Start();
		// This opens the preview of row 01 and the rating window, then clicks a star whose number
		// the caller appends, as in rate + "3".
		string rate = ";click " + Rows + "01;click " + Preview + "Rate;click " + Popup + "RatingWindow/Stars/Star";
		string field = ";type " + Popup + "InputUserName/UserNameInputField";
		string ok = ";click " + Popup + "InputUserName/OK;show " + Popup + "InputUserName";
		// Only letters, digits, spaces, dashes and underscores pass; a refused name is not kept: after
		// Cancel the next rating asks again.
		string output = Run(ToStore + rate + "1;click " + Popup + "RatingWindow/OK" + field + ok + field + " a.b" + ok + field + " caf\u00e9" + ok + field + " x<y" + ok
			+ field + " Tab\tName" + ok + ";click " + Popup + "InputUserName/Cancel;wait 1" + rate + "3;click " + Popup + "RatingWindow/OK;show " + Popup + "InputUserName"
			+ field + " Joe Doe-2_b" + ok + ";wait 1;show UI Root/MapStorePanel;state" + rate + "5;click " + Popup + "RatingWindow/OK;wait 1;show " + Popup + "RatingWindow"
			+ ";click " + Rows + "01;click " + Preview + "Rate;click " + Popup + "RatingWindow/Cancel;wait 1;show " + Popup + "RatingWindow;show UI Root/MapStorePanel");
		// There are seven showings. Five follow the refused names: the empty one, a.b, café, x<y
		// and the one with a tab. The sixth comes when the second rating asks again, and the
		// seventh after the accepted name. That café is refused shows that é does not count as a
		// letter here.
		string[] shown = output.Split('\n').Where(l => l.StartsWith("show " + Popup + "InputUserName:")).ToArray();
		Assert.Equal(7, shown.Length);
		Assert.All(shown.Take(6), l => Assert.Contains("active=True", l));
		Assert.Contains("active=False", shown[6]);
		Assert.True(Active(output, "UI Root/MapStorePanel"));
		Assert.False(Active(output, Popup + "RatingWindow"));
		Assert.Equal("MAP_STORE", Last(output, "state CSData.currScene"));
		// The store's Rate button edits the rating: 5 replaces 3.
		JsonElement rating = Stored().GetProperty("ratings").EnumerateArray().Single();
		// A single rating entry means the 5 overwrote the 3 for the same map and user rather than
		// adding a second entry.
		Assert.Equal(5, rating.GetProperty("value").GetInt32());
		// The name given at the second rating is sent with the later rating too, without being
		// asked for again.
		Assert.Equal("Joe Doe-2_b", rating.GetProperty("username").GetString());
	}

	[Fact]
	public void EditorPaintsWithThePaletteErasesAndOffersTheDraftAgain()
	{
		Start();
		// The steps, in order: three floor cells are painted, LJ's sub-palette is opened and a
		// cell is tried beneath its cover, and the RJ and DT variants are placed. The T entry is
		// opened and closed, then spikes, blood, a coin (with LJ open), the player and the goal
		// are painted. One cell is erased, the editor is left, and the draft is loaded from a
		// second Create.
		string output = Run(ToStore + ";click " + Sort + "Create;show " + Popup + "LoadMap" + ";" + Paint("BlockN", 0, 0, 1, 0, 2, 0)
			+ ";" + Away + ";click " + Grid + "BlockLJ;show Stage/Collider;" + Cell(7, 0) + ";show Stage/Block0700/BlockN;" + Away + ";click " + Grid + "BlockLJ/BlockLJSub/BlockRJ;show " + Grid + "BlockLJ/Image;show Stage/Collider;" + Cell(3, 0)
			+ ";" + Away + ";click " + Grid + "BlockT;click " + Grid + "BlockT/BlockTSub/BlockDT;" + Cell(4, 0)
			+ ";" + Away + ";click " + Grid + "BlockT;show " + Grid + "BlockT/BlockTSub;click " + Grid + "BlockT;show " + Grid + "BlockT/BlockTSub;show Stage/Collider"
			+ ";" + Paint("BlockSPB", 5, 0) + ";" + Paint("BloodA", 6, 2) + ";click " + Grid + "BlockLJ;" + Paint("Coin", 2, 2) + ";show " + Menu + "TestPlay"
			+ ";" + Paint("Player", 0, 1) + ";" + Paint("Goal", 5, 3) + ";click " + Menu + "Eraser;show " + Menu + "Eraser/Slot;" + Cell(1, 0) + ";" + Away
			+ ";show " + Menu + "TestPlay;show UI Root/MapEditorPanel/SideMenu/CoinCount/Count;click " + Menu + "BackButton;wait 1;show UI Root/MapStorePanel;prefs MapCreatorCount"
			+ ";click " + Sort + "Create;show " + Popup + "LoadMap;show Stage/Block0300/BlockRJ;click " + Popup + "LoadMap/Load"
			+ ";show Stage/Block0000/BlockN;show Stage/Block0100/BlockN;show Stage/Block0300/BlockRJ;show Stage/Block0400/BlockDT;show Stage/Block0500/BlockSPB"
			+ ";show Stage/Block0602/BloodA;show Stage/Block0202/Coin;show Stage/PlayerSprite;show Stage/Goal;show " + Menu + "TestPlay;show UI Root/MapEditorPanel/SideMenu/CoinCount/Count");
		// The first Create finds no draft, so the load window stays closed.
		Assert.Contains("show UI Root/Popup/LoadMap: active=False", output);
		Assert.Contains("show Stage/Collider: active=True", output);
		// The open sub-palette's cover, in front of the cells, takes the pointer: nothing is painted.
		Assert.False(Active(output, "Stage/Block0700/BlockN"));
		// Picking RJ under LJ mirrors the palette image.
		Assert.Contains("scale=(-1,1,1)", Play.Show(output, Grid + "BlockLJ/Image"));
		// After a variant the next tap opens the sub-palette again, the one after closes it and the grid cover;
		// another entry tapped while LJ is open closes the cover too: the coin is painted (its cell is checked after the reload).
		Assert.Equal(new[] { "True", "False" }, output.Split('\n').Where(l => l.StartsWith("show " + Grid + "BlockT/BlockTSub:")).Select(l => l.Split("active=")[1].Split(' ')[0]).ToArray());
		// The cover collider is off again once the sub-palette closes.
		Assert.False(Active(output, "Stage/Collider"));
		// Until the player and the goal are placed, the test-play button is off.
		Assert.Contains("spriteName=\"button_crt_test_off\"", output);
		Assert.Contains("alpha=1 ", Play.Show(output, Menu + "Eraser/Slot"));
		// The second Create offers the draft saved on leaving.
		Assert.Contains("show UI Root/Popup/LoadMap: active=True", output);
		// Until Load is clicked, the stage is empty again.
		Assert.Contains("show Stage/Block0300/BlockRJ: active=False", output);
		foreach (string block in new[] { "Block0000/BlockN", "Block0300/BlockRJ", "Block0400/BlockDT", "Block0500/BlockSPB", "Block0602/BloodA", "Block0202/Coin" })
			Assert.True(Active(output, "Stage/" + block), block);
		// Cell (1, 0) was erased.
		Assert.False(Active(output, "Stage/Block0100/BlockN"));
		// The player at (0, 1) is at -8.75, -3.75, and the goal at (5, 3) is at X(5) = -5, Y(3) =
		// -2.25.
		Assert.Contains("local=(-8.75,-3.75,0)", Play.Show(output, "Stage/PlayerSprite"));
		Assert.Contains("local=(-5,-2.25,0)", Play.Show(output, "Stage/Goal"));
		Assert.Contains("spriteName=\"button_crt_test_on\"", Play.Show(output, Menu + "TestPlay"));
		// One coin placed leaves 9 of the 10 that the counter allows, as the coin counter test
		// shows.
		Assert.Equal("9", Text(output, "UI Root/MapEditorPanel/SideMenu/CoinCount/Count"));
	}

	[Fact]
	public void TestPlayRestartsOnDeathAndReachingTheGoalEnablesUpload()
	{
		Start();
		// Spikes go at (0, 0), under the player at (0, 3). The goal is put on the player's cell,
		// then the player on the goal's cell. The goal moves to (8, 8) and a coin goes to (10, 10)
		// for three seconds of test play, followed by Back. Finally the spikes become floor and
		// the goal moves to (0, 5) for a test play that reaches it.
		string output = Run(ToStore + ";click " + Sort + "Create;" + Away + ";click " + Grid + "BlockT;click " + Grid + "BlockT/BlockTSub/BlockUT;" + Cell(0, 0)
			+ ";" + Paint("Player", 0, 3) + ";" + Paint("Goal", 0, 3) + ";show " + Menu + "TestPlay;show Stage/PlayerSprite;" + Paint("Player", 0, 3) + ";show Stage/Goal"
			+ ";" + Paint("Goal", 8, 8) + ";" + Paint("Coin", 10, 10) + ";click " + Menu + "TestPlay;wait 3;show Player(Clone);show Stage/Grid_50;show " + Menu + "Eraser"
			+ ";click " + Menu + "BackButton;wait 0.5;show Player(Clone);show Stage/Grid_50;show " + Menu + "Eraser;show " + Menu + "TestPlay;show Stage/PlayerSprite"
			+ ";" + Paint("BlockN", 0, 0) + ";" + Paint("Goal", 0, 5) + ";show UI Root/MapEditorPanel/SideMenu/CoinCount/Count;click " + Menu + "TestPlay;wait 2;show " + Menu + "Upload;show " + Menu + "TestPlay;state");
		// A goal placed on the player parks the player, and a player on the goal parks the goal: no test play.
		string parked = output.Substring(0, output.IndexOf("show Player(Clone)", StringComparison.Ordinal));
		// The text before the first show of Player(Clone) covers only the editing steps.
		Assert.Contains("button_crt_test_off", Play.Show(parked, Menu + "TestPlay"));
		// The parked positions are off the grid: the player at x -99 and the goal at x -100.
		Assert.Contains("local=(-99,0,0)", Play.Show(parked, "Stage/PlayerSprite"));
		Assert.Contains("local=(-100,0,0)", Play.Show(parked, "Stage/Goal"));
		// Three seconds over spikes: only a hero put back at the start after each death is alive.
		Assert.Contains("dead=False", Play.Show(output.Substring(0, output.IndexOf("show Player(Clone): none", StringComparison.Ordinal)), "Player(Clone)"));
		// During test play the grid and the eraser are hidden; after Back the hero clone is gone
		// and the grid is shown again.
		Assert.Contains("show Stage/Grid_50: active=False", output);
		Assert.Contains("show " + Menu + "Eraser: active=False", output);
		Assert.Contains("show Player(Clone): none", output);
		Assert.True(Active(output, "Stage/Grid_50"));
		// The player sprite is back at its cell (0, 3): -8.75, -2.25.
		Assert.Contains("local=(-8.75,-2.25,0)", Play.Show(output, "Stage/PlayerSprite"));
		Assert.Contains("spriteName=\"button_crt_upload_on\"", Play.Show(output, Menu + "Upload"));
		Assert.True(Active(output, Menu + "Upload"));
		// After a test play that reaches the goal, Upload takes the place of the TestPlay button.
		Assert.False(Active(output, Menu + "TestPlay"));
		Assert.Equal("True", Play.Value(output, "state CSData.isTestDone"));
		// The restarts and the way back rebuild the map without counting its coin again.
		Assert.Equal("9", Text(output, "UI Root/MapEditorPanel/SideMenu/CoinCount/Count"));
	}

	[Fact]
	public void UploadRefusesAnEmptyOrSpecialNameAndTheStoreListsTheMap()
	{
		Tower();
		Start();
		string name = Popup + "InputMapName/MapNameInputField";
		// A floor, a jump block in the last cell, a coin, the player at (0,1) and the goal above it,
		// test-played to the goal.
		string output = Run(ToStore + ";click " + Sort + "Create;" + Paint("BlockN", 0, 0, 1, 0, 2, 0) + ";" + Away + ";click " + Grid + "BlockLJ;click " + Grid + "BlockLJ/BlockLJSub/BlockRJ;"
			+ Cell(23, 15) + ";" + Paint("Coin", 2, 2) + ";" + Paint("Player", 0, 1) + ";" + Paint("Goal", 0, 3) + ";click " + Menu + "TestPlay;wait 2"
			+ ";click " + Menu + "Upload;type " + name + " Fresh!;click " + Popup + "InputMapName/OK;show " + Popup + "InputMapName"
			+ ";type " + name + ";click " + Popup + "InputMapName/OK;show " + Popup + "InputMapName;type " + name + " Fresh Map;click " + Popup + "InputMapName/OK"
			+ ";type " + Popup + "InputUserName/UserNameInputField Maker;click " + Popup + "InputUserName/OK;wait 1;show " + Popup + "Info/Text;prefs MapCreatorCount;click " + Popup + "Info/OK"
			+ ";click " + Menu + "Upload;type " + name + " Tower;click " + Popup + "InputMapName/OK;wait 1;show " + Popup + "Error/Text;click " + Popup + "Error/OK"
			+ ";click " + Menu + "BackButton;wait 0.5;click " + Menu + "BackButton;wait 1.5;show " + Rows + "02/MapName;show " + Rows + "01/MapName"
			+ ";click " + Rows + "02;wait 1;show Stage/Block2315/BlockRJ;show Stage/Block0202/Coin");
		// The name window stays open twice, for "Fresh!" and for the empty name; "Fresh Map"
		// passes.
		Assert.Equal(2, output.Split("show " + Popup + "InputMapName: active=True").Length - 1);
		Assert.Equal("Uploading is completed.", Text(output, Popup + "Info/Text"));
		Assert.Equal("1", Play.Value(output, "prefs MapCreatorCount"));
		// A second upload under the existing map's name, Tower, is refused.
		Assert.Equal("Uploading is Failed.(5)", Text(output, Popup + "Error/Text"));
		// The new map is second in the server's list, so it is in row 02.
		Assert.Equal("Fresh Map", Text(output, Rows + "02/MapName"));
		Assert.Equal("Tower", Text(output, Rows + "01/MapName"));
		Assert.True(Active(output, "Stage/Block2315/BlockRJ"));
		Assert.True(Active(output, "Stage/Block0202/Coin"));
		// The uploaded block string keeps every cell in grid order.
		Assert.Equal(2, Stored().GetProperty("maps").GetArrayLength());
		// Entry 1 is the map uploaded here, and Tower is entry 0.
		JsonElement map = Stored().GetProperty("maps")[1];
		string[] block = map.GetProperty("block").EnumerateArray().Select(b => b.GetString()).ToArray();
		Assert.Equal(384, block.Length);
		// Indices follow i * 16 + j: the floor at (0, 0), (1, 0) and (2, 0) is at 0, 16 and 32,
		// the coin at (2, 2) is at 34 and RJ at (23, 15) is at 383.
		Dictionary<int, string> placed = new Dictionary<int, string> { [0] = "BlockN", [16] = "BlockN", [32] = "BlockN", [34] = "Coin", [383] = "BlockRJ" };
		for (int k = 0; k < 384; k++) Assert.Equal(placed.ContainsKey(k) ? placed[k] : "-", block[k]);
		Assert.Equal(new[] { -8.75f, -3.75f, 0f }, map.GetProperty("player").EnumerateArray().Select(v => v.GetSingle()).ToArray());
		Assert.Equal(new[] { -8.75f, -2.25f, 0f }, map.GetProperty("goal").EnumerateArray().Select(v => v.GetSingle()).ToArray());
		Assert.Equal("user", map.GetProperty("creator").GetString());
	}

	[Fact]
	public void CoinCounterStopsAtTheLimitAndGetsCoinsBackFromCoveredCells()
	{
		Start();
		string label = ";show UI Root/MapEditorPanel/SideMenu/CoinCount/Count";
		// Eleven coins go along row 5. Then the player, the goal and the floor cover (0, 5), (1,
		// 5) and (2, 5), (3, 5) is erased, and coins are painted at (4, 5) and (10, 5).
		string output = Run(ToStore + ";click " + Sort + "Create;" + Paint("Coin", 0, 5, 1, 5, 2, 5, 3, 5, 4, 5, 5, 5, 6, 5, 7, 5, 8, 5, 9, 5, 10, 5) + label + ";show Stage/Block1005/Coin"
			+ ";" + Paint("Player", 0, 5) + label + ";" + Paint("Goal", 1, 5) + label + ";" + Paint("BlockN", 2, 5) + label + ";click " + Menu + "Eraser;" + Cell(3, 5) + ";" + Away + label
			+ ";" + Paint("Coin", 4, 5, 10, 5) + label + ";show Stage/Block1005/Coin");
		// This reads the counter after each step from its UILabel lines.
		string[] counts = output.Split('\n').Where(l => l.StartsWith("  UILabel")).Select(l => l.Substring(l.IndexOf("text=\"") + 6).Split('"')[0]).ToArray();
		// Traced with a limit of 10: eleven coins place ten and show 0, so cell (10, 5) stays
		// empty. The player, goal, floor and eraser each free a coin, giving 1 to 4. Then (4, 5)
		// already holds a coin and (10, 5) takes one, giving 3.
		Assert.Equal(new[] { "0", "1", "2", "3", "4", "3" }, counts);
		Assert.Contains("show Stage/Block1005/Coin: active=False", output);
		Assert.True(Active(output, "Stage/Block1005/Coin"));
	}

	[Fact]
	public void OnlyAChangedLayoutIsSavedOnLeavingAndNewStartsEmpty()
	{
		Start();
		// Each leave goes back to the store and then prints the stored draft.
		string leave = ";click " + Menu + "BackButton;wait 1;prefs SerializableCustomMapItem";
		string output = Run(ToStore + ";click " + Sort + "Create" + leave + ";click " + Sort + "Create;show " + Popup + "LoadMap;" + Paint("Goal", 4, 4) + leave
			+ ";click " + Sort + "Create;show " + Popup + "LoadMap;click " + Popup + "LoadMap/New;show Stage/Goal;show " + Menu + "TestPlay" + leave);
		// Leaving an untouched new map saves nothing.
		Assert.Contains("prefs SerializableCustomMapItem: none", output);
		string[] windows = output.Split('\n').Where(l => l.StartsWith("show " + Popup + "LoadMap:")).ToArray();
		// There is no draft at the second Create and one at the third.
		Assert.Contains("active=False", windows[0]);
		Assert.Contains("active=True", windows[1]);
		// New clears the stage, so the goal is parked at x -100.
		Assert.Contains("local=(-100,0,0)", Play.Show(output, "Stage/Goal"));
		Assert.Contains("button_crt_test_off", Play.Show(output, Menu + "TestPlay"));
		string[] saved = output.Split('\n').Where(l => l.StartsWith("prefs SerializableCustomMapItem=")).ToArray();
		Assert.Equal(2, saved.Length);
		// Leaving the empty New layout keeps the draft with the goal unchanged.
		Assert.Equal(saved[0], saved[1]);
	}

	[Fact]
	public void ListRowsCountFromTheEndOfTheMapList()
	{
		// Six maps are made: Map k has k plays and its goal at cell (k, 1), with ids 000001 to
		// 000006.
		for (int i = 1; i <= 6; i++) Map("Map" + i, "c" + i, "2024-01-0" + i + " 10:00:00", i, new[] { 0, 1 }, new[] { i, 1 });
		Start();
		string rows = "";
		for (int i = 1; i <= 6; i++) rows += ";show " + Rows + "0" + i + "/MapName";
		string output = Run(ToStore + rows + ";show UI Root/MapStorePanel/Vertical/Scroll View;click " + Rows + "02;wait 1;show " + Preview + "MapName;show Stage/Goal"
			+ ";click " + Sort + "Search;type " + Popup + "InputString/StringInputField Map3;click " + Popup + "InputString/OK;wait 1;show UI Root/MapStorePanel/Vertical/Scroll View");
		// Row 0k holds Map k, so Map1, the oldest, is row 01.
		for (int k = 1; k <= 6; k++) Assert.Equal("Map" + k, Text(output, Rows + "0" + k + "/MapName"));
		Assert.Equal("Map2", Text(output, Preview + "MapName"));
		// Map2's goal cell (2, 1) is at -7.25, -3.75.
		Assert.Contains("local=(-7.25,-3.75,0)", Play.Show(output, "Stage/Goal"));
		string[] scroll = output.Split('\n').Where(l => l.StartsWith("  UIScrollView")).ToArray();
		// Six rows make the list scroll, while the single row left by the search for Map3 does
		// not.
		Assert.Contains("enabled=True", scroll[0]);
		Assert.Contains("enabled=False", scroll[1]);
	}
}
