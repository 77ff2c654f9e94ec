// Stand-in of the game's web services (map store, time, cross-promotion) for local runs. One HTTP
// program on 127.0.0.1 answers the paths CustomMapDataController, TimeServerController and
// csCrossShock post to, with the replies their handlers parse. Maps, likes, ratings, play counts,
// scores and promotion clicks are kept in DIR/store.json; the promotion list
// (DIR/crossshock.txt), its icons (DIR/icons/) and a fixed clock (DIR/time.txt) are read from DIR.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace Servers
{
	public class Program
	{
		// dotnet run --project stubs/Servers -- --port 8080 --data DIR
		public static void Main(string[] args)
		{
			int port = 8080;
			string dir = "server-data";
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port")
				{
					port = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
				}
				else if (args[i] == "--data")
				{
					dir = args[i + 1];
				}
			}
			Server server = Start(port, dir);
			Console.WriteLine("listening on " + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}

		public static Server Start(int port, string dir)
		{
			return new Server(port, dir);
		}
	}

	public class Server : IDisposable
	{
		public readonly string Url;
		private readonly string dir;
		private readonly HttpListener listener = new HttpListener();
		private readonly Thread thread;
		private readonly Store store;

		public Server(int port, string dir)
		{
			this.dir = dir;
			Directory.CreateDirectory(dir);
			store = Store.Load(Path.Combine(dir, "store.json"));
			Url = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			thread = new Thread(Loop);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Dispose()
		{
			listener.Close();
			thread.Join(2000);
		}

		// Requests are answered one at a time, so the store needs no lock.
		private void Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					context.Response.StatusCode = 500;
				}
				finally
				{
					context.Response.Close();
				}
			}
		}

		private void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			HttpListenerResponse response = context.Response;
			byte[] bytes;
			if (path.StartsWith("/Icon/", StringComparison.Ordinal))
			{
				string file = Path.Combine(dir, "icons", Path.GetFileName(Uri.UnescapeDataString(path.Substring(6))));
				bytes = File.Exists(file) ? File.ReadAllBytes(file) : null;
				response.ContentType = "image/png";
			}
			else
			{
				string reply = Reply(path, ReadForm(context.Request));
				bytes = reply == null ? null : Encoding.UTF8.GetBytes(reply);
				response.ContentType = reply != null && reply.StartsWith("{") ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
			}
			if (bytes == null)
			{
				response.StatusCode = 404;
				return;
			}
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		private string Reply(string path, NameValueCollection form)
		{
			string mapId = form["mapid"] ?? string.Empty;
			string userId = form["userid"] ?? string.Empty;
			switch (path)
			{
				case "/bouncezombie/loadMapData_like.php":
					return store.LoadMaps(form["sort"], form["keyword"]);
				case "/bouncezombie/saveMapData.php":
					return store.SaveMap(form["mapname"], form["creator"], userId, form["block"], Now());
				case "/bouncezombie/checkRatingData.php":
					return store.Find(store.Ratings, mapId, userId) != null ? "0" : "1";
				case "/bouncezombie/saveRatingData.php":
					return store.SaveRating(mapId, userId, form["username"], form["rating"]);
				case "/bouncezombie/savePlayCountData.php":
					return store.AddPlay(mapId);
				case "/bouncezombie/loadPlayCountData.php":
					return store.LoadMap(mapId);
				case "/bouncezombie/saveLikeData.php":
					return store.SaveLike(mapId, userId);
				case "/bouncezombie/checkLikeData.php":
					return store.Find(store.Likes, mapId, userId) != null ? "1" : "0";
				case "/bouncezombie/savePlayScoreData.php":
					return store.SaveScore(mapId, userId, form["score"]);
				case "/bouncezombie/loadPlayScoreData.php":
					return store.LoadScore(mapId, userId);
				case "/bouncezombie/loadTime.php":
					JsonObject time = new JsonObject { ["date"] = Now().ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) };
					return new JsonObject { ["timedata"] = new JsonArray(time) }.ToJsonString();
				case "/Client/GetList.aspx":
					return PromotionList(form["AppKey"]);
				case "/Client/GameStart.aspx":
					store.GameStarted(form["UserKey"], form["AppKey"]);
					return PromotionList(form["AppKey"]);
				case "/Client/Click.aspx":
					string[] entry = PromotionEntries().FirstOrDefault(e => e[1] == form["DestAppKey"]);
					if (entry == null)
					{
						return "0|2|Unknown app";
					}
					store.Clicked(form["UserKey"], form["AppKey"], entry[1]);
					return "1|" + (entry.Length > 5 ? entry[5] : string.Empty);
				case "/Client/RewardCheck.aspx":
					return "1|" + (store.Reward(form["UserKey"], form["AppKey"], form["RewardClear"] == "1") ? "100" : "0");
			}
			return null;
		}

		// DIR/time.txt, when present, holds a fixed date and time in ISO form (2024-02-29T13:45:07).
		private DateTime Now()
		{
			string file = Path.Combine(dir, "time.txt");
			if (File.Exists(file))
			{
				return DateTime.Parse(File.ReadAllText(file).Trim(), CultureInfo.InvariantCulture);
			}
			return DateTime.Now;
		}

		// DIR/crossshock.txt: one app a line, Name&AppKey&IconName&Introduce&Reward&StoreUrl; lines
		// starting with # and lines without a numeric Reward are skipped.
		private List<string[]> PromotionEntries()
		{
			List<string[]> entries = new List<string[]>();
			string file = Path.Combine(dir, "crossshock.txt");
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					string[] fields = line.Trim().Split('&');
					int reward;
					if (!line.TrimStart().StartsWith("#") && fields.Length >= 5 && int.TryParse(fields[4], out reward))
					{
						entries.Add(fields);
					}
				}
			}
			return entries;
		}

		// "1|entry|entry..." with each entry the five fields adItem reads; the asking app is left out.
		private string PromotionList(string appKey)
		{
			StringBuilder reply = new StringBuilder("1");
			foreach (string[] entry in PromotionEntries())
			{
				if (entry[1] != appKey)
				{
					reply.Append('|').Append(string.Join("&", entry, 0, 5));
				}
			}
			return reply.ToString();
		}

		// Fields from the query, then from a form-urlencoded or multipart/form-data body.
		private static NameValueCollection ReadForm(HttpListenerRequest request)
		{
			NameValueCollection form = HttpUtility.ParseQueryString(request.Url.Query);
			if (!request.HasEntityBody)
			{
				return form;
			}
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			string type = request.ContentType ?? string.Empty;
			string boundary = type.Split(';').Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase));
			if (!type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) || boundary == null)
			{
				form.Add(HttpUtility.ParseQueryString(body));
				return form;
			}
			foreach (string part in body.Split("--" + boundary.Substring(9).Trim('"')))
			{
				int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				int name = part.IndexOf("name=\"", StringComparison.Ordinal);
				if (split < 0 || name < 0 || name > split)
				{
					continue;
				}
				name += 6;
				string value = part.Substring(split + 4);
				form[part.Substring(name, part.IndexOf('"', name) - name)] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
			}
			return form;
		}
	}

	public class MapRecord
	{
		public string MapId;
		public string MapName;
		public string Creator;
		public string UserId;
		public string Date;
		public int PlayCount;
		public float[] Player;
		public float[] Goal;
		// 384 block types, the cell (x, y) at x * 16 + y; "-" is an empty cell.
		public string[] Block;
	}

	// One user's like, rating or best score for one map.
	public class Mark
	{
		public string MapId;
		public string UserId;
		public string UserName;
		public int Value;
	}

	// A promotion click: UserKey in app AppKey clicked DestAppKey; Started once DestAppKey reported
	// GameStart for that user, Rewarded once AppKey's RewardCheck paid it.
	public class Click
	{
		public string UserKey;
		public string AppKey;
		public string DestAppKey;
		public bool Started;
		public bool Rewarded;
	}

	public class Store
	{
		public List<MapRecord> Maps = new List<MapRecord>();
		public List<Mark> Likes = new List<Mark>();
		public List<Mark> Ratings = new List<Mark>();
		public List<Mark> Scores = new List<Mark>();
		public List<Click> Clicks = new List<Click>();
		private string file;

		private static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			WriteIndented = true,
			PropertyNameCaseInsensitive = true,
			PropertyNamingPolicy = new LowerCase()
		};

		private class LowerCase : JsonNamingPolicy
		{
			public override string ConvertName(string name)
			{
				return name.ToLowerInvariant();
			}
		}

		public static Store Load(string file)
		{
			Store store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), options) : new Store();
			store.file = file;
			return store;
		}

		private void Save()
		{
			File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(this, options));
			File.Move(file + ".tmp", file, true);
		}

		public Mark Find(List<Mark> marks, string mapId, string userId)
		{
			return marks.FirstOrDefault(m => m.MapId == mapId && m.UserId == userId);
		}

		private MapRecord Map(string mapId)
		{
			return Maps.FirstOrDefault(m => m.MapId == mapId);
		}

		private static int Count(List<Mark> marks, MapRecord map)
		{
			return marks.Count(m => m.MapId == map.MapId);
		}

		private double Rating(MapRecord map)
		{
			List<Mark> marks = Ratings.Where(m => m.MapId == map.MapId).ToList();
			return marks.Count == 0 ? 0 : marks.Average(m => m.Value);
		}

		// sort: date (newest first, also the order of ties), like, rating, playcount, ratingcount,
		// creator (A to Z), keyword; a non-empty keyword keeps the maps whose name or
		// creator contains it.
		public string LoadMaps(string sort, string keyword)
		{
			IEnumerable<MapRecord> maps = Maps.OrderByDescending(m => m.Date, StringComparer.Ordinal).ThenByDescending(m => m.MapId, StringComparer.Ordinal);
			if (!string.IsNullOrEmpty(keyword))
			{
				maps = maps.Where(m => m.MapName.Contains(keyword, StringComparison.OrdinalIgnoreCase) || m.Creator.Contains(keyword, StringComparison.OrdinalIgnoreCase));
			}
			switch (sort)
			{
				case "like":
					maps = maps.OrderByDescending(m => Count(Likes, m));
					break;
				case "rating":
					maps = maps.OrderByDescending(m => Rating(m)).ThenByDescending(m => Count(Ratings, m));
					break;
				case "playcount":
					maps = maps.OrderByDescending(m => m.PlayCount);
					break;
				case "ratingcount":
					maps = maps.OrderByDescending(m => Count(Ratings, m));
					break;
				case "creator":
					maps = maps.OrderBy(m => m.Creator, StringComparer.OrdinalIgnoreCase);
					break;
			}
			return MapData(maps.Select(MapJson));
		}

		public string LoadMap(string mapId)
		{
			return MapData(Maps.Where(m => m.MapId == mapId).Select(MapJson));
		}

		public string LoadScore(string mapId, string userId)
		{
			Mark score = Find(Scores, mapId, userId);
			IEnumerable<JsonNode> rows = score == null ? new JsonNode[0] : new JsonNode[] { new JsonObject { ["mapid"] = mapId, ["userid"] = userId, ["score"] = Text(score.Value) } };
			return MapData(rows);
		}

		private static string MapData(IEnumerable<JsonNode> rows)
		{
			return new JsonObject { ["mapdata"] = new JsonArray(rows.ToArray()) }.ToJsonString();
		}

		// Every value is a string, as the original database rows were.
		private JsonNode MapJson(MapRecord map)
		{
			JsonArray block = new JsonArray();
			foreach (string type in map.Block)
			{
				block.Add(new JsonObject { ["type"] = type });
			}
			return new JsonObject
			{
				["mapid"] = map.MapId,
				["mapname"] = map.MapName,
				["creator"] = map.Creator,
				["date"] = map.Date,
				["likecount"] = Text(Count(Likes, map)),
				["playcount"] = Text(map.PlayCount),
				["player"] = Vector(map.Player),
				["goal"] = Vector(map.Goal),
				["block"] = block
			};
		}

		private static JsonObject Vector(float[] v)
		{
			return new JsonObject { ["x"] = Text(v[0]), ["y"] = Text(v[1]), ["z"] = Text(v[2]) };
		}

		private static string Text(IFormattable value)
		{
			return value.ToString(null, CultureInfo.InvariantCulture);
		}

		// 3 stored, 5 the name is taken, 4 a missing name or a block text that does not hold the
		// player, the goal and 384 cells.
		public string SaveMap(string mapName, string creator, string userId, string blockText, DateTime now)
		{
			mapName = (mapName ?? string.Empty).Trim();
			if (mapName.Length == 0)
			{
				return "4";
			}
			if (Maps.Any(m => string.Equals(m.MapName, mapName, StringComparison.OrdinalIgnoreCase)))
			{
				return "5";
			}
			MapRecord map = new MapRecord();
			try
			{
				string text = (blockText ?? string.Empty).Trim();
				int pos = 0;
				Dictionary<string, object> data = (Dictionary<string, object>)Loose.Parse(text.StartsWith("{") ? text : "{" + text + "}", ref pos);
				map.Player = Loose.Vector(data["player"]);
				map.Goal = Loose.Vector(data["goal"]);
				map.Block = ((List<object>)data["block"]).Select(c => (string)((Dictionary<string, object>)c)["type"]).ToArray();
			}
			catch (Exception)
			{
				return "4";
			}
			if (map.Block.Length != 24 * 16 || map.Block.Any(string.IsNullOrEmpty))
			{
				return "4";
			}
			// Fixed-width ids: the client finds favourites with Contains("," + id), so "1" must not
			// be a prefix of "12".
			map.MapId = (Maps.Select(m => int.Parse(m.MapId, CultureInfo.InvariantCulture)).DefaultIfEmpty(0).Max() + 1).ToString("000000", CultureInfo.InvariantCulture);
			map.MapName = mapName;
			map.Creator = creator ?? string.Empty;
			map.UserId = userId;
			map.Date = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			Maps.Add(map);
			Save();
			return "3";
		}

		// 0 stored (one rating per user: a later one replaces it), 2 unknown map or a rating outside 1..5.
		public string SaveRating(string mapId, string userId, string userName, string rating)
		{
			int value;
			if (Map(mapId) == null || userId.Length == 0 || !int.TryParse(rating, out value) || value < 1 || value > 5)
			{
				return "2";
			}
			Ratings.Remove(Find(Ratings, mapId, userId));
			Ratings.Add(new Mark { MapId = mapId, UserId = userId, UserName = userName, Value = value });
			Save();
			return "0";
		}

		// 1 liked now, 0 unknown map or already liked.
		public string SaveLike(string mapId, string userId)
		{
			if (Map(mapId) == null || userId.Length == 0 || Find(Likes, mapId, userId) != null)
			{
				return "0";
			}
			Likes.Add(new Mark { MapId = mapId, UserId = userId, Value = 1 });
			Save();
			return "1";
		}

		// 0 counted, 1 unknown map. The count is raised here; the client's playcount field is not
		// trusted.
		public string AddPlay(string mapId)
		{
			MapRecord map = Map(mapId);
			if (map == null)
			{
				return "1";
			}
			map.PlayCount++;
			Save();
			return "0";
		}

		// Keeps each user's best score; 1 stored as the new best, 0 not stored.
		public string SaveScore(string mapId, string userId, string score)
		{
			int value;
			if (Map(mapId) == null || userId.Length == 0 || !int.TryParse(score, out value))
			{
				return "0";
			}
			Mark mark = Find(Scores, mapId, userId);
			if (mark != null && mark.Value >= value)
			{
				return "0";
			}
			if (mark == null)
			{
				Scores.Add(new Mark { MapId = mapId, UserId = userId, Value = value });
			}
			else
			{
				mark.Value = value;
			}
			Save();
			return "1";
		}

		public void Clicked(string userKey, string appKey, string destAppKey)
		{
			if (!Clicks.Any(c => c.UserKey == userKey && c.AppKey == appKey && c.DestAppKey == destAppKey))
			{
				Clicks.Add(new Click { UserKey = userKey, AppKey = appKey, DestAppKey = destAppKey });
				Save();
			}
		}

		public void GameStarted(string userKey, string appKey)
		{
			List<Click> clicks = Clicks.Where(c => c.UserKey == userKey && c.DestAppKey == appKey && !c.Started).ToList();
			clicks.ForEach(c => c.Started = true);
			if (clicks.Count > 0)
			{
				Save();
			}
		}

		// True when a promoted app this user clicked has since started and is not yet paid; clear
		// marks it paid.
		public bool Reward(string userKey, string appKey, bool clear)
		{
			Click click = Clicks.FirstOrDefault(c => c.UserKey == userKey && c.AppKey == appKey && c.Started && !c.Rewarded);
			if (click != null && clear)
			{
				click.Rewarded = true;
				Save();
			}
			return click != null;
		}
	}

	// Reads the block text the editor builds, JSON without quotes:
	// player:{x:1,y:2,z:0},goal:{x:..},block:[{type:-},{type:Block2J},...]. Quoted JSON reads too.
	public static class Loose
	{
		public static object Parse(string text, ref int pos)
		{
			Skip(text, ref pos);
			char open = text[pos];
			if (open != '{' && open != '[')
			{
				int start = pos;
				while (pos < text.Length && text[pos] != ',' && text[pos] != '}' && text[pos] != ']' && text[pos] != ':')
				{
					pos++;
				}
				return text.Substring(start, pos - start).Trim().Trim('"');
			}
			pos++;
			Dictionary<string, object> obj = new Dictionary<string, object>();
			List<object> list = new List<object>();
			Skip(text, ref pos);
			while (text[pos] != (open == '{' ? '}' : ']'))
			{
				if (open == '{')
				{
					string key = (string)Parse(text, ref pos);
					Expect(text, ref pos, ':');
					obj[key] = Parse(text, ref pos);
				}
				else
				{
					list.Add(Parse(text, ref pos));
				}
				Skip(text, ref pos);
				if (text[pos] == ',')
				{
					pos++;
					Skip(text, ref pos);
				}
				else if (text[pos] != (open == '{' ? '}' : ']'))
				{
					throw new FormatException("unexpected " + text[pos] + " at " + pos);
				}
			}
			pos++;
			return open == '{' ? obj : list;
		}

		public static float[] Vector(object value)
		{
			Dictionary<string, object> v = (Dictionary<string, object>)value;
			return new[] { "x", "y", "z" }.Select(k => float.Parse((string)v[k], CultureInfo.InvariantCulture)).ToArray();
		}

		private static void Skip(string text, ref int pos)
		{
			while (char.IsWhiteSpace(text[pos]))
			{
				pos++;
			}
		}

		private static void Expect(string text, ref int pos, char c)
		{
			Skip(text, ref pos);
			if (text[pos] != c)
			{
				throw new FormatException("expected " + c + " at " + pos);
			}
			pos++;
		}
	}
}
