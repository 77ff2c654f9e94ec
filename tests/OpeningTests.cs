// The opening screen through the host, as a player: the option menu, the info and exit windows,
// the hearts display, the max-heart purchase, the store, the plus menu and the Earn ad.
using Xunit;
using static Play;

public class OpeningTests
{
	/// <summary>
	/// Every run in this class begins with this 15-second wait before its first command.
	/// </summary>
	const string Start = "wait 15;";
	const string Buttons = "UI Root/Opening/UIPanel/Buttons";
	const string Window = "UI Root/Opening/UIPanel/Popup/Window";
	const string Top = "UI Root/Opening/UIPanel/Top 1";
	const string Plus = "UI Root/Opening/UIPanel/Button_Plus";
	const string Store = "UI Root/Store/UIPanel/StorePanel";
	const string StoreWindow = Store + "/Popup/Window";
	// Store rows: Content 1 sells gold (Gold 10, Gold 55, Gold 120), Content 2 hearts for coins
	// (Heart 1 for 100, Heart 5 for 450, Heart 10 for 800, 1Day Free for 3,000).
	const string BuyGold120 = "click " + Top + "/goldBack/plus;click " + Store + "/Content 1/Item03/Button;click " + StoreWindow + "/Purchase/OK;click " + Store + "/Close;";

	static string Sprite(string output, string path)
	{
		// show prints spriteName="…", so the quotes are trimmed to compare the bare name.
		return Field(output, path, "spriteName").Trim('"');
	}

	[Fact]
	public void OptionMenuSwitchesSoundAndMusicOffForGood()
	{
		string data = Play.NewData();
		// The menu is opened and closed around the two toggles, so the option icon is read both
		// open and closed.
		string o = Play.Clean(Start + "click " + Buttons + "/Option;wait 1;show " + Buttons + "/Option/background/ico;"
			+ "click " + Buttons + "/Sound;click " + Buttons + "/Music;wait 0.5;show Audio: bgm;"
			+ "show " + Buttons + "/Sound/background/ico;show " + Buttons + "/Music/background;"
			+ "click " + Buttons + "/Option;wait 1;show " + Buttons + "/Option/background/ico", data);
		Assert.Contains("[LOG] Loaded scene 03_opening", o);
		Assert.Equal("button_fx_off", Sprite(o, Buttons + "/Sound/background/ico"));
		Assert.Equal("button_cf", Sprite(o, Buttons + "/Music/background"));
		Assert.Contains("show Audio: bgm: none", o);
		// Open shows the back sprite at the end of the menu clip, its rotation reset; close the option sprite again.
		Assert.Contains("spriteName=\"button_option\"", Play.Show(o, Buttons + "/Option/background/ico"));
		Assert.Contains("spriteName=\"button_back\"", o);
		Assert.DoesNotContain("rotation=(0,0,0,0)", o);

		// After a restart the menu shows both off, and no title music plays.
		o = Play.Clean(Start + "show Audio: bgm;click " + Buttons + "/Option;wait 1;show " + Buttons + "/Sound/background/ico;show "
			+ Buttons + "/Music/background/ico;click " + Buttons + "/Music;wait 0.5;show Audio: bgm", data);
		Assert.Equal("button_fx_off", Sprite(o, Buttons + "/Sound/background/ico"));
		Assert.Equal("button_bgm_off", Sprite(o, Buttons + "/Music/background/ico"));
		Assert.Contains("show Audio: bgm: none", o);
		Assert.Contains("isPlaying=True", Play.Show(o, "Audio: bgm"));
	}

