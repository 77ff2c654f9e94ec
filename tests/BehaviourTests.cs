// Tests of the scene behaviours (job 32) that no other test drives, one host run per scene: the
// opening's sky strips, button bounce, heart timer and store notice; the game's camera fade,
// render queue, backdrop grid, tilt parallax, scrolling wall, ghost fade, coin and goal sprites,
// the coin's puff and the moving block turned by its springs, whose sprites cycle; the map editor's tilt parallax.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;
using static Play;

public class BehaviourTests
{
	/// <summary>The n-th (from 0) show block of path in the output.</summary>
	static string Nth(string output, string path, int n)
	{
		string[] parts = output.Split("\nshow " + path + ": ");
		return Play.Show("show " + path + ": " + parts[n + 1], path);
	}

	static int Count(string output, string path)
	{
		return output.Split("\nshow " + path + ": ").Length - 1;
	}

	[Fact]
	public void OpeningSkyWrapsButtonsBounceTimerCountsAndTheNoticeHides()
	{
		const string Top = "UI Root/Opening/UIPanel/Top 1";
		const string Store = "UI Root/Store/UIPanel/StorePanel";
		const string Event = "UI Root/Opening/UIPanel/Buttons/Event";
		const string Sky = "UI Root/Opening/UIPanel/Background/BG0";
		string o = Play.Clean("wait 15;show " + Top + "/heartBack/timer;wait 1;show " + Top + "/heartBack/timer;drag " + Event + " 0 0;frames 6;show " + Event
			+ ";wait 0.3;show " + Event + ";click " + Top + "/goldBack/plus;click " + Store + "/Tabs/Gold;wait 1.5;show " + Store + "/Attention;wait 1;show " + Store
			+ "/Attention;wait 0.6;show " + Store + "/Attention;click " + Store + "/Close;wait 31;show " + Sky + "1;show " + Sky + "2");
		// TimerContoller counts the seconds on the heart timer label.
		string timer = Top + "/heartBack/timer", t0 = Field(Nth(o, timer, 0), timer, "text"), t1 = Field(Nth(o, timer, 1), timer, "text");
		Assert.StartsWith("\"00:0", t0);
		Assert.Equal(1f, float.Parse(t1.Trim('"').Substring(3), CultureInfo.InvariantCulture) - float.Parse(t0.Trim('"').Substring(3), CultureInfo.InvariantCulture), 1);
		// ButtonAnimController: a press shrinks the button to 0.7 in 0.1 s, then it springs back to 1.
		Assert.InRange(Num(Nth(o, Event, 0), Event, "scale", 0), 0.6f, 0.8f);
		Assert.Contains("scale=(1,1,1)", Nth(o, Event, 1));
		// MessageManager: the gold notice stays opaque, fades in its last second, and hides after 3 s.
		string notice = Store + "/Attention", a0 = Nth(o, notice, 0), a1 = Nth(o, notice, 1);
		Assert.Contains("active=True", a0);
		Assert.True(Num(a0, notice, "color", 3) >= 1f);
		Assert.Contains("active=True", a1);
		Assert.InRange(Num(a1, notice, "color", 3), 0.01f, 0.99f);
		Assert.Contains("active=False", Nth(o, notice, 2));
		// BG_Move: 36 s in, the first sky strip has passed -1280 and wrapped to the right of the second.
		Assert.True(Num(o, Sky + "1", "local", 0) > 1000f);
		Assert.True(Num(o, Sky + "2", "local", 0) < 0f);
	}

