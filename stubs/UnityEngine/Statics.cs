// Stand-in for the engine's static services: Time (simulated), Input (set by the start program),
// Application (settings from the environment), Debug, PlayerPrefs (a file under GAME_DATA),
// Screen, SystemInfo, LayerMask, and the enums and attributes the scripts name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1f;
		static float _deltaTime;
		internal static float scaledTime;
		internal static float unscaledTime;
		internal static float levelStart;
		internal static bool inFixed;

		internal static void BeginFrame(float dt)
		{
			unscaledTime += dt;
			_deltaTime = dt * _timeScale;
			scaledTime += _deltaTime;
		}

		public static float deltaTime { get { return inFixed ? Engine.FixedTime : _deltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return scaledTime; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return scaledTime - levelStart; } }
		public static int frameCount { get { return (int)Engine.FrameCount; } }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		R = 114
	}

	public struct Touch
	{
		public Vector2 position;
		public int tapCount;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> taps = new HashSet<KeyCode>();
		static readonly List<KeyCode> pending = new List<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] _touches = new Touch[0];
		internal static Vector3 pointer;
		internal static bool pointerSet;

		internal static void BeginFrame()
		{
			down.Clear();
			foreach (KeyCode k in taps) held.Remove(k);
			taps.Clear();
			foreach (KeyCode k in pending) { down.Add(k); held.Add(k); }
			pending.Clear();
		}

		/// <summary>Stand-in only: a key pressed for one frame (tap) or held until released.</summary>
		public static void StandInPress(KeyCode key, bool hold)
		{
			pending.Add(key);
			if (!hold) taps.Add(key);
			else taps.Remove(key);
		}

		/// <summary>Stand-in only.</summary>
		public static void StandInRelease(KeyCode key)
		{
			held.Remove(key);
		}

		/// <summary>Stand-in only.</summary>
		public static void StandInAxis(string name, float value)
		{
			axes[name] = value;
		}

		/// <summary>Stand-in only: one touch at a screen position, or none.</summary>
		public static void StandInTouch(Vector2? position, int tapCount)
		{
			if (position == null) { _touches = new Touch[0]; return; }
			Touch t = new Touch();
			t.position = position.Value;
			t.tapCount = tapCount;
			_touches = new Touch[] { t };
		}

		/// <summary>Stand-in only: the pointer in world units.</summary>
		public static void StandInPointer(Vector3 world)
		{
			pointer = world;
			pointerSet = true;
		}

		/// <summary>Stand-in only.</summary>
		public static void StandInTilt(float x)
		{
			acceleration = new Vector3(x, 0f, 0f);
		}

		public static Vector3 acceleration { get; private set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>
		/// This returns the value last set by StandInAxis as it is. Unity's GetAxis moves keyboard
		/// axes gradually toward their target instead.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			float v = GetAxis(axisName);
			return v > 0f ? 1f : v < 0f ? -1f : 0f;
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 is known here, and it counts as held while a touch is set, whereas
			// Unity reads the real mouse buttons.
			return button == 0 && _touches.Length > 0;
		}

		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }

		public static Touch GetTouch(int index)
		{
			return _touches[index];
		}
	}

	public enum RuntimePlatform
	{
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback registered;
		public static event LogCallback logMessageReceived;
		static string dataFolder;

		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform p;
				string v = Environment.GetEnvironmentVariable("GAME_PLATFORM");
				return v != null && Enum.TryParse(v, out p) ? p : RuntimePlatform.LinuxPlayer;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					dataFolder = Environment.GetEnvironmentVariable("GAME_DATA");
					if (string.IsNullOrEmpty(dataFolder)) dataFolder = Path.Combine(Environment.CurrentDirectory, "data");
					dataFolder = Path.GetFullPath(dataFolder);
					Directory.CreateDirectory(dataFolder);
				}
				return dataFolder;
			}
		}

		/// <summary>
		/// In Unity dataPath is the folder of the game's own files. Here it is a Data folder under
		/// the persistent data path.
		/// </summary>
		public static string dataPath { get { return persistentDataPath + "/Data"; } }

		public static NetworkReachability internetReachability
		{
			get { return Environment.GetEnvironmentVariable("GAME_NETWORK") == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestScene(name, null);
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestScene(Engine.SceneName(index), null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestScene(name, op);
			return op;
		}

		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			// Nothing is opened here; the URL is only logged, whereas Unity hands it to the system
			// to open.
			Debug.Log("OpenURL " + url);
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			registered = handler;
		}

		internal static void Notify(string condition, string stackTrace, LogType type)
		{
			if (registered != null) registered(condition, stackTrace, type);
			if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
		}
	}

	public static class Debug
	{
		static bool inLog;

		static void Write(object message, string stack, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			if (Engine.LogSink != null) Engine.LogSink(text, type);
			else Console.WriteLine(text);
			if (inLog) return;
			inLog = true;
			try { Application.Notify(text, stack, type); }
			catch (Exception e) { Console.WriteLine("[EXCEPTION] " + e); }
			finally { inLog = false; }
		}

		public static void Log(object message) { Write(message, "", LogType.Log); }
		public static void LogWarning(object message) { Write(message, "", LogType.Warning); }
		public static void LogError(object message) { Write(message, "", LogType.Error); }

		public static void LogException(Exception exception)
		{
			string stack = exception.StackTrace ?? "";
			int end = stack.IndexOf('\n');
			Write(exception.GetType().Name + ": " + exception.Message + " " + (end < 0 ? stack : stack.Substring(0, end)).Trim(), stack, LogType.Exception);
		}

		/// <summary>
		/// This draws nothing, while Unity shows the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static bool dirty;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			dirty = true;
		}

		internal static void Flush()
		{
			if (!dirty) return;
			dirty = false;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
		}

		public static void Save() { Flush(); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetString(string key, string value) { Set(key, "s:" + value); }

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int r;
			return Values.TryGetValue(key, out v) && v.StartsWith("i:") && int.TryParse(v.Substring(2), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
		}

		/// <summary>Stand-in only: every key and its stored form, for the host's prefs listing.</summary>
		public static Dictionary<string, string> StandInAll()
		{
			return new Dictionary<string, string>(Values);
		}
	}

	public static class Screen
	{
		public static int width = 1280;

		public static void SetResolution(int w, int h, bool full)
		{
			// Only the width is kept; the height and the full-screen flag are ignored.
			width = w;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "device-id.txt");
				// Unity derives this id from the device. Here it is a random value created on the
				// first read and kept in device-id.txt in the data folder, so it lasts only as
				// long as that folder.
				if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(path).Trim();
			}
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }

		public static implicit operator LayerMask(int v)
		{
			LayerMask m = new LayerMask();
			m.value = v;
			return m;
		}

		/// <summary>Stand-in only: the project's layer table.</summary>
		public static void StandInDefine(int layer, string name)
		{
			names[layer] = name;
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < names.Length; i++)
				if (names[i] == layerName) return i;
			return -1;
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
		}
	}

	public enum TextAnchor
	{
		UpperCenter = 1, LowerCenter = 7
	}

	public enum TextureFormat
	{
		ARGB32 = 5
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public class GUIStyle
	{
	}
}

namespace UnityEngine.iOS
{
	/// <summary>Named by a using directive only.</summary>
	public static class Device
	{
	}
}