	[Fact]
	public void InfoAndExitWindowsOpenCloseAndQuit()
	{
		// Info is shown and state printed while the window is open, then OK closes it; Exit is
		// opened twice, first cancelled and then confirmed.
		string o = Play.Clean(Start + "click " + Buttons + "/Info;show " + Window + "/Info;state;click " + Window + "/Info/OK;"
			+ "show " + Window + "/Info/OK;click " + Buttons + "/ExitApp;click " + Window + "/Exit/Cancel;show " + Window + "/Exit/OK;"
			+ "click " + Buttons + "/ExitApp;show " + Window + "/Exit;click " + Window + "/Exit/OK;state");
		Assert.True(Active(o, Window + "/Info"));
		// The Info window pauses the game through timeScale 0.
		Assert.Contains("timeScale=0", o);
		Assert.False(Active(o, Window + "/Info/OK"));
		Assert.False(Active(o, Window + "/Exit/OK"));
		Assert.True(Active(o, Window + "/Exit"));
		// OK quits: the program ends before the last state.
		Assert.Contains("[LOG] Application.Quit", o);
		// Two state commands are issued, but only the one before OK prints, so exactly one "state
		// scene=" appears.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(o, "state scene="));
	}

	[Fact]
	public void HeartsGoldAndCoinShowTheSave()
	{
		// This run gets no save data; the asserts show the defaults of 5 of 5 hearts, 0 gold and
		// 200 coin.
		string o = Play.Clean(Start + "show " + Top + "/heartBack/count/heart;show " + Top + "/heartBack/count/maxHeart;show "
			+ Top + "/goldBack/gold;show " + Top + "/coinBack/coin;show " + Top + "/heartBack/icon;show " + Top + "/heartBack/timer24;wait 2;show " + Buttons + "/Earn");
		Assert.Equal("5", Text(o, Top + "/heartBack/count/heart"));
		Assert.Equal("/5", Text(o, Top + "/heartBack/count/maxHeart"));
		Assert.Equal("0", Text(o, Top + "/goldBack/gold"));
		Assert.Equal("200", Text(o, Top + "/coinBack/coin"));
		Assert.Equal("ui_heart", Sprite(o, Top + "/heartBack/icon"));
		// The 24-hour timer stays hidden with the default save.
		Assert.False(Active(o, Top + "/heartBack/timer24"));
		// Earn is offered only for a ready ad.
		Assert.False(Active(o, Buttons + "/Earn"));
	}

	[Fact]
	public void MaxHeartIsBoughtWithGoldOrLackOpens()
	{
		// The max button is clicked twice: first with no gold, then after BuyGold120.
		string max = "click " + Top + "/heartBack/max;";
		string o = Play.Clean(Start + max + "show " + Window + "/Purchase/Item/Price;click " + Window + "/Purchase/OK;show " + Window + "/Lack;"
			+ "click " + Window + "/Lack/OK;" + BuyGold120 + max + "click " + Window + "/Purchase/OK;state;prefs;"
			+ "show " + Top + "/heartBack/count/heart;show " + Top + "/heartBack/count/maxHeart;show " + Top + "/goldBack/gold");
		// The max heart costs 10 gold, shown as "-10". With 0 gold, OK opens Lack instead.
		Assert.Equal("-10", Text(o, Window + "/Purchase/Item/Price"));
		Assert.True(Active(o, Window + "/Lack"));
		// One purchase raises both maxHeart and heart from 5 to 6 and leaves 120 − 10 = 110 gold.
		Assert.Equal("6", Play.Value(o, "prefs maxHeart"));
		Assert.Equal("6", Play.Value(o, "prefs heart"));
		Assert.Equal("110", Play.Value(o, "prefs gold"));
		Assert.Equal("6", Text(o, Top + "/heartBack/count/heart"));
		Assert.Equal("/6", Text(o, Top + "/heartBack/count/maxHeart"));
		Assert.Equal("110", Text(o, Top + "/goldBack/gold"));
		// Once the windows close, timeScale is back at 1.
		Assert.Contains("timeScale=1", o);
	}

