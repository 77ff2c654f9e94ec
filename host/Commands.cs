// The typed commands of the start program (DESIGN.md "The start"): time, taps, keys, touches,
// the pointer, and the listings (show, tree, state, prefs) that a player or a test reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

static class Commands
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// Takes one script line: the first word picks the command and the rest goes on as a whole
	/// string or as words split on spaces, with runs of spaces dropped. Empty lines and lines
	/// starting with "#" do nothing. A missing argument or a number that does not parse throws from
	/// the index or parse call instead of printing a message.
	/// </summary>
	public static void Run(string line)
	{
		if (line.Length == 0 || line.StartsWith("#")) return;
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		string[] args = rest.Length == 0 ? new string[0] : rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (cmd)
		{
		// Seconds become frames at 60 each, rounded, so "wait 1.5" runs 90 frames and "wait 0.01"
		// rounds 0.6 up to 1 frame.
		case "wait": Frames((int)Math.Round(float.Parse(args[0], Inv) * 60f)); break;
		case "frames": Frames(int.Parse(args[0], Inv)); break;
		case "click": Click(Target(rest)); break;
		case "drag":
			{
				// The last two words are the delta and everything before them is the path, so a
				// path may hold spaces: "drag Panel/Slider 30 0" targets "Panel/Slider" with delta
				// (30, 0).
				GameObject go = Target(string.Join(" ", args, 0, args.Length - 2));
				if (go == null) break;
				Vector2 delta = new Vector2(float.Parse(args[args.Length - 2], Inv), float.Parse(args[args.Length - 1], Inv));
				go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
				// Unity's overloaded truth test turns false once a handler has destroyed the
				// object, so no further message goes to it.
				if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				Engine.StandInFlushDestroyed();
				Frames(1);
				break;
			}
		// key, hold, release, touch, untouch and mouse each advance one frame, so the game runs
		// once with the new input before the next line.
		case "key": Input.StandInPress(Key(args[0]), false); Frames(1); break;
		case "hold": Input.StandInPress(Key(args[0]), true); Frames(1); break;
		case "release": Input.StandInRelease(Key(args[0])); Frames(1); break;
		// axis and tilt advance no frame; the value sits until a later command runs frames.
		case "axis": Input.StandInAxis(args[0], float.Parse(args[1], Inv)); break;
		// The optional third word is the count passed with the position, 1 when absent; untouch
		// passes null and 0.
		case "touch": Input.StandInTouch(new Vector2(float.Parse(args[0], Inv), float.Parse(args[1], Inv)), args.Length > 2 ? int.Parse(args[2], Inv) : 1); Frames(1); break;
		case "untouch": Input.StandInTouch(null, 0); Frames(1); break;
		case "mouse": Input.StandInPointer(new Vector3(float.Parse(args[0], Inv), float.Parse(args[1], Inv), 0f)); Frames(1); break;
		case "tilt": Input.StandInTilt(float.Parse(args[0], Inv)); break;
		case "type": Type(rest); break;
		case "pause": Engine.Broadcast("OnApplicationPause", true); Frames(1); break;
		case "resume": Engine.Broadcast("OnApplicationPause", false); Frames(1); break;
		case "show": Show(rest); break;
		case "tree": Tree(rest); break;
		case "state": State(); break;
		case "prefs": Prefs(rest); break;
		case "quit": Application.Quit(); break;
		default: Console.WriteLine("[HOST] unknown command: " + cmd); break;
		}
	}

	/// <summary>
	/// Runs up to n frames and stops early once Engine.QuitRequested is true; an n of zero or less
	/// runs none.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
	}

	/// <summary>
	/// Case-insensitive, so "space" and "Space" give the same KeyCode; an unknown name throws
	/// ArgumentException.
	/// </summary>
	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	/// <summary>
	/// Strips surrounding quotes, then prints why and returns null when the object is missing,
	/// inactive in the hierarchy, or has a disabled 3D Collider. An object with no Collider at all
	/// is still returned.
	/// </summary>
	static GameObject Target(string path)
	{
		GameObject go = Engine.FindAny(path.Trim('"'));
		if (go == null) Console.WriteLine("[HOST] no object " + path);
		else if (!go.activeInHierarchy) { Console.WriteLine("[HOST] not active: " + path); return null; }
		else if (go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled) { Console.WriteLine("[HOST] not clickable: " + path); return null; }
		return go;
	}

	/// <summary>What NGUI's camera sends for a tap: OnPress(true), OnPress(false), OnClick.</summary>
	static void Click(GameObject go)
	{
		// A null target has already been reported by Target, so nothing more is printed.
		if (go == null) return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (go) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Engine.StandInFlushDestroyed();
		Frames(1);
	}

	/// <summary>type PATH TEXT: the longest leading part that names an object is the path; the object must be one click reaches.</summary>
	static void Type(string rest)
	{
		// Moves the split leftward to each earlier space. "Form/Name Ann Lee" tries the whole
		// line, then "Form/Name Ann", then "Form/Name", and the text after that space, "Ann Lee",
		// becomes the value. A whole line that names an object sets an empty value.
		for (int i = rest.Length; i > 0; i = rest.LastIndexOf(' ', i - 1))
		{
			// Only FindAny picks the split, so a field that exists but is hidden or unclickable
			// ends the search at Target instead of falling back to a shorter prefix.
			if (Engine.FindAny(rest.Substring(0, i).Trim('"')) == null) continue;
			// Found as click finds its target: a hidden or unclickable field cannot be reached.
			GameObject go = Target(rest.Substring(0, i));
			if (go == null) return;
			UIInput input = go.GetComponent<UIInput>();
			if (input == null) { Console.WriteLine("[HOST] no UIInput on " + rest.Substring(0, i)); return; }
			input.value = i < rest.Length ? rest.Substring(i + 1) : "";
			Frames(1);
			return;
		}
		// Reached only when no prefix, down to the first word, names an object.
		Console.WriteLine("[HOST] no object " + rest);
	}

	static void Show(string path)
	{
		GameObject go = Engine.FindAny(path.Trim('"'));
		if (go == null) { Console.WriteLine("show " + path + ": none"); return; }
		Transform t = go.transform;
		// activeInHierarchy and activeSelf are printed side by side, so an object switched off
		// through a parent reads active=False self=True. Rotation is the raw local quaternion, not
		// Euler angles.
		Console.WriteLine(string.Format(Inv, "show {0}: active={1} self={2} tag={3} layer={4} position={5} local={6} scale={7} rotation={8}",
			path, go.activeInHierarchy, go.activeSelf, go.tag, go.layer, Vec(t.position), Vec(t.localPosition), Vec(t.localScale),
			string.Format(Inv, "({0:0.###},{1:0.###},{2:0.###},{3:0.###})", t.localRotation.x, t.localRotation.y, t.localRotation.z, t.localRotation.w)));
		foreach (Component c in go.GetComponents<Component>())
		{
			// The header line already covers the Transform; each Renderer also gets its material
			// listed on an indented line.
			if (c is Transform) continue;
			Console.WriteLine("  " + c.GetType().Name + Members(c));
			if (c is Renderer) Console.WriteLine("    Material" + Members(((Renderer)c).material));
		}
	}

	static string Vec(Vector3 v)
	{
		return string.Format(Inv, "({0:0.###},{1:0.###},{2:0.###})", v.x, v.y, v.z);
	}

	static string Members(object o)
	{
		List<string> parts = new List<string>();
		// Fields are always listed. Properties are read only on types from an assembly other than
		// CSData's, and only when not indexed, readable, and not declared on Component or
		// UnityEngine.Object.
		bool engine = o.GetType().Assembly != typeof(CSData).Assembly;
		foreach (MemberInfo m in o.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
		{
			object v;
			if (m is FieldInfo) v = ((FieldInfo)m).GetValue(o);
			else if (m is PropertyInfo && engine && ((PropertyInfo)m).GetIndexParameters().Length == 0 && ((PropertyInfo)m).CanRead && m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object))
			{
				// A getter that throws drops only that one member.
				try { v = ((PropertyInfo)m).GetValue(o); }
				catch (Exception) { continue; }
			}
			else continue;
			string s = Value(v);
			// Values that Value cannot print, such as null, arrays or other classes, are left out.
			if (s != null) parts.Add(m.Name + "=" + s);
		}
		// Starts with a space so it can follow a type name directly.
		return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
	}

	static string Value(object v)
	{
		// Returns null for anything it will not print, and every caller treats null as skip.
		if (v == null) return null;
		if (v is string) return "\"" + v + "\"";
		// Keeps up to three decimals: 1.23456 prints "1.235" and 2 prints "2".
		if (v is float) return ((float)v).ToString("0.###", Inv);
		if (v is bool || v is int || v is long || v is Enum || v is double) return Convert.ToString(v, Inv);
		if (v is Vector3) return Vec((Vector3)v);
		// A Vector2 is converted to Vector3, so it prints with z 0.
		if (v is Vector2) return Vec((Vector2)v);
		if (v is Color) { Color c = (Color)v; return string.Format(Inv, "({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a); }
		UnityEngine.Object uo = v as UnityEngine.Object;
		// ReferenceEquals separates a real reference from null. The truth test then skips an
		// object Unity has destroyed and prints a live one as <name>.
		if (!ReferenceEquals(uo, null)) return uo ? "<" + uo.name + ">" : null;
		return null;
	}

	static void Tree(string path)
	{
		if (path.Length > 0)
		{
			GameObject go = Engine.FindAny(path.Trim('"'));
			if (go == null) Console.WriteLine("tree " + path + ": none");
			else Tree(go.transform, 0);
			return;
		}
		foreach (GameObject root in Engine.Roots()) Tree(root.transform, 0);
	}

	static void Tree(Transform t, int depth)
	{
		// Two spaces per level. "(inactive)" follows activeSelf only, so children under an
		// inactive parent are not marked.
		Console.WriteLine("tree " + new string(' ', depth * 2) + t.gameObject.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
		for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), depth + 1);
	}

	static void State()
	{
		Console.WriteLine("state scene=" + Application.loadedLevelName);
		Console.WriteLine("state time=" + Time.time.ToString("0.###", Inv) + " timeScale=" + Time.timeScale.ToString("0.###", Inv));
		// Lists public static fields and skips constants. DateTime gets a fixed pattern because
		// Value would skip it.
		foreach (FieldInfo f in typeof(CSData).GetFields(BindingFlags.Static | BindingFlags.Public))
		{
			object v = f.GetValue(null);
			string s = v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", Inv) : Value(v);
			if (s != null && !f.IsLiteral) Console.WriteLine("state CSData." + f.Name + "=" + s);
		}
		// Printed on its own line because Value returns null for an array: the items are joined
		// with commas, or "null" is printed.
		Console.WriteLine("state CSData.eatenItem=" + (CSData.eatenItem == null ? "null" : string.Join(",", CSData.eatenItem)));
		Console.WriteLine("state TimeServerController.currTime=" + TimeServerController.currTime.ToString("yyyy-MM-dd HH:mm:ss", Inv));
	}

	static void Prefs(string key)
	{
		// Ordinal sort keeps the output order the same on every run; with a key given, only that
		// key prints.
		List<string> keys = new List<string>(PlayerPrefs.StandInAll().Keys);
		keys.Sort(StringComparer.Ordinal);
		foreach (string k in keys)
		{
			if (key.Length > 0 && k != key) continue;
			// The defaults nest: a string read through SecurityPlayerPrefs comes first, then the
			// plain string, then the int as text, with 0 as the last default.
			Console.WriteLine("prefs " + k + "=" + SecurityPlayerPrefs.GetString(k, PlayerPrefs.GetString(k, PlayerPrefs.GetInt(k, 0).ToString(Inv))));
		}
		// A requested key that is not among the stored keys prints "none".
		if (key.Length > 0 && !keys.Contains(key)) Console.WriteLine("prefs " + key + ": none");
	}
}