	[Fact]
	public void GameBackdropFadesTiltsScrollsAndTheStageAnimates()
	{
		const string Back = "Background/";
		const string Ghost = "UI Root/Panel/Ghost";
		const string Sample = "show Stage1/BlockMV;show Stage1/Goals/Goal;show Stage1/Coin/Coin3;show Stage1/BlockSPR";
		string o = Play.Clean(Stage1 + ";show Game Camera;show Background;" + CloseTutorial + ";tilt 1;wait 1;tilt 0;show Game Camera;show Background;show " + Back + "Back;show "
			+ Back + "Back/BlockN(26,15);show " + Back + "Back/BlockN(27,00);show " + Back + "Layer1;show " + Back + "Layer7;show " + Back + "Wall/Wall1;show " + Back + "Wall/Wall3"
			+ ";axis Horizontal -1;wait 0.7;axis Horizontal 0;wait 1.5;show " + Ghost + ";" + Sample + ";wait 0.5;" + Sample + ";wait 0.5;" + Sample + ";wait 0.5;" + Sample
			+ ";show Game Camera;wait 1.5;show " + Ghost + ";wait 0.5;axis Horizontal 1;wait 0.5;axis Horizontal 0;show Stage1/Coin/Coin1;show Stage1/Coin/Puff(Clone);wait 0.6;tree Stage1/Coin");
		// _Fade: the game camera's cover is black while the tutorial holds the time, then clears at 0.5 a second.
		Assert.Equal(1f, Num(Nth(o, "Game Camera", 0), "Game Camera", "color", 3));
		Assert.Equal(0.5f, Num(Nth(o, "Game Camera", 1), "Game Camera", "color", 3), 1);
		Assert.True(Num(Nth(o, "Game Camera", 2), "Game Camera", "color", 3) <= 0f);
		// LV0_RQChanger sets the backdrop's render queue while the level's time is zero, then removes itself.
		Assert.Contains("renderQueue=1000", Nth(o, "Background", 0));
		Assert.Contains("LV0_RQChanger", Nth(o, "Background", 0));
		Assert.Contains("renderQueue=1000", Nth(o, "Background", 1));
		Assert.DoesNotContain("LV0_RQChanger", Nth(o, "Background", 1));
		// BackgroundController: a 27 by 16 grid of hidden blocks, and one of the first two clips playing.
		Assert.Matches("clip=<back_[12]>", Play.Show(o, Back + "Back"));
		Assert.Contains("active=False self=False", Play.Show(o, Back + "Back/BlockN(26,15)"));
		Assert.Contains("local=(6.5,3.5,0)", Play.Show(o, Back + "Back/BlockN(26,15)"));
		Assert.Contains("show Background/Back/BlockN(27,00): none", o);
		// BackController: a tilt moves each layer at its own speed (0.05 a second times its speed).
		Assert.Equal(0.025f, Num(o, Back + "Layer1", "local", 0), 3);
		Assert.Equal(0.175f, Num(o, Back + "Layer7", "local", 0), 3);
		// Wall_Move: 1.5 s at -18 a second would take the first segment past -12.8; it wraps to the back.
		float wall1 = Num(o, Back + "Wall/Wall1", "local", 0), wall3 = Num(o, Back + "Wall/Wall3", "local", 0);
		Assert.InRange(wall1, -12.8f, 25.6f);
		Assert.Equal(12.8f, wall1 - wall3, 1);
		// FadeOutController: the ghost of a fall fades as it grows, then is gone.
		string ghost = Nth(o, Ghost, 0);
		Assert.Contains("IsFade=True", ghost);
		Assert.InRange(Num(ghost, Ghost, "color", 3), 0.01f, 0.99f);
		Assert.Contains("show " + Ghost + ": none", o.Substring(o.LastIndexOf("show Game Camera")));
		// csMoveBlock turned by the springs: it stays between them and runs both ways; goal, coin and spring sprites cycle.
		List<string> dirs = new List<string>(), goal = new List<string>(), coin = new List<string>(), spring = new List<string>();
		for (int i = 0; i < Count(o, "Stage1/BlockMV"); i++)
		{
			string mv = Nth(o, "Stage1/BlockMV", i);
			Assert.InRange(Num(mv, "Stage1/BlockMV", "local", 0), 3.3f, 4.7f);
			dirs.Add(Field(mv, "Stage1/BlockMV", "dir"));
			goal.Add(Field(Nth(o, "Stage1/Goals/Goal", i), "Stage1/Goals/Goal", "sprite"));
			coin.Add(Field(Nth(o, "Stage1/Coin/Coin3", i), "Stage1/Coin/Coin3", "sprite"));
			spring.Add(Field(Nth(o, "Stage1/BlockSPR", i), "Stage1/BlockSPR", "sprite"));
		}
		Assert.Equal(new[] { "-1", "1" }, dirs.Distinct().OrderBy(d => d).ToArray());
		Assert.Equal(new[] { "<goal_0>", "<goal_1>" }, goal.Distinct().OrderBy(g => g).ToArray());
		Assert.True(coin.Distinct().Count() >= 3);
		Assert.All(coin, c => Assert.StartsWith("<coin_", c));
		Assert.True(spring.Distinct().Count() >= 2);
		Assert.All(spring, c => Assert.StartsWith("<block_sp_", c));
		// FadeObjectController and DestroyObject: the coin taken rises and fades, its puff lasts 0.5 s, both go.
		string coin1 = Play.Show(o, "Stage1/Coin/Coin1");
		Assert.Contains("isFade=True", coin1);
		Assert.True(Num(o, "Stage1/Coin/Coin1", "local", 1) > 0.3f);
		Assert.InRange(Num(o, "Stage1/Coin/Coin1", "color", 3), 0.01f, 0.99f);
		Assert.InRange(float.Parse(Field(o, "Stage1/Coin/Puff(Clone)", "lifeTime"), CultureInfo.InvariantCulture), 0.01f, 0.5f);
		Assert.DoesNotContain("tree   Puff(Clone)", o.Substring(o.LastIndexOf("tree Coin")));
		Assert.DoesNotContain("tree   Coin1", o.Substring(o.LastIndexOf("tree Coin")));
	}

	[Fact]
	public void EditorBackdropFollowsTheTiltUpToItsBound()
	{
		const string L0 = "Cameras/GameCamera/Back/Layer0", L6 = "Cameras/GameCamera/Back/Layer6";
		string o = Play.Clean(ToStore + ";click UI Root/MapStorePanel/Buttons/Create;wait 1;state;tilt -1;wait 1;show " + L0 + ";show " + L6
			+ ";tilt 1;wait 32;show " + L0 + ";wait 1;show " + L0 + ";show " + L6 + ";tilt -0.02;wait 1;show " + L6);
		Assert.Equal("07_map_editor", Play.Value(o, "state scene"));
		// MapEditorBackController: a full tilt moves each layer at 0.05 a second times its own speed.
		Assert.Equal(-0.025f, Num(Nth(o, L0, 0), L0, "local", 0), 3);
		Assert.Equal(-0.1f, Num(Nth(o, L6, 0), L6, "local", 0), 3);
		// The last layer stops at 3 and holds every layer there while the tilt keeps pushing.
		Assert.Equal(Field(Nth(o, L0, 1), L0, "local"), Field(Nth(o, L0, 2), L0, "local"));
		Assert.Contains("local=(3,0,0)", Nth(o, L6, 1));
		// A slight tilt (under 0.05) moves the layers back at the tilt itself.
		Assert.Equal(2.96f, Num(Nth(o, L6, 2), L6, "local", 0), 2);
	}
}