	[Fact]
	public void AtNinetyNineMaxHeartsTheButtonTurnsOffAndLimitOpensOnceAHeartIsSpent()
	{
		// The 99th max heart bought, at 99 hearts the button cannot be tapped; with a heart spent it opens Limit.
		string max = "click " + Top + "/heartBack/max;";
		// From 98 with exactly 10 gold, one purchase reaches 99; at 99 hearts of 99 the host
		// reports the button not clickable.
		string o = Play.Clean(Start + max + "click " + Window + "/Purchase/OK;prefs maxHeart;show " + Top + "/heartBack/max;" + max,
			Play.Saved("maxHeart", 98, "heart", 98, "gold", 10));
		Assert.Equal("99", Play.Value(o, "prefs maxHeart"));
		Assert.Contains("spriteName=\"button_maxplus_off\"", Play.Show(o, Top + "/heartBack/max"));
		Assert.Contains("[HOST] not clickable: " + Top + "/heartBack/max", o);
		// With heart 98 below maxHeart 99, the button opens Limit, not Purchase, and Limit still
		// shows the -10 price.
		o = Play.Clean(Start + max + "show " + Window + "/Limit;show " + Window + "/Limit/Item/Price;show " + Window + "/Purchase;"
			+ "click " + Window + "/Limit/OK;show " + Window + "/Limit;state", Play.Saved("maxHeart", 99, "heart", 98));
		Assert.Equal("-10", Text(o, Window + "/Limit/Item/Price"));
		Assert.False(Active(o, Window + "/Purchase"));
		Assert.Contains("timeScale=1", o);
		// Limit is shown active before OK and inactive after it, and the pause is undone.
		Assert.Contains("show " + Window + "/Limit: active=True", o);
		Assert.False(Active(o, Window + "/Limit"));
	}

	[Fact]
	public void StoreSellsHeartsForCoinsGoldToBillingAndShowsLack()
	{
		// Heart 1 is clicked three times; the first two are confirmed with OK.
		string heart1 = "click " + Store + "/Content 2/Item01/Button;";
		// Opening the store from the heart plus switches from the opening camera to the store
		// camera and lands on the heart rows.
		string o = Play.Clean(Start + "click " + Top + "/heartBack/plus;show UI Root/Store/Camera;show UI Root/Opening/Camera;"
			+ heart1 + "show " + StoreWindow + "/Purchase/Item/Name;show " + StoreWindow + "/Purchase/Item/Image/heart_1;click " + StoreWindow + "/Purchase/OK;"
			+ heart1 + "click " + StoreWindow + "/Purchase/OK;prefs heart;prefs coin;show " + Top + "/coinBack/coin;"
			+ heart1 + "show " + StoreWindow + "/Lack;show " + StoreWindow + "/Lack/Item/Price;click " + StoreWindow + "/Lack/OK;show " + StoreWindow + "/Lack/Item/Image/heart_1;"
			+ "click " + Store + "/Tabs/Gold;show " + Store + "/Attention;show " + Store + "/Tabs/Heart;show " + Store + "/Content 2;click " + Store + "/Content 1/Item01/Button;click " + StoreWindow + "/Purchase/OK;prefs gold;"
			+ "click " + Store + "/Close;show UI Root/Store/Camera;show UI Root/Opening/Camera");
		Assert.Contains("show UI Root/Store/Camera: active=True", o);
		Assert.Contains("show UI Root/Opening/Camera: active=False", o);
		Assert.Equal("Heart 1", Text(o, StoreWindow + "/Purchase/Item/Name"));
		Assert.True(Active(o, StoreWindow + "/Purchase/Item/Image/heart_1"));
		// 200 coins buy two hearts of 100 exactly; the third opens Lack.
		Assert.Equal("7", Play.Value(o, "prefs heart"));
		Assert.Equal("0", Play.Value(o, "prefs coin"));
		Assert.Equal("0", Text(o, Top + "/coinBack/coin"));
		// Lack gives the Heart 1 price of 100. Its heart_1 image is read after Lack/OK.
		Assert.Equal("100", Text(o, StoreWindow + "/Lack/Item/Price"));
		Assert.False(Active(o, StoreWindow + "/Lack/Item/Image/heart_1"));
		Assert.True(Active(o, Store + "/Attention"));
		// The Gold tab turns the Heart tab and its rows off.
		Assert.Contains("UIToggle value=False", Play.Show(o, Store + "/Tabs/Heart"));
		Assert.False(Active(o, Store + "/Content 2"));
		// The gold purchase goes to the billing stand-in, which answers unpaid; the first
		// commit's crediting stays.
		Assert.Contains("[Billing] callBilling", o);
		// 10 gold matches the Gold 10 row bought through the billing call.
		Assert.Equal("10", Play.Value(o, "prefs gold"));
		// Close returns to the opening camera.
		Assert.False(Active(o, "UI Root/Store/Camera"));
		Assert.True(Active(o, "UI Root/Opening/Camera"));
	}

