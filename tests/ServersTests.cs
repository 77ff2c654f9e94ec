// Tests of the web services stand-in (stubs/Servers): map store replies, sorting, rating once per
// user, and the time reply, over real HTTP on a loopback port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using Xunit;

public class ServersTests : IDisposable
{
	private readonly string dir = Path.Combine(Path.GetTempPath(), "servers-" + Guid.NewGuid().ToString("N"));
	private readonly Servers.Server server;
	private readonly HttpClient client = new HttpClient();

	public ServersTests()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = Servers.Program.Start(port, dir);
	}

	public void Dispose()
	{
		server.Dispose();
		client.Dispose();
		Directory.Delete(dir, true);
	}

	private string Post(string path, params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2)
		{
			form[fields[i]] = fields[i + 1];
		}
		return client.PostAsync(server.Url + path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	private static string Block(string first)
	{
		return "player:{x:1.5,y:2,z:0},goal:{x:20,y:-3.25,z:0},block:[{type:" + first + "}" + string.Concat(Enumerable.Repeat(",{type:-}", 383)) + "]";
	}

	private string SaveMap(string name, string creator, string date)
	{
		File.WriteAllText(Path.Combine(dir, "time.txt"), date);
		return Post("/bouncezombie/saveMapData.php", "save", "1", "server", "", "section", "2", "userid", "dev", "mapname", name, "creator", creator, "block", Block("BlockF"), "playcount", "0");
	}

	private JsonElement[] Load(string sort, string keyword = null)
	{
		List<string> fields = new List<string> { "load", "1", "sort", sort, "server", "", "section", "2" };
		if (keyword != null)
		{
			fields.AddRange(new[] { "keyword", keyword });
		}
		string reply = Post("/bouncezombie/loadMapData_like.php", fields.ToArray());
		return JsonDocument.Parse(reply).RootElement.GetProperty("mapdata").EnumerateArray().ToArray();
	}

	private string[] Names(string sort, string keyword = null)
	{
		return Load(sort, keyword).Select(m => m.GetProperty("mapname").GetString()).ToArray();
	}

	[Fact]
	public void SaveRepliesStoredNameTakenOrFailed()
	{
		Assert.Equal("3", SaveMap("Alpha", "bob", "2024-01-01T10:00:00"));
		Assert.Equal("5", SaveMap("alpha", "amy", "2024-01-02T10:00:00"));
		Assert.Equal("4", Post("/bouncezombie/saveMapData.php", "mapname", "Beta", "creator", "bob", "block", "player:{x:1,5}"));
		JsonElement map = Load("date").Single();
		Assert.Equal("2024-01-01 10:00:00", map.GetProperty("date").GetString());
		Assert.Equal("1.5", map.GetProperty("player").GetProperty("x").GetString());
		Assert.Equal("-3.25", map.GetProperty("goal").GetProperty("y").GetString());
		Assert.Equal(384, map.GetProperty("block").GetArrayLength());
		Assert.Equal("BlockF", map.GetProperty("block")[0].GetProperty("type").GetString());
		Assert.Equal("-", map.GetProperty("block")[383].GetProperty("type").GetString());
	}

	[Fact]
	public void SortsByEachCodeAndFiltersByKeyword()
	{
		SaveMap("Castle", "zed", "2024-01-01T10:00:00");
		SaveMap("Bridge", "amy", "2024-01-02T10:00:00");
		SaveMap("Cave", "max", "2024-01-03T10:00:00");
		Dictionary<string, string> ids = Load("date").ToDictionary(m => m.GetProperty("mapname").GetString(), m => m.GetProperty("mapid").GetString());
		Post("/bouncezombie/saveLikeData.php", "mapid", ids["Castle"], "userid", "u1");
		Post("/bouncezombie/saveLikeData.php", "mapid", ids["Castle"], "userid", "u2");
		Post("/bouncezombie/saveLikeData.php", "mapid", ids["Bridge"], "userid", "u1");
		Post("/bouncezombie/saveRatingData.php", "mapid", ids["Bridge"], "userid", "u1", "rating", "5");
		Post("/bouncezombie/saveRatingData.php", "mapid", ids["Castle"], "userid", "u1", "rating", "2");
		Post("/bouncezombie/saveRatingData.php", "mapid", ids["Castle"], "userid", "u2", "rating", "3");
		Post("/bouncezombie/savePlayCountData.php", "mapid", ids["Bridge"], "playcount", "1");
		Post("/bouncezombie/saveFavorateData.php", "mapid", ids["Bridge"], "userid", "u1");

		Assert.Equal(new[] { "Cave", "Bridge", "Castle" }, Names("date"));
		Assert.Equal(new[] { "Castle", "Bridge", "Cave" }, Names("like"));
		Assert.Equal(new[] { "Bridge", "Castle", "Cave" }, Names("rating"));
		Assert.Equal(new[] { "Castle", "Bridge", "Cave" }, Names("ratingcount"));
		Assert.Equal(new[] { "Bridge", "Cave", "Castle" }, Names("playcount"));
		Assert.Equal(new[] { "Bridge", "Cave", "Castle" }, Names("creator"));
		Assert.Equal(new[] { "Bridge", "Cave", "Castle" }, Names("favorate"));
		Assert.Equal(new[] { "Cave", "Castle" }, Names("keyword", "ca"));
		Assert.Equal(new[] { "Bridge" }, Names("keyword", "AMY"));
		Assert.Equal("2", Load("like").First().GetProperty("likecount").GetString());
		Assert.Equal("1", Load("playcount").First().GetProperty("playcount").GetString());
	}

	[Fact]
	public void RatesOncePerUserAndLikesOnce()
	{
		SaveMap("Alpha", "bob", "2024-01-01T10:00:00");
		string id = Load("date").Single().GetProperty("mapid").GetString();
		Assert.Equal("1", Post("/bouncezombie/checkRatingData.php", "mapid", id, "userid", "u1"));
		Assert.Equal("0", Post("/bouncezombie/saveRatingData.php", "mapid", id, "userid", "u1", "username", "bob", "rating", "4"));
		Assert.Equal("1", Post("/bouncezombie/saveRatingData.php", "mapid", id, "userid", "u1", "username", "bob", "rating", "1"));
		Assert.Equal("0", Post("/bouncezombie/checkRatingData.php", "mapid", id, "userid", "u1"));
		Assert.Equal("0", Post("/bouncezombie/saveRatingData.php", "mapid", id, "userid", "u2", "username", "amy", "rating", "1"));
		JsonElement map = Load("rating").Single();
		Assert.Equal("2", map.GetProperty("ratingcount").GetString());
		Assert.Equal("2.5", map.GetProperty("rating").GetString());
		Assert.Equal("0", Post("/bouncezombie/checkLikeData.php", "mapid", id, "userid", "u1"));
		Assert.Equal("1", Post("/bouncezombie/saveLikeData.php", "mapid", id, "userid", "u1"));
		Assert.Equal("0", Post("/bouncezombie/saveLikeData.php", "mapid", id, "userid", "u1"));
		Assert.Equal("1", Post("/bouncezombie/checkLikeData.php", "mapid", id, "userid", "u1"));
	}

	[Fact]
	public void TimeReplyIsTheClockOrTheFileDate()
	{
		string now = JsonDocument.Parse(Post("/bouncezombie/loadTime.php", "load", "1")).RootElement.GetProperty("timedata")[0].GetProperty("date").GetString();
		DateTime parsed = DateTime.ParseExact(now, "yyyyMMddHHmmss", null);
		Assert.True(Math.Abs((parsed - DateTime.Now).TotalMinutes) < 1);
		File.WriteAllText(Path.Combine(dir, "time.txt"), "2024-02-29T13:45:07");
		Assert.Equal("{\"timedata\":[{\"date\":\"20240229134507\"}]}", Post("/bouncezombie/loadTime.php", "load", "1"));
	}

	[Fact]
	public void PromotionListComesFromTheDataFolder()
	{
		Assert.Equal("1", Post("/Client/GetList.aspx", "UserKey", "k", "AppKey", "SELF"));
		File.WriteAllText(Path.Combine(dir, "crossshock.txt"), "Other&OTHER&other.png&Fun&2&https://example.org/o\nSelf&SELF&self.png&Us&2\n");
		Assert.Equal("1|Other&OTHER&other.png&Fun&2", Post("/Client/GetList.aspx", "UserKey", "k", "AppKey", "SELF"));
		Assert.Equal("1|https://example.org/o", Post("/Client/Click.aspx", "UserKey", "k", "AppKey", "SELF", "DestAppKey", "OTHER"));
		Assert.Equal("1|0", Post("/Client/RewardCheck.aspx", "UserKey", "k", "AppKey", "SELF", "RewardClear", "1"));
		Post("/Client/GameStart.aspx", "UserKey", "k", "AppKey", "OTHER");
		Assert.Equal("1|100", Post("/Client/RewardCheck.aspx", "UserKey", "k", "AppKey", "SELF", "RewardClear", "1"));
		Assert.Equal("1|0", Post("/Client/RewardCheck.aspx", "UserKey", "k", "AppKey", "SELF", "RewardClear", "1"));
	}
}
