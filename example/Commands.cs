/*
 * Turns one typed command line into simulated keyboard, mouse, touch and axis input, UI button
 * presses, or reflection reads, writes and calls on scene components, and returns everything
 * printed while it ran. Run points UnityPlayer.Output at a buffer, splits the line into words,
 * dispatches on the first word in Execute, and restores the previous output even if the command
 * throws. Commands that change input or state advance one frame so their effect is visible in the
 * same call; get, screen, find and time only read. Start resets the player and builds the main
 * scene that later paths resolve against.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

// The typed commands that stand in for the player's keyboard, mouse and screen (the start and the tests share them).
public static class Commands
{
	/// <summary>
	/// Numbers are parsed and printed with the invariant culture, so "0.5" means the same on every
	/// machine locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>Fresh player, main scene built and woken, first frame run.</summary>
	public static void Start()
	{
		UnityPlayer.Reset();
		SceneBuilder.BuildMain();
		UnityPlayer.Frame();
	}

	/// <summary>Runs one command line; returns what it printed (results and the game's log), one line each.</summary>
	public static string Run(string line)
	{
		var sb = new StringBuilder();
		var prev = UnityPlayer.Output;
		// While the command runs, both command results and the game's own log lines go to this
		// buffer, one per line.
		UnityPlayer.Output = s => sb.Append(s).Append('\n');
		// A bad line, such as a missing argument or an unparsable number, is logged instead of
		// thrown, so its error comes back as returned text.
		try { Execute(Split(line)); }
		catch (Exception e) { UnityPlayer.LogException(e); }
		finally { UnityPlayer.Output = prev; }
		return sb.ToString();
	}

	static void Print(string s) { UnityPlayer.Output(s); }

	static void Execute(List<string> a)
	{
		// Blank lines and lines starting with # do nothing and run no frame.
		if (a.Count == 0 || a[0].StartsWith("#")) return;
		string cmd = a[0].ToLowerInvariant();
		switch (cmd)
		{
			// With no count, "frames" runs exactly one frame.
			case "frames": UnityPlayer.Frames(a.Count > 1 ? int.Parse(a[1], Inv) : 1); break;
			case "key": Input.PressKey(Key(a[1])); UnityPlayer.Frame(); break;
			case "hold": Input.SetKey(Key(a[1]), true); UnityPlayer.Frame(); break;
			case "release": Input.SetKey(Key(a[1]), false); UnityPlayer.Frame(); break;
			case "mouse": Input.SetMousePosition(F(a[1]), F(a[2])); UnityPlayer.Frame(); break;
			case "click":
			{
				// Four forms are accepted: "click", "click b", "click x y" and "click b x y". Only
				// counts 2 and 4 carry a button, and the position is always the last two words.
				// For example, "click 1 200 300" has count 4, so button 1 is clicked at (200,
				// 300); "click 200 300" has count 3, so button 0 is used.
				int b = a.Count == 2 || a.Count == 4 ? int.Parse(a[1], Inv) : 0;
				if (a.Count >= 3) Input.SetMousePosition(F(a[a.Count - 2]), F(a[a.Count - 1]));
				// Press and release happen on separate frames so the game sees the button held for
				// one frame before it goes up.
				Input.SetMouseButton(b, true); UnityPlayer.Frame();
				Input.SetMouseButton(b, false); UnityPlayer.Frame();
				break;
			}
			case "down": Input.SetMouseButton(a.Count > 1 ? int.Parse(a[1], Inv) : 0, true); UnityPlayer.Frame(); break;
			case "up": Input.SetMouseButton(a.Count > 1 ? int.Parse(a[1], Inv) : 0, false); UnityPlayer.Frame(); break;
			case "touch": Input.SetTouch(0, new Vector2(F(a[1]), F(a[2]))); UnityPlayer.Frame(); break;
			case "untouch": Input.EndTouch(); UnityPlayer.Frame(); break;
			case "axis": Input.SetAxis(a[1], F(a[2])); UnityPlayer.Frame(); break;
			case "call": Call(a); UnityPlayer.Frame(); break;
			case "set": Set(a); UnityPlayer.Frame(); break;
			// A read only, so no frame is advanced.
			case "get": Get(a); break;
			case "press": Press(a[1]); UnityPlayer.Frame(); break;
			case "screen": foreach (var s in UnityPlayer.ScreenLines()) Print(s); break;
			case "find":
			{
				var go = UnityPlayer.FindByPath(a[1], true);
				Print(a[1] + ": " + (go == null ? "missing" : go.activeInHierarchy ? "active" : "inactive"));
				break;
			}
			case "time": Print(string.Format(Inv, "time {0:0.###} timeScale {1:0.###} frame {2}", Time.time, Time.timeScale, Time.frameCount)); break;
			default: Print("unknown command: " + a[0]); break;
		}
	}

	static float F(string s) { return float.Parse(s, Inv); }
	static KeyCode Key(string s)
	{
		int n;
		// A number is cast straight to a KeyCode; otherwise an enum name is matched in any case,
		// and anything else is left to Input.KeyOf.
		if (int.TryParse(s, NumberStyles.Integer, Inv, out n)) return (KeyCode)n;
		KeyCode k;
		return Enum.TryParse(s, true, out k) ? k : Input.KeyOf(s);
	}

	// Words split on blanks; "double quotes" keep blanks inside one word.
	static List<string> Split(string line)
	{
		// q tracks whether we are inside quotes; any records that a quote was seen, so "" still
		// yields an empty word. The quote marks themselves are dropped, and runs of blanks add no
		// empty words. For example, set A B Text "hi there" gives [set, A, B, Text, hi there], and
		// ab"c d" gives [abc d].
		var res = new List<string>(); var cur = new StringBuilder(); bool q = false, any = false;
		foreach (char c in line.Trim())
		{
			if (c == '"') { q = !q; any = true; continue; }
			if (char.IsWhiteSpace(c) && !q) { if (any || cur.Length > 0) res.Add(cur.ToString()); cur.Clear(); any = false; continue; }
			cur.Append(c);
		}
		if (any || cur.Length > 0) res.Add(cur.ToString());
		return res;
	}

	static Component Target(string path, string component)
	{
		var go = UnityPlayer.FindByPath(path, true);
		if (go == null) throw new ArgumentException("no object " + path);
		// The first component whose own type or any base type matches the short or full name is
		// picked, so a base class name selects the first derived component on the object.
		foreach (var c in go.GetComponents<Component>())
			for (var t = c.GetType(); t != null; t = t.BaseType)
				if (t.Name == component || t.FullName == component) return c;
		throw new ArgumentException("no component " + component + " on " + path);
	}

	static object Convert(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		// Only "1" and "true" in any case give true; every other text, including "yes", gives
		// false.
		if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
		if (Nullable.GetUnderlyingType(t) != null) return Convert(s, Nullable.GetUnderlyingType(t));
		// Other types go through ChangeType with the invariant culture, so "1.5" becomes a float
		// 1.5.
		return System.Convert.ChangeType(s, t, Inv);
	}

	static void Call(List<string> a)
	{
		var c = Target(a[1], a[2]);
		var args = a.Skip(4).ToList();
		// Arguments are a[1] path, a[2] component, a[3] method and the rest the values. Only
		// public instance methods fit, and only if the given values cover all required parameters
		// without exceeding the total. The fewest parameters win, so with two values, Foo(int,
		// int) beats Foo(int, int, int z = 0).
		var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(x => x.Name == a[3] && args.Count <= x.GetParameters().Length && args.Count >= x.GetParameters().Count(p => !p.HasDefaultValue))
			.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
		if (m == null) throw new MissingMethodException(c.GetType().Name, a[3]);
		var ps = m.GetParameters();
		var values = new object[ps.Length];
		// Trailing parameters that were not given take their declared defaults.
		for (int i = 0; i < ps.Length; i++) values[i] = i < args.Count ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
		object r;
		try { r = m.Invoke(c, values); }
		catch (TargetInvocationException e) { UnityPlayer.LogException(e.InnerException); return; }
		if (m.ReturnType != typeof(void)) Print(Show(r));
	}

	// A click on a UI button (or toggle) the player can reach: active, interactable, no parent CanvasGroup blocking it.
	static void Press(string path)
	{
		var go = UnityPlayer.FindByPath(path, true);
		var sel = go != null ? go.GetComponent<UnityEngine.UI.Selectable>() : null;
		if (sel == null) { Print("no button " + path); return; }
		bool ok = go.activeInHierarchy && sel.isActiveAndEnabled && sel.interactable;
		// Parent groups are included even on inactive objects. A disabled CanvasGroup never
		// blocks; an enabled one blocks unless it is interactable.
		foreach (var g in go.GetComponentsInParent<CanvasGroup>(true)) ok &= g.interactable || !g.enabled;
		if (!ok) { Print(path + ": not interactable"); return; }
		// A Selectable that is neither a Button nor a Toggle passes the checks but is not acted
		// on.
		if (sel is UnityEngine.UI.Button b) b.onClick.Invoke();
		else if (sel is UnityEngine.UI.Toggle t) t.isOn = !t.isOn;
	}

	// set and call reach the component's instance members only, as a UI widget would; get reads statics too.
	static MemberInfo Member(Component c, string name, BindingFlags statics = BindingFlags.Static)
	{
		var t = c.GetType();
		var b = BindingFlags.Public | BindingFlags.Instance | statics;
		// A field wins over a property of the same name. Set passes BindingFlags.Default so only
		// instance members match, while Get keeps the static default.
		return (MemberInfo)t.GetField(name, b) ?? t.GetProperty(name, b) ?? throw new MissingMemberException(t.Name, name);
	}

	static void Set(List<string> a)
	{
		var c = Target(a[1], a[2]);
		var mi = Member(c, a[3], BindingFlags.Default);
		// The remaining words are rejoined with single spaces, so unquoted multi-word text works,
		// but any runs of blanks are reduced to one.
		string v = string.Join(" ", a.Skip(4));
		try
		{
			if (mi is FieldInfo f) f.SetValue(c, Convert(v, f.FieldType));
			else { var p = (PropertyInfo)mi; p.SetValue(c, Convert(v, p.PropertyType)); }
		}
		catch (TargetInvocationException e) { UnityPlayer.LogException(e.InnerException); }
	}

	static void Get(List<string> a)
	{
		var c = Target(a[1], a[2]);
		var mi = Member(c, a[3]);
		// A static field is read with a null target.
		Print(Show(mi is FieldInfo f ? f.GetValue(f.IsStatic ? null : c) : ((PropertyInfo)mi).GetValue(c)));
	}

	static string Show(object r)
	{
		if (r == null) return "null";
		// Numbers and other formattables print in the invariant culture. Strings are excluded from
		// the collection branch because they enumerate as chars. Collections join recursively, so
		// a List<int> of 1 and 2 prints "1, 2".
		if (r is IFormattable fm) return fm.ToString(null, Inv);
		if (r is System.Collections.IEnumerable e && !(r is string)) return string.Join(", ", e.Cast<object>().Select(Show));
		return r.ToString();
	}
}