	[Fact]
	public void OneDayFreeHeartIsKeptAsAnOwnedItemAndHeartItemsThenOpenConfirm()
	{
		// 20 watched ads show the hearts as "FR"/"EE".
		string o = Play.Clean(Start + BuyGold120 + "click " + Top + "/heartBack/plus;click " + Store + "/Content 2/Item04/Button;"
			+ "show " + StoreWindow + "/Purchase/Item/Name;click " + StoreWindow + "/Purchase/OK;prefs gold;prefs coin;prefs heart;prefs ownItems;"
			+ "click " + Store + "/Content 2/Item01/Button;show " + StoreWindow + "/Confirm;show " + StoreWindow + "/Purchase;"
			+ "show " + Top + "/heartBack/count/heart;show " + Top + "/heartBack/count/maxHeart", Play.Saved("ADCount", 20));
		Assert.Equal("1Day Free", Text(o, StoreWindow + "/Purchase/Item/Name"));
		// Opened for gold the store shows the gold rows, for hearts the heart rows.
		Assert.DoesNotContain("[HOST] not active", o);
		// 120 gold and 200 coin less 3,000 coin: the spend merges both units.
		Assert.Equal("117", Play.Value(o, "prefs gold"));
		Assert.Equal("200", Play.Value(o, "prefs coin"));
		Assert.Equal("5", Play.Value(o, "prefs heart"));
		// The bought day is recorded in ownItems.
		Assert.NotEmpty(Play.Value(o, "prefs ownItems"));
		// While the free day lasts a heart item asks to confirm instead of selling.
		Assert.True(Active(o, StoreWindow + "/Confirm"));
		Assert.False(Active(o, StoreWindow + "/Purchase"));
		// While the day lasts, the top bar shows "FR"/"EE" instead of the counts.
		Assert.Equal("FR", Text(o, Top + "/heartBack/count/heart"));
		Assert.Equal("EE", Text(o, Top + "/heartBack/count/maxHeart"));
	}

	[Fact]
	public void PlusMenuOpensClosesAndQuickStartsOrShowsLackCoin()
	{
		// Plus is clicked three times: open, close, open again. The waits let the menu tweens
		// finish before positions are read.
		string o = Play.Clean(Start + "click " + Plus + "/Plus;wait 1.5;show " + Plus + "/Play;show " + Plus + "/ItemGroup/Item01;show " + Plus + "/Plus;"
			+ "click " + Plus + "/Plus;wait 1;show " + Plus + "/Play;show " + Plus + "/ItemGroup;show " + Plus + "/Plus;"
			+ "click " + Plus + "/Plus;wait 1.5;click " + Plus + "/ItemGroup/Item02;show " + Window + "/LackCoin;state;"
			+ "click " + Window + "/LackCoin/OK;click " + Plus + "/ItemGroup/Item01;wait 0.5;state;prefs coin;prefs PlayCount");
		Assert.Contains(Plus + "/Play: active=True self=True tag=Untagged layer=0 position=(-2,-0.46,0)", o);
		// When open, Play moves to x = -2 and Item01 to x = -1.165 on the same row.
		Assert.Contains("position=(-1.165,-0.46,0)", Play.Show(o, Plus + "/ItemGroup/Item01"));
		// The press bounce, still running, gives its scale up to the menu tween.
		Assert.Contains("position=(0.925,-0.223,0) local=(0.925,-0.223,0) scale=(0.58,0.58,0.58)", o);
		// When closed, Play is back at x = 0 and ItemGroup is turned off.
		Assert.Contains("position=(0,-0.46,0)", Play.Show(o, Plus + "/Play"));
		Assert.Contains("position=(0.575,-0.463,0)", Play.Show(o, Plus + "/Plus"));
		Assert.Contains("show " + Plus + "/ItemGroup: active=False", o);
		// 250 coins for stage 15 are more than 200: LackCoin pauses; 100 coins start stage 5.
		Assert.True(Active(o, Window + "/LackCoin"));
		Assert.Contains("timeScale=0", o);
		Assert.Contains("[LOG] Loaded scene 04_game", o);
		// After LackCoin/OK, Item01 spends 100 of the 200 coin, loads 04_game at stage 5 and
		// counts the first play.
		Assert.Contains("state CSData.currStage=5\n", o);
		Assert.Equal("100", Play.Value(o, "prefs coin"));
		Assert.Equal("1", Play.Value(o, "prefs PlayCount"));
	}

	[Fact]
	public void EscapeClosesTheTopmostWindowElseAsksToExit()
	{
		// The commands are: Escape with Purchase open, Escape with Lack open, Escape with nothing
		// open, then Escape with Exit open.
		string o = Play.Clean(Start + "click " + Top + "/heartBack/max;key Escape;show " + Window + "/Purchase;"
			+ "click " + Top + "/heartBack/max;click " + Window + "/Purchase/OK;key Escape;show " + Window + "/Lack;"
			+ "key Escape;show " + Window + "/Exit;key Escape;show " + Window + "/Exit/OK;state");
		// Each Escape closes only the top window, and one Escape with no window open brings up
		// Exit.
		Assert.False(Active(o, Window + "/Purchase"));
		Assert.False(Active(o, Window + "/Lack"));
		Assert.True(Active(o, Window + "/Exit"));
		Assert.False(Active(o, Window + "/Exit/OK"));
		// After the windows close, timeScale is 1.
		Assert.Contains("timeScale=1", o);
	}

	[Fact]
	public void EarnPlaysAReadyAdAndCountsOnlyAFinishedOne()
	{
		// The first run's ad answers "finished"; the wait 2 lets the ad become ready before Earn
		// is shown.
		string o = Play.Clean(Start + "wait 2;show " + Buttons + "/Earn;click " + Buttons + "/Earn;wait 1;"
			+ "show UI Root/Opening/Camera;show " + Buttons + "/Earn;prefs ADCount;prefs ADCountMain;prefs ADCountMap;state", null, "GAME_ADS", "finished");
		// The check needs Earn printed active before the click and reported inactive by Active
		// afterwards.
		Assert.True(Active(o, Buttons + "/Earn") == false && o.Contains("show " + Buttons + "/Earn: active=True"));
		Assert.Contains("[UnityAds] Show rewardedVideoZone: Finished", o);
		Assert.Contains("position=(0,0,0)", Play.Show(o, "UI Root/Opening/Camera"));
		// A finished ad from the opening adds 1 to ADCount and ADCountMain and leaves ADCountMap
		// at 0.
		Assert.Equal("1", Play.Value(o, "prefs ADCount"));
		Assert.Equal("1", Play.Value(o, "prefs ADCountMain"));
		Assert.Equal("0", Play.Value(o, "prefs ADCountMap"));
		Assert.Equal("True", Play.Value(o, "state CSData.ISShowingUnityAD"));

		// The second run's ad answers "skipped", and both counters stay 0; the camera is back at
		// the origin either way.
		o = Play.Clean(Start + "wait 2;click " + Buttons + "/Earn;wait 1;prefs ADCount;prefs ADCountMain;show UI Root/Opening/Camera", null, "GAME_ADS", "skipped");
		Assert.Contains("[UnityAds] Show rewardedVideoZone: Skipped", o);
		Assert.Equal("0", Play.Value(o, "prefs ADCount"));
		Assert.Equal("0", Play.Value(o, "prefs ADCountMain"));
		Assert.Contains("position=(0,0,0)", Play.Show(o, "UI Root/Opening/Camera"));
	}
}
